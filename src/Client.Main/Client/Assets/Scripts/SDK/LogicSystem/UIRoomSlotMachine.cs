/*
 * Runs the slot-machine lobby screen. It polls the server for the slot-game list, shows one tile
 * per game in both a horizontal and a vertical layout, and opens the room page of the game the
 * player picks. Awake decides which tile of each paired variant survives. Update re-sends the list
 * request whenever _nextRequreTime is due, and replies arrive in OnRevMsgHandler, which merges
 * them into _slotGameList and redraws every tile through RefreshUI. Clicks go through
 * HandleGameClick to the Enter methods, and each of them asks IsDownloadDLL whether a download
 * must run first. Opening a page stops polling by setting _nextRequreTime to -1; OpenPage and
 * OnEnable start it again.
 */
using ClientProto;
using Evrolia;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

internal sealed class UIRoomSlotMachine : MonoBehaviour
{
    /// <summary>
    /// Update only polls while the status is None, and OpenPage puts it back to None.
    /// </summary>
    enum EnGameStatus
    {
        None,
        FiveDragon,
    }

    #region

    [Header("Horizontal")]
    [SerializeField]
    Button m_CloseButton;
    [SerializeField]
    Button m_BankButton;
    [SerializeField]
    Button m_BankRecordButton;
    [SerializeField]
    GameObject m_GameListRoot;
    [SerializeField]
    ViewForDragons m_DragonScroll;
    [SerializeField]
    UIRoomSlotMachineItem[] m_SlotMachineItemArray;

    [Header("Vertical")]
    [SerializeField]
    [Space(10)]
    Button m_CloseButtonV;
    [SerializeField]
    Button m_BankButtonV;
    [SerializeField]
    Button m_BankRecordButtonV;
    [SerializeField]
    GameObject m_GameListRootV;
    [SerializeField]
    ViewForDragons m_DragonScrollV;
    [SerializeField]
    UIRoomSlotMachineItem[] m_SlotMachineItemArrayV;

    #endregion

    /// <summary>
    /// 当前游戏状态
    /// </summary>
    EnGameStatus _enCurGameStatus = EnGameStatus.None;
    //夺宝传奇-页面
    GameObject _dragonPageGo;
    
    //摇钱船-页面
    GameObject _cashcovePageGo;
    
    //豪华超级钻-页面
    GameObject _sdDeluxePageGo;
    
    //超级金龙-页面
    GameObject _superDragonPageGo;
    
    //报喜鸟-页面
    GameObject _birdpartyPageGo;

    //宝石之谜-页面
    GameObject _NostrumGemsPageGo;

    /// <summary>
    /// 当前打开页面游戏ID
    /// </summary>
    string _pageOpenByGameIDStr;

    /// <summary>
    /// 当前游戏服务器列表
    /// </summary>
    Dictionary<string, SoltUnitInfo> _slotGameList = new Dictionary<string, SoltUnitInfo>();

    /// <summary>
    /// 请求游戏列表时间
    /// </summary>
    float _requreGameListClipTime = 40f;

    /// <summary>
    /// 等待消息包下发时间
    /// </summary>
    float _messageWaiteTime = 5; //seconds

    /// <summary>
    /// 下次请求游戏列表时间
    /// </summary>
    float _nextRequreTime = -1;

    /// <summary>
    /// These two values fill the placeholders of the open-room tip that InitAndEnterCurrentGame
    /// shows when no page could be entered.
    /// </summary>
    string _showTipsLeft = "1";
    string _showTipsRight = "100";

    /// <summary>
    /// The list is filled once from LoginManager's GameId while it is empty. While it stays empty,
    /// every game in a reply is accepted.
    /// </summary>
    List<string> tempCurGameIdFromServer = new List<string>(); //每次打开, 先保存当前游戏列表. 过滤舍弃掉服务器没下来的游戏列表

    /// <summary>
    /// Awake sets this and OnDestroy clears it, so GetInstance returns null before Awake and after
    /// destruction.
    /// </summary>
    private static UIRoomSlotMachine _instance;

    /// <summary>
    /// These ids are compared both with the _slotGameList keys in HandleGameClick and with each
    /// tile's CurGameId in GetDragonGoByGameID. The bird-party game uses the literal "21" rather
    /// than a constant.
    /// </summary>
    internal static readonly string GameDragonId = "17";
    internal static readonly string GameCashCoveId = "18";
    internal static readonly string GameSuperDragonId = "19";
    internal static readonly string GameSuperDragonDeluxeId = "20";
    internal static readonly string GameNostrumGemsID = "25";

    void Update()
    {
        // A value of -1 switches polling off. Example: a request sent at time 10 with no reply yet
        // is repeated at 15 because of the 5-second wait. A reply moves the deadline 40 seconds
        // ahead instead.
        if (_nextRequreTime != -1 && Time.time >= _nextRequreTime && _enCurGameStatus == EnGameStatus.None)
        {
            //请求游戏列表
            LobbyManager.GetInstance().ReqSoltGameInfo();
            _nextRequreTime = Time.time + _messageWaiteTime;
        }
    }

    internal void OpenPage()
    {
        _nextRequreTime = Time.time;

        if (m_GameListRoot != null)
        {
            m_GameListRoot.SetActive(true);
        }

        if (m_GameListRootV != null)
        {
            m_GameListRootV.SetActive(true);
        }

        // Removes any game page still open before the redraw, so returning to the list starts from
        // the bare tile grid.
        ClosePage();
        RefreshUI();

        //设置游戏状态
        GameManager.GetInstance().SetLoadingPage(GameManager.EnumFunction.enFunc_SlotMachine);
        _enCurGameStatus = EnGameStatus.None;

        
        //请求游戏列表
        LobbyManager.GetInstance().ReqSoltGameInfo();

        // Leaving the deadline at the current time makes the next Update send another request,
        // which then falls back to the 5-second retry.
        _nextRequreTime = Time.time;
    }

    /// <summary>
    /// 初始化下载组件并进入当前游戏
    /// </summary>
    internal void InitAndEnterCurrentGame()
    {
        // Init runs on the download component of every tile in both layouts before the entry
        // choice below, which may call IsDownloadDLL on those components.
        UIDoItemDownScp downScp = null;
        if (m_SlotMachineItemArray != null)
        {
            foreach (UIRoomSlotMachineItem item in m_SlotMachineItemArray)
            {
                downScp = item.GetComponent<UIDoItemDownScp>();
                if (downScp != null)
                {
                    downScp.Init();
                }
            }
        }
        if (m_SlotMachineItemArrayV != null)
        {
            foreach (UIRoomSlotMachineItem item in m_SlotMachineItemArrayV)
            {
                downScp = item.GetComponent<UIDoItemDownScp>();
                if (downScp != null)
                {
                    downScp.Init();
                }
            }
        }

        // The loading page picks the game. The six named functions go to their dedicated pages,
        // and anything else is tried as a numeric game id through EnterGameRoomPage.
        GameManager.EnumFunction curFunc = GameManager.GetInstance().GetLoadingPage();
        if (curFunc == GameManager.EnumFunction.enFunc_FiveDragon)
        {
            EnterDragonPage();
        }
        else if (curFunc == GameManager.EnumFunction.enFunc_CashCove)
        {
            EnterCashCovePage();
        }
        else if (curFunc == GameManager.EnumFunction.enFunc_SDDeluxe)
        {
            EnterSDDeluxe();
        }
        else if (curFunc == GameManager.EnumFunction.enFunc_SuperDragon)
        {
            EnterSuperDragonPage();
        }
        else if (curFunc == GameManager.EnumFunction.enFunc_BirdParty)
        {
            EnterBirdParty();
        }
        else if (curFunc == GameManager.EnumFunction.enFunc_NostrumGems)
        {
            EnterNostrumGemsPage();
        }
        else if (EnterGameRoomPage(GameManager.GetInstance().GetCurrGameId()))
        {
            // Clearing the current game id after a successful entry means a later call fails the
            // numeric parse instead of reopening the same room.
            GameManager.GetInstance().SetCurrGameId(string.Empty);
        }
        else
        {
            // When nothing could be entered, the page at UIManager.S_BIRDS_PARTY_RULE is opened.
            // Its UITipsPage component then shows the open-room text for 2 seconds, formatted with
            // _showTipsLeft and _showTipsRight.
            GameObject tipsPageGo = UIManager.OpenPage(UIManager.S_BIRDS_PARTY_RULE, false);
            if (tipsPageGo != null)
            {
                UITipsPage tipsPage = tipsPageGo.GetComponent<UITipsPage>();
                if (tipsPage != null)
                {
                    string tips = string.Format(LocManager.GetInstance().GetText(LocKey.KEY_EVROLIA_OPEN_ROOM_TIPS), _showTipsLeft, _showTipsRight);
                    tipsPage.OpenTipsPage(tips, 2f);
                }
            }
        }

        // Subscribes OnRevMsgHandler to the slot-list reply event.
        GlobalEventNotify.GetInstance().AddEventListener((int)GlobalEventNotify.enNotify.enLobbyNotify_SlotGameInfo, OnRevMsgHandler);
    }

    void OnRevMsgHandler(int packhash, object data)
    {
        // The payload is cast directly, so data of any other type throws here.
        TGetSoltGamesRsp rspd = (TGetSoltGamesRsp)data;


        // The filter is built only when login supplied game ids and the filter is still empty.
        // Each element of GameId is turned into its string form.
        if (LoginManager.GetInstance().GameId != null && LoginManager.GetInstance().GameId.Length != 0)
        {
            if (tempCurGameIdFromServer.Count == 0)
            {
                for (int i = 0; i < LoginManager.GetInstance().GameId.Length; i++)
                {
                    tempCurGameIdFromServer.Add(LoginManager.GetInstance().GameId[i].ToString());
                }
            }
        }
        else // 如果是第一次登陆
        {
            // With no login game ids the filter is emptied, which lets every game in the reply
            // through.
            if (tempCurGameIdFromServer.Count != 0)
            {
                tempCurGameIdFromServer.Clear(); //filter
            }
        }

        if (rspd.solts != null)
        {
            foreach (SoltUnitInfo temp in rspd.solts)
            {
                if (tempCurGameIdFromServer.Count != 0 && !tempCurGameIdFromServer.Contains(temp.gameId))
                {
                    continue;
                }
                
                // Existing entries are overwritten and new ones added. Games missing from this
                // reply keep their old entry until OnEnable clears the dictionary.
                if (_slotGameList.ContainsKey(temp.gameId))
                {
                    _slotGameList[temp.gameId] = temp;
                }
                else
                {
                    _slotGameList.Add(temp.gameId, temp);
                }
            }

            // The redraw only happens when the reply carries a list. A reply without one still
            // reschedules the next poll.
            RefreshUI();
        }

        // A reply pushes the next poll _requreGameListClipTime (40) seconds ahead on
        // realtimeSinceStartup, replacing the 5-second retry that Update set.
        _nextRequreTime = Time.realtimeSinceStartup + _requreGameListClipTime;
    }

    void Awake()
    {
        _instance = this;

        // This runs before Start, so the tile arrays used by RefreshUI, OnItemClick and
        // GetDragonGoByGameID already exclude the dropped tiles.
        ShuffleItems();
    }

    void Start()
    {
        GlobalEventNotify.GetInstance().AddEventListener((int)GlobalEventNotify.enNotify.enLobbyNotify_SlotGameInfo, OnRevMsgHandler);
        SoundManager.GetInstance().StopSoundLoopEffect();
        SoundManager.GetInstance().PlayBgm(LobbySound.SlotHallBgm, true);

        if (m_CloseButton != null)
        {
            m_CloseButton.onClick.AddListener(OnClose);
        }
        if (m_CloseButtonV != null)
        {
            m_CloseButtonV.onClick.AddListener(OnClose);
        }


        if (m_DragonScroll != null)
        {
            // MyStart is called on each scroll view before JumpToPage(1).
            m_DragonScroll.MyStart();
            m_DragonScroll.JumpToPage(1);
        }
        if (m_DragonScrollV != null)
        {
            m_DragonScrollV.MyStart();
            m_DragonScrollV.JumpToPage(1);
        }

        if (m_BankButton != null)
        {
            m_BankButton.onClick.AddListener(OpenBankPage);
        }
        if (m_BankButtonV != null)
        {
            m_BankButtonV.onClick.AddListener(OpenBankPage);
        }
        if (m_BankRecordButton != null)
        {
            m_BankRecordButton.onClick.AddListener(OpenBankRecord);
        }
        if (m_BankRecordButtonV != null)
        {
            m_BankRecordButtonV.onClick.AddListener(OpenBankRecord);
        }
    }

    /// <summary>
    /// 需要打乱道具位置
    /// </summary>
    UIRoomSlotMachineItem[] ShuffleItems(UIRoomSlotMachineItem[] sourceArray)
    {
        // The list starts as a copy of sourceArray, so list[i] and sourceArray[i] refer to the
        // same tile until the pair check replaces an entry.
        List<UIRoomSlotMachineItem> list = new List<UIRoomSlotMachineItem>(sourceArray);

        // Each pair puts the kept id first and its alternate second. The two show flags are
        // opposite, so exactly one name of each pair is marked to show.
        GameDefine.EnumGameId[] hsModuleArray = new GameDefine.EnumGameId[] { GameDefine.EnumGameId.SlotMachine, GameDefine.EnumGameId.FiveDragonNew };
        bool[] isShowArray = new bool[] { !HideOrShowModule.HideFiveDragon, HideOrShowModule.HideFiveDragon };
        GameDefine.EnumGameId[] hsModuleArray2 = new GameDefine.EnumGameId[] { GameDefine.EnumGameId.CashCove, GameDefine.EnumGameId.CashCoveNew };
        bool[] isShowArray2 = new bool[] { !HideOrShowModule.HideCashCove, HideOrShowModule.HideCashCove };
        for (int i = 0; i < list.Count; i++)
        {
            // Only tiles whose CurGameId is the dragon or cash-cove id go through the pair check.
            // All other tiles are kept unchanged.
            if (sourceArray[i].CurGameId == UIRoomSlotMachine.GameDragonId)
            {
                list[i] = ShuffleItems(sourceArray[i], hsModuleArray, isShowArray);
            }
            else if (sourceArray[i].CurGameId == UIRoomSlotMachine.GameCashCoveId)
            {
                list[i] = ShuffleItems(sourceArray[i], hsModuleArray2, isShowArray2);
            }
        }

        // Removes the tiles the pair check rejected, then activates every tile that is left.
        list.RemoveAll(x => x == null);
        list.ForEach(delegate (UIRoomSlotMachineItem tempItem)
        {
            tempItem.gameObject.SetActive(true);
        });
        return list.ToArray();
    }

    /// <summary>
    /// Returns the tile when its GameObject name is the number of a shown entry, after renaming it
    /// to the first entry's number; otherwise it returns null. Example: with HideFiveDragon true, a
    /// tile named after FiveDragonNew is kept and renamed to SlotMachine's number, while a tile
    /// named after SlotMachine is disabled and destroyed.
    /// </summary>
    UIRoomSlotMachineItem ShuffleItems(UIRoomSlotMachineItem sourceItem, GameDefine.EnumGameId[] hsModuleArray, bool[] isShowArray)
    {
        for (int i = hsModuleArray.Length - 1; i >= 0; i--)
        {
            if (sourceItem.gameObject.name == ((int)hsModuleArray[i]).ToString())
            {
                if (isShowArray[i])
                {
                    sourceItem.gameObject.name = ((int)hsModuleArray[0]).ToString();

                    return sourceItem;
                }
                else
                {
                    // Deactivating first hides the tile at once, because Unity's Destroy only
                    // takes effect at the end of the frame.
                    sourceItem.gameObject.SetActive(false);

                    UnityEngine.Object.Destroy(sourceItem.gameObject);
                    return null;
                }
            }
        }
        // A tile whose name matches neither entry is dropped from the array but is not destroyed.
        return null;
    }

    void OnDestroy()
    {
        _instance = null;

        // Removes every game page this screen opened, then detaches all button listeners and the
        // reply handler that Start added.
        ClosePage();

        if (m_CloseButton != null)
        {
            m_CloseButton.onClick.RemoveListener(OnClose);
        }
        if (m_CloseButtonV != null)
        {
            m_CloseButtonV.onClick.RemoveListener(OnClose);
        }

        if (m_BankButton != null)
        {
            m_BankButton.onClick.RemoveListener(OpenBankPage);
        }
        if (m_BankButtonV != null)
        {
            m_BankButtonV.onClick.RemoveListener(OpenBankPage);
        }
        if (m_BankRecordButton != null)
        {
            m_BankRecordButton.onClick.RemoveListener(OpenBankRecord);
        }
        if (m_BankRecordButtonV != null)
        {
            m_BankRecordButtonV.onClick.RemoveListener(OpenBankRecord);
        }

        // Both managers are fetched with GetInstanceWithoutCreate and null-checked before use
        // during teardown.
        if (GlobalEventNotify.GetInstanceWithoutCreate() != null)
        {
            GlobalEventNotify.GetInstanceWithoutCreate().RemoveEventListener((int)GlobalEventNotify.enNotify.enLobbyNotify_SlotGameInfo, OnRevMsgHandler);
        }

        if (SoundManager.GetInstanceWithoutCreate() != null)
        {
            SoundManager.GetInstanceWithoutCreate().PlayBgm(LobbySound.LobbyBgm, true);
        }
    }

    /// <summary>
    /// 进入五龙争霸
    /// </summary>
    bool EnterDragonPage()
    {
        // Returns false while a download is started, and true once the cached or newly opened page
        // is active. Because result is always true, the final line only tests whether the page
        // exists and activeSelf is set. The other dedicated Enter methods follow the same flow.
        bool result = true;
        if (IsDownloadDLL(HideOrShowModule.FiveDragonName, LocManager.GetInstance().GetText(LocKey.KEY_EVROLIA_DOWNLOAD_PROMPT_CONTENT_5DRAGON),
            GetDragonGoByGameID("17")))
        {
            return false;
        }
        else
        {
            if (_dragonPageGo != null)
            {
                _dragonPageGo.SetActive(true);
            }
            else
            {
                // The page GameObject is kept so a later call only reactivates it. ClosePage
                // removes the page and clears this reference.
                _dragonPageGo = UIManager.OpenPage(UIManager.S_FIVE_DRAGON_ROOM_VERTICAL, false);
            }
        }

        return _dragonPageGo != null && _dragonPageGo.activeSelf == result;
    }

    /// <summary>
    /// 进入幸运摇钱船
    /// </summary>
    bool EnterCashCovePage()
    {
        bool result = true;
        // Same flow as EnterDragonPage, with tiles for id 18 and the vertical cash-cove room page.
        if (IsDownloadDLL(GameDefine.EnumGameId.CashCove.ToString(), LocManager.GetInstance().GetText(LocKey.KEY_GAME18_DOWNLOAD_PROMPT_CONTENT),
            GetDragonGoByGameID("18")))
        {
            return false;
        }
        else
        {
            if (_cashcovePageGo != null)
            {
                _cashcovePageGo.SetActive(true);
            }
            else
            {
                _cashcovePageGo = UIManager.OpenPage(UIManager.S_CASH_COVE_ROOM_VERTICAL, false);
            }
        }
        return _cashcovePageGo != null && _cashcovePageGo.activeSelf == result;
    }

    /// <summary>
    /// 进入宝石之谜
    /// </summary>
    bool EnterNostrumGemsPage()
    {
        bool result = true;
        // Same flow, with tiles for id 25 and the S_GAME25_PAGE page.
        if (IsDownloadDLL(HideOrShowModule.NostrumGemsName, LocManager.GetInstance().GetText(LocKey.KEY_EVROLIA_DOWNLOAD_PROMPT_CONTENT),
            GetDragonGoByGameID("25")))
        {
            return false;
        }
        else
        {
            if (_NostrumGemsPageGo != null)
            {
                _NostrumGemsPageGo.SetActive(true);
            }
            else
            {
                _NostrumGemsPageGo = UIManager.OpenPage(UIManager.S_GAME25_PAGE, false);
            }
        }
        return _NostrumGemsPageGo != null && _NostrumGemsPageGo.activeSelf == result;
    }

    /// <summary>
    /// 进入超级金龙
    /// </summary>
    bool EnterSuperDragonPage()
    {
        bool result = true;
        if (IsDownloadDLL(GameDefine.EnumGameId.SuperDragon.ToString(), LocManager.GetInstance().GetText(LocKey.KEY_GAME19_DOWNLOAD_PROMPT_CONTENT),
            GetDragonGoByGameID("19")))
        {
            return false;
        }
        else
        {
            if (_superDragonPageGo != null)
            {
                _superDragonPageGo.SetActive(true);
            }
            else
            {
                _superDragonPageGo = UIManager.OpenPage(UIManager.S_SUPER_DRAGON_ROOM_VERTICAL, false);
            }
        }
        return _superDragonPageGo != null && _superDragonPageGo.activeSelf == result;
    }

    /// <summary>
    /// 进入超级金龙豪华钻
    /// </summary>
    bool EnterSDDeluxe()
    {
        bool result = true;
        if (IsDownloadDLL(GameDefine.EnumGameId.SuperDragonDeluxe.ToString(), LocManager.GetInstance().GetText(LocKey.KEY_GAME20_DOWNLOAD_PROMPT_CONTENT),
            GetDragonGoByGameID("20")))
        {
            return false;
        }
        else
        {
            if (_sdDeluxePageGo != null)
            {
                _sdDeluxePageGo.SetActive(true);
            }
            else
            {
                _sdDeluxePageGo = UIManager.OpenPage(UIManager.S_SUPER_DRAGON_DELUXE_ROOM_VERTICAL, false);
            }
        }
        return _sdDeluxePageGo != null && _sdDeluxePageGo.activeSelf == result;
    }

    /// <summary>
    /// 进入报喜鸟
    /// </summary>
    bool EnterBirdParty()
    {
        bool result = true;
        // Same flow, with tiles for id "21" and the vertical bird-party room page.
        if (IsDownloadDLL(GameDefine.EnumGameId.BirdsParty.ToString(), LocManager.GetInstance().GetText(LocKey.KEY_EVROLIA_DOWNLOAD_PROMPT_CONTENT),
            GetDragonGoByGameID("21")))
        {
            return false;
        }
        else
        {
            if (_birdpartyPageGo != null)
            {
                _birdpartyPageGo.SetActive(true);
            }
            else
            {
                _birdpartyPageGo = UIManager.OpenPage(UIManager.S_BIRDS_PARTY_ROOM_VERTICAL, false);
            }
        }
        return _birdpartyPageGo != null && _birdpartyPageGo.activeSelf == result;
    }

    /// <summary>
    /// 根据游戏ID进入房间页面
    /// </summary>
    bool EnterGameRoomPage(string gameIdStr)
    {
        // Despite its name, _pageOpenByGameIDStr holds the page path from GetPagePath, not the raw
        // id.
        int gameId = 0;
        if (int.TryParse(gameIdStr, out gameId))
        {
            string pagePath = UIManager.GetPagePath(gameId, UIManager.EnumPageDir.RoomPage, 0);
            // Asking again for the page this method last opened returns true without reopening it.
            if (_pageOpenByGameIDStr == pagePath)
            {
                return true;
            }

            // A different room page is removed first, even if the download check below then stops
            // the new page from opening.
            if (!string.IsNullOrEmpty(_pageOpenByGameIDStr))
            {
                UIManager.RemovePageByName(_pageOpenByGameIDStr);
                _pageOpenByGameIDStr = null;
            }

            if (IsDownloadDLL(((GameDefine.EnumGameId)gameId).ToString(), LocManager.GetInstance().GetText(LocKey.KEY_EVROLIA_DOWNLOAD_PROMPT_CONTENT),
                GetDragonGoByGameID(gameIdStr)))
            {
                return false;
            }

            // The path is only remembered when the opened page is active. A failed open leaves no
            // page recorded.
            GameObject pageGo = UIManager.OpenPage(pagePath, false);
            if (pageGo != null && pageGo.activeSelf)
            {
                _pageOpenByGameIDStr = pagePath;
                return true;
            }
            return false;
        }
        // Empty or non-numeric ids return false without touching any page.
        return false;
    }

    internal void OnClose()
    {
        // Only the click sound plays when UILobby has no instance.
        SoundManager.GetInstance().PlayEffect(SoundId.UI_NORMAL_BTN_CLICK);

        //关闭界面
        if (UILobby.GetInstance() != null)

            UILobby.GetInstance().OpenLobbyPage();
    }

    internal void OnItemClick(int index)
    {
        if (m_SlotMachineItemArray == null)
        {
            return;
        } 

        if (index < 0 || index >= m_SlotMachineItemArray.Length)
        {
            return;
        }

        // Passes the tile's GameObject name, not its CurGameId, as the game id. For paired tiles
        // that name is the one set by ShuffleItems.
        HandleGameClick(m_SlotMachineItemArray[index].name);
    }

    internal void HandleGameClick(string gameId)
    {
        bool isPopNotice = false;
        // Games absent from the latest server list are ignored, and isPopNotice stays false.
        if (_slotGameList.ContainsKey(gameId))
        {
            if (gameId == GameDragonId)
            {
                // With HideFiveDragon or HideCashCove set, those two ids open a room page through
                // EnterGameRoomPage with "1017" or "1018" instead of their dedicated pages.
                isPopNotice = HideOrShowModule.HideFiveDragon ? EnterGameRoomPage("1017") : EnterDragonPage();
            }
            else if (gameId == GameCashCoveId)
            {
                isPopNotice = HideOrShowModule.HideCashCove ? EnterGameRoomPage("1018") : EnterCashCovePage();
            }
            else if (gameId == GameSuperDragonId)
            {
                isPopNotice = EnterSuperDragonPage();
            }
            else if (gameId == GameSuperDragonDeluxeId)
            {
                isPopNotice = EnterSDDeluxe();
            }
            else if (gameId.Equals("21"))
            {
                isPopNotice = EnterBirdParty();
            }
            else if (gameId == GameNostrumGemsID)
            {
                isPopNotice = EnterNostrumGemsPage();
            }
        }

        // Polling stops and both list roots are hidden only when a page actually opened. A started
        // download leaves the list visible.
        if (isPopNotice)
        {
            _nextRequreTime = -1;

            //界面跳转
            if (m_GameListRoot != null)
            {
                m_GameListRoot.SetActive(false);
            }
            if (m_GameListRootV != null)
            {
                m_GameListRootV.SetActive(false);
            }
        }
    }

    /// <summary>
    /// 刷新界面UI
    /// </summary>
    void RefreshUI()
    {
        if (m_SlotMachineItemArray != null)
        {
            foreach (UIRoomSlotMachineItem item in m_SlotMachineItemArray)
            {
                // Tiles are matched to server entries by GameObject name. A tile without an entry
                // gets UpdateUi(null).
                if (_slotGameList.ContainsKey(item.name))
                {
                    item.UpdateUi(_slotGameList[item.name]);
                }
                else
                {
                    item.UpdateUi(null);
                }
            }
        }
        if (m_SlotMachineItemArrayV != null)
        {
            foreach (UIRoomSlotMachineItem item in m_SlotMachineItemArrayV)
            {
                if (_slotGameList.ContainsKey(item.name))
                {
                    item.UpdateUi(_slotGameList[item.name]);
                }
                else
                {
                    item.UpdateUi(null);
                }
            }
        }
    }

    /// <summary>
    /// 关闭已打开的游戏页面
    /// </summary>
    void ClosePage()
    {
        // Each removal also forgets its reference, so the next Enter call opens a fresh page
        // instead of reactivating a removed one.
        if (_dragonPageGo != null)
        {
            UIManager.RemovePageByName(UIManager.S_FIVE_DRAGON_ROOM_VERTICAL);
            _dragonPageGo = null;
        }

        if (_cashcovePageGo != null)
        {
            UIManager.RemovePageByName(UIManager.S_CASH_COVE_ROOM_VERTICAL);
            _cashcovePageGo = null;
        }

        if (_sdDeluxePageGo != null)
        {
            UIManager.RemovePageByName(UIManager.S_SUPER_DRAGON_DELUXE_ROOM_VERTICAL);
            _sdDeluxePageGo = null;
        }

        if (_superDragonPageGo != null)
        {
            UIManager.RemovePageByName(UIManager.S_SUPER_DRAGON_ROOM_VERTICAL);
            _superDragonPageGo = null;
        }

        if (_birdpartyPageGo != null)
        {
            UIManager.RemovePageByName(UIManager.S_BIRDS_PARTY_ROOM_VERTICAL);
            _birdpartyPageGo = null;
        }


        if (_NostrumGemsPageGo != null)
        {
            UIManager.RemovePageByName(UIManager.S_GAME25_PAGE);
            _NostrumGemsPageGo = null;
        }

        // The room page opened by EnterGameRoomPage is tracked by its path and removed the same
        // way.
        if (_pageOpenByGameIDStr != null)
        {
            UIManager.RemovePageByName(_pageOpenByGameIDStr);
            _pageOpenByGameIDStr = null;
        }
    }

    /// <summary>
    /// 打开银行页面
    /// </summary>
    internal void OpenBankPage()
    {
        SoundManager.GetInstance().PlayEffect(SoundId.UI_NORMAL_BTN_CLICK);

        Utils.OpenBankPage(false);
    }

    internal void OpenBankRecord()
    {
        SoundManager.GetInstance().PlayEffect(SoundId.UI_NORMAL_BTN_CLICK);

        // The record page is opened and then switched to the lobby record type through its
        // UIBankRecordPage component.
        GameObject uiBankRecordPageGo = UIManager.OpenPage(UIManager.S_BANKRECVORD, false);
        if (uiBankRecordPageGo != null)
        {
            UIBankRecordPage uiBankRecordPage = uiBankRecordPageGo.GetComponent<UIBankRecordPage>();
            if (uiBankRecordPage != null)
            {
                uiBankRecordPage.OpenBankRecordPage(UIBankRecordPageWlClick.eWaterType.Lobby);
            }
        }
    }

    internal static UIRoomSlotMachine GetInstance()
    {
        return _instance;
    }

    /// <summary>
    /// 需要打乱道具位置
    /// </summary>
    void ShuffleItems()
    {
        // Both layouts are resolved independently. Each array is replaced by a shorter one when
        // tiles are dropped.
        m_SlotMachineItemArray = ShuffleItems(m_SlotMachineItemArray);
        m_SlotMachineItemArrayV = ShuffleItems(m_SlotMachineItemArrayV);
    }

    void OnEnable()
    {
        // Removes the in-lobby slot page, then empties the list so every tile redraws as absent
        // until a fresh reply arrives. Setting the deadline to now makes the next Update poll.
        UIManager.RemovePageByName(UIManager.S_SLOT_MACHINE_ROOM_IN_LOBBY);

        _slotGameList.Clear();
        RefreshUI();

        _nextRequreTime = Time.time;
    }

    /// <summary>
    /// 根据gameID获取页面go
    /// </summary>
    GameObject[] GetDragonGoByGameID(string gameIdStr)
    {
        // Collects matching tiles from both layouts, so a download check covers the horizontal and
        // vertical copies of one game.
        List<GameObject> result = new List<GameObject>();
        foreach (UIRoomSlotMachineItem item in m_SlotMachineItemArray)
        {
            if (item.CurGameId == gameIdStr)
            {
                result.Add(item.gameObject);
            }
        }
        foreach (UIRoomSlotMachineItem item in m_SlotMachineItemArrayV)
        {
            if (item.CurGameId == gameIdStr)
            {
                result.Add(item.gameObject);
            }
        }
        return result.ToArray();
    }

    /// <summary>
    /// 第一次进入游戏界面
    /// </summary>
    bool IsDownloadDLL(string uiPrefabPath, string popContent, params GameObject[] targets)
    {
        if (targets != null)
        {
            // Targets without a download component are skipped.
            List<UIDoItemDownScp> listComponents = new List<UIDoItemDownScp>();
            for (int i = 0; i < targets.Length; i++)
            {
                UIDoItemDownScp component = targets[i].GetComponent<UIDoItemDownScp>();
                if (component != null)
                {
                    listComponents.Add(component);
                }
            }
            if (listComponents.Count == 0)
            {
                // With no download components the method returns false, which lets the caller open
                // the page directly.
                UnityEngine.Debug.Log("------------ no data-------------");
                return false;
            }

            // Only the first component decides the result. It returns true only when that
            // component reports a download is needed and TryDownload accepts. The callback passed
            // to TryDownload calls ShowImages on every remaining component.
            if (listComponents[0].CheckNeedDownload() && listComponents[0].TryDownload(popContent, delegate
            {
                for (int i = 1; i < listComponents.Count; i++)
                {
                    listComponents[i].ShowImages(); //所有的都得下
                }
            }))
            {
                return true;
            }
        }

        return false;
    }
}
