/*
 * Drives one row of a room list. SetSingleRoomData fills the room number, owner name, bet and a
 * win-history line from a UIRoomFivePage.SingleRoomData, and styles the join button by whether the
 * room has an owner. Start wires up the join button and the button on the history text's parent,
 * and OnDestroy unhooks them. Joining goes through the lobby singleton with the stored game and
 * room ids; the history button opens the record page and asks it for this room's history.
 */
using UnityEngine;
using UnityEngine.UI;
using socket.cs.recv;

public class UIRoomFivePageItem : MonoBehaviour
{
    [SerializeField]
    private Text mNoText;
    [SerializeField]
    private Text mNameText;
    [SerializeField]
    private Text mHistoryText;
    [SerializeField]
    private Text mMoneyText;
    [SerializeField]
    private Button mJoinButton;

    [SerializeField]
    private Sprite mBtnRedSprite;
    [SerializeField]
    private Sprite mBtnGraySprite;

    private int mGameId;
    private int mRoomId;
    private int mCurTextCount;

    private int[] mTableIds;
    private UIRoomFivePage.SingleRoomData mSingleRoomData;

    /// <summary>
    /// Indexed by a history entry's c minus 6, so c must lie between 6 and 12.
    /// </summary>
    private string[] cardType = new string[] { "FUL", "FUL", "4K", "STR" ,"5K","ROYAL","HROYAL"};

    private bool isSDay = true;
    public int[] tableIds { get { return mTableIds; } private set { mTableIds = value; } }
    public UIRoomFivePage.SingleRoomData singleRoomData { get { return mSingleRoomData; } set { mSingleRoomData = value; } }

    public void SetSingleRoomData(int gameId, UIRoomFivePage.SingleRoomData singleRoomData)
    {
        mCurTextCount = 0;
        this.mGameId = gameId;
        this.mRoomId = singleRoomData.roomId;

        //初始化显示房间显示内容
        mNoText.text = singleRoomData.roomId.ToString();
        // With no owner name, the row shows the play label on the red sprite and clears the name;
        // with an owner, it shows the view label on the gray sprite.
        if (string.IsNullOrEmpty(singleRoomData.ownerName))
        {
            mJoinButton.GetComponentInChildren<Text>().text = LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_GAME6_PLAY);
            mJoinButton.GetComponent<Image>().sprite = mBtnRedSprite;

            this.mNameText.text = string.Empty;
        }
        else
        {
            mJoinButton.GetComponentInChildren<Text>().text = LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_GAME6_VIEW);
            mJoinButton.GetComponent<Image>().sprite = mBtnGraySprite;

            mNameText.text = singleRoomData.ownerName;
        }
        mMoneyText.text = StringUtils.FormatBalanceStr(singleRoomData.bet);
        string s = string.Empty;
        string textRed = string.Empty;
        string textBlack = string.Empty;
        // victoryHis must be non-null. Entries with t of 2 are skipped, t of 1 goes to the red
        // list and every other t goes to the black list. A c of 9 or more is wrapped in a red
        // rich-text color tag. Example: c 9 gives "STR " in red, while c 7 gives plain "FUL ".
        if (singleRoomData.victoryHis.Length > 0)
        {
            for (int i = 0; i < singleRoomData.victoryHis.Length; i++)
            {
                if (singleRoomData.victoryHis[i].t == 2)
                    continue;
                s = cardType[singleRoomData.victoryHis[i].c - 6] + " ";
                if (singleRoomData.victoryHis[i].t == 1)
                {
                    if (singleRoomData.victoryHis[i].c >= 9)
                        textRed += "<color=#FF0000FF>" + s + "</color>";
                    else
                        textRed += s;
                }
                else
                {
                    if (singleRoomData.victoryHis[i].c >= 9)
                        textBlack += "<color=#FF0000FF>" + s + "</color>";
                    else
                        textBlack += s;
                }
            }
        }

        // Black results come first, then red, separated by a slash.
        this.mHistoryText.text = textBlack + " / " + textRed;

        this.singleRoomData = singleRoomData;
    }

    /// <summary>
    /// The highlight is the enabled flag of the Bkg child's Image; GetMark reads the same flag
    /// back.
    /// </summary>
    public void SetMark(bool show)
    {
        this.transform.Find("Bkg").GetComponent<Image>().enabled = show;
    }

    void OnDestroy()
    {
        SetButtonClickListener(false);

        mNoText = null;
        mNameText = null;
        mJoinButton = null;
        tableIds = null;
    }

    public bool GetMark()
    {
        return this.transform.Find("Bkg").GetComponent<Image>().enabled;
    }

    // Use this for initialization
    void Start()
    {
        SetButtonClickListener(true);
    }


    void OnEnable()
    {
    }


    /// <summary>
    /// Add and remove use the same method references, so the pairing in Start and OnDestroy leaves
    /// no listener behind.
    /// </summary>
    void SetButtonClickListener(bool value)
    {
        if (value)
        {
            mJoinButton.onClick.AddListener(RoomButtonOnClick);
            mHistoryText.transform.parent.GetComponent<Button>().onClick.AddListener(ShowRoomHistory);
        }
        else
        {
            mJoinButton.onClick.RemoveListener(RoomButtonOnClick);
            mHistoryText.transform.parent.GetComponent<Button>().onClick.RemoveListener(ShowRoomHistory);
        }
    }

    void RoomButtonOnClick()
    {
        print("enter room : " + this.name);
        LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(SoundId.UI_NORMAL_BTN_CLICK);
        LMMonoSingleton<LobbyManager>.GetInstance().EnterGame(mGameId.ToString(), mRoomId.ToString(), -1);
    }

    void ShowRoomHistory()
    {
        LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(SoundId.UI_NORMAL_BTN_CLICK);
        // The SD page is hidden and history is requested only after the record page is opened; the
        // request uses the room id stored by SetSingleRoomData.
        GameObject go = UIManager.OpenPage(UIManager.s_UIGame30RecordPage_Path, false);
        GameManager.SetPageVisible(GameManager.PageStep.SDPage, false);
        if (go != null)
        {
            UIGame30HistoryPage gameHistoryPage = go.GetComponent<UIGame30HistoryPage>();
            if (gameHistoryPage != null)
            {
                gameHistoryPage.ReqHistoryData(mRoomId);
            }
        }
    }

}
