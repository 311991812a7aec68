using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using LitJson;

/// <summary>
/// 游戏特殊玩法
/// </summary>

using UnityEngine.Events;

public class Game1 : GameIDManager
{
    int minCoin = 0;
    int maxCoin = 0;


    //当前值
    private int ItemId = 0;

    List<int> illegalItem = new List<int>();
     LotteryProto.oneRoom curRoomList = new LotteryProto.oneRoom();
    List<LotteryProto.oneBet> bets = new List<LotteryProto.oneBet>();
    [SerializeField]
    private GameObject[] objItem;
    [SerializeField]
    private Button mask;
    [SerializeField]
    private Text txtMultiple;

    [SerializeField]
    private Transform objAllMoney;

    public override void bdhc()
    {
        bets.Clear();
        for (int i = 0; i < objItem.Length; i++)
        {
            if (objItem[i].GetComponent<Game1Item>().had() > 0 ||
                 objItem[i].GetComponent<Game1Item>().hae() > 0)
            {
                int type = objItem[i].GetComponent<Game1Item>().hae();
                if (type <= 0)
                {
                    string errTips = "Line " + (i + 1) + " has the wrong type";

                    UIGame40Root.hjm().hko(errTips);
                    return;
                }

                Debug.Log("当前为第 ：" + (i + 1) + "行  钱数为" + objItem[i].GetComponent<Game1Item>().had());
                if (objItem[i].GetComponent<Game1Item>().had() >= (minCoin) &&
                    objItem[i].GetComponent<Game1Item>().had() <= maxCoin)
                {
                    bets.Add(objItem[i].GetComponent<Game1Item>().hag());
                }
                else
                {
                   
                    string errTips = "The bet Number must be >= " + minCoin + " and <= " + maxCoin + "in row" + (i + 1);
                    UIGame40Root.hjm().hko(errTips);
                    return;
                }
            }
        }
        GameObject nor = UIManager.OpenPage(UIManager.S_MESSAGEBOX, false);
        if (bets.Count != 0)
        {
            Debug.Log("没有不合法的 押注");
            if (nor != null)
            {
                UIMessageBoxPage msg = nor.GetComponent<UIMessageBoxPage>();
                if (msg != null)
                {
                    msg.Init(MessageBoxType.enMessageBoxType_OK_CACNEL, "Confirm", UIGame40Root.hjm().sendText,
                        OnConfirmBet);
                }
            }

        }
        else
        {

            string str = ",";
            for (int i = 0; i < illegalItem.Count; i++)
            {
                if (objItem[illegalItem[i]].GetComponent<Game1Item>().had() > 0)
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

    public override void bdhd()
    {
        objItem[ItemId].GetComponent<Game1Item>().hac();
    }


    private void AddMaskListener()
    {
        mask.onClick.AddListener(gkr);
    }
    private void RemoveMaskListener()
    {
        mask.onClick.RemoveListener(gkr);
    }


    private void InitItemIndexes()
    {
        for (int i = 0; i < objItem.Length; i++)
        {
            objItem[i].GetComponent<Game1Item>().gzn(i);
        }
    }

    public override void bdgy(int type)
    {
        objItem[ItemId].GetComponent<Game1Item>().gzw(type);
        int index = objItem[ItemId].GetComponent<Game1Item>().hae();

        int[] value = objItem[ItemId].GetComponent<Game1Item>().haf();
        string data = String.Empty;

        if (index == 0)
        {
            objItem[ItemId].GetComponent<Game1Item>().gzr();
            return;
        }

        for (int i = 0; i < value.Length; i++)
        {
            if (value[i] != -1)
                data += value[i];
        }

        Debug.Log("当前的押注数字为: " + data);

        objItem[ItemId].GetComponent<Game1Item>().gzp(curRoomList.disc);
        for (int i = 0; i < curRoomList.odds.Length; i++)
        {
            if (index == curRoomList.odds[i].betType)
            {
                objItem[ItemId].GetComponent<Game1Item>().gzo(curRoomList.odds[i].odds / 10000);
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
                        objItem[ItemId].GetComponent<Game1Item>().gzo(curRoomList.specailOdds[i].detail[l].odds);
                        return;
                    }
                }
                return;
            }
        }
    }

    public override void bdgz(int _value)
    {
        objItem[ItemId].GetComponent<Game1Item>().gzy(_value);
        long allMoney = 0;
        for (int i = 0; i < objItem.Length; i++)
        {
            if (objItem[i].GetComponent<Game1Item>().had() > 0)
            {
                allMoney += objItem[i].GetComponent<Game1Item>().had();
            }
        }
    }

    public override void bdha(int index)
    {
        if (ItemId != index)
        {
            objItem[ItemId].GetComponent<Game1Item>().haa();
            ItemId = index;
        }
        Debug.Log("当前点击的item为" + index);

    }
    public override void bdhb(bool type)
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
    public override void bdhe(int index)
    {

        objItem[ItemId].GetComponent<Game1Item>().gzx(index);
    }
    public override void bdhf()
    {
        UIGame40Root.hjm().hjp();
        objItem[ItemId].GetComponent<Game1Item>().haa();
    }
    public override void bdhg()
    {
        objItem[ItemId].GetComponent<Game1Item>().hah();
    }
    #region 外部调用
    public override void gks()
    {
        objItem[ItemId].GetComponent<Game1Item>().hah();
    }
    public override void gkt(LotteryProto.oneRoom _value)
    {
        curRoomList = _value;
        txtMultiple.text = "(x" + _value.multiple.ToString() + ")";
        minCoin = _value.minBet;
        maxCoin = _value.maxBet;
        for (int i = 0; i < objItem.Length; i++)
        {
            objItem[i].GetComponent<Game1Item>().gzm(_value.multiple);
        }
    }
    public override void bdhi(LotteryProto.oneRoom room)
    {
        curRoomList = room;
        txtMultiple.text = "(x" + room.multiple.ToString() + ")";
        minCoin = room.minBet;
        maxCoin = room.maxBet;
        for (int i = 0; i < objItem.Length; i++)
        {
            objItem[i].GetComponent<Game1Item>().gzm(room.multiple);
        }
    }
    private void OnConfirmBet(MessageBoxResult state){
        UIManager.RemovePageByName(UIManager.S_MESSAGEBOX);
        if (state == MessageBoxResult.OK)
        {
            Debug.Log("向服务器发送 赌注信息");
            SendBetInfo();
        }
    }
    private void OnConfirmBetResult(MessageBoxResult state)
    {
        UIManager.RemovePageByName(UIManager.S_MESSAGEBOX);
        if (state == MessageBoxResult.OK)
        {
            Debug.Log("向服务器发送 赌注信息");
            SendBetInfo();
        }
    }
    private static void CloseMessageBoxOnOk(MessageBoxResult state)
    {
        if (state == MessageBoxResult.OK)
        {
            UIManager.RemovePageByName(UIManager.S_MESSAGEBOX);
        }
    }
    public override void gkm(bool type)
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
    public override void gkn(int _value)
    {
        objItem[ItemId].GetComponent<Game1Item>().gzx(_value);
    }
    public override void gkk(int _value)
    {
        objItem[ItemId].GetComponent<Game1Item>().gzy(_value);
        long allMoney = 0;
        for (int i = 0; i < objItem.Length; i++)
        {
            if (objItem[i].GetComponent<Game1Item>().had() > 0)
            {
                allMoney += objItem[i].GetComponent<Game1Item>().had();
            }
        }
    }
    ///34设置押注數值
    public override void gkj(int _value)
    {

        objItem[ItemId].GetComponent<Game1Item>().gzw(_value);

        int index = objItem[ItemId].GetComponent<Game1Item>().hae();

        int[] value = objItem[ItemId].GetComponent<Game1Item>().haf();
        String data = String.Empty;

        if (index == 0)
        {

            objItem[ItemId].GetComponent<Game1Item>().gzr();
            return;
        }

        for (int i = 0; i < value.Length; i++)
        {
            if (value[i] != -1)
                data += value[i];
        }

        Debug.Log("当前的押注数字为: " + data);
        objItem[ItemId].GetComponent<Game1Item>().gzp(curRoomList.disc);
        for (int i = 0; i < curRoomList.odds.Length; i++)
        {
            if (index == curRoomList.odds[i].betType)
            {
                objItem[ItemId].GetComponent<Game1Item>().gzo(curRoomList.odds[i].odds / 10000);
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
                        objItem[ItemId].GetComponent<Game1Item>().gzo(curRoomList.specailOdds[i].detail[l].odds);
                        return;
                    }
                }
                return;
            }
        }
    }
    public override void gkl(int _value)
    {
        if (ItemId != _value)
        {
            objItem[ItemId].GetComponent<Game1Item>().haa();
            ItemId = _value;
        }
        Debug.Log("当前点击的item为" + _value);
    }
    public override void gko()
    {
        objItem[ItemId].GetComponent<Game1Item>().hac();
    }
    public override void gkq()
    {

        bets.Clear();
        for (int i = 0; i < objItem.Length; i++)
        {
            if (objItem[i].GetComponent<Game1Item>().had() > 0 ||
                 objItem[i].GetComponent<Game1Item>().hae() > 0)
            {

                int type = objItem[i].GetComponent<Game1Item>().hae();
                if (type <= 0)
                {
                    string errTips = "Line " + (i + 1) + " has the wrong type";
                    UIGame40Root.hjm().hko(errTips);
                    return;
                }

                Debug.Log("当前为第 ：" + (i + 1) + "行  钱数为" + objItem[i].GetComponent<Game1Item>().had());
                if (objItem[i].GetComponent<Game1Item>().had() >= minCoin &&
                    objItem[i].GetComponent<Game1Item>().had() <= maxCoin)
                {
                    bets.Add(objItem[i].GetComponent<Game1Item>().hag());
                }
                else
                {
                    string errTips = "The bet Number must be >= " + minCoin + " and <= " + maxCoin + "in row" + (i + 1);
                    UIGame40Root.hjm().hko(errTips);
                    return;
                }
            }
        }
        GameObject nor = UIManager.OpenPage(UIManager.S_MESSAGEBOX, false);
        if (bets.Count != 0)
        {
            Debug.Log("没有不合法的 押注");
            if (nor != null)
            {
                UIMessageBoxPage msg = nor.GetComponent<UIMessageBoxPage>();
                if (msg != null)
                {
                    msg.Init(MessageBoxType.enMessageBoxType_OK_CACNEL, "Confirm", UIGame40Root.hjm().sendText,
                        OnConfirmBet);
                }
            }

        }
        else
        {

            string str = ",";
            for (int i = 0; i < illegalItem.Count; i++)
            {
                if (objItem[illegalItem[i]].GetComponent<Game1Item>().had() > 0)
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



    public override void gkr()
    {
        UIGame40Root.hjm().hjp();
        objItem[ItemId].GetComponent<Game1Item>().haa();
    }

    public override void bdhh(int type, string title, string content)
    {
        base.gkx(type, title, content);
    }

    public override void gkx(int type, string title, string content)
    {
        base.gkx(type, title, content);
    }
    #endregion


    #region 内部方法
    private void InitItems()
    {
        for (int i = 0; i < objItem.Length; i++)
        {
            objItem[i].GetComponent<Game1Item>().gzn(i);
        }
    }
    private void SetupItems()
    {
        InitItems();
    }
    void SendBetInfo()
    {
        SoundManager.GetInstance().cbb(LocManager.GetInstance().buu(bi.BANDERADuQ_UICLICK));
        LotteryProto.CS_SUBS_SEND_BET _send = new LotteryProto.CS_SUBS_SEND_BET();

        for (int i = 0; i < bets.Count; i++)
        {

            _send.betLists[i] = bets[i];
            
        }
        string json = JsonUtility.ToJson(_send);
        UIManager.OpenPage(UIManager.S_WAITTIPSPAGE_DUOMINO, false);
        mn.bbb(S2C_MSG_CMD.CMD_GAME_MESSAGE,  "40", 1, json);
    }
    private void SendBetList()
    {
        SoundManager.GetInstance().cbb(LocManager.GetInstance().buu(bi.BANDERADuQ_UICLICK));
        LotteryProto.CS_SUBS_SEND_BET _send = new LotteryProto.CS_SUBS_SEND_BET();

        for (int i = 0; i < bets.Count; i++)
        {
            _send.betLists[i] = bets[i];
        }
        string json = JsonUtility.ToJson(_send);
        UIManager.OpenPage(UIManager.S_WAITTIPSPAGE_DUOMINO, false);
        mn.bbb(S2C_MSG_CMD.CMD_GAME_MESSAGE, "40", 1, json);
    }

    #endregion

    #region 内部事件和处理

    void Start()
    {
        InitItems();
    }
    private void OnEnable()
    {
        mask.onClick.AddListener(gkr);
    }

    // Update is called once per frame

    void Update()
    {

    }

    private void OnDisable()
    {
        mask.onClick.RemoveListener(gkr);
    }
    #endregion
}
