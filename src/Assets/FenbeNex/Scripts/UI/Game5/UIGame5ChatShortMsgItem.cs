/*
 * Shows one preset chat phrase. The update call stores the item and displays its localized text,
 * and a click while enabled sends that displayed text and this GameObject to the chat page in
 * mFather.
 */
using UnityEngine;
using UnityEngine.UI;
using FenbeNex;
namespace Game5
{
    public class UIGame5ChatShortMsgItem : MonoBehaviour
    {
        [SerializeField] private Text mItemText;

        private ChatCommonItem mChatCommonItem;
        [SerializeField] private Button mItemButton;

        public UIGame5ChatPage mFather;

        void OnDestroy()
        {
        }
        void Start()
        {
        }

        private void OnButtonItemClicked()
        {
            // Nothing happens until an item has been set and a page assigned.
            if (mChatCommonItem != null && mFather != null)
            {
                mFather.ShortMsgItemClicked(gameObject, mItemText.text);
            }
        }

        public void UpdateItems(ChatCommonItem item)
        {
            mChatCommonItem = item;
            // mLocID is cast to LocKey and resolved through the LocManager singleton.
            string tempString = LocManager.GetInstance().GetText((LocKey)mChatCommonItem.mLocID);
            mItemText.text = tempString;
        }
        void OnEnable()
        {
            mItemButton.onClick.AddListener(OnButtonItemClicked);
        }
        void OnDisable()
        {
            mItemButton.onClick.RemoveListener(OnButtonItemClicked);
        }

        /// <summary>
        /// Same as UpdateItems.
        /// </summary>
        public void UpdateItem(ChatCommonItem item)
        {
            mChatCommonItem = item;
            string tempString = LocManager.GetInstance().GetText((LocKey)mChatCommonItem.mLocID);
            mItemText.text = tempString;
        }
    }
}
