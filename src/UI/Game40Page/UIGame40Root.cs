/*
 * Drives one lottery room screen in two mirrored layouts, horizontal when PlayerPrefs "Screen" is
 * 1 and vertical otherwise, and keeps both sets of widgets in step. MyStart subscribes to global
 * events and calls GetRoomInfos. GetRoomInfos parses the room status JSON, builds aligned dropdown
 * labels and game ids through AddGameId, instantiates one game prefab per entry the first time,
 * and hands each GameIDManager its room config. Update switches the shown game when the dropdown
 * changes, and keyboard buttons forward to the GameIDManager at allGame[currentItem]. Server
 * replies reach DataUpdate, which checks the logic sequence before handling bets, lobby exits and
 * balance refreshes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using LotteryProto;
using UnityEngine.SceneManagement;
using System;
using DG.Tweening;

public class UIGame40Root : MonoBehaviour
{
    public enum Horizontalkey
    {
        Horizontal,
        vertical,
    }

    public struct GameTitleData
    {
        public string date;
        public string title;
        public int pool;
        public int count;
        public string periode;
        public int multiple;
        public string number;
        public string result;
        public string remark;
    }

    /// <summary>
    /// 横屏的UI
    /// </summary>
    [Space(10)]
    [Header("Horizontal")]
    public GameObject imageMask;
    /// <summary>
    /// Each horizontal widget in this group has a vertical twin with an S suffix further down. Many
    /// handlers below write to both twins, so the hidden layout is already current when the screen
    /// orientation changes.
    /// </summary>
    [SerializeField] private Text myName;
    [SerializeField] private Text myCoin;
    [SerializeField] private Image myHead;
    [SerializeField] private Button btnBack;
    [SerializeField] private GameObject keysObj;
    [SerializeField] private GameObject gamePage;
    [SerializeField] private Transform gameMiddle;
    /// <summary>
    /// In horizontal mode, Update reads this dropdown's value as an index into record and allGame.
    /// Its options are filled once, from the options list, on the first GetRoomInfos.
    /// </summary>
    [SerializeField] private Dropdown dropDown;
    [SerializeField] private GameObject imgMask;
    /// <summary>
    /// Shown with a sprite animation for three seconds after the server accepts a bet, then hidden
    /// again by ITimeUtil.
    /// </summary>
    [SerializeField] private GameObject rotary;
    [SerializeField] public Button ButtonConbet;

    /// <summary>
    /// Room list page, filled by InitSmallRooms in GetRoomInfos. OnClickReturnFrist treats the room
    /// list being active in both layouts as "already on the list", and in that case asks whether to
    /// leave the room.
    /// </summary>
    [SerializeField] private UILotteryGamePage smallGamePage;
    //视频
    [SerializeField] private UILotteryLiveStream m_LiveStream;
    [SerializeField] private Button closeVideo, openVideo;
    [SerializeField] private GameObject videoObj;
    /// <summary>
    /// Every image here gets the same watermark sprite, chosen by country type in GetRoomInfos.
    /// </summary>
    [SerializeField] private Image[] waterMark;
    [SerializeField] private GameObject china4Dimag;
    [SerializeField] private GameObject indoImage;
    //押注成功刷新钱数
    [SerializeField] private Button refershCoin;
    /// <summary>
    /// Hidden on start and whenever Update switches to another game.
    /// </summary>
    public Button btnReturnScend;
    
    /// <summary>
    /// 竖屏的UI
    /// </summary>
    [Space(10)]
    [Header("Vertical")]
    public GameObject imageMaskS;
    [SerializeField] private Text myNameS;
    [SerializeField] private Text myCoinS;
    [SerializeField] private Image myHeadS;
    [SerializeField] private Button btnBackS;
    [SerializeField] private GameObject keysObjS;
    [SerializeField] private GameObject gamePageS;
    [SerializeField] private Transform gameMiddleS;
    [SerializeField] private Dropdown dropDownS;
    [SerializeField] private GameObject imgMaskS;
    [SerializeField] private GameObject rotaryS;
    [SerializeField] public Button ButtonConbetS;

    [SerializeField] private UILotteryGamePage smallGamePageS;
    //视频
    [SerializeField] private Button closeVideoS, openVideoS;
    [SerializeField] private GameObject videoObjS;
    [SerializeField] private UILotteryLiveStream m_LiveStreamS;
    [SerializeField] private Image[] waterMarkS;
    [SerializeField] private GameObject china4DimagS;
    [SerializeField] private GameObject indoImageS;
    //押注成功刷新钱数
    [SerializeField] private Button refershCoinS;
    public Button btnReturnScendS;

    public Sprite[] animalSprite;
    public Sprite[] betNums;
    /// <summary>
    /// 返回键键盘位置
    /// </summary>
    [HideInInspector]
    public enum KeyPosition
    {
        down,
        up,
    }
    /// <summary>
    /// Tracks whether the keyboard is raised or lowered, so OnClickKeYUp and OnClickKeYDown start
    /// their tweens only on a real change.
    /// </summary>
    [HideInInspector]
    public KeyPosition keyData;

    /// <summary>
    /// 横屏按钮的位置键
    /// </summary>
    [HideInInspector]
    public enum ButtonPosition
    {
        num,
        bet,
    }
    /// <summary>
    /// Decides where a number key goes. In num mode the press goes to ClickHorNumber; in bet mode
    /// it goes to OnClickBetItem and is also recorded in curBetKeys.
    /// </summary>
    [HideInInspector]
    public ButtonPosition btnData;
    /// <summary>
    /// Prefabs are indexed by room type for ordinary entries, and by dropdown position minus one
    /// for the combined 4D entries (see FirstInitRooms). The array therefore needs an element at
    /// every room type that can appear, up to 14.
    /// </summary>
    [SerializeField]
    private GameObject[] AllGame;
    [SerializeField]
    private GameObject[] AllGameS;

    //预存储游戏
    [HideInInspector]
    public int curGameId = -1;
    /// <summary>
    /// Set to 1 when the status has isPlayModeA and to 2 otherwise. It is used as the game id and
    /// room type for all combined 4D entries, so GetRoomInfos must set it before AddGameId reads
    /// it.
    /// </summary>
    [HideInInspector]
    public int speace4D = -1;

    //一次可以下的类型个数
    [HideInInspector]
    public readonly int betCount = 5;

    /// <summary>
    /// After GetRoomInfos this field refers to the same list object as allGameS or allGameH,
    /// depending on the layout. Every index into it matches an index into record and the dropdowns.
    /// </summary>
    List<GameObject> allGame = new List<GameObject>();
    List<GameObject> allGameS = new List<GameObject>();
    List<GameObject> allGameH = new List<GameObject>();

    /// <summary>
    /// The last room status parsed from the enter body. All odds and discount lookups below read
    /// its roomLists.
    /// </summary>
    LotteryProto.SC_SUBS_GAME_STATUS gameStatus = new SC_SUBS_GAME_STATUS();
    [HideInInspector]
    public int curCountryId;
    /// <summary>
    /// One game id per dropdown entry, in dropdown order: a room type, or speace4D for the combined
    /// 4D entries.
    /// </summary>
    List<int> record = new List<int>();
    /// <summary>
    /// Dropdown labels, kept index-aligned with record by AddGameId, which adds the same number of
    /// items to both lists on every path.
    /// </summary>
    List<string> options = new List<string>();

    [HideInInspector]
    public string sendText = string.Empty;
    [HideInInspector]
    public int mutily;
    [SerializeField]
    private Sprite[] Watermark;
    [SerializeField]
    public Sprite[] shioName;

    //QuickBet玩法
    //combine里面添加的玩法
    List<int> quickBet = new List<int>();
    /// <summary>
    /// Set when more than one combined-4D room type is reported. It is passed to InitSmallRooms.
    /// </summary>
    private bool oneAndTwo = false;

    /// <summary>
    /// Index of the selected entry, shared by the dropdowns, record and allGame.
    /// </summary>
    [HideInInspector]
    public int currentItem;
    GameObject gameItem;
    GameObject gameItemS;

    /// <summary>
    /// Last accepted server logic sequence. It is -1 after a gap is detected, until GetRoomInfos
    /// reads a new one from the room status.
    /// </summary>
    private int mLogicSeq;
    /// <summary>
    /// Set in Awake and returned by GetInstance and GetRoot. If more than one root wakes, the last
    /// one wins.
    /// </summary>
    private static UIGame40Root _instance;

    private void Awake()
    {
        _instance = this;
    }

    private void Start() { MyStart(); }

    /// <summary>
    /// Shrinks the font as the value grows: above 10,000,000 the size is 28, above 1,000,000 it is
    /// 34, otherwise 40. For example, 5,000,000 gives 34, and exactly 10,000,000 still gives 34.
    /// </summary>
    public void JudgeMoney(Text textNum, long NumValue)
    {
        if (NumValue > 10000000)
        {
            textNum.fontSize = 28;
            textNum.fontSize = 28;
            textNum.fontSize = 28;
        }
        else if (NumValue > 1000000)
        {
            textNum.fontSize = 34;
            textNum.fontSize = 34;
            textNum.fontSize = 34;
        }
        else
        {
            textNum.fontSize = 40;
            textNum.fontSize = 40;
            textNum.fontSize = 40;
        }
    }

    /// <summary>
    /// 初始化rooms
    /// </summary>
    void FirstInitRooms()
    {
        // Builds one hidden instance per record entry, in dropdown order. AddGameId(14) always
        // runs first, so record[0] is 14 and i is at least 1 whenever record[i] <= 2. Example:
        // record [14, s, s, s] uses prefab 14 for index 0, then prefabs 0, 1 and 2 for the three
        // combined entries.
        for (int i = 0; i < record.Count; i++)
        {
            if (record[i] <= 2)
            {
                //第一个为session1，第二个位置为session2
                gameItem = Instantiate(AllGame[i - 1], gameMiddle);
            }
            else
            {
                gameItem = Instantiate(AllGame[record[i]], gameMiddle);
            }
            // Instances start inactive. Update or SetCurrentID activates the selected one.
            // Combined entries get speace4D as their id; the others get their room type.
            gameItem.GetComponent<RectTransform>().localPosition = new Vector2(-1.5f, -45f);
            gameItem.transform.localScale = new Vector3(1f, 1f, 1f);
            allGameH.Add(gameItem);

            gameItem.SetActive(false);
            if (gameItem.GetComponent<GameIDManager>() != null)
            {
                gameItem.GetComponent<GameIDManager>().OnSetGameID(record[i] <= 2 ? speace4D : record[i]);
            }
        }
    }

    void FirstInitRoomsS()
    {
        // Same construction as FirstInitRooms, but for the vertical layout, with the local
        // position y set to 0 instead of -45.
        for (int i = 0; i < record.Count; i++)
        {
            if (record[i] <= 2)
            {
                gameItem = Instantiate(AllGameS[i - 1], gameMiddleS);
            }
            else
            {
                gameItem = Instantiate(AllGameS[record[i]], gameMiddleS);
            }
            gameItem.GetComponent<RectTransform>().localPosition = new Vector2(-1.5f, 0f);
            gameItem.transform.localScale = new Vector3(1f, 1f, 1f);
            allGameS.Add(gameItem);

            gameItem.SetActive(false);
            if (gameItem.GetComponent<GameIDManager>() != null)
            {
                gameItem.GetComponent<GameIDManager>().OnSetGameID(record[i] <= 2 ? speace4D : record[i]);
            }
        }
    }

    /// <summary>
    /// Handler for global event 14. It reads the stored enter body rather than its arguments and
    /// re-parses gameStatus. On a reconnect whose nonzero logicSeq equals mLogicSeq it stops there;
    /// in every other case it rebuilds through GetRoomInfos.
    /// </summary>
    void SetMultiple(int type, object data)
    {
        ClientProto.SC_CMD_ROOM_ENTER_body enter = LMMonoSingleton<LobbyManager>.GetInstance().GetRoomEnterBody();
        if (enter == null)
        {
            return;
        }
        ClientProto.FixRoomInfo privteInfo = enter.roomInfo;
        gameStatus = JsonUtility.FromJson<SC_SUBS_GAME_STATUS>(privteInfo.fixRoomPrivate);
        if (enter.isReconnect && gameStatus.logicSeq != 0)
        {
            //the same,return
            if (gameStatus.logicSeq == mLogicSeq)
            {
                return;
            }
        }
        Debug.Log("断线重连+++++++++++++");
        GetRoomInfos();
    }

    /// <summary>
    /// Click handler of the horizontal transparent mask, added in MyStart. It hides both masks and
    /// clears the selected bet button of the current game.
    /// </summary>
    public void OnClickImageMasklKeyUp()
    {
        imageMask.SetActive(false);
        imageMaskS.SetActive(false);
        allGame[currentItem].GetComponent<GameIDManager>().OnResetBetBtn();
    }

    public void ClickHorBackKeys()
    {
        OnClickImageMasklKeyUp();
    }

    /// <summary>
    /// Click handler of the vertical mask. It hides only the vertical mask. Both values of btnData
    /// end in OnResetBetBtn on the current game.
    /// </summary>
    public void OnClickImageMaskKeyBottom()
    {
        imageMaskS.SetActive(false);
        if (btnData == ButtonPosition.num)
        {
            allGame[currentItem].GetComponent<GameIDManager>().OnResetBetBtn();
        }
        else
        {
            allGame[currentItem].GetComponent<GameIDManager>().OnResetBetBtn();
        }
    }

    public void ClickTraBackKeys()
    {
        OnClickImageMaskKeyBottom();
    }

    /// <summary>
    /// Covers the vertical screen with its mask before the current game handles the bottom key.
    /// </summary>
    public void OnClickKeyBottom()
    {
        imageMaskS.SetActive(true);
        allGame[currentItem].GetComponent<GameIDManager>().ClickHorKeyBottom();
    }

    public void ClickTraKeyBottom()
    {
        OnClickKeyBottom();
    }

    /// <summary>
    /// 回到第一页
    /// </summary>
    void OnClickReturnFrist()
    {
        // Back button handler, added in OnEnable. If the room list is showing in both layouts, it
        // asks for confirmation to leave. Otherwise it closes the current game, clears its bets,
        // snaps the keyboards to their lowered positions without a tween, and returns to the room
        // list.
        LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(SoundKey.Lottery_CLICK);
        //已在玩法列表：确认后离开房间
        if (smallGamePage.gameObject.activeSelf && smallGamePageS.gameObject.activeSelf)
        {
            UIManager.OpenPage(UIManager.S_MESSAGEBOX, false).GetComponent<UIMessageBoxPage>().Init(MessageBoxType.enMessageBoxType_OK_CACNEL,
                LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_NOTICE_TITLE), LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_BACKPAGE_BACK_MAKESURE), OnLeaveConfirm);
            return;
        }

        allGame[currentItem].SetActive(false);
        allGame[currentItem].GetComponent<GameIDManager>().OnClearBetNums();
        // Resetting keyData here lets the next OnClickKeYUp animate again, because the keyboard
        // was moved directly rather than through OnClickKeYDown.
        keyData = KeyPosition.down;
        keysObj.GetComponent<RectTransform>().anchoredPosition = new Vector2(keysObj.GetComponent<RectTransform>().anchoredPosition.x, -195f);
        keysObjS.GetComponent<RectTransform>().anchoredPosition = new Vector2(keysObj.GetComponent<RectTransform>().anchoredPosition.x, -251);
        smallGamePage.gameObject.SetActive(true);
        smallGamePageS.gameObject.SetActive(true);
        gamePage.SetActive(false);
        gamePageS.SetActive(false);
        ButtonConbet.gameObject.SetActive(false);
        ButtonConbetS.gameObject.SetActive(false);
    }

    //离开房间（cmd 32），回复 sub 12 回到大厅
    void OnLeaveConfirm(MessageBoxResult result)
    {
        // The box is removed on either answer, and only OK sends the request.
        UIManager.RemovePageByName(UIManager.S_MESSAGEBOX);
        if (result == MessageBoxResult.OK)
        {
            Network.SendDataToNetwork(JsonUtility.ToJson(new ClientProto.CS_CMD_ROOM_BACKLOBBY { cmd = (int)S2C_MSG_CMD.CMD_ROOM_BACKLOBBY }), false);
        }
    }

    /// <summary>
    /// 获取房间配置
    /// </summary>
    void GetRoomInfos()
    {
        // The waiting page is removed before the null check, so it also closes when there is no
        // enter body.
        ClientProto.SC_CMD_ROOM_ENTER_body enter = LMMonoSingleton<LobbyManager>.GetInstance().GetRoomEnterBody();
        UIManager.RemovePageByName(UIManager.S_WAITTIPSPAGE_DUOMINO);
        if (enter == null)
        {
            return;
        }
        //清空所有的数据
        record.Clear();
        options.Clear();
        quickBet.Clear();
        oneAndTwo = false;

        //提示重连
        if (enter.isReconnect)
        {
            GameObject tip = UIManager.OpenPage(UIManager.S_BIRDS_PARTY_RULE, false);
            if (tip != null)
            {
                UITipsPage showTip = tip.GetComponent<UITipsPage>();
                if (showTip != null)
                {
                    showTip.OpenTipsPage(LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_GAME4_REVERT_OVER), 1f);
                }
            }
        }
        ClientProto.FixRoomInfo privteInfo = enter.roomInfo;
        gameStatus = JsonUtility.FromJson<SC_SUBS_GAME_STATUS>(privteInfo.fixRoomPrivate);
        int choose = 0;
        // Picks the watermark sprite: country 1 or 6 gives index 0, 2 gives 1, 3 gives 2, and 4 or
        // 5 gives 3. Any other value keeps index 0.
        switch (gameStatus.countryType)
        {
            case 1:
            case 6:
                choose = 0;
                break;
            case 2:
                choose = 1;
                break;
            case 3:
                choose = 2;
                break;
            case 4:
            case 5:
                choose = 3;
                break;
        }
        for (int i = 0; i < waterMark.Length; i++)
        {
            waterMark[i].sprite = Watermark[choose];
        }
        for (int i = 0; i < waterMarkS.Length; i++)
        {
            waterMarkS[i].sprite = Watermark[choose];
        }
        // speace4D must be set here, before AddGameId runs, because AddGameId uses it to label and
        // record the combined entries.
        if (gameStatus.isPlayModeA)
        {
            PlayerPrefs.SetInt("1and2", 1);
            PlayerPrefs.SetInt("Special4D", 1);
            speace4D = 1;
        }
        else
        {
            PlayerPrefs.SetInt("1and2", 2);
            PlayerPrefs.SetInt("Special4D", 2);
            speace4D = 2;
        }
        // Accepts the server's current sequence, which is what lets ProcessNeedRevertGame resume
        // after it has reset mLogicSeq to -1.
        mLogicSeq = gameStatus.logicSeq;
        curCountryId = gameStatus.countryType;
        // Only the first member's balance is shown.
        myCoin.text = StringUtils.FormatBalanceStr((enter.memberlist[0].jetton));
        myCoinS.text = StringUtils.FormatBalanceStr((enter.memberlist[0].jetton));
        myName.text = LMMonoSingleton<LoginManager>.GetInstance().GetAccountBaseInfo().name;
        myNameS.text = LMMonoSingleton<LoginManager>.GetInstance().GetAccountBaseInfo().name;
        int index = 0;
        string icon = LMMonoSingleton<LoginManager>.GetInstance().GetAccountBaseInfo().icon;
        // An empty or missing icon falls back to index 0. Any other text goes through int.Parse,
        // which throws FormatException if the text is not a number.
        if (icon == null || icon != null && icon.Length == 0)
        {
            index = 0;
        }
        else
        {
            index = int.Parse(icon);
        }
        Sprite texture = UIManager.GetImageSpriteByAtlas(index);
        if (texture != null)
        {
            myHead.sprite = texture;
            myHeadS.sprite = texture;
        }
        // QUICK BET is always added first, so it sits at index 0. Other code relies on this:
        // allGame[0] is treated as the quick bet game, and OnClickKeYUp checks for currentItem 0.
        AddGameId(14);
        //初始化room房间
        for (int i = 0; i < gameStatus.roomLists.Length; i++)
        {
            AddGameId(gameStatus.roomLists[i].roomType);
        }
        //初始化房间第一次
        if (allGame.Count <= 0 && allGame.Count == 0 && allGameS.Count == 0)
        {
            dropDown.ClearOptions();
            dropDownS.ClearOptions();
            //横屏下的
            FirstInitRooms();
            dropDown.AddOptions(options);
            //竖屏下的
            FirstInitRoomsS();
            dropDownS.AddOptions(options);
        }
        //横幅
        if (PlayerPrefs.GetInt("Screen") != 1)
        {
            gamePageS.transform.Find("GameM/TitleData/TextPool").GetComponent<Text>().text = WriteAllCoinData.GetPoolName(gameStatus.countryType);
            gamePageS.transform.Find("GameM/TitleData/TextDate").GetComponent<Text>().text = (gameStatus.dateStr);
            gamePageS.transform.Find("GameM/TitleData/pID").GetComponent<Text>().text = "PERIODE:" + gameStatus.gameUniqueId;
            allGame = allGameS;
        }
        else
        {
            allGame = allGameH;
        }
        for (int i = 0; i < allGame.Count; i++)
        {
            if (PlayerPrefs.GetInt("Screen") == 1)
            {
                allGame[i].GetComponent<GameIDManager>().ChangeIndex(gameStatus.countryType, gameStatus.gameUniqueId, gameStatus.dateStr);
            }
            // Matches each instance to its room by curRoomType and starts it with that room's
            // config.
            for (int j = 0; j < gameStatus.roomLists.Length; j++)
            {
                if (allGame[i].GetComponent<GameIDManager>().curRoomType == gameStatus.roomLists[j].roomType)
                {
                    allGame[i].GetComponent<GameIDManager>().OnStartBet(gameStatus.roomLists[j]);
                    //添加到quickBet
                    if (gameStatus.roomLists[j].roomType == 10 || gameStatus.roomLists[j].roomType == 8 || gameStatus.roomLists[j].roomType == 9 || gameStatus.roomLists[j].roomType == 11 || gameStatus.roomLists[j].roomType == 12)
                    {
                        allGame[0].GetComponent<GameIDManager>().OnStartBet(gameStatus.roomLists[j]);
                        quickBet.Add(gameStatus.roomLists[j].roomType);
                    }
                    break;
                }
            }
        }
        allGame[0].GetComponent<Game16QuickBet>().InitSprite();
        //添加quickbet模块方法
        if (quickBet.Count > 0)
        {
            Debug.Log("当前quick有多少：" + quickBet.Count);
            for (int i = 0; i < quickBet.Count; i++)
            {
                allGame[0].GetComponent<Game16QuickBet>().InitQuickBet(quickBet[i]);
            }
        }
        for (int i = 0; i < gameStatus.roomLists.Length; i++)
        {
            smallGamePage.InitSmallRooms(i, gameStatus.roomLists[i].roomType, oneAndTwo);
            smallGamePageS.InitSmallRooms(i, gameStatus.roomLists[i].roomType, oneAndTwo);
        }
    }

    /// <summary>
    /// A value of -1 acts as a backspace: RecordBetKey drops the last digit, and LastRebet uses -1
    /// to erase the amount.
    /// </summary>
    public void OnClcikBtnNum(int num)
    {
        LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(SoundKey.Lottery_CLICK);
        RecordBetKey(num);

        if (btnData == ButtonPosition.num)
        {
            allGame[currentItem].GetComponent<GameIDManager>().ClickHorNumber(num);
        }
        else
        {
            allGame[currentItem].GetComponent<GameIDManager>().OnClickBetItem(num);
        }
    }

    public void ClickTraBtnNum(int num)
    {
        OnClcikBtnNum(num);
    }

    /// <summary>
    /// Returns the discount amount for the room whose roomType equals gameid: money times
    /// disc_normal divided by 10000. Example: money 1000 with disc_normal 250 gives 25. A negative
    /// sign uses money*(sign+1), so -1 gives 0 and -3 gives -2000*0.025 = -50. The loop does not
    /// stop early, so the last matching room wins. The default gameid of -1 matches no room and
    /// yields 0.
    /// </summary>
    public double GetRoomInfoRateDisC(int type, long money, int sign = 1, int gameid = -1)
    {
        if (type <= 0 || money <= 0)
        {
            Debug.Log("钱数或者类型不正确");
            return 0.0;
        }
        double num = 0;
        for (int i = 0; i < gameStatus.roomLists.Length; i++)
        {
            if (gameid == gameStatus.roomLists[i].roomType)
            {
                if (sign < 0)
                {
                    num = (money * sign + money) * (gameStatus.roomLists[i].disc.disc_normal / 10000f);
                }
                else
                {
                    num = money * (gameStatus.roomLists[i].disc.disc_normal / 10000f);
                }
            }
        }
        return num;
    }

    public void OnClcikKeyNotes(bool kind)
    {
        allGame[currentItem].GetComponent<GameIDManager>().OnShowBetView(kind);
    }

    public void ClcikTraNote(bool kind)
    {
        OnClcikKeyNotes(kind);
    }

    /// <summary>
    /// Masks both layouts and asks the current game for a random note, using a value from 0 to 8.
    /// The upper bound of Next is exclusive.
    /// </summary>
    public void OnClickBtnDelete()
    {
        LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(SoundKey.Lottery_CLICK);

        imageMask.SetActive(true);
        imageMaskS.SetActive(true);
        // The generator is seeded from the first four bytes of a fresh GUID, so each click gets an
        // independent seed.
        byte[] bytes2 = Guid.NewGuid().ToByteArray();
        int i2 = BitConverter.ToInt32(bytes2, 0);
        System.Random rd2 = new System.Random(i2);
        int ramdomValue0 = rd2.Next(0, 0 + 9);
        allGame[currentItem].GetComponent<GameIDManager>().ClickRandomNote(ramdomValue0);
    }

    /// <summary>
    /// 随机
    /// </summary>
    public void OnClickReset()
    {
        // Same random pick as OnClickBtnDelete: it masks the screen and passes a value from 0 to 8
        // to ClickRandomNote.
        LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(SoundKey.Lottery_CLICK);

        imageMask.SetActive(true);
        imageMaskS.SetActive(true);
        byte[] bytes2 = Guid.NewGuid().ToByteArray();
        int i2 = BitConverter.ToInt32(bytes2, 0);
        System.Random rd2 = new System.Random(i2);
        int ramdomValue0 = rd2.Next(0, 0 + 9);
        allGame[currentItem].GetComponent<GameIDManager>().ClickRandomNote(ramdomValue0);
    }

    public void OnClickClear()
    {
        LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(SoundKey.Lottery_CLICK);
        keysObj.GetComponent<UIGame40Keys>().ClearClick();
        keysObjS.GetComponent<UIGame40Keys>().ClearClick();
    }

    public void ClickTraClear()
    {
        OnClickClear();
    }

    /// <summary>
    /// 添加玩法灯
    /// </summary>
    /// <param name="ID"></param>
    void AddGameId(int ID)
    {
        // Maps a room type to its dropdown label. Types 0, 1 and 2, and any type not listed, keep
        // the single-space label and take the combined 4D branch below.
        string game_name = " ";
        switch (ID)
        {
            case 0:
                break;
            case 1:
                //小2d
                break;
            case 2:
                //大2d
                break;
            case 3:
                game_name = "COLOK JITU";
                break;
            case 4:
                game_name = "COLOK BEBAS";
                break;
            case 5:
                game_name = "COLOK BEBAS 2D";
                break;
            case 6:
                game_name = "COLOK NAGA";
                break;
            case 7:
                game_name = "SHIO";
                break;
            case 8:
                game_name = "TENGAH TEPI";
                break;
            case 9:
                game_name = "DASAR";
                break;
            case 10:
                game_name = "50-50";
                break;
            case 11:
                game_name = "SILANG HOMO";
                break;
            case 12:
                game_name = "KEMBANG KEMPIS";
                break;
            case 13:
                game_name = "KOMBINASI";
                break;
            case 14:
                game_name = "QUICK BET";
                break;
        }
        if (game_name == " " || (ID == 1 && ID == 2))
        {
            //如果存在二的话，不进行第一与第二的添加
            if (options.Contains("2D KOMBINASI"))
            {
                //二的话逻辑块
                oneAndTwo = true;
                return;
            }
            // Example: with speace4D 2, this branch adds "4D/3D/2D SPECIAL", "4D/3D/2D KOMBINASI"
            // and "2D KOMBINASI", and appends 2 three times to record.
            if (speace4D == 1)
            {
                options.Add("4D/3D/2D");
                record.Add(speace4D);
                Debug.Log("11111111111");
            }
            else if (speace4D == 2)
            {
                options.Add("4D/3D/2D SPECIAL");
                record.Add(speace4D);
                Debug.Log("222222222222");
            }
            options.Add("4D/3D/2D KOMBINASI");
            options.Add("2D KOMBINASI");
            record.Add(speace4D);
            record.Add(speace4D);
        }
        else if (game_name != " ")
        {
            options.Add(game_name);
            record.Add(ID);
        }
    }

    /// <summary>
    /// Polls the active layout's dropdown every frame. A change of value is the only way the user
    /// switches games here.
    /// </summary>
    void Update()
    {
        if (PlayerPrefs.GetInt("Screen") == 1)
        {
            if (currentItem != dropDown.value)
            {
                Debug.Log("当前的current:" + currentItem);
                Debug.Log("当前的valeue:" + dropDown.value);
                btnReturnScend.gameObject.SetActive(false);
                // The old instance is hidden and its bets cleared when the game id changes, and
                // always when leaving a combined 4D entry, since those share one id across
                // separate instances.
                if (curGameId != record[dropDown.value] || curGameId == speace4D)
                {
                    allGame[currentItem].SetActive(false);
                    allGame[currentItem].GetComponent<GameIDManager>().OnClearBetNums();
                    OnClickKeYDown();
                }
                // Once speace4D is 1 or 2, this test passes for every curGameId, so the combine
                // button is shown on each switch.
                if (curGameId != speace4D || curGameId == 2 || curGameId == 1)
                {
                    ButtonConbet.gameObject.SetActive(true);
                }
                currentItem = dropDown.value;
                curGameId = record[dropDown.value];
                allGame[currentItem].SetActive(true);
                Debug.Log("xxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxx");
            }
        }
        else
        {
            if (currentItem != dropDownS.value)
            {
                btnReturnScendS.gameObject.SetActive(false);
                // The vertical branch also resets the rebet and start-bet states of its keyboard
                // before switching.
                OnClcikKeyNotesS(false);
                OnClcikStateS(false);
                //两次游戏一样的话，就不需要
                if (curGameId != record[dropDownS.value] || curGameId == speace4D)
                {
                    allGame[currentItem].SetActive(false);
                    allGame[currentItem].GetComponent<GameIDManager>().OnClearBetNums();
                    OnClickKeYDown();
                }
                if (curGameId != speace4D || curGameId == 1 || curGameId == 2)
                {
                    ButtonConbetS.gameObject.SetActive(true);
                }
                currentItem = dropDownS.value;
                curGameId = record[dropDownS.value];
                allGame[currentItem].SetActive(true);
            }
        }
    }

    #region 键盘开关的位置移动

    /// <summary>
    /// 打开键盘
    /// </summary>
    public void OnClickKeYUp()
    {
        // Raises the keyboards with a 0.5 second tween, to 40 in the horizontal layout and 129 in
        // the vertical one. The quick bet entry at index 0 also shows the input masks and the pay
        // area; any other entry hides the pay area.
        if (keyData != KeyPosition.up)
        {
            keyData = KeyPosition.up;
            //显示
            keysObj.GetComponent<RectTransform>().DOAnchorPosY(40f, 0.5f);
            keysObjS.GetComponent<RectTransform>().DOAnchorPosY(129f, 0.5f);
            if (currentItem == 0)
            {
                imgMask.gameObject.SetActive(true);
                keysObj.GetComponent<UIGame40Keys>().ChangeInValidPay(true);
                imgMaskS.gameObject.SetActive(true);
                keysObjS.GetComponent<UIGame40Keys>().ChangeInValidPay(true);
            }
            else
            {
                keysObj.GetComponent<UIGame40Keys>().ChangeInValidPay(false);
                keysObjS.GetComponent<UIGame40Keys>().ChangeInValidPay(false);
            }
        }
    }

    public void ClickHorKeyUp()
    {
        OnClickKeYUp();
    }

    /// <summary>
    /// 关闭键盘
    /// </summary>
    public void OnClickKeYDown()
    {
        // Lowers the keyboards to -195 and -251, the same positions OnClickReturnFrist sets
        // without a tween.
        if (keyData != KeyPosition.down)
        {
            keyData = KeyPosition.down;
            //隐藏
            keysObj.GetComponent<RectTransform>().DOAnchorPosY(-195f, 0.5f);
            keysObjS.GetComponent<RectTransform>().DOAnchorPosY(-251f, 0.5f);
        }
    }

    public void ClickHorKeyDown()
    {
        OnClickKeYDown();
    }

    #endregion

    #region 备注

    public void OnClickHorNote(int num)
    {
        LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(SoundKey.Lottery_CLICK);
        allGame[currentItem].GetComponent<GameIDManager>().ClickKeyNote(num);
    }

    public void ClickHorKeyNote(int num)
    {
        OnClickHorNote(num);
    }

    public void OnClickSure()
    {
        allGame[currentItem].GetComponent<GameIDManager>().ClickHorKeySure();
    }

    public void ClickTraKeySure()
    {
        OnClickSure();
    }

    #endregion

    /// <summary>
    /// 确认押注
    /// </summary>
    public void OnClickConfim()
    {
        // The typed amount keys are saved before the bet is sent, so LastRebet can replay them.
        // The server's answer comes back as cmd 1 through DataUpdate to FinishedSend.
        LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(SoundKey.Lottery_CLICK);
        Debug.Log("提交 所有押注：" + Time.realtimeSinceStartup);
        lastBetKeys = curBetKeys;
        allGame[currentItem].GetComponent<GameIDManager>().OnBet();
    }

    public void ClickHorKeyCombine()
    {
        OnClickConfim();
    }

    /// <summary>
    /// 降低数量
    /// </summary>
    public double getMutiple(int a, int b, int disc_4d)
    {
        // Works in int arithmetic, then converts to double. For b >= 0 the result is a -
        // a*disc_4d. For b < 0 the base is a*(b+1). Example: a = 10, b = -3, disc_4d = 0 gives
        // -20. Same arithmetic as GetAntiMultiple.
        if (a <= 0)
        {
            return 0;
        }
        double number = 0;
        if (b < 0)
        {
            number = (a * b + a) - (a * b + a) * disc_4d;
        }
        else
        {
            number = a - a * disc_4d;
        }
        return number;
    }

    #region

    /// <summary>
    /// Looks in the first room whose roomType equals gameid for the first odds entry with the given
    /// betType. If no room or entry matches, it returns a freshly constructed roomOdds.
    /// </summary>
    public roomOdds GetRoomInfoRateOdds(int betID, int gameid)
    {
        roomOdds numodds = new roomOdds();
        for (int i = 0; i < gameStatus.roomLists.Length; i++)
        {
            if (gameid == gameStatus.roomLists[i].roomType)
            {
                for (int j = 0; j < gameStatus.roomLists[i].odds.Length; j++)
                {
                    if (betID == gameStatus.roomLists[i].odds[j].betType)
                    {
                        numodds = gameStatus.roomLists[i].odds[j];
                        break;
                    }
                }
                break;
            }
        }
        return numodds;
    }

    /// <summary>
    /// Shows the network tip and sends an empty refresh-balance message tagged "40" and 14. The
    /// reply arrives as cmd 14 in DataUpdate, and FinishedRefresh closes the tip.
    /// </summary>
    public void OnClickRef()
    {
        LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(SoundKey.Lottery_CLICK);
        UIManager.OpenPage(UIManager.S_NETTIPSPAGE_DUOMINO, false);
        SC_SUBS_REFRESH_BALANCE getbase = new SC_SUBS_REFRESH_BALANCE();
        string baseJson = JsonUtility.ToJson(getbase);
        UIManager.SendToServerCommonEvent(S2C_MSG_CMD.CMD_GAME_MESSAGE, "40", 14, baseJson);
    }

    //refersh数量
    public void OnClickHorRef()
    {
        OnClickRef();
    }

    void OnClickHorOpenVideo()
    {
        OpenCloseVideo(true);
    }

    void OnClickHorCloseeVideo()
    {
        OpenCloseVideo(false);
    }

    //关闭视频
    void OpenCloseVideo(bool state)
    {
        // Shows or hides both video panels. On close, only the stream of the current layout gets
        // OnApplicationPause(true).
        videoObj.SetActive(state);
        videoObjS.SetActive(state);
        if (!state)
        {
            if (PlayerPrefs.GetInt("Screen") == 1)
            {
                m_LiveStream.OnApplicationPause(true);
            }
            else
            {
                m_LiveStreamS.OnApplicationPause(true);
            }
        }
    }

    void OnClickTraOpenVideo()
    {
        OpenCloseVideo(true);
    }

    void OnClickTraCloseeVideo()
    {
        OpenCloseVideo(false);
    }

    /// <summary>
    /// Handler for global event 6. It rebuilds the whole room state from the stored enter body.
    /// </summary>
    void UpdateData(int cmd, object data)
    {
        GetRoomInfos();
    }

    #endregion

    /// <summary>
    /// Removes the three listeners and the mask clicks that MyStart added. The
    /// GetInstanceWithoutCreate check means the notifier is only accessed when one already exists.
    /// </summary>
    private void OnDestroy()
    {
        //先判断
        if(LMMonoSingleton <GlobalEventNotify >.GetInstanceWithoutCreate() != null)
        {
            LMMonoSingleton<GlobalEventNotify>.GetInstance().RemoveEventListener(6, UpdateData);
            LMMonoSingleton<GlobalEventNotify>.GetInstance().RemoveEventListener(9, DataUpdate);
            LMMonoSingleton<GlobalEventNotify>.GetInstance().RemoveEventListener(14, SetMultiple);
        }
        GameMessageInfo.Unregister();
        imageMask.GetComponent<Button>().onClick.RemoveListener(OnClickImageMasklKeyUp);
        imageMaskS.GetComponent<Button>().onClick.RemoveListener(OnClickImageMaskKeyBottom);
        m_LiveStream = null;
        m_LiveStreamS = null;
    }

    #region 消息处理
    //获取上一回合发送消息
    private void FinishedSend(SC_SUBS_SEND_BET data)
    {
        // Bet results for other players are ignored.
        if (data.playerid != LMMonoSingleton<LoginManager>.GetInstance().GetAccountBaseInfo().id)
        {
            Debug.Log("当前押注结果不是我押注的");
            return;
        }
        Debug.Log("接收到押注信息,开始等待三秒显示转盘：" + Time.realtimeSinceStartup);
        UIManager.RemovePageByName(UIManager.S_WAITTIPSPAGE_DUOMINO);
        // On success the rotary spins in both layouts, the masks block input, the keyboard drops,
        // and the new balance is shown at once. The details page waits for ITimeUtil.
        if (data.isOk)
        {
            rotary.SetActive(true);
            rotary.GetComponent<UISpriteAnimation>().PlayFromStartToEnd(true);
            rotaryS.SetActive(true);
            rotaryS.GetComponent<UISpriteAnimation>().PlayFromStartToEnd(true);
            imageMask.gameObject.SetActive(true);
            imageMaskS.gameObject.SetActive(true);
            //键盘隐藏
            OnClickKeYDown();
            StartCoroutine(ITimeUtil(data));
            myCoin.text = StringUtils.FormatBalanceStr(data.totalJetton);
            myCoinS.text = StringUtils.FormatBalanceStr(data.totalJetton);
        }
        else
        {
            Debug.LogError("当前接收的错误信息为：" + data.error);
            ShowErrorMsg(data.error);
        }
    }

    /// <summary>
    /// WaitForSeconds uses scaled time. After the wait it undoes FinishedSend's overlay, clears the
    /// current game's bets, and opens the send-bet details page with the same reply.
    /// </summary>
    private IEnumerator ITimeUtil(SC_SUBS_SEND_BET data)
    {
        yield return new WaitForSeconds(3f);
        imageMask.gameObject.SetActive(false);
        imageMaskS.gameObject.SetActive(false);
        rotary.SetActive(false);
        rotary.GetComponent<UISpriteAnimation>().Stop();
        rotaryS.SetActive(false);
        rotaryS.GetComponent<UISpriteAnimation>().Stop();
        allGame[currentItem].GetComponent<GameIDManager>().OnClearBetNums();
        GameObject details = UIManager.OpenPage(UIManager.S_LOTTERY_SENDBET, false);
        if (details != null)
        {
            UILotteryDetailsPage detailsPage = details.GetComponent<UILotteryDetailsPage>();
            if (detailsPage != null)
            {
                detailsPage.SetBetData(data);
            }
        }
    }

    /// <summary>
    /// Acts only on a successful exit by this player. A jetton above -999999999 replaces the stored
    /// balance, and the game-out sound plays even when the state is not CStateGame.
    /// </summary>
    private void FinishedBack(SC_SUBS_ROOM_BACKLOBBY data)
    {
        if (!data.result)
        {
            Debug.LogError("当前无法退出退出房间" + data);
        }
        else if (LMMonoSingleton<LoginManager>.GetInstance().GetAccountBaseInfo().id.CompareTo(data.levelPlayerId) == 0)
        {
            if (data.jetton > -999999999L)
            {
                LMMonoSingleton<LoginManager>.GetInstance().SetAllCoin(data.jetton);
            }
            if (CoreEntry.GetCurStateName() == "CStateGame")
            {
                CoreEntry.ChangeState("CStateHome", false);
                LMMonoSingleton<LobbyManager>.GetInstance().SetBackReason(string.Empty);
                // A reason of "0" or an empty reason leaves the back reason empty. A numeric
                // reason is looked up as a LocKey; any other text is used as it is.
                if (!string.IsNullOrEmpty(data.reason) && data.reason != "0")
                {
                    int reasonKey = 0;
                    if (int.TryParse(data.reason, out reasonKey))
                    {
                        LMMonoSingleton<LobbyManager>.GetInstance().SetBackReason(LMMonoSingleton<LocManager>.GetInstance().GetText((LocKey)reasonKey));
                    }
                    else
                    {
                        LMMonoSingleton<LobbyManager>.GetInstance().SetBackReason(data.reason);
                    }
                }
                Debug.LogError("backReason444:" + LMMonoSingleton<LobbyManager>.GetInstance().GetBackReason() + ":");
            }
            LMMonoSingleton<SoundManager>.GetInstance().PlayEffect("SevenPoker_GAME_OUT");
        }
    }

    /// <summary>
    /// Opens the tips page and shows the message with 1 as its second argument. Nothing happens if
    /// the page or its UITipsPage component is missing.
    /// </summary>
    public void ShowErrorMsg(string msg)
    {
        GameObject tip = UIManager.OpenPage(UIManager.S_BIRDS_PARTY_RULE, false);
        if (tip != null)
        {
            UITipsPage showTip = tip.GetComponent<UITipsPage>();
            if (showTip != null)
            {
                showTip.OpenTipsPage(msg, 1f);
            }
        }
    }

    public void ShowTipMsg(string msg)
    {
        ShowErrorMsg(msg);
    }

    /// <summary>
    /// Called from Start and from InitRoot. The listeners added here have matching removals in
    /// OnDestroy, and GetRoomInfos runs last, once the listeners and sendText are in place.
    /// </summary>
    public void MyStart()
    {
        //获取全局的备注信息
        string note = LMMonoSingleton<LocManager>.GetInstance().GetText(KeyName.KEY_SENDBETTITLE_);
        // Any "{CM}" in the localized note is replaced with a comma.
        sendText = note.Replace("{CM}", ",");
        LMMonoSingleton<SoundManager>.GetInstance().PlayBgm(SoundKey.Lottery_LOST_BG.ToString());
        imageMask.GetComponent<Button>().onClick.AddListener(OnClickImageMasklKeyUp);//横屏透明 备注 弹出的确认键盘隐藏
        imageMaskS.GetComponent<Button>().onClick.AddListener(OnClickImageMaskKeyBottom);//竖屏透明 备注 弹出的确认键盘隐藏
        LMMonoSingleton<GlobalEventNotify>.GetInstance().AddEventListener(6, UpdateData);
        LMMonoSingleton<GlobalEventNotify>.GetInstance().AddEventListener(9, DataUpdate);
        LMMonoSingleton<GlobalEventNotify>.GetInstance().AddEventListener(14, SetMultiple);
        GameMessageInfo.Register();
        btnReturnScend.gameObject.SetActive(false);
        btnReturnScendS.gameObject.SetActive(false);
        GetRoomInfos();
    }

    public void InitRoot()
    {
        MyStart();
    }

    /// <summary>
    /// Closes the tip opened by OnClickRef and shows the refreshed wallet balance in both layouts.
    /// </summary>
    private void FinishedRefresh(SC_SUBS_REFRESH_BALANCE data)
    {
        UIManager.RemovePageByName(UIManager.S_NETTIPSPAGE_DUOMINO);
        myCoin.text = StringUtils.FormatBalanceStr(data.allPacketJetton);
        myCoinS.text = StringUtils.FormatBalanceStr(data.allPacketJetton);
    }
    #endregion

    #region 断线重连
    /// <summary>
    /// 检测是否可以重连的地方调用
    /// 获取一个识别的变量，如果重新领取的时间不一样时，这个获取的变量不一样就撤回
    /// 领取一个变量有可能这个变量在游戏中使用过所以就存在不变化的问题，需要设计一个变化的方案 统一不变化的就撤回自己的
    /// 如果发生变化的就是别人了，不用撤回
    /// </summary>
    /// <param name="seq"></param>
    /// <returns></returns>
    private bool ProcessNeedRevertGame(int seq)
    {
        // Accepts an incoming seq equal to mLogicSeq or up to two ahead of it, then stores it.
        // Example: with mLogicSeq 10, seq 10, 11 or 12 is accepted, while 9 or 13 sets mLogicSeq
        // to -1, moves the next heartbeat two seconds ahead, requests a revert, and returns true
        // so the caller drops the message.
        Debug.LogError("ISEQ:" + seq + ":" + mLogicSeq);
        //先判断游戏需不需要重连
        if (mLogicSeq != seq &&
            mLogicSeq != seq - 1 &&
           mLogicSeq != seq - 2)
        {
            Debug.LogError("ProcessNeedRevertGame:" + seq + ":" + mLogicSeq);
            mLogicSeq = -1;

            //调用刷新界面,重连界面
            Network.NextHeartBeatTimeUpdate(Time.realtimeSinceStartup + 2f);

            //重新获取进入界面，主要是用于重新获取logic序号
            Network.RequestRevertGame();

            return true;
        }
        mLogicSeq = seq;
        return false;
    }
    #endregion

    /// <summary>
    /// Returns the same value as GetLogicSeq.
    /// </summary>
    public int GetNextID()
    {
        return mLogicSeq;
    }

    public int GetLogicSeq()
    {
        return mLogicSeq;
    }

    #region 横屏press方法
    public void BetInfo(Text textnum, long betnum)
    {
        JudgeMoney(textnum, betnum);
    }
    #endregion

    #region 竖屏press方法
    /// <summary>
    /// Handler for global event 9. It casts data to GameMessageInfo, which throws
    /// InvalidCastException for any other type. The first pass checks the sequence for bets (cmd 1)
    /// and balance refreshes (cmd 14). Lobby exits (cmd 12) skip the check. A detected gap stops
    /// the message before the second pass dispatches it. Other cmd values are ignored.
    /// </summary>
    void DataUpdate(int cmd, object data)
    {
        GameMessageInfo messageInfo = (GameMessageInfo)data;

        bool revert = false;

        Debug.Log("显示当前的CMD" + messageInfo.cmd);

        switch (messageInfo.cmd)
        {
            case 1:
                {
                    revert = ProcessNeedRevertGame(messageInfo.sendBet.logicSeq);
                    break;
                }
            case 12:
                {
                    break;
                }
            case 14:
                {
                    revert = ProcessNeedRevertGame(messageInfo.refreshBalance.logicSeq);
                    break;
                }
        }
        if (revert)
        {
            return;
        }

        switch (messageInfo.cmd)
        {
            case 1:
                {
                    FinishedSend(messageInfo.sendBet);
                    break;
                }
            case 12:
                {
                    FinishedBack(messageInfo.backLobby);
                    break;
                }
            case 14:
                {
                    FinishedRefresh(messageInfo.refreshBalance);
                    break;
                }
        }
    }

    /// <summary>
    /// Affects only the vertical keyboard, unlike SetOddsState, which sets both.
    /// </summary>
    public void OnClcikStateS(bool kind)
    {
        keysObjS.GetComponent<UIGame40Keys>().CanStartBet(kind);
    }

    public void ClickTraState(bool kind)
    {
        OnClcikStateS(kind);
    }

    /// <summary>
    /// Affects only the vertical keyboard's rebet state.
    /// </summary>
    public void OnClcikKeyNotesS(bool kind)
    {
        keysObjS.GetComponent<UIGame40Keys>().CanBetAgain(kind);
    }

    public void ClickTraKeyNotes(bool kind)
    {
        OnClcikKeyNotesS(kind);
    }
    #endregion

    /// <summary>
    /// Mirrors OnEnable. The video buttons use RemoveAllListeners, which also drops any other
    /// listeners attached to them.
    /// </summary>
    private void OnDisable()
    {
        btnBack.GetComponent<Button>().onClick.RemoveListener(OnClickReturnFrist);
        btnBackS.GetComponent<Button>().onClick.RemoveListener(OnClickReturnFrist);
        closeVideo.onClick.RemoveAllListeners();
        openVideo.onClick.RemoveAllListeners();
        closeVideoS.onClick.RemoveAllListeners();
        openVideoS.onClick.RemoveAllListeners();
        refershCoin.onClick.RemoveListener(OnClickHorRef);
        refershCoinS.onClick.RemoveListener(OnClickHorRef);
    }

    void OnEnable()
    {
        btnBack.GetComponent<Button>().onClick.AddListener(OnClickReturnFrist);
        btnBackS.GetComponent<Button>().onClick.AddListener(OnClickReturnFrist);
        closeVideo.onClick.AddListener(OnClickHorCloseeVideo);
        openVideo.onClick.AddListener(OnClickHorOpenVideo);
        closeVideoS.onClick.AddListener(OnClickTraCloseeVideo);
        openVideoS.onClick.AddListener(OnClickTraOpenVideo);
        refershCoin.onClick.AddListener(OnClickHorRef);
        refershCoinS.onClick.AddListener(OnClickHorRef);
    }

    /// <summary>
    /// A game id below 3 selects the combined 4D group, and its first record match becomes the
    /// selection. Setting both dropdowns to the same index as currentItem keeps Update from
    /// treating this as a switch. If no record matches, currentItem keeps its previous value.
    /// </summary>
    public void SetCurrentID(int gameid)
    {
        if (gameid < 3)
        {
            currentItem = 1;
            curGameId = speace4D;
        }
        else
        {
            curGameId = gameid;
        }
        for (int i = 0; i < record.Count; i++)
        {
            if (curGameId == record[i])
            {
                dropDown.value = i;
                dropDownS.value = i;
                currentItem = i;
                break;
            }
        }
        allGame[currentItem].SetActive(true);
        gamePage.SetActive(true);
        gamePageS.SetActive(true);
        ButtonConbet.gameObject.SetActive(true);
        ButtonConbetS.gameObject.SetActive(true);
    }

    public void SetCurrentGame(int gameid)
    {
        SetCurrentID(gameid);
    }

    /// <summary>
    /// Finds the special odds for the current game, the given bet type and the exact number string,
    /// and divides them by 10000. For example, 95000 gives 9.5. It returns 0 when nothing matches.
    /// </summary>
    public double GetBetInfo(int bettype, string value)
    {
        double num = 0;
        for (int i = 0; i < gameStatus.roomLists.Length; i++)
        {
            if (curGameId == gameStatus.roomLists[i].roomType)
            {
                for (int j = 0; j < gameStatus.roomLists[i].specailOdds.Length; j++)
                {
                    if (bettype == gameStatus.roomLists[i].specailOdds[j].betType)
                    {
                        for (int k = 0; k < gameStatus.roomLists[i].specailOdds[j].detail.Length; k++)
                        {
                            if (value == gameStatus.roomLists[i].specailOdds[j].detail[k].specalNum)
                            {
                                num = gameStatus.roomLists[i].specailOdds[j].detail[k].odds / 10000f;
                                break;
                            }
                        }
                        break;
                    }
                }
                break;
            }
        }
        return num;
    }

    public double GetSpecialOdds(int bettype, string value)
    {
        return GetBetInfo(bettype, value);
    }

    /// <summary>
    /// Returns the selection to QUICK BET at index 0, setting both dropdowns so Update sees no
    /// switch, then rebuilds from the stored enter body.
    /// </summary>
    public void BtnSmallBack()
    {
        currentItem = 0;
        dropDown.value = currentItem;
        dropDownS.value = currentItem;
        GetRoomInfos();
    }

    public void TraBtnBack()
    {
        BtnSmallBack();
    }

    /// <summary>
    /// Same arithmetic as getMutiple: int math converted to double, and 0 when type is not
    /// positive.
    /// </summary>
    public double GetAntiMultiple(int type, int num, int disc_4d)
    {
        if (type <= 0)
        {
            return 0;
        }
        double number = 0;
        if (num < 0)
        {
            number = (type * num + type) - (type * num + type) * disc_4d;
        }
        else
        {
            number = type - type * disc_4d;
        }
        return number;
    }
    /// <summary>
    /// Same lookup as GetRoomInfoRateOdds.
    /// </summary>
    public roomOdds GetRoomOdds(int betID, int gameid)
    {
        roomOdds numodds = new roomOdds();
        for (int i = 0; i < gameStatus.roomLists.Length; i++)
        {
            if (gameid == gameStatus.roomLists[i].roomType)
            {
                for (int j = 0; j < gameStatus.roomLists[i].odds.Length; j++)
                {
                    if (betID == gameStatus.roomLists[i].odds[j].betType)
                    {
                        numodds = gameStatus.roomLists[i].odds[j];
                        break;
                    }
                }
                break;
            }
        }
        return numodds;
    }
    /// <summary>
    /// Same calculation as GetRoomInfoRateDisC, the discount amount from disc_normal in units of
    /// 1/10000.
    /// </summary>
    public double GetRoomMultiple(int type, long money, int sign = 1, int gameid = -1)
    {
        if (type <= 0 || money <= 0)
        {
            Debug.Log("钱数或者类型不正确");
            return 0.0;
        }
        double number = 0;
        for (int i = 0; i < gameStatus.roomLists.Length; i++)
        {
            if (gameid == gameStatus.roomLists[i].roomType)
            {
                if (sign < 0)
                {
                    //存在正负值
                    number = (money * sign + money) * (gameStatus.roomLists[i].disc.disc_normal / 10000f);
                }
                else
                {
                    number = money * (gameStatus.roomLists[i].disc.disc_normal / 10000f);
                }
            }
        }
        return number;
    }
    /// <summary>
    /// Hides the summary for an empty list. Otherwise it shows the total stake, the discount (the
    /// total minus the actual stake) and the subtotal (the actual stake). Example: bets of 1000/975
    /// and 500/490 show 1500, 35 and 1465.
    /// </summary>
    public void SetBetInfo(GameObject bet, List<oneBet> gameList)
    {
        if (gameList.Count == 0)
        {
            bet.SetActive(false);
            return;
        }
        long coins = 0;
        long subCoins = 0;
        if (gameList.Count > 0)
        {
            for (int i = 0; i < gameList.Count; i++)
            {
                coins += gameList[i].betJetton;
                subCoins += gameList[i].betActualJetton;
            }
        }
        bet.SetActive(true);
        bet.transform.Find("TextNum").GetComponent<Text>().text = StringUtils.FormatBalanceStr(coins);
        bet.transform.Find("TextDis").GetComponent<Text>().text = StringUtils.FormatBalanceStr(coins - subCoins);//优惠
        bet.transform.Find("TextSubtotal").GetComponent<Text>().text = StringUtils.FormatBalanceStr(subCoins);//小记
        // All three texts are sized by the total, so they share one font size.
        JudgeMoney(bet.transform.Find("TextNum").GetComponent<Text>(), coins);
        JudgeMoney(bet.transform.Find("TextDis").GetComponent<Text>(), coins);
        JudgeMoney(bet.transform.Find("TextSubtotal").GetComponent<Text>(), coins);
    }

    public void ShowBetInfo(GameObject bet, List<oneBet> gameList)
    {
        SetBetInfo(bet, gameList);
    }

    /// <summary>
    /// Builds one bet line. Ordinary games use the room type and disc_normal. Combined 4D games use
    /// speace4D and a discount chosen by bet type, and an unlisted type gets a discount of 0.
    /// Matching normal odds are copied first, then matching special odds for this number replace
    /// odds.
    /// </summary>
    public oneBet GetRoomInfoRATE(oneRoom room, string number, string setValue, int type, int type_2 = 0)
    {
        oneBet dicoBet = new oneBet();
        dicoBet.countryType = curCountryId;
        int disc = 0;
        if (curGameId >= 3)
        {
            dicoBet.roomType = room.roomType;
            disc = room.disc.disc_normal;
        }
        else
        {
            dicoBet.roomType = speace4D;
            switch (type)
            {
                case 1:
                case 21:
                    //type=1/21是4D
                    disc = room.disc.disc_4d;
                    break;
                case 2:
                case 22:
                    //type=2/22是3D
                    disc = room.disc.disc_3d;
                    break;
                case 3:
                case 4:
                case 5:
                case 23:
                case 24:
                case 25:
                    //type =3/4/5/23/24/25是2D
                    disc = room.disc.disc_2d;
                    break;
            }
        }
        for (int i = 0; i < room.odds.Length; i++)
        {
            if (room.odds[i].betType == type)
            {
                dicoBet.odds = room.odds[i].odds;
                dicoBet.odds_1 = room.odds[i].odds_1;
                dicoBet.odds_2 = room.odds[i].odds_2;
                break;
            }
        }
        for (int i = 0; i < room.specailOdds.Length; i++)
        {
            if (room.specailOdds[i].betType == type)
            {
                for (int j = 0; j < room.specailOdds[i].detail.Length; j++)
                {
                    if (room.specailOdds[i].detail[j].specalNum == number)
                    {
                        dicoBet.odds = room.specailOdds[i].detail[j].odds;
                        break;
                    }
                }
                break;
            }
        }
        dicoBet.betType = type;
        dicoBet.betNumber = number;
        dicoBet.disc = disc;
        // Example: setValue "100", a multiple of 1000 and a discount of 300 give a betJetton of
        // 100000 and an actual stake of 100000 - 3000 = 97000, truncated to a long. A non-numeric
        // setValue throws FormatException.
        dicoBet.betJetton = long.Parse(setValue) * room.multiple;
        dicoBet.betType_2 = type_2;
        float actor = (int.Parse(setValue) * room.multiple) - (int.Parse(setValue) * room.multiple) * (disc / 10000f);
        dicoBet.betActualJetton = (long)actor;
        Debug.Log("当前传入服务器真实的钱数为：" + actor);
        return dicoBet;
    }

    public oneBet CreateOneBet(oneRoom room, string number, string setValue, int type, int type_2 = 0)
    {
        return GetRoomInfoRATE(room, number, setValue, type, type_2);
    }

    #region 投注行和键盘的状态

    //本次输入的押注金额键，上一次确认押注的金额键（重复上次押注）
    private string curBetKeys = string.Empty;
    /// <summary>
    /// Changed only in OnClickConfim, where it takes the amount keys typed for the bet being
    /// confirmed.
    /// </summary>
    private string lastBetKeys = string.Empty;

    /// <summary>
    /// Records only in bet mode. A value of -1 deletes the last digit; any other value is appended
    /// while fewer than betCount (5) digits are held. Example: "12345" ignores a further digit.
    /// </summary>
    private void RecordBetKey(int num)
    {
        if (btnData != ButtonPosition.bet)
        {
            return;
        }
        if (num == -1)
        {
            if (curBetKeys.Length > 0)
            {
                curBetKeys = curBetKeys.Substring(0, curBetKeys.Length - 1);
            }
        }
        else if (curBetKeys.Length < betCount)
        {
            curBetKeys += num;
        }
    }

    /// <summary>
    /// 重复上次确认的押注金额
    /// </summary>
    public void LastRebet()
    {
        // Forces bet mode, erases the current amount with one backspace per digit, then replays
        // each saved character as its digit value. Example: a saved "250" presses 2, 5, 0. Every
        // press also reaches the game through OnClcikBtnNum.
        string keys = lastBetKeys;
        btnData = ButtonPosition.bet;
        for (int i = curBetKeys.Length; i > 0; i--)
        {
            OnClcikBtnNum(-1);
        }
        for (int i = 0; i < keys.Length; i++)
        {
            OnClcikBtnNum(keys[i] - '0');
        }
    }

    /// <summary>
    /// 选中当前玩法的第 id 行并弹出键盘
    /// </summary>
    public void SureColBtn(int id)
    {
        //选中金额键：开始新的金额
        if (btnData == ButtonPosition.bet)
        {
            // Choosing an amount row starts a new amount, so a later LastRebet erases nothing from
            // an earlier entry.
            curBetKeys = string.Empty;
        }
        if (allGame.Count > currentItem && allGame[currentItem].GetComponent<GameIDManager>() != null)
        {
            allGame[currentItem].GetComponent<GameIDManager>().OnClickCoinItem(id);
        }
        OnClickKeYUp();
    }

    /// <summary>
    /// 取消当前行所有按钮的选中背景
    /// </summary>
    public void CloseAllBetBg()
    {
        // Does nothing if the index is out of range or the current instance has no GameIDManager.
        if (allGame.Count > currentItem && allGame[currentItem].GetComponent<GameIDManager>() != null)
        {
            allGame[currentItem].GetComponent<GameIDManager>().OnResetBetBtn();
        }
    }

    /// <summary>
    /// 按当前输入的是号码还是金额刷新键盘按钮
    /// </summary>
    public void ClearAllUsedBtn()
    {
        // Refreshes the start-bet tip, then turns rebet on only if an amount has been confirmed
        // before.
        keysObj.GetComponent<UIGame40Keys>().UpdateStartBetTip();
        keysObjS.GetComponent<UIGame40Keys>().UpdateStartBetTip();
        CloseCoinBGs();
    }

    //输入金额：可以重复上次的金额
    public void CloseCoinBGs()
    {
        // Rebet is offered only after an amount has been confirmed at least once.
        keysObj.GetComponent<UIGame40Keys>().CanBetAgain(lastBetKeys.Length > 0);
        keysObjS.GetComponent<UIGame40Keys>().CanBetAgain(lastBetKeys.Length > 0);
    }

    //输入号码：不能重复上次的金额
    public void OpenCoinBGs()
    {
        keysObj.GetComponent<UIGame40Keys>().CanBetAgain(false);
        keysObjS.GetComponent<UIGame40Keys>().CanBetAgain(false);
    }

    /// <summary>
    /// 当前行的号码是否完整有效：可以加入注单
    /// </summary>
    public void SetOddsState(bool valid)
    {
        // Sets the start-bet state on both layouts' keyboards.
        keysObj.GetComponent<UIGame40Keys>().CanStartBet(valid);
        keysObjS.GetComponent<UIGame40Keys>().CanStartBet(valid);
    }

    public void SetSureBtnUnable()
    {
        SetOddsState(false);
    }

    //快速投注：取消选择时隐藏支付栏，选中时显示
    public void ClearGb()
    {
        // Turns the pay area off on both keyboards. ShowTotalJetton turns it back on.
        keysObj.GetComponent<UIGame40Keys>().ChangeInValidPay(false);
        keysObjS.GetComponent<UIGame40Keys>().ChangeInValidPay(false);
    }

    public void ShowTotalJetton()
    {
        keysObj.GetComponent<UIGame40Keys>().ChangeInValidPay(true);
        keysObjS.GetComponent<UIGame40Keys>().ChangeInValidPay(true);
    }

    #endregion

    #region 公共方法
    /// <summary>
    /// Returns the root stored in Awake, or null before any root has woken.
    /// </summary>
    public static UIGame40Root GetInstance()
    {
        return _instance;
    }

    /// <summary>
    /// Returns the same instance as GetInstance.
    /// </summary>
    public static UIGame40Root GetRoot()
    {
        return _instance;
    }

    #endregion
}
