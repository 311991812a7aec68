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
    public void WhileTheAccountSitsAtAnotherGamesTableItsRoomsAndTheRouletteHomeAreRefused()
    {
        StartProgram();
        LogIn();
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
            UILobby.GetInstance().ClickLoopItem("8");
            Assert.True(Until(() => TopPageIs(UIManager.S_BANDAR_ROOM) && UIManager.GetCurTopPage().transform.Find("Rows").childCount > 0, 5f));
            UIManager.GetCurTopPage().transform.Find("Rows/Row(Clone)/mPlayItemButton").GetComponent<Button>().onClick.Invoke();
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
