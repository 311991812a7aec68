/*
 * Fills the profile page from LoginManager's AccountBaseInfo each time UpdateProfile is called,
 * and closes the page by its page name. The close listener is added in OnEnable and removed in
 * OnDisable, so reopening the page does not stack handlers.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The profile page that the player bar's head button opens: the logged-in player's head, name, id and chips.
/// </summary>
public class UIProfilePage : MonoBehaviour
{
    [SerializeField]
    private Image mHeadImage;
    [SerializeField]
    private Text mNameText;
    [SerializeField]
    private Text mIdText;
    [SerializeField]
    private Text mChipsText;
    [SerializeField]
    private Button mCloseButton;

    void OnEnable()
    {
        mCloseButton.onClick.AddListener(OnCloseButton);
    }

    void OnDisable()
    {
        mCloseButton.onClick.RemoveListener(OnCloseButton);
    }

    public void UpdateProfile()
    {
        ClientProto.AccountBaseInfo info = LoginManager.GetInstance().GetAccountBaseInfo();
        if (info == null)
        {
            // With no account info, every field keeps what it showed before.
            return;
        }
        int headIndex = 0;
        // A non-numeric icon leaves headIndex at 0, since TryParse writes 0 on failure, so the
        // atlas sprite at index 0 is requested.
        int.TryParse(info.icon, out headIndex);
        Sprite headSprite = UIManager.GetImageSpriteByAtlas(headIndex);
        // If no sprite comes back, the previous head stays.
        if (headSprite != null)
        {
            mHeadImage.sprite = headSprite;
        }
        mNameText.text = info.name;
        mIdText.text = info.id;
        // Chips are shown in full with commas, for example 1234567 as 1,234,567.
        mChipsText.text = StringUtils.FormatBalanceStr(info.coin);
    }

    void OnCloseButton()
    {
        SoundManager.GetInstance().PlayEffect(SoundId.UI_NORMAL_BTN_CLOSE);
        UIManager.RemovePageByName(UIManager.S_PROFILE);
    }
}
