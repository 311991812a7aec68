/*
 * Shows one room's cached data and turns clicks into lobby calls. Init wires the two buttons.
 * UpdateUI stores the game id and RoomCatchData and writes the texts. Both click handlers read
 * those stored values, so UpdateUI has to run before a row is clicked.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One row of the seven-poker room list (UIRoomSevenPage): room id, name, the four jackpots and the hands of
/// today and yesterday; a click enters the room, its history button opens the room's hands (UIGame6HistoryPage).
/// </summary>
public class UIRoomSevenPageItem : MonoBehaviour
{
    [SerializeField]
    private Button mItemButton;
    [SerializeField]
    private Text mRoomIdText;
    [SerializeField]
    private Text mNameText;
    [SerializeField]
    private Text mRoyalText;
    [SerializeField]
    private Text mK5Text;
    [SerializeField]
    private Text mStrText;
    [SerializeField]
    private Text mK4Text;
    [SerializeField]
    private Text mHisTodayText;
    [SerializeField]
    private Text mHisYesterdayText;
    // the background of the even rows
    [SerializeField]
    private GameObject mGroundObj;
    [SerializeField]
    private Button mHistoryButton;

    private int mGameId;
    private UIRoomSevenPage.RoomCatchData mData;

    public void Init()
    {
        // Removing before adding keeps repeated Init calls from stacking handlers, which would
        // otherwise fire the room entry or the history page once per call.
        mItemButton.onClick.RemoveListener(OnItemClick);
        mItemButton.onClick.AddListener(OnItemClick);
        mHistoryButton.onClick.RemoveListener(OnHistoryClick);
        mHistoryButton.onClick.AddListener(OnHistoryClick);
    }

    public UIRoomSevenPage.RoomCatchData GetItemData()
    {
        return mData;
    }

    public void UpdateUI(int gameId, UIRoomSevenPage.RoomCatchData data)
    {
        mGameId = gameId;
        mData = data;
        mRoomIdText.text = data.RoomID.ToString();
        mNameText.text = data.Name;
        mRoyalText.text = StringUtils.ShortFormatMoneyStr(data.Royal, 1);
        mK5Text.text = StringUtils.ShortFormatMoneyStr(data.k5, 1);
        mStrText.text = StringUtils.ShortFormatMoneyStr(data.str, 1);
        mK4Text.text = StringUtils.ShortFormatMoneyStr(data.k4, 1);
        mHisTodayText.text = JoinHistory(data.HisToday);
        mHisYesterdayText.text = JoinHistory(data.HisYesterday);
    }

    public void setGround(bool even)
    {
        // Called with true for even rows, which shows their background; false hides it.
        mGroundObj.SetActive(even);
    }

    private static string JoinHistory(int[] his)
    {
        // A null array gives an empty text; otherwise the values are joined with slashes, e.g. {3,
        // 12, 7} becomes "3/12/7".
        return his == null ? string.Empty : string.Join("/", his);
    }

    private void OnItemClick()
    {
        LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(SoundId.UI_NORMAL_BTN_CLICK);
        // Uses mGameId and mData.RoomID from the last UpdateUI, both passed as strings.
        LMMonoSingleton<LobbyManager>.GetInstance().EnterGame(mGameId.ToString(), mData.RoomID.ToString(), -1);
    }

    private void OnHistoryClick()
    {
        LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(SoundId.UI_NORMAL_BTN_CLICK);
        GameObject page = UIManager.OpenPage(Game6.UIGame6Config.S_GAME6_HISTORYPAGE, false);
        // The history page is filled only when it opened; it is asked for this row's game and
        // room.
        if (page != null)
        {
            page.GetComponent<Game6.UIGame6HistoryPage>().OpenHistoryPage(mGameId, mData.RoomID);
        }
    }
}
