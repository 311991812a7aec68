/*
 * Drives a roulette lobby page that lists table groups and their rooms, keeping a horizontal and a
 * vertical copy of every widget in step by writing to both. InitByID stores the game id,
 * subscribes to the room-list and leave-lobby notifications and asks LobbyManager for the room
 * list. Update repeats that request every 5 seconds until a reply arrives, then 20 seconds after
 * each reply. SC_ROULETTE_QUERY_ROOMLIST sorts the returned rooms into one list per table type and
 * fills the three summary items. Clicking a summary item runs ReFreshPanelUI, which opens the
 * button panel for that type and sets dataLst, which the four table buttons then index into to
 * enter a room. The home button sends a leave request whose reply either returns to the lobby or
 * explains why leaving failed.
 */
using Game7;

using UnityEngine;
using UnityEngine.UI;

public class UIRoomCasinoRoulettePage : MonoBehaviour
{
    /// <summary>
    /// Widgets for the horizontal layout. Each has a twin under the vertical header below, and the
    /// code updates both twins together.
    /// </summary>
    [Header("horizontal")]
    [SerializeField] private Button mHomeBtn;
    [SerializeField] private Button mCashierBtn;
    [SerializeField] private Button mTransformBtn;
    /// <summary>
    /// Panel holding the table buttons. It stays hidden until a summary item is clicked and
    /// ReFreshPanelUI shows it.
    /// </summary>
    [SerializeField] private GameObject mButtonRoot;
    /// <summary>
    /// Summary items, one per table type, showing the group's overall blind range, total players
    /// and the history of the group's first room.
    /// </summary>
    [SerializeField] private UIRoomCasinoRoulettePageItem mTable24Item;
    [SerializeField] private UIRoomCasinoRoulettePageItem mTable36Item;
    [SerializeField] private UIRoomCasinoRoulettePageItem mTable50Item;
    /// <summary>
    /// Background button that closes the room panel. Its listener is added in ReFreshPanelUI and
    /// removed in ClickBtkImgBlank.
    /// </summary>
    [SerializeField] private Button mBkgBtn;
    [SerializeField] private Button mTable1Btn;
    [SerializeField] private Button mTable2Btn;
    [SerializeField] private Button mTable3Btn;
    [SerializeField] private Button mTable4Btn;
    [SerializeField] private Text mTitleText;
    [SerializeField] private Text mPlayerNumText;
    /// <summary>
    /// One text per table button, holding that room's blind range. Index i matches dataLst[i] and
    /// the button that calls ClickEnterRoom(i).
    /// </summary>
    [SerializeField] private Text[] mTableIDRText;
    [Header("vertical")]
    [SerializeField] private Button mHomeBtnV;
    [SerializeField] private Button mCashierBtnV;
    [SerializeField] private Button mTransformBtnV;
    [SerializeField] private GameObject mButtonRootV;
    [SerializeField] private UIRoomCasinoRoulettePageItem mTable24ItemV;
    [SerializeField] private UIRoomCasinoRoulettePageItem mTable36ItemV;
    [SerializeField] private UIRoomCasinoRoulettePageItem mTable50ItemV;
    [SerializeField] private Button mBkgBtnV;
    [SerializeField] private Button mTable1BtnV;
    [SerializeField] private Button mTable2BtnV;
    [SerializeField] private Button mTable3BtnV;
    [SerializeField] private Button mTable4BtnV;
    [SerializeField] private Text mTitleTextV;
    [SerializeField] private Text mPlayerNumTextV;
    [SerializeField] private Text[] mTableIDRTextV;

    /// <summary>
    /// Game id passed to InitByID, reused by the polling request in Update and by ClickEnterRoom.
    /// </summary>
    private string GameID = string.Empty;
    
    /// <summary>
    /// Rooms from the latest non-empty room list, grouped by table type. It is rebuilt by each such
    /// reply and set to null in OnDisable, so ClickTableItem and ReFreshPanelUI need a reply to
    /// have arrived since the page was last enabled.
    /// </summary>
    private System.Collections.Generic.Dictionary<Game7.enTableType, System.Collections.Generic.List<UIRoomCasinoRoulettePageItem.Data>> RoomItemDataDic;

    /// <summary>
    /// Rooms of the group whose panel is open, set by ReFreshPanelUI. ClickEnterRoom indexes it by
    /// button position.
    /// </summary>
    private System.Collections.Generic.List<UIRoomCasinoRoulettePageItem.Data> dataLst;

    /// <summary>
    /// Blind range and player total per table type, used for the summary items. A value of -1 means
    /// no blind seen yet: the first room checked while it is -1 sets it, and later rooms only lower
    /// the minimum or raise the maximum.
    /// </summary>
    private long CurTable24MinBlind = -1;
    private long CurTable24MaxBlind = -1;
    private int CurTable24AllPlayerCount = 0;

    private long CurTable36MinBlind = -1;
    private long CurTable36MaxBlind = -1;
    private int CurTable36AllPlayerCount = 0;

    private long CurTable50MinBlind = -1;
    private long CurTable50MaxBlind = -1;
    private int CurTable50AllPlayerCount = 0;


    /// <summary>
    /// Cashier buttons show only when LoginManager reports the store open. This is read once, when
    /// the page first starts.
    /// </summary>
    private void Start()
    {
        mCashierBtn.gameObject.SetActive(LoginManager.GetInstance().IsOpenStore());
        mCashierBtnV.gameObject.SetActive(LoginManager.GetInstance().IsOpenStore());
    }

    /// <summary>
    /// Undoes what OnEnable and InitByID set up. OnEnable adds new lambda listeners each time, so
    /// without RemoveAllListeners here every re-enable would stack another listener and one click
    /// would run its action several times.
    /// </summary>
    private void OnDisable()
    {
        if (_tableScrollCor != null)
        {
            StopCoroutine(_tableScrollCor);
            _tableScrollCor = null;
        }

        mTable24Item.onClick = null;
        mTable24ItemV.onClick = null;
        mTable36Item.onClick = null;
        mTable36ItemV.onClick = null;
        mTable50Item.onClick = null;
        mTable50ItemV.onClick = null;

        // Listeners are removed only when the hub instance exists. Once removed, room-list and
        // leave replies that arrive while the page is hidden no longer reach these handlers.
        if (GlobalEventNotify.GetInstanceWithoutCreate() != null)
        {
            GlobalEventNotify.GetInstanceWithoutCreate().RemoveEventListener((int)GlobalEventNotify.enNotify.enLobbyNotify_RoomList, SC_ROULETTE_QUERY_ROOMLIST);
            GlobalEventNotify.GetInstanceWithoutCreate().RemoveEventListener((int)GlobalEventNotify.enNotify.enLobbyNotify_LeaveNumberGameLobby, SC_SUBS_LEAVE_NUMBERGAME_LOBBY);
        }

        mHomeBtn.onClick.RemoveAllListeners();
        mHomeBtnV.onClick.RemoveAllListeners();

        mCashierBtn.onClick.RemoveAllListeners();
        mCashierBtnV.onClick.RemoveAllListeners();

        mTransformBtn.onClick.RemoveAllListeners();
        mTransformBtnV.onClick.RemoveAllListeners();

        mTable1Btn.onClick.RemoveAllListeners();
        mTable1BtnV.onClick.RemoveAllListeners();
        mTable2Btn.onClick.RemoveAllListeners();
        mTable2BtnV.onClick.RemoveAllListeners();
        mTable3Btn.onClick.RemoveAllListeners();
        mTable3BtnV.onClick.RemoveAllListeners();
        mTable4Btn.onClick.RemoveAllListeners();
        mTable4BtnV.onClick.RemoveAllListeners();

        // Dropping the grouped rooms means the summary data must come from a fresh reply once the
        // page is enabled again.
        if (RoomItemDataDic != null)
        {
            RoomItemDataDic.Clear();
            RoomItemDataDic = null;
        }
    }

    /// <summary>
    /// Repeats the listener removal from OnDisable, so the hub keeps no handler of this page once
    /// it is destroyed. It then drops the references to widgets and data.
    /// </summary>
    private void OnDestroy()
    {
        if (GlobalEventNotify.GetInstanceWithoutCreate() != null)
        {
            GlobalEventNotify.GetInstanceWithoutCreate().RemoveEventListener((int)GlobalEventNotify.enNotify.enLobbyNotify_RoomList, SC_ROULETTE_QUERY_ROOMLIST);
            GlobalEventNotify.GetInstanceWithoutCreate().RemoveEventListener((int)GlobalEventNotify.enNotify.enLobbyNotify_LeaveNumberGameLobby, SC_SUBS_LEAVE_NUMBERGAME_LOBBY);
        }

        mHomeBtn = null;
        mHomeBtnV = null;
        mCashierBtn = null;
        mCashierBtnV = null;
        mTransformBtn = null;
        mTransformBtnV = null;
        mButtonRoot = null;
        mButtonRootV = null;
        mTable24Item = null;
        mTable24ItemV = null;
        mTable36Item = null;
        mTable36ItemV = null;
        mTable50Item = null;
        mTable50ItemV = null;
        mBkgBtn = null;
        mBkgBtnV = null;
        mTable1Btn = null;
        mTable1BtnV = null;
        mTable2Btn = null;
        mTable2BtnV = null;
        mTable3Btn = null;
        mTable3BtnV = null;
        mTable4Btn = null;
        mTable4BtnV = null;
        mTitleText = null;
        mTitleTextV = null;
        mPlayerNumText = null;
        mPlayerNumTextV = null;
        mTableIDRText = null;
        mTableIDRTextV = null;
        RoomItemDataDic = null;
        dataLst = null;
    }

    /// <summary>
    /// Each enable starts with the summary items hidden. SC_ROULETTE_QUERY_ROOMLIST shows those
    /// whose table type has rooms.
    /// </summary>
    private void OnEnable()
    {
        mTable24Item.gameObject.SetActive(false);
        mTable24ItemV.gameObject.SetActive(false);
        mTable36Item.gameObject.SetActive(false);
        mTable36ItemV.gameObject.SetActive(false);
        mTable50Item.gameObject.SetActive(false);
        mTable50ItemV.gameObject.SetActive(false);

        // The item onClick is assigned rather than added, so repeated enables keep exactly one
        // handler. ClickTableItem receives a table type and opens that group's panel.
        mTable24Item.onClick = ClickTableItem;
        mTable24ItemV.onClick = ClickTableItem;
        mTable36Item.onClick = ClickTableItem;
        mTable36ItemV.onClick = ClickTableItem;
        mTable50Item.onClick = ClickTableItem;
        mTable50ItemV.onClick = ClickTableItem;


        #region OnClick
        mHomeBtn.onClick.AddListener(() =>
        {
            ClickHome();
        });

        mHomeBtnV.onClick.AddListener(() =>
        {
            ClickHome();
        });

        // Table buttons 1 to 4 map to indices 0 to 3 of dataLst. The same index picks the room
        // whose blind range ReFreshPanelUI wrote into mTableIDRText.
        mTable1Btn.onClick.AddListener(() =>
        {
            ClickEnterRoom(0);
        });

        mTable1BtnV.onClick.AddListener(() =>
        {
            ClickEnterRoom(0);
        });

        mTable2Btn.onClick.AddListener(() =>
        {
            ClickEnterRoom(1);
        });

        mTable2BtnV.onClick.AddListener(() =>
        {
            ClickEnterRoom(1);
        });

        mTable3Btn.onClick.AddListener(() =>
        {
            ClickEnterRoom(2);
        });

        mTable3BtnV.onClick.AddListener(() =>
        {
            ClickEnterRoom(2);
        });

        mTable4Btn.onClick.AddListener(() =>
        {
            ClickEnterRoom(3);
        });

        mTable4BtnV.onClick.AddListener(() =>
        {
            ClickEnterRoom(3);
        });

        mCashierBtn.onClick.AddListener(() =>
        {
            ClickCashier();
        });

        mCashierBtnV.onClick.AddListener(() =>
        {
            ClickCashier();
        });

        mTransformBtn.onClick.AddListener(() =>
        {
            ClickTransfrom();
        });

        mTransformBtnV.onClick.AddListener(() =>
        {
            ClickTransfrom();
        });
        #endregion
    }

    /// <summary>
    /// Polling clock for the room list: -1 until InitByID runs, which turns polling on. A request
    /// that gets no reply is repeated every _waitServerTime seconds, and each reply pushes the next
    /// request _requireClipTime seconds out.
    /// </summary>
    private float _nextRequireTime = -1;
    private float _requireClipTime = 20;
    private float _waitServerTime = 5;


    private Coroutine _tableScrollCor;
    /// <summary>
    /// Takes the game id to list rooms for. Listeners are removed before being added, so calling
    /// this again does not register a handler twice.
    /// </summary>
    public void InitByID(string gameID)
    {
        // The room button panel stays hidden until a summary item is clicked.
        mButtonRoot.SetActive(false);
        mButtonRootV.SetActive(false);
        GameID = gameID;

        GlobalEventNotify.GetInstance().RemoveEventListener((int)GlobalEventNotify.enNotify.enLobbyNotify_RoomList, SC_ROULETTE_QUERY_ROOMLIST);
        GlobalEventNotify.GetInstance().AddEventListener((int)GlobalEventNotify.enNotify.enLobbyNotify_RoomList, SC_ROULETTE_QUERY_ROOMLIST);
        GlobalEventNotify.GetInstance().RemoveEventListener((int)GlobalEventNotify.enNotify.enLobbyNotify_LeaveNumberGameLobby, SC_SUBS_LEAVE_NUMBERGAME_LOBBY);
        GlobalEventNotify.GetInstance().AddEventListener((int)GlobalEventNotify.enNotify.enLobbyNotify_LeaveNumberGameLobby, SC_SUBS_LEAVE_NUMBERGAME_LOBBY);

        // Asks for the room list; the reply comes back through the enLobbyNotify_RoomList listener
        // registered above. The first retry falls due _waitServerTime seconds later if no reply
        // has moved the clock.
        LobbyManager.GetInstance().EnterRoom(gameID, -10);
        _nextRequireTime = Time.time + _waitServerTime;


        // A table-open message from LobbyManager is shown in the tips page.
        // SC_ROULETTE_QUERY_ROOMLIST removes that page by name when the room list arrives.
        if (!string.IsNullOrEmpty(LobbyManager.GetInstance().GetTableOpenMessage()))
        {
            var mbj = UIManager.OpenPage(UIManager.S_BIRDS_PARTY_RULE, false);
            if (mbj != null)
            {
                var tipsPage = mbj.GetComponent<UITipsPage>();
                if (tipsPage != null)
                {
                    tipsPage.OpenTipsPage(LobbyManager.GetInstance().GetTableOpenMessage(), 2);
                }
            }
        }
    }

    /// <summary>
    /// Example: InitByID at time 10 sets the deadline to 15. With no reply, a second request goes
    /// out at about 15 and the deadline moves to 20, and a reply at 17 moves it to 37. The -1 check
    /// keeps polling off before InitByID has run.
    /// </summary>
    private void Update()
    {
        if(_nextRequireTime < Time.time && _nextRequireTime != -1)
        {
            LobbyManager.GetInstance().EnterRoom(GameID, -10);
            _nextRequireTime = Time.time + _waitServerTime;
        }
    }

    /// <summary>
    /// Opens the room panel for the clicked table type; a type with no group key is ignored.
    /// RoomItemDataDic holds all three keys once a non-empty reply has been processed.
    /// </summary>
    private void ClickTableItem(Game7.enTableType enType)
    {
        SoundManager.GetInstance().PlayEffect(SoundId.UI_NORMAL_BTN_CLICK);
        if (RoomItemDataDic.ContainsKey(enType))
        {
            var lst = RoomItemDataDic[enType];
            ReFreshPanelUI(lst, enType);
        }
    }

    /// <summary>
    /// nIndex comes from the table buttons. Indices at or past dataLst.Count do nothing, so a
    /// button with no room behind it has no effect. The chosen room id is sent as a string together
    /// with the stored GameID.
    /// </summary>
    private void ClickEnterRoom(int nIndex)
    {
        if (nIndex < dataLst.Count)
        {
            print("enter room : " + this.name);
            SoundManager.GetInstance().PlayEffect(SoundId.UI_NORMAL_BTN_CLICK);
            LobbyManager.GetInstance().EnterGame(GameID, dataLst[nIndex].roomId.ToString(), -1);
        }
    }

   

    /// <summary>
    /// Shows the button panel for one table type: the title and player total for that type, then
    /// each room's blind range in the matching table text. The rooms shown are read from
    /// RoomItemDataDic by type, and dataLst is pointed at that list so the table buttons enter
    /// those rooms.
    /// </summary>
    private void ReFreshPanelUI(System.Collections.Generic.List<UIRoomCasinoRoulettePageItem.Data> lst, Game7.enTableType type)
    {
        if (!RoomItemDataDic.ContainsKey(type))
        {
            return;
        }
        mButtonRoot.SetActive(true);
        mButtonRootV.SetActive(true);
        // Clicking the background closes the panel. ClickBtkImgBlank removes this listener again,
        // so each open adds one listener and each close takes one away.
        AddBkImgBlankEvent();
        switch (type)
        {
            case Game7.enTableType.T24:
                {
                    mTitleText.text = LocManager.GetInstance().GetText(LocKey.KEY_GAME7_LOBBY_TABLE_TITLE_24);
                    mTitleTextV.text = LocManager.GetInstance().GetText(LocKey.KEY_GAME7_LOBBY_TABLE_TITLE_24);
                    mPlayerNumText.text = CurTable24AllPlayerCount + "";
                    mPlayerNumTextV.text = CurTable24AllPlayerCount + "";
                }
                break;
            case Game7.enTableType.T36:
                {
                    mTitleText.text = LocManager.GetInstance().GetText(LocKey.KEY_GAME7_LOBBY_TABLE_TITLE_36);
                    mTitleTextV.text = LocManager.GetInstance().GetText(LocKey.KEY_GAME7_LOBBY_TABLE_TITLE_36);
                    mPlayerNumText.text = CurTable36AllPlayerCount + "";
                    mPlayerNumTextV.text = CurTable36AllPlayerCount + "";
                }
                break;
            case Game7.enTableType.T50:
                {
                    mTitleText.text = LocManager.GetInstance().GetText(LocKey.KEY_GAME7_LOBBY_TABLE_TITLE_50);
                    mTitleTextV.text = LocManager.GetInstance().GetText(LocKey.KEY_GAME7_LOBBY_TABLE_TITLE_50);
                    mPlayerNumText.text = CurTable50AllPlayerCount + "";
                    mPlayerNumTextV.text = CurTable50AllPlayerCount + "";
                }
                break;
            default:
                {
                    mTitleText.text = string.Empty;
                    mTitleTextV.text = string.Empty;
                    mPlayerNumText.text = string.Empty;
                    mPlayerNumTextV.text = string.Empty;
                }
                break;
        }

        dataLst = RoomItemDataDic[type];
        // Each layout is bounded by its own text array length, so a room past the end of an array
        // is not shown in that layout. Both layouts pass the same 31 to AutoFixTextSize.
        for (int i = 0; i < dataLst.Count; i++)
        {
            if(i < mTableIDRText.Length)
            {
                mTableIDRText[i].text = dataLst[i].IDR;
                Game7.UIGame7Config.AutoFixTextSize(mTableIDRText[i], 31);
            }
            if (i < mTableIDRTextV.Length)
            {
                mTableIDRTextV[i].text = dataLst[i].IDR;
                Game7.UIGame7Config.AutoFixTextSize(mTableIDRTextV[i], 31);
            }

        }

        //! 当文本框发生变化的时候都要调用适合自己宽度--------------------------------
        mPlayerNumText.rectTransform.sizeDelta = new Vector2(mPlayerNumText.preferredWidth, mPlayerNumText.rectTransform.sizeDelta.y);
        mPlayerNumTextV.rectTransform.sizeDelta = new Vector2(mPlayerNumTextV.preferredWidth, mPlayerNumTextV.rectTransform.sizeDelta.y);
    }



    #region OnClick

    /// <summary>
    /// Sends the leave request as JSON with cmd 91. No navigation happens here;
    /// SC_SUBS_LEAVE_NUMBERGAME_LOBBY acts on the server's answer.
    /// </summary>
    private void ClickHome()
    {
        ClientProto.CS_SUBS_LEAVE_NUMBERGAME_LOBBY req = new ClientProto.CS_SUBS_LEAVE_NUMBERGAME_LOBBY() { cmd = 91 };
        string json = JsonUtility.ToJson(req);
        Network.SendDataToNetwork(json, false);
    }

    /// <summary>
    /// Opens the bank record page and initialises it with the NumberGame water type. Nothing
    /// happens if the page or its component is missing.
    /// </summary>
    private void ClickTransfrom()
    {
        SoundManager.GetInstance().PlayEffect(SoundId.UI_NORMAL_BTN_CLICK);

        UnityEngine.Debug.Log("银行存取记录");

        var bankRecord = UIManager.OpenPage(UIManager.S_BANKRECVORD, false);
        if (bankRecord != null)
        {
            var comp = bankRecord.GetComponent<UIBankRecordPage>();
            if (comp != null)
            {
                comp.OpenBankRecordPage(UIBankRecordPageWlClick.eWaterType.NumberGame);
            }
        }
    }

    /// <summary>
    /// Picks the bank page by build. An app id other than NORMAL_APP_LIVE_ID, or a Windows player,
    /// opens S_NEWTAKECOINPATH; otherwise S_BANK with UIBankGartaroPage opens. On the first path
    /// the page may carry UIBankPage or, failing that, UIBankPageForVertical, whose call takes an
    /// extra trailing true.
    /// </summary>
    private void ClickCashier()
    {
        SoundManager.GetInstance().PlayEffect(SoundId.UI_NORMAL_BTN_CLICK);
        if (Application.identifier != LoginManager.NORMAL_APP_LIVE_ID || Application.platform == RuntimePlatform.WindowsPlayer)
        {
            var bank = UIManager.OpenPage(UIManager.S_NEWTAKECOINPATH, false);
            if (bank != null)
            {
                var bankComp = bank.GetComponent<UIBankPage>();
                if (bankComp != null)
                {
                    bankComp.OpenBankPage(false, true, string.Empty);
                }
                else
                {
                    var bankVer = bank.GetComponent<UIBankPageForVertical>();
                    if (bankVer != null)
                    {
                        bankVer.OpenBankPage(false, true, string.Empty, true);
                    }
                }
            }
        }
        else
        {
            var bank = UIManager.OpenPage(UIManager.S_BANK, false);
            if (bank != null)
            {
                var bankComp = bank.GetComponent<UIBankGartaroPage>();
                if (bankComp != null)
                {
                    bankComp.OpenBankPage(false, true, string.Empty);
                }
            }
        }
    }

    /// <summary>
    /// Closes the room panel in both layouts and unhooks the background, so clicks on it do nothing
    /// until the panel opens again.
    /// </summary>
    private void ClickBtkImgBlank()
    {
        SoundManager.GetInstance().PlayEffect(SoundId.UI_NORMAL_BTN_CLICK);
        mButtonRoot.SetActive(false);
        mButtonRootV.SetActive(false);
        ClearBkImgBlankEvent();
    }

    private void AddBkImgBlankEvent()
    {
        mBkgBtn.onClick.AddListener(ClickBtkImgBlank);
        mBkgBtnV.onClick.AddListener(ClickBtkImgBlank);
    }

    private void ClearBkImgBlankEvent()
    {
        mBkgBtn.onClick.RemoveListener(ClickBtkImgBlank);
        mBkgBtnV.onClick.RemoveListener(ClickBtkImgBlank);
    }

    #endregion

    #region NetEvent
    /// <summary>
    /// Handles a room list reply. It first moves polling _requireClipTime seconds out, then shows
    /// any server message and hides the summary items. When rooms are present, it rebuilds the
    /// grouped data and re-shows each item whose group has rooms.
    /// </summary>
    private void SC_ROULETTE_QUERY_ROOMLIST(int nCmd, object objMsg)
    {
        _nextRequireTime = Time.time + _requireClipTime;
        SocketPackage objTemp = (SocketPackage)objMsg;
        RouletteProto.SC_SUBS_QUERY_ROOMLIST objChange = objTemp.Parse<ClientProto.SC_ROULETTE_QUERY_ROOMLIST>().body;
        // willShowMessage is either a number, looked up as a LocKey, or literal text shown as is.
        // Example: "123" is parsed to 123 and shown as the localized text of that key, while
        // "Closed" is shown unchanged. An empty result opens no box.
        if (objChange.willShowMessage != null && objChange.willShowMessage.Length > 0)
        {
            int  intMessage = 0;
            string strContent = string.Empty;
            if (int.TryParse(objChange.willShowMessage , out intMessage)){
                strContent = LocManager.GetInstance().GetText((LocKey)intMessage);
            }else{
                strContent = objChange.willShowMessage;
            }
            if (strContent != null && strContent != string.Empty)
            {
                var mbj = UIManager.OpenPage(UIManager.S_MESSAGEBOX, false);
                if (mbj != null)
                {
                    UIMessageBoxPage mbj_mbp = mbj.GetComponent<UIMessageBoxPage>();
                    if (mbj_mbp != null)
                    {
                        mbj_mbp.Init(MessageBoxType.enMessageBoxType_OK, LocManager.GetInstance().GetText(LocKey.KEY_NOTICE_TITLE), strContent, (x) =>
                        {
                            UIManager.RemovePageByName(UIManager.S_MESSAGEBOX);
                        });
                    }
                }
            }
        }


        // Removes the tips page that InitByID may have opened for the table-open message. It then
        // hides every summary item, so groups missing from this reply disappear.
        UIManager.RemovePageByName(UIManager.S_BIRDS_PARTY_RULE);
        mTable24Item.gameObject.SetActive(false);
        mTable24ItemV.gameObject.SetActive(false);
        mTable36Item.gameObject.SetActive(false);
        mTable36ItemV.gameObject.SetActive(false);
        mTable50Item.gameObject.SetActive(false);
        mTable50ItemV.gameObject.SetActive(false);

        // Empty or missing room list: the generic closed notice is shown only when the server sent
        // no message of its own, so one reply does not open two boxes. This return leaves
        // RoomItemDataDic as it was.
        if (objChange.roomList == null || objChange.roomList.Length == 0)
        {         
            if (string.IsNullOrEmpty(objChange.willShowMessage))
            {
                var mbj = UIManager.OpenPage(UIManager.S_MESSAGEBOX, false);
                if (mbj != null)
                {
                    UIMessageBoxPage mbj_mbp = mbj.GetComponent<UIMessageBoxPage>();
                    if (mbj_mbp != null)
                    {
                        mbj_mbp.Init(MessageBoxType.enMessageBoxType_OK, LocManager.GetInstance().GetText(LocKey.KEY_NOTICE_TITLE), LocManager.GetInstance().GetText(LocKey.KEY_GAME4_QUERY_FIXROOM_GAME_IS_CLOSE), (x) =>
                        {
                            UIManager.RemovePageByName(UIManager.S_MESSAGEBOX);
                        });
                    }
                }
            }

            return;
        }


        // Each non-empty reply replaces the groups with three fresh, empty lists, so rooms from
        // earlier replies do not linger. Player totals restart from zero for the same reason.
        RoomItemDataDic = new System.Collections.Generic.Dictionary<Game7.enTableType, System.Collections.Generic.List<UIRoomCasinoRoulettePageItem.Data>>();
        RoomItemDataDic.Add(Game7.enTableType.T24, new System.Collections.Generic.List<UIRoomCasinoRoulettePageItem.Data>());
        RoomItemDataDic.Add(Game7.enTableType.T36, new System.Collections.Generic.List<UIRoomCasinoRoulettePageItem.Data>());
        RoomItemDataDic.Add(Game7.enTableType.T50, new System.Collections.Generic.List<UIRoomCasinoRoulettePageItem.Data>());
        CurTable24AllPlayerCount = 0;
        CurTable36AllPlayerCount = 0;
        CurTable50AllPlayerCount = 0;

        // Rooms are sorted by comparing roomType with the enTableType values; a room matching none
        // of the three is dropped. Each room's label is its own blind range through GetKg.
        // Example: T24 rooms with blinds 100–1000 and 500–5000 and 3 and 4 players give
        // GetKg(100)-GetKg(5000) and 7 players, when the stored range was -1 going in.
        foreach (var one in objChange.roomList)
        {
            if (one.roomType == (int)enTableType.T24)
            {
                var temp = new UIRoomCasinoRoulettePageItem.Data()
                {
                    IDR = Game7.UIGame7Config.GetKg(one.blindMin) + "-" + Game7.UIGame7Config.GetKg(one.blindMax),
                    userNum = one.playerCount,
                    roomId = one.roomId,
                    mHistoryResult = one.balls,
                };
                RoomItemDataDic[Game7.enTableType.T24].Add(temp);

                CurTable24AllPlayerCount += one.playerCount;
                if (CurTable24MinBlind == -1)
                {
                    CurTable24MinBlind = one.blindMin;
                }
                else
                {
                    CurTable24MinBlind = CurTable24MinBlind < one.blindMin ? CurTable24MinBlind : one.blindMin;
                }
                if (CurTable24MaxBlind == -1)
                {
                    CurTable24MaxBlind = one.blindMax;
                }else{
                    CurTable24MaxBlind = CurTable24MaxBlind > one.blindMax ? CurTable24MaxBlind : one.blindMax;
                }
            }
            else if (one.roomType == (int)enTableType.T36)
            {
                var temp = new UIRoomCasinoRoulettePageItem.Data()
                {
                    IDR = Game7.UIGame7Config.GetKg(one.blindMin) + "-" + Game7.UIGame7Config.GetKg(one.blindMax),
                    userNum = one.playerCount,
                    roomId = one.roomId,
                    mHistoryResult = one.balls,
                };
                RoomItemDataDic[Game7.enTableType.T36].Add(temp);

                CurTable36AllPlayerCount += one.playerCount;
                if (CurTable36MinBlind == -1)
                {
                    CurTable36MinBlind = one.blindMin;
                }
                else
                {
                    CurTable36MinBlind = CurTable36MinBlind < one.blindMin ? CurTable36MinBlind : one.blindMin;
                }
                if (CurTable36MaxBlind == -1)
                {
                    CurTable36MaxBlind = one.blindMax;
                }
                else
                {
                    CurTable36MaxBlind = CurTable36MaxBlind > one.blindMax ? CurTable36MaxBlind : one.blindMax;
                }
            }
            else if (one.roomType == (int)enTableType.T50)
            {
                RoomItemDataDic[Game7.enTableType.T50] = RoomItemDataDic[Game7.enTableType.T50] ?? new System.Collections.Generic.List<UIRoomCasinoRoulettePageItem.Data>();
                var temp = new UIRoomCasinoRoulettePageItem.Data()
                {
                    IDR = Game7.UIGame7Config.GetKg(one.blindMin) + "-" + Game7.UIGame7Config.GetKg(one.blindMax),
                    userNum = one.playerCount,
                    roomId = one.roomId,
                    mHistoryResult = one.balls,
                };
                RoomItemDataDic[Game7.enTableType.T50].Add(temp);

                CurTable50AllPlayerCount += one.playerCount;
                if (CurTable50MinBlind == -1)
                {
                    CurTable50MinBlind = one.blindMin;
                }
                else
                {
                    CurTable50MinBlind = CurTable50MinBlind < one.blindMin ? CurTable50MinBlind : one.blindMin;
                }
                if (CurTable50MaxBlind == -1)
                {
                    CurTable50MaxBlind = one.blindMax;
                }
                else
                {
                    CurTable50MaxBlind = CurTable50MaxBlind > one.blindMax ? CurTable50MaxBlind : one.blindMax;
                }
            }
        }

        // A summary item is shown only for a group with rooms. Its history comes from the first
        // room of that group, in reply order.
        if(RoomItemDataDic[enTableType.T24].Count > 0)
        {
            mTable24Item.Set(Game7.UIGame7Config.GetKg(CurTable24MinBlind) + "-" + Game7.UIGame7Config.GetKg(CurTable24MaxBlind), CurTable24AllPlayerCount, RoomItemDataDic[Game7.enTableType.T24][0].mHistoryResult);
            mTable24Item.gameObject.SetActive(true);
            
            mTable24ItemV.Set(Game7.UIGame7Config.GetKg(CurTable24MinBlind) + "-" + Game7.UIGame7Config.GetKg(CurTable24MaxBlind), CurTable24AllPlayerCount, RoomItemDataDic[Game7.enTableType.T24][0].mHistoryResult);
            mTable24ItemV.gameObject.SetActive(true);
        }

        if (RoomItemDataDic[enTableType.T36].Count > 0)
        {
            mTable36Item.Set(Game7.UIGame7Config.GetKg(CurTable36MinBlind) + "-" + Game7.UIGame7Config.GetKg(CurTable36MaxBlind), CurTable36AllPlayerCount, RoomItemDataDic[Game7.enTableType.T36][0].mHistoryResult);
            mTable36Item.gameObject.SetActive(true);
            
            
            mTable36ItemV.Set(Game7.UIGame7Config.GetKg(CurTable36MinBlind) + "-" + Game7.UIGame7Config.GetKg(CurTable36MaxBlind), CurTable36AllPlayerCount, RoomItemDataDic[Game7.enTableType.T36][0].mHistoryResult);
            mTable36ItemV.gameObject.SetActive(true);
        }

        if (RoomItemDataDic[enTableType.T50].Count > 0)
        {
            mTable50Item.Set(Game7.UIGame7Config.GetKg(CurTable50MinBlind) + "-" + Game7.UIGame7Config.GetKg(CurTable50MaxBlind), CurTable50AllPlayerCount, RoomItemDataDic[Game7.enTableType.T50][0].mHistoryResult);
            mTable50Item.gameObject.SetActive(true);
            
            mTable50ItemV.Set(Game7.UIGame7Config.GetKg(CurTable50MinBlind) + "-" + Game7.UIGame7Config.GetKg(CurTable50MaxBlind), CurTable50AllPlayerCount, RoomItemDataDic[Game7.enTableType.T50][0].mHistoryResult);
            mTable50ItemV.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Handles the reply to the leave request from ClickHome. On success the lobby page opens if
    /// UILobby has an instance; on failure a tips page describes the room the player is still in.
    /// </summary>
    private void SC_SUBS_LEAVE_NUMBERGAME_LOBBY(int nCmd, object objMsg)
    {
        SocketPackage objTemp = (SocketPackage)objMsg;

        ClientProto.SC_SUBS_LEAVE_NUMBERGAME_LOBBY objChange = objTemp.Parse<ClientProto.SC_SUBS_LEAVE_NUMBERGAME_LOBBY>();
        if (objChange.isOk)
        {
            if(UILobby.GetInstance() != null)
            {
                UILobby.GetInstance().OpenLobbyPage();
            }else if(UILobby.GetInstance() != null)
            {
                UILobby.GetInstance().OpenLobbyPage();
            }
        }
        else
        {
            // The template's {ROOMID}, {BLINDMIN}, {BLINDMAX} and {ROOMTYPE} placeholders are
            // filled from the reply. Blinds go through GetKg, as the room labels do.
            var uiTips = UIManager.OpenPage(UIManager.S_BIRDS_PARTY_RULE, false);
            if (uiTips)
            {
                string message = LocManager.GetInstance().GetText(LocKey.KEY_GAME7_LOBBY_LEAVE_ERROR);
                message = message.Replace("{ROOMID}", objChange.inRoomId.ToString());
                message = message.Replace("{BLINDMIN}", Game7.UIGame7Config.GetKg(objChange.blindMin));
                message = message.Replace("{BLINDMAX}", Game7.UIGame7Config.GetKg(objChange.blindMax));
                string roomName = string.Empty;
                // roomType 2, 3 and 4 select the 24, 36 and 50 table titles. Any other value
                // leaves roomName empty.
                switch (objChange.roomType)
                {
                    case 2:
                        roomName = LocManager.GetInstance().GetText(LocKey.KEY_GAME7_LOBBY_TABLE_TITLE_24);
                        break;
                    case 3:
                        roomName = LocManager.GetInstance().GetText(LocKey.KEY_GAME7_LOBBY_TABLE_TITLE_36);
                        break;
                    case 4:
                        roomName = LocManager.GetInstance().GetText(LocKey.KEY_GAME7_LOBBY_TABLE_TITLE_50);
                        break;
                    default:
                        break;
                }

                string gameName = string.Empty;
                // For inGameId "7", the message is prefixed with the game name and {ROOMTYPE}
                // becomes the table title chosen above. For any other id, {ROOMTYPE} becomes that
                // game's name from GameDefine and no prefix is added.
                switch (objChange.inGameId)
                {
                    case "7":
                        gameName = LocManager.GetInstance().GetText(LocKey.KEY_GAME7_GAME_NAME) + " : ";
                        message = message.Replace("{ROOMTYPE}", roomName);
                        break;
                    default:
                        message = message.Replace("{ROOMTYPE}", GameDefine.GetGameName(objChange.inGameId));
                        break;
                }
                message = gameName + message;
                var tipsPage = uiTips.GetComponent<UITipsPage>();
                tipsPage.OpenTipsPage(message, 2f);
            }
        }
    }
    #endregion
}
