/*
 * Drives the vertical lottery betting screen. It parses the room's game status JSON into
 * gameStatus and builds a dropdown of bet modes, with a parallel record list of room types. It
 * creates one game view per entry in allGame and forwards keyboard, amount and submit input to the
 * GameIDManager of allGame[currentItem]. Start registers the global listeners and runs reInitData,
 * and logic-sequence and reconnect events rerun it. Bet acknowledgements pass through processSeq
 * before they are handled. The odds, discount and cost helpers look up the room whose roomType
 * equals curGameId, so curGameId must be set before they are called.
 */
using ClientProto;
using DG.Tweening;
using LoginProto;
using LotteryProto;
using System;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.Events;

public class UIGame40RootV : MonoBehaviour {

    public Sprite[] betNums;

    [HideInInspector]
    public enum KeysState
    {
        down = 0,
        up = 1
    }

    [HideInInspector]
    public enum InputMode
    {
        num = 0,
        bet = 1
    }

    /// <summary>
    /// Tracks whether the bet keyboard is raised. PopKeysObj and betKeysIsShow check it, so each
    /// tween starts only when the state actually changes.
    /// </summary>
    [HideInInspector]
    public KeysState keyData;

    /// <summary>
    /// Selects where InputKey sends a key: num sends it to ClickHorNumber, anything else to
    /// OnClickBetItem.
    /// </summary>
    [HideInInspector]
    public InputMode btnData;

    // 玩家名字
    [SerializeField]
    private Text myName;

    // 玩家金币
    [SerializeField]
    private Text myCoin;

    // 玩家头像
    [SerializeField]
    private Image myHead;

    // 游戏的返回按钮
    [SerializeField]
    private Button btnBack;

    // 调出投注键盘
    [SerializeField]
    private GameObject keysObj;

    /// <summary>
    /// Prefabs indexed by room type for ids above 2. For record entries of 2 or less, initInfoData
    /// indexes this array by dropdown position minus one instead.
    /// </summary>
    [SerializeField]
    private GameObject[] AllGame;

    [Space(10)]
    [Header("Vertical")]
    public GameObject imageMask;

    // 游戏页面
    [SerializeField]
    private GameObject gamePage;

    [SerializeField]
    private Transform gameMiddle;

    [SerializeField]
    private Dropdown dropDown;

    [SerializeField]
    private GameObject imgMask;

    [SerializeField]
    private UILotteryGamePage smallGamePage;

    // 存储实例化的游戏项目
    private List<GameObject> allGame = new List<GameObject>();

    // 当前实例化的游戏项目
    private GameObject gameItem;

    /// <summary>
    /// Room type of the shown item, matched against roomLists[].roomType by SetMoney, GetOddValue
    /// and getRoomOdds. It stays -1 until ShowGame or Update sets it.
    /// </summary>
    [HideInInspector]
    public int curGameId = -1;       // 记录当前的房间号

    // 存储国家数据
    [HideInInspector]
    public int curCountryId;

    // 记录当前的状态数组
    private LotteryProto.SC_SUBS_GAME_STATUS gameStatus = new LotteryProto.SC_SUBS_GAME_STATUS();

    /// <summary>
    /// Id per dropdown option, kept index-aligned with options and with allGame, so one dropdown
    /// value maps to its label, its view and its id. Entries for the 4D group hold speace4D rather
    /// than a bet type.
    /// </summary>
    private List<int> record = new List<int>();
    private List<string> options = new List<string>();

    /// <summary>
    /// Index shared by the dropdown, record and allGame. Almost every input method acts on
    /// allGame[currentItem].
    /// </summary>
    private int currentItem;

    /// <summary>
    /// Read from the PlayerPrefs key Special4D in Start, so it is 0 when the key was never saved.
    /// It decides whether the plain 4D/3D/2D option is listed, and it is the id recorded for the 4D
    /// group.
    /// </summary>
    [HideInInspector]
    public int speace4D = 0;

    [HideInInspector]
    public int mutily = 0;

    /// <summary>
    /// Last accepted server logic sequence. processSeq sets it to -1 when a gap is detected, and
    /// reInitData reloads it from gameStatus.
    /// </summary>
    private int mLogicSeq = 0;

    /// <summary>
    /// Set in Awake, so getInstance returns the most recently awakened instance.
    /// </summary>
    private static UIGame40RootV _instance;

    /// <summary>
    /// Removes the three listeners added in Start plus the mask button listener. The notifier calls
    /// are skipped when GetInstanceWithoutCreate returns null.
    /// </summary>
    private void UnRegisterEvent()
    {
        if (LMMonoSingleton<GlobalEventNotify>.GetInstanceWithoutCreate() != null)
        {
            LMMonoSingleton<GlobalEventNotify>.GetInstance().RemoveEventListener((int)GlobalEventNotify.enNotify.enGameNotify_LogicSeq, this.OnLogicSeq);

            LMMonoSingleton<GlobalEventNotify>.GetInstance().RemoveEventListener((int)GlobalEventNotify.enNotify.enGameNotify_GameMsg, this.HandleEvent);

            LMMonoSingleton<GlobalEventNotify>.GetInstance().RemoveEventListener((int)GlobalEventNotify.enNotify.enGameNotify_ReConnect, this.onGameStatusOK);
        }

        imageMask.GetComponent<Button>().onClick.RemoveListener(ImageMaskClick);
    }

    private void OnDestroy()
    {
        UnRegisterEvent();
    }

    /// <summary>
    /// Hides the mask raised by BtnShowAllImgClick and resets the bet button on the current item.
    /// </summary>
    private void ImageMaskClick()
    {
        imageMask.SetActive(false);
        allGame[currentItem].GetComponent<GameIDManager>().OnResetBetBtn();
    }


    /// <summary>
    /// Hides and clears the current item before lowering the keyboard and swapping back to the
    /// small game page, so bet numbers entered here are not left on the item for the next ShowGame.
    /// </summary>
    private void backToSmallGame()
    {
        allGame[currentItem].SetActive(false);
        allGame[currentItem].GetComponent<GameIDManager>().OnClearBetNums();
        betKeysIsShow();
        smallGamePage.gameObject.SetActive(true);
        gamePage.SetActive(false);
    }

    /// <summary>
    /// Listeners are registered before reInitData, so later LogicSeq and reconnect notifications
    /// reach this view. reInitData then fills the dropdown and game views from the room data
    /// already received.
    /// </summary>
    void Start()
    {
        imageMask.GetComponent<Button>().onClick.AddListener(ImageMaskClick);
        LMMonoSingleton<GameManager>.GetInstance().SetLoadingPage(GameManager.EnumFunction.enFunc_Lottery);
        // Must be read before reInitData, because onMoneyChange uses it while the dropdown options
        // are built.
        speace4D = PlayerPrefs.GetInt("Special4D");

        LMMonoSingleton<GlobalEventNotify>.GetInstance().AddEventListener((int)GlobalEventNotify.enNotify.enGameNotify_LogicSeq, this.OnLogicSeq);

        LMMonoSingleton<GlobalEventNotify>.GetInstance().AddEventListener((int)GlobalEventNotify.enNotify.enGameNotify_GameMsg, this.HandleEvent);

        LMMonoSingleton<GlobalEventNotify>.GetInstance().AddEventListener((int)GlobalEventNotify.enNotify.enGameNotify_ReConnect, this.onGameStatusOK);

        reInitData();
    }

    /// <summary>
    /// Runs in two passes. The first pass only checks the sequence of bet acknowledgements, so an
    /// out-of-order ack triggers a revert and is dropped. Back-lobby replies skip the check and
    /// always reach OnPlayerLeave.
    /// </summary>
    private void HandleEvent(int eventID, object param)
    {
        // The cast expects every GameMsg event to carry a GameMessageInfo. Any other payload
        // throws InvalidCastException.
        GameMessageInfo info = (GameMessageInfo)param;
        bool IsSeqError = false;
        Debug.Log("显示当前的CMD" + info.cmd);
        switch (info.cmd)
        {
            case (int)LotteryProto.CMD_SC.CMD_SC_SENDBET_LOTTERY_ACK:
                IsSeqError = processSeq(info.sendBet.logicSeq);
                break;
            case (int)LotteryProto.CMD_SC.CMD_SC_ROOM_BACKLOBBY_ACK:
                break;
        }

        if(IsSeqError)
        {
            return;
        }

        switch (info.cmd)
        {
            case (int)LotteryProto.CMD_SC.CMD_SC_SENDBET_LOTTERY_ACK:
                OnPlayerBetAck(info.sendBet);
                break;
            case (int)LotteryProto.CMD_SC.CMD_SC_ROOM_BACKLOBBY_ACK:
                OnPlayerLeave(info.backLobby);
                break;
        }
    }

    public int getLogicSeq()
    {
        return mLogicSeq;
    }

    private void Awake()
    {
        _instance = this;
    }

    private void RemoveListen()
    {
        btnBack.GetComponent<Button>().onClick.RemoveListener(btnBackClick);
    }

    private void PrePareListen()
    {
        btnBack.GetComponent<Button>().onClick.AddListener(btnBackClick);
    }

    public void CommentAllCtrl()
    {
        Debug.Log("提交 所有押注");
        allGame[currentItem].GetComponent<GameIDManager>().OnBet();
    }

    // 根据赔率，押注值，加价幅度计算出成本
    public double GetMonetCost(int odd, int bet, int ctlRange)
    {
        // Returns 0 for odds of zero or below. The arithmetic is done in int and only widened to
        // double on return. For bet 0 or above the result is odd*(1-ctlRange): odd 10 with
        // ctlRange 0 gives 10, and with ctlRange 1 gives 0.
        if (odd <= 0)
        {
            return 0;
        }
        double disc = 0;
        // A negative bet uses the base odd*(bet+1) before the same ctlRange reduction. With odd 10
        // and ctlRange 0, bet -3 gives -20 and bet -1 gives 0.
        if (bet < 0)
        {
            disc = (odd * bet + odd) - (odd * bet + odd) * ctlRange;
        }
        else
        {
            disc = odd - odd * ctlRange;
        }

        return disc;
    }

    // 调整加炒        
    public void OnPricingSubSelect(bool isOpen)
    {
        allGame[currentItem].GetComponent<GameIDManager>().OnShowBetView(isOpen);
    }

    //金额输入接口
    public void cosunCash(int x)
    {
        allGame[currentItem].GetComponent<GameIDManager>().ClickKeyNote(x);
    }

    // 键盘输入
    public void InputKey(int key)
    {
        if (btnData == InputMode.num)
        {
            allGame[currentItem].GetComponent<GameIDManager>().ClickHorNumber(key);
        }
        else
        {
            allGame[currentItem].GetComponent<GameIDManager>().OnClickBetItem(key);
        }
    }

    public void ClearInput()
    {
        allGame[currentItem].GetComponent<GameIDManager>().ClickHorKeySure();
    }

    /// <summary>
    /// Appends a dropdown label and its id to options and record for a room type. The types
    /// addShot, subShot and typeAuto, and any type not listed, leave gameType as a single space,
    /// which sends them to the 4D group branch.
    /// </summary>
    private void onMoneyChange(int index)
    {
        string gameType = " ";
        switch (index)
        {
            case (int)LotteryProto.BetType.addShot:
            case (int)LotteryProto.BetType.subShot:
            case (int)LotteryProto.BetType.typeAuto:
                break;
            case (int)LotteryProto.BetType.colokJitu:
                gameType = "COLOK JITU";
                break;
            case (int)LotteryProto.BetType.colokBebas:
                gameType = "COLOK BEBAS";
                break;
            case (int)LotteryProto.BetType.colokBebas2D:
                gameType = "COLOK BEBAS 2D";
                break;
            case (int)LotteryProto.BetType.colokNaga:
                gameType = "COLOK NAGA";
                break;
            case (int)LotteryProto.BetType.shio:
                gameType = "SHIO";
                break;
            case (int)LotteryProto.BetType.andatenTengahTepi:
                gameType = "TENGAH TEPI";
                break;
            case (int)LotteryProto.BetType.dasar:
                gameType = "DASAR";
                break;
            case (int)LotteryProto.BetType.fifty_fifty:
                gameType = "50-50";
                break;
            case (int)LotteryProto.BetType.silangHomo:
                gameType = "SILANG HOMO";
                break;
            case (int)LotteryProto.BetType.kembangKempis:
                gameType = "KEMBANG KEMPIS";
                break;
            case (int)LotteryProto.BetType.combination:
                gameType = "KOMBINASI";
                break;
            case (int)LotteryProto.BetType.durability:
                gameType = "QUICK BET";
                break;
        }

        // The Contains check stops repeats only once the 4D/3D/2D label exists, and that label is
        // added only when speace4D is 1 or 2. This branch always appends the two KOMBINASI
        // entries, each recorded with speace4D, so every group entry shares one id.
        if (gameType == " " || index == 1 && index == 2)
        {
            if (options.Contains("4D/3D/2D"))
                return;

            if (speace4D == 1)
            {
                options.Add("4D/3D/2D");
                record.Add(speace4D);
                Debug.Log("11111111111");
            }
            else if (speace4D == 2)
            {
                options.Add("4D/3D/2D");
                record.Add(speace4D);
                Debug.Log("222222222222");
            }
            options.Add("4D/3D/2D KOMBINASI");
            options.Add("2D KOMBINASI");
            record.Add(speace4D);
            record.Add(speace4D);
        }
        else if (gameType != " ")
        {
            // A named type gets a single entry whose record value is the type itself.
            options.Add(gameType);
            record.Add(index);
        }


    }

    public static UIGame40RootV getInstance()
    {
        return _instance;
    }

    /// <summary>
    /// Seeds System.Random from the first four bytes of a new GUID, then draws a value from 0 to 8
    /// (the upper bound of Next is exclusive) and passes it to ClickRandomNote. The mask stays
    /// shown until ImageMaskClick hides it.
    /// </summary>
    public void BtnShowAllImgClick()
    {
        imageMask.gameObject.SetActive(true);
        byte[] bytes = Guid.NewGuid().ToByteArray();
        int seed = BitConverter.ToInt32(bytes, 0);
        System.Random s = new System.Random(seed);
        seed = s.Next(0, 9);
        allGame[currentItem].GetComponent<GameIDManager>().ClickRandomNote(seed);
    }

    /// <summary>
    /// Polls the dropdown every frame. On a new selection, the old item is hidden, cleared and the
    /// keyboard lowered only if the new entry has a different id or the current id is speace4D.
    /// Otherwise the old view stays active while the new one is shown.
    /// </summary>
    void Update()
    {
        if (currentItem != dropDown.value)
        {
            if (curGameId != record[dropDown.value] || curGameId == speace4D)
            {
                allGame[currentItem].SetActive(false);
                allGame[currentItem].GetComponent<GameIDManager>().OnClearBetNums();
                betKeysIsShow();
            }

            // currentItem is updated here, so this block runs once per change. record needs an
            // entry for every dropdown value, or the indexer throws ArgumentOutOfRangeException.
            currentItem = dropDown.value;
            curGameId = record[dropDown.value];
            allGame[currentItem].SetActive(true);
        }

    }

    // 初始化显示区数据
    public void initShowData()
    {
        keysObj.GetComponent<UIGame40Keys>().UpdateStartBetTip();
    }

    private void ChangePlayMethod()
    {
    }

    /// <summary>
    /// Returns 0 for a non-positive type or money, and when no room matches curGameId. disc_normal
    /// is divided by 10000: money 100 with disc_normal 9500 gives 95. The loop has no break, so if
    /// several rooms share the type, the last one wins.
    /// </summary>
    public double SetMoney(int betType, int money, int multiple = 1)
    {
        if (betType <= 0 || money <= 0)
        {
            Debug.Log("钱数或者类型不正确");
            return 0;
        }

        double div = 0.0;

        // 判断类型
        for (int i = 0; i < gameStatus.roomLists.Length; i++)
        {
            if (curGameId == gameStatus.roomLists[i].roomType)
            {
                // A negative multiple scales money by (multiple+1) first. With money 100, multiple
                // -1 gives 0, and multiple -3 gives -200 times the discount factor.
                if (multiple < 0)
                {
                    div = (money * multiple + money) * (gameStatus.roomLists[i].disc.disc_normal / 10000f);
                }
                else
                {
                    div = money * (gameStatus.roomLists[i].disc.disc_normal / 10000f);
                }
            }
        }

        return div;
    }

    // 传入类型和号码得到赔率
    public double GetOddValue(int type, string num)
    {
        // Looks up the room by curGameId, then the bet type, then the detail whose specalNum
        // equals num, and divides its odds by 10000 (25000 gives 2.5). The search stops at the
        // first matching room and bet type even when num is not found there, and then returns 0.
        double oddValue = 0;
        for (int i = 0; i < gameStatus.roomLists.Length; i++)
        {
            if (curGameId == gameStatus.roomLists[i].roomType)
            {
                for (int j = 0; j < gameStatus.roomLists[i].specailOdds.Length; j++)
                {
                    if (type == gameStatus.roomLists[i].specailOdds[j].betType)
                    {
                        for (int k = 0; k < gameStatus.roomLists[i].specailOdds[j].detail.Length; k++)
                        {
                            if (num == gameStatus.roomLists[i].specailOdds[j].detail[k].specalNum)
                            {
                                oddValue = gameStatus.roomLists[i].specailOdds[j].detail[k].odds / 10000f;
                                break;
                            }
                        }
                        break;
                    }
                }
                break;
            }
        }

        return oddValue;
    }

    // 输入框点击时穿出键盘
    public void PopKeysObj()
    {
        // Only the item at index 0 turns on imgMask and passes true to ChangeInValidPay. Every
        // other item passes false.
        if (keyData != KeysState.up)
        {
            keyData = KeysState.up;
            keysObj.GetComponent<RectTransform>().DOAnchorPosY(40, 0.5f);

            if (currentItem == 0)
            {
                imgMask.gameObject.SetActive(true);
                keysObj.GetComponent<UIGame40Keys>().ChangeInValidPay(true);
            }
            else
            {
                keysObj.GetComponent<UIGame40Keys>().ChangeInValidPay(false);
            }
            
        }
    }

    // 收回投注键盘
    public void betKeysIsShow()
    {
        // Lowers the keyboard with a 0.5 second tween. The keyData check turns the repeated calls
        // from switching and exiting into no-ops when the keyboard is already down.
        if (keyData != KeysState.down)
        {
            keyData = KeysState.down;
            keysObj.GetComponent<RectTransform>().DOAnchorPosY(-195, 0.5f);
        }
    }

    public void ReGainKeysBtn()
    {
        keysObj.GetComponent<UIGame40Keys>().UpdateStartBetTip();
    }

    /// <summary>
    /// OnEnable and OnDisable pair the back button listener, so it is attached only while the view
    /// is active and is not added twice across re-enables.
    /// </summary>
    private void OnDisable()
    {
        btnBack.GetComponent<Button>().onClick.RemoveListener(btnBackClick);
    }

    private void OnEnable()
    {
        btnBack.GetComponent<Button>().onClick.AddListener(btnBackClick);
    }

    // 退出游戏
    private void btnBackClick()
    {
        // Same sequence as backToSmallGame: hide and clear the current item, lower the keyboard,
        // then swap pages.
        allGame[currentItem].SetActive(false);
        allGame[currentItem].GetComponent<GameIDManager>().OnClearBetNums();
        betKeysIsShow();
        smallGamePage.gameObject.SetActive(true);
        gamePage.SetActive(false);
    }

    // 设置下注勾选框数值
    public void updatePricingSub(bool pricingSubOpened)
    {
        allGame[currentItem].GetComponent<GameIDManager>().OnShowBetView(pricingSubOpened);
    }

    // 显示指定的游戏
    public void ShowGame(int gameId)
    {
        // Every id below 3 opens the 4D group: curGameId becomes speace4D and currentItem defaults
        // to 1. The first record entry matching curGameId then sets dropdown.value and currentItem
        // together, so Update sees no change on the next frame. If nothing matches, currentItem
        // keeps its earlier or default value.
        if (gameId < 3)
        {
            currentItem = 1;
            curGameId = speace4D;
        }
        else
        {
            curGameId = gameId;
        }

        for (int i = 0; i < record.Count; i++)
        {
            if (curGameId == record[i])
            {
                dropDown.value = i;
                currentItem = i;
                break;
            }
        }

        allGame[currentItem].SetActive(true);
        gamePage.SetActive(true);
    }

    // 提交投注请求
    private void commentBetRq()
    {
        // Serializes a newly constructed request with no fields assigned. It opens the waiting
        // page, then sends the request with the string "40" as its game argument.
        LotteryProto.CS_SUBS_SEND_BET m = new LotteryProto.CS_SUBS_SEND_BET();
        string json = JsonUtility.ToJson(m);

        UIManager.OpenPage(UIManager.S_WAITTIPSPAGE_DUOMINO, false);

        UIManager.SendToServerCommonEvent(
            S2C_MSG_CMD.CMD_GAME_MESSAGE,
            "40",
            (int)LotteryProto.CMD_CS.CMD_CS_SENDBET_LOTTERY_REQ,
            json);
    }

    // 下注服务器返回消息
    private void OnPlayerBetAck(SC_SUBS_SEND_BET subs_body)
    {
        // On success, the current item's bet numbers are cleared before the receipt page gets the
        // reply. On failure, the error is shown through UIGame40Root rather than this class.
        if (subs_body.isOk)
        {
            allGame[currentItem].GetComponent<GameIDManager>().OnClearBetNums();
            UnityEngine.GameObject obj = UIManager.OpenPage(UIManager.S_LOTTERY_SENDBET, false);
            if (obj != null)
            {
                UILotteryDetailsPage detailsPage = obj.GetComponent<UILotteryDetailsPage>();
                if (detailsPage != null)
                {
                    detailsPage.SetBetData(subs_body);
                }
            }
        }
        else
        {
            Debug.LogError("当前接收的错误信息为：" + subs_body.error);
            UIGame40Root.GetInstance().ShowErrorMsg(subs_body.error);
        }

    }

    /// <summary>
    /// gameStatus is overwritten from the room JSON before the check, even when the rest is
    /// skipped. A reconnect whose nonzero logicSeq equals mLogicSeq skips reInitData and its
    /// reconnect tip. After processSeq sets mLogicSeq to -1, the check fails and a full re-init
    /// runs.
    /// </summary>
    private void onGameStatusOK(int eventID, object param)
    {
        var roomEnterBody = LMMonoSingleton<LobbyManager>.GetInstance().GetRoomEnterBody();
        if (roomEnterBody == null) return;
        ClientProto.FixRoomInfo info = roomEnterBody.roomInfo;
        gameStatus = JsonUtility.FromJson<LotteryProto.SC_SUBS_GAME_STATUS>(info.fixRoomPrivate);

        if (roomEnterBody.isReconnect && gameStatus.logicSeq != 0 && gameStatus.logicSeq == mLogicSeq)
        {
            return;
        }
        Debug.Log("断线重连+++++++++++++");
        reInitData();
    }

    /// <summary>
    /// Does nothing without a room enter body. Otherwise it parses fixRoomPrivate into gameStatus,
    /// takes mLogicSeq and the country from it, and refreshes coin and name. On the first run it
    /// builds options and record, then allGame, then adds the options to the dropdown, because
    /// initInfoData reads record and the dropdown index addresses all three.
    /// </summary>
    private void reInitData()
    {
        var roomEnterBody = LMMonoSingleton<LobbyManager>.GetInstance().GetRoomEnterBody();
        if (roomEnterBody != null)
        {
            if (roomEnterBody.isReconnect)
            {
                GameObject obj = UIManager.OpenPage(UIManager.S_BIRDS_PARTY_RULE, false);
                if (obj != null)
                {
                    UITipsPage tipsPage = obj.GetComponent<UITipsPage>();
                    if (tipsPage != null)
                    {
                        tipsPage.OpenTipsPage(LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_GAME4_REVERT_OVER), 1.0f);
                    }
                }
            }


            gameStatus = JsonUtility.FromJson<LotteryProto.SC_SUBS_GAME_STATUS>(roomEnterBody.roomInfo.fixRoomPrivate);
            mLogicSeq = gameStatus.logicSeq;
            curCountryId = gameStatus.countryType;

            myCoin.text = StringUtils.FormatBalanceStr(LMMonoSingleton<LoginManager>.GetInstance().GetAccountBaseInfo().coin);
            myName.text = LMMonoSingleton<LoginManager>.GetInstance().GetAccountBaseInfo().name;

            // 初始化下拉框
            if (record.Count == 0)
            {
                // Seeds the list with id 14 before the server room types, so that entry comes
                // first in the dropdown and in allGame.
                onMoneyChange(14);

                for (int i = 0; i < gameStatus.roomLists.Length; i++)
                {
                    onMoneyChange(gameStatus.roomLists[i].roomType);
                }
                initInfoData();

                dropDown.AddOptions(options);
            }

            // 初始化数据组
            for (int j = 0; j < allGame.Count; j++)
            {
                // 初始化各个项目的数据
                allGame[j].GetComponent<GameIDManager>().ChangeIndex(gameStatus.countryType, gameStatus.gameUniqueId, gameStatus.dateStr);

                // Each item receives the first room whose roomType matches its curRoomType. The
                // listed simple bet types are also passed to allGame[0], so that item is started
                // once for each of them that the server sends.
                for (int i = 0; i < gameStatus.roomLists.Length; i++)
                {
                    if (allGame[j].GetComponent<GameIDManager>().curRoomType == gameStatus.roomLists[i].roomType)
                    {
                        allGame[j].GetComponent<GameIDManager>().OnStartBet(gameStatus.roomLists[i]);
                        if (gameStatus.roomLists[i].roomType == (int)LotteryProto.BetType.fifty_fifty
                            || gameStatus.roomLists[i].roomType == (int)LotteryProto.BetType.andatenTengahTepi
                            || gameStatus.roomLists[i].roomType == (int)LotteryProto.BetType.dasar
                            || gameStatus.roomLists[i].roomType == (int)LotteryProto.BetType.silangHomo
                            || gameStatus.roomLists[i].roomType == (int)LotteryProto.BetType.kembangKempis
                            )
                        {
                            allGame[0].GetComponent<GameIDManager>().OnStartBet(gameStatus.roomLists[i]);
                        }
                        break;
                    }
                }
            }
        }
    }

    // 实例化下拉框对应的游戏项目
    private void initInfoData()
    {
        // Builds one view per record entry in the same order, so allGame[i] matches dropdown
        // option i. Entries with id 2 or less use prefab AllGame[i-1] by position; others index
        // AllGame by id. Views start inactive at a fixed local position with unit scale. Items
        // without a GameIDManager are still added but get no id.
        for (int i = 0; i < record.Count; i++)
        {
            if (record[i] <= 2)
            {
                gameItem = Instantiate<GameObject>(AllGame[i - 1], gameMiddle);
            }
            else
            {
                gameItem = Instantiate<GameObject>(AllGame[record[i]], gameMiddle);
            }
            gameItem.GetComponent<RectTransform>().localPosition = new Vector2(-1.5f, -45f);
            gameItem.transform.localScale = new Vector3(1f, 1f, 1f);
            allGame.Add(gameItem);
            gameItem.SetActive(false);
            if (gameItem.GetComponent<GameIDManager>() != null)
            {
                gameItem.GetComponent<GameIDManager>().OnSetGameID(record[i]);
            }
        }
    }

    //获取游戏的赔率
    public roomOdds getRoomOdds(int n)
    {
        // Returns a freshly constructed roomOdds, not null, when no room matches curGameId or no
        // odds entry matches n.
        roomOdds m = new roomOdds();

        for (int i = 0; i < gameStatus.roomLists.Length; i++)
        {
            if (curGameId == gameStatus.roomLists[i].roomType)
            {
                for (int j = 0; j < gameStatus.roomLists[i].odds.Length; j++)
                {
                    if (n == gameStatus.roomLists[i].odds[j].betType)
                    {
                        m = gameStatus.roomLists[i].odds[j];

                        break;
                    }
                }

                break;
            }
        }
        return m;
    }

    private void OnPlayerLeave(SC_SUBS_ROOM_BACKLOBBY sub)
    {
        // Acts only when the leaving player id equals the local account id. The coin total is
        // replaced only when jetton is above -999999999.
        if (!sub.result)
        {
            Debug.LogError("当前无法退出退出房间" + sub.ToString());
        }
        else
        {
            if (LMMonoSingleton<LoginManager>.GetInstance().mAccountBaseInfo.id.CompareTo(sub.levelPlayerId) == 0)
            {
                if (sub.jetton > -999999999L)
                {
                    LMMonoSingleton<LoginManager>.GetInstance().SetAllCoin(sub.jetton);
                }

                //如果是通知回大厅，则发送大厅状态， 如果不是由态线游戏界面在切换
                if (CoreEntry.GetCurStateName() == "CStateGame")
                {
                    // Switches to home only from CStateGame, clearing the back reason first so an
                    // earlier reason is not shown. A numeric reason is cast to LocKey and
                    // localized. Non-numeric text is used as is, and an empty or "0" reason leaves
                    // it cleared.
                    CoreEntry.ChangeState("CStateHome", false);
                    LMMonoSingleton<LobbyManager>.GetInstance().SetBackReason(string.Empty);
                    if (!string.IsNullOrEmpty(sub.reason) && sub.reason != "0")
                    {
                        int reasonInt = 0;
                        if (int.TryParse(sub.reason, out reasonInt))
                        {
                            LMMonoSingleton<LobbyManager>.GetInstance().SetBackReason(
                                LMMonoSingleton<LocManager>.GetInstance().GetText((LocKey)reasonInt));
                        }
                        else
                        {
                            LMMonoSingleton<LobbyManager>.GetInstance().SetBackReason(sub.reason);
                        }
                    }
                    Debug.LogError("backReason444:" + LMMonoSingleton<LobbyManager>.GetInstance().GetBackReason() + ":");
                }
            }
        }
    }

    /// <summary>
    /// Passes word and 1.0 to the tips page's OpenTipsPage. Nothing is shown if the page or its
    /// UITipsPage component is missing.
    /// </summary>
    public void popTipWord(string word)
    {
        GameObject obj = UIManager.OpenPage(UIManager.S_BIRDS_PARTY_RULE, false);
        if (obj != null)
        {
            UITipsPage tipsPage = obj.GetComponent<UITipsPage>();
            if (tipsPage != null)
            {
                tipsPage.OpenTipsPage(word, 1.0f);
            }
        }
    }

    /// <summary>
    /// Every LogicSeq notification reloads all state through reInitData, including the reconnect
    /// tip when the room body is marked as a reconnect.
    /// </summary>
    private void OnLogicSeq(int eventID, object param)
    {
        reInitData();
    }

    /// <summary>
    /// Accepts a sequence equal to mLogicSeq or one or two above it, stores it and returns false.
    /// With mLogicSeq 5, iseq 7 is accepted and stored. iseq 8 or 4 sets mLogicSeq to -1, moves the
    /// next heartbeat two seconds ahead, requests a game revert and returns true so the ack is
    /// dropped. After that, only acks of -1 to 1 pass until reInitData reloads mLogicSeq.
    /// </summary>
    private bool processSeq(int iseq)
    {
        Debug.LogError("ISEQ:" + iseq + ":" + mLogicSeq);
        if (mLogicSeq != iseq && mLogicSeq != (iseq - 1) && mLogicSeq != (iseq - 2))
        {
            Debug.LogError("ProcessNeedRevertGame:" + iseq + ":" + mLogicSeq);
            mLogicSeq = -1;
            Network.NextHeartBeatTimeUpdate(Time.realtimeSinceStartup + 2.0f);
            Network.RequestRevertGame();
            return true;
        }
        mLogicSeq = iseq;
        return false;
    }
}
