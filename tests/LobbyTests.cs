/*
 * End-to-end xUnit tests that start the program, log in, and drive the lobby by finding objects by
 * hierarchy path and invoking their click handlers directly. They then read back texts, active
 * flags, sprite names and the current state or top page. Every test begins with StartProgram
 * followed by LogIn. Several tests rely on rooms 421 and 521 and on where the account is seated.
 * The tests that seat the account elsewhere undo it in a finally or using block, so later tests
 * start from a free account.
 */
using System;
using System.Linq;
using ClientProto;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class LobbyTests : ProgramTest
{
    /// <summary>
    /// Resolved from the singleton on every access rather than cached, so each test sees the lobby
    /// of the program it started.
    /// </summary>
    static GameObject Lobby => UILobby.GetInstance().gameObject;
    /// <summary>
    /// Transform.Find accepts slash-separated paths such as "0/mDateText". A missing path gives
    /// null, so the GetComponent call then throws instead of an assertion failing.
    /// </summary>
    static Text TextOf(GameObject page, string path) => page.transform.Find(path).GetComponent<Text>();
    static AccountBaseInfo Me => LoginManager.GetInstance().GetAccountBaseInfo();

    [Fact]
    public void PlayerBarShowsThePlayerAndItsHeadOpensTheProfile()
    {
        StartProgram();
        LogIn();
        Frames(2);
        // The bar's name must match the account info, and its chips text must match the coin value
        // passed through the same formatter the lobby uses.
        Assert.Equal(Me.name, TextOf(Lobby, "mNameText").text);
        Assert.Equal(StringUtils.FormatBalanceStr(Me.coin), TextOf(Lobby, "mChipsText").text);
        Lobby.transform.Find("mHeadButton").GetComponent<Button>().onClick.Invoke();
        Assert.True(TopPageIs(UIManager.S_PROFILE));
        // The profile opened by the head button is read as the current top page, and its id text
        // must equal the account id.
        Assert.Equal(Me.id, TextOf(UIManager.GetCurTopPage(), "mIdText").text);
    }

    [Fact]
    public void CarouselScrollsByArrowsAndOpensTheCentreGame()
    {
        StartProgram();
        LogIn();
        Wait(0.5f);
        var tiles = Lobby.GetComponentsInChildren<InfiniteLoopViewItem>();
        // Sorting by length and then by text puts "4" through "9" ahead of the two-digit names, so
        // the comparison ignores the child order. There are fourteen tiles in all.
        Assert.Equal(new[] { "4", "5", "6", "7", "8", "9", "10", "11", "12", "13", "14", "17", "30", "40" }, tiles.Select(t => t.name).OrderBy(n => n.Length).ThenBy(n => n));
        var view = Lobby.GetComponent<InfiniteLoopView>();
        // the login's centre game (4) is in the centre and highlighted
        Assert.Equal("4", view.TryGetCenterTurn().name);
        Assert.True(view.TryGetCenterTurn().Find("m_SelectGo").gameObject.activeSelf);
        // Right and then left returns to tile 4, and the second left moves one step past it. So
        // tile 40 is the neighbour on the left of 4 in the loop.
        Lobby.transform.Find("m_RightButton").GetComponent<Button>().onClick.Invoke();
        Wait(0.5f);
        Lobby.transform.Find("m_LeftButton").GetComponent<Button>().onClick.Invoke();
        Wait(0.5f);
        Lobby.transform.Find("m_LeftButton").GetComponent<Button>().onClick.Invoke();
        Wait(0.5f);
        InfiniteLoopViewItem centre = view.TryGetCenterTurn().GetComponent<InfiniteLoopViewItem>();
        Assert.Equal("40", centre.name);
        Assert.True(centre.transform.Find("m_SelectGo").gameObject.activeSelf);
        // Only the centre tile is highlighted, so tile 4 loses its highlight once it leaves the
        // centre.
        Assert.False(tiles.First(t => t.name == "4").transform.Find("m_SelectGo").gameObject.activeSelf);
        centre.OnPointerClick(new PointerEventData(EventSystem.current));
        // its lobby page: the lottery's markets
        Assert.True(Until(() => UnityEngine.Object.FindObjectOfType<UILotteryPage>() != null, 3f));
    }

    [Fact]
    public void PingIconFollowsTheRoundTripToTheServersMachine()
    {
        StartProgram();
        LogIn();
        var ping = Lobby.GetComponent<UINetPing>();
        // The ping target is the loopback address, which matches the local server the tests
        // connect to.
        Assert.Equal("127.0.0.1", ping.mCurIp);
        Wait(2.5f);
        // this machine answers within 110 ms: the full signal
        Assert.InRange(ping.mCurPing, 0, 110);
        Assert.Equal("mSpriteArray4", Lobby.transform.Find("mNetImage").GetComponent<Image>().sprite.name);
    }

    [Fact]
    public void MarqueeScrollsTheBroadcastForAllGames()
    {
        StartProgram();
        LogIn();
        Text text = TextOf(Lobby, "m_ValueTextH");
        // Waits for the broadcast text to arrive, then measures the position of the scrolling text
        // over one second.
        Assert.True(Until(() => text.text == "Welcome to the casino! Good luck.", 5f));
        float x = text.rectTransform.anchoredPosition.x;
        Wait(1f);
        // The text must move left by more than 50 units within one second of waiting.
        Assert.True(text.rectTransform.anchoredPosition.x < x - 50);
    }

    /// <summary>
    /// This overload takes a Component, so a Transform row found on a page can be searched
    /// directly.
    /// </summary>
    static Text TextOf(Component c, string path) => c.transform.Find(path).GetComponent<Text>();

    /// <summary>
    /// The lobby is looked up again and one frame passes before the click.
    /// </summary>
    static void ClickLobby(string button)
    {
        Frames(1);
        Lobby.transform.Find(button).GetComponent<Button>().onClick.Invoke();
    }

    /// <summary>
    /// Invokes the button's onClick listeners directly, so neither raycasts nor interactable state
    /// are involved.
    /// </summary>
    static void Click(GameObject page, string button) => page.transform.Find(button).GetComponent<Button>().onClick.Invoke();

    [Fact]
    public void QuickSeatOffersTheOpenTableKindsAndSearchSeatsThePlayer()
    {
        StartProgram();
        LogIn();
        ClickLobby("mQuickSeatButton");
        GameObject page = UIManager.GetCurTopPage();
        Assert.True(TopPageIs(UIManager.S_QUICKSEAT_FINALGAME4));
        Transform players = page.transform.Find("mPlayerLimitTapBar");
        // the stand-in's game 4 has 5- and 9-seat tables of the first kind: those two player tabs are offered
        Assert.True(Until(() => players.Cast<Transform>().Count(p => p.gameObject.activeSelf) == 2, 5f));
        // The two active tabs must be exactly the children named "3" and "7".
        Assert.True(players.Find("3").gameObject.activeSelf && players.Find("7").gameObject.activeSelf);
        Click(page, "mTableLimitTapBar/0");
        Click(page, "mPlayerLimitTapBar/7");
        Click(page, "mSpeedLimitTapBar/1");
        // Choosing tab 7 shows its marker Image and hides tab 3's, so each bar keeps a single
        // selection.
        Assert.True(page.transform.Find("mPlayerLimitTapBar/7/Image").gameObject.activeSelf);
        Assert.False(page.transform.Find("mPlayerLimitTapBar/3/Image").gameObject.activeSelf);
        Click(page, "mSearchBtn");
        // The search must move the program into the game state before the entered room id is read.
        Assert.True(Until(() => CoreEntry.GetCurStateName() == "CStateGame", 5f));
        // the fast 9-seat table of the first kind (type 2): room 423
        Assert.Equal("423", LobbyManager.GetInstance().GetRoomEnterBody().roomid);
    }

    [Fact]
    public void JackpotWinnersListTheChosenHandTypesWinners()
    {
        StartProgram();
        LogIn();
        ClickLobby("mJackpotButton");
        GameObject page = UnityEngine.Object.FindObjectOfType<UIJackpotPage>().gameObject;
        Transform row = page.transform.Find("mContent0");
        // the royal flush's winners (cmd 214), newest first
        Assert.True(Until(() => row.gameObject.activeSelf, 5f));
        // The first row's prize label is the localized name of hand type 10, and the row's player
        // name starts with "player".
        Assert.Equal(LocManager.GetInstance().GetText(LocKey.KEY_GAME4_CARDTYPE_10), TextOf(row, "prize").text);
        Assert.StartsWith("player", TextOf(row, "name").text);
        Click(page, "mTapBar3");
        // Selecting tab 3 refills the same row object with hand type 7, and the highlight moves
        // from tab 0 to tab 3.
        Assert.Equal(LocManager.GetInstance().GetText(LocKey.KEY_GAME4_CARDTYPE_7), TextOf(row, "prize").text);
        Assert.True(page.transform.Find("mTapBar3/Image").gameObject.activeSelf);
        Assert.False(page.transform.Find("mTapBar0/Image").gameObject.activeSelf);
        // back: the page closes (its OnDestroy while the scene still stands)
        Click(page, "mBackButton");
        Frames(1);
        // Unity's bool conversion reads a destroyed object as false. The frame before this check
        // lets a Destroy that was issued during the click take effect.
        Assert.False(page);
    }

    [Fact]
    public void HandHistoryListsTheDatesShowsTheChosenHandsBoardAndSeatsAndClosesByItsBack()
    {
        StartProgram();
        LogIn();
        ClickLobby("mHistoryButton");
        GameObject page = UnityEngine.Object.FindObjectOfType<UIHistoryPage>().gameObject;
        Transform hands = page.transform.Find("mHistoryList");
        // the server's last hands (cmd 60), the newest first
        Assert.True(Until(() => page.transform.Find("mLeftRoot").gameObject.activeSelf, 5f));
        // The date format is four-digit year, month and day, then two spaces, then hours and
        // minutes, for example "2000-01-02  03:04".
        Assert.Matches(@"^\d{4}-\d{2}-\d{2}  \d{2}:\d{2}$", TextOf(hands, "0/mDateText").text);
        // All five board-card slots are shown for the selected hand.
        Assert.All(Enumerable.Range(0, 5), i => Assert.True(page.transform.Find("mPublicPokerArray" + i).gameObject.activeSelf));
        // the seats of the hand's table (5 or 9 players), numbered
        int seats = Enumerable.Range(0, 9).Count(i => page.transform.Find("mGame4PlayerAray" + i).gameObject.activeSelf);
        Assert.Contains(seats, new[] { 5, 9 });
        // Each shown seat has its table number shown, so the two counts must be equal.
        Assert.Equal(seats, Enumerable.Range(0, 9).Count(i => page.transform.Find("mTableNum" + i).gameObject.activeSelf));
        string firstHand = TextOf(page, "mGameUniqueId").text;
        // Clicking row 2 must move the selection marker off row 0 and load a hand with a different
        // unique id.
        hands.Find("2").GetComponent<EventTriggerListener>().OnPointerClick(new PointerEventData(EventSystem.current));
        Assert.True(hands.Find("2/mSelectImage").gameObject.activeSelf);
        Assert.False(hands.Find("0/mSelectImage").gameObject.activeSelf);
        Assert.NotEqual(firstHand, TextOf(page, "mGameUniqueId").text);
        // No engine errors may have been recorded while the pages were built and switched.
        Assert.Empty(EngineLoop.Errors);
        Click(page, "mBackButton");
        Frames(1);
        Assert.False(page);
    }

    /// <summary>
    /// These two classes form a serializable shape for a message whose body carries a roomList
    /// array of any row type.
    /// </summary>
    [Serializable] class RoomListBody<T> { public T[] roomList; }
    [Serializable] class RoomList<T> { public RoomListBody<T> body; }

    [Fact]
    public void BonusPageOpensFromTheLobbyAndClosesByItsBack()
    {
        StartProgram();
        LogIn();
        ClickLobby("mBonusButton");
        GameObject page = UIManager.GetCurTopPage();
        Assert.True(TopPageIs(UIManager.S_BONUSPAGE_DUOMINO));
        Click(page, "mBackButton");
        Frames(1);
        Assert.False(page);
    }

    [Fact]
    public void WhileTheAccountIsInAnotherGamesRoomTheCarouselNamesThatGame()
    {
        StartProgram();
        LogIn();
        var other = AccountTests.SitElsewhere("521");
        // The finally block releases the other seat even when an assertion throws, so the account
        // is free for the tests that run after this one.
        try
        {
            // the quick seat (game 4) is refused: the server names the game the account is in
            ClickLobby("mQuickSeatButton");
            Click(UIManager.GetCurTopPage(), "mSearchBtn");
            // After the refused search, the lobby records "5" as the game the account must leave
            // first.
            Assert.True(Until(() => LobbyManager.GetInstance().GetLeaveBeforeGameId() == "5", 5f));
            // Each click targets whichever page is on top at that moment, so OK dismisses the
            // message before Close shuts the quick seat page.
            Click(UIManager.GetCurTopPage(), "mOkButton");
            Click(UIManager.GetCurTopPage(), "mCloseButton");
            OpenGameTile("6");
            Assert.True(TopPageIs(UIManager.S_MESSAGEBOX));
            Assert.Equal("You are still in Domino QiuQiu. Please finish that game first.", TextOf(UIManager.GetCurTopPage(), "mContentText").text);
            // The refused tile must not have built its room page.
            Assert.Null(UnityEngine.Object.FindObjectOfType<UIRoomSevenPage>());
        }
        finally
        {
            AccountTests.Leave(other);
            other.Dispose();
        }
    }
    /// The account on another device (a WebSocket of its own to the stand-in) sits at a table of game 4 meanwhile; disposed: it leaves.
    sealed class OtherDevice : IDisposable
    {
        /// <summary>
        /// This is a separate socket from the program's own connection, so the server sees a second
        /// session for the same account.
        /// </summary>
        readonly System.Net.WebSockets.ClientWebSocket ws = new System.Net.WebSockets.ClientWebSocket();
        public OtherDevice(string roomId)
        {
            // The constructor blocks until both messages have been sent. The first message must go
            // before the second, so the account is in place before it sits at the room.
            ws.ConnectAsync(new Uri($"ws://127.0.0.1:{GameServerProcess.Port}/"), default).Wait();
            Send("{\"cmd\":1,\"body\":{\"account\":\"test01\",\"password\":\"123456\",\"version\":218}}");
            Send("{\"cmd\":210,\"body\":{\"gameid\":\"4\",\"roomid\":\"" + roomId + "\",\"takeCoin\":-1}}");
        }
        void Send(string json)
        {
            ws.SendAsync(System.Text.Encoding.UTF8.GetBytes(json), System.Net.WebSockets.WebSocketMessageType.Text, true, default).Wait();
            // The pause gives the server 300 ms to handle each message before the next one is sent
            // or the test goes on.
            System.Threading.Thread.Sleep(300);
        }
        public void Dispose() { Send("{\"cmd\":32}"); ws.Dispose(); }
    }

    [Fact]
    public void WhileTheAccountSitsAtAnotherGamesTableItsRoomsAndTheRouletteHomeAreRefused()
    {
        StartProgram();
        LogIn();
        OpenGameTile("7");
        var roulette = UnityEngine.Object.FindObjectOfType<UIRoomCasinoRoulettePage>();
        using (new OtherDevice("421"))
        {
            // the roulette lobby's Home (cmd 91): refused, with the table and the game the account is at
            Click(roulette.gameObject, "mHomeBtn");
            Assert.True(Until(() => TopPageIs(UIManager.S_BIRDS_PARTY_RULE), 5f));
            Assert.Equal($"You are still at table 421 ({GameDefine.GetGameName("4")}, bet 100-500k).", TextOf(UIManager.GetCurTopPage(), "mContentText").text);
            // The refused Home leaves the roulette page alive.
            Assert.True(roulette);
        }
        // the table left, Home goes back (the tip gone in its time)
        Click(roulette.gameObject, "mHomeBtn");
        // Leaving the block disposes the other device first. Home then destroys the roulette page
        // and returns the top page to the lobby.
        Assert.True(Until(() => !roulette && TopPageIs(UIManager.S_LOBBY), 5f));
        using (new OtherDevice("421"))
        {
            // a Bandar DaDu room: the server names the game the account is in; then the carousel holds back the other games
            OpenGameTile("8");
            Assert.True(Until(() => TopPageIs(UIManager.S_BANDAR_ROOM) && UIManager.GetCurTopPage().transform.Find("Rows").childCount > 0, 5f));
            GameObject bandar = UIManager.GetCurTopPage();
            // Find returns the first matching row clone, so the play button of the first listed
            // room is pressed.
            Click(bandar, "Rows/Row(Clone)/mPlayItemButton");
            Assert.True(Until(() => LobbyManager.GetInstance().GetLeaveBeforeGameId() == "4", 5f));
            // The refusal keeps the program in the home state instead of entering a game.
            Assert.Equal("CStateHome", CoreEntry.GetCurStateName());
            Click(UIManager.GetCurTopPage(), "mOkButton");
            Click(bandar, "mHomeButton");
            OpenGameTile("6");
            Assert.True(TopPageIs(UIManager.S_MESSAGEBOX));
            // The expected text is the localized still-at-game message with {GAMENAME} replaced by
            // game 4's name.
            Assert.Equal(LocManager.GetInstance().GetText(LocKey.KEY_STILL_AT_GAME).Replace("{GAMENAME}", GameDefine.GetGameName("4")),
                TextOf(UIManager.GetCurTopPage(), "mContentText").text);
            Assert.Null(UnityEngine.Object.FindObjectOfType<UIRoomSevenPage>());
            // its own game opens
            Click(UIManager.GetCurTopPage(), "mOkButton");
            OpenGameTile("4");
            // The tile of the game the account is seated in still opens its room page.
            Assert.True(TopPageIs(UIManager.S_ROOMPAGE_DUOMINO));
        }
    }

    /// The room pages of the tiles that list their rooms: the page's Home goes back to the carousel.
    [Fact]
    public void EachTilesRoomPageGoesBackToTheCarouselByItsHome()
    {
        StartProgram();
        LogIn();
        GameObject carousel = Lobby.transform.Find("mLobbyRoot").gameObject;
        // For each of these ten tiles, the carousel root must be hidden while the room page is up
        // and shown again once Home has closed the page.
        foreach (string tile in new[] { "4", "5", "8", "9", "10", "11", "12", "13", "14", "30" })
        {
            OpenGameTile(tile);
            GameObject page = UIManager.GetCurTopPage();
            Assert.False(carousel.activeSelf);
            Frames(1);   // the page's Start
            Click(page, "mHomeButton");
            Frames(1);
            // The tile id is used as the failure message, so a failing tile can be identified.
            Assert.True(!page, tile);
            Assert.True(carousel.activeSelf && TopPageIs(UIManager.S_LOBBY));
        }
    }

    /// <summary>
    /// Returns the names of every T component under the page in hierarchy order.
    /// </summary>
    static string[] Rows<T>(GameObject page) where T : Component => page.GetComponentsInChildren<T>().Select(r => r.name).ToArray();

    /// The domino room page (the Texas and the domino tiles): a row a room, named by its id.
    [Fact]
    public void TheDominoRoomPageShowsEachRoomOnce()
    {
        StartProgram();
        LogIn();
        OpenGameTile("4");
        GameObject page = UIManager.GetCurTopPage();
        Assert.True(Until(() => Rows<UIRoomPageItem>(page).Contains("421"), 5f));
        // Distinct keeps the first occurrence of each name in order, so it equals the full
        // sequence only when no room id repeats.
        Assert.Equal(Rows<UIRoomPageItem>(page).Distinct(), Rows<UIRoomPageItem>(page));
        Click(page, "mHomeButton");
        OpenGameTile("5");
        page = UIManager.GetCurTopPage();
        // Tile 5 lists its rooms with a different row component, and room 521 must appear there
        // once.
        Assert.True(Until(() => Rows<UIPointGameHallPageItem>(page).Contains("521"), 5f));
        Assert.Equal(Rows<UIPointGameHallPageItem>(page).Distinct(), Rows<UIPointGameHallPageItem>(page));
    }

    [Fact]
    public void PingSignalHasFourLevelsBy110MsSteps()
    {
        StartProgram();
        LogIn();
        var ping = Lobby.GetComponent<UINetPing>();
        Image icon = Lobby.transform.Find("mNetImage").GetComponent<Image>();
        // Each 110 ms step lowers the level by one, and each boundary belongs to the better level.
        // For example, 220 still gives level 3, while 221 is past 2 × 110 and gives level 2.
        foreach (var (ms, level) in new[] { (110, 4), (111, 3), (220, 3), (221, 2), (330, 2), (331, 1) })
        {
            ping.UpdatePingImage(ms);
            // The icon's sprite name is "mSpriteArray" followed by the level.
            Assert.Equal("mSpriteArray" + level, icon.sprite.name);
        }
    }
}
