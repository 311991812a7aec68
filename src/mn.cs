using ClientProto;
using DG.Tweening;
using PointGame;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.U2D;

public partial class UIManager
{
    private static List<GameObject> pageList = new List<GameObject>();

    public static SpriteAtlas atlas = null;

    public static UnityEngine.Sprite GetImageSpriteByAtlas(int _actorImage)
    {
        if (atlas == null)
        {
            UnityEngine.Object temp = Resources.Load("SpriteAtlas/headAtlas");
            atlas = temp as SpriteAtlas;
        }

        Sprite res = atlas.GetSprite("actor_head_" + _actorImage);

        return res;
    }

    public static Sprite[] getAvatarSprite()
    {
        if (atlas == null)
        {
            atlas = Resources.Load<SpriteAtlas>("SpriteAtlas/headAtlas");
        }
        List<Sprite> res = new List<Sprite>();
        Sprite sprite = null;
        for (int i = 0; i < atlas.spriteCount; i++) 
        {
            sprite = atlas.GetSprite("actor_head_" + i);
            if (sprite != null)
            {
                res.Add(sprite);
            }
        }

        Sprite[] spritres = new Sprite[res.Count];
        for (int i = 0; i < res.Count; i++)
        {
            spritres[i] = res[i];
        }

        return spritres;
    }

    private static Dictionary<int, Sprite> avatarDic = new Dictionary<int, Sprite>();

    public static string S_ROOMPAGE_GAME5 = "Prefabs/Game5/Game5ConfirmPage";

    public static string S_JACKPOTPAGE_GAME5 = "Prefabs/Game5/Game5JackpotPage";

    public static string S_PROFILEPAGE_GAME5 = "Prefabs/Game5/Game5ProfilePage";

    public static string S_TOPTIPSPAGE_GAME5 = "Prefabs/Game5/Game5TopTipsPage";

    public static string S_SETTINGPAGE_GAME5 = "Prefabs/Game5/Game5RulesPage2";

    public static string S_HISTORYPAGE_GAME5 = "Prefabs/Game5/Game5HistoryPage";

    public static string S_WINJACKPOT_GAME5 = "Prefabs/Game5/Game5WinJackpotPage";

    public static string S_NUMBERGAME_ROOM = "NumberGameRoomPage";

    public static string S_BANDAR_ROOM = "BandarDaDuRoomPage";
    public static string S_BANDAR_SEAT = "BandarSeat";
    public static string S_BANDAR_BUY = "BandarBuy";
    public static string S_BANDAR_RULES = "BandarRules";
    public static string S_BANDAR_HISTORY = "BandarHistor";
    public static string S_BANDAR_STAKES = "BandarStakes";
    public static string S_BANDAR_TIP = "BandarTip";
    public static string S_BANDAR_TIPSPAGE = "BandarTipsPage";

    public static string S_BANDARQ_ROOM = "BandarQRoomPage";
    public static string S_BANDARQ_SEAT = "BandarQSeat";
    public static string S_BANDARQ_BUY = "BandarQBuy";
    public static string S_BANDARQ_RULES = "BandarQRules";
    public static string S_BANDARQ_HISTORY = "BandarQHistor";
    public static string S_BANDARQ_STAKES = "BandarQStakes";
    public static string S_BANDARQ_TIP = "BandarQTip";

    public static string S_BANDARADUQ_ROOM = "BandarADuQRoomPage";
    public static string S_BANDARADUQ_SEAT = "BandarADuQSeat";
    public static string S_BANDARADUQ_BUY = "BandarADuQBuy";
    public static string S_BANDARADUQ_RULES = "BandarADuQRules";
    public static string S_BANDARADUQ_HISTORY = "BandarADuQHistor";
    public static string S_BANDARADUQ_STAKES = "BandarADuQStakes";
    public static string S_BANDARADUQ_TIP = "BandarADuQTip";

    public static string S_SAKONG_ROOM = "BandarSaKongRoomPage";
    public static string S_SAKONG_SEAT = "SaKongSeat";
    public static string S_SAKONG_BUY = "SaKongBuy";
    public static string S_SAKONG_RULES = "SaKongRules";
    public static string S_SAKONG_HISTORY = "SaKongHistor";
    public static string S_SAKONG_STAKES = "SaKongStakes";
    public static string S_SAKONG_TIP = "SaKongTip";

    public static string S_BIG2_ROOM = "Big2RoomPage";
    public static string S_BIG2_SEAT = "Big2Seat";

    public static string S_GAME14_OPTIONS = "Game14Options";
    public static string S_GAME14_PROFILE = "Game14ProfilePage";
    public static string S_GAME14_RULE = "Game14Rule";
    public static string S_GAME14_CHAT = "Game14ChatPage";
    public static string S_GAME14_HISTORY = "Game14HistoryPage";
    public static string S_GAME14_BUY = "Game14Buy";
    public static string S_GAME14_RESULT = "Game14Result";

    internal static readonly string S_SLOT_MACHINE_ROOM_IN_LOBBY = "Prefabs/Special/UIRoomSlotMachineInLobby";

    internal static readonly string S_FIVE_DRAGON_ROOM_VERTICAL = "UIRoomFiveDragonForVertical";
    internal static readonly string S_FIVE_DRAGON_RULE_VERTICAL = "UIGame17RulePage";
    internal static readonly string S_FIVE_DRAGON_CHOICE_VERTICAL = "UIGame17ChoiceDragonPage";
    internal static readonly string S_FIVE_DRAGON_GAMBLE_VERTICAL = "UIGame17GamblePage";
    internal static readonly string S_FIVE_DRAGON_RECORD_VERTICAL = "UIGame17RecordPage";

    internal static readonly string S_CASH_COVE_ROOM_VERTICAL = "UIRoomCashCoveForVertical";
    internal static readonly string S_CASH_COVE_RULE_VERTICAL = "UIGame18RulePage";
    internal static readonly string S_CASH_COVE_RECORD_VERTICAL = "UIGame18RecordPage";

    internal static readonly string S_SUPER_DRAGON_ROOM_VERTICAL = "UIRoomSuperDragonForVertical";
    internal static readonly string S_SUPER_DRAGON_RULE_VERTICAL = "UIGame19RulePage";
    internal static readonly string S_SUPER_DRAGON_RECORD_VERTICAL = "UIGame19RecordPage";

    internal static readonly string S_SUPER_DRAGON_DELUXE_ROOM_VERTICAL = "UIRoomSuperDragonDeluxeForVertical";
    internal static readonly string S_SUPER_DRAGON_DELUXE_RULE_VERTICAL = "UIGame20RulePage";
    internal static readonly string S_SUPER_DRAGON_DELUXE_RECORD_VERTICAL = "UIGame20RecordPage";

    public static string S_REGISTERPAGE_GARTARO = "Prefabs/UI/RegisterPage";
    public static string S_CONFIRMPAGE_FINALGAME4 = "Prefabs/UI/Game4ConfirmPage";
    public static string S_ROOMPAGE_DUOMINO = "Prefabs/UI/RoomPage";
    public static string S_INPUTNAMEPAGE_DUOMINO = "Prefabs/UI/InputNamePage";
    public static string S_NETTIPSPAGE_DUOMINO = "Prefabs/UI/NetTipsPage";
    public static string S_WAITTIPSPAGE_DUOMINO = "Prefabs/UI/waitTipsPage";
    public static string S_TUTORIALPAGE_DUOMINO = "Prefabs/UI/TutorialPage";
    public static string S_BONUSPAGE_DUOMINO = "Prefabs/UI/BonusPage";
    public static string S_ANNOUNCEMENTPAGE_DUOMINO = "Prefabs/UI/AnnouncementPage";
    public static string S_HISTORYPAGE_DUOMINO = "Prefabs/UI/HistoryPage";
    public static string S_JACKPOTPAGE_FINALGAME4 = "Prefabs/UI/JackpotPage";
    public static string S_JACKPOTPAGE_FINALGAME4_GARTARO = "Prefabs/UI/Game4JackpotPage";
    public static string S_RESULTPAGE_FINALGAME4 = "Prefabs/UI/Game4ResultPage";
    public static string S_TOPTIPSPAGE_FINALGAME4 = "Prefabs/UI/Game4TopTipsPage";
    public static string S_WINJACKPOT_FINALGAME4 = "Prefabs/UI/WinJackpotPage";
    public static string S_QUICKSEAT_FINALGAME4 = "Prefabs/UI/QuickSeatPage";
    public static string S_ADSPAGE_GARTARO = "Prefabs/UI/urlAdsPage";
    public static string S_FULLSCREENMSG_BURMESE =
                         "Prefabs/UI/NotificationTopTipsPage";

    public static string S_BANK_VERTICAL =
                         "Prefabs/Special/BankPageVertical";

    public static string S_BANKRECVORD_VERTICAL =
                         "Prefabs/Special/BankRecordPageVertical";
    internal static readonly string S_BIRDS_PARTY_ROOM_VERTICAL = "UIRoomBirdsPartyForVertical";

    internal static readonly string S_BIRDS_PARTY_RULE_VERTICAL = "UIGame21RulePage";

    internal static readonly string S_BIRDS_PARTY_RECORD_VERTICAL = "UIGame21RecordPage";

    internal static readonly string S_GAME25_PAGE = "Game25Page";
    internal static readonly string S_GAME25_RULE = "UIGame25Rule";
    internal static readonly string S_GAME25_RECORD = "UIGame25RecordPage";

    public static string S_FIVE_JOKER_ROOM_PAGE_VERTICAL = "FiveJokerRoomPage";

    public static string S_FIVE_JOKER_GAMBLE_PAGE_VERTICAL = "FiveJokerGamble";

    public static string S_FIVE_JOKER_RECORD_PAGE_VERTICAL = "FivejokerRoomHistroyPage";

    public static string s_UIGame30RecordPage_Path = "UIGame30RecordPage";

    public static string s_UIGame30Rule_Path = "UIGame30Rule";
    public static string S_LOTTERY_PAGE = "LotteryPage";
    public static string S_LOTTERY_BETLIST = "LotteryBetList";
    public static string S_LOTTERY_SENDBET = "LotterySendBet";
    public static string S_LOTTERY_GAMEGUIDE = "LotteryGameGuide";

    public static string s_LOTTERY_NUMBAR_PAGE = "LotteryNumbar";

    public static string s_LOTTERY_NUMBAR_DATA_PAGE = "LotteryNumbarData";

    public static string s_LOTTERY_NUMBAR_DETAIL_PAGE = "LotteryNumbarDetails";

    public static string s_LOTTERY_TRANSCTION_PAGE = "LotteryTransction";

    public static string S_SETTING_GAME40_PAGE = "SettingGame40Page";

    private static PageGroup[] pageGroups = new PageGroup[]
    {
        new PageGroup()
        {
            gameId = 1017,
            pages = new string[]
            {
                "Game17Root",
                "UIRoomFiveDragonNewForVertical",
                "UIGame17NewRulePage",
                "UIGame17NewRecordPage",
                "UIGame17NewChoiceDragonPage",
                "UIGame17NewGamblePage",
                "UIGame17NewBigWinPage"
            }
        }
    };

    public static Boolean CheckPageExistByName(string _str)
    {
        for (int i = 0; i < pageList.Count; i++)
        {
            if (pageList[i].name.Equals(_str))
            {
                return true;
            }
        }
        return false;
    }
    public static GameObject ShowPageByObj(GameObject _obj)
    {
        GameObject tmpPage = null;
        if (_obj != null)
        {
            tmpPage = GameObject.Instantiate(_obj);
            if (tmpPage != null)
            {
                var temp_Camera = GameObject.Find("Camera");
                GameObject UIRoot = GameObject.Find("DyUIRoot");
                if (UIRoot != null)
                {
                    tmpPage.name = _obj.name;
                    tmpPage.transform.SetParent(UIRoot.transform);
                    tmpPage.transform.localPosition = Vector3.zero;
                    tmpPage.transform.localScale = new Vector3(1, 1, 1);
                    int _SortingLevel = 100;
                    if (pageList.Count > 0 && pageList[pageList.Count - 1] != null)
                    {
                        Canvas tmpCanvas = pageList[pageList.Count - 1].GetComponentInChildren<Canvas>();
                        if (tmpCanvas != null)
                        {
                            _SortingLevel = Mathf.Abs(tmpCanvas.sortingOrder);
                        }
                    }

                    Canvas[] tmpCanvas1 = tmpPage.GetComponentsInChildren<Canvas>();
                    if (tmpCanvas1 != null)
                    {
                        for (int i = 0; i < tmpCanvas1.Length; i++)
                        {
                            if (tmpCanvas1[i] != null)
                            {
                                if (i < 2)
                                {
                                    tmpCanvas1[i].sortingOrder = _SortingLevel + 2;
                                }
                                else
                                {
                                    tmpCanvas1[i].sortingOrder = _SortingLevel + 2 + 1;
                                }
                                tmpCanvas1[i].worldCamera = temp_Camera.GetComponent<Camera>();
                            }
                        }
                    }

                    pageList.Add(tmpPage);
                    tmpPage.SetActive(true);
                }
                else
                {
                    Debug.LogError("UIRoot not found !!!!");
                }
            }
        }
        else
        {
            Debug.LogError("Page object not found !!!!");
        }
        return tmpPage;
    }
    public static void RemovePageByName(string _str)
    {
        UnityEngine.Debug.LogError("Pop:" + _str);
        int index = -1;
        for (int i = 0; i < pageList.Count; i++)
        {
            if (pageList[i] != null)
            {
                if (pageList[i].name.Equals(_str) || _str.EndsWith(pageList[i].name))
                {
                    index = i;
                    break;
                }
            }
        }
        if (index >= 0)
        {
            GameObject.Destroy(pageList[index]);
            pageList.RemoveAt(index);
        }
    }
    public static string S_LOGINPAGE = "Prefabs/UI/LoginPage";
    public static string S_NETWORKPAGE = "Prefabs/UI/NetworkPage";

    private static UIManager s_instance = new UIManager();

    public static UIManager GetInstance()
    {
        return s_instance;
    }

    /// <summary>
    /// Opens the page made from the prefab at path, on top of the others, named by its path; closeOthers closes the open pages first.
    /// </summary>
    public static GameObject OpenPage(string path, bool closeOthers = true)
    {
        if (closeOthers)
        {
            for (int i = pageList.Count - 1; i >= 0; i--)
            {
                GameObject.Destroy(pageList[i]);
            }
            pageList.Clear();
        }
        GameObject page = ShowPageByObj(Resources.Load<GameObject>(path));
        if (page != null)
        {
            page.name = path;
        }
        return page;
    }

    /// <summary>
    /// Closes the top page.
    /// </summary>
    public void PopPage()
    {
        if (pageList.Count > 0)
        {
            GameObject.Destroy(pageList[pageList.Count - 1]);
            pageList.RemoveAt(pageList.Count - 1);
        }
    }
    public static GameObject GetCurTopPage()
    {
        GameObject result = null;
        if (pageList.Count > 0)
        {
            result = pageList[pageList.Count - 1];
        }
        return result;
    }
    public static string GetCurTopPageName()
    {
        string result = string.Empty;
        if (pageList.Count > 0 && pageList[pageList.Count - 1] != null)
        {
            result = pageList[pageList.Count - 1].name;
        }
        return result;
    }

    /// <summary>
    ///根据游戏id 查询游戏路径
    /// </summary>
    /// <param name="_Gameid"></param>
    /// <param name="_pageDir"></param>
    /// <param name="_offset"></param>
    /// <returns></returns>
    internal static string GetPagePath(int _Gameid, EnumPageDir _pageDir, int _offset = 0)
    {
        string path = string.Empty;
        for (int i = 0; i < pageGroups.Length; i++)
        {
            if (pageGroups[i].gameId == _Gameid)
            {
                int index = (int)_pageDir + _offset;
                if (0 <= index && index < pageGroups[i].pages.Length)
                {
                    path = pageGroups[i].pages[index];
                }
            }
        }
        return path;
    }
    internal static string GetPagePath(GameDefine.EnumGameId _Gameid, EnumPageDir _pageDir, int _offset = 0)
    {
        return GetPagePath((int)_Gameid, _pageDir, _offset);
    }
    internal static GameObject ShowPage(GameDefine.EnumGameId _Gameid, EnumPageDir _pageDir, int _offset = 0)
    {
        string path = GetPagePath((int)_Gameid, _pageDir, _offset);
        if (string.IsNullOrEmpty(path))
        {
            return null;
        }
        return OpenPage(path, false);
    }
    internal static GameObject ShowPage(int _Gameid, EnumPageDir _pageDir, int _offset = 0)
    {
        return ShowPage((GameDefine.EnumGameId)_Gameid, _pageDir, _offset);
    }
    internal static void RemovePage(GameDefine.EnumGameId _Gameid, EnumPageDir _pageDir, int _offset = 0)
    {
        string path = GetPagePath((int)_Gameid, _pageDir, _offset);
        RemovePageByName(path);
    }

    public static string S_BANK =>
  LoginManager.IsBankRequireRule ? "Prefabs/Special/BankPage_gartaroVertical" :
"Prefabs/UI/BankPage_gartaro";

    public static string S_BANKRECVORD =>
      LoginManager.IsVerticalMode ? "Prefabs/Special/BankRecordPageVertical" :
          "Prefabs/UI/BankRecordPage";

    public static string S_BIRDS_PARTY_ROOM => LoginManager.IsVerticalMode ?
        "Prefabs/Special/RoomPageVertical" :
        "Prefabs/RoomPage/RoomPage";

    public static string S_BIRDS_PARTY_RULE => LoginManager.IsVerticalMode ?
        "Prefabs/Special/TipsPageVertical" :
        "Prefabs/UI/TipsPage";

    public static string S_MESSAGEBOX => LoginManager.IsVerticalMode ?
        "Prefabs/Special/MessageBoxPageVertical" :
        "Prefabs/UI/MessageBoxPage";

    public static string S_SETTING_CHAT =>
     LoginManager.IsVerticalMode ?
      "Prefabs/Game4/Vertical/Game4ChatPageForVertical" :
      "Prefabs/UI/Game4ChatPage";

    public static string S_SETTING_BACK =>
      LoginManager.IsVerticalMode ?
       "Prefabs/Game4/Vertical/Game4BackPageForVertical" :
       "Prefabs/UI/Game4BackPage";

    public static string S_RECORD =>
      LoginManager.IsVerticalMode ?
       "Prefabs/Game4/Vertical/CheckCardPageForVertical" :
       "Prefabs/UI/CheckCardPage";

    public static string S_BIRDS_PARTY_SETTING =>
        LoginManager.IsVerticalMode ?
        "Prefabs/Special/SettingPageVertical" :
        "Prefabs/UI/SettingPage";

    public static string S_BELVETRO_LUCKY_PROFILE =>
        LoginManager.IsVerticalMode ?
        "Prefabs/Game4/Vertical/Game4ProfilePageForVertical" :
        "Prefabs/UI/Game4ProfilePage";

    public static string S_MAIlPAGE_VERTICAL =>
      LoginManager.IsVerticalMode ?
       "Prefabs/Special/MailPageVertical" :
       "Prefabs/UI/MailPage";

    public static string S_SENDMAILPAGE_VERTICAL =>
       LoginManager.IsVerticalMode ?
        "Prefabs/Special/SendMailPageVertical" :
        "Prefabs/UI/SendMailPage";

    public static string S_FIVEDRAGONS_RULE_ROOM =>
LoginManager.IsVerticalMode ?
"Prefabs/Game5/Vertical/Game5RulesPageForVertical" :
"Prefabs/Game5/Game5RulesPage";

    public static string S_FIVEDRAGONS_CHAT =>
  LoginManager.IsVerticalMode ?
   "Prefabs/Game5/Vertical/Game5ChatPageForVertical" :
   "Prefabs/Game5/Game5ChatPage";

    public static string S_FIVEDRAGONS_BACK =>
LoginManager.IsVerticalMode ?
"Prefabs/Game5/Vertical/Game5BackPageForVertical" :
"Prefabs/Game5/Game5BackPage";

    public static string S_ROOMPAGE_POINT_GAME => LoginManager.IsSkin11 ? UGUIHelper.S_ROOMPAGE_POINTGAME :
      LoginManager.IsVerticalMode ?
       "Prefabs/Special/DuominoRoomPageVertical" :
       "Prefabs/RoomPage/DuominoRoomPage";

    public static string S_PROFILE =>
      LoginManager.IsVerticalMode ?
       "Prefabs/Special/ProfilePageVertical" :
       "Prefabs/UI/ProfilePage";

    public static string S_TAKE_COIN =>
        LoginManager.IsVerticalMode ?
        "Prefabs/Special/TakeCoinPageForVertical" :
        "Prefabs/UI/TakeCoinPage";
    public static void SendToServerCommonEvent(S2C_MSG_CMD _msgcmd, string _gameid,
        int _CommonMsgSubType, string _prilvate)
    {
        ClientProto.CS_CMD_GAME_MESSAGE RoomMsg = new CS_CMD_GAME_MESSAGE();
        RoomMsg.cmd = (int)_msgcmd;
        RoomMsg.gameid = _gameid;
        RoomMsg.subcmd = _CommonMsgSubType;
        RoomMsg.body = new CS_CMD_GAME_MESSAGE_body();
        RoomMsg.body.privatedata = _prilvate;
        string requstStr = UnityEngine.JsonUtility.ToJson(RoomMsg);
        Network.SendDataToNetwork(requstStr, false);
    }

    #region page dir of lobby

    public static string S_NEWTAKECOINPATH =>
        LMMonoSingleton<LoginManager>.GetInstance().isNewTakeCoinPage() ?
        LMMonoSingleton<LoginManager>.GetInstance().isStorePage3 ?
        "Prefabs/Special/StorePage3" :
        LMMonoSingleton<LoginManager>.GetInstance().isStorePage2() ?
        "Prefabs/Special/StorePage2" :
        "Prefabs/Special/StorePage" :
        LoginManager.IsBankRequireRule ?
        "Prefabs/Special/BankPageVertical" :
        "Prefabs/UI/BankPage";
    #endregion
    #region Seven Poker

    public static string S_SEVENPOKER_ROOM =>
LoginManager.IsVerticalMode ?
"SevenPokerRootVertical" :
"SevenPokerRoomPage";
    #endregion

    private class PageGroup
    {
        internal int gameId;
        internal string[] pages;
    }

    internal enum EnumPageDir
    {
        RootPage = 0,
        RoomPage = 1,
        RulePage = 2,
        RecordPage = 3,
        ExtraPage = 4,
    }
}
