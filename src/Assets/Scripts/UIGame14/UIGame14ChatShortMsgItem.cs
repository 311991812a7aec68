using FenbeNex;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A ready-made chat line of the Big Two chat page.
/// </summary>
public class UIGame14ChatShortMsgItem : MonoBehaviour
{
    [SerializeField]
    private Text mItemText;

    [SerializeField]
    private Button mItemButton;

    // the page that holds the item, set when the page makes it
    [System.NonSerialized]
    public UIGame14ChatPage mFather;

    public void Init(ChatCommonItem item)
    {
        mItemText.text = LMMonoSingleton<LocManager>.GetInstance().GetText((LocKey)item.mLocID);
    }

    private void OnEnable()
    {
        mItemButton.onClick.AddListener(OnItemClicked);
    }

    private void OnDisable()
    {
        mItemButton.onClick.RemoveListener(OnItemClicked);
    }

    private void OnItemClicked()
    {
        if (mFather != null)
        {
            mFather.OnClick_CommonMsg(gameObject, mItemText.text);
        }
    }
}
