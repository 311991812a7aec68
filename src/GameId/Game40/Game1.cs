/*
 * Drives a row-based lottery betting panel. Each entry in objItem carries a Game2Item, and ItemId
 * marks the row that the keypad, random-number, stop and reset callbacks act on. OnStartBet or
 * bdhi loads the room's multiple, bet limits and odds tables into fields. ClickHorNumber reads
 * those fields to show odds, and OnBet checks amounts against the limits. OnBet gathers the valid
 * rows into bets and asks for confirmation in a message box; on OK, SendBetInfo serializes bets as
 * JSON and sends it to the server. Each short-named public method runs the same steps as one of
 * the overrides.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 游戏特殊玩法
/// </summary>

using UnityEngine.Events;

public class Game1 : GameIDManager
{
    /// <summary>
    /// Inclusive bet-amount limits copied from the room by OnStartBet or bdhi. Both stay 0 until
    /// then, so only rows whose amount is 0 pass the range check in OnBet.
    /// </summary>
    int minCoin = 0;
    int maxCoin = 0;


    //当前值
    private int ItemId = 0;

    /// <summary>
    /// Indexes of rows flagged through OnShowBetView(false) or bdhb(false). An index is added only
    /// when absent, so each appears at most once. OnBet reads the list only to build a log string.
    /// </summary>
    List<int> illegalItem = new List<int>();
     /// <summary>
     /// Room data from the last OnStartBet or bdhi. ClickHorNumber and bdgy read its disc and its
     /// normal and special odds tables.
     /// </summary>
     LotteryProto.oneRoom curRoomList = new LotteryProto.oneRoom();
    /// <summary>
    /// Rebuilt by each OnBet or bdhc call and read by SendBetInfo after confirmation, so a send
    /// carries the list from the latest validation.
    /// </summary>
    List<LotteryProto.oneBet> bets = new List<LotteryProto.oneBet>();
    [SerializeField]
    private GameObject[] objItem;
    [SerializeField]
    private Button mask;
    [SerializeField]
    private Text txtMultiple;

    [SerializeField]
    private Transform objAllMoney;

    /// <summary>
    /// Same steps as OnBet: validates every row, fills bets, then opens either the confirm box or a
    /// check-again box.
    /// </summary>
    public void bdhc()
    {
        bets.Clear();
        for (int i = 0; i < objItem.Length; i++)
        {
            // A row counts as touched if it has an amount or a bet type. Untouched rows are
            // skipped and never reach bets.
            if (objItem[i].GetComponent<Game2Item>().GetNumBet() > 0 ||
                 objItem[i].GetComponent<Game2Item>().GetBetInt() > 0)
            {
                int type = objItem[i].GetComponent<Game2Item>().GetBetInt();
                // One row with an amount but no bet type stops the whole submission. No message
                // box opens, and bets stays partly filled but is not sent.
                if (type <= 0)
                {
                    string errTips = "Line " + (i + 1) + " has the wrong type";

                    UIGame40Root.GetInstance().ShowErrorMsg(errTips);
                    return;
                }

                Debug.Log("当前为第 ：" + (i + 1) + "行  钱数为" + objItem[i].GetComponent<Game2Item>().GetNumBet());
                // The range is inclusive. For example, with minBet 10 and maxBet 500, an amount of
                // 500 passes, while 600 stops the submission with a message naming the 1-based
                // row.
                if (objItem[i].GetComponent<Game2Item>().GetNumBet() >= (minCoin) &&
                    objItem[i].GetComponent<Game2Item>().GetNumBet() <= maxCoin)
                {
                    bets.Add(objItem[i].GetComponent<Game2Item>().GetFinalBet());
                }
                else
                {
                   
                    string errTips = "The bet Number must be >= " + minCoin + " and <= " + maxCoin + "in row" + (i + 1);
                    UIGame40Root.GetInstance().ShowErrorMsg(errTips);
                    return;
                }
            }
        }
        // The page opens before the branch below picks its content. Both branches initialise it
        // with msg.Init.
        GameObject nor = UIManager.OpenPage(UIManager.S_MESSAGEBOX, false);
        if (bets.Count != 0)
        {
            Debug.Log("没有不合法的 押注");
            if (nor != null)
            {
                UIMessageBoxPage msg = nor.GetComponent<UIMessageBoxPage>();
                if (msg != null)
                {
                    msg.Init(MessageBoxType.enMessageBoxType_OK_CACNEL, "Confirm", UIGame40Root.GetInstance().sendText,
                        OnConfirmBet);
                }
            }

        }
        else
        {

            // Used only for the log. It lists the 1-based numbers of flagged rows that still hold
            // an amount, after a leading comma; for flagged indexes 1 and 4 with amounts, it gives
            // ",25".
            string str = ",";
            for (int i = 0; i < illegalItem.Count; i++)
            {
                if (objItem[illegalItem[i]].GetComponent<Game2Item>().GetNumBet() > 0)
                {
                    str += (illegalItem[i] + 1);
                }
            }
            if (nor != null)
            {
                UIMessageBoxPage msg = nor.GetComponent<UIMessageBoxPage>();
                if (msg != null)
                {
                    msg.Init(MessageBoxType.enMessageBoxType_OK, "Title", "Please check again the detail ", (a) =>
                    {
                        if (a == MessageBoxResult.OK)
                            UIManager.RemovePageByName(UIManager.S_MESSAGEBOX);
                    });
                }
            }

            Debug.Log("不合法的押注为：" + str);
        }
    }

    /// <summary>
    /// Same as ClickHorKeySure: stops the current row.
    /// </summary>
    public void bdhd()
    {
        objItem[ItemId].GetComponent<Game2Item>().StopItem();
    }


    /// <summary>
    /// Adds the same listener that OnEnable adds, so calling it while enabled registers
    /// OnResetBetBtn a second time.
    /// </summary>
    private void AddMaskListener()
    {
        mask.onClick.AddListener(OnResetBetBtn);
    }
    private void RemoveMaskListener()
    {
        mask.onClick.RemoveListener(OnResetBetBtn);
    }


    /// <summary>
    /// Same binding as InitItems: each row receives its own index in objItem.
    /// </summary>
    private void InitItemIndexes()
    {
        for (int i = 0; i < objItem.Length; i++)
        {
            objItem[i].GetComponent<Game2Item>().BindData(i);
        }
    }

    /// <summary>
    /// Same odds lookup as ClickHorNumber, applied to the current row after its number is set to
    /// type.
    /// </summary>
    public void bdgy(int type)
    {
        objItem[ItemId].GetComponent<Game2Item>().SetRandomNum(type);
        int index = objItem[ItemId].GetComponent<Game2Item>().GetBetInt();

        int[] value = objItem[ItemId].GetComponent<Game2Item>().GetNumBets();
        string data = String.Empty;

        if (index == 0)
        {
            objItem[ItemId].GetComponent<Game2Item>().CloseOddsAndTotal();
            return;
        }

        for (int i = 0; i < value.Length; i++)
        {
            if (value[i] != -1)
                data += value[i];
        }

        Debug.Log("当前的押注数字为: " + data);

        objItem[ItemId].GetComponent<Game2Item>().SetDisc(curRoomList.disc);
        for (int i = 0; i < curRoomList.odds.Length; i++)
        {
            if (index == curRoomList.odds[i].betType)
            {
                objItem[ItemId].GetComponent<Game2Item>().SetOddsValue(curRoomList.odds[i].odds);
                break;
            }
        }
        for (int i = 0; i < curRoomList.specailOdds.Length; i++)
        {
            if (curRoomList.specailOdds[i].betType == index)
            {
                for (int l = 0; l < curRoomList.specailOdds[i].detail.Length; l++)
                {
                    if (curRoomList.specailOdds[i].detail[l].specalNum == data)
                    {
                        objItem[ItemId].GetComponent<Game2Item>().SetOddsValue(curRoomList.specailOdds[i].detail[l].odds);
                        return;
                    }
                }
                return;
            }
        }
    }

    /// <summary>
    /// Same steps as OnClickBetItem on the current row.
    /// </summary>
    public void bdgz(int _value)
    {
        objItem[ItemId].GetComponent<Game2Item>().DeleteNum(_value);
        long allMoney = 0;
        for (int i = 0; i < objItem.Length; i++)
        {
            if (objItem[i].GetComponent<Game2Item>().GetNumBet() > 0)
            {
                allMoney += objItem[i].GetComponent<Game2Item>().GetNumBet();
            }
        }
    }

    /// <summary>
    /// Same as OnClickCoinItem: switching rows closes the previous row first.
    /// </summary>
    public void bdha(int index)
    {
        if (ItemId != index)
        {
            objItem[ItemId].GetComponent<Game2Item>().CloseTF();
            ItemId = index;
        }
        Debug.Log("当前点击的item为" + index);

    }
    /// <summary>
    /// Same flag update as OnShowBetView for the current row.
    /// </summary>
    public void bdhb(bool type)
    {
        if (illegalItem.Contains(ItemId))
        {
            if (type == true)
            {
                illegalItem.Remove(ItemId);
            }
        }
        else
        {
            if (!type)
            {
                illegalItem.Add(ItemId);
            }
        }
    }
    /// <summary>
    /// Same as ClickRandomNote.
    /// </summary>
    public void bdhe(int index)
    {

        objItem[ItemId].GetComponent<Game2Item>().RollToNum(index);
    }
    /// <summary>
    /// Same as OnResetBetBtn.
    /// </summary>
    public void bdhf()
    {
        UIGame40Root.GetInstance().OnClickKeYDown();
        objItem[ItemId].GetComponent<Game2Item>().CloseTF();
    }
    /// <summary>
    /// Resets only the current row, while OnClearBetNums resets every row.
    /// </summary>
    public void bdhg()
    {
        objItem[ItemId].GetComponent<Game2Item>().ResetData();
    }
    #region 外部调用
    /// <summary>
    /// Clears every row's data, leaving ItemId and the illegalItem flags unchanged.
    /// </summary>
    public override void OnClearBetNums()
    {
        for (int i = 0; i < objItem.Length; i++)
            objItem[i].GetComponent<Game2Item>().ResetData();
    }
    /// <summary>
    /// The multiple is pushed to every row and shown as "(xN)"; for example, multiple 3 displays
    /// "(x3)". minBet and maxBet become the limits OnBet enforces.
    /// </summary>
    public override void OnStartBet(LotteryProto.oneRoom _value)
    {
        curRoomList = _value;
        txtMultiple.text = "(x" + _value.multiple.ToString() + ")";
        minCoin = _value.minBet;
        maxCoin = _value.maxBet;
        for (int i = 0; i < objItem.Length; i++)
        {
            objItem[i].GetComponent<Game2Item>().SetMultiple(_value.multiple);
        }
    }
    /// <summary>
    /// Same room loading as OnStartBet.
    /// </summary>
    public void bdhi(LotteryProto.oneRoom room)
    {
        curRoomList = room;
        txtMultiple.text = "(x" + room.multiple.ToString() + ")";
        minCoin = room.minBet;
        maxCoin = room.maxBet;
        for (int i = 0; i < objItem.Length; i++)
        {
            objItem[i].GetComponent<Game2Item>().SetMultiple(room.multiple);
        }
    }
    /// <summary>
    /// The box closes on either answer, and only OK sends the bets collected by the last
    /// validation.
    /// </summary>
    private void OnConfirmBet(MessageBoxResult state){
        UIManager.RemovePageByName(UIManager.S_MESSAGEBOX);
        if (state == MessageBoxResult.OK)
        {
            Debug.Log("向服务器发送 赌注信息");
            SendBetInfo();
        }
    }
    /// <summary>
    /// Behaves the same as OnConfirmBet.
    /// </summary>
    private void OnConfirmBetResult(MessageBoxResult state)
    {
        UIManager.RemovePageByName(UIManager.S_MESSAGEBOX);
        if (state == MessageBoxResult.OK)
        {
            Debug.Log("向服务器发送 赌注信息");
            SendBetInfo();
        }
    }
    /// <summary>
    /// Closes the message box only on OK; any other result leaves it open.
    /// </summary>
    private static void CloseMessageBoxOnOk(MessageBoxResult state)
    {
        if (state == MessageBoxResult.OK)
        {
            UIManager.RemovePageByName(UIManager.S_MESSAGEBOX);
        }
    }
    /// <summary>
    /// true clears the current row's flag and false sets it. Repeating the same value changes
    /// nothing.
    /// </summary>
    public override void OnShowBetView(bool type)
    {
        if (illegalItem.Contains(ItemId))
        {
            if (type == true)
            {
                illegalItem.Remove(ItemId);
            }
        }
        else
        {
            if (!type)
            {
                illegalItem.Add(ItemId);
            }
        }
    }
    /// <summary>
    /// Rolls the current row to the given number.
    /// </summary>
    public override void ClickRandomNote(int _value)
    {
        objItem[ItemId].GetComponent<Game2Item>().RollToNum(_value);
    }
    /// <summary>
    /// Removes _value through DeleteNum on the current row, then sums the positive amounts of all
    /// rows into a local total.
    /// </summary>
    public override void OnClickBetItem(int _value)
    {
        objItem[ItemId].GetComponent<Game2Item>().DeleteNum(_value);
        long allMoney = 0;
        for (int i = 0; i < objItem.Length; i++)
        {
            if (objItem[i].GetComponent<Game2Item>().GetNumBet() > 0)
            {
                allMoney += objItem[i].GetComponent<Game2Item>().GetNumBet();
            }
        }
    }
    ///34设置押注數值
    public override void ClickHorNumber(int _value)
    {

        // Once the current row's number is set, its bet type decides the odds shown. Type 0 hides
        // the odds and total and ends here.
        objItem[ItemId].GetComponent<Game2Item>().SetRandomNum(_value);

        int index = objItem[ItemId].GetComponent<Game2Item>().GetBetInt();

        int[] value = objItem[ItemId].GetComponent<Game2Item>().GetNumBets();
        String data = String.Empty;

        if (index == 0)
        {

            objItem[ItemId].GetComponent<Game2Item>().CloseOddsAndTotal();
            return;
        }

        // The lookup key joins every digit that is not -1. For example, [3, -1, 7] gives "37",
        // which is compared with specalNum below.
        for (int i = 0; i < value.Length; i++)
        {
            if (value[i] != -1)
                data += value[i];
        }

        Debug.Log("当前的押注数字为: " + data);
        objItem[ItemId].GetComponent<Game2Item>().SetDisc(curRoomList.disc);
        // Normal odds come from the first entry whose betType matches.
        for (int i = 0; i < curRoomList.odds.Length; i++)
        {
            if (index == curRoomList.odds[i].betType)
            {
                objItem[ItemId].GetComponent<Game2Item>().SetOddsValue(curRoomList.odds[i].odds);
                break;
            }
        }
        // A special entry overrides the normal odds only when its number string matches. The first
        // special entry with a matching betType ends the search whether or not a detail matches,
        // so later entries with the same betType are never checked.
        for (int i = 0; i < curRoomList.specailOdds.Length; i++)
        {
            if (curRoomList.specailOdds[i].betType == index)
            {
                for (int l = 0; l < curRoomList.specailOdds[i].detail.Length; l++)
                {
                    if (curRoomList.specailOdds[i].detail[l].specalNum == data)
                    {
                        objItem[ItemId].GetComponent<Game2Item>().SetOddsValue(curRoomList.specailOdds[i].detail[l].odds);
                        return;
                    }
                }
                return;
            }
        }
    }
    /// <summary>
    /// Moving to another row closes the previous row's TF before ItemId changes. Clicking the
    /// selected row again only logs.
    /// </summary>
    public override void OnClickCoinItem(int _value)
    {
        if (ItemId != _value)
        {
            objItem[ItemId].GetComponent<Game2Item>().CloseTF();
            ItemId = _value;
        }
        Debug.Log("当前点击的item为" + _value);
    }
    /// <summary>
    /// Stops the current row.
    /// </summary>
    public override void ClickHorKeySure()
    {
        objItem[ItemId].GetComponent<Game2Item>().StopItem();
    }
    public override void OnBet()
    {

        // Cleared first so rows from an earlier attempt never carry into this submission.
        bets.Clear();
        for (int i = 0; i < objItem.Length; i++)
        {
            if (objItem[i].GetComponent<Game2Item>().GetNumBet() > 0 ||
                 objItem[i].GetComponent<Game2Item>().GetBetInt() > 0)
            {

                int type = objItem[i].GetComponent<Game2Item>().GetBetInt();
                if (type <= 0)
                {
                    string errTips = "Line " + (i + 1) + " has the wrong type";
                    UIGame40Root.GetInstance().ShowErrorMsg(errTips);
                    return;
                }

                Debug.Log("当前为第 ：" + (i + 1) + "行  钱数为" + objItem[i].GetComponent<Game2Item>().GetNumBet());
                if (objItem[i].GetComponent<Game2Item>().GetNumBet() >= minCoin &&
                    objItem[i].GetComponent<Game2Item>().GetNumBet() <= maxCoin)
                {
                    bets.Add(objItem[i].GetComponent<Game2Item>().GetFinalBet());
                }
                else
                {
                    string errTips = "The bet Number must be >= " + minCoin + " and <= " + maxCoin + "in row" + (i + 1);
                    UIGame40Root.GetInstance().ShowErrorMsg(errTips);
                    return;
                }
            }
        }
        // If no row was touched, bets is empty and the OK-only check-again box appears instead of
        // the confirmation.
        GameObject nor = UIManager.OpenPage(UIManager.S_MESSAGEBOX, false);
        if (bets.Count != 0)
        {
            Debug.Log("没有不合法的 押注");
            if (nor != null)
            {
                UIMessageBoxPage msg = nor.GetComponent<UIMessageBoxPage>();
                if (msg != null)
                {
                    // The confirm body is the root's sendText. OnConfirmBet then decides whether
                    // anything is sent.
                    msg.Init(MessageBoxType.enMessageBoxType_OK_CACNEL, "Confirm", UIGame40Root.GetInstance().sendText,
                        OnConfirmBet);
                }
            }

        }
        else
        {

            string str = ",";
            for (int i = 0; i < illegalItem.Count; i++)
            {
                if (objItem[illegalItem[i]].GetComponent<Game2Item>().GetNumBet() > 0)
                {
                    str += (illegalItem[i] + 1);
                }
            }
            if (nor != null)
            {
                UIMessageBoxPage msg = nor.GetComponent<UIMessageBoxPage>();
                if (msg != null)
                {
                    msg.Init(MessageBoxType.enMessageBoxType_OK, "Title", "Please check again the detail ",
                        (a) =>
                        {
                            if (a == MessageBoxResult.OK)
                                UIManager.RemovePageByName(UIManager.S_MESSAGEBOX);
                        });
                }
            }

            Debug.Log("不合法的押注为：" + str);
        }
    }



    /// <summary>
    /// Mask click handler: reports a key-down to the root, then closes the current row's TF.
    /// </summary>
    public override void OnResetBetBtn()
    {
        UIGame40Root.GetInstance().OnClickKeYDown();
        objItem[ItemId].GetComponent<Game2Item>().CloseTF();
    }

    /// <summary>
    /// Calls the base method directly, giving the same result as the ChangeIndex override, which
    /// only forwards.
    /// </summary>
    public void bdhh(int type, string title, string content)
    {
        base.ChangeIndex(type, title, content);
    }

    public override void ChangeIndex(int type, string title, string content)
    {
        base.ChangeIndex(type, title, content);
    }
    #endregion


    #region 内部方法
    /// <summary>
    /// Called from Start so each Game2Item holds its row index before any click reports it back.
    /// </summary>
    private void InitItems()
    {
        for (int i = 0; i < objItem.Length; i++)
        {
            objItem[i].GetComponent<Game2Item>().BindData(i);
        }
    }
    /// <summary>
    /// Only runs InitItems.
    /// </summary>
    private void SetupItems()
    {
        InitItems();
    }
    /// <summary>
    /// Copies bets into the message array and serializes it with JsonUtility. It opens the wait
    /// page and then sends the JSON as a game message with the fixed arguments "40" and 1.
    /// </summary>
    void SendBetInfo()
    {
        SoundManager.GetInstance().PlayEffect(SoundKey.BANDERADuQ_UICLICK);
        LotteryProto.CS_SUBS_SEND_BET _send = new LotteryProto.CS_SUBS_SEND_BET();
        _send.betLists = new LotteryProto.oneBet[bets.Count];

        for (int i = 0; i < bets.Count; i++)
        {

            _send.betLists[i] = bets[i];
            
        }
        string json = JsonUtility.ToJson(_send);
        UIManager.OpenPage(UIManager.S_WAITTIPSPAGE_DUOMINO, false);
        UIManager.SendToServerCommonEvent(S2C_MSG_CMD.CMD_GAME_MESSAGE,  "40", 1, json);
    }
    /// <summary>
    /// Same steps as SendBetInfo.
    /// </summary>
    private void SendBetList()
    {
        SoundManager.GetInstance().PlayEffect(SoundKey.BANDERADuQ_UICLICK);
        LotteryProto.CS_SUBS_SEND_BET _send = new LotteryProto.CS_SUBS_SEND_BET();
        _send.betLists = new LotteryProto.oneBet[bets.Count];

        for (int i = 0; i < bets.Count; i++)
        {
            _send.betLists[i] = bets[i];
        }
        string json = JsonUtility.ToJson(_send);
        UIManager.OpenPage(UIManager.S_WAITTIPSPAGE_DUOMINO, false);
        UIManager.SendToServerCommonEvent(S2C_MSG_CMD.CMD_GAME_MESSAGE, "40", 1, json);
    }

    #endregion

    #region 内部事件和处理

    void Start()
    {
        InitItems();
    }
    /// <summary>
    /// Pairs with OnDisable, so disabling and re-enabling the object keeps exactly one
    /// OnResetBetBtn listener on the mask.
    /// </summary>
    private void OnEnable()
    {
        mask.onClick.AddListener(OnResetBetBtn);
    }

    // Update is called once per frame

    void Update()
    {

    }

    private void OnDisable()
    {
        mask.onClick.RemoveListener(OnResetBetBtn);
    }
    #endregion
}
