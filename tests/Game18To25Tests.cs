using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// The slot games 18 to 21 from the program's start: the lobby's slot hall (tile 17), the game's item, a room row; the host places
/// the game's root from its prefab file when its scene loads; then the machine's buttons. T is the game's packet of event 9.
public abstract class SlotTest<T> : ProgramTest where T : class
{
    protected readonly List<T> got = new List<T>();
    protected GameObject go;

    /// The slot hall: the program from its start, logged in, the lobby's tile 17 clicked.
    protected Transform OpenHall()
    {
        StartProgram();
        LogIn();
        // The listener is added before any game opens, so no packet of event 9 is missed. Packets
        // of other types are ignored. got keeps every packet for the whole test.
        LMMonoSingleton<GlobalEventNotify>.GetInstance().AddEventListener(9, (id, data) => { if (data is T p) got.Add(p); });
        OpenGameTile("17");
        Assert.True(Until(() => UIRoomSlotMachine.GetInstance() != null, 5f));
        return UIRoomSlotMachine.GetInstance().transform;
    }

    /// The hall's item of a game (named by its game id) clicked as a user does until its room page is on top: the first click brings
    /// it to the front, the next opens it; the first opening asks to download the game, which the user accepts.
    protected static Transform OpenRoomPage(Transform hall, string gameId, string page)
    {
        Transform item = hall.Find("m_DragonScroll/Content/" + gameId);
        Assert.True(Until(() => item.Find("m_HaveGameAndShowRoot").gameObject.activeSelf, 5f));   // the server lists the game
        // Each round checks the top page before clicking, then waits a frame. It stops once the
        // page is on top, and after four clicks the assert below fails instead of looping on.
        for (int i = 0; i < 4 && !TopPageIs(page); i++, Frames(1))
            (TopPageIs(UIManager.S_MESSAGEBOX) ? UIManager.GetCurTopPage().transform.Find("mOkButton") : item.Find("m_Button")).GetComponent<Button>().onClick.Invoke();
        Assert.True(TopPageIs(page));
        return UIManager.GetCurTopPage().transform;
    }

    /// Into a machine from the hall: its room page, a row's button once the row shows its room; the host's part places the root.
    protected GameObject Enter(string gameId, string page, string button, string number, string root)
    {
        // This is registered before the hall opens, so the root is placed when the game's scene
        // loads.
        SceneHolds(gameId, root);
        // Game 1017 is listed in the hall under item 17.
        Transform rows = OpenRoomPage(OpenHall(), gameId == "1017" ? "17" : gameId, page);
        // The enter button is pressed only once the row shows its room.
        Assert.True(Until(() => Existing(rows, number)?.GetComponent<Text>().text is string text && text != "", 5f));
        rows.Find(button).GetComponent<Button>().onClick.Invoke();
        // Instantiate names its copy after the prefab with "(Clone)": "Game18/UIGame18Root" is
        // found as "UIGame18Root(Clone)".
        string name = System.IO.Path.GetFileName(root) + "(Clone)";
        // go is set inside the predicate, so it holds the root once the game state is reached. On
        // a timeout, the message lists the engine's errors.
        Assert.True(Until(() => CoreEntry.GetCurStateName() == "CStateGame" && (go = UnityEngine.Object.FindObjectsOfType<Transform>().FirstOrDefault(t => t.name == name)?.gameObject) != null, 10f), string.Join("\n", EngineLoop.Errors));
        Frames(2);
        // the room's tip closes by itself, taking the top page with it: a user plays once it has gone
        Assert.True(Until(() => UIManager.GetCurTopPage()?.GetComponent<UITipsPage>() == null, 5f));
        return go;
    }

    /// The child at the path if the page holds it (a row renamed by its index is there once the rooms are listed).
    protected static Transform Existing(Transform t, string path)
    {
        foreach (string name in path.Split('/'))
            t = t == null ? null : Enumerable.Range(0, t.childCount).Select(t.GetChild).FirstOrDefault(c => c.name == name);
        return t;
    }

    /// Another player (a WebSocket of its own to the stand-in) in a room of a game, until disposed: then it leaves.
    protected sealed class OtherPlayer : IDisposable
    {
        readonly System.Net.WebSockets.ClientWebSocket ws = new System.Net.WebSockets.ClientWebSocket();

        public OtherPlayer(string name, string gameId, string roomId)
        {
            ws.ConnectAsync(new Uri($"ws://127.0.0.1:{GameServerProcess.Port}/"), default).Wait();
            Send("{\"cmd\":2,\"body\":{\"account\":\"" + name + "\",\"password\":\"654321\"}}");
            Send("{\"cmd\":1,\"body\":{\"account\":\"" + name + "\",\"password\":\"654321\",\"version\":218}}");
            Send("{\"cmd\":92,\"body\":{\"name\":\"" + name + "\"}}");
            Send("{\"cmd\":210,\"body\":{\"gameid\":\"" + gameId + "\",\"roomid\":\"" + roomId + "\",\"takeCoin\":-1}}");
            // Only the last request's answer is awaited; answers are read in order, so the earlier
            // ones have been served by then.
            Answered("\"cmd\":210");
        }

        /// <summary>
        /// The call blocks until the whole text message, sent as one frame, has gone.
        /// </summary>
        public void Send(string json) => ws.SendAsync(System.Text.Encoding.UTF8.GetBytes(json), System.Net.WebSockets.WebSocketMessageType.Text, true, default).Wait();

        // the server's answer that holds part (read in order: what was sent before has been served)
        void Answered(string part)
        {
            // The buffer holds 1 << 16 = 65536 bytes. A longer message comes in several reads,
            // joined until EndOfMessage.
            var buffer = new byte[1 << 16];
            // The ten seconds cover the whole wait, not each message. On a timeout, Result throws
            // out of the constructor or Dispose.
            using var timeout = new System.Threading.CancellationTokenSource(TimeSpan.FromSeconds(10));
            string text = "";
            for (bool found = false; !found;)
            {
                var r = ws.ReceiveAsync(buffer, timeout.Token).Result;
                text += System.Text.Encoding.UTF8.GetString(buffer, 0, r.Count);
                // The text is cleared after each whole message, so part can only match within one
                // message. Messages without it are dropped.
                if (r.EndOfMessage) { found = text.Contains(part); text = ""; }
            }
        }

        public void Dispose()
        {
            Send("{\"cmd\":32}");
            Answered("\"subcmd\":8");   // left before the socket goes (an abort drops what the server has not read)
            // Abort skips the close handshake; the leave has already been answered above.
            ws.Abort();
        }
    }

    /// The packet's sub-command.
    protected abstract int Sub(T p);

    /// The next packet (from now) that matches.
    protected T Next(Func<T, bool> match, float seconds = 5f)
    {
        // Only packets that arrive after this call can match. Call it right after the action that
        // causes the packet, with no frames in between, or the packet may already be counted in
        // from and never be found.
        int from = got.Count;
        Assert.True(Until(() => got.FindIndex(from, p => match(p)) >= 0, seconds), "no answer; coins " + Coin);
        // This searches again from the same start, so it returns the first match after from, the
        // one the wait above found.
        return got[got.FindIndex(from, p => match(p))];
    }

    /// A game message from the server as the network receives it (a crafted outcome the stand-in draws too rarely).
    protected static void Receive(string gameId, int subcmd, object body) =>
        typeof(Network).GetMethod("bzc", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] {
            "{\"cmd\":31,\"gameid\":\"" + gameId + "\",\"subcmd\":" + subcmd + ",\"body\":{\"privatedata\":" + System.Text.Json.JsonSerializer.Serialize(JsonUtility.ToJson(body)) + "}}" });

    /// <summary>
    /// These are the account's coins, apart from the figure each game shows for its player.
    /// </summary>
    protected static long Coin => LMMonoSingleton<LoginManager>.GetInstance().GetAccountBaseInfo().coin;
    protected string Text(string path) => go.transform.Find(path).GetComponent<Text>().text;
    protected void Click(string path) => go.transform.Find(path).GetComponent<Button>().onClick.Invoke();

    /// The records page (19, 20) shows the spin: its periode, win, bet and the middle row's dragon of reel 2.
    protected static void AssertRecordPage(string path, long periode, long win, long bet, long middle)
    {
        Assert.True(TopPageIs(path));
        Transform page = UIManager.GetCurTopPage().transform;
        Assert.True(Until(() => page.Find("m_UniqueIdText").GetComponent<Text>().text == periode.ToString(), 5f));
        Assert.Equal(StringUtils.FormatBalanceStr(win) + " coin", page.Find("m_WinScoreText").GetComponent<Text>().text);
        // The bet is shown in tenths with integer division: 100 shows "10 coin" and 105 also shows
        // "10 coin". The win goes through FormatBalanceStr instead.
        Assert.Equal(bet / 10 + " coin", page.Find("m_TotalBetText").GetComponent<Text>().text);
        // A middle value of 0 leaves the image disabled; any other value shows it.
        Assert.Equal(middle != 0, page.Find("m_ScrollImg7").GetComponent<Image>().enabled);
    }
    protected bool Shown(string path) => go.transform.Find(path).gameObject.activeSelf;

    /// A press of a pointer button (a spin button) let go at once.
    protected void Press(string path)
    {
        // Down and up go in the same frame with no event system, so this is a short press, unlike
        // LongPress in game 21.
        var data = new UnityEngine.EventSystems.PointerEventData(null);
        foreach (var c in go.transform.Find(path).GetComponents<UnityEngine.EventSystems.IPointerDownHandler>()) c.OnPointerDown(data);
        foreach (var c in go.transform.Find(path).GetComponents<UnityEngine.EventSystems.IPointerUpHandler>()) c.OnPointerUp(data);
    }
}

public class Game18Tests : SlotTest<CashCoveMessage>
{
    protected override int Sub(CashCoveMessage p) => p.nc;
    Game18.UIGame18Root Enter() => Enter("18", UIManager.S_CASH_COVE_ROOM_VERTICAL, "m_DataItems0/m_EnterButton", "m_DataItems0/m_NumberText", "Game18/UIGame18Root").GetComponent<Game18.UIGame18Root>();
    Game18.UIGame18ScrollWhirlScp Reels => go.transform.Find("m_ScrollWhirlScp").GetComponent<Game18.UIGame18ScrollWhirlScp>();
    long Jetton => go.transform.Find("m_PlayerInfoScp").GetComponent<Game18.UIGame18PlayerInfo>().Jetton;

    [Fact]
    public void ASpinRunsTheReelsToTheDrawnSymbolsAndTheBalanceFollows()
    {
        Enter();
        long before = Coin;
        Press("m_SpinButton");
        CashCoveMessage spin = Next(p => p.nc == 1);
        // Example: 1000 coins before, iBet 50 costs 5, and a win of 20 gives curJetton 1015.
        Assert.Equal(before - spin.nv.iBet / 10 + spin.nv.iTotalWinScore, spin.nv.curJetton);
        // This cell is checked while the reels are still rolling.
        Assert.Equal(spin.nv.iLineBolck[4].Symbol, Reels.GetSymbol(spin.nv.iLineBolck[4].posX, spin.nv.iLineBolck[4].posY));
        Assert.True(Until(() => Reels.GetStatus() == Game18.UIGame18ScrollWhirlScp.ScrollStatus.Defalut, 10f));
        foreach (var cell in spin.nv.iLineBolck)   // the reels show the drawn symbols
            Assert.Equal(cell.Symbol, go.transform.Find("m_ScrollWhirlScp/m_CellImages" + (cell.posX * 3 + cell.posY)).GetComponent<Image>().sprite.name);
        Assert.Equal(spin.nv.curJetton, Jetton);
        Assert.True(Until(() => Coin == spin.nv.curJetton, 5f), Coin + " " + spin.nv.curJetton);   // the account's coins follow (asset change, cmd 5)
        Assert.Empty(EngineLoop.Errors);
    }

    /// The autos run until the stand-in draws free games (one spin in twenty): the main game's box hides, the free spins play out
    /// on their own with their multiplier, leaving is refused meanwhile, then the main game is back and the autos go on.
    [Fact]
    public void FreeGamesPlayOutTheirSpinsWithTheirMultiplierAndTheMainGameComesBack()
    {
        Game18.UIGame18Root root = Enter();
        for (int runs = 0; runs < 3 && !got.Exists(p => p.nc == 1 && p.nv.bHaveSmallGame); runs++)
        {
            Click("m_GameButtonScp/m_AutoTimesButtons3");   // 100, again should they pass without free games
            Next(p => p.nc == 15);
            // The wait's result is ignored. A run ends when free games are drawn or the autos text
            // empties (the run is used up), with at most 400 s per run.
            Until(() => got.Exists(p => p.nc == 1 && p.nv.bHaveSmallGame) || Text("m_GameButtonScp/m_AutoTimesText") == "", 400f);
        }
        Assert.True(got.Exists(p => p.nc == 1 && p.nv.bHaveSmallGame), "no free games in " + got.Count(p => p.nc == 1) + " spins");
        Assert.True(Until(() => got.Exists(p => p.nc == 2), 30f));
        Assert.False(Shown("MainGame"));
        Click("m_GameButtonScp/m_BackButton");   // no leave in the free games: a tip
        Assert.Equal(1, Logged("OpenTipsPage:" + LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_EVROLIA_FREEGAME_LEAVE_LIMIT)));
        // Free spins are over when the used count reaches the total.
        Assert.True(Until(() => got.FindLast(p => p.nc == 2) is CashCoveMessage last && last.pc.curUseFreeTimes == last.pc.curTotalFreeTimes, 300f));
        CashCoveMessage end = got.FindLast(p => p.nc == 2);
        Assert.Equal(end.pc.curUseFreeTimes + "/" + end.pc.curTotalFreeTimes, Text("m_GameTextScp/m_FreeTimesText"));
        // The multiplier's Current is one less than iTimes: iTimes 3 shows as 2.
        Assert.Equal(end.pc.iTimes - 1, go.transform.Find("m_TextForMultiplierScp").GetComponent<Game18.UIGame18TextForMultiplier>().Current);
        Assert.True(Until(() => root.CurGameStatus == CashCoveGameState.enGameState_In_CommonGame && Shown("MainGame"), 30f));
        Assert.Equal(end.pc.curJetton, Jetton);
        int spins = got.Count(p => p.nc == 1);
        Assert.True(Until(() => got.Count(p => p.nc == 1) > spins, 20f));   // the autos go on
        // The autos are cancelled before the test ends.
        Click("m_GameButtonScp/m_CancelAutoButton");
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void ASpinWithTooFewCoinsIsRefusedWithATipAndEndsAnAutoRun()
    {
        Game18.UIGame18Root root = Enter();
        // A spin sent would move LogicSeq, so an unchanged value means nothing was sent.
        int seq = root.LogicSeq;
        string shortage = "OpenTipsPage:" + LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_EVROLIA_TIPS_COIN_SHORTAGE);
        Receive("18", 17, new CashCoveProto.SC_SUBS_REFRESH_BALANCE { allPacketJetton = 0 });   // the coins spent elsewhere
        Press("m_SpinButton");
        Assert.Equal(seq, root.LogicSeq);   // no spin sent
        Assert.Equal(1, Logged(shortage));
        Click("m_GameButtonScp/m_AutoTimesButtons0");
        Assert.Equal(10, Next(p => p.nc == 15).pk.autoTimes);
        Assert.Equal(0, Next(p => p.nc == 15).pk.autoTimes);   // the run's first spin finds the coins short: the run is cancelled
        Assert.Equal(1, Logged(shortage));   // without a tip
        Assert.Empty(got.FindAll(p => p.nc == 1));
    }

    [Fact]
    public void AMessageOutOfSequenceIsNotShownAndTheGameIsAskedAgain()
    {
        Game18.UIGame18Root root = Enter();
        // Fifteen cells in five columns of three: i = 7 is posX 2, posY 1.
        var cells = Enumerable.Range(0, 15).Select(i => new CashCoveProto.SymbolInfo { Symbol = "FISH", posX = i / 3, posY = i % 3 }).ToArray();
        // logicSeq is three ahead of the game's count, so this message does not follow the last
        // one.
        Receive("18", 1, new CashCoveProto.SC_SUBS_GAME_START { logicSeq = root.LogicSeq + 3, curJetton = Coin, iBet = 10, iLineBolck = cells, winPayLineInfo = new CashCoveProto.winPayLine[0], periode = 7 });
        Assert.Equal(Game18.UIGame18ScrollWhirlScp.ScrollStatus.Defalut, Reels.GetStatus());   // the reels stay
        // After a message out of sequence, the count is reset to -1 until the game is sent again.
        Assert.Equal(-1, root.LogicSeq);
        Assert.Equal(1, Logged("ProcessNeedRevertGame"));   // the game asked again (cmd 51)
    }

    [Fact]
    public void BetStepsWrapAroundTheListAndTheNextSpinCostsTheChosenBet()
    {
        Enter();
        int[] bets = JsonUtility.FromJson<CashCoveProto.TableInfo>(LMMonoSingleton<LobbyManager>.GetInstance().GetRoomEnterBody().roomInfo.fixRoomPrivate).betArry;
        // The bet items show tenths as a float: a bet of 25 shows "2.5".
        Assert.Equal((bets[2] / 10f).ToString(), Text("m_GameButtonScp/m_BetItemTexts2"));
        Click("m_GameButtonScp/m_BetAddButton");
        // The room starts on the lowest bet, so one step up gives bets[1].
        Assert.Equal(bets[1], Next(p => p.nc == 10).ph.bet);
        Assert.Equal((bets[1] / 10f).ToString(), Text("m_GameTextScp/m_BetText"));
        Click("m_GameButtonScp/m_BetSubButton");
        // This steps back to the lowest, so the next step down wraps.
        Next(p => p.nc == 10);
        Click("m_GameButtonScp/m_BetSubButton");
        Assert.Equal(bets[bets.Length - 1], Next(p => p.nc == 10).ph.bet);   // below the lowest: the highest
        Click("m_GameButtonScp/m_BetAddButton");
        Assert.Equal(bets[0], Next(p => p.nc == 10).ph.bet);   // above the highest: the lowest
        Click("m_GameButtonScp/m_BetItemButtons2");
        Assert.Equal(bets[2], Next(p => p.nc == 10).ph.bet);
        Press("m_SpinButton");
        Assert.Equal(bets[2], Next(p => p.nc == 1).nv.iBet);
    }

    [Fact]
    public void AutoSpinsCountDownOnTheServerAndACancelStopsThem()
    {
        Enter();
        Click("m_GameButtonScp/m_AutoTimesButtons0");
        Assert.Equal(10, Next(p => p.nc == 15).pk.autoTimes);
        // The server counts the run down: 10 set, and the first spin reports 9.
        Assert.Equal(9, Next(p => p.nc == 1, 10f).nv.autoTimes);
        Assert.Equal(8, Next(p => p.nc == 1, 10f).nv.autoTimes);
        Click("m_GameButtonScp/m_CancelAutoButton");
        Assert.Equal(0, Next(p => p.nc == 15).pk.autoTimes);
        int spins = got.FindAll(p => p.nc == 1).Count;
        Wait(5f);
        Assert.InRange(got.FindAll(p => p.nc == 1).Count, spins, spins + 1);   // a spin already asked for may still come
    }

    [Fact]
    public void RefreshRulesAndLeavingToTheLobby()
    {
        Enter();
        Click("m_GameButtonScp/m_RefreshButton");
        Assert.Equal(Next(p => p.nc == 17).nt.allPacketJetton, Jetton);
        Click("m_GameButtonScp/m_RuleButton");
        Assert.True(TopPageIs(UIManager.S_CASH_COVE_RULE_VERTICAL));
        Click("m_GameButtonScp/m_BackButton");
        Assert.True(TopPageIs(UIManager.S_MESSAGEBOX));
        UIManager.GetCurTopPage().transform.Find("mOkButton").GetComponent<Button>().onClick.Invoke();
        Assert.True(Next(p => p.nc == 8).ot.result);
        Assert.True(Until(() => CoreEntry.GetCurStateName() == "CStateHome", 10f));
    }
}

public class Game19Tests : SlotTest<SuperDragonMessage>
{
    protected override int Sub(SuperDragonMessage p) => p.subCmd;
    Game19.UIGame19Root Enter() => Enter("19", UIManager.S_SUPER_DRAGON_ROOM_VERTICAL, "m_DataItems0/m_EnterButton", "m_DataItems0/m_NumberText", "Game19/UIGame19Root").GetComponent<Game19.UIGame19Root>();
    Game19.UIGame19ScrollWhirlScp Reels => go.transform.Find("m_ScrollWhirlScp").GetComponent<Game19.UIGame19ScrollWhirlScp>();

    [Fact]
    public void ASpinStopsTheReelsOnTheDrawnDragonsAndTheBalanceFollows()
    {
        Game19.UIGame19Root root = Enter();
        long before = go.transform.Find("m_PlayerInfoScp").GetComponent<Game19.UIGame19PlayerInfo>().Money;
        Press("m_SpinButton");
        SuperDragonMessage spin = Next(p => p.subCmd == 1);
        Assert.True(before - spin.gameStart.iBet / 10 + spin.gameStart.iTotalWinScore == spin.gameStart.curJetton, before + " " + spin.gameStart.iBet + " " + spin.gameStart.iTotalWinScore + " " + spin.gameStart.curJetton);
        // Symbol[2] of row 1 is reel 2's middle cell, the one GetSymbol(2, 1) reads.
        Assert.Equal(spin.gameStart.iLineBolck[1].Symbol[2], Reels.GetSymbol(2, 1));
        Assert.True(Until(() => Reels.GetStatus() == Game19.UIGame19ScrollWhirlScp.ScrollStatus.Stop, 10f));
        Assert.Equal("m_DragonSprites" + spin.gameStart.iLineBolck[1].Symbol[2], go.transform.Find("m_ScrollWhirlScp/m_CellImages7").GetComponent<Image>().sprite.name);   // reel 2, the middle row
        Assert.Equal(spin.gameStart.curJetton, go.transform.Find("m_PlayerInfoScp").GetComponent<Game19.UIGame19PlayerInfo>().Money);
        Assert.Empty(EngineLoop.Errors);
    }
    static SuperDragonProto.TableInfo Table() => JsonUtility.FromJson<SuperDragonProto.TableInfo>(LMMonoSingleton<LobbyManager>.GetInstance().GetRoomEnterBody().roomInfo.fixRoomPrivate);

    [Fact]
    public void HoldingAReelStopsItWhileTheOthersRoll()
    {
        Game19.UIGame19Root root = Enter();
        Press("m_SpinButton");
        Next(p => p.subCmd == 1);
        // A hold only counts while the reels roll, so the test waits for Scrolling before
        // clicking.
        Assert.True(Until(() => Reels.GetStatus() == Game19.UIGame19ScrollWhirlScp.ScrollStatus.Scrolling, 1f));
        Click("m_GameButtonScp/m_ReelButtons1");
        // Sub 19 lists the held reels.
        Assert.Equal(new[] { 1 }, Next(p => p.subCmd == 19).holdReel.haveHoldReel);
        Assert.True(Reels.IsReelStopped(1));
        Assert.False(Reels.IsReelStopped(0));
    }

    [Fact]
    public void AReelClickWhileTheReelsStandSpinsAndTheSpinButtonWhileTheyRollHoldsAllThree()
    {
        Game19.UIGame19Root root = Enter();
        Click("m_GameButtonScp/m_ReelButtons1");   // the reels stand: a spin, no hold
        Next(p => p.subCmd == 1);
        Assert.Empty(got.FindAll(p => p.subCmd == 19));
        Assert.True(Until(() => Reels.GetStatus() == Game19.UIGame19ScrollWhirlScp.ScrollStatus.Scrolling, 1f));
        Press("m_SpinButton");
        // The spin button while rolling holds all three reels at once.
        Assert.True(Until(() => got.Any(p => p.subCmd == 19 && p.holdReel.haveHoldReel.Length == 3), 5f));
        Assert.True(Reels.IsReelStopped(0) && Reels.IsReelStopped(1) && Reels.IsReelStopped(2));
    }

    [Fact]
    public void BetStepsAndAutoSpinsCountedDownAndStopped()
    {
        Game19.UIGame19Root root = Enter();
        int[] bets = Table().betArry;
        Click("m_GameButtonScp/m_BetSubButton");
        Assert.Equal(bets[bets.Length - 1], Next(p => p.subCmd == 10).changeBet.bet);   // below the lowest: the highest
        Click("m_GameButtonScp/m_BetItemButtons1");
        Assert.Equal(bets[1], Next(p => p.subCmd == 10).changeBet.bet);
        Click("m_GameButtonScp/m_AutoTimesButtons0");
        Assert.Equal(10, Next(p => p.subCmd == 15).setAutoTimes.autoTimes);
        var spin = Next(p => p.subCmd == 1, 10f).gameStart;
        Assert.Equal(9, spin.autoTimes);
        Assert.Equal(bets[1], spin.iBet);
        Click("m_GameButtonScp/m_StopAutoButton");   // the autos pause
        Assert.Equal("", Text("m_GameButtonScp/m_AutoTimesText"));
        int spins = got.FindAll(p => p.subCmd == 1).Count;
        Wait(5f);
        Assert.InRange(got.FindAll(p => p.subCmd == 1).Count, spins, spins + 1);
    }

    [Fact]
    public void RefreshTheRulesWithTheRoomsOddsAndLeaving()
    {
        Enter();
        Click("m_GameButtonScp/m_RefreshButton");
        Assert.Equal(Next(p => p.subCmd == 18).refreshBalance.allPacketJetton, go.transform.Find("m_PlayerInfoScp").GetComponent<Game19.UIGame19PlayerInfo>().Money);
        Click("m_GameButtonScp/m_RuleButton");
        Assert.True(TopPageIs(UIManager.S_SUPER_DRAGON_RULE_VERTICAL));
        Assert.Contains(Table().gameOddsList[2].odds.ToString(), UIManager.GetCurTopPage().transform.Find("m_OddsText2").GetComponent<Text>().text);
        Click("m_GameButtonScp/m_BackButton");
        UIManager.GetCurTopPage().transform.Find("mOkButton").GetComponent<Button>().onClick.Invoke();
        Assert.True(Until(() => CoreEntry.GetCurStateName() == "CStateHome", 10f));
    }

    /// The records button shows the record of the spin on the table (cmd 302, sub 17): its periode, bet, win and middle row.
    [Fact]
    public void TheRecordsButtonShowsTheLastSpinsBetWinAndDragons()
    {
        Enter();
        Press("m_SpinButton");
        var spin = Next(p => p.subCmd == 1).gameStart;
        Click("m_GameButtonScp/m_RecordButton");
        AssertRecordPage(UIManager.S_SUPER_DRAGON_RECORD_VERTICAL, spin.periode, spin.iTotalWinScore, spin.iBet, spin.iLineBolck[1].Symbol[2]);
    }

    /// The room page closes back to the hall's games; it lists the lowest room type's rooms (cmd 109); a type button lists that type's
    /// (cmd 211); a row enters its room.
    [Fact]
    public void TheRoomPageListsARoomTypesRoomsAndEntersTheOneClicked()
    {
        SceneHolds("19", "Game19/UIGame19Root");
        Transform hall = OpenHall();
        // its close button goes back to the hall's games
        OpenRoomPage(hall, "19", UIManager.S_SUPER_DRAGON_ROOM_VERTICAL).Find("m_CloseButton").GetComponent<Button>().onClick.Invoke();
        Assert.True(TopPageIs(UIManager.S_SLOT_MACHINE_ROOM_IN_LOBBY) && hall.Find("m_GameListRoot").gameObject.activeSelf);
        Frames(1);
        Transform page = OpenRoomPage(hall, "19", UIManager.S_SUPER_DRAGON_ROOM_VERTICAL);
        Text number = page.Find("m_DataItems1/m_NumberText").GetComponent<Text>();
        // The lowest room type is listed first; row 1 shows room 1902.
        Assert.True(Until(() => number.text == "1902", 5f));
        Button type1 = page.Find("m_RoomTypeButtons1").GetComponent<Button>();
        type1.onClick.Invoke();
        Assert.True(Until(() => number.text == "1912", 5f));
        // The chosen type's button is disabled while its rooms are listed.
        Assert.False(type1.interactable);
        page.Find("m_DataItems1/m_EnterButton").GetComponent<Button>().onClick.Invoke();
        Assert.True(Until(() => CoreEntry.GetCurStateName() == "CStateGame" && LMMonoSingleton<LobbyManager>.GetInstance().GetRoomEnterBody()?.roomid == "1912", 10f));
    }
}

public class Game20Tests : SlotTest<SuperDragonDeluxeProto.DataPackOneNtf>
{
    protected override int Sub(SuperDragonDeluxeProto.DataPackOneNtf p) => p.enMT;
    Game20.UIGame20Root Enter() => Enter("20", UIManager.S_SUPER_DRAGON_DELUXE_ROOM_VERTICAL, "m_DataItems0/m_EnterButton", "m_DataItems0/m_NumberText", "Game20/UIGame20Root").GetComponent<Game20.UIGame20Root>();
    Game20.UIGame20ScrollWhirlScp Reels => go.transform.Find("m_ScrollWhirlScp").GetComponent<Game20.UIGame20ScrollWhirlScp>();
    long Balance => go.transform.Find("m_PlayerInfoScp").GetComponent<Game20.UIGame20PlayerInfo>().Balance;

    [Fact]
    public void ASpinStopsTheReelsOnTheDrawnDragonsAndTheBalanceFollows()
    {
        Enter();
        long before = Balance;
        Press("m_SpinButton");
        var spin = Next(p => p.enMT == 1)._t_S_Start;
        Assert.Equal(before - spin.iBet / 10 + spin.iTotalWinScore, spin.curJetton);
        // After a spin this game rests in Init; game 19 rests in Stop, and game 18 in Defalut.
        Assert.True(Until(() => Reels.GetScrollStatus() == Game20.UIGame20ScrollWhirlScp.ScrollStatus.Init, 15f));
        // Here reel 2's cells sit under m_NewAniForScroll2.
        Assert.Equal("m_DragonSprites" + spin.iLineBolck[1].Symbol[2], go.transform.Find("m_ScrollWhirlScp/m_NewAniForScroll2/m_CellImages7").GetComponent<Image>().sprite.name);   // reel 2, the middle row
        Assert.Equal(spin.curJetton, Balance);
        Assert.Empty(EngineLoop.Errors);
    }
    /// A hold toggle while the reels stand spins; while they roll it holds its reel (sub 19), the others stop in turn, and the
    /// next spin can be played.
    [Fact]
    public void HoldingAReelWhileTheReelsRollStopsThemAndTheNextSpinPlays()
    {
        Enter();
        Hold(0);   // still: a spin
        Next(p => p.enMT == 1);
        Assert.True(Until(() => Reels.GetScrollStatus() == Game20.UIGame20ScrollWhirlScp.ScrollStatus.Scrolling, 1f));
        Hold(2);
        Assert.Equal(new[] { 2 }, Next(p => p.enMT == 19)._t_S_HoldReel.haveHoldReel);
        Assert.True(Until(() => Reels.GetScrollStatus() == Game20.UIGame20ScrollWhirlScp.ScrollStatus.Init, 15f));
        Press("m_SpinButton");
        Next(p => p.enMT == 1);
    }

    /// A click on a reel's hold toggle (one still lit from the last round's hold is clicked off first).
    void Hold(int reel)
    {
        var toggle = go.transform.Find("m_GameButtonScp/m_HoldToggles" + reel).GetComponent<Toggle>();
        // Each click flips the toggle, so a toggle still on from an earlier hold would be turned
        // off by a single click.
        if (toggle.isOn) toggle.OnPointerClick(new UnityEngine.EventSystems.PointerEventData(null));
        toggle.OnPointerClick(new UnityEngine.EventSystems.PointerEventData(null));
    }

    [Fact]
    public void BetStepsAutoSpinsAndARefresh()
    {
        Enter();
        int[] bets = JsonUtility.FromJson<SuperDragonDeluxeProto.TableInfo>(LMMonoSingleton<LobbyManager>.GetInstance().GetRoomEnterBody().roomInfo.fixRoomPrivate).betArry;
        Click("m_GameButtonScp/m_BetItemButtons3");
        Assert.Equal(bets[3], Next(p => p.enMT == 10)._t_S_ChangeBroadBet.bet);
        Click("m_GameButtonScp/m_BetAddButton");
        // This relies on the room having at least five bets.
        Assert.Equal(bets[4], Next(p => p.enMT == 10)._t_S_ChangeBroadBet.bet);
        Click("m_GameButtonScp/m_AutoTimesButtons0");
        Assert.Equal(10, Next(p => p.enMT == 15)._t_S_SetAutoTimes.autoTimes);
        var spin = Next(p => p.enMT == 1, 10f)._t_S_Start;
        Assert.Equal(9, spin.autoTimes);
        Assert.Equal(bets[4], spin.iBet);
        Click("m_GameButtonScp/m_StopAutoButton");
        Assert.Equal(0, Next(p => p.enMT == 15)._t_S_SetAutoTimes.autoTimes);
        Assert.True(Until(() => Reels.GetScrollStatus() == Game20.UIGame20ScrollWhirlScp.ScrollStatus.Init, 15f));
        Click("m_GameButtonScp/m_RefreshButton");
        Assert.Equal(Next(p => p.enMT == 18)._t_S_RefreshBalance.allPacketJetton, Balance);
    }

    [Fact]
    public void TheRulesShowTheRoomsOddsAndLeaving()
    {
        Enter();
        var odds = JsonUtility.FromJson<SuperDragonDeluxeProto.TableInfo>(LMMonoSingleton<LobbyManager>.GetInstance().GetRoomEnterBody().roomInfo.fixRoomPrivate).gameOddsList;
        Click("m_GameButtonScp/m_RuleButton");
        Assert.True(TopPageIs(UIManager.S_SUPER_DRAGON_DELUXE_RULE_VERTICAL));
        Transform page = UIManager.GetCurTopPage().transform;
        // The text is named by the entry's type: type 5 reads m_OddsText5.
        Assert.Contains(odds[4].odds.ToString(), page.Find("m_OddsText" + odds[4].type).GetComponent<Text>().text);
        page.Find("m_RuleCloseButton").GetComponent<Button>().onClick.Invoke();
        Assert.False(TopPageIs(UIManager.S_SUPER_DRAGON_DELUXE_RULE_VERTICAL));
        Click("m_GameButtonScp/m_BackButton");
        UIManager.GetCurTopPage().transform.Find("mOkButton").GetComponent<Button>().onClick.Invoke();
        Assert.True(Until(() => CoreEntry.GetCurStateName() == "CStateHome", 10f));
    }

    /// The records button shows the record of the spin on the table (cmd 302, sub 17): its periode, bet, win and middle row.
    [Fact]
    public void TheRecordsButtonShowsTheLastSpinsBetWinAndDragons()
    {
        Enter();
        Press("m_SpinButton");
        var spin = Next(p => p.enMT == 1)._t_S_Start;
        Click("m_GameButtonScp/m_RecordButton");
        AssertRecordPage(UIManager.S_SUPER_DRAGON_DELUXE_RECORD_VERTICAL, spin.periode, spin.iTotalWinScore, spin.iBet, spin.iLineBolck[1].Symbol[2]);
    }

    [Fact]
    public void AGoldDragonWinShowsItsOddsAndPays()
    {
        Enter();
        var odds = JsonUtility.FromJson<SuperDragonDeluxeProto.TableInfo>(LMMonoSingleton<LobbyManager>.GetInstance().GetRoomEnterBody().roomInfo.fixRoomPrivate).gameOddsList;
        SuperDragonDeluxeProto.SC_SUBS_GAME_START spin = null;
        for (int i = 0; i < 20 && (spin == null || spin.winType < 5); i++)   // a gold dragon among three in the middle row: about one spin in three
        {
            Press("m_SpinButton");
            spin = Next(p => p.enMT == 1)._t_S_Start;
            Assert.True(Until(() => Reels.GetScrollStatus() == Game20.UIGame20ScrollWhirlScp.ScrollStatus.Init, 15f));
        }
        Assert.InRange(spin.winType, 5, 6);
        Assert.Contains(4, spin.iLineBolck[1].Symbol);
        // The win is odds times the bet, then divided by ten: odds 20 on iBet 100 pays 200.
        Assert.Equal(odds[spin.winType - 1].odds * spin.iBet / 10, spin.iTotalWinScore);
        string shown = go.transform.Find("m_GameTextScp/m_FreeGameAddText").GetComponent<Text>().text;
        Assert.Contains("Odds : " + odds[spin.winType - 1].odds, shown);
        // Only type 5 is named Gold on the text.
        if (spin.winType == 5) Assert.Contains("WinType: Gold", shown);
        Assert.Equal(spin.curJetton, Balance);
        Assert.Empty(EngineLoop.Errors);
    }
}

public class Game21Tests : SlotTest<BirdsPartyProto.GameProto>
{
    protected override int Sub(BirdsPartyProto.GameProto p) => p.subcmd;
    Game21.UIGame21Root Enter() => Enter("21", UIManager.S_BIRDS_PARTY_ROOM_VERTICAL, "m_DataItems0/m_EnterButton", "m_DataItems0/m_NumberText", "Game21/UIGame21Root").GetComponent<Game21.UIGame21Root>();
    Game21.UIGame21MidSprite Grid => go.transform.Find("m_MidSpriteScp").GetComponent<Game21.UIGame21MidSprite>();

    /// The bet menu's button, then the menu's bet of that index.
    void ChooseBet(int index)
    {
        Click("m_UIScp/m_BetMenuRootBtn");
        Click("m_UIScp/m_BetMenuRoot/" + index);
    }

    Game21.UIGame21SpinButton SpinButton => go.transform.Find("m_SpinButtonScp").GetComponent<Game21.UIGame21SpinButton>();

    /// A press held past the long-press time: it turns the long (repeating) spins on or off.
    void LongPress()
    {
        SpinButton.OnPointerDown(new UnityEngine.EventSystems.PointerEventData(null));
        // A hold of 1.2 s counts as a long press.
        Wait(1.2f);
        SpinButton.OnPointerUp(new UnityEngine.EventSystems.PointerEventData(null));
    }

    [Fact]
    public void TheBetFromTheMenuAndALongPressSpinsOnUntilPressedAgain()
    {
        Game21.UIGame21Root root = Enter();
        int[] bets = JsonUtility.FromJson<BirdsPartyProto.TableInfo>(LMMonoSingleton<LobbyManager>.GetInstance().GetRoomEnterBody().roomInfo.fixRoomPrivate).betArry;
        ChooseBet(2);
        Assert.Equal(bets[2], Next(p => p.subcmd == 10).changeBet.bet);
        LongPress();
        Assert.Equal(Game21.UIGame21SpinButton.EnClickStatus.LongStatus, SpinButton.ClickStatus);
        Assert.Equal(bets[2], Next(p => p.subcmd == 1).gameStart.iBet);
        Next(p => p.subcmd == 1, 15f);   // and again, by itself
        // pressed in the round's settlement and held past its end: the autos stop, a short press spins
        Assert.True(Until(() => SpinButton.ButtonStatus == Game21.UIGame21SpinButton.EnButtonStatus.StopSettlement, 15f));
        LongPress();
        // A second long press ends the long spins and sets the button back to short presses.
        Assert.Equal(Game21.UIGame21SpinButton.EnClickStatus.SortStatus, SpinButton.ClickStatus);
        // The first 3 s let a spin already under way finish; after that, 5 s must pass with no new
        // spin.
        Wait(3f);
        int spins = got.FindAll(p => p.subcmd == 1).Count;
        Wait(5f);
        Assert.Equal(spins, got.FindAll(p => p.subcmd == 1).Count);
        Press("m_SpinButtonScp");
        Next(p => p.subcmd == 1);
    }

    static BirdsPartyProto.SymbolInfo Bird(int x, int y, int symbol) => new BirdsPartyProto.SymbolInfo { posx = x, posy = y, symbol = symbol };

    /// A grid of size x size birds: column 0 given (with the birds that drop in above it), the others 3 and 4 by turns.
    static BirdsPartyProto.SymbolInfo[] Birds(int size, params int[] column0) =>
        column0.Select((b, y) => Bird(0, y, b)).Concat(Enumerable.Range(size, size * size - size).Select(i => Bird(i / size, i % size, 3 + i % size % 2))).ToArray();

    bool LevelShown(int level) => go.transform.Find("m_UIScp/Level" + level).gameObject.activeSelf;

    [Fact]
    public void ACascadeExplodesEachWinInTurnTheBirdsAboveDropAndTheCountedBirdsRaiseTheLevel()
    {
        Game21.UIGame21Root root = Enter();
        int seq = root.LogicSeq;
        Assert.True(LevelShown(1));
        // column 0: three 1s, three 2s above them (they drop in), then the 2s go too
        var first = new BirdsPartyProto.DelSymbolList { allPoint = new[] { Bird(0, 0, 1), Bird(0, 1, 1), Bird(0, 2, 1) }, winScore = 3 };
        var second = new BirdsPartyProto.DelSymbolList { allPoint = new[] { Bird(0, 0, 2), Bird(0, 1, 2), Bird(0, 2, 2) }, winScore = 3 };
        // seq + 1 follows the game's count, so the message is played. With stage 2 and 2 of 15
        // birds counted, the level text reads "2 / 15".
        Receive("21", 1, new BirdsPartyProto.SC_SUBS_GAME_START { logicSeq = seq + 1, curJetton = Coin, iBet = 10, iTotalWinScore = 6, lastStage = 1, curStage = 2,
            curStageSymbol = 1, curStageSymbolCnt = 2, curStageSymbolTotal = 15, allSymbol = Birds(3, 1, 1, 1, 2, 2, 2), delInfo = new[] { first, second } });
        Assert.Equal(-1, Grid.GetSymbol(0, 0));   // the first win exploded
        Assert.True(Until(() => Grid.GetSymbol(0, 0) == 2, 5f));   // the 2s above dropped
        Assert.True(Until(() => Grid.GetSymbol(0, 0) == -1, 5f));   // the second win gone: the column is empty
        // Column 1 row 0 is bird 3, set by Birds.
        Assert.Equal(3, Grid.GetSymbol(1, 0));
        Assert.True(Until(() => LevelShown(2), 10f));   // the level's eliminate and switch played
        Assert.False(LevelShown(1));
        Assert.Equal("2 / 15", go.transform.Find("m_UIScp/m_LevelInfoText").GetComponent<Text>().text);
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void TheTopLevelLeadsIntoFreeGamesWithTheirMultiplierAndBack()
    {
        Game21.UIGame21Root root = Enter();
        int seq = root.LogicSeq;
        string Shown(string path) => go.transform.Find("m_UIScp/" + path).GetComponent<Game18.UIGame18ImageNumberText>().text;
        // lastStage 4 is the top level, whose grid has 4 + 2 = 6 columns. freeGameOverride 2 is
        // the count the trigger shows.
        Receive("21", 1, new BirdsPartyProto.SC_SUBS_GAME_START { logicSeq = seq + 1, curJetton = Coin, iBet = 10, lastStage = 4, curStage = 1, bHaveSmallGame = true,
            freeGameOverride = 2, curStageSymbol = 1, curStageSymbolTotal = 15, allSymbol = Birds(6, 1, 2, 1, 2, 1, 2) });
        Assert.Equal(6, Grid.ColumnCount);
        Assert.True(Until(() => root.LogicSeq == seq + 2, 15f));   // the trigger played, the first free game asked for (sub 2)
        Assert.False(SpinButton.gameObject.activeSelf);
        Assert.Equal("2", Shown("m_FreeTriggerText"));
        Click("m_UIScp/m_BackBtn");   // no leave in the free games: a tip
        Assert.Equal(1, Logged("OpenTipsPage:" + LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_EVROLIA_FREEGAME_LEAVE_LIMIT)));
        var win = new BirdsPartyProto.DelSymbolList { allPoint = new[] { Bird(0, 0, 1), Bird(0, 2, 1), Bird(1, 0, 1) }, winScore = 6 };
        // The first of two free games, with a win of 6 on top of the coins.
        Receive("21", 2, new BirdsPartyProto.SC_SUBS_GAME_SMALLGAME_START { logicSeq = seq + 2, curJetton = Coin + 6, curTotalFreeTimes = 2, curUseFreeTimes = 1, iTotalWinScore = 6,
            curStage = 1, curStageSymbol = 1, curStageSymbolTotal = 15, freeGameOverride = 2, allSymbol = Birds(3, 1, 2, 1), delInfo = new[] { win } });
        Assert.Equal("1", Shown("m_FreeGameCurText"));
        Assert.Equal("2", Shown("m_FreeGameTotalText"));
        Assert.Equal("2", Shown("m_FreeMultiText"));
        Assert.True(Until(() => root.LogicSeq == seq + 3, 15f));   // the next free game asked for by itself
        Receive("21", 2, new BirdsPartyProto.SC_SUBS_GAME_SMALLGAME_START { logicSeq = seq + 3, curJetton = Coin + 6, curTotalFreeTimes = 2, curUseFreeTimes = 2, iTotalWinScore = 6,
            curStage = 1, curStageSymbol = 1, curStageSymbolTotal = 15, freeGameOverride = 2, allSymbol = Birds(3, 2, 1, 2) });
        Assert.True(Until(() => SpinButton.gameObject.activeSelf, 15f));   // the last free game ends them: back to the common game
        Assert.True(LevelShown(1));
        // This holds while the account's coins are what they were when the messages were built.
        Assert.Equal(Coin + 6, go.transform.Find("m_PlayerInfoScp").GetComponent<Game21.UIGame21PlayerInfo>().Jetton);
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void WhileTheBirdsPlayNeitherASpinNorABetStepIsSentAndAStepBelowTheLowestGoesToTheHighest()
    {
        Game21.UIGame21Root root = Enter();
        int[] bets = JsonUtility.FromJson<BirdsPartyProto.TableInfo>(LMMonoSingleton<LobbyManager>.GetInstance().GetRoomEnterBody().roomInfo.fixRoomPrivate).betArry;
        Button reduce = go.transform.Find("m_UIScp/m_BetReduceBtn").GetComponent<Button>();
        Press("m_SpinButtonScp");
        Next(p => p.subcmd == 1);
        int seq = root.LogicSeq;
        Press("m_SpinButtonScp");
        reduce.onClick.Invoke();
        // Neither the second press nor the bet step moved the count.
        Assert.Equal(seq, root.LogicSeq);   // nothing sent while the grid plays
        Assert.True(Until(() => Grid.GetContentCurrentStatus() == Game21.UIGame21MidSprite.enContentStatus.Default, 15f));
        ChooseBet(0);
        Assert.Equal(bets[0], Next(p => p.subcmd == 10).changeBet.bet);
        reduce.onClick.Invoke();
        Assert.Equal(bets[bets.Length - 1], Next(p => p.subcmd == 10).changeBet.bet);
        // Only the first press sent a spin.
        Assert.Empty(got.FindAll(p => p.subcmd == 1).Skip(1));
    }

    [Fact]
    public void ASpinDropsTheDrawnBirdsExplodesTheWinsAndTheBalanceFollows()
    {
        Enter();
        long before = go.transform.Find("m_PlayerInfoScp").GetComponent<Game21.UIGame21PlayerInfo>().Jetton;
        Press("m_SpinButtonScp");
        var spin = Next(p => p.subcmd == 1).gameStart;
        // Unlike games 18 to 20, the full iBet is taken here, not a tenth: 1000 before, iBet 10, a
        // win of 4 gives 994.
        Assert.Equal(before - spin.iBet + spin.iTotalWinScore, spin.curJetton);
        int size = spin.lastStage + 2;   // the grid of the level played; the top level's columns are turned by one
        Assert.Equal(size, Grid.ColumnCount);
        var hit = new HashSet<int>(Array.ConvertAll(spin.delInfo, d => d.allPoint).SelectMany(p => p).Select(p => p.posx));
        foreach (var cell in spin.allSymbol)
        {
            // The top level's grid is turned by one column. With size 6, posx 0 shows in column 5
            // and posx 3 in column 2; lower levels keep posx as it is.
            int column = spin.lastStage == 4 ? (cell.posx + size - 1) % size : cell.posx;
            if (!hit.Contains(column))   // a column without explosions keeps its birds (the root has turned the explosions' columns too)
                Assert.Equal(cell.symbol, Grid.GetSymbol(column, cell.posy));
        }
        Assert.True(Until(() => Grid.GetContentCurrentStatus() == Game21.UIGame21MidSprite.enContentStatus.Default, 15f));
        Assert.Equal(spin.curJetton, go.transform.Find("m_PlayerInfoScp").GetComponent<Game21.UIGame21PlayerInfo>().Jetton);
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void TheRoundsWinShowsWhatTheSpinWonNotItsStake()
    {
        Game21.UIGame21Root root = Enter();
        Press("m_SpinButtonScp");
        var spin = Next(p => p.subcmd == 1).gameStart;
        Frames(1);
        // The round's win is iTotalWinScore times the room's score, formatted as a balance.
        Assert.Equal(StringUtils.FormatBalanceStr(spin.iTotalWinScore * root.RoomScore), Text("m_PlayerInfoScp/m_ScoreWinText"));
    }

    [Fact]
    public void TheRulesOpenAndLeavingGoesBackToTheLobby()
    {
        Enter();
        Click("m_UIScp/m_RuleBtn");
        Assert.True(TopPageIs(UIManager.S_BIRDS_PARTY_RULE_VERTICAL));
        UIManager.GetCurTopPage().transform.Find("m_RuleCloseButton").GetComponent<Button>().onClick.Invoke();
        Assert.False(TopPageIs(UIManager.S_BIRDS_PARTY_RULE_VERTICAL));
        Click("m_UIScp/m_BackBtn");
        UIManager.GetCurTopPage().transform.Find("mOkButton").GetComponent<Button>().onClick.Invoke();
        Assert.True(Until(() => CoreEntry.GetCurStateName() == "CStateHome", 10f));
    }
}

/// Game 25 has no network: its root is put on a GameObject (the host's part) and its reels and rule page driven.
public class Game25Tests : ProgramTest
{
    UIGame25Root Enter()
    {
        StartProgram();
        LogIn();
        // The root comes straight from its prefab, with no scene or server; two frames let it set
        // itself up.
        var root = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Game25/UIGame25Root")).GetComponent<UIGame25Root>();
        Frames(2);
        return root;
    }

    /// The icons a reel shows, top to bottom.
    static List<string> Shown(UIGame25ScrollItem reel)
    {
        // The reel's icons are read from its private field item.
        var items = (Transform[])typeof(UIGame25ScrollItem).GetField("item", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(reel);
        // The icons are ordered top to bottom by local height.
        return items.OrderByDescending(t => t.localPosition.y).Select(t => t.Find("Image").GetComponent<Image>().sprite.name).ToList();
    }

    /// The given symbols, in order, among the icons the reel shows.
    static void AssertShows(int[] symbols, UIGame25ScrollItem reel)
    {
        List<string> shown = Shown(reel);
        int at = 0;
        // This checks for a subsequence: the given symbols must appear in order, and other icons
        // may sit around them.
        foreach (string icon in shown) if (at < symbols.Length && icon == "m_BothScrollIcon" + symbols[at]) at++;
        Assert.True(at == symbols.Length, string.Join(",", symbols) + " in " + string.Join(" ", shown));
    }

    static readonly int[][] Given = { new[] { 1, 2, 3 }, new[] { 4, 5, 6 }, new[] { 7, 0, 1 } };

    [Fact]
    public void TheReelsSpinAndStopOnTheGivenSymbols()
    {
        UIGame25Root root = Enter();
        var reels = root.GetComponentsInChildren<UIGame25ScrollItem>();
        Assert.Equal(3, reels.Length);
        root.Spin(Given);
        Assert.True(root.IsScrolling);
        // The reels are still rolling after 2 s, so the spin has not ended at once.
        Wait(2f);
        Assert.True(root.IsScrolling);
        Assert.True(Until(() => !root.IsScrolling, 20f));
        for (int i = 0; i < reels.Length; i++) AssertShows(Given[i], reels[i]);
        Wait(1f);   // the reels' last bounce moves no icon
        for (int i = 0; i < reels.Length; i++) AssertShows(Given[i], reels[i]);
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void ASkipStopsTheRollingReelsAtOnceOnTheGivenSymbols()
    {
        UIGame25Root root = Enter();
        var reels = root.GetComponentsInChildren<UIGame25ScrollItem>();
        root.Spin(Given);
        Wait(1.5f);
        root.Skip();
        Assert.True(Until(() => !root.IsScrolling, 2f));
        Assert.False(reels[2].GetLoopFinishState());   // short of its last turns
        for (int i = 0; i < reels.Length; i++) AssertShows(Given[i], reels[i]);
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void TheRuleShowsEachSymbolsOddsOnTwoPages()
    {
        UIGame25Root root = Enter();
        // Type t pays t * 10, so type 3 pays 30.
        var odds = Enumerable.Range(1, 8).Select(t => new NostrumProto.GameOddsUnit { type = t, odds = t * 10 }).ToArray();
        root.SetOdds(odds);
        root.OpenRule();
        Assert.True(TopPageIs(UIManager.S_GAME25_RULE));
        Transform page = UIManager.GetCurTopPage().transform;
        Frames(2);
        // Slot n of the rule page shows type n + 1: imgAll2 shows 30, and imgAllS7 shows 80.
        Assert.Equal("m_BothScrollIcon2", page.Find("imgAll2").GetComponent<Image>().sprite.name);
        Assert.Equal("30", page.Find("imgAll2/TextCoin").GetComponent<Text>().text);
        Assert.Equal("80", page.Find("imgAllS7/TextCoin").GetComponent<Text>().text);
        Assert.Equal("1/2", page.Find("pageTxt").GetComponent<Text>().text);
        page.Find("nextBtn").GetComponent<Button>().onClick.Invoke();
        Assert.Equal("2/2", page.Find("pageTxt").GetComponent<Text>().text);
        Assert.False(page.Find("page1").gameObject.activeSelf);
        Assert.True(page.Find("page2").gameObject.activeSelf);
        page.Find("nextBtn").GetComponent<Button>().onClick.Invoke();   // no page after the last
        // The S copies of the page controls follow the same page.
        Assert.Equal("2/2", page.Find("pageTxtS").GetComponent<Text>().text);
        page.Find("previousBtnS").GetComponent<Button>().onClick.Invoke();
        Assert.Equal("1/2", page.Find("pageTxt").GetComponent<Text>().text);
        Assert.True(page.Find("page1S").gameObject.activeSelf);
        Assert.False(page.Find("page2S").gameObject.activeSelf);
    }
}
