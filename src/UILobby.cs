using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The lobby root (UIManager.S_LOBBY, opened by CStateHome): the player bar, the game carousel, the marquee and the
/// buttons of the lobby's own pages.
/// A carousel tile opens its game's lobby page over it; the game pages come back here.
/// </summary>
public class UILobby : MonoBehaviour
{
    private static UILobby _instance;

    // the carousel, the player bar and the marquee: hidden while a game's lobby page is open
    [SerializeField]
    private GameObject mLobbyRoot;

    // the lobby's own pages: settings, tutorial, the Texas quick seat, jackpot winners and hand history, bonus
    [SerializeField]
    private Button mSettingButton;
    [SerializeField]
    private Button mTutorialButton;
    [SerializeField]
    private Button mQuickSeatButton;
    [SerializeField]
    private Button mJackpotButton;
    [SerializeField]
    private Button mHistoryButton;
    [SerializeField]
    private Button mBonusButton;

    // the game lobby page opened from the carousel
    private string mOpenGamePage = string.Empty;

    public static UILobby GetInstance()
    {
        return _instance;
    }

    void Awake()
    {
        _instance = this;
    }

    void Start()
    {
        // why the player came back from a game
        string reason = LMMonoSingleton<LobbyManager>.GetInstance().GetBackReason();
        // Shown once, then cleared, so the next lobby start does not repeat it.
        if (!string.IsNullOrEmpty(reason))
        {
            GameManager.Show_Msg(reason, GameManager.ENUM_SHOW_TYPE.enType_Box);
            LMMonoSingleton<LobbyManager>.GetInstance().SetBackReason(string.Empty);
        }
        // an account without a name chooses its name and avatar first
        ClientProto.AccountBaseInfo account = LMMonoSingleton<LoginManager>.GetInstance().GetAccountBaseInfo();
        // A null account skips the name prompt.
        if (account != null && string.IsNullOrEmpty(account.name))
        {
            UIManager.OpenPage(UIManager.S_INPUTNAMEPAGE_DUOMINO, false).GetComponent<UIInputNamePage>().Init();
        }
        // Listeners are added once, in Start, for each lobby instance.
        mSettingButton.onClick.AddListener(() => UIManager.OpenPage(UIManager.S_BIRDS_PARTY_SETTING, false).GetComponent<UISettingPage>().DataBinding());
        mTutorialButton.onClick.AddListener(() => UIManager.OpenPage(UIManager.S_TUTORIALPAGE_DUOMINO, false));
        mQuickSeatButton.onClick.AddListener(() => UIManager.OpenPage(UIManager.S_QUICKSEAT_FINALGAME4, false).GetComponent<UIQuickSeatPage>().OpenQuickSeatPage("4"));
        mJackpotButton.onClick.AddListener(() => UIManager.OpenPage(UIManager.S_JACKPOTPAGE_FINALGAME4, false).GetComponent<UIJackpotPage>().ShowPage());
        mHistoryButton.onClick.AddListener(() => UIManager.OpenPage(UIManager.S_HISTORYPAGE_DUOMINO, false).GetComponent<UIHistoryPage>().OpenHistoryPage());
        mBonusButton.onClick.AddListener(() => UIManager.OpenPage(UIManager.S_BONUSPAGE_DUOMINO, false).GetComponent<UIBonusPage>().Init());
    }

    void OnDestroy()
    {
        if (_instance == this)
        {
            _instance = null;
        }
    }

    // a carousel tile: the game's lobby page (seven poker, roulette, slot hall) or its room list
    public void ClickLoopItem(string gameId)
    {
        string path;
        // Unknown ids fall through to the generic room page.
        switch (gameId)
        {
            case "6": path = UIManager.S_SEVENPOKER_ROOM; break;
            case "7": path = UIManager.S_ROULETTE_LOBBY; break;
            case "17": path = UIManager.S_SLOT_MACHINE_ROOM_IN_LOBBY; break;
            case "8": path = UIManager.S_BANDAR_ROOM; break;
            case "9": path = UIManager.S_BANDARQ_ROOM; break;
            case "10": path = UIManager.S_BANDARADUQ_ROOM; break;
            case "11": path = UIManager.S_SAKONG_ROOM; break;
            case "14": path = UIManager.S_BIG2_ROOM; break;
            case "30": path = UIManager.S_FIVE_JOKER_ROOM_PAGE_VERTICAL; break;
            case "40": path = UIManager.S_LOTTERY_PAGE; break;
            default: path = UIManager.S_ROOMPAGE_DUOMINO; break;
        }
        GameObject page = UIManager.OpenPage(path, false);
        // If the page fails to open, the lobby stays visible and the previously remembered page is
        // kept.
        if (page == null)
        {
            return;
        }
        // Only the last opened page is remembered, and OpenLobbyPage removes only that one.
        mOpenGamePage = path;
        mLobbyRoot.SetActive(false);
        // Both the id and the expected component must match. Otherwise the room is entered with
        // -1, which covers ids 8–14, 30, the default, and a page missing its component.
        if (gameId == "6" && page.GetComponent<UIRoomSevenPage>() != null)
        {
            page.GetComponent<UIRoomSevenPage>().OpenRoomPage(gameId);
        }
        else if (gameId == "7" && page.GetComponent<UIRoomCasinoRoulettePage>() != null)
        {
            page.GetComponent<UIRoomCasinoRoulettePage>().InitByID(gameId);
        }
        else if (gameId == "17" && page.GetComponent<UIRoomSlotMachine>() != null)
        {
            page.GetComponent<UIRoomSlotMachine>().OpenPage();
        }
        else if (gameId == "40" && page.GetComponent<UILotteryPage>() != null)
        {
            page.GetComponent<UILotteryPage>().InitPage(gameId);
        }
        else
        {
            LMMonoSingleton<LobbyManager>.GetInstance().EnterRoom(gameId, -1);
        }
    }

    // back from a game's lobby page to the carousel
    public void OpenLobbyPage()
    {
        // Empty means no game page is open. The lobby root is shown either way.
        if (!string.IsNullOrEmpty(mOpenGamePage))
        {
            UIManager.RemovePageByName(mOpenGamePage);
            mOpenGamePage = string.Empty;
        }
        mLobbyRoot.SetActive(true);
    }
}
