/*
 * Fills a profile panel with a head sprite, a name and a coin count, taken either from the
 * logged-in account or from a room member, then shows the panel. The close button removes the
 * profile page through UIManager.
 */
using UnityEngine;
using UnityEngine.UI;

// A player's profile at the table (games 4 and 5): head, name and coins; the close button closes the page.
public class UIGame4ProfilePage : MonoBehaviour
{
    [SerializeField]
    private Image mHeadImage;
    [SerializeField]
    private Text mNameText;
    [SerializeField]
    private Text mCoinText;
    [SerializeField]
    private Button mCloseButton;

    /// <summary>
    /// The listener is added on enable and removed on disable, so it is attached once for each
    /// showing.
    /// </summary>
    private void OnEnable()
    {
        mCloseButton.onClick.AddListener(OnCloseButtonClick);
    }

    private void OnDisable()
    {
        mCloseButton.onClick.RemoveListener(OnCloseButtonClick);
    }

    // The player's own profile.
    public void ShowPage()
    {
        ClientProto.AccountBaseInfo info = LMMonoSingleton<LoginManager>.GetInstance().GetAccountBaseInfo();
        Show(info.name, info.coin, info.icon);
    }

    // Another player's profile.
    public void ShowPage(ClientProto.RoomMember member)
    {
        // A null member falls back to the player's own account.
        if (member == null)
        {
            ShowPage();
            return;
        }
        Show(member.name, member.jetton, member.icon);
    }

    private void Show(string name, long coin, string icon)
    {
        int headIndex = 0;
        // An icon that is not a number leaves headIndex at 0, so atlas sprite 0 is shown.
        int.TryParse(icon, out headIndex);
        mHeadImage.sprite = UIManager.GetImageSpriteByAtlas(headIndex);
        mNameText.text = name;
        mCoinText.text = StringUtils.FormatBalanceStr(coin);
        gameObject.SetActive(true);
    }

    private void OnCloseButtonClick()
    {
        UIManager.RemovePageByName(UIManager.S_BELVETRO_LUCKY_PROFILE);
    }
}
