/*
 * Shows a scrollable lobby list of rooms for one game, fed by server room-list events and redrawn
 * from a small fixed pool of row items. OpenRoomPage sends the requests and subscribes;
 * OnEvent_HandleRoomType hands each reply to ShowRoomData. ShowRoomData rebuilds the full list and
 * the displayed list, and sets which room-type buttons are visible. Sort buttons and the search
 * box reorder or filter the displayed list in place. Update then either moves pool items to the
 * rows in view each frame or, once after a sort, clears and re-lays every row. Room-type buttons
 * map their index i to server room type i + 2.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;
using System.Linq;
using Protocol = Poker7Proto;

public class UIRoomSevenPage : MonoBehaviour
{
    /// <summary>
    /// One room's row data, copied out of a server room entry. Being a struct, lists hold copies,
    /// and IndexOf compares every field, the two history arrays by reference.
    /// </summary>
    public struct RoomCatchData
    {
        public int RoomID;
        public string Name;
        public long Royal;
        public long k5;
        public long str;
        public long k4;
        public int[] HisToday;
        public int[] HisYesterday;
    }

    #region  private
    /// <summary>
    /// Pool of row views that are reused as the list scrolls, so the list never holds more live
    /// rows than this array's length.
    /// </summary>
    [SerializeField]
    private UIRoomSevenPageItem[] mItemCatch;

    /// <summary>
    /// Row template; only its RectTransform height and width are read, as the row pitch and the
    /// content width.
    /// </summary>
    [SerializeField]
    private GameObject mTableItemObj;
    /// <summary>
    /// Scrolled content; its local y is the scroll offset and its height is set to row height times
    /// the displayed room count.
    /// </summary>
    [SerializeField]
    private GameObject mTableRootObj;
    [SerializeField]
    private Button[] mRoomTypeButton;
    [SerializeField]
    private Button[] mSortButton;
    [SerializeField]
    private Button mCashierButton = null;
    [SerializeField]
    private Button mRefreshButton;
    [SerializeField]
    private Button mHomeButton;

    [SerializeField]
    private InputField mSearchInput;

    /// <summary>
    /// Size of the visible window in rows, counted from the first row drawn, which sits
    /// READ_AHEAD_COUNT rows above the scroll position.
    /// </summary>
    [SerializeField]
    private int ITEM_COUNT_MAX = 13;
    [SerializeField]
    private float SCROLL_CONTENT_START_LOCAL_Y = 213.5f;
    [SerializeField]
    private int READ_AHEAD_COUNT = 2;
    /// <summary>
    /// Local x and starting y for rows; row i sits at ITEM_POSITION_LOCAL_Y minus i row heights.
    /// </summary>
    [SerializeField]
    private int ITEM_POSITION_LOCAL_X = 540;
    [SerializeField]
    private int ITEM_POSITION_LOCAL_Y = -25;
    //可以隐藏房间选择的按钮，起始索引
    private int HideTypeButton = 2;
    /// <summary>
    /// Rooms currently shown, in display order: all rooms, or the search result, after any sort.
    /// </summary>
    private List<RoomCatchData> mRoomCatchLst;
    /// <summary>
    /// Every room from the last server reply, in server order; search filters from this list.
    /// </summary>
    private List<RoomCatchData> mRoomAllLst;
    private List<string> historyStrLst;
    /// <summary>
    /// Set by sorting so that the next Update does one full RefreshCatchItem instead of the
    /// incremental UpdateCatchItem.
    /// </summary>
    private bool isSortRefreash = false;

    int CurRoomIndex = 0;
    /// <summary>
    /// Index into mSortButton of the active sort column, reapplied by UpdateSortShow() after each
    /// new room list.
    /// </summary>
    private int CurSortIndex;
    /// <summary>
    /// 1 when the active column's icon is rotated, which is passed to SortRoomListByType as isAsc;
    /// 0 otherwise.
    /// </summary>
    private int CurSortType;

    /// <summary>
    /// Game id sent with room requests; replaced by the parsed gameID in OpenRoomPage.
    /// </summary>
    private int mGameId = 6;
    /// <summary>
    /// 重置显示
    /// </summary>
    private void ResetCatchData()
    {
        //Destroy current room list
        if (mRoomAllLst != null)
        {
            // Lists are cleared, not set to null, so later calls that read them find them empty.
            mRoomAllLst.Clear();
        }
        if (mRoomCatchLst != null)
        {
            mRoomCatchLst.Clear();
        }
        if (mItemCatch != null)
        {
            for (int i = 0; i < mItemCatch.Length; i++)
            {
                mItemCatch[i].gameObject.SetActive(false);
            }
        }
    }
    /// <summary>
    /// 更新所有显示
    /// </summary>
    private void UpdateCatchItem()
    {
        if (mItemCatch == null || mRoomCatchLst == null)
        {
            return;
        }
        if (mTableRootObj == null || mTableItemObj == null)
        {
            return;
        }
        // First row to draw: the scroll offset in rows minus the read-ahead, truncated toward
        // zero. Example: y 300, row height 100, read-ahead 2 gives 1 and cur_index_max 14, so rows
        // 1 to 13.
        int cur_index = (int)(mTableRootObj.transform.localPosition.y / mTableItemObj.GetComponent<RectTransform>().sizeDelta.y - READ_AHEAD_COUNT);
        int cur_index_max = cur_index + ITEM_COUNT_MAX;
        for (int i = 0; i < mItemCatch.Length; i++)
        {
            // Hides pooled items whose data is no longer in the displayed list (-1) or whose row
            // has left the window. Matching is by full struct equality, so an item holding an
            // older copy of a room counts as absent.
            int cur_in_list_index = mRoomCatchLst.IndexOf(mItemCatch[i].GetItemData());
            if (cur_in_list_index < cur_index || cur_in_list_index >= cur_index_max || cur_in_list_index == -1)
            {
                if (mItemCatch[i].gameObject.activeSelf)
                {
                    mItemCatch[i].gameObject.SetActive(false);
                }
            }
        }

        // Negative starts, as when y is near zero, are raised to row 0; the loop also stops at the
        // end of the list.
        for (int i = cur_index >= 0 ? cur_index : 0; i < cur_index_max && i < mRoomCatchLst.Count; ++i)
        {
            RoomCatchData now_data = mRoomCatchLst[i];
            // A room already drawn by an active item is left where it is. For this reason,
            // reordering the list needs RefreshCatchItem to move existing rows.
            bool is_find = false;
            //Find already instance
            for (int j = 0; j < mItemCatch.Length; j++)
            {
                if (mItemCatch[j].gameObject.activeSelf)
                {
                    if (mItemCatch[j].GetItemData().RoomID == now_data.RoomID)
                    {
                        is_find = true;
                        break;
                    }
                }
            }
            if (!is_find)
            {
                //Find no ative item object
                UIRoomSevenPageItem t_item = null;
                for (int j = 0; j < mItemCatch.Length; j++)
                {
                    if (!mItemCatch[j].gameObject.activeSelf)
                    {
                        t_item = mItemCatch[j];
                        break;
                    }
                }
                // If every pool item is active, this row is not drawn this frame.
                if (t_item != null)
                {
                    t_item.gameObject.name = now_data.RoomID.ToString();
                    t_item.gameObject.SetActive(true);
                    // Example: row height 100 and i 3 give y -25 - 300 = -325.
                    t_item.transform.localPosition = new Vector3(ITEM_POSITION_LOCAL_X, ITEM_POSITION_LOCAL_Y - mTableItemObj.GetComponent<RectTransform>().sizeDelta.y * i);
                    t_item.UpdateUI(mGameId, now_data);
                    // Background alternates by absolute list index, so a row keeps its shade while
                    // scrolling.
                    t_item.setGround(i % 2 == 0);
                }
            }
        }
    }

    private void OnEvent_HandleRoomType(int id, object data)
    {
        var da = (SocketPackage)data;
        // The package is parsed as the 7-poker room-list message and its body is read as the
        // subscription room-list type.
        Protocol.SC_SUBS_QUERY_ROOMLIST pbData = da.Parse<ClientProto.SC_7POKER_QUERY_ROOMLIST>().body;

        if (pbData.willShowMessage != null && pbData.willShowMessage.Length > 0)
        {
            int i_willShowMessage = 0;
            string str_willShowMessage = string.Empty;
            // A numeric message is treated as a localisation key and shown translated; any other
            // text is shown as sent.
            if (int.TryParse(pbData.willShowMessage, out i_willShowMessage))
            {
                str_willShowMessage = LMMonoSingleton<LocManager>.GetInstance().GetText((LocKey)i_willShowMessage);
            }
            else
            {
                str_willShowMessage = pbData.willShowMessage;
            }
            if (str_willShowMessage != null && str_willShowMessage != string.Empty)
            {
                GameObject goMessageBox = UIManager.OpenPage(UIManager.S_MESSAGEBOX, false);
                if (goMessageBox != null)
                {
                    UIMessageBoxPage messageBoxPage = goMessageBox.GetComponent<UIMessageBoxPage>();
                    if (messageBoxPage != null)
                    {
                        messageBoxPage.Init(MessageBoxType.enMessageBoxType_OK, LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_NOTICE_TITLE), str_willShowMessage, CloseEnterRoomFailConfirm);
                    }
                }
            }
        }

        //Just show room data
        ShowRoomData(pbData);
        // Reapplies the stored sort column and direction to the new list and flags a full redraw.
        UpdateSortShow();
        // Highlights the button whose name equals the room type minus 2, so room type 4 selects
        // the button named "4".
        UpdateTypeShow((pbData.roomType-2).ToString());

        LMMonoSingleton<GlobalEventNotify>.GetInstance().NotifyEvent((int)GlobalEventNotify.enNotify.enLobbyNotify_ShowRoomType, null);
    }

    private void CloseEnterRoomFailConfirm(MessageBoxResult result)
    {
        UIManager.RemovePageByName(UIManager.S_MESSAGEBOX);
    }

    void OnEvent_RemoveOtherTypeInfo(int id, object data)
    {
        // The payload must be a string; null or empty payloads show nothing.
        string str = (string)data;
        if (string.IsNullOrEmpty(str))
            return;
        // The vertical-layout copy of this page shows no box when vertical mode is on.
        if (LoginManager.IsVerticalMode && gameObject.name.Equals("SevenPokerRoomPage_V"))
        {
            Debug.Log("********************竖版 不弹出****************");
            return;
        }
        GameObject msg = UIManager.OpenPage(UIManager.S_MESSAGEBOX, false);
        if (msg)
        {
            UIMessageBoxPage page = msg.GetComponent<UIMessageBoxPage>();
            if (page != null)
            {
                page.Init(MessageBoxType.enMessageBoxType_OK, LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_GAME6_LOBBY_BOX_TITLE), str, OnCloseOtherTypeInfoBox);
            }
        }
    }

    private static void OnCloseOtherTypeInfoBox(MessageBoxResult result)
    {
        // The box is closed only on an OK result.
        if (result == MessageBoxResult.OK)
        {
            UIManager.RemovePageByName(UIManager.S_MESSAGEBOX);
        }
    }

    /// <summary>
    /// 游戏类型包括全部游戏类型
    /// </summary>
    /// <param name="input"></param>
    void OnTyprButtonClicked(Button input, int i)
    {
        // Button index i is sent as room type i + 2. Unlike EnterRoom, this path does no bounds
        // check.
        CurRoomIndex = i;
        LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(SoundId.UI_NORMAL_BTN_CLICK);
        // Highlighting goes through the button's name, so it only takes effect when the name
        // parses as an integer index.
        UpdateTypeShow(input.name);
        LMMonoSingleton<LobbyManager>.GetInstance().EnterRoom(mGameId.ToString(), i + 2);
    }

    /// <summary>
    /// 游戏类型 牌型排序
    /// </summary>
    /// <param name="input"></param>
    void OnSortButtonClicked(Button input)
    {
        LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(SoundId.UI_NORMAL_BTN_CLICK);

        // Sorting changes the order only; no request is sent.
        UpdateSortShow(input.name);
    }

    private void OnDestroy()
    {
        // Listeners are removed before the serialized references are set to null below, because
        // RemoveEvent reads them.
        RemoveEvent();
        ResetCatchData();
        mItemCatch = null;
        mTableRootObj = null;
        mTableItemObj = null;
        mRoomTypeButton = null;
        mSortButton = null;
        mRefreshButton = null;
        mCashierButton = null;
        mRoomCatchLst = null;
        mHomeButton = null;
        mSearchInput = null;
        mRoomAllLst = null;
        historyStrLst = null;
        // Runs last, after the references are cleared; it touches only the global notifier.
        EventUnSubscribe();
    }
    #endregion

    /// <summary>
    /// 打开房间列表
    /// </summary>
    /// <param name="gameID"></param>
    /// <param name="needRequest"></param>
    public void OpenRoomPage(string gameID, bool needRequest = true)
    {
        if (needRequest)
        {
            // The room type list is requested before mGameId is updated, so this request does not
            // depend on the game id.
            RequestGetRoomTypeList();
        }
        ShowElementText();
        // int.Parse throws on a non-numeric gameID, which stops the listener setup below.
        mGameId = int.Parse(gameID);
        // Each handler is removed before it is added, so repeated opens keep a single subscription
        // to each event.
        LMMonoSingleton<GlobalEventNotify>.GetInstance().RemoveEventListener((int)GlobalEventNotify.enNotify.enLobbyNotify_RoomList, OnEvent_HandleRoomType);
        LMMonoSingleton<GlobalEventNotify>.GetInstance().AddEventListener((int)GlobalEventNotify.enNotify.enLobbyNotify_RoomList, OnEvent_HandleRoomType);
        LMMonoSingleton<GlobalEventNotify>.GetInstance().RemoveEventListener((int)GlobalEventNotify.enNotify.enLobbyNotify_RemoveOtherTypeInfo, OnEvent_RemoveOtherTypeInfo);
        LMMonoSingleton<GlobalEventNotify>.GetInstance().AddEventListener((int)GlobalEventNotify.enNotify.enLobbyNotify_RemoveOtherTypeInfo, OnEvent_RemoveOtherTypeInfo);
        if (needRequest)
        {
            // Passes -10: UpdateTypeShow clamps that to button 0, while the lobby receives -10 + 2
            // = -8 as the room type.
            EnterRoom(gameID, -10);
        }
        // The tips page opens when the store is closed, or when neither skin 6 nor skin 7 is
        // active, because && binds before ||.
        if (!LMMonoSingleton<LoginManager>.GetInstance().IsOpenStore() || !LoginManager.IsSkin6 && !LoginManager.IsSkin7())
        {
            GameObject goTips = UIManager.OpenPage(UIManager.S_BIRDS_PARTY_RULE, false);
            if (goTips != null)
            {
                UITipsPage tipsPage = goTips.GetComponent<UITipsPage>();
                if (tipsPage != null)
                {
                    tipsPage.OpenTipsPage(LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_GAME6_ENTER_LOBBY), 2f);
                }
            }
        }
    }

    public void EventUnSubscribe()
    {
        Debug.LogError("Destory:" + (LMMonoSingleton<GlobalEventNotify>.GetInstanceWithoutCreate() != null) + ":" + gameObject.name);
        // Checks for the notifier without creating one, so teardown does not build a new
        // singleton.
        if (LMMonoSingleton<GlobalEventNotify>.GetInstanceWithoutCreate() != null)
        {
            LMMonoSingleton<GlobalEventNotify>.GetInstance().RemoveEventListener((int)GlobalEventNotify.enNotify.enLobbyNotify_RoomList, OnEvent_HandleRoomType);
            LMMonoSingleton<GlobalEventNotify>.GetInstance().RemoveEventListener((int)GlobalEventNotify.enNotify.enLobbyNotify_RemoveOtherTypeInfo, OnEvent_RemoveOtherTypeInfo);
        }
    }

    private void RemoveEvent()
    {
        // Every serialized button and the input field must be assigned; a null one throws here.
        for (int i = 0; i < mRoomTypeButton.Length; i++)
        {
            mRoomTypeButton[i].onClick.RemoveAllListeners();
        }
        mCashierButton.onClick.RemoveAllListeners();
        for (int i = 0; i < mSortButton.Length; i++)
        {
            mSortButton[i].onClick.RemoveAllListeners();
        }
        mSearchInput.onValueChanged.RemoveAllListeners();
        mRefreshButton.onClick.RemoveAllListeners();
        mHomeButton.onClick.RemoveAllListeners();
    }

    /// <summary>
    /// 获取房间类型列表
    /// </summary>
    private void RequestGetRoomTypeList()
    {
        ClientProto.CS_SUBS_LOBBY_WORD_7POKER subscript = new ClientProto.CS_SUBS_LOBBY_WORD_7POKER();
        subscript.cmd = 93;
        string json = JsonUtility.ToJson(subscript);
        // The request goes out as JSON text built by JsonUtility from the message object.
        Network.SendDataToNetwork(json, false);
    }

    /// <summary>
    /// 点击刷新按钮
    /// </summary>
    private void ClickRefreshButton()
    {
        // Re-requests the currently selected room type; the reply arrives through
        // OnEvent_HandleRoomType.
        EnterRoom(mGameId.ToString(), CurRoomIndex);
    }

    /// <summary>
    /// 进入相应房间
    /// </summary>
    /// <param name="gameID"></param>
    /// <param name="type"></param>
    private void EnterRoom(string gameID, int type)
    {
        // Index Length still passes this check; UpdateTypeShow's clamp lets it match no button.
        if (type > mRoomTypeButton.Length)
        {
            return;
        }
        UpdateTypeShow(type);
        LMMonoSingleton<LobbyManager>.GetInstance().EnterRoom(gameID, type + 2);
    }
    /// <summary>
    /// 隐藏参数中物体，选中的物体置灰
    /// </summary>
    /// <param name="input"></param>
    private void UpdateTypeShow(string input)
    {
        // Selection is shown by hiding the button's own Image and enabling its child named
        // "Image"; the other buttons are the reverse. A name that is not an integer changes
        // nothing.
        int indexToHide = -1;
        if (int.TryParse(input, out indexToHide))
        {
            if (indexToHide != -1)
            {
                for (int i = 0; i < mRoomTypeButton.Length; i++)
                {
                    bool isOn = (i == indexToHide);
                    mRoomTypeButton[i].gameObject.GetComponent<Image>().enabled = !isOn;
                    mRoomTypeButton[i].gameObject.transform.Find("Image").GetComponent<Image>().enabled = isOn;
                }
            }
        }
    }
    private void UpdateTypeShow(int inputindex)
    {
        // Clamped to 0..Length inclusive, so -10 becomes 0 and Length selects no button.
        inputindex = Mathf.Clamp(inputindex, 0, mRoomTypeButton.Length);
        for (var i = 0; i < mRoomTypeButton.Length; i++)
        {
            if (i == inputindex)
            {
                // GetComponentsInChildren includes the button itself first if it has an Image, so
                // index 1 is the first image below it in hierarchy order.
                mRoomTypeButton[i].GetComponentsInChildren<Image>()[1].enabled = true;
            }
            else
            {
                mRoomTypeButton[i].GetComponentsInChildren<Image>()[0].enabled = true;
                mRoomTypeButton[i].GetComponentsInChildren<Image>()[1].enabled = true;
            }
        }
    }

    /// <summary>
    /// Used with ForEach to copy every room from the full list into the displayed list.
    /// </summary>
    private void IndexCatchData(RoomCatchData data)
    {
        mRoomCatchLst.Add(data);
    }
    #region unity
    /// <summary>
    /// Start this instance.
    /// 模式窗口文字初始化
    /// </summary>
    void Start()
    {
        // Pool items are initialised before any room data can reach them.
        if (mItemCatch != null)
        {
            for(int i = 0; i < mItemCatch.Length; i++)
            {
                mItemCatch[i].Init();
            }
        }

        RegisterButtomEvent();
        ShowElementText();
        // History labels are read from the localiser once, in whatever language is active at
        // Start.
        historyStrLst = new List<string>()
        {
            LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_GAME6_HISTORY_MROYAL),
            LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_GAME6_HISTORY_MROYALF),
            LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_GAME6_HISTORY_ROYAL),
            LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_GAME6_HISTORY_ROYALF),
            LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_GAME6_HISTORY_5K),
            LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_GAME6_HISTORY_5Kf),
            LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_GAME6_HISTORY_mSTR),
            LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_GAME6_HISTORY_mSTRF),
            LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_GAME6_HISTORY_STR),
            LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_GAME6_HISTORY_STRf),
            LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_GAME6_HISTORY_m4K),
            LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_GAME6_HISTORY_m4Kf),
            LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_GAME6_HISTORY_4K),
            LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_GAME6_HISTORY_4Kf),
            LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_GAME6_HISTORY_FUL)
        };
        // In horizontal mode all type buttons start hidden; ShowRoomData shows the allowed ones
        // when the room list arrives.
        if (!LoginManager.IsVerticalMode)
        {
            for (int i = 0; i < mRoomTypeButton.Length; i++)
            {
                mRoomTypeButton[i].gameObject.SetActive(false);
            }
        }
    }

    private void OnDisable()
    {
    }


    /// <summary>
    /// Normals the update.
    /// 每一帧都显示
    /// </summary>
    void Update()
    {
        // Each frame does either the incremental pass or the one full re-layout requested by a
        // sort, never both.
        if (!isSortRefreash)
        {
            UpdateCatchItem();
        }
        else
        {
            // The flag is cleared before the redraw, so a sort during the redraw schedules a new
            // one.
            isSortRefreash = false;
            RefreshCatchItem();
        }
    }
    private void RefreshCatchItem()
    {
        if (mTableRootObj == null || mTableItemObj == null)
        {
            return;
        }
        int cur_index = (int)(mTableRootObj.transform.localPosition.y / mTableItemObj.GetComponent<RectTransform>().sizeDelta.y - READ_AHEAD_COUNT);
        int cur_index_max = cur_index + ITEM_COUNT_MAX;

        // All pool items are hidden first so that every row in the window is reassigned and
        // repositioned from the new order.
        for (int i = 0; i < mItemCatch.Length; i++)
        {
            mItemCatch[i].gameObject.SetActive(false);
        }

        for (int i = cur_index >= 0 ? cur_index : 0; i < cur_index_max && i < mRoomCatchLst.Count; ++i)
        {
            RoomCatchData now_data = mRoomCatchLst[i];
            UIRoomSevenPageItem t_item = null;
            for (int j = 0; j < mItemCatch.Length; j++)
            {
                if (!mItemCatch[j].gameObject.activeSelf)
                {
                    t_item = mItemCatch[j];
                    break;
                }
            }
            if (t_item != null)
            {
                t_item.gameObject.name = now_data.RoomID.ToString();
                t_item.gameObject.SetActive(true);
                t_item.transform.localPosition = new Vector3(ITEM_POSITION_LOCAL_X, ITEM_POSITION_LOCAL_Y - mTableItemObj.GetComponent<RectTransform>().sizeDelta.y * i);
                t_item.UpdateUI(mGameId, now_data);
                t_item.setGround(i % 2 == 0);
            }
        }
    }
    void Awake()
    {
        // The cashier button is shown only when the store is open.
        if (LMMonoSingleton<LoginManager>.GetInstance().IsOpenStore())
        {
            mCashierButton.gameObject.SetActive(true);
        }
        else
        {
            mCashierButton.gameObject.SetActive(false);
        }
        if(LMMonoSingleton<LoginManager>.GetInstance().IsOpenStore())
        {
            mCashierButton.gameObject.SetActive(true);
        }
    }
    #endregion

    #region search
    /// <summary>
    /// 
    /// 搜索文本框
    /// 查找房间号 
    /// </summary>
    /// <param name="input"></param>
    private void SearchRoomId(String input)
    {
        // Matches rooms whose id ends with the typed text, so "12" keeps 112 and 3012. Empty input
        // keeps every room, because every string ends with "".
        var newArr = from a in mRoomAllLst where a.RoomID.ToString().EndsWith(input) select a;
        List<RoomCatchData> enable_room_items = newArr.ToList();
        // The displayed list is replaced with the filter result in server order; any earlier sort
        // is not reapplied.
        mRoomCatchLst = enable_room_items;
        mTableRootObj.GetComponent<RectTransform>().sizeDelta = new Vector2(mTableItemObj.GetComponent<RectTransform>().sizeDelta.x, mTableItemObj.GetComponent<RectTransform>().sizeDelta.y * mRoomCatchLst.Count);

        // All rows are hidden so that UpdateCatchItem redraws the filtered rows from scratch.
        for (int i = 0; i < mItemCatch.Length; i++)
        {
            mItemCatch[i].gameObject.SetActive(false);
        }
        UpdateCatchItem();
    }
    #endregion

    #region click
    /// <summary>
    /// Eventlisteners the register.
    /// 按钮
    /// </summary>
    void RegisterButtomEvent()
    {
        for (int i = 0; i < mRoomTypeButton.Length; i++)
        {
            // Each listener captures its own copy of the index; capturing i itself would give
            // every button the loop's final value.
            var index = i;
            mRoomTypeButton[index].onClick.AddListener(delegate { OnTyprButtonClicked(mRoomTypeButton[index], index); });
        }
        mCashierButton.onClick.AddListener(ClickCashierButton);
        for (int i = 0; i < mSortButton.Length; i++)
        {
            var index = i;
            mSortButton[index].onClick.AddListener(delegate { OnSortButtonClicked(mSortButton[index]); });
        }
        mSearchInput.onValueChanged.AddListener(SearchRoomId);
        mRefreshButton.onClick.AddListener(ClickRefreshButton);
        mHomeButton.onClick.AddListener(onClickHomeBtn);
    }

    void onClickHomeBtn()
    {
        Debug.Log("返回主界面");
        LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(SoundId.UI_NORMAL_BTN_CLICK);
        // Only the room-list listener is removed here; the other-type-info listener stays until
        // EventUnSubscribe.
        if (LMMonoSingleton<GlobalEventNotify>.GetInstanceWithoutCreate() != null)
        {
            LMMonoSingleton<GlobalEventNotify>.GetInstance().RemoveEventListener((int)GlobalEventNotify.enNotify.enLobbyNotify_RoomList, OnEvent_HandleRoomType);
        }
        if (UILobby.GetInstance() != null)
        {
            UILobby.GetInstance().OpenLobbyPage();
        }
        if (UILobby.GetInstance() != null)
        {
            UILobby.GetInstance().OpenLobbyPage();
        }
    }

    void ClickCashierButton()
    {
        LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(SoundId.UI_NORMAL_BTN_CLICK);
        // Builds other than the live app id, and any Windows player, use the vertical bank page;
        // the live app uses the S_BANK page.
        if(Application.identifier != LoginManager.NORMAL_APP_LIVE_ID || Application.platform == RuntimePlatform.WindowsPlayer)
        {
            GameObject goBankPage = UIManager.OpenPage(UIManager.S_BANK_VERTICAL, false);
            if(goBankPage != null)
            {
                // The component looked up depends on the bank-rule flag, and nothing opens if that
                // component is absent.
                if(LoginManager.IsBankRequireRule)
                {
                    UIBankPageForVertical bankPageForVertical = goBankPage.GetComponent<UIBankPageForVertical>();
                    if(bankPageForVertical != null)
                    {
                        bankPageForVertical.OpenBankPage(false, true, string.Empty, false);
                    }
                }
                else
                {
                    UIBankPage bankPage = goBankPage.GetComponent<UIBankPage>();
                    if(bankPage != null)
                    {
                        bankPage.OpenBankPage(false, true, string.Empty);
                    }
                }
            }
        }
        else
        {
            GameObject goBankPage = UIManager.OpenPage(UIManager.S_BANK, false);
            if(goBankPage != null)
            {
                UIBankGartaroPage bankPage = goBankPage.GetComponent<UIBankGartaroPage>();
                if(bankPage != null)
                {
                    bankPage.OpenBankPage(false, true, string.Empty);
                }
            }
        }
    }
    #endregion

    #region 排序
    /// <summary>
    /// 按当前排序状态刷新排序按钮与列表
    /// </summary>
    private void UpdateSortShow()
    {
        // Flags the full redraw even when no sort column matches.
        isSortRefreash = true;
        for (int i = 0; i < mSortButton.Length; i++)
        {
            if (mSortButton[i] != null)
            {
                Image Icon = mSortButton[i].gameObject.transform.Find("Text/IconSort").GetComponent<Image>();
                // The icon is reset to unrotated and white; only the active column is recoloured
                // and, for type 1, turned 180 degrees about z.
                Icon.rectTransform.localRotation = new Quaternion(0, 0, 0, 0);
                Icon.color = Color.white;
                if (CurSortIndex == i)
                {
                    Icon.color = Color.yellow;
                    if (CurSortType == 1)
                    {
                        Icon.rectTransform.localRotation = new Quaternion(0, 0, 1, 0);
                    }
                    // Sorting happens inside the loop, so only the button at CurSortIndex triggers
                    // a sort.
                    SortRoomListByType(mSortButton[i].name, CurSortType == 1);
                }
            }
        }
    }

    /// <summary>
    /// 排序button 逻辑
    /// 刷新列表
    /// </summary>
    /// <param name="inputName"></param>
    private void UpdateSortShow(string inputName)
    {
        for (int i = 0; i < mSortButton.Length; i++)
        {
            //isAsc = hight
            Image Icon = mSortButton[i].gameObject.transform.Find("Text/IconSort").GetComponent<Image>();
            if (mSortButton[i].name == inputName)
            {
                // Each click on the same column flips the icon's z component between 0 and 1; that
                // z value then drives both the sort direction and CurSortType.
                Icon.rectTransform.localRotation = new Quaternion(0, 0, Icon.rectTransform.localRotation.z == 1 ? 0 : 1, 0);
                Icon.color = Color.yellow;
                SortRoomListByType(inputName, Icon.rectTransform.localRotation.z == 1);

                isSortRefreash = true;
                CurSortIndex = i;
                CurSortType = Icon.rectTransform.localRotation.z == 1?1:0;
            }
            else
            {
                Icon.color = Color.white;
            }
        }
    }

    /// <summary>
    /// SortRoomName button
    /// </summary>
    /// <param name="type">表头中的按钮顺序</param>
    /// <param name="isAsc"></param>
    private void SortRoomListByType(string type, bool isAsc)
    {
        // The column is chosen by comparing the name against the buttons at positions 0 to 5, so
        // at least six sort buttons are needed. A name matching none logs an error and compares
        // equal.
        mRoomCatchLst.Sort(delegate (RoomCatchData dataOne, RoomCatchData dataTwo)
        {
            // isAsc only swaps which argument is called one and two. With isAsc true each branch
            // returns dataTwo compared to dataOne, so Royal 9 sorts before 5. With isAsc false the
            // order reverses.
            RoomCatchData one = isAsc ? dataOne : dataTwo;
            RoomCatchData two = isAsc ? dataTwo : dataOne;
            if (type == mSortButton[0].name)    //房间排序
            {
                return two.RoomID.CompareTo(one.RoomID);
            }
            else if (type == mSortButton[1].name)   //房间倍率排序
            {
                return two.Name.CompareTo(one.Name);
            }
            else if (type == mSortButton[2].name)//royal
            {
                // Equal counts fall back to room id in the same direction, giving ties a fixed
                // order.
                if (two.Royal == one.Royal)
                {
                    return two.RoomID.CompareTo(one.RoomID);
                }
                return two.Royal.CompareTo(one.Royal);
            }
            else if (type == mSortButton[3].name)// 5k
            {
                if (two.k5 == one.k5)
                {
                    return two.RoomID.CompareTo(one.RoomID);
                }
                return two.k5.CompareTo(one.k5);
            }
            else if (type == mSortButton[4].name)// str
            {
                if (two.str == one.str)
                {
                    return two.RoomID.CompareTo(one.RoomID);
                }
                return two.str.CompareTo(one.str);
            }
            else if (type == mSortButton[5].name)// 4k
            {
                if (two.k4 == one.k4)
                {
                    return two.RoomID.CompareTo(one.RoomID);
                }
                return two.k4.CompareTo(one.k4);
            }
            Debug.LogError("error sort");
            return 0;
        });
    }
    #endregion

    #region logic
    /// <summary>
    /// 接受房间类型列表消息
    /// </summary>
    /// <param name="pbData"></param>

    private void ShowRoomData(Protocol.SC_SUBS_QUERY_ROOMLIST pbData)
    {
        // A reply with no room list leaves the previous list and buttons as they were.
        if (pbData.roomList == null)
        {
            Debug.LogError("null room");
            return;
        }
        // roomType must lie between 2 and button count + 1, or indexing mRoomTypeButton throws.
        CurRoomIndex = pbData.roomType - 2;
        UpdateTypeShow(mRoomTypeButton[CurRoomIndex].name);
        // With no allowed-type list, the first HideTypeButton buttons are hidden and the rest are
        // shown.
        if (pbData.roomTypeList == null || pbData.roomTypeList.Length == 0)
        {
            for (int i = 0; i < mRoomTypeButton.Length; i++)
            {
                if (i < HideTypeButton)
                {
                    mRoomTypeButton[i].gameObject.SetActive(false);
                }
                else
                {
                    mRoomTypeButton[i].gameObject.SetActive(true);
                }
            }
        }
        else
        {
            var index = 0;
            for (int i = 0; i < mRoomTypeButton.Length; i++)
            {
                // Walks the allowed types in step with the buttons, so the list must be ascending.
                // Example: [3,5] shows buttons 1 and 3. With [5,3], button 3 shows and index then
                // waits for 3, which was already passed, so button 1 stays hidden.
                if (index < pbData.roomTypeList.Length && i + 2 == pbData.roomTypeList[index])
                {
                    mRoomTypeButton[i].gameObject.SetActive(true);
                    index++;
                }
                else
                {
                    mRoomTypeButton[i].gameObject.SetActive(false);
                }
            }
        }
        //刷新房间列表
        mRoomAllLst = new List<RoomCatchData>();
        mRoomCatchLst = new List<RoomCatchData>();
        for (int i = 0; i < pbData.roomList.Length; i++)
        {
            mRoomAllLst.Add(new RoomCatchData() {
                RoomID = pbData.roomList[i].roomId,
                Name = pbData.roomList[i].nowName,
                Royal = (long)pbData.roomList[i].royal,
                k5 = (long)pbData.roomList[i].k5,
                str = (long)pbData.roomList[i].str,
                k4 = (long)pbData.roomList[i].k4,
                HisToday = pbData.roomList[i].hisToday,
                HisYesterday = pbData.roomList[i].hisYesterday
            });
        }
        mRoomAllLst.ForEach(IndexCatchData);
        if (mTableRootObj != null || mTableItemObj != null)
        {
            // Content height is row height times the number of displayed rooms, which sets the
            // scroll range.
            mTableRootObj.GetComponent<RectTransform>().sizeDelta = new Vector2(mTableItemObj.GetComponent<RectTransform>().sizeDelta.x, mTableItemObj.GetComponent<RectTransform>().sizeDelta.y * mRoomCatchLst.Count);
        }
        UpdateCatchItem();
        // The row template's parent is stretched to fill its own parent.
        mTableItemObj.transform.parent.GetComponent<RectTransform>().anchorMin = Vector2.zero;
        mTableItemObj.transform.parent.GetComponent<RectTransform>().anchorMax = Vector2.one;
    }
    #endregion

    #region element text
    /// <summary>
    /// 分页排序按钮
    /// </summary>
    void ShowElementText()
    {
        for (int i = 0; i < mSortButton.Length; i++)
        {
            var tmpText = mSortButton[i].transform.GetChild(0).GetComponent<Text>();
            // Button i takes its label from localisation key i + 1, so button order must follow
            // key order.
            tmpText.text = LMMonoSingleton<LocManager>.GetInstance().GetText((LocKey)(1 + i));
            // Label width is the text's preferred width plus 30, so longer translations widen the
            // header.
            tmpText.GetComponent<RectTransform>().sizeDelta = new Vector2(tmpText.preferredWidth + 30, tmpText.GetComponent<RectTransform>().sizeDelta.y);
        }
    }
    #endregion

    #region tools

    /// <summary>
    /// Scroll 滚动条
    /// </summary>
    /// <returns>The scroll value.</returns>
    public float GetScrollValue()
    {
        if (mItemCatch == null || mRoomCatchLst == null)
        {
            // -1 means the list or its views are not ready, which is kept apart from a real
            // position of 0.
            return -1;
        }
        if (mTableRootObj == null || mTableItemObj == null)
        {
            return -1;
        }
        if (mTableRootObj.GetComponent<RectTransform>().sizeDelta.y == 0)
        {
            return 0;
        }
        // Scroll offset as a fraction of content height. Example: y 250 and height 1000 give 0.25.
        float cur_scroll = mTableRootObj.transform.localPosition.y / mTableRootObj.GetComponent<RectTransform>().sizeDelta.y;
        return cur_scroll;
    }

    public void SetScrollValue(float input)
    {
        if (mItemCatch == null || mRoomCatchLst == null)
        {
            return;
        }
        if (mTableRootObj == null || mTableItemObj == null)
        {
            return;
        }
        // Values outside 0 to 1 are ignored rather than clamped.
        if (input < 0.0f || input > 1.0f)
        {
            return;
        }
        // Inverse of GetScrollValue; it also sets x to 0.
        mTableRootObj.transform.localPosition = new Vector2(0, input * mTableRootObj.GetComponent<RectTransform>().sizeDelta.y);
    }
    #endregion
}
