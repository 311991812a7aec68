/*
 * One avatar entry in a selection list. SetData binds a sprite, an index and a click callback; a
 * click hands this item to that callback, which can read GetIndex and toggle the selection frame.
 * The listener is added in OnEnable and removed in OnDisable, so a disabled item raises nothing
 * and re-enabling does not add a duplicate.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 头像选择项：一个头像，点击后回调，选中时显示选中框
/// </summary>
public class UIProfilePageItem : MonoBehaviour
{
    public delegate void OnItemEvent(UIProfilePageItem item);

    [SerializeField]
    Button mItemButton;
    [SerializeField]
    Image mHeadImage;
    [SerializeField]
    Image mSelectImage;

    int mIndex;
    /// <summary>
    /// Null until SetData runs; a click before then does nothing.
    /// </summary>
    OnItemEvent onItemEvent;

    //数据绑定：头像图片、头像序号、点击回调
    public void SetData(Sprite sprite, int index, OnItemEvent onItemEvent)
    {
        mHeadImage.sprite = sprite;
        mIndex = index;
        this.onItemEvent = onItemEvent;
    }

    //头像序号
    public int GetIndex()
    {
        return mIndex;
    }

    public void SetSelected()
    {
        mSelectImage.gameObject.SetActive(true);
    }

    public void SetUnSelected()
    {
        mSelectImage.gameObject.SetActive(false);
    }

    void OnItemClick()
    {
        if (onItemEvent != null)
        {
            onItemEvent(this);
        }
    }

    void OnEnable()
    {
        mItemButton.onClick.AddListener(OnItemClick);
    }

    void OnDisable()
    {
        mItemButton.onClick.RemoveListener(OnItemClick);
    }

    void OnDestroy()
    {
        // Clearing the callback on destroy drops this item's hold on the callback's owner.
        onItemEvent = null;
        mItemButton = null;
        mHeadImage = null;
        mSelectImage = null;
    }
}
