/*
 * Shows one chat emoji button. The update call looks up a sprite by the item's emoji name, shows
 * it and keeps the name. While the object is enabled, a click hands that name and this GameObject
 * to the chat page in mFather.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using FenbeNex;
namespace Game5
{
    public class UIGame5ChatEmotionItem : MonoBehaviour
    {
        [SerializeField] private Image mIconImage;
        [SerializeField] private Button mItemButton;

        /// <summary>
        /// Assigned by the owner; while it is null, clicks do nothing.
        /// </summary>
        public UIGame5ChatPage mFather;
        private string mSpriteName;


        List<Sprite> mEmotionLists = new List<Sprite>();
        void Start()
        {

        }

        /// <summary>
        /// Linear search for the first sprite whose name equals mEmojName. The name is stored even
        /// when nothing matches, and then the image keeps its current sprite. Every element's name
        /// is read, so the array and its entries must be non-null.
        /// </summary>
        public void UpdateItems(ChatEmojItem mChatEmojItem, Sprite[] mSprites)
        {
            string spriteName = mChatEmojItem.mEmojName;
            Sprite tExpression = null;
            for (int i = 0; i < mSprites.Length; i++)
            {
                if (mSprites[i].name == spriteName)
                {
                    tExpression = mSprites[i];
                    break;
                }
            }
            mSpriteName = spriteName;

            if (tExpression!=null)
            {
                mIconImage.sprite = tExpression;
            }
        }

        private void OnButtonItemClicked()
        {
            if (mFather != null)
            {
                mFather.ButtonItemClicked(gameObject, mSpriteName);
            }
        }

        void OnDestroy()
        {
            mIconImage = null;
            mItemButton = null;
        }
        /// <summary>
        /// Added here and removed in OnDisable, so repeated enable and disable cycles never stack
        /// duplicate handlers.
        /// </summary>
        private void OnEnable()
        {
            mItemButton.onClick.AddListener(OnButtonItemClicked);
        }
        private void OnDisable()
        {
            mItemButton.onClick.RemoveListener(OnButtonItemClicked);
        }
        /// <summary>
        /// Same lookup and update as UpdateItems.
        /// </summary>
        public void UpdateItem(ChatEmojItem mChatEmojItem, Sprite[] mSprites)
        {
            string spriteName = mChatEmojItem.mEmojName;
            Sprite tExpression = null;
            for (int i = 0; i < mSprites.Length; i++)
            {
                if (mSprites[i].name == spriteName)
                {
                    tExpression = mSprites[i];
                    break;
                }
            }
            mSpriteName = spriteName;

            if (tExpression != null)
            {
                mIconImage.sprite = tExpression;
            }
        }
    }
}
