using System;
using System.Linq;
using ClientProto;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class LobbyTests : ProgramTest
{
    static GameObject Lobby => UILobby.GetInstance().gameObject;
    static Text TextOf(GameObject page, string path) => page.transform.Find(path).GetComponent<Text>();
    static AccountBaseInfo Me => LoginManager.GetInstance().GetAccountBaseInfo();

    [Fact]
    public void PlayerBarShowsThePlayerAndFollowsTheChipsAndItsHeadOpensTheProfile()
    {
        StartProgram();
        LogIn();
        Frames(2);
        Assert.Equal(Me.name, TextOf(Lobby, "mNameText").text);
        Assert.Equal(StringUtils.FormatBalanceStr(Me.coin), TextOf(Lobby, "mChipsText").text);
        long before = Me.coin;
        // a deposit through the bank: the server's asset change (cmd 5) refreshes the bar
        LobbyManager.GetInstance().SendSS_CMD_INSERT_BANK(new bankInfo { bankName = "BCA", accNumber = "1234567890", accName = "Test" });
        LobbyManager.GetInstance().SendSS_CMD_DOING_DEPOSIT(5000, DateTime.Now.ToString("yyyy-MM-dd"));
        Assert.True(Until(() => Me.coin == before + 5000, 5f));
        Assert.Equal(StringUtils.FormatBalanceStr(before + 5000), TextOf(Lobby, "mChipsText").text);
        Lobby.transform.Find("mHeadButton").GetComponent<Button>().onClick.Invoke();
        Assert.True(TopPageIs(UIManager.S_PROFILE));
        Assert.Equal(Me.id, TextOf(UIManager.GetCurTopPage(), "mIdText").text);
    }

    [Fact]
    public void CarouselScrollsByArrowsAndOpensTheCentreGame()
    {
        StartProgram();
        LogIn();
        SevenPokerPrefab();
        Wait(0.5f);
        var tiles = Lobby.GetComponentsInChildren<InfiniteLoopViewItem>();
        Assert.Equal(new[] { "4", "5", "6", "7", "8", "9", "10", "11", "12", "13", "14", "17", "30", "40" }, tiles.Select(t => t.name).OrderBy(n => n.Length).ThenBy(n => n));
        var view = Lobby.GetComponent<InfiniteLoopView>();
        // the login's centre game (4) is in the centre and highlighted
        Assert.Equal("4", view.TryGetCenterTurn().name);
        Assert.True(view.TryGetCenterTurn().Find("m_SelectGo").gameObject.activeSelf);
        Lobby.transform.Find("m_RightButton").GetComponent<Button>().onClick.Invoke();
        Wait(0.5f);
        Lobby.transform.Find("m_RightButton").GetComponent<Button>().onClick.Invoke();
        Wait(0.5f);
        InfiniteLoopViewItem centre = view.TryGetCenterTurn().GetComponent<InfiniteLoopViewItem>();
        Assert.Equal("6", centre.name);
        Assert.True(centre.transform.Find("m_SelectGo").gameObject.activeSelf);
        Assert.False(tiles.First(t => t.name == "4").transform.Find("m_SelectGo").gameObject.activeSelf);
        centre.OnPointerClick(new PointerEventData(EventSystem.current));
        // its lobby page, under the welcome tip for two seconds
        Assert.True(Until(() => TopPageIs(UIManager.S_SEVENPOKER_ROOM), 3f));
    }

    [Fact]
    public void PingIconFollowsTheRoundTripToTheServersMachine()
    {
        StartProgram();
        LogIn();
        var ping = Lobby.GetComponent<UINetPing>();
        Assert.Equal("127.0.0.1", ping.mCurIp);
        Wait(2.5f);
        // this machine answers within 110 ms: the full signal
        Assert.InRange(ping.mCurPing, 0, 110);
        Assert.Equal("mSpriteArray4", Lobby.transform.Find("mNetImage").GetComponent<Image>().sprite.name);
    }

    [Fact]
    public void MarqueeScrollsTheBroadcastForAllGames()
    {
        // the lobby's marquee shows the texts for all games ("0")
        Resources.Load<GameObject>(UIManager.S_LOBBY).GetComponent<UIBroadcastForVertical>().mCurGameId = "0";
        StartProgram();
        LogIn();
        Text text = TextOf(Lobby, "m_ValueTextH");
        Assert.True(Until(() => text.text == "Welcome to the casino! Good luck.", 5f));
        float x = text.rectTransform.anchoredPosition.x;
        Wait(1f);
        Assert.True(text.rectTransform.anchoredPosition.x < x - 50);
    }

    static T Field<T>(object o, string name) =>
        (T)o.GetType().GetField(name, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(o);
    static Text TextOf(Component c, string path) => c.transform.Find(path).GetComponent<Text>();

    /// Leaves the room the test entered (cmd 32), so that the account is in no room for the next test.
    /// The host's part: the seven-poker page's prefab holds a label with a sort icon in each sort button and a
    /// marker image in each room-type button.
    static void SevenPokerPrefab()
    {
        var page = Resources.Load<GameObject>(UIManager.S_SEVENPOKER_ROOM).GetComponent<UIRoomSevenPage>();
        foreach (Button b in Field<Button[]>(page, "mSortButton")) b.transform.Find("Text/IconSort");
        foreach (Button b in Field<Button[]>(page, "mRoomTypeButton")) { b.GetComponent<Image>(); b.transform.Find("Image").GetComponent<Image>(); }
    }

    [Fact]
    public void SevenPokerListsItsRoomsAndARowEntersTheRoom()
    {
        StartProgram();
        LogIn();
        SevenPokerPrefab();
        UILobby.GetInstance().ClickLoopItem("6");
        var page = UnityEngine.Object.FindObjectOfType<UIRoomSevenPage>();
        var rows = Field<UIRoomSevenPageItem[]>(page, "mItemCatch");
        // the game's nine rooms, one a row
        Assert.True(Until(() => rows.Count(r => r.gameObject.activeSelf) == 9, 5f));
        Assert.Equal(rows[0].name, TextOf(rows[0], "mRoomIdText").text);
        rows[0].transform.Find("mItemButton").GetComponent<Button>().onClick.Invoke();
        Assert.True(Until(() => CoreEntry.GetCurStateName() == "CStateGame", 5f));
        Assert.Equal(rows[0].name, LobbyManager.GetInstance().GetRoomEnterBody().roomid);
        Assert.Equal("6", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void RouletteLobbyShowsItsTablesATableButtonEntersAndHomeGoesBack()
    {
        StartProgram();
        LogIn();
        // the host's part: the prefab's cards are of the 24, 36 and 50 ball tables
        var asset = Resources.Load<GameObject>(UIManager.S_ROULETTE_LOBBY).GetComponent<UIRoomCasinoRoulettePage>();
        foreach (var (card, type) in new[] { ("mTable36Item", Game7.enTableType.T36), ("mTable50Item", Game7.enTableType.T50) })
            typeof(UIRoomCasinoRoulettePageItem).GetField("mTableType", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .SetValue(Field<UIRoomCasinoRoulettePageItem>(asset, card), type);
        UILobby.GetInstance().ClickLoopItem("7");
        var page = UnityEngine.Object.FindObjectOfType<UIRoomCasinoRoulettePage>();
        var card36 = Field<UIRoomCasinoRoulettePageItem>(page, "mTable36Item");
        Assert.True(Until(() => card36.gameObject.activeSelf, 5f));
        Assert.True(Field<UIRoomCasinoRoulettePageItem>(page, "mTable24Item").gameObject.activeSelf);
        // home while in no room: back to the carousel
        page.transform.Find("mHomeBtn").GetComponent<Button>().onClick.Invoke();
        Assert.True(Until(() => UnityEngine.Object.FindObjectOfType<UIRoomCasinoRoulettePage>() == null, 5f));
        UILobby.GetInstance().ClickLoopItem("7");
        page = UnityEngine.Object.FindObjectOfType<UIRoomCasinoRoulettePage>();
        card36 = Field<UIRoomCasinoRoulettePageItem>(page, "mTable36Item");
        Assert.True(Until(() => card36.gameObject.activeSelf, 5f));
        card36.OnPointerClick(null);
        Assert.Equal(LocManager.GetInstance().GetText(LocKey.KEY_GAME7_LOBBY_TABLE_TITLE_36), TextOf(page, "mTitleText").text);
        page.transform.Find("mTable2Btn").GetComponent<Button>().onClick.Invoke();
        Assert.True(Until(() => CoreEntry.GetCurStateName() == "CStateGame", 5f));
        Assert.Equal("712", LobbyManager.GetInstance().GetRoomEnterBody().roomid);
    }

    [Fact]
    public void QuickSeatOffersTheOpenTableKindsAndSearchSeatsThePlayer()
    {
        StartProgram();
        LogIn();
        // the host's part: the prefab's tab buttons are named by their index
        var asset = Resources.Load<GameObject>(UIManager.S_QUICKSEAT_FINALGAME4).GetComponent<UIQuickSeatPage>();
        foreach (string bar in new[] { "mTableLimitTapBar", "mPlayerLimitTapBar", "mSpeedLimitTapBar" })
        {
            Button[] tabs = Field<Button[]>(asset, bar);
            for (int i = 0; i < tabs.Length; i++) tabs[i].name = i.ToString();
        }
        var page = UIManager.OpenPage(UIManager.S_QUICKSEAT_FINALGAME4, false).GetComponent<UIQuickSeatPage>();
        page.OpenQuickSeatPage("4");
        Button[] players = Field<Button[]>(page, "mPlayerLimitTapBar");
        // the stand-in's game 4 has 5- and 9-seat tables of the first kind: those two player tabs are offered
        Assert.True(Until(() => players.Count(p => p.gameObject.activeSelf) == 2, 5f));
        Assert.True(players[3].gameObject.activeSelf && players[7].gameObject.activeSelf);
        Field<Button[]>(page, "mTableLimitTapBar")[0].onClick.Invoke();
        players[7].onClick.Invoke();
        Field<Button[]>(page, "mSpeedLimitTapBar")[1].onClick.Invoke();
        page.transform.Find("mSearchBtn").GetComponent<Button>().onClick.Invoke();
        Assert.True(Until(() => CoreEntry.GetCurStateName() == "CStateGame", 5f));
        // the fast 9-seat table of the first kind (type 2): room 423
        Assert.Equal("423", LobbyManager.GetInstance().GetRoomEnterBody().roomid);
    }

    [Fact]
    public void JackpotWinnersListTheChosenHandTypesWinners()
    {
        StartProgram();
        LogIn();
        var page = UIManager.OpenPage(UIManager.S_JACKPOTPAGE_FINALGAME4, false).GetComponent<UIJackpotPage>();
        page.ShowPage();
        Transform[] rows = Field<Transform[]>(page, "mContent");
        Transform[] tabs = Field<Transform[]>(page, "mTapBar");
        // the royal flush's winners (cmd 214), newest first
        Assert.True(Until(() => rows[0].gameObject.activeSelf, 5f));
        Assert.Equal(LocManager.GetInstance().GetText(LocKey.KEY_GAME4_CARDTYPE_10), rows[0].Find("prize").GetComponent<Text>().text);
        Assert.StartsWith("player", rows[0].Find("name").GetComponent<Text>().text);
        tabs[3].GetComponent<Button>().onClick.Invoke();
        Assert.Equal(LocManager.GetInstance().GetText(LocKey.KEY_GAME4_CARDTYPE_7), rows[0].Find("prize").GetComponent<Text>().text);
        Assert.True(tabs[3].Find("Image").gameObject.activeSelf);
        Assert.False(tabs[0].Find("Image").gameObject.activeSelf);
        // back: the page closes (its OnDestroy while the scene still stands)
        Field<Button>(page, "mBackButton").onClick.Invoke();
        Frames(1);
        Assert.False(page);
    }

    [Fact]
    public void HandHistoryListsTheDatesAndShowsTheChosenHandsBoardAndSeats()
    {
        // the host's part: the history rows are named by their index
        var asset = Resources.Load<GameObject>(UIManager.S_HISTORYPAGE_DUOMINO).GetComponent<UIHistoryPage>();
        var assetRows = Field<UIHistoryPageItem[]>(asset, "mHistoryPageItemArray");
        for (int i = 0; i < assetRows.Length; i++) assetRows[i].name = i.ToString();
        StartProgram();
        LogIn();
        var page = UIManager.OpenPage(UIManager.S_HISTORYPAGE_DUOMINO, false).GetComponent<UIHistoryPage>();
        page.OpenHistoryPage();
        // the server's last hands (cmd 60), the newest first
        Assert.True(Until(() => Field<GameObject>(page, "mLeftRoot").activeSelf, 5f));
        var rows = Field<UIHistoryPageItem[]>(page, "mHistoryPageItemArray");
        Assert.Matches(@"^\d{4}-\d{2}-\d{2}  \d{2}:\d{2}$", Field<Text>(rows[0], "mDateText").text);
        Assert.All(Field<Image[]>(page, "mPublicPokerArray"), card => Assert.True(card.gameObject.activeSelf));
        // the seats of the hand's table (5 or 9 players), numbered
        int seats = Field<UIGame4Player[]>(page, "mGame4PlayerAray").Count(p => p.gameObject.activeSelf);
        Assert.Contains(seats, new[] { 5, 9 });
        Assert.Equal(seats, Field<Text[]>(page, "mTableNum").Count(t => t.gameObject.activeSelf));
        string firstHand = Field<Text>(page, "mGameUniqueId").text;
        EventTriggerListener.Get(rows[2].gameObject).OnPointerClick(new PointerEventData(EventSystem.current));
        Assert.True(Field<Image>(rows[2], "mSelectImage").gameObject.activeSelf);
        Assert.False(Field<Image>(rows[0], "mSelectImage").gameObject.activeSelf);
        Assert.NotEqual(firstHand, Field<Text>(page, "mGameUniqueId").text);
    }

    [Serializable] class RoomListBody<T> { public T[] roomList; }
    [Serializable] class RoomList<T> { public RoomListBody<T> body; }

    /// The host's part of a game's room page: its room list (cmd 211) as the stand-in answers it.
    static FixRoomInfo[] RoomsOf(string gameId) => RoomsOf<FixRoomInfo>(gameId);
    static T[] RoomsOf<T>(string gameId)
    {
        T[] rooms = null;
        GlobalEventCallback got = (id, data) => rooms = ((SocketPackage)data).Parse<RoomList<T>>().body.roomList;
        GlobalEventNotify.GetInstance().AddEventListener((int)GlobalEventNotify.enNotify.enLobbyNotify_RoomList, got);
        LobbyManager.GetInstance().EnterRoom(gameId, -1);
        Assert.True(Until(() => rooms != null, 5f));
        GlobalEventNotify.GetInstance().RemoveEventListener((int)GlobalEventNotify.enNotify.enLobbyNotify_RoomList, got);
        return rooms;
    }

    /// A row of a game's room page (the page's placeholder holds it).
    static T Row<T>(string pagePath) where T : Component =>
        UnityEngine.Object.Instantiate(Resources.Load<GameObject>(pagePath)).transform.Find("Row").GetComponent<T>();

    [Fact]
    public void RoomRowsShowTheirRoomsAndAClickEntersIt()
    {
        StartProgram();
        LogIn();
        FixRoomInfo texas = RoomsOf("4").First(r => r.IsFast), domino = RoomsOf("5")[0], dadu = RoomsOf("8")[1], sakong = RoomsOf("11")[2];
        var texasRow = Row<UIRoomPageItem>(UIManager.S_ROOMPAGE_DUOMINO);
        texasRow.FloatInfo("4", texas);
        Assert.Equal(texas.roomId, Field<Text>(texasRow, "mIndexText").text);
        Assert.Equal("0/" + texas.iMaxNumber, Field<Text>(texasRow, "mTableMemberCountText").text);
        Assert.Equal("Blind:" + StringUtils.ShortFormatMoneyStr(texas.smallBlind, 1) + "/" + StringUtils.ShortFormatMoneyStr(texas.bigBlind, 1), Field<Text>(texasRow, "mBlindText").text);
        Assert.True(Field<GameObject>(texasRow, "mFastImg").activeSelf);
        var dominoRow = Row<UIPointGameHallPageItem>(UIManager.S_ROOMPAGE_POINT_GAME);
        dominoRow.UpdateUI("5", domino);
        Assert.Equal(domino.roomId, Field<Text>(dominoRow, "mIndexText").text);
        Assert.Equal(StringUtils.ShortFormatMoneyStr(domino.minCoin, 1) + "/" + StringUtils.ShortFormatMoneyStr(domino.maxCoin, 1), Field<Text>(dominoRow, "mMinMaxText").text);
        Assert.False(Field<GameObject>(dominoRow, "mFastImg").activeSelf);
        // the Bandar rows' two backgrounds
        var daduRow = Row<UIRoomBanderDaDuPageItem>(UIManager.S_BANDAR_ROOM);
        var sakongRow = Row<UIRoomBanderSaKongPageItem>(UIManager.S_SAKONG_ROOM);
        foreach (Component row in new Component[] { daduRow, sakongRow })
            row.GetType().GetField("btnList", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public)
                .SetValue(row, new[] { Sprite.Create(null, default, default), Sprite.Create(null, default, default) });
        daduRow._fillInfo("8", dadu);
        Assert.Equal(dadu.roomId, Field<Text>(daduRow, "mTableText").text);
        Assert.Equal(StringUtils.FormatBalanceStr(dadu.bounder), Field<Text>(daduRow, "mBounderText").text);
        sakongRow.InitRoom("11", sakong, 1);
        Assert.Equal(sakong.roomId, Field<Text>(sakongRow, "mTableText").text);
        Assert.Equal(StringUtils.ShortFormatMoneyStr(sakong.maxCoin, 1), Field<Text>(sakongRow, "mMaxText").text);
        Frames(1);
        // a click enters the row's room: the Bandar Sakong table
        Field<Button>(sakongRow, "mPlayItemButton").onClick.Invoke();
        Assert.True(Until(() => CoreEntry.GetCurStateName() == "CStateGame", 5f));
        Assert.Equal(sakong.roomId, LobbyManager.GetInstance().GetRoomEnterBody().roomid);
        Assert.Equal("11", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void BonusPageClosesByItsBack()
    {
        StartProgram();
        LogIn();
        var bonus = UIManager.OpenPage(UIManager.S_BONUSPAGE_DUOMINO, false).GetComponent<UIBonusPage>();
        Field<Button>(bonus, "mBackButton").onClick.Invoke();
        Frames(1);
        Assert.False(bonus);
    }

    /// The account on another device (a WebSocket of its own to the stand-in) sits at a table of game 4 meanwhile; disposed: it leaves.
    sealed class OtherDevice : IDisposable
    {
        readonly System.Net.WebSockets.ClientWebSocket ws = new System.Net.WebSockets.ClientWebSocket();
        public OtherDevice(string roomId)
        {
            ws.ConnectAsync(new Uri($"ws://127.0.0.1:{GameServerProcess.Port}/"), default).Wait();
            Send("{\"cmd\":1,\"body\":{\"account\":\"test01\",\"password\":\"123456\",\"version\":218}}");
            Send("{\"cmd\":210,\"body\":{\"gameid\":\"4\",\"roomid\":\"" + roomId + "\",\"takeCoin\":-1}}");
        }
        void Send(string json)
        {
            ws.SendAsync(System.Text.Encoding.UTF8.GetBytes(json), System.Net.WebSockets.WebSocketMessageType.Text, true, default).Wait();
            System.Threading.Thread.Sleep(300);
        }
        public void Dispose() { Send("{\"cmd\":32}"); ws.Dispose(); }
    }

    [Fact]
    public void BigTwoRowShowsTheSeatedPlayersAndEntersItsTable()
    {
        StartProgram();
        LogIn();
        UIBig2RoomPage.RoomInfo room = RoomsOf<UIBig2RoomPage.RoomInfo>("14")[0];
        // the host's part: the row's four seats and its two table images
        var row = Row<UIBig2RoomPageItem>(UIManager.S_BIG2_ROOM);
        var flags = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;
        typeof(UIBig2RoomPageItem).GetField("mTableMemberCount", flags).SetValue(row, Enumerable.Range(0, 4).Select(i => row.transform.Find("Seat" + i)).ToArray());
        typeof(UIBig2RoomPageItem).GetField("mTableFullImg", flags).SetValue(row, new[] { Sprite.Create(null, default, default), Sprite.Create(null, default, default) });
        row.SetItemDataAndShow("14", room);
        Assert.Equal(room.roomId, Field<Text>(row, "mIndexText").text);
        Assert.Equal(StringUtils.ShortFormatMoneyStr(room.Blind, 1), Field<Text>(row, "mBlindText").text);
        Assert.All(Field<Transform[]>(row, "mTableMemberCount"), seat => Assert.False(seat.gameObject.activeSelf));
        Frames(1);
        Field<Button>(row, "mRoomPageItemButton").onClick.Invoke();
        Assert.True(Until(() => CoreEntry.GetCurStateName() == "CStateGame", 5f));
        // seated now: the table's row shows the player at the first seat
        row.RefreshMemberHead(RoomsOf<UIBig2RoomPage.RoomInfo>("14")[0]);
        Assert.True(Field<Transform[]>(row, "mTableMemberCount")[0].gameObject.activeSelf);
        Assert.Equal(Me.name, Field<Transform[]>(row, "mTableMemberCount")[0].Find("People/Text").GetComponent<Text>().text);
    }

    [Fact]
    public void WhileTheAccountSitsAtAnotherGamesTableItsRoomsAndTheRouletteHomeAreRefused()
    {
        StartProgram();
        LogIn();
        FixRoomInfo dadu = RoomsOf("8")[0];
        using (new OtherDevice("421"))
        {
            // the roulette lobby's Home (cmd 91): refused, with the table the account is at
            UILobby.GetInstance().ClickLoopItem("7");
            var roulette = UnityEngine.Object.FindObjectOfType<UIRoomCasinoRoulettePage>();
            roulette.transform.Find("mHomeBtn").GetComponent<Button>().onClick.Invoke();
            Assert.True(Until(() => TopPageIs(UIManager.S_BIRDS_PARTY_RULE), 5f));
            string refused = LocManager.GetInstance().GetText(LocKey.KEY_GAME7_LOBBY_LEAVE_ERROR).Replace("{ROOMID}", "421");
            Assert.StartsWith(refused.Substring(0, refused.IndexOf("421") + 3), TextOf(UIManager.GetCurTopPage(), "mContentText").text);
            Assert.True(roulette);
            UILobby.GetInstance().OpenLobbyPage();
            // a Bandar DaDu room: the server names the game the account is in; then the carousel holds back the other games
            var row = Row<UIRoomBanderDaDuPageItem>(UIManager.S_BANDAR_ROOM);
            row.GetType().GetField("btnList", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .SetValue(row, new[] { Sprite.Create(null, default, default), Sprite.Create(null, default, default) });
            row._fillInfo("8", dadu);
            Frames(1);
            Field<Button>(row, "mPlayItemButton").onClick.Invoke();
            Assert.True(Until(() => LobbyManager.GetInstance().GetLeaveBeforeGameId() == "4", 5f));
            Assert.Equal("CStateHome", CoreEntry.GetCurStateName());
            UIManager.RemovePageByName(UIManager.S_MESSAGEBOX);
            var carousel = Lobby.GetComponent<InfiniteLoopView>();
            carousel.ClickItemEvent("6");
            Assert.True(TopPageIs(UIManager.S_MESSAGEBOX));
            Assert.Equal(LocManager.GetInstance().GetText(LocKey.KEY_STILL_AT_GAME).Replace("{GAMENAME}", GameDefine.GetGameName("4")),
                TextOf(UIManager.GetCurTopPage(), "mContentText").text);
            Assert.Null(UnityEngine.Object.FindObjectOfType<UIRoomSevenPage>());
            // its own game opens
            UIManager.RemovePageByName(UIManager.S_MESSAGEBOX);
            carousel.ClickItemEvent("4");
            Assert.True(TopPageIs(UIManager.S_ROOMPAGE_DUOMINO));
        }
    }

    [Fact]
    public void SevenPokerSortsByAColumnBothWaysSearchesTheRoomIdAndItsTypeTabAndRefreshAskTheServer()
    {
        StartProgram();
        LogIn();
        SevenPokerPrefab();
        UILobby.GetInstance().ClickLoopItem("6");
        var page = UnityEngine.Object.FindObjectOfType<UIRoomSevenPage>();
        var rows = Field<UIRoomSevenPageItem[]>(page, "mItemCatch");
        Func<string[]> shown = () => rows.Where(r => r.gameObject.activeSelf).Select(r => TextOf(r, "mRoomIdText").text).ToArray();
        Assert.True(Until(() => shown().Length == 9, 5f));
        // the room column: the highest first, then the other way
        Button roomColumn = Field<Button[]>(page, "mSortButton")[0];
        roomColumn.onClick.Invoke();
        Frames(2);
        string[] once = shown();
        Assert.Equal(once.OrderByDescending(int.Parse), once);
        roomColumn.onClick.Invoke();
        Frames(2);
        Assert.Equal(once.Reverse(), shown());
        // the room-id search keeps the rooms whose id ends so
        Field<InputField>(page, "mSearchInput").text = "2";
        Frames(2);
        Assert.Equal(once.Where(id => id.EndsWith("2")).Reverse(), shown());
        // the second type tab asks for its rooms (cmd 211, type 3), and refresh asks again
        Field<Button[]>(page, "mRoomTypeButton")[1].onClick.Invoke();
        Assert.True(Until(() => shown().Length == 3 && shown().All(id => id.StartsWith("63")), 5f));
        Assert.Equal(1, Logged("\"roomType\":3"));
        Field<Button>(page, "mRefreshButton").onClick.Invoke();
        Assert.True(Until(() => Logged("\"roomType\":3") == 2, 5f));
    }

    [Fact]
    public void PingSignalHasFourLevelsBy110MsSteps()
    {
        StartProgram();
        LogIn();
        var ping = Lobby.GetComponent<UINetPing>();
        Image icon = Lobby.transform.Find("mNetImage").GetComponent<Image>();
        foreach (var (ms, level) in new[] { (110, 4), (111, 3), (220, 3), (221, 2), (330, 2), (331, 1) })
        {
            ping.UpdatePingImage(ms);
            Assert.Equal("mSpriteArray" + level, icon.sprite.name);
        }
    }

    [Fact]
    public void ChipSwapShowsItsChangedBackgroundForTheOriginalChipsSettingAndItsNormalOneOtherwise()
    {
        foreach (var (setting, sprite) in new[] { (DefConst.CHIP_ORIGIN, "m_ChangeBGImgSpt"), (DefConst.CHIP_ORIGIN + 1, "m_NormalBGImgSpt") })
        {
            PlayerPrefs.SetInt(DefConst.CHIP_OPEN_CLOSE, setting);
            var swap = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Prefabs/UI/ChipsBackground")).AddComponent<SpecialForUI.UISpecialChangeBGScp>();
            // three frames after its start
            Frames(5);
            Assert.Equal(sprite, Field<Image>(swap, "m_TargetImg").sprite.name);
        }
    }
}
