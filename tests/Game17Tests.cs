/*
 * Drives the five-dragon slot game through its UI and checks each screen against the fk records
 * gathered in the got list, which are picked out by their nc value. There are two game roots. The
 * new one is reached through the hall's room rows by EnterNew; the old one is entered straight
 * from the lobby by EnterOldRoom and EnterOld. Each entry helper first finishes whatever round the
 * table's gameStatus shows is still open, so later spins start from the plain game. The helpers
 * must run in order: enter first, then Spin or OldSpin, then PlayOut or OldPlayOut. They share
 * state through the go, newRoot, oldRoot and coinBefore fields.
 */
using System.Collections.Generic;
using Dragons5Proto;
using Game17New;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// Game 17, the five-dragon slots: the new root (1017) from the slot hall's five-dragon item and a room row; the old one (17), which
/// no page of the program enters (README), from the lobby's room enter.
public class Game17Tests : SlotTest<fk>
{
    /// <summary>
    /// Gives the base class each fk's nc, the value every Next call and every got search in this
    /// class selects on.
    /// </summary>
    protected override int Sub(fk p) => p.nc;

    /// <summary>
    /// Matches on nc alone; seconds is passed through unchanged, so the default stays 5 unless a
    /// caller gives another value.
    /// </summary>
    fk Next(int nc, float seconds = 5f) => Next(p => p.nc == nc, seconds);

    /// <summary>
    /// Returns the root's GameObject only after the program's state name is CStateGame and an old
    /// root exists in the scene. The two extra frames come before any test reads its texts.
    /// </summary>
    GameObject EnterOldRoom()
    {
        SceneHolds("17", "Game17/UIGame17Root");
        StartProgram();
        LogIn();
        // The listener casts each event-9 payload to fk and adds it to got. This entry path
        // registers it here, so the old-room tests depend on this line for every Next and got
        // search they make.
        LMMonoSingleton<GlobalEventNotify>.GetInstance().AddEventListener(9, (id, data) => got.Add((fk)data));
        LMMonoSingleton<LobbyManager>.GetInstance().EnterGame("17", "1701", -1);
        // The condition stores the found root in go as a side effect, so go is set whenever the
        // wait succeeds.
        Assert.True(Until(() => CoreEntry.GetCurStateName() == "CStateGame" && (go = Object.FindObjectOfType<Evrolia.UIGame17Root>()?.gameObject) != null, 10f));
        Frames(2);
        return go;
    }

    /// <summary>
    /// Set only by EnterNew and read by PlayFreeGames and TurnCards, so those two helpers need
    /// EnterNew to have run first in the same test.
    /// </summary>
    UIGame17NewRoot newRoot;

    UIGame17NewRoot EnterNew()
    {
        newRoot = Enter("1017", "UIRoomFiveDragonNewForVertical", "0/m_PlayButton", "0/m_NumText", "Game17/UIGame17NewRoot").GetComponent<UIGame17NewRoot>();
        // The room's opening state counts as arrived once an fk with nc 3 has been gathered.
        Assert.True(Until(() => got.Exists(p => p.nc == 3), 5f));
        int status = Table().gameStatus;   // a round an earlier test left (the machine is the player's, in both rooms)
        // Status 3 is finished by choosing a dragon, 2 by waiting up to 300 s for the common game,
        // and 4 by turning cards. Any other status is left as it is.
        if (status == 3) PlayFreeGames();
        else if (status == 2) Assert.True(Until(() => newRoot.GetCurGameStatus() == GameState.enGameState_In_CommonGame, 300f));
        else if (status == 4) TurnCards();
        return newRoot;
    }

    /// <summary>
    /// Parses the room-enter answer's fixRoomPrivate JSON into a TableInfo on every call. The
    /// values therefore reflect the most recent room entry, not a cached copy.
    /// </summary>
    static TableInfo Table() => JsonUtility.FromJson<TableInfo>(LMMonoSingleton<LobbyManager>.GetInstance().GetRoomEnterBody().roomInfo.fixRoomPrivate);

    /// The slot hall (the lobby's tile 17): the games the server lists (cmd 215) with their players and the five dragons' pools; a game
    /// it does not list stays hidden and opens nothing; the hall's bank button opens the bank.
    [Fact]
    public void TheSlotHallShowsTheServersGamesWithTheirPlayersAndPoolsAndOpensTheBank()
    {
        Transform hall = OpenHall();
        Transform dragons = hall.Find("m_DragonScroll/Content/17");   // the new five dragons' item (1017) is shown under the old game id
        Assert.True(Until(() => dragons.Find("m_HaveGameAndShowRoot").gameObject.activeSelf, 5f));
        // The hall item's player count must parse as an int between 5 and 100 inclusive.
        Assert.InRange(int.Parse(dragons.Find("m_TotalPlayerText").GetComponent<Text>().text), 5, 100);
        Assert.True(Until(() => long.Parse(dragons.Find("m_TopImgText").GetComponent<UIGame17NewImageNumberText>().text) >= 800000000, 5f));   // the grand jackpot, counted up
        Transform gems = hall.Find("m_DragonScroll/Content/25");
        // Game 25 is not in the server's list, so only its no-game root is active.
        Assert.True(gems.Find("m_NoGameAndHideRoot").gameObject.activeSelf);
        Assert.False(gems.Find("m_HaveGameAndShowRoot").gameObject.activeSelf);
        // Three clicks on the unlisted game's button must leave the hall page on top, which shows
        // the clicks open nothing.
        for (int i = 0; i < 3; i++) gems.Find("m_Button").GetComponent<Button>().onClick.Invoke();
        Assert.True(TopPageIs(UIManager.S_SLOT_MACHINE_ROOM_IN_LOBBY));
        // the five dragons' room page goes back to the hall's games
        OpenRoomPage(hall, "17", "UIRoomFiveDragonNewForVertical").Find("m_CloseButton").GetComponent<Button>().onClick.Invoke();
        // Closing the room page must both keep the hall on top and bring back its game list.
        Assert.True(TopPageIs(UIManager.S_SLOT_MACHINE_ROOM_IN_LOBBY) && hall.Find("m_GameListRoot").gameObject.activeSelf);
        hall.Find("m_BankButton").GetComponent<Button>().onClick.Invoke();
        Assert.True(TopPageIs(UIManager.S_BANK_VERTICAL));
        // Exactly one logged line carries "cmd":98 once the bank page opens.
        Assert.True(Until(() => Logged("\"cmd\":98") == 1, 5f));   // the bank's rule asked
    }

    /// The hall's records button: the records page lists today's records (a new player's deposit by the hall's bank button).
    [Fact]
    public void TheSlotHallsRecordsButtonListsTodaysRecords()
    {
        StartProgram();
        // A freshly registered account keeps the records list to the one deposit this test makes.
        AccountTests.Register();
        OpenGameTile("17");
        Assert.True(Until(() => UIRoomSlotMachine.GetInstance() != null, 5f));
        Transform hall = UIRoomSlotMachine.GetInstance().transform;
        Frames(1);   // the hall's Start registers its buttons
        hall.Find("m_BankButton").GetComponent<Button>().onClick.Invoke();
        // The bank's page is whatever page is on top after the click; the account registration and
        // the 5000 deposit both happen on it.
        GameObject bank = BankTests.RegisterAccount(UIManager.GetCurTopPage());
        BankTests.Deposit(bank, "5000");
        bank.transform.Find("m_BackButtonV").GetComponent<Button>().onClick.Invoke();
        hall.Find("m_BankRecordButton").GetComponent<Button>().onClick.Invoke();
        GameObject records = Object.FindObjectOfType<UIBankRecordPage>().gameObject;   // (the loading page above it till the answer)
        Assert.Equal(UIManager.S_BANKRECVORD, records.name);
        Transform rows = records.transform.Find("mItemContent");
        // Exactly one row is expected, the deposit made a few lines earlier.
        Assert.True(Until(() => rows.childCount == 1, 5f));
        Assert.Equal("Deposit", rows.GetChild(0).Find("depositWithdraw").GetComponent<Text>().text);
        Assert.Equal("5000", rows.GetChild(0).Find("amount").GetComponent<Text>().text);
        // The request is matched with today's local date formatted as yyyy-MM-dd, for example a
        // date string such as 2024-03-09, and must be logged exactly once.
        Assert.Equal(1, Logged("\"actionId\":40,\"date\":\"" + System.DateTime.Today.ToString("yyyy-MM-dd") + "\""));
        records.transform.Find("mBackButton").GetComponent<Button>().onClick.Invoke();
        Frames(1);
        // UnityEngine.Object converts to false once destroyed, so this asserts that the back
        // button removed the records page after one frame.
        Assert.False(records);
    }

    /// Another player at the first machine: its row shows the player and watches; the watcher sees the player's spin.
    [Fact]
    public void AMachineInPlayIsWatchedFromItsRowAndShowsThePlayersSpin()
    {
        // The using declaration disposes the other player when the test ends, so it does not hold
        // the machine during later tests.
        using var other = new OtherPlayer("g17player", "1017", "101701");
        SceneHolds("1017", "Game17/UIGame17NewRoot");
        Transform rows = OpenRoomPage(OpenHall(), "17", "UIRoomFiveDragonNewForVertical");
        // Row 0 is the first machine; its nickname text is awaited until it shows the other
        // player's name.
        Assert.True(Until(() => Existing(rows, "0/m_NickNameText")?.GetComponent<Text>().text == "g17player", 5f));
        Assert.Equal("101701", rows.Find("0/m_NumText").GetComponent<Text>().text);
        Assert.Equal("VIEW", rows.Find("0/m_PlayBtnText").GetComponent<Text>().text);
        // The first row shows VIEW because it is occupied, while the free second row still offers
        // PLAY.
        Assert.Equal("PLAY", rows.Find("1/m_PlayBtnText").GetComponent<Text>().text);
        rows.Find("0/m_PlayButton").GetComponent<Button>().onClick.Invoke();
        Assert.True(Until(() => (go = Object.FindObjectOfType<UIGame17NewRoot>()?.gameObject) != null, 10f));
        Frames(2);
        long coin = LMMonoSingleton<LoginManager>.GetInstance().GetAccountBaseInfo().coin;
        // The other player sends a subcmd 1 request for game 1017. Its privatedata is itself a
        // JSON string, hence the doubled escaping, asking for 25 lines at an iBet of 10.
        other.Send("{\"cmd\":31,\"gameid\":\"1017\",\"subcmd\":1,\"body\":{\"privatedata\":\"{\\\"LineCount\\\":25,\\\"iBet\\\":10}\"}}");
        fk spin = Next(1);
        // The watcher's coin text follows the player's curJetton from the spin, not the watcher's
        // own balance.
        Assert.True(Until(() => Text("m_PlayerInfoScp/m_CoinText") == spin.nv.curJetton.ToString(), 10f));
        Assert.Equal(coin, LMMonoSingleton<LoginManager>.GetInstance().GetAccountBaseInfo().coin);   // the watcher's own coins stay
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void EnteringTheNewRoomShowsItsBetLinesAndPools()
    {
        UIGame17NewRoot root = EnterNew();
        TableInfo table = Table();
        // Integer division comes first. For example, betCnt 100 and lineCnt 25 give 100/10*25 =
        // 250. A betCnt of 105 would also give 250, because the remainder of 5 is dropped.
        Assert.Equal((table.betCnt / 10 * table.lineCnt).ToString(), Text("m_GameTextScp/m_BetText"));
        Assert.Equal("25", Text("m_GameTextScp/m_LineText"));
        fk pools = got.Find(p => p.nc == 3);
        // The Pools array order is Grand, Major, Minor, Mini, the same as the fields taken from
        // the nc 3 fk.
        Assert.Equal(new[] { pools.pd.GrandScore, pools.pd.MajorScore, pools.pd.MinorScore, pools.pd.MiniScore }, go.transform.Find("m_GameTextScp").GetComponent<UIGame17NewText>().Pools);
        Assert.Equal(LMMonoSingleton<LoginManager>.GetInstance().GetAccountBaseInfo().name, Text("m_PlayerInfoScp/m_NameText"));
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void ASpinRunsTheReelsToTheDrawnSymbolsAndAStopCutsTheScroll()
    {
        UIGame17NewRoot root = EnterNew();
        // Each click on the same spin button advances the reels one state: Scrolling, then
        // ScrollEnd, then Settlement, then Normal. The asserts after each click pin that order.
        Click("m_GameButtonScp/m_SpinButtonH");
        fk spin = Next(1);
        var reels = go.transform.Find("m_ScrollWhirlScp").GetComponent<UIGame17NewScrollWhirlScp>();
        Assert.Equal(UIGame17NewScrollWhirlScp.ScrollState.Scrolling, reels.GetScrollState());
        Click("m_GameButtonScp/m_SpinButtonH");
        Assert.Equal(UIGame17NewScrollWhirlScp.ScrollState.ScrollEnd, reels.GetScrollState());
        // Stopping the scroll early must send a subcmd 19 request.
        Assert.True(Logged("\"subcmd\":19") > 0);
        Click("m_GameButtonScp/m_SpinButtonH");
        Assert.Equal(UIGame17NewScrollWhirlScp.ScrollState.Settlement, reels.GetScrollState());
        Click("m_GameButtonScp/m_SpinButtonH");
        Assert.Equal(UIGame17NewScrollWhirlScp.ScrollState.Normal, reels.GetScrollState());
        for (int i = 0; i < 15; i++)   // the reels show the drawn symbols, column by column
            Assert.Equal("icon_" + spin.nv.iLineBolck[i % 3].Symbol[i / 3].ToLower(), go.transform.Find("m_ScrollWhirlScp/m_SymbolImgs" + i).GetComponent<Image>().sprite.name);
        Assert.True(Shown("m_GameButtonScp/m_SpinImgGoLstH1"));   // the spin button's image: it can spin
        Assert.Equal(0, Logged("set spain button error"));
        Assert.Equal(spin.nv.periode.ToString(), Text("m_GameTextScp/m_PeriodeText"));
        Assert.Equal(spin.nv.curJetton.ToString(), Text("m_PlayerInfoScp/m_CoinText"));
        Assert.Empty(EngineLoop.Errors);
        // Plays out any free game or jackpot this spin drew, so a later test can enter a plain
        // machine.
        PlayOut(spin);
    }

    UIGame17NewScrollWhirlScp Reels => go.transform.Find("m_ScrollWhirlScp").GetComponent<UIGame17NewScrollWhirlScp>();

    /// <summary>
    /// Written by Spin and OldSpin just before each spin request. After SpinUntil or OldSpinUntil
    /// returns, it holds the balance from before the returned spin.
    /// </summary>
    long coinBefore;

    /// One spin (the spin button), its reels stopped and its settlement skipped with the same button.
    fk Spin()
    {
        // Read before the click, so it excludes that spin's stake and win.
        coinBefore = LMMonoSingleton<LoginManager>.GetInstance().GetAccountBaseInfo().coin;
        Click("m_GameButtonScp/m_SpinButtonH");
        fk spin = Next(1);
        // At most three more clicks carry the reels from Scrolling to Normal. The loop stops early
        // if they are already Normal, for example when a free game or jackpot leaves them in
        // another path.
        for (int i = 0; i < 3 && Reels.GetScrollState() != UIGame17NewScrollWhirlScp.ScrollState.Normal; i++) Click("m_GameButtonScp/m_SpinButtonH");
        Frames(1);
        return spin;
    }

    /// Spins until the stand-in draws what the test needs; a free game or jackpot it does not need is played out.
    fk SpinUntil(System.Predicate<fk> wanted, int spins = 200)
    {
        // Each loop pass is one full spin. A spin that does not match is played out first, so the
        // next spin starts from the common game.
        for (int i = 0; i < spins; i++)
        {
            fk spin = Spin();
            if (wanted(spin)) return spin;
            PlayOut(spin);
        }
        // Fails the test once the spin budget is spent without the wanted draw.
        Assert.Fail("not drawn in " + spins + " spins");
        return null;
    }

    /// <summary>
    /// Plain means the spin triggered neither free games nor a jackpot. The win tests require this
    /// so that the balance and texts come from the base spin alone.
    /// </summary>
    static bool Plain(fk spin) => !spin.nv.bHaveSmallGame && !spin.nv.bHaveJackPot;

    void PlayOut(fk spin)
    {
        // Free games are checked before the jackpot, so a spin flagged with both is handled as
        // free games only.
        if (spin.nv.bHaveSmallGame) PlayFreeGames();
        else if (spin.nv.bHaveJackPot) TurnCards();
    }

    /// The choose-dragon page: the first dragon; then the free spins play out on their own.
    fk PlayFreeGames()
    {
        // Waits for the choose-dragon state, which only follows once newRoot has been set by
        // EnterNew.
        Assert.True(Until(() => newRoot.GetCurGameStatus() == GameState.enGameState_In_Select_Dragons, 15f));
        int from = got.Count;
        UIManager.GetCurTopPage().transform.Find("m_DragonButtons0").GetComponent<Button>().onClick.Invoke();
        // The dragon choice is confirmed by an fk with nc 6.
        fk chosen = Next(6);
        // The 300 s limit covers all the free spins playing out. On failure, the message reports
        // the current state and how many nc 2 fk were gathered.
        Assert.True(Until(() => newRoot.GetCurGameStatus() == GameState.enGameState_In_CommonGame, 300f), "free games not played out: " + newRoot.GetCurGameStatus() + " after " + got.FindAll(p => p.nc == 2).Count + " free spins");
        return chosen;
    }

    /// The twelve cards turned one by one until three of a dragon win its pool.
    fk TurnCards()
    {
        Assert.True(Until(() => newRoot.GetCurGameStatus() == GameState.enGameState_In_TURNOVER_DRAGON, 15f));
        fk turned = null;
        // Clicks cards 0 to 11 in order and stops at the first fk with pf.bAward. The loop always
        // runs at least once, so turned is never null at the assert. If twelve cards win nothing,
        // the assert fails.
        for (int i = 0; i < 12 && (turned == null || !turned.pf.bAward); i++)
        {
            Click("m_JackpotScp/m_ItemRootH" + i);
            turned = Next(5);
        }
        Assert.True(turned.pf.bAward);
        Assert.True(Until(() => newRoot.GetCurGameStatus() == GameState.enGameState_In_CommonGame, 10f));
        return turned;
    }

    [Fact]
    public void TheFreeGamesChooseADragonPlayTheirSpinsAndBlockLeaving()
    {
        UIGame17NewRoot root = EnterNew();
        SpinUntil(s => s.nv.bHaveSmallGame);
        // The spin matched by SpinUntil is not played out here, so the test drives the choice
        // itself.
        Assert.True(Until(() => root.GetCurGameStatus() == GameState.enGameState_In_Select_Dragons, 15f));
        GameObject page = UIManager.GetCurTopPage();
        page.transform.Find("m_DragonButtons2").GetComponent<Button>().onClick.Invoke();
        fk chosen = Next(6);
        // Choosing button 2 must name DRAGON_NAMES[2] both in the nc 6 fk and on the root.
        Assert.Equal(UIGame17NewChoiceDragonPage.DRAGON_NAMES[2], chosen.pg.SelectWildName);
        Assert.Equal(UIGame17NewChoiceDragonPage.DRAGON_NAMES[2], root.GetSelectDragonName());
        Assert.True(Until(() => root.GetCurGameStatus() == GameState.enGameState_In_SmallGame, 5f));
        Click("m_GameButtonScp/m_LeaveButtonH");
        // During free games the leave button opens no confirmation box.
        Assert.False(TopPageIs(UIManager.S_MESSAGEBOX));
        Assert.True(Until(() => root.GetCurGameStatus() == GameState.enGameState_In_CommonGame, 300f));
        List<fk> free = got.FindAll(p => p.nc == 2);
        fk last = free[free.Count - 1];
        // The number of nc 2 fk gathered equals the last one's curTotalFreeTimes, which shows each
        // free spin arrived exactly once.
        Assert.Equal(last.pc.curTotalFreeTimes, free.Count);
        Assert.Equal(last.pc.curTotalFreeTimes, last.pc.curUseFreeTimes);
        Assert.Equal(last.pc.curJetton.ToString(), Text("m_PlayerInfoScp/m_CoinText"));
        // Nothing logged ProcessNeedRevertGame while the free games played out.
        Assert.Equal(0, Logged("ProcessNeedRevertGame"));
    }

    [Fact]
    public void BetUpDownAndTheBetMenuChangeTheBetThroughTheServer()
    {
        UIGame17NewRoot root = EnterNew();
        int[] bets = Table().betArry;
        Click("m_GameButtonScp/m_BetAddButtonH");
        // Bet changes come back as nc 10 fk; raising from the first bet gives betArry[1].
        Assert.Equal(bets[1], Next(10).ph.bet);
        // The shown total is bet/10 times 25 lines. For example, a bet of 200 shows 500.
        Assert.Equal((bets[1] / 10 * 25).ToString(), Text("m_GameTextScp/m_BetText"));
        Click("m_GameButtonScp/m_BetCutButtonH");
        Assert.Equal(bets[0], Next(10).ph.bet);
        Click("m_GameButtonScp/m_BetCutButtonH");
        // Lowering again from bets[0] wraps around to the last entry of betArry.
        Assert.Equal(bets[bets.Length - 1], Next(10).ph.bet);   // below the lowest: the highest
        Click("m_GameButtonScp/m_BetMenuButtonH");   // the bet menu: its bets by name
        // Menu entries are named by their total bet. For example, bets[3] = 1000 at lineCnt 25
        // clicks the child named 2500.
        Click("m_GameButtonScp/m_BetMenuRootH/" + bets[3] / 10 * Table().lineCnt);   // the total bet of 25 lines
        Assert.Equal(bets[3], Next(10).ph.bet);
        fk spin = Spin();
        // The spin uses the bet chosen from the menu.
        Assert.Equal(bets[3], spin.nv.iBet);
        PlayOut(spin);
    }

    [Fact]
    public void AutoSpinsFromTheListCountDownAndCancelAndTurboShortensTheReels()
    {
        UIGame17NewRoot root = EnterNew();
        Click("m_GameButtonScp/m_TurboH");
        Click("m_GameButtonScp/m_AutoButtonH");
        Transform list = go.transform.Find("m_GameButtonScp/m_AutoSelectRootGoH");
        Assert.True(list.gameObject.activeSelf);
        // Child 4 of the auto list is the 50-spin entry.
        list.GetChild(4).GetComponent<Button>().onClick.Invoke();   // 50
        // Waits for two nc 1 spins, or for one that is not Plain, since a free game or jackpot
        // holds the autos.
        Assert.True(Until(() => got.FindAll(p => p.nc == 1).Count == 2 || got.Exists(p => p.nc == 1 && !Plain(p)), 10f));   // a free game or jackpot holds the autos
        // The countdown is 50 minus the spins seen; after two spins it shows 48.
        Assert.Equal((50 - got.FindAll(p => p.nc == 1).Count).ToString(), Text("m_GameButtonScp/m_AutoTimesTxtH"));
        Click("m_GameButtonScp/m_AutoButtonH");
        // Cancelling hides the remaining-count text.
        Assert.False(go.transform.Find("m_GameButtonScp/m_AutoTimesTxtH").gameObject.activeSelf);
        int spins = got.FindAll(p => p.nc == 1).Count;
        Wait(4f);
        // After cancelling, at most one more spin may arrive, one already in flight. Over 4 s the
        // count may not grow by more than one.
        Assert.InRange(got.FindAll(p => p.nc == 1).Count, spins, spins + 1);
        PlayOut(got.FindLast(p => p.nc == 1));
    }

    [Fact]
    public void AWinShowsItsLinesAndTheBalanceFollowsTheServer()
    {
        UIGame17NewRoot root = EnterNew();
        fk spin = SpinUntil(s => s.nv.iTotalWinScore > 0 && Plain(s));
        long before = coinBefore;
        Assert.True(spin.nv.iTotalWinScore > 0);
        // The balance check uses integer division of the bet. For example, with coinBefore 10000,
        // iBet 100, 25 lines and a win of 300, the expected value is 10000 - 250 + 300 = 10050.
        Assert.Equal(before - spin.nv.iBet / 10 * spin.nv.iLineCnt + spin.nv.iTotalWinScore, spin.nv.curJetton);
        Assert.Equal(spin.nv.iTotalWinScore.ToString(), Text("m_GameTextScp/m_WinText"));
        // The win line text must start with the first paying line's number and symbol, joined by a
        // colon.
        Assert.StartsWith(spin.nv.winPayLineInfo[0].iLineNum + ":" + spin.nv.winPayLineInfo[0].WinSymbol, Text("m_ScrollWhirlScp/m_WinLineText"));
        Assert.Equal(spin.nv.curJetton.ToString(), Text("m_PlayerInfoScp/m_CoinText"));
        Assert.Equal(spin.nv.curJetton, LMMonoSingleton<LoginManager>.GetInstance().GetAccountBaseInfo().coin);
        // A plain win offers the gamble button.
        Assert.True(go.transform.Find("m_GameButtonScp/m_GambleButtonH").gameObject.activeSelf);
    }

    [Fact]
    public void TheJackpotTurnsCardsToItsPoolAndThePoolIsPolled()
    {
        UIGame17NewRoot root = EnterNew();
        SpinUntil(s => s.nv.bHaveJackPot, 400);
        // The nc 4 fk lists each card's dragon in showDragonSeq, indexed by card position.
        int[] cards = Next(4).pe.showDragonSeq;
        Assert.Equal(GameState.enGameState_In_TURNOVER_DRAGON, root.GetCurGameStatus());
        // The pool poll with nc 3 is awaited with a limit of 6 in place of the default 5.
        Next(3, 6f);   // the cards turned between two polls of the pool
        fk turned = null;
        for (int i = 0; i < 12 && (turned == null || !turned.pf.bAward); i++)
        {
            Click("m_JackpotScp/m_ItemRootH" + i);
            turned = Next(5);
        }
        Assert.True(turned.pf.bAward);
        // The awarded dragon must match the dragon listed in showDragonSeq at the position of the
        // last card turned.
        Assert.Equal(cards[turned.pf.posX], turned.pf.JackPotDragon);
        Assert.True(Until(() => root.GetCurGameStatus() == GameState.enGameState_In_CommonGame, 10f));
        Assert.Equal(turned.pf.curJetton.ToString(), Text("m_PlayerInfoScp/m_CoinText"));
    }

    [Fact]
    public void GambleRedOrBlackDoublesOrLosesAndCollectPaysOut()
    {
        UIGame17NewRoot root = EnterNew();
        long win = SpinUntil(s => s.nv.iTotalWinScore > 0 && Plain(s)).nv.iTotalWinScore;
        Click("m_GameButtonScp/m_GambleButtonH");
        // Starting the gamble gives an nc 12 fk whose stake equals the whole spin win.
        Assert.Equal(win, Next(12).pi.GambleAmount);
        GameObject page = UIManager.GetCurTopPage();
        Assert.Equal(win.ToString(), page.transform.Find("m_GambleAmountText").GetComponent<Text>().text);
        // The suit bet is shown paying four times the stake; a win of 200 shows 800.
        Assert.Equal((win * 4).ToString(), page.transform.Find("m_GambleSuitToWinText").GetComponent<Text>().text);
        page.transform.Find("m_GambleRedButton").GetComponent<Button>().onClick.Invoke();
        fk pick = Next(13);
        // The test counts a card as red when (cardValue - 1) / 13 is 1 or 3. For example,
        // cardValue 20 gives 19/13 = 1 and is red, while cardValue 5 gives 0 and is not.
        bool red = (pick.pj.cardValue - 1) / 13 == 1 || (pick.pj.cardValue - 1) / 13 == 3;
        // A red pick doubles the stake, and any other card leaves 0.
        Assert.Equal(red ? win * 2 : 0, pick.pj.GambleAmount);
        if (red)
        {
            // Only a winning stake needs collecting; the leave button is confirmed by an nc 14 fk.
            page.transform.Find("m_GambleLeaveButton").GetComponent<Button>().onClick.Invoke();
            Next(14);
        }
        Assert.True(Until(() => root.GetCurGameStatus() == GameState.enGameState_In_CommonGame, 5f));
        Click("m_GameButtonScp/m_RefreshButton");
        // The refreshed balance is the last spin's curJetton, which already holds the win, plus
        // win on red or minus win otherwise. For example, 10000 with a win of 200 gives 10200 on
        // red and 9800 otherwise.
        Assert.Equal(got.FindLast(p => p.nc == 1).nv.curJetton + (red ? win : -win), Next(18).nt.allPacketJetton);
        Click("m_GameButtonScp/m_AutoButtonH");   // autos chosen after the gamble run
        go.transform.Find("m_GameButtonScp/m_AutoSelectRootGoH").GetChild(4).GetComponent<Button>().onClick.Invoke();   // 50
        // The first nc 1 fk after choosing 50 autos shows that autos run after a gamble; the limit
        // is 10.
        fk auto = Next(1, 10f);
        Click("m_GameButtonScp/m_AutoButtonH");
        PlayOut(auto);
    }

    [Fact]
    public void TheBankOpensFromTheGameWithoutItsWithdrawAndAsksForItsRules()
    {
        EnterNew();
        Click("m_GameButtonScp/m_BankButtonH");
        var bank = Object.FindObjectOfType<UIBankPageForVertical>();
        Assert.NotNull(bank);
        // Inside the game, the bank page shows no withdraw button.
        Assert.False(bank.transform.Find("m_WithdrawSubmitH").gameObject.activeSelf);
        Assert.True(Until(() => Logged("\"cmd\":98") > 0, 5f));
    }

    [Fact]
    public void AMessageOutOfSequenceIsNotShownAndTheGameIsAskedAgain()
    {
        UIGame17NewRoot root = EnterNew();
        string bet = Text("m_GameTextScp/m_BetText");
        // The forged change carries a logicSeq three past the root's current bgsp value and a bet
        // of 500, so it is out of order.
        Receive("1017", 10, new fk { nc = 10, ph = new SC_SUBS_BROAD_CHANGE_BET { logicSeq = root.bgsp() + 3, bet = 500 } });
        Assert.Equal(bet, Text("m_GameTextScp/m_BetText"));
        // The out-of-order message leaves the shown bet unchanged and sets bgsp to -1. Within 2 s
        // a "cmd":51 request follows.
        Assert.Equal(-1, root.bgsp());
        Assert.True(Until(() => Logged("\"cmd\":51") > 0, 2f));
    }

    [Fact]
    public void RefreshRulesAndLeavingWhichTheFreeGamesBlock()
    {
        UIGame17NewRoot root = EnterNew();
        Click("m_GameButtonScp/m_RefreshButton");
        // A refresh is answered by an nc 18 fk, and its allPacketJetton becomes the shown coin
        // text.
        Assert.Equal(Next(18).nt.allPacketJetton.ToString(), Text("m_PlayerInfoScp/m_CoinText"));
        Click("m_GameButtonScp/m_RuleBtnH");
        Assert.Equal("UIGame17NewRulePage", UIManager.GetCurTopPageName());
        Click("m_GameButtonScp/m_LeaveButtonH");
        Assert.True(TopPageIs(UIManager.S_MESSAGEBOX));
        UIManager.GetCurTopPage().transform.Find("mOkButton").GetComponent<Button>().onClick.Invoke();
        // Confirming the box leads to an nc 8 fk with ot.result true, after which the program
        // returns to CStateHome.
        Assert.True(Next(8).ot.result);
        Assert.True(Until(() => CoreEntry.GetCurStateName() == "CStateHome", 10f));
    }

    // The old root ("17", Evrolia.UIGame17Root).

    [Fact]
    public void EnteringTheOldRoomShowsItsBetAndPools()
    {
        EnterOldRoom();
        TableInfo table = Table();
        // The old root formats amounts through StringUtils.FormatBalanceStr, while the new root
        // shows plain ToString values.
        Assert.Equal(StringUtils.FormatBalanceStr(table.betCnt / 10 * table.lineCnt), Text("m_GameTextScp/m_BetText"));
        Assert.Equal(table.gameUniqueId.ToString(), Text("m_GameTextScp/m_PeriodeText"));
        Assert.Equal(StringUtils.FormatBalanceStr(table.GrandScore), Text("m_GameTextScp/m_PoolTexts0"));
        // Pool texts 0 and 3 hold the Grand and Mini scores.
        Assert.Equal(StringUtils.FormatBalanceStr(table.MiniScore), Text("m_GameTextScp/m_PoolTexts3"));
        Assert.Equal(LMMonoSingleton<LoginManager>.GetInstance().GetAccountBaseInfo().name, Text("m_PlayerInfoScp/m_NameText"));
        // The pool poll gathered as an nc 3 fk must replace the table's Grand score on screen.
        fk pools = Next(3, 7f);   // the pools, polled
        Assert.Equal(StringUtils.FormatBalanceStr(pools.pd.GrandScore), Text("m_GameTextScp/m_PoolTexts0"));
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void TheOldRootsSpinButtonSpinsToTheServersDraw()
    {
        EnterOldRoom();
        var button = go.transform.Find("m_SpinButton").GetComponent<Evrolia.UIGame17SpinButton>();
        // An immediate down and up on the spin button counts as a short press, which spins once.
        button.OnPointerDown(new UnityEngine.EventSystems.PointerEventData(null));
        button.OnPointerUp(new UnityEngine.EventSystems.PointerEventData(null));
        fk spin = Next(1);
        Assert.Equal(StringUtils.FormatBalanceStr(spin.nv.curJetton), Text("m_PlayerInfoScp/m_CoinText"));
        // The old reels report their own ScrollStatus type; right after the spin answer they are
        // Scrolling.
        Assert.Equal(Evrolia.UIGame17ScrollWhirlScp.ScrollStatus.Scrolling, go.transform.Find("m_ScrollWhirlScp").GetComponent<Evrolia.UIGame17ScrollWhirlScp>().GetStatus());
        // Neither a revert nor a "cmd":51 request may appear after a normal spin.
        Assert.Equal(0, Logged("ProcessNeedRevertGame") + Logged("\"cmd\":51"));
        Assert.Empty(EngineLoop.Errors);
    }

    /// <summary>
    /// Set only by EnterOld, like newRoot is for the new root.
    /// </summary>
    Evrolia.UIGame17Root oldRoot;
    Evrolia.UIGame17ScrollWhirlScp OldReels => go.transform.Find("m_ScrollWhirlScp").GetComponent<Evrolia.UIGame17ScrollWhirlScp>();
    /// <summary>
    /// Every path given to it is looked up under go. An absent child makes Find return null and
    /// throws, rather than returning false.
    /// </summary>
    bool Shown(string path) => go.transform.Find(path).gameObject.activeSelf;

    /// Into the old room; a round an earlier test left (the machine is the player's, in both rooms) is played out.
    Evrolia.UIGame17Root EnterOld()
    {
        oldRoot = EnterOldRoom().GetComponent<Evrolia.UIGame17Root>();
        int status = Table().gameStatus;
        if (status == 3) OldFreeGames(0);
        else if (status == 2) Assert.True(Until(() => Table().gameStatus == 1 && OldReels.GetStatus() == Evrolia.UIGame17ScrollWhirlScp.ScrollStatus.Waiting && !Shown("m_FreeLianhuaRoot"), 300f));
        else if (status == 4) OldTurnCards();
        else if (status == 5) { Click("m_GambleScp/m_GambleLeaveButton"); Click("m_GambleScp/m_GambleLeaveButton"); Next(14); }
        return oldRoot;
    }

    /// One spin of the old root's spin button, its reels and settlement run out.
    fk OldSpin()
    {
        var button = go.transform.Find("m_SpinButton").GetComponent<Evrolia.UIGame17SpinButton>();
        coinBefore = LMMonoSingleton<LoginManager>.GetInstance().GetAccountBaseInfo().coin;
        button.OnPointerDown(new UnityEngine.EventSystems.PointerEventData(null));
        button.OnPointerUp(new UnityEngine.EventSystems.PointerEventData(null));
        fk spin = Next(1);
        // The spin counts as done only once the reels are back at Waiting; the limit is 10 s.
        Assert.True(Until(() => OldReels.GetStatus() == Evrolia.UIGame17ScrollWhirlScp.ScrollStatus.Waiting, 10f));
        return spin;
    }

    fk OldSpinUntil(System.Predicate<fk> wanted, int spins = 200)
    {
        for (int i = 0; i < spins; i++)
        {
            fk spin = OldSpin();
            if (wanted(spin)) return spin;
            // A spin that does not match is played out before the next one, as in SpinUntil.
            OldPlayOut(spin);
        }
        Assert.Fail("not drawn in " + spins + " spins");
        return null;
    }

    void OldPlayOut(fk spin)
    {
        // Free games go first, and the old free games always pick dragon 0.
        if (spin.nv.bHaveSmallGame) OldFreeGames(0);
        else if (spin.nv.bHaveJackPot) OldTurnCards();
    }

    /// The dragon buttons once the free games are triggered; the free spins then play out on their own.
    fk OldFreeGames(int dragon)
    {
        Assert.True(Until(() => Shown("m_SelectDragonRoot"), 10f));
        Click("m_DragonButtons" + dragon);
        fk chosen = Next(6);
        // Only nc 2 fk gathered after the choice count, so free spins from an earlier round cannot
        // end the wait.
        int from = got.IndexOf(chosen);
        // Done when the last free spin has used all its free times and the reels are at Waiting.
        Assert.True(Until(() => got.FindLastIndex(p => p.nc == 2) > from && got.FindLast(p => p.nc == 2).pc is var free && free.curUseFreeTimes == free.curTotalFreeTimes && OldReels.GetStatus() == Evrolia.UIGame17ScrollWhirlScp.ScrollStatus.Waiting, 300f));
        return chosen;
    }

    /// The twelve cards clicked one by one until three of a dragon win its pool.
    fk OldTurnCards()
    {
        Assert.True(Until(() => Shown("m_JackpotScp"), 10f));
        fk turned = null;
        for (int i = 0; i < 12 && (turned == null || !turned.pf.bAward); i++)
        {
            Click("m_JackpotScp/m_JackpotBtn" + i);
            turned = Next(5);
        }
        Assert.True(turned.pf.bAward);
        // Once a pool is won, the card panel is hidden.
        Assert.False(Shown("m_JackpotScp"));
        return turned;
    }

    [Fact]
    public void TheOldRootsWinShowsItsLinesAndHistoryAndTheBalanceFollows()
    {
        EnterOld();
        fk spin = OldSpinUntil(s => s.nv.iTotalWinScore > 0 && Plain(s));
        // The same arithmetic as the new root's balance check: coinBefore minus iBet/10 times the
        // lines, plus the win.
        Assert.Equal(coinBefore - spin.nv.iBet / 10 * spin.nv.iLineCnt + spin.nv.iTotalWinScore, spin.nv.curJetton);
        Assert.Equal(StringUtils.FormatBalanceStr(spin.nv.iTotalWinScore), Text("m_GameTextScp/m_WinText"));
        Assert.StartsWith(spin.nv.winPayLineInfo[0].iLineNum + ":" + spin.nv.winPayLineInfo[0].WinSymbol, Text("m_ScrollWhirlScp/m_WinLineText"));
        // The history text must contain the first paying line number after "Line : ".
        Assert.Contains("Line : " + spin.nv.winPayLineInfo[0].iLineNum, Text("m_GameTextScp/m_HistoryText"));
        Assert.Equal(StringUtils.FormatBalanceStr(spin.nv.curJetton), Text("m_PlayerInfoScp/m_CoinText"));
        Assert.Equal(spin.nv.curJetton, LMMonoSingleton<LoginManager>.GetInstance().GetAccountBaseInfo().coin);
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void TheOldRootsAutoSpinsRunUntilCancelled()
    {
        EnterOld();
        var button = go.transform.Find("m_SpinButton").GetComponent<Evrolia.UIGame17SpinButton>();
        // Holding the press for 1.5 s before release switches autos on instead of spinning once.
        button.OnPointerDown(new UnityEngine.EventSystems.PointerEventData(null));   // a long press: autos on
        Wait(1.5f);
        button.OnPointerUp(new UnityEngine.EventSystems.PointerEventData(null));
        // Autos started by a long press report 999 in an nc 15 fk.
        Assert.True(Until(() => got.Exists(p => p.nc == 15 && p.pk.autoTimes == 999), 5f));
        // at moves forward to each nc 1 fk found after the nc 15 one, so each spin is read once
        // and in order.
        int at = got.FindIndex(p => p.nc == 15);   // the spins from the autos' start (the first may come with the answer)
        // Runs until two Plain spins are counted; each free game or jackpot on the way is played
        // out, and counted nothing.
        for (int plain = 0; plain < 2; )
        {
            Assert.True(Until(() => got.FindIndex(at + 1, p => p.nc == 1) >= 0, 10f), "no spin; coins " + Coin);
            fk spin = got[at = got.FindIndex(at + 1, p => p.nc == 1)];
            if (Plain(spin)) plain++;
            else OldPlayOut(spin);   // the autos wait for it, then go on
        }
        Assert.Equal("999", Text("m_GameButtonScp/m_AutoTimesText"));
        Click("m_GameButtonScp/m_AutoButton");
        // Cancelling sends an nc 15 fk with autoTimes 0 and clears the count text.
        Assert.Equal(0, Next(15).pk.autoTimes);
        Assert.Equal(string.Empty, Text("m_GameButtonScp/m_AutoTimesText"));
        int spins = got.FindAll(p => p.nc == 1).Count;
        Wait(6f);
        // At most one spin still in flight may land during the 6 s after cancelling.
        Assert.InRange(got.FindAll(p => p.nc == 1).Count, spins, spins + 1);
        // The last spin may still hold a free game or jackpot, which must be finished before the
        // short press.
        OldPlayOut(got.FindLast(p => p.nc == 1));
        Assert.True(Until(() => OldReels.GetStatus() == Evrolia.UIGame17ScrollWhirlScp.ScrollStatus.Waiting, 10f));
        OldSpin();   // a short press spins again
    }

    [Fact]
    public void TheOldRootsFreeGamesChooseADragonPlayTheirSpinsAndBlockLeaving()
    {
        EnterOld();
        OldSpinUntil(s => s.nv.bHaveSmallGame);
        Assert.True(Until(() => Shown("m_SelectDragonRoot"), 10f));
        Click("m_DragonButtons2");
        Assert.Equal(UIGame17NewChoiceDragonPage.DRAGON_NAMES[2], Next(6).pg.SelectWildName);
        // The first free spin arrives as an nc 2 fk before the leave attempt.
        fk first = Next(2);
        Click("m_GameButtonScp/m_LeaveButton");
        Assert.False(TopPageIs(UIManager.S_MESSAGEBOX));
        Assert.True(Until(() => Shown("m_FreeLianhuaRoot") && Shown("m_FreeMuliteRoot"), 10f));   // the lotus multiplier (RedEnvelopeTimes 2)
        // Waits up to 300 s until the last free spin has used all its free times.
        Assert.True(Until(() => got.FindLast(p => p.nc == 2).pc.curUseFreeTimes == got.FindLast(p => p.nc == 2).pc.curTotalFreeTimes, 300f));
        fk last = got.FindLast(p => p.nc == 2);
        Assert.True(Until(() => !Shown("m_FreeLianhuaRoot"), 10f));
        Assert.Equal(StringUtils.FormatBalanceStr(last.pc.iTotalWinScore), Text("m_GameTextScp/m_WinText"));
        Assert.Equal(StringUtils.FormatBalanceStr(last.pc.curJetton), Text("m_PlayerInfoScp/m_CoinText"));
        // One nc 2 fk per free spin: the count equals curTotalFreeTimes.
        Assert.Equal(last.pc.curTotalFreeTimes, got.FindAll(p => p.nc == 2).Count);
        Assert.Equal(0, Logged("\"cmd\":51"));
    }

    [Fact]
    public void TheOldRootsJackpotTurnsTheClickedCardsToItsPool()
    {
        EnterOld();
        OldSpinUntil(s => s.nv.bHaveJackPot, 400);
        fk turned = OldTurnCards();
        // The old root's award names the same dragon as the cards that were turned.
        Assert.Equal(turned.pf.JackPotDragon, turned.pf.dragon);
        Assert.Equal(StringUtils.FormatBalanceStr(turned.pf.curJetton), Text("m_PlayerInfoScp/m_CoinText"));
        Assert.Equal(StringUtils.FormatBalanceStr(turned.pf.totalWin), Text("m_GameTextScp/m_WinText"));
        Assert.Equal(0, Logged("\"cmd\":51"));
    }

    [Fact]
    public void TheOldRootsGambleOnColourAndSuitCollectsAndTheBalanceIsRefreshed()
    {
        EnterOld();
        long win = OldSpinUntil(s => s.nv.iTotalWinScore > 0 && Plain(s)).nv.iTotalWinScore;
        Click("m_GameButtonScp/m_GambleButton");
        Assert.Equal(win, Next(12).pi.GambleAmount);
        Assert.True(Shown("m_GambleScp"));
        Assert.Equal(StringUtils.FormatBalanceStr(win), Text("m_GambleScp/m_GambleAmountText"));
        Assert.Equal(StringUtils.FormatBalanceStr(win * 4), Text("m_GambleScp/m_GambleSuitToWinText"));
        Click("m_GambleScp/m_GambleRedButton");
        fk pick = Next(13);
        // The colour rule is the same as for the new root: quotient 1 or 3 is red.
        bool red = (pick.pj.cardValue - 1) / 13 == 1 || (pick.pj.cardValue - 1) / 13 == 3;
        Assert.Equal(red ? win * 2 : 0, pick.pj.GambleAmount);
        Assert.Equal(StringUtils.FormatBalanceStr(pick.pj.GambleAmount), Text("m_GambleScp/m_GambleAmountText"));
        // stake follows the amount left at stake after each pick, and becomes 0 after a lost pick.
        long stake = pick.pj.GambleAmount;
        if (red)
        {
            Click("m_GambleScp/m_GambleHongButton");   // hearts: x4
            fk suit = Next(13);
            // The test treats a quotient of 3 as the winning suit: the stake is multiplied by
            // four, or else lost.
            Assert.Equal((suit.pj.cardValue - 1) / 13 == 3 ? stake * 4 : 0, suit.pj.GambleAmount);
            stake = suit.pj.GambleAmount;
        }
        else
        {
            int sent = Logged("\"subcmd\":13");
            // With 0 at stake, a second pick must not send another subcmd 13 request.
            Click("m_GambleScp/m_GambleRedButton");   // nothing left at stake: not sent
            Assert.Equal(sent, Logged("\"subcmd\":13"));
        }
        Click("m_GambleScp/m_GambleLeaveButton");   // the result shown, then collected
        Assert.Equal(StringUtils.FormatBalanceStr(stake), Text("m_GambleScp/m_GambleLeaveWinText"));
        Click("m_GambleScp/m_GambleLeaveButton");
        Next(14);
        Assert.True(Until(() => !Shown("m_GambleScp"), 5f));
        Click("m_GameButtonScp/m_RefreshButton");
        long coin = Next(18).nt.allPacketJetton;
        // The refreshed balance replaces the win with what was collected. For example, curJetton
        // 10000 with a win of 200 and a stake of 800 gives 10600, while a loss gives 9800.
        Assert.Equal(got.FindLast(p => p.nc == 1).nv.curJetton - win + stake, coin);
        Assert.Equal(StringUtils.FormatBalanceStr(coin), Text("m_PlayerInfoScp/m_CoinText"));
    }

    [Fact]
    public void TheOldRootsRulesAndLeaving()
    {
        EnterOld();
        Click("m_GameButtonScp/m_RuleButton");
        // The old root opens the five-dragon vertical rule page, not the new root's rule page.
        Assert.Equal(UIManager.S_FIVE_DRAGON_RULE_VERTICAL, UIManager.GetCurTopPageName());
        Click("m_GameButtonScp/m_LeaveButton");
        Assert.True(TopPageIs(UIManager.S_MESSAGEBOX));
        UIManager.GetCurTopPage().transform.Find("mOkButton").GetComponent<Button>().onClick.Invoke();
        // As with the new root, confirming leave gives ot.result true and returns to CStateHome.
        Assert.True(Next(8).ot.result);
        Assert.True(Until(() => CoreEntry.GetCurStateName() == "CStateHome", 10f));
    }

    [Fact]
    public void TheOldRootsCardsAndDragonsAreSentOnlyInTheirRound()
    {
        EnterOld();
        // Card and dragon clicks are made while no jackpot or free-game round is open.
        Click("m_JackpotScp/m_JackpotBtn0");
        Click("m_DragonButtons0");
        Wait(1f);
        // Neither a subcmd 5 nor a subcmd 6 request was logged within the second after the clicks.
        Assert.Equal(0, Logged("\"subcmd\":5") + Logged("\"subcmd\":6"));
        // Neither panel opens from a stray click.
        Assert.False(Shown("m_JackpotScp") || Shown("m_SelectDragonRoot"));
    }
}
