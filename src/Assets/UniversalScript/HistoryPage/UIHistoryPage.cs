/*
 * Requests game history from the network and shows one recorded poker hand at a time.
 * OpenHistoryPage hides both panels, listens for event 11, opens a network tips page and sends the
 * query. HandleQueryHistoryEvent then keeps the JSON entries in reverse of their received order,
 * fills the list items, draws entry 0 and reveals the panels. Clicking a list item moves the
 * highlight and redraws that entry. Seat layout comes from the shared UIGame4Root.mSetOpenSet
 * table, which marks the seat views used for each table size, and chairs are rotated so the
 * recorded selfChair sits at the first visible seat.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;
using System.Collections.Generic;

public class UIHistoryPage : MonoBehaviour 
{
    #region 处理按钮点击事件
    void HandleClickItemEvent(GameObject go, PointerEventData eventData)
    {
        // The clicked item's GameObject name must be a plain integer equal to its slot, because it
        // indexes both the items and mHistoryList; a non-numeric name makes int.Parse throw.
        int index = int.Parse(go.name);
        // Every highlight is cleared first, so only the clicked item stays selected.
        for (int i = 0; i < mHistoryPageItemArray.Length; i++)
        {
            mHistoryPageItemArray[i].DeselectMe();
        }
        mHistoryPageItemArray[index].SelectMe();
        ShowHistoryDataByIndex(index);
    }
    #endregion

    #region 处理按钮点击事件
    void HandlerHistoryClickBackButtonEvent()
    {

        Debug.Log("关闭历史");
        SoundManager.GetInstance().PlayEffect(SoundId.UI_NORMAL_BTN_CLICK);
        UIManager.RemovePageByName(UIManager.S_HISTORYPAGE_DUOMINO);
    }
    #endregion

    #region API

    public void OpenHistoryPage()
    {
        Debug.Log("openhistoryIn:" + Time.realtimeSinceStartup);
        // The panels stay hidden until a reply with at least one entry arrives, so an empty
        // history leaves them hidden.
        mLeftRoot.SetActive(false);
        mRightRoot.SetActive(false);
        // Removing the handler before adding it keeps repeated opens from stacking a second
        // subscription to event 11.
        GlobalEventNotify.GetInstance().RemoveEventListener(11, HandleQueryHistoryEvent);
        GlobalEventNotify.GetInstance().AddEventListener(11, HandleQueryHistoryEvent);
        UIManager.OpenPage(UIManager.S_NETTIPSPAGE_DUOMINO, false);

        //获取历史
        string jsonHistoryInfo = JsonUtility.ToJson(new ClientProto.CS_CMD_QUERY_GAMEHISTORY()
        {
            cmd = (int)S2C_MSG_CMD.CS_CMD_QUERY_GAMEHISTORY,
            gameid = "4"
        });
        Network.SendDataToNetwork(jsonHistoryInfo, false);
    }
    #endregion

    #region Data
    List<string> mHistoryList = new List<string>();
    #endregion

    //移除事件监听
    private void OnDestroy()
    {
        // Unsubscribes only when a notifier instance already exists, then drops the Inspector
        // references.
        if (GlobalEventNotify.GetInstanceWithoutCreate() != null)
            GlobalEventNotify.GetInstanceWithoutCreate().RemoveEventListener(11, HandleQueryHistoryEvent);
        mBackButton = null;
        mPublicPokerArray = null;
        mRoomInfoIDText = null;
        mRoomInfoValueText = null;
        mGame4PlayerAray = null;
        mHistoryPageItemArray = null;
        mLeftRoot = null;
        mRightRoot = null;
        mJackpotValue = null;
    }
    //处理历史事件
    void HandleQueryHistoryEvent(int eventType, object data)
    {
        Debug.Log("HandleQueryHistoryEvent:" + Time.realtimeSinceStartup);
        // The payload must be a HistoryInfo. Entries are copied in reverse, so the last one
        // received becomes index 0 and is shown first.
        HistoryInfo historyInfo = (HistoryInfo)data;
        mHistoryList.Clear();
        if (historyInfo.DataList != null)
        {
            for (int i = historyInfo.DataList.Count - 1; i >= 0; i--)
            {
                mHistoryList.Add(historyInfo.DataList[i]);
            }
        }
        if (mHistoryList.Count > 0)
        {
            // List items past the number of entries are hidden. Entries past the number of items
            // stay in mHistoryList but get no list item.
            for (int i = 0; i < mHistoryPageItemArray.Length; i++)
            {
                if (i < mHistoryList.Count)
                {
                    mHistoryPageItemArray[i].gameObject.SetActive(true);
                    mHistoryPageItemArray[i].SetDateText(mHistoryList[i]);
                }
                else
                {
                    mHistoryPageItemArray[i].gameObject.SetActive(false);
                }
            }
            ShowHistoryDataByIndex(0);
            mLeftRoot.SetActive(true);
            mRightRoot.SetActive(true);
        }
    }

    //-----PrivateApi-----
    string GetRoomName(RoomType roomType)
    {
        // A room type not listed in the switch yields an empty name.
        string str = string.Empty;
        switch (roomType)
        {
            case RoomType.enRoomType_Smallest:
                str = LocManager.GetInstance().GetText(LocKey.KEY_ROOMLIST_TAP_SAMLLEST);
                break;
            case RoomType.enRoomType_Small:
                str = LocManager.GetInstance().GetText(LocKey.KEY_ROOMLIST_TAP_SAMLL);
                break;
            case RoomType.enRoomType_Medium:
                str = LocManager.GetInstance().GetText(LocKey.KEY_ROOMLIST_TAP_MEDIUM);
                break;
            case RoomType.enRoomType_Large:
                str = LocManager.GetInstance().GetText(LocKey.KEY_ROOMLIST_TAP_LARGE);
                break;
            case RoomType.enRoomType_VIP:
                str = LocManager.GetInstance().GetText(LocKey.KEY_ROOMLIST_TAP_VIP);
                break;
        }
        return str;        
    }
    void ShowHistoryDataByIndex(int index)
    {
        if (mHistoryList != null && mHistoryList.Count > 0)
        {
            string info = mHistoryList[index];
            TexaspokerProto.GameHistory historyInfo = JsonUtility.FromJson<TexaspokerProto.GameHistory>(info);
            if (historyInfo != null)
            {
                ShowHistoryData(historyInfo);
            }
        }
    }
    void ShowHistoryData(TexaspokerProto.GameHistory historyInfo)
    {
        mGameUniqueId.text = LocManager.GetInstance().GetText(LocKey.KEY_GAME4_HISTORY_ROOMID_PRE) + historyInfo.uniqueId;
        int roomId = historyInfo.roomId;
        int roomType = historyInfo.roomType;
        int mxPlayer = historyInfo.mxPlayer;
        // The room id is zero-padded to three digits: 7 becomes 007, 42 becomes 042, and 123 stays
        // 123.
        int num = roomId;
        string destNum = string.Empty;
        if (num < 10)
        {
            destNum = "00" + num.ToString();
        }
        else if (num >= 10 && num < 100)
        {
            destNum = "0" + num.ToString();
        }
        else
        {
            destNum = num.ToString();
        }
        mRoomInfoIDText.text = LocManager.GetInstance().GetText(LocKey.KEY_GAME4_TABLE) + GetRoomName((RoomType)roomType) + " " + destNum;
        mRoomInfoValueText.text = GetChipShowInfo(historyInfo.smallBlindCount) + "/" +   GetChipShowInfo(historyInfo.bigBlindCount);
        // The jackpot line is shown only for a positive JackPot value.
        if (historyInfo.JackPot > 0)
        {
            mJackpotValue.gameObject.SetActive(true);
            mJackpotValue.text = "Bought Jackpot : " + historyInfo.JackPot;
        }
        else
        {
            mJackpotValue.gameObject.SetActive(false);
        }

        //设置公共牌
        for (int i = 0; i < mPublicPokerArray.Length; i++)
        {
            // All public card images are hidden, then the first ones are filled in order.
            // publicCardList must not be longer than mPublicPokerArray.
            mPublicPokerArray[i].gameObject.SetActive(false);
        }
        int[] tmpPokerList = historyInfo.publicCardList;
        for (int i = 0; i < tmpPokerList.Length; i++)
        {
            mPublicPokerArray[i].gameObject.SetActive(true);
            mPublicPokerArray[i].sprite = CardSpriteManager.getSpriteByIndex(tmpPokerList[i]);
        }
        List < UIGame4Player > iGame4PlayersList = new List<UIGame4Player>();
        // Rotation offset example: with mxPlayer 6 and selfChair 2 the offset is 4, so the loops
        // below list visible-seat ordinals 4,5,0,1,2,3 and chair 2 lands on ordinal 0.
        int iFirstSeatRelative = DradevikIFirstRelative(historyInfo.selfChair, mxPlayer);

        Debug.LogError("IFrs:" + iFirstSeatRelative + ":" + historyInfo.selfChair + ":" + historyInfo.mxPlayer);
        //根据玩家数目不同设置玩家展示位置
        SetSeatingByLengthPlayers(mxPlayer);


        iGame4PlayersList.Clear();
        //转换为系统iChairId  根据后端排位 ，插入数组中
        for (int i = iFirstSeatRelative; i < mxPlayer; i++)
        {
            iGame4PlayersList.Add(DradevikUIGame4Player(i, mxPlayer));
        }
        for (int i = 0; i < iFirstSeatRelative; i++)
        {
            iGame4PlayersList.Add(DradevikUIGame4Player(i, mxPlayer));
        }
        //隐藏桌号
        for (int i = 0; i < mTableNum.Length; i++)
        {
            mTableNum[i].gameObject.SetActive(false);
        }
        //显示桌号
        for (int i = 0; i < iGame4PlayersList.Count; i++)
        {
            // Each seat view in use gets a 1-based chair number in the mTableNum slot that matches
            // its position in mGame4PlayerAray. A null view matches no slot and gets no label.
            UIGame4Player go = iGame4PlayersList[i];
            int index = -1;
            for (int k = 0; k < mGame4PlayerAray.Length; k++)
            {
                if (go == mGame4PlayerAray[k])
                {
                    index = k;
                    break;
                }
            }
            if (index >= 0)
            {
                mTableNum[index].gameObject.SetActive(true);
                mTableNum[index].text = (i + 1).ToString();
            }
        }
        //设置真实开牌玩家
        int selfIndex = historyInfo.selfChair;
        var memList = historyInfo.memList;
        if (memList != null)
        {
            for (int i = 0; i < memList.Length; i++)
            {
                Debug.LogError("memList:" + i + ":" + memList[i].iChairId + ":" + iGame4PlayersList.Count);
                Debug.LogError("memList:" + iGame4PlayersList[memList[i].iChairId] + ":" + memList.Length);
                // Each member's iChairId indexes the rotated list, so it must be below mxPlayer.
                // The second argument flags the member whose chair equals Button.
                iGame4PlayersList[memList[i].iChairId].ShowHandCards(memList[i], (memList[i].iChairId == historyInfo.Button));
            }
        }        
    }
    //根据每桌人数 展示桌面布局
    void SetSeatingByLengthPlayers(int maxPlayer)
    {
        for (int i = 0; i < mGame4PlayerAray.Length; i++)
        {
            // A zero for this table size hides the seat view; any other value shows it.
            if (UIGame4Root.mSetOpenSet[maxPlayer, i] == 0)
            {
                mGame4PlayerAray[i].gameObject.SetActive(false);
            }
            else {
                mGame4PlayerAray[i].gameObject.SetActive(true);
            }
        }
    }
    //算出iFirstSeat相对位置  0 表示不移动
    int DradevikIFirstRelative(int iFirstSeat,int MaxPlayer)
    {

        // Chair 0 needs no shift. Otherwise the offset is MaxPlayer minus the chair, so 9 and 3
        // give 6.
        return iFirstSeat==0? 0: MaxPlayer- iFirstSeat;
    }
    //计算桌面位置
    public UIGame4Player DradevikUIGame4Player(int iChairId, int MaxPlayer)
    {
        int tmp = 0;

        // Counts only the seat views marked 1 for this table size and returns the one whose count
        // equals iChairId. For example, flags 1,0,1,1 with chair 2 return view 3. A chair past the
        // last marked view is logged and yields null.
        for (int i = 0; i < mGame4PlayerAray.Length; i++)
        {
            if (UIGame4Root.mSetOpenSet[MaxPlayer, i] == 1)
            {
                if (iChairId == tmp)
                {
                    return mGame4PlayerAray[i];
                }
                tmp++;
            }
        }
        Debug.LogError("收到比实际大的iChairId:" + iChairId + " MaxPlayer:" + MaxPlayer);
        return null;
    }
    string GetChipShowInfo(int num)
    {
        string str = string.Empty;
        // Values under 1000 print as they are. Larger values are scaled, rounded to one decimal
        // and given a k, m or b suffix, so 1500 gives 1.5k and 2500000 gives 2.5m.
        if (num < 1000)
        {
            str = num.ToString();
        }
        else if (num >= 1000 && num < 1000000)
        {
            str = Math.Round((num / 1000.0f), 1).ToString() + "k";
        }
        else if (num >= 1000000 && num < 1000000000)
        {
            str = Math.Round((num / 1000000.0f), 1).ToString() + "m";
        }
        else if (num >= 1000000000)
        {
            str = Math.Round((num / 1000000000.0f), 1).ToString() + "b";
        }
        return str;
    }

    #region 生命周期
    void OnDisable()
    {
        // Detaches exactly what OnEnable attached, keeping the button and item handlers balanced
        // across enable cycles.
        mBackButton.onClick.RemoveListener(HandlerHistoryClickBackButtonEvent);
        for (int i = 0; i < mHistoryPageItemArray.Length; i++)
        {
            EventTriggerListener.Get(mHistoryPageItemArray[i].gameObject).onClick -= HandleClickItemEvent;            
        }
    }

    void OnEnable()
    {
        mBackButton.onClick.AddListener(HandlerHistoryClickBackButtonEvent);
        for (int i = 0; i < mHistoryPageItemArray.Length; i++)
        {
            EventTriggerListener.Get(mHistoryPageItemArray[i].gameObject).onClick += HandleClickItemEvent;
        }

    }

    private void Start()
    {
        Debug.Log("historyInStart:" + Time.realtimeSinceStartup);
    }
    #endregion

    #region 属性
    /// <summary>
    /// 关闭按钮
    /// </summary>
    [SerializeField]
    Button mBackButton;
    /// <summary>
    /// 公共牌区域
    /// </summary>
    [SerializeField]
    Image[] mPublicPokerArray;

    /// <summary>
    /// 房间信息ID
    /// </summary>
    [SerializeField]
    private Text mRoomInfoIDText;
    /// <summary>
    /// 房间信息数值
    /// </summary>
    [SerializeField]
    private Text mRoomInfoValueText;
    /// <summary>
    /// 游戏唯一识别码
    /// </summary>
    [SerializeField]
    Text mGameUniqueId;
    /// <summary>
    /// 桌子玩家数组
    /// </summary>
    [SerializeField]
    UIGame4Player[] mGame4PlayerAray;
    /// <summary>
    /// 历史下标数组
    /// </summary>
    [SerializeField]
    UIHistoryPageItem[] mHistoryPageItemArray;

    /// <summary>
    /// The left and right panel roots, hidden while a history query is pending.
    /// </summary>
    [SerializeField]
    GameObject mLeftRoot;
    [SerializeField]
    GameObject mRightRoot;

    [SerializeField]
    Text mJackpotValue;
    /// <summary>
    /// Seat number labels, indexed in parallel with mGame4PlayerAray.
    /// </summary>
    [SerializeField]
    Text[] mTableNum;

    
    #endregion
}
