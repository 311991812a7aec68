using FenbeNex;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// An emote button of the Big Two chat page.
/// </summary>
public class UIGame14ChatEmotionItem : MonoBehaviour
{
    [SerializeField]
    private Image mIconImage;

    [SerializeField]
    private Button mItemButton;

    // the page that holds the item, set when the page makes it
    [System.NonSerialized]
    public UIGame14ChatPage mFather;

    private string mSpriteName;

    public void Init(ChatEmojItem item, Sprite[] sprites)
    {
        mSpriteName = item.mEmojName;
        for (int i = 0; i < sprites.Length; i++)
        {
            if (sprites[i] != null && sprites[i].name == mSpriteName)
            {
                mIconImage.sprite = sprites[i];
                break;
            }
        }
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
            mFather.OnClick_Emotion(gameObject, mSpriteName);
        }
    }
}
