/*
 * Lets the player choose how many chips to bring to a seat and sends the sit-down request.
 * ResetBuyInState or ResetBuyInWindow stores the balance, room and chair, and sets the minimum
 * buy-in. Start derives the step size from the balance, sets the chosen amount to the full balance
 * and routes the number-input page to SetChangeValue; because Start reads myCoin, the step and
 * starting amount depend on a reset having run first. The amount changes through the add and
 * subtract buttons (one step, clamped), the scrollbar (ValChange snaps to steps above the minimum)
 * or a typed number (SetChangeValue clamps it and moves the scrollbar). The buy button closes the
 * page, checks that the seat is still free and sends a JSON sit-down request carrying mCurMoney.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using ClientProto;
using UnityEngine.EventSystems;
using Debug = UnityEngine.Debug;

public class UIGame14BuyIn : MonoBehaviour
{
    //increase button
    [SerializeField]
    Button mAddBtn;
    //decrease button
    [SerializeField]
    Button mSubBtn;
    //buy-in button
    [SerializeField]
    Button mBuyBtn;

    [SerializeField]
    Button mCloseBtn;
    //current amount
    [SerializeField]
    Text curMoney;

    //my current amount
    [SerializeField]
    Text curMyMoney;

    [SerializeField]
    Scrollbar mScrollbar;

    [SerializeField] private ButtonPointerDown mScrollClickBar;
    //button that shows the number input
    [SerializeField]
    Button mShowInputBtn;

    [SerializeField]
    UITakeCoinInputNumPage mInputNumPage;

    [SerializeField]
    Image bkg;

    [SerializeField]
    Text curMinCoin;

    //current minimum amount
    long minCoin;
    long bandarCoin;

    [SerializeField]
    Transform myObj;

    [SerializeField]
    Transform myObj1;

    /// <summary>
    /// myCoin is the player's balance and the upper bound, mStepMinMoney is the add/subtract step,
    /// and mCurMoney is the amount that gets sent.
    /// </summary>
    long myCoin;
    long mStepMinMoney;
    long mCurMoney;
    int mChairId;
    string mRoomId;
    /// <summary>
    /// Set by SetChangeValue just before it moves the scrollbar, so the ValChange callback that
    /// follows keeps the clamped amount instead of recomputing it, then clears the flag.
    /// </summary>
    bool isTrue;
    bool isScend;

    public void OnDrag(PointerEventData data)
    {
        // Forwards the pointer-down from the bar's click area to the scrollbar as a drag, so a tap
        // moves the handle to that spot.
        mScrollbar.OnDrag(data);
    }

    public void OnScrollDrag(PointerEventData data)
    {
        mScrollbar.OnDrag(data);
    }

    void HandleBuyInEvent()
    {
        LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(AudioLangKey.BigTwo_Click);
        // The page is removed before the seat check, so the dialog closes whether or not the
        // request is sent.
        UIManager.RemovePageByName(UIManager.S_GAME14_BUY);

        // When the seat is reported taken, a tip is shown, the current top page is removed as
        // well, and no request is sent.
        if (UIGame14Root.GetInstance().CheckOrRemoveMember(mChairId))
        {
            UIGame14Root.GetInstance().ShowSystemTips(LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_SEAT_HAVE_PLAYER));
            UIManager.RemovePageByName(UIManager.GetCurTopPageName());
            Debug.Log("已经有玩家坐下了");
            return;
        }

        // mIsSitDown is set only when the amount reaches the minimum; the request below is sent
        // either way.
        if (minCoin <= mCurMoney)
        {
            UIGame14Root.GetInstance().mIsSitDown = true;
        }

        //build the sit-down request
        CS_CMD_ROOM_SITDOWN request = new CS_CMD_ROOM_SITDOWN();
        request.cmd = 29;
        request.body = new CS_CMD_ROOM_SITDOWN_body();
        request.body.chair = mChairId;
        request.body.roomid = mRoomId.ToString();

        request.body.takeInJetton = mCurMoney;
        // Serialized with Unity's JsonUtility and handed to Network.SendDataToNetwork as a string.
        string postString = JsonUtility.ToJson(request);

        Debug.Log("发送的赌注为"+ mCurMoney + "座位号为:"+ mChairId);
        Network.SendDataToNetwork(postString, false);
    }

    void HandleBuyInClick()
    {
        HandleBuyInEvent();
    }

    private void OnEnable()
    {
        mAddBtn.onClick.AddListener(HandleAddEvent);
        mSubBtn.onClick.AddListener(HandleSubEvent);
        mCloseBtn.onClick.AddListener(HandleCloseEvent);
        mBuyBtn.onClick.AddListener(HandleBuyInEvent);
        mScrollbar.onValueChanged.AddListener(ValChange);
        mScrollClickBar.onPointDown = OnDrag;
        mShowInputBtn.onClick.AddListener(HandleShowInputEvent);
    }

    private void HandleAddEvent()
    {
        LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(AudioLangKey.BigTwo_Click);
        // Example: with a balance of 10000 the step is 5, so 9998 becomes 10003 and is clamped to
        // 10000; the scrollbar is not moved.
        mCurMoney += mStepMinMoney;
        if (mCurMoney >= myCoin)
        {
            mCurMoney = myCoin;
        }
        curMoney.text = StringUtils.FormatBalanceStr(mCurMoney);
    }

    void ValChange(float value)
    {
        long money = 0;
        // With a zero balance nothing is computed and the fill image is not updated.
        if(myCoin == 0)
        {
            return;
        }

        if (!isTrue)
        {
            // The far end maps straight to the whole balance, because rounding down to a step
            // could fall short of it.
            if(value == 1)
            {
                money = myCoin;
            }
            else
            {
                // The step is 0 when the balance is under 2000, since Start uses integer division;
                // using 1 instead avoids dividing by zero.
                long step = mStepMinMoney > 0 ? mStepMinMoney : 1;
                // Maps the 0 to 1 range onto the span above the minimum, rounded down to a step.
                // Example: balance 100000, minimum 3700, step 50, value 0.3 gives 28890, which is
                // 577 whole steps or 28850, plus 3700 = 32550.
                money = (long)(value * (myCoin - minCoin)) / step * step + minCoin;
            }
            curMoney.text = StringUtils.FormatBalanceStr(money);
            mCurMoney = money;
        }
        isTrue = false;
        // The fill image follows the scrollbar even when SetChangeValue drove the change.
        bkg.GetComponent<Image>().fillAmount = value;
    }

    /// <summary>
    /// Clamps to the balance first and then up to the minimum. Example: a balance of 100000 and an
    /// input of 50000 set the scrollbar to 0.5.
    /// </summary>
    public void SetChangeValue(long val)
    {
        long curVal = val;
        if(curVal >= myCoin)
        {
            curVal = myCoin;
        }
        if(curVal <= minCoin)
        {
            curVal = minCoin;
        }
        isTrue = true;
        float value =  (float)curVal / (float)myCoin;
        mCurMoney = curVal;
        mScrollbar.value = value;
        curMoney.text = StringUtils.FormatBalanceStr(curVal);
    }

    public void SetInputValue(long val)
    {
        SetChangeValue(val);
    }

    private void HandleCloseEvent()
    {
        LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(AudioLangKey.BANDERDADU_UICLOSE);
        UIManager.RemovePageByName(UIManager.S_GAME14_BUY);
    }

    /// <summary>
    /// Same mapping and isTrue handling as ValChange.
    /// </summary>
    void ValChangeSimp(float value)
    {
        long money = 0;
        if (myCoin == 0)
        {
            return;
        }

        if (!isTrue)
        {
            if (value == 1)
            {
                money = myCoin;
            }
            else
            {
                long step = mStepMinMoney > 0 ? mStepMinMoney : 1;
                money = (long)(value * (myCoin - minCoin)) / step * step + minCoin;
            }
            curMoney.text = StringUtils.FormatBalanceStr(money);
            mCurMoney = money;
        }
        isTrue = false;
        bkg.GetComponent<Image>().fillAmount = value;
    }
    private void HandleSubEvent()
    {
        LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(AudioLangKey.BigTwo_Click);
        mCurMoney -= mStepMinMoney;
        // The amount never drops below the minimum buy-in; the scrollbar is not moved.
        if (mCurMoney <= minCoin)
        {
            mCurMoney = minCoin;
        }
        curMoney.text = StringUtils.FormatBalanceStr(mCurMoney);
    }

    void DesSubEvent()
    {
        LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(AudioLangKey.BigTwo_Click);
        mCurMoney -= mStepMinMoney;
        if (mCurMoney <= minCoin)
        {
            mCurMoney = minCoin;
        }
        curMoney.text = StringUtils.FormatBalanceStr(mCurMoney);
    }

    private void Update()
    {
        // Checked every frame; portrait enlarges both panels, so rotating the device rescales the
        // dialog while it is open.
        if (Screen.width > Screen.height)
        {
            myObj.localScale = new Vector3(1.0f, 1.0f, 1.0f);

            myObj1.localScale = new Vector3(0.7f, 0.7f, 1.0f);
        }
        else
        {
            myObj.localScale = new Vector3(1.45f, 1.45f, 1.0f);
            myObj1.localScale = new Vector3(1.1f, 1.1f, 1.0f);
        }
    }
    void ScendBringMoney()
    {
        // Integer division: a balance of 100000 gives a step of 50, and anything under 2000 gives
        // 0, which leaves add and subtract with no effect.
        mStepMinMoney = myCoin / 2000;
        curMoney.text = StringUtils.FormatBalanceStr(myCoin);
    }

    void ResetStepMoney()
    {
        mStepMinMoney = myCoin / 2000;
        curMoney.text = StringUtils.FormatBalanceStr(myCoin);
    }

    private void HandleShowInputEvent()
    {
        // The number-input page opens only when the balance covers the minimum buy-in.
        if(myCoin < minCoin)
        {
            return;
        }
        LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(AudioLangKey.BigTwo_Click);
        mInputNumPage.OnNumButtonClick();
        mInputNumPage.gameObject.SetActive(true);
    }

    /// <summary>
    /// Resets the buy-in amount
    /// </summary>
    /// <param name="_myCoin">my amount</param>
    /// <param name="_minCoin">minimum amount</param>
    /// <param name="_roomId">room ID</param>
    /// <param name="_chairId">chair ID</param>
    /// <param name="_isScend">whether this is the second entry</param>
    public void ResetBuyInState(long _myCoin, long _minCoin, string _roomId, int _chairId, bool _isScend = false)
    {
        myCoin = _myCoin;
        Debug.Log("当前我所有的钱为" + _myCoin);
        // The minimum is 37 times the table minimum when the balance covers it, otherwise the
        // whole balance. Example: a table minimum of 100 gives 3700 with a balance of 5000, but
        // 2000 with a balance of 2000.
        if(_minCoin * 37 <= _myCoin)
        {
            minCoin = _minCoin * 37;
        }
        else
        {
            minCoin = _myCoin;
        }

        string showCoin = LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_GAME14_MinBuyIn);
        // Fills the {FEE} placeholder in the localized text with the formatted minimum.
        showCoin = showCoin.Replace("{FEE}", StringUtils.FormatBalanceStr(minCoin));
        Debug.Log(showCoin);
        curMinCoin.GetComponent<Text>().text = showCoin;
        mRoomId = _roomId;
        mChairId = _chairId;
        isScend = _isScend;
        // Both texts start at the full balance, matching the default amount that Start sets.
        curMoney.text = StringUtils.FormatBalanceStr(_myCoin);
        curMyMoney.text = StringUtils.FormatBalanceStr(_myCoin);
    }

    private void HandleCloseEvent026()
    {
        LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(AudioLangKey.BANDERDADU_UICLOSE);
        UIManager.RemovePageByName(UIManager.S_GAME14_BUY);
    }

    /// <summary>
    /// Performs the same steps as ResetBuyInState.
    /// </summary>
    public void ResetBuyInWindow(long _myCoin, long _minCoin, string _roomId, int _chairId, bool _isScend = false)
    {

        myCoin = _myCoin;
        Debug.Log("当前我所有的钱为" + _myCoin);
        if (_minCoin * 37 <= _myCoin)
        {
            minCoin = _minCoin * 37;
        }
        else
        {
            minCoin = _myCoin;
        }


        string showCoin = LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_GAME14_MinBuyIn);
        showCoin = showCoin.Replace("{FEE}", StringUtils.FormatBalanceStr(minCoin));
        Debug.Log(showCoin);
        curMinCoin.GetComponent<Text>().text = showCoin;
        mRoomId = _roomId;
        mChairId = _chairId;
        isScend = _isScend;
        curMoney.text = StringUtils.FormatBalanceStr(_myCoin);
        curMyMoney.text = StringUtils.FormatBalanceStr(_myCoin);
    }

    /// <summary>
    /// Adds the same listeners as OnEnable; calling it while the dialog is enabled adds second
    /// copies, so each click would fire twice.
    /// </summary>
    void AutoSetDefaultsMyMoney()
    {
        mAddBtn.onClick.AddListener(HandleAddEvent);
        mSubBtn.onClick.AddListener(HandleSubEvent);
        mCloseBtn.onClick.AddListener(HandleCloseEvent);
        mBuyBtn.onClick.AddListener(HandleBuyInEvent);
        mScrollbar.onValueChanged.AddListener(ValChange);
        mScrollClickBar.onPointDown = OnDrag;
        mShowInputBtn.onClick.AddListener(HandleShowInputEvent);
    }


    void DestroyAllbUTTONaCTIONS()
    {
        mAddBtn.onClick.RemoveListener(HandleAddEvent);
        mSubBtn.onClick.RemoveListener(HandleSubEvent);
        mCloseBtn.onClick.RemoveListener(HandleCloseEvent);
        mBuyBtn.onClick.RemoveListener(HandleBuyInEvent);
        mScrollbar.onValueChanged.RemoveListener(ValChange);
        mScrollClickBar.onPointDown = null;
        mShowInputBtn.onClick.RemoveListener(HandleShowInputEvent);
    }

    /// <summary>
    /// Removes every listener that OnEnable added and clears onPointDown, so disabling and
    /// re-enabling does not stack handlers.
    /// </summary>
    private void OnDisable()
    {
        mAddBtn.onClick.RemoveListener(HandleAddEvent);
        mSubBtn.onClick.RemoveListener(HandleSubEvent);
        mCloseBtn.onClick.RemoveListener(HandleCloseEvent);
        mBuyBtn.onClick.RemoveListener(HandleBuyInEvent);
        mScrollbar.onValueChanged.RemoveListener(ValChange);
        mScrollClickBar.onPointDown = null;
        mShowInputBtn.onClick.RemoveListener(HandleShowInputEvent);
    }
    private void HandleAddEvent026()
    {
        LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(AudioLangKey.BigTwo_Click);
        mCurMoney += mStepMinMoney;
        if (mCurMoney >= myCoin)
        {
            mCurMoney = myCoin;
        }
        curMoney.text = StringUtils.FormatBalanceStr(mCurMoney);
    }

    void UpdateBigMySecVal()
    {
        if (Screen.width > Screen.height)
        {
            myObj.localScale = new Vector3(1.0f, 1.0f, 1.0f);

            myObj1.localScale = new Vector3(0.7f, 0.7f, 1.0f);
        }
        else
        {
            myObj.localScale = new Vector3(1.45f, 1.45f, 1.0f);
            myObj1.localScale = new Vector3(1.1f, 1.1f, 1.0f);
        }
    }

    private void UpButtonMoney()
    {
        if(myCoin < minCoin)
        {
            return;
        }
        LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(AudioLangKey.BigTwo_Click);
        mInputNumPage.OnNumButtonClick();
        mInputNumPage.gameObject.SetActive(true);
    }

    /// <summary>
    /// Performs the same steps as Start.
    /// </summary>
    void UpdateBringVerMyCoin()
    {
        ScendBringMoney();
        mInputNumPage.Init();
        mInputNumPage.onInputOk = SetChangeValue;
        mCurMoney = myCoin;
    }

    // Use this for initialization
    private void Start()
    {
        ScendBringMoney();
        mInputNumPage.Init();
        // A confirmed typed number goes through SetChangeValue, so it is clamped and the scrollbar
        // follows it.
        mInputNumPage.onInputOk = SetChangeValue;
        // The buy-in starts at the whole balance until the player changes it.
        mCurMoney = myCoin;
    }
}
