/*
 * Tests for the Game 6 seven-poker machine that drive the client's real UI: clicks go through each
 * button's onClick and the results are read back from the root's transforms and fields.
 * EnterMachine and EnterAndCallIn log in and seat the client in a room, and most tests start from
 * one of them. OtherPlayer opens a second WebSocket session to the local game server so that a
 * room can already be in play. Receive injects server messages straight into the client's network
 * handler. Every test ends by checking that EngineLoop recorded no errors.
 */
using System;
using System.Linq;
using System.Net.WebSockets;
using System.Reflection;
using System.Text;
using System.Threading;
using Game6;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static GameServer.Game6Hands;

/// Game 6, the Seven Poker machine: from the lobby's tile through the room list into a machine's room, the host's
/// part (the game's root from its prefab file), then the machine's buttons through the server stand-in.
public class Game6Tests : ProgramTest
{
    /// <summary>
    /// The machine's root, set by EnterMachine; the helpers Click, Text, Active and Row all look up
    /// paths under it.
    /// </summary>
    UIGame6Root root;
    /// <summary>
    /// Set only by tests that need a second player; Dispose closes it.
    /// </summary>
    OtherPlayer other;

    /// The seven-poker room list, from the lobby's tile.
    static Transform OpenRoomList()
    {
        OpenGameTile("6");
        // Polls for up to five seconds until the room list is the top page, then returns that
        // page's transform to the caller.
        Assert.True(Until(() => TopPageIs(UIManager.S_SEVENPOKER_ROOM), 5f));
        return UIManager.GetCurTopPage().transform;
    }

    /// The room ids of the rows shown, top down.
    static string[] Shown(Transform page) => page.GetComponentsInChildren<UIRoomSevenPageItem>().Where(r => r.gameObject.activeSelf)
        .OrderByDescending(r => r.transform.localPosition.y).Select(r => r.transform.Find("mRoomIdText").GetComponent<Text>().text).ToArray();

    static UIRoomSevenPageItem RoomRow(Transform page, string roomId)
    {
        UIRoomSevenPageItem row = null;
        // The lambda assigns row as it polls, so when Until returns true, row holds the first row
        // whose GameObject is named after the room id.
        Assert.True(Until(() => (row = page.GetComponentsInChildren<UIRoomSevenPageItem>().FirstOrDefault(r => r.name == roomId)) != null, 5f));
        return row;
    }

    /// Logs in and enters the room by its row; the host's part: the game's root from its prefab file when the scene loads.
    void EnterMachine(string roomId)
    {
        StartProgram();
        LogIn();
        // Registered before the room is entered, so the scene built on entry holds the Game6Root
        // prefab.
        SceneHolds("6", "Prefabs/Game6/Game6Root");
        RoomRow(OpenRoomList(), roomId).transform.Find("mItemButton").GetComponent<Button>().onClick.Invoke();
        // Entering is asynchronous, so this polls up to ten seconds for the singleton and only
        // then caches it.
        Assert.True(Until(() => UIGame6Root.GetInstance() != null, 10f));
        root = UIGame6Root.GetInstance();
        Frames(2);
    }

    /// Enters, then buys 100 credits through the buy page.
    void EnterAndCallIn(string roomId)
    {
        EnterMachine(roomId);
        Click("mUserBar/mConvertButton");
        // Page returns null unless the buy page is on top, so a page that failed to open makes the
        // PageClick below throw.
        GameObject page = Page(UIGame6Config.S_GAME6_CHIPSPAGE);
        Frames(1);
        // One add-one click is 100 credits (BuyCreditsAndCashOut reads "100" after it), so the
        // wait below confirms that exactly one step was bought.
        PageClick(page, "mAddOneButton");
        PageClick(page, "mConfirmButton");
        Assert.True(Until(() => root.PlayerTokenScore == 100, 5f));
        Wait(0.5f);
    }

    public override void Dispose()
    {
        // The second session is closed before the base cleanup, and only if a test created one.
        other?.Dispose();
        base.Dispose();
    }

    void Click(string path) => root.transform.Find(path).GetComponent<Button>().onClick.Invoke();

    static void PageClick(GameObject page, string path) => page.transform.Find(path).GetComponent<Button>().onClick.Invoke();

    /// <summary>
    /// Gives the page only when it is the top page, so a test can assert null to show that a page
    /// has closed.
    /// </summary>
    static GameObject Page(string path) => UIManager.GetCurTopPageName() == path ? UIManager.GetCurTopPage() : null;

    string Text(string path) => root.transform.Find(path).GetComponent<Text>().text;

    bool Active(string path) => root.transform.Find(path).gameObject.activeSelf;

    static string Loc(LocKey key) => LMMonoSingleton<LocManager>.GetInstance().GetText(key);

    /// <summary>
    /// Cards are numbered from 1 in blocks of 16: the rank is (card−1)%16+1 and the letter comes
    /// from (card−1)/16. For example, 17 gives rank 1 and letter index 1, so "1H"; 1 gives "1D".
    /// The result is compared with sprite names.
    /// </summary>
    static string CardName(int card) => $"{(card - 1) % 16 + 1}{"DHCS"[(card - 1) / 16]}";

    /// <summary>
    /// Always seven images, indexed 0 to 6 under the given row; the images prefix can be changed
    /// for rows that name them differently.
    /// </summary>
    Image[] Row(string poker, string images = "mCardImages") =>
        Enumerable.Range(0, 7).Select(i => root.transform.Find($"{poker}/{images}{i}").GetComponent<Image>()).ToArray();

    /// A message from the server, as the network receives it.
    static void Receive(int subcmd, string privatedata) =>
        typeof(Network).GetMethod("bzc", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] {
            "{\"cmd\":31,\"gameid\":\"6\",\"subcmd\":" + subcmd + ",\"body\":{\"privatedata\":" + System.Text.Json.JsonSerializer.Serialize(privatedata) + "}}" });

    /// Another player on its own connection to the stand-in.
    sealed class OtherPlayer : IDisposable
    {
        /// <summary>
        /// Each OtherPlayer owns one socket; the blocking calls below run one at a time.
        /// </summary>
        readonly ClientWebSocket socket = new ClientWebSocket();

        public OtherPlayer(string account)
        {
            // Connects over loopback to the port of the running GameServerProcess and blocks until
            // the connection is open.
            socket.ConnectAsync(new Uri($"ws://127.0.0.1:{GameServerProcess.Port}/"), CancellationToken.None).Wait();
            // Three messages that carry the account name go out in this order before the player
            // can join a room.
            Send("{\"cmd\":2,\"body\":{\"account\":\"" + account + "\",\"password\":\"654321\"}}");
            Send("{\"cmd\":1,\"body\":{\"account\":\"" + account + "\",\"password\":\"654321\",\"version\":218}}");
            Send("{\"cmd\":92,\"body\":{\"name\":\"" + account + "\"}}");
        }

        /// <summary>
        /// Every message is one complete UTF-8 text frame; Wait makes the call synchronous.
        /// </summary>
        public void Send(string json) =>
            socket.SendAsync(Encoding.UTF8.GetBytes(json), WebSocketMessageType.Text, true, CancellationToken.None).Wait();

        public void Game(int subcmd, string privatedata) =>
            Send("{\"cmd\":31,\"gameid\":\"6\",\"subcmd\":" + subcmd + ",\"body\":{\"privatedata\":" + System.Text.Json.JsonSerializer.Serialize(privatedata) + "}}");

        public void Dispose()
        {
            Send("{\"cmd\":32}");
            // Sends the leave message and pauses 200 ms so the server can handle it before the
            // socket is aborted.
            Thread.Sleep(200);
            socket.Abort();
        }
    }

    [Fact]
    public void AWatcherEntersAMachineInPlayAndSeesThePlayersGame()
    {
        // The other player sits at machine 623 with takeCoin −1, and game subcmd 1 with
        // callCoinCount 2 gives it 200 credits. The 300 ms sleep lets the server seat it before
        // this client enters.
        other = new OtherPlayer("g6player");
        other.Send("{\"cmd\":210,\"body\":{\"gameid\":\"6\",\"roomid\":\"623\",\"takeCoin\":-1}}");
        other.Game(1, "{\"callCoinCount\":2}");
        Thread.Sleep(300);
        EnterMachine("623");
        // The seat is taken, so the client enters as a watcher, shows the view-mode text and has
        // no bet button. It sees the occupant's name and credit.
        Assert.Equal(UIGame6Root.enGameState.Watcher, root.mCurGameState);
        Assert.True(Active("mViewModeText"));
        Assert.Equal(Loc(LocKey.KEY_GAME6_INFO_ROOM) + " 623", Text("mRoomIdText"));
        Assert.Equal("g6player", Text("mPlayerNameText"));
        Assert.Equal(200, root.PlayerTokenScore);
        Assert.False(Active("mUserBar/mBetButton"));

        // The other player's bet (subcmd 4) deals three cards, and the watcher's view shows the
        // blind taken: 200 − 10 = 190.
        other.Game(4, "{\"betType\":5}");
        Assert.True(Until(() => root.CurCard != null && root.CurCard.Length == 3, 5f));
        Assert.Equal(190, root.PlayerTokenScore);
        Wait(1f);
        // After the one-second deal animation, the first three card images show the cards dealt,
        // matched by name through CardName.
        Assert.Equal(root.CurCard.Select(CardName), Row("mCardPoker").Take(3).Select(c => c.sprite.name));
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void BuyCreditsAndCashOut()
    {
        EnterMachine("621");
        Assert.Equal(UIGame6Root.enGameState.NoPlayer, root.mCurGameState);
        // Captured before buying: 100 credits cost 10,000 cash, so one add-one step lowers the
        // wallet by 10,000, and cashing out the same step restores it.
        long wallet = root.PlayerCash;
        Click("mUserBar/mConvertButton");
        GameObject page = Page(UIGame6Config.S_GAME6_CHIPSPAGE);
        Frames(1);
        PageClick(page, "mAddOneButton");
        Assert.Equal("100", page.transform.Find("mBuyCountText").GetComponent<Text>().text);
        PageClick(page, "mConfirmButton");
        Assert.True(Until(() => root.PlayerTokenScore == 100, 5f));
        Wait(1f);
        Assert.Equal("100", Text("mGameChips/mTFCrditText/Value"));
        Assert.Equal(wallet - 10000, root.PlayerCash);
        Assert.Equal("CASH: " + StringUtils.FormatBalanceStr(wallet - 10000), Text("mGameChips/mCashText"));
        // Holding credit turns the client from NoPlayer into Player.
        Assert.Equal(UIGame6Root.enGameState.Player, root.mCurGameState);

        Click("mUserBar/mCoinOutButton");
        page = Page(UIGame6Config.S_GAME6_CHIPSPAGE);
        Frames(1);
        PageClick(page, "mAddOneButton");
        PageClick(page, "mConfirmButton");
        Assert.True(Until(() => root.PlayerTokenScore == 0, 5f));
        Assert.Equal(wallet, root.PlayerCash);
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void AddingTenMoreThanTheCashBuysOnlyWhatTheCashPays()
    {
        EnterMachine("621");
        // units is how many 100-credit steps the cash can pay for, at 10,000 cash each.
        long wallet = root.PlayerCash, units = wallet / 10000;   // 100 credits cost 10,000 cash
        Click("mUserBar/mConvertButton");
        GameObject page = Page(UIGame6Config.S_GAME6_CHIPSPAGE);
        Frames(1);
        // Clicks add-ten units/10+1 times. Each click asks for ten more steps, so the request
        // always exceeds units. For example, a wallet of 123,456 gives 12 units and two clicks (20
        // steps asked), but the page shows 1,200 credits and 3,456 cash left.
        for (long i = 0; i <= units / 10; i++) PageClick(page, "mAddTenButton");
        Assert.Equal((units * 100).ToString(), page.transform.Find("mBuyCountText").GetComponent<Text>().text);
        Assert.Equal(Loc(LocKey.KEY_GAME6_BUYCHIPS_CASH) + StringUtils.FormatBalanceStr(wallet - units * 10000), page.transform.Find("mCashText").GetComponent<Text>().text);
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void WithoutCreditABetShowsNoChipsThenABetTakesTheBlindAndAFoldEndsTheRound()
    {
        EnterMachine("622");
        // With no credit, the logo-as-bet button only opens the no-chips tip. No subcmd 4 is
        // logged, and the tip then closes by itself within five seconds.
        Click("mUserBar/mLogoAsBetButton");
        GameObject tips = Page(UIGame6Config.S_GAME6_TIPSPAGE);
        Assert.Equal(Loc(LocKey.KEY_GAME6_INFO_NOCHIPS), tips.transform.Find("mContentText").GetComponent<Text>().text);
        Assert.Equal(0, Logged("\"subcmd\":4"));
        Assert.True(Until(() => Page(UIGame6Config.S_GAME6_TIPSPAGE) == null, 5f));

        Click("mUserBar/mConvertButton");
        GameObject page = Page(UIGame6Config.S_GAME6_CHIPSPAGE);
        Frames(1);
        PageClick(page, "mAddOneButton");
        PageClick(page, "mConfirmButton");
        Assert.True(Until(() => root.PlayerTokenScore == 100, 5f));
        Wait(0.5f);
        Click("mUserBar/mBetButton");
        Assert.True(Until(() => root.CurCard != null && root.CurCard.Length == 3, 5f));
        // The bet takes the blind of 10 from the 100 credits and deals three cards.
        Assert.Equal(90, root.PlayerTokenScore);
        Wait(1.5f);
        Click("mUserBar/mFoldButton");
        // A fold clears the cards and takes nothing more, so the credit stays at 90 and the logo
        // returns to the card row.
        Assert.True(Until(() => root.CurCard.Length == 0, 5f));
        Assert.Equal(90, root.PlayerTokenScore);
        Assert.True(Active("mCardPoker/mLogoObj"));
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void CardsDealtAreShownOnTheCardRowAndTheSportView()
    {
        EnterAndCallIn("631");
        Click("mUserBar/mBetButton");
        Assert.True(Until(() => root.CurCard != null && root.CurCard.Length == 3, 5f));
        Wait(1f);
        Image[] cards = Row("mCardPoker");
        Assert.Equal(root.CurCard.Select(CardName), cards.Take(3).Select(c => c.sprite.name));
        // Only the first three of the seven images are active after the first deal.
        Assert.True(cards.Take(3).All(c => c.gameObject.activeSelf) && cards.Skip(3).All(c => !c.gameObject.activeSelf));

        Assert.True(Active("mCardPokerRoot"));
        Click("mSprotButton");
        Assert.True(Active("mSprotPokerRoot") && !Active("mCardPokerRoot"));
        int first = root.CurCard[0];
        // The sport view names its sprites differently. The suit block picks from {2, 4, 1, 3} and
        // the rank is the same as in CardName. For example, card 17 (block 1) gives "mLYMManAry4"
        // and "mLYMNumAry1".
        Assert.Equal($"mLYMManAry{new[] { 2, 4, 1, 3 }[(first - 1) / 16]}", Row("mSprotPoker")[0].sprite.name);
        Assert.Equal($"mLYMNumAry{(first - 1) % 16 + 1}", Row("mSprotPoker", "mNumImages")[0].sprite.name);
        // The same button switches back, so only one of the two card roots is active at a time.
        Click("mSprotButton");
        Assert.True(Active("mCardPokerRoot") && !Active("mSprotPokerRoot"));
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void TheFulCardIsSetOnItsPage()
    {
        EnterAndCallIn("632");
        // Before any change, the label shows rank A.
        Assert.Equal(Loc(LocKey.KEY_GAME6_TEXT_FUL) + " A", Text("mGameChips/mTFFULText"));
        foreach (var (button, shown) in new[] { (4, "5"), (11, "Q"), (12, "K") })
        {
            Click("mUserBar/mFullHouseBtn");
            GameObject page = Page(UIGame6Config.S_GAME6_EDITFULPAGE);
            Frames(1);
            // Each rank button is named by its index plus one, so index 4 is button "5" and shows
            // "5", and index 11 is button "12" and shows "Q".
            PageClick(page, (button + 1).ToString());
            PageClick(page, "mConfirmButton");
            Assert.True(Until(() => Text("mGameChips/mTFFULText") == Loc(LocKey.KEY_GAME6_TEXT_FUL) + " " + shown, 5f));
        }
        Assert.Empty(EngineLoop.Errors);
    }

    /// Four bets, the result (message 7: its cards, the win and the paytable's part of it, read as it comes) and the
    /// round's end (8): a win shown is saved first.
    (int[] cards, long win, long paid) PlayARound()
    {
        // Both end and result are written by the event listener and read by the polling below on
        // the same engine loop.
        Game6MessageData end = null;
        (int[] cards, long win, long paid) result = default;
        // Listens on event 9 of the global notifier. Message 7 holds the result: the seven cards,
        // the total of all five win parts, and winJetton alone as the paytable's share. Message 8
        // marks the end of the round.
        LMMonoSingleton<GlobalEventNotify>.GetInstance().AddEventListener(9, (id, data) =>
        {
            var message = (Game6MessageData)data;
            if (message.msgType == 7)
            {
                var me = message.compCards.nowPlayer;
                result = (message.compCards.cardList, me.jpWin + me.fullWin + me.murniWin + me.shadowWin + me.winJetton, me.winJetton);
            }
            if (message.msgType == 8) end = message;
        });
        for (int n = 1; n <= 4; n++)
        {
            Click("mUserBar/mBetButton");
            // Each bet adds one card to the three dealt with the first: 3, 4, 5, then 6 cards,
            // with the seventh arriving in the result.
            Assert.True(Until(() => root.CurCard != null && root.CurCard.Length == 2 + n, 5f));
            Wait(1.2f);
        }
        // A round with no win ends by itself. A round with a win turns the bet button into save
        // and waits, so the code clicks save only when the end has not arrived yet.
        Assert.True(Until(() => end != null || Text("mUserBar/mBetButton") == Loc(LocKey.KEY_GAME6_BUTTON_SAVE), 60f));
        if (end == null) Click("mUserBar/mBetButton");
        Assert.True(Until(() => end != null, 10f));
        // The four bets of 10 take 40 of the 100 credits bought, leaving 60.
        Assert.Equal(60, end.compCardsEnd.nowPlayer.totalJetton);
        return result;
    }

    [Fact]
    public void FourBetsBringTheResultAndStopWinTakesItToTheCredit()
    {
        EnterAndCallIn("633");
        long win = PlayARound().win;
        Assert.Equal(7, root.CurCard.Length);
        Assert.True(Active("mStopWinButoon"));
        Click("mStopWinButoon");
        Assert.True(Until(() => root.CurCard.Length == 0, 5f));
        // Stop-win moves the whole win to the credit: the 60 left after the bets plus the win.
        Assert.Equal(60 + win, root.PlayerTokenScore);
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void LeavingAfterTheResultPaysTheCreditWithTheWinAndTheRoomsHistoryShowsTheRoundWhoseBestFiveCardsThePaytablePaid()
    {
        EnterAndCallIn("632");
        long wallet = root.PlayerCash;
        // the paytable before a bet: the multiples of the bet, royal flush (row 0) to ace pair (row 9)
        long[] table = Enumerable.Range(0, 10).Select(k => long.Parse(Text($"mGameChips/mJackPotRoot/{k}/mJappyValueTexts{k}").Replace(",", ""))).ToArray();
        var (cards, win, paid) = PlayARound();
        Click("mExitButton");
        PageClick(Page(UIGame6Config.S_GAME6_TISHIPAGE), "mOkButton");
        Assert.True(Until(() => CoreEntry.GetCurStateName() == "CStateHome", 5f));
        // Leaving pays the remaining credit and the win back as cash at 100 cash per credit. For
        // example, a win of 20 returns (60 + 20) × 100 = 8,000.
        Assert.Equal(wallet + (60 + win) * 100, LoginManager.GetInstance().mAccountBaseInfo.coin);

        // the room's row: its history button opens the room's hands, the newest first
        RoomRow(OpenRoomList(), "632").transform.Find("mHistoryButton").GetComponent<Button>().onClick.Invoke();
        GameObject history = Page(UIGame6Config.S_GAME6_HISTORYPAGE);
        Assert.True(Until(() => history.transform.Find("mLeftRootObj").gameObject.activeSelf, 5f));
        Assert.Equal("632", history.transform.Find("mHistoryIdText").GetComponent<Text>().text);
        // The history shows the total of the four bets: 4 × 10 = 40.
        Assert.Equal(Loc(LocKey.KEY_GAME6_HISTORYPAGE_BET) + "40", history.transform.Find("mBetText").GetComponent<Text>().text);
        Image[] shown = Enumerable.Range(0, 7).Select(i => history.transform.Find("mCardImage" + i).GetComponent<Image>()).ToArray();
        Assert.Equal(cards.Select(CardName), shown.Select(c => c.sprite.name));
        // the key cards, lit among the seven, are a best five; their type is paid by its row of the table, for the 40 bet
        int[] key = cards.Where((c, i) => shown[i].color == Color.white).ToArray();
        Assert.Equal(5, key.Length);
        // Scores each of the 21 five-card hands formed by dropping two of the seven cards (i < j,
        // so for i = 0 there are six choices of j and for i = 6 none), and keeps the best type.
        int type = Enumerable.Range(0, 7).SelectMany(i => Enumerable.Range(i + 1, 6 - i).Select(j => CardType(cards.Where((_, k) => k != i && k != j).ToArray()))).Max();
        Assert.Equal(type, CardType(key));
        // Type 0 pays nothing. Type t pays row 10 − t times the 40 bet, so type 10 uses row 0 and
        // type 1 uses row 9; with the twice-multiple shown on row 9, an ace pair pays 2 × 40 = 80.
        Assert.Equal(type == 0 ? 0 : table[10 - type] * 40, paid);
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void ThePaytableShowsTheMultiplesAndTheBalanceIsRefreshed()
    {
        EnterAndCallIn("641");
        // royal flush first: 500 times the bet, ace pair last: twice
        Assert.Equal("500", Text("mGameChips/mJackPotRoot/0/mJappyValueTexts0"));
        Assert.Equal("2", Text("mGameChips/mJackPotRoot/9/mJappyValueTexts9"));
        Assert.Equal("5000", Text("mGameChips/mChipsCountTexts0"));
        Click("mUserBar/mBetButton");
        Assert.True(Until(() => root.CurCard != null && root.CurCard.Length == 3, 5f));
        Wait(1f);
        // Once the 10 blind is in, the paytable shows amounts and no longer multiples: 500 × 10 =
        // 5,000.
        Assert.Equal("5,000", Text("mGameChips/mJackPotRoot/0/mJappyValueTexts0"));

        // the refresh waits for the server's balance under the wait page
        long wallet = root.PlayerCash;
        Click("mUserBar/mCashRefreshButton");
        // The wait page is up right after the click and goes away when the balance arrives; the
        // cash label is then checked against the wallet.
        Assert.True(TopPageIs(UIManager.S_NETTIPSPAGE_DUOMINO));
        Assert.True(Until(() => !TopPageIs(UIManager.S_NETTIPSPAGE_DUOMINO), 5f));
        Assert.Equal("CASH: " + StringUtils.FormatBalanceStr(wallet), Text("mGameChips/mCashText"));
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void TheRulesAndTheCashierPagesOpen()
    {
        EnterAndCallIn("642");
        Click("mRulerButton");
        GameObject rules = Page(UIGame6Config.S_GAME6_RULERPAGE);
        Frames(1);
        PageClick(rules, "mPage1RightBtn");
        // The right arrow on page one replaces page one with page two.
        Assert.True(rules.transform.Find("mPg2").gameObject.activeSelf && !rules.transform.Find("mPg1").gameObject.activeSelf);
        PageClick(rules, "mCloseButton");
        Frames(1);
        Assert.Null(Page(UIGame6Config.S_GAME6_RULERPAGE));


        Click("mCashierButton");
        // The cashier button opens the shared take-coin page instead of a Game 6 page.
        Assert.Equal(UIManager.S_NEWTAKECOINPATH, UIManager.GetCurTopPageName());
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void TheScreenTurnsAndLeavingAsksFirst()
    {
        EnterMachine("643");
        UIGame6PositionChange turn = root.GetComponent<UIGame6PositionChange>();
        Click("mExitButton");
        GameObject confirm = Page(UIGame6Config.S_GAME6_TISHIPAGE);
        Frames(1);
        // The screen is turned while the leave box is open, and after a second the box's own Root
        // is rotated 90 degrees too.
        root.transform.Find("mChangeButton").GetComponent<Button>().onClick.Invoke();
        Assert.Equal(UIGame6PositionChange.enPositionType.VerticalScreen, turn.CurPositionType);
        Wait(1f);
        Assert.Equal(90f, confirm.transform.Find("Root").localEulerAngles.z, 1);

        PageClick(confirm, "mCancelButton");
        // Cancel keeps the game state, and only ok leads home.
        Assert.Equal("CStateGame", CoreEntry.GetCurStateName());
        Click("mExitButton");
        PageClick(Page(UIGame6Config.S_GAME6_TISHIPAGE), "mOkButton");
        Assert.True(Until(() => CoreEntry.GetCurStateName() == "CStateHome", 5f));
        Assert.Empty(EngineLoop.Errors);
    }

    /// <summary>
    /// Builds a result message with cardType 8, fixed cards and key cards, and the five win parts
    /// given as arguments. Its logicSeq must be the client's next one to be accepted.
    /// </summary>
    static string Result(int seq, long jp, long ful, long murni, long shadow, long win) =>
        $"{{\"logicSeq\":{seq},\"cardType\":8,\"jPCardType\":10,\"cardList\":[1,2,3,4,5,17,33],\"ShowKeyCard\":[1,2,3,4,5]," +
        $"\"nowPlayer\":{{\"totalJetton\":60,\"jpWin\":{jp},\"fullWin\":{ful},\"murniWin\":{murni},\"shadowWin\":{shadow},\"winJetton\":{win}}}}}";

    [Fact]
    public void TheResultStepsThroughItsWinsInOrderAndOnlyAWinOffersTheSave()
    {
        EnterAndCallIn("621");
        string bet = Loc(LocKey.KEY_GAME6_BUTTON_BET), save = Loc(LocKey.KEY_GAME6_BUTTON_SAVE);
        // An all-zero result shows no win objects, and the bet button stays "bet" even after five
        // seconds.
        Receive(7, Result(root.GetCurrentLogic() + 1, 0, 0, 0, 0, 0));
        Wait(5f);
        Assert.Equal(bet, Text("mUserBar/mBetButton"));
        Assert.False(Active("mCardPoker/mFulWinObj") || Active("mCardPoker/mWinImgObj"));

        Receive(7, Result(root.GetCurrentLogic() + 1, 500, 50, 100, 10, 200));
        Assert.True(Until(() => Active("mCardPoker/mFulWinObj"), 5f));
        // The shadow bonus text is empty when the win starts and fills in later during the
        // animation.
        Assert.Equal("", Text("mGameChips/mBonusShadowText"));
        Assert.True(Until(() => Text("mGameChips/mBonusShadowText") == "10", 5f));
        // the jackpot's bonus animation runs through the paytable to the jackpot's row, then offers the save
        Assert.True(Until(() => Text("mUserBar/mBetButton") == save, 15f));
        Wait(1f);
        // cardType 8 maps to paytable row 10 − 8 = 2, which is the row marked red when the save is
        // offered.
        Assert.Equal(Color.red, root.transform.Find("mGameChips/mJackPotRoot/2/mJappyValueTexts2").GetComponent<Text>().color);
        Assert.Equal("700", Text("mGameChips/mJackPotRoot/2/mJappyValueTexts2"));
        Click("mUserBar/mBetButton");
        // Clicking save sends subcmd 8 exactly once.
        Assert.Equal(1, Logged("\"subcmd\":8"));
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void AMessageOutOfSequenceIsNotShownAndTheGameIsAskedAgain()
    {
        EnterMachine("622");
        int seq = root.GetCurrentLogic();
        // A message three steps ahead of the current sequence is dropped. The client resets its
        // sequence to −1 and asks for the game again with one cmd 51.
        Receive(6, $"{{\"logicSeq\":{seq + 3},\"cardList\":[1,2,3]}}");
        Assert.Empty(root.CurCard);
        Assert.Equal(-1, root.GetCurrentLogic());
        Assert.Equal(1, Logged("\"cmd\":51"));
    }

    [Fact]
    public void TheBuyPageCountsInStepsOfTheCallInCoinAndSendsNothingForNone()
    {
        EnterMachine("631");
        Click("mUserBar/mConvertButton");
        GameObject page = Page(UIGame6Config.S_GAME6_CHIPSPAGE);
        Frames(1);
        Text count = page.transform.Find("mBuyCountText").GetComponent<Text>();
        PageClick(page, "mAddTenButton");
        PageClick(page, "mAddOneButton");
        // Add-ten is 1,000 credits and add-one is 100, so 1,100. Two reduce-ten clicks go 1,100 →
        // 100 → 0, so the count stops at zero.
        Assert.Equal("1100", count.text);
        PageClick(page, "mReduceTenButton");
        PageClick(page, "mReduceTenButton");
        Assert.Equal("0", count.text);
        PageClick(page, "mConfirmButton");
        // Confirming zero leaves the page open and sends no subcmd 1.
        Assert.Equal(page, Page(UIGame6Config.S_GAME6_CHIPSPAGE));
        Assert.Equal(0, Logged("\"subcmd\":1,"));
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void TheRoomListSortsByAColumnBothWaysSearchesTheRoomIdAndItsTypeTabAndRefreshAskTheServer()
    {
        StartProgram();
        LogIn();
        Transform page = OpenRoomList();
        // the game's nine rooms, one a row
        Assert.True(Until(() => Shown(page).Length == 9, 5f));
        // the room column: the highest first, then the other way
        Button roomColumn = page.Find("mSortButton0").GetComponent<Button>();
        roomColumn.onClick.Invoke();
        Frames(2);
        string[] once = Shown(page);
        // The first click sorts the room ids in numeric descending order.
        Assert.Equal(once.OrderByDescending(int.Parse), once);
        roomColumn.onClick.Invoke();
        Frames(2);
        // The second click on the same column reverses the order shown.
        Assert.Equal(once.Reverse(), Shown(page));
        // the room-id search keeps the rooms whose id ends so
        page.Find("mSearchInput").GetComponent<InputField>().text = "2";
        Frames(2);
        // The filter keeps the current descending-then-reversed order, so the expected list is
        // filtered from once and then reversed.
        Assert.Equal(once.Where(id => id.EndsWith("2")).Reverse(), Shown(page));
        // the second type tab asks for its rooms (cmd 211, type 3), and refresh asks again
        page.Find("1").GetComponent<Button>().onClick.Invoke();
        // After the tab, the list holds only the three rooms whose ids start with 63.
        Assert.True(Until(() => Shown(page).Length == 3 && Shown(page).All(id => id.StartsWith("63")), 5f));
        Assert.Equal(1, Logged("\"roomType\":3"));
        page.Find("mRefreshButton").GetComponent<Button>().onClick.Invoke();
        // Refresh sends the same type-3 request, so the count of logged requests goes from 1 to 2.
        Assert.True(Until(() => Logged("\"roomType\":3") == 2, 5f));
        Assert.Empty(EngineLoop.Errors);
    }
}
