/*
 * A buy-in dialog for choosing an amount to take to a table, within a range set by
 * InitTakeCoinPage, which must run before the page is used. The scrollbar, the + and − buttons and
 * the keypad popup all change mTakeMoney, and each path refreshes the amount text, the slider and
 * the buy button. mAddSubFrameCount stops the scrollbar's own callback from undoing changes made
 * by code. On buy, an amount above the wallet opens a bank page. Otherwise one of three requests
 * is sent, chosen by the open type.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using ClientProto;
public class UITakeCoinPage : MonoBehaviour
{
    public const int OPENTYPE_ENTER_ROOM = 0;
    public const int OPENTYPE_SITDOWN = 1;
    public const int OPENTYPE_ADDCHIPS = 2;

    [SerializeField]
    private Text mAllMoneyText;
    [SerializeField]
    private Text mTakeMoneyText;
    [SerializeField]
    private Scrollbar mTakeScrollBar;
    [SerializeField]
    private ButtonPointerDown mScrollClickBar;

    [SerializeField]
    private Button mAddBtn;
    [SerializeField]
    private Button mSubBtn;
    [SerializeField]
    private Button mBuyBtn;
    [SerializeField]
    private Button mCloseBtn;
    [SerializeField]
    private Image mDragMark;
    /// <summary>
    /// 底部最小携带金额提示text
    /// </summary>
    [SerializeField]
    private Text mMinMaxText;
    /// <summary>
    /// buybtnText
    /// </summary>
    [SerializeField]
    private Text mBuyBtnText;

    /// <summary>
    /// buy使用的sprite
    /// </summary>
    [SerializeField]
    private Sprite mBuySprite;
    /// <summary>
    /// add使用的sprite
    /// </summary>
    [SerializeField]
    private Sprite mAddSprite;
    /// <summary>
    /// 使用灰色的图片
    /// </summary>
    [SerializeField]
    private Sprite mGraySprite;

    [SerializeField]
    private Button mShowInputBtn;

    [SerializeField]
    private UITakeCoinInputNumPage mInputNumPage;

    private int mOpenType = 0;
    /// <summary>
    /// 房间id
    /// </summary>
    private string mRoomId = string.Empty;
    /// <summary>
    /// 游戏id
    /// </summary>
    private string mGameId = string.Empty;
    /// <summary>
    /// 玩家钱包的钱
    /// </summary>
    private long mAllMoney = 0L;
    /// <summary>
    /// 携带最小的金额
    /// </summary>
    private long mMinMoney = 0L;
    /// <summary>
    /// 携带最大的金额
    /// </summary>
    private long mMaxMoney = 0L;
    /// <summary>
    /// 增减的最小的单位数
    /// </summary>
    private long mStepMinMoney = 0L;
    /// <summary>
    /// 当前携带金额
    /// </summary>
    private long mTakeMoney = 0L;
    /// <summary>
    /// 椅子的id
    /// </summary>
    private int mChairId = -1;
    //还是记录一下使用哪个按钮,按钮可能会用图片表示
    private bool mIsBuyNow = false;
    /// <summary>
    /// Frame of the last change made by code. HandleScorllBarEvent ignores callbacks from that
    /// frame, so setting mTakeScrollBar.value does not snap mTakeMoney back onto the step grid.
    /// </summary>
    private int mAddSubFrameCount = -1;

    // Use this for initialization
    void Start()
    {
        mAddBtn.onClick.AddListener(HandleAddEvent);
        mSubBtn.onClick.AddListener(HandleSubEvent);
        mCloseBtn.onClick.AddListener(HandCloseEvent);
        mBuyBtn.onClick.AddListener(HandleBuyEvent);
        mTakeScrollBar.onValueChanged.AddListener(HandleScorllBarEvent);
        mScrollClickBar.onPointDown = HandleScrollClickBarPointDown;
        mInputNumPage.Init();
        mInputNumPage.onInputOk = HandleInputOk;
        mShowInputBtn.onClick.AddListener(OnShowBtnClick);
    }
    public void HandleInputOk(long num)
    {
        mTakeMoney = num;
        // The minimum is applied last. With a range of 1000–10000, a typed 0 becomes 1000 and
        // 99999 becomes 10000.
        if (mTakeMoney >= mMaxMoney)
        {
            mTakeMoney = mMaxMoney;
        }
        if (mTakeMoney <= mMinMoney)
        {
            mTakeMoney = mMinMoney;
        }
        // Marking the frame keeps a typed amount exact even when it is not a step multiple.
        mAddSubFrameCount = Time.frameCount;
        SetNowScorllMarkLengthEventNotChange();
        SetTakeMoneyText();
        SetBuyBtnSprite();
    }
    /// <summary>
    /// 增加携带金额
    /// </summary>
    void HandleAddEvent()
    {
        // One step is maxMoney / 200, and the clamp is only at the top. A keypad value off the
        // step grid stays off it.
        mTakeMoney += mStepMinMoney;
        if (mTakeMoney >= mMaxMoney)
        {
            mTakeMoney = mMaxMoney;
        }
        mAddSubFrameCount = Time.frameCount;
        SetNowScorllMarkLengthEventNotChange();
        SetTakeMoneyText();
        SetBuyBtnSprite();
    }
    /// <summary>
    /// 减少携带金额
    /// </summary>
    void HandleSubEvent()
    {
        // Clamped only at the bottom: with a minimum of 1000 and a step of 50, 1030 drops to 1000.
        mTakeMoney -= mStepMinMoney;
        if (mTakeMoney <= mMinMoney)
        {
            mTakeMoney = mMinMoney;
        }
        mAddSubFrameCount = Time.frameCount;
        SetNowScorllMarkLengthEventNotChange();
        SetTakeMoneyText();
        SetBuyBtnSprite();
    }
    void HandleBuyEvent()
    {
        LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(SoundId.UI_NORMAL_BTN_CLICK);
        //买入改为可点击，点击则弹出银行页面
        if (mIsBuyNow)
        {
            if (LMMonoSingleton<LoginManager>.GetInstance().IsWsConnected() && !LMMonoSingleton<LoginManager>.GetInstance().IsInCache())
            {
                if (Application.identifier != LoginManager.NORMAL_APP_LIVE_ID || Application.platform == RuntimePlatform.WindowsPlayer)
                {
                    GameObject bank = UIManager.OpenPage(UIManager.S_NEWTAKECOINPATH, false);
                    if (bank != null)
                    {
                        // IsBankRequireRule picks which of the two bank scripts on the opened page
                        // gets the room id.
                        if (LoginManager.IsBankRequireRule)
                        {
                            UIBankPageForVertical script = bank.GetComponent<UIBankPageForVertical>();
                            if (script != null)
                            {
                                script.OpenBankPage(true, false, mRoomId, false);
                            }
                        }
                        else
                        {
                            UIBankPage script = bank.GetComponent<UIBankPage>();
                            if (script != null)
                            {
                                script.OpenBankPage(true, false, mRoomId);
                            }
                        }
                    }
                }
            }
        }
        else
        {
            // If the chair is already taken in either game root, a tip is shown and the page is
            // popped without sending anything.
            if (UIGame4Root.GetInstance() != null && UIGame4Root.GetInstance().IsAlreadyHaveSeat(mChairId))
            {
                UIGame4Root.GetInstance().ShowTip(LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_SEAT_HAVE_PLAYER));
                UIManager.GetInstance().PopPage();
                return;
            }
            if (UIGame5Root.GetInstance() != null && UIGame5Root.GetInstance().IsAlreadyHaveSeat(mChairId))
            {
                UIGame5Root.GetInstance().ShowTipsPage(LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_SEAT_HAVE_PLAYER));
                UIManager.GetInstance().PopPage();
                return;
            }
            if (mOpenType == 1)
            {
                if (UIGame5Root.GetInstance() != null)
                {
                    UIGame5Root.GetInstance().OpenWaitTip(true);
                }
                // The chair, room and amount are serialized with JsonUtility and sent as the
                // sit-down request.
                CS_CMD_ROOM_SITDOWN roomSitDown = new CS_CMD_ROOM_SITDOWN();
                roomSitDown.cmd = 29;
                roomSitDown.body = new CS_CMD_ROOM_SITDOWN_body();
                roomSitDown.body.chair = mChairId;
                roomSitDown.body.roomid = mRoomId;
                roomSitDown.body.takeInJetton = mTakeMoney;
                string jsonStr = JsonUtility.ToJson(roomSitDown);
                Network.SendDataToNetwork(jsonStr, false);
            }
            else if (mOpenType == 0)
            {
                Debug.LogError("SendRoomEnter:" + System.DateTime.Now.Second + ":" + System.DateTime.Now.Millisecond);
                LMMonoSingleton<LobbyManager>.GetInstance().EnterGame(mGameId, mRoomId, mTakeMoney);
            }
            else if (mOpenType == 2)
            {
                LMMonoSingleton<LobbyManager>.GetInstance().SendTakeCoinConfirm(mGameId, mTakeMoney);
            }
            // Runs for every open type, including values other than 0, 1 and 2, which send
            // nothing.
            UIManager.RemovePageByName(gameObject.name);
        }
    }

    void HandCloseEvent()
    {
        LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(SoundId.UI_NORMAL_BTN_CLOSE);
        // Closing sends nothing.
        UIManager.GetInstance().PopPage();
    }

    /// <summary>
    /// 刷新一下scroll滑动块的长度
    /// </summary>
    void SetNowScorllMarkLengthEventNotChange()
    {
        mAddSubFrameCount = Time.frameCount;
        // Maps the amount onto 0–1 over the range. For example, with a minimum of 1000 and a
        // maximum of 10000, an amount of 5500 gives 4500 / 9000 = 0.5. InitTakeCoinPage returns
        // before reaching here when the maximum is not above the minimum.
        float nowValue = (float)((mTakeMoney - mMinMoney) * 1.0 / (mMaxMoney - mMinMoney));
        Debug.LogError("nowValue:" + nowValue);
        mTakeScrollBar.value = nowValue;
        SetScorllMarkLength(nowValue);
    }

    /// <summary>
    /// 设置滑块长度
    /// </summary>
    public void SetScorllMarkLength(float value)
    {
        // The mark's width is the slider fraction times the scrollbar's width, and its height is
        // kept. At 0.5, a bar 600 wide gives a mark 300 wide.
        mDragMark.GetComponent<RectTransform>().sizeDelta = new Vector2(value * mTakeScrollBar.GetComponent<RectTransform>().sizeDelta.x, mDragMark.GetComponent<RectTransform>().sizeDelta.y);
    }

    /// <summary>
    /// 按下滑动条时调用，转发给scrollbar的拖动事件
    /// </summary>
    /// <param name="eventData"></param>
    public void HandleScrollClickBarPointDown(PointerEventData eventData)
    {
        // A press on the click area is handed to the scrollbar as a drag event at the pointer.
        mTakeScrollBar.OnDrag(eventData);
        Debug.LogError("eventDataDrag:" + eventData.delta + ":" + eventData.position + ":" + eventData.pressPosition + ":" + eventData.scrollDelta);
    }
    /// <summary>
    /// 修改带入金额按钮
    /// </summary>
    void SetBuyBtnSprite()
    {
        // An amount equal to the wallet stays in add mode.
        if (mTakeMoney > mAllMoney)
        {
            mIsBuyNow = true;
        }
        else
        {
            mIsBuyNow = false;
        }
        if (mIsBuyNow)
        {
            // When disconnected or cached, buy mode shows the gray sprite with the add label.
            // HandleBuyEvent opens no bank page in that state.
            if (LMMonoSingleton<LoginManager>.GetInstance().IsWsConnected() && !LMMonoSingleton<LoginManager>.GetInstance().IsInCache())
            {
                mBuyBtn.GetComponent<Image>().sprite = mBuySprite;
                mBuyBtnText.text = LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_TAKECOIN_BTN_BUY);
            }
            else
            {
                mBuyBtn.GetComponent<Image>().sprite = mGraySprite;
                mBuyBtnText.text = LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_TAKECOIN_BTN_ADD);
            }
        }
        else
        {
            mBuyBtn.GetComponent<Image>().sprite = mAddSprite;
            mBuyBtnText.text = LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_TAKECOIN_BTN_ADD);
        }
    }
    /// <summary>
    /// 刷新带入金额text
    /// </summary>
    void SetTakeMoneyText()
    {
        mTakeMoneyText.text = StringUtils.FormatBalanceStr(mTakeMoney);
    }
    private void HandleScorllBarEvent(float value)
    {
        Debug.LogError("HandleScorllBarEvent:" + value + ":" + mMaxMoney + ":" + mMinMoney + ":" + mStepMinMoney + ":" + mMinMoney + ":" + mAddSubFrameCount + ":" + Time.frameCount);
        // Only changes not made by code this frame pass.
        if (mAddSubFrameCount != Time.frameCount)
        {
            long tempTakeMoney = 0;
            // Exactly 1.0 maps straight to the maximum, since the step rounding below can fall
            // short of it.
            if (value == 1.0f)
            {
                tempTakeMoney = mMaxMoney;
            }
            else
            {
                // Floors the scaled offset to a step multiple and adds the minimum. With a minimum
                // of 1000, a maximum of 10000, a step of 50 and a value of 0.333: 2997 / 50 * 50 =
                // 2950, plus 1000 gives 3950. Any value below 1 stays below the maximum.
                tempTakeMoney = (long)(value * (mMaxMoney - mMinMoney)) / mStepMinMoney * mStepMinMoney + mMinMoney;
            }
            mTakeMoney = tempTakeMoney;
            SetTakeMoneyText();
            SetBuyBtnSprite();
            // The mark follows the raw slider value, not the rounded amount.
            SetScorllMarkLength(value);
        }
    }

    public void InitTakeCoinPage(long allMoney, long minMoney, long maxMoney, string gameId, string roomId, int openType, int chairId = -1, bool sendInputEvent = true, long otherMoney = 0)
    {
        mRoomId = roomId;
        mGameId = gameId;
        mOpenType = openType;
        mChairId = chairId;
        mAllMoney = allMoney;
        mMinMoney = minMoney;
        // For add-chips, otherMoney raises the minimum when it is larger.
        if (openType == 2)
        {
            if (otherMoney > mMinMoney)
            {
                mMinMoney = otherMoney;
            }
        }
        // When connected and not cached, the table maximum holds, and the wallet caps it only for
        // the NORMAL_APP_LIVE_ID app or add-chips. Otherwise the wallet caps it. With a wallet of
        // 5000 and a table maximum of 10000, the result is 10000 or 5000.
        if (!LMMonoSingleton<LoginManager>.GetInstance().IsInCache() && LMMonoSingleton<LoginManager>.GetInstance().IsWsConnected())
        {
            mMaxMoney = maxMoney;
            if (Application.identifier == LoginManager.NORMAL_APP_LIVE_ID || openType == 2)
            {
                mMaxMoney = allMoney < maxMoney ? allMoney : maxMoney;
            }
        }
        else
        {
            mMaxMoney = allMoney < maxMoney ? allMoney : maxMoney;
        }
        // Uses the maxMoney argument, not mMaxMoney: 10000 gives 50. A maxMoney below 200 gives 0,
        // and + and − then change nothing.
        mStepMinMoney = maxMoney / 200L;
        mMinMaxText.text = LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_TAKEMONEY_MIN_MAX_NOTICE) + StringUtils.ShortFormatMoneyStr(minMoney, 2) + "/" + StringUtils.ShortFormatMoneyStr(maxMoney, 2);
        // The start is the wallet capped at maxMoney and raised to the minMoney argument, not the
        // add-chips minimum.
        mTakeMoney = allMoney > maxMoney ? maxMoney : allMoney;
        if (mTakeMoney < minMoney)
        {
            mTakeMoney = minMoney;
        }
        // The shown balance subtracts otherMoney, while mAllMoney keeps the full wallet for the
        // buy test.
        mAllMoneyText.text = StringUtils.FormatBalanceStr(allMoney - otherMoney);
        // Marked so that positioning the scrollbar below does not rewrite the starting amount.
        mAddSubFrameCount = Time.frameCount;
        // An empty or inverted range closes the page before the UI is set or the open message is
        // sent.
        if (mMaxMoney <= mMinMoney)
        {
            UIManager.GetInstance().PopPage();
            return;
        }
        SetNowScorllMarkLengthEventNotChange();
        SetTakeMoneyText();
        SetBuyBtnSprite();
        if (sendInputEvent)
        {
            // Tells the server that input is open for this game and chair.
            CS_OPEN_INPUT_MONEY openTakePage = new CS_OPEN_INPUT_MONEY() { cmd = 87, gameid = gameId, sitNum = chairId };
            string jsonStr = JsonUtility.ToJson(openTakePage);
            Network.SendDataToNetwork(jsonStr, false);
        }
    }

    private void OnShowBtnClick()
    {
        LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(SoundId.UI_NORMAL_BTN_CLICK);
        // The typed amount reaches HandleInputOk only on OK.
        mInputNumPage.OnNumButtonClick();
        mInputNumPage.gameObject.SetActive(true);
    }
}
