/*
 * Tests for the Game 7 roulette client that drive the roulette lobby and a table's UI through
 * their buttons, pointer handlers and keypad, then read the results from UIGame7Root and its
 * transforms. EnterTable logs in (unless told otherwise), opens the lobby card for a room's ball
 * count and clicks the table button. Tests that bet wait for the countdown with BetsOpen, then use
 * Click to wait for the client's answer. PlayARoundOn plays a whole round on one outside spot and
 * returns the ball, which the result and history tests check against.
 */
using System.Linq;
using Game7;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Game 7, the roulette: from the lobby's tile through the roulette lobby's card and table button into a table, the
// host's part (the game's root from its prefab file), then the table's buttons through the server stand-in. The
// tables: 70x 24 balls, stake 100; 71x 36 balls, 1,000; 72x 50 balls, 10,000 (the chips and limits follow the stake).
// A test that confirms bets has a room of its own (the bets stay for the round).
public class Game7Tests : ProgramTest
{
    /// <summary>
    /// Set by EnterTable from the root's singleton; the path helpers below resolve under it.
    /// </summary>
    UIGame7Root root;

    /// The roulette lobby, from the lobby's tile.
    static Transform OpenRouletteLobby()
    {
        OpenGameTile("7");
        Assert.True(Until(() => TopPageIs(UIManager.S_ROULETTE_LOBBY), 5f));
        return UIManager.GetCurTopPage().transform;
    }

    /// The card of the room's table type, clicked when the server's tables are in: its tables' buttons.
    static void OpenCard(Transform lobby, string roomId)
    {
        // The room id's middle digit picks the card: 0 → 24 balls, 1 → 36, 2 → 50. For example,
        // "721" opens mTable50Item.
        Transform card = lobby.Find("mTable" + new[] { "24", "36", "50" }[roomId[1] - '0'] + "Item");
        Assert.True(Until(() => card.gameObject.activeSelf, 5f));
        // Calls the card's pointer handler directly with no event data, as a click would; the card
        // must be active first.
        card.GetComponent<UIRoomCasinoRoulettePageItem>().OnPointerClick(null);
    }

    /// Logs in and enters the room by its card and table button; the host's part: the game's root from its prefab
    /// file when the scene loads.
    UIGame7Root EnterTable(string roomId, bool loggedIn = false)
    {
        // Passing loggedIn reuses the current session, as the test that first visits a Game 6
        // machine does.
        if (!loggedIn)
        {
            StartProgram();
            LogIn();
        }
        SceneHolds("7", "Prefabs/Game7/Game7Root");
        Transform lobby = OpenRouletteLobby();
        OpenCard(lobby, roomId);
        // The room id's last digit picks the table button on the open card: "712" clicks
        // mTable2Btn.
        lobby.Find("mTable" + roomId[2] + "Btn").GetComponent<Button>().onClick.Invoke();
        Assert.True(Until(() => UIGame7Root.Instance != null, 10f));
        root = UIGame7Root.Instance;
        Frames(2);
        return root;
    }

    T At<T>(string path) where T : Component => root.transform.Find(path).GetComponent<T>();
    string Text(string path) => At<Text>(path).text;
    bool Active(string path) => root.transform.Find(path).gameObject.activeSelf;
    /// <summary>
    /// The chips layout for the table type in play: the enum's index picks 24, 36 or 50.
    /// </summary>
    string Table => "mTableChipsScp/mTableChipsItem" + new[] { 24, 36, 50 }[(int)root.CurTableType];
    /// <summary>
    /// Number buttons are indexed from 0, so number n is button n − 1.
    /// </summary>
    Button Number(int n) => At<Button>($"{Table}/mTableNumberChipsBtnHorizontal{n - 1}");
    /// <summary>
    /// Outside spots are indexed by their offset from Red in the enum.
    /// </summary>
    Button Outside(enExternalType spot) => At<Button>($"{Table}/mTableExternalBtnHorizontal{spot - enExternalType.Red}");
    Button TableButton(string name) => At<Button>("mTableButtonsScp/" + name);
    Button Chip(int i) => At<Button>("mTableButtonsScp/mChipButtons" + i);
    /// <summary>
    /// Keypad digits are pressed through their EventTriggerListener instead of a Button.
    /// </summary>
    void Key(int digit) => EventTriggerListener.Get(root.transform.Find("mTableButtonsScp/mInputChips/" + digit).gameObject).OnPointerClick(null);
    /// <summary>
    /// Empty while the tips panel is hidden, so tests can wait for a specific tip or for none.
    /// </summary>
    string TipText => Active("mTableTipsScp") ? Text("mTableTipsScp/mText") : "";
    /// <summary>
    /// A spot's texts by child index: index 1 holds the unconfirmed amount and index 2 the
    /// confirmed amount, as the tests read them.
    /// </summary>
    static string SpotText(int i, Button spot) => spot.GetComponentsInChildren<Text>()[i].text;
    /// <summary>
    /// A spot is flashing while it has a child named ShanShuo.
    /// </summary>
    static bool Flashes(Transform spot) => Enumerable.Range(0, spot.childCount).Any(i => spot.GetChild(i).name == "ShanShuo");
    static string Loc(LocKey key) => LMMonoSingleton<LocManager>.GetInstance().GetText(key);

    // the countdown of the bets (the table's mask and buttons out)
    bool BetsOpen() => Until(() => At<Text>("mTextInfoScp/mDaojishiInfoTextH").enabled && Text("mTextInfoScp/mDaojishiInfoTextH") == Loc(LocKey.KEY_GAME7_TIME_START), 600f);

    // a click and the answer it waits for
    static void Click(Button button, System.Func<bool> answered)
    {
        button.onClick.Invoke();
        // Polls up to ten seconds for the condition, such as a total the server confirms.
        Assert.True(Until(answered, 10f));
    }

    [Fact]
    public void TheRouletteLobbyShowsEachCardsTablesAndHomeGoesBackToTheCarousel()
    {
        StartProgram();
        LogIn();
        Transform lobby = OpenRouletteLobby();
        OpenCard(lobby, "721");
        // After opening the 50-ball card, the 24- and 36-ball cards are still shown.
        Assert.True(lobby.Find("mTable24Item").gameObject.activeSelf && lobby.Find("mTable36Item").gameObject.activeSelf);
        Assert.Equal(Loc(LocKey.KEY_GAME7_LOBBY_TABLE_TITLE_50), lobby.Find("mTitleText").GetComponent<Text>().text);
        // the 50-ball tables' limits, by table
        Assert.Equal(new[] { "10k-50,000k", "10k-50,000k", "10k-50,000k" }, Enumerable.Range(0, 3).Select(i => lobby.Find("mTableIDRText" + i).GetComponent<Text>().text));
        OpenCard(lobby, "711");
        Assert.Equal(Loc(LocKey.KEY_GAME7_LOBBY_TABLE_TITLE_36), lobby.Find("mTitleText").GetComponent<Text>().text);
        Assert.Equal("1k-5,000k", lobby.Find("mTableIDRText0").GetComponent<Text>().text);
        // home while at no table: back to the carousel
        lobby.Find("mHomeBtn").GetComponent<Button>().onClick.Invoke();
        Assert.True(Until(() => !TopPageIs(UIManager.S_ROULETTE_LOBBY), 5f));
        Assert.True(UILobby.GetInstance().transform.Find("mLobbyRoot").gameObject.activeSelf);
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void WhileTheAccountSitsAtARouletteTableTheLobbysHomeIsRefusedNamingTheTable()
    {
        StartProgram();
        LogIn();
        Transform lobby = OpenRouletteLobby();
        // the account on another device sits at table 722 meanwhile, and leaves after
        using var other = new System.Net.WebSockets.ClientWebSocket();
        // A second socket logs in with this test's own account and seats it at table 722 with
        // takeCoin −1. The half-second sleep lets the server register the seat.
        other.ConnectAsync(new System.Uri($"ws://127.0.0.1:{GameServerProcess.Port}/"), default).Wait();
        void Send(string json) => other.SendAsync(System.Text.Encoding.UTF8.GetBytes(json), System.Net.WebSockets.WebSocketMessageType.Text, true, default).Wait();
        Send("{\"cmd\":1,\"body\":{\"account\":\"test01\",\"password\":\"123456\",\"version\":218}}");
        Send("{\"cmd\":210,\"body\":{\"gameid\":\"7\",\"roomid\":\"722\",\"takeCoin\":-1}}");
        System.Threading.Thread.Sleep(500);
        try
        {
            lobby.Find("mHomeBtn").GetComponent<Button>().onClick.Invoke();
            Assert.True(Until(() => TopPageIs(UIManager.S_BIRDS_PARTY_RULE), 5f));
            // The refusal message fills the table's id, limits and type title into the localized
            // template.
            Assert.Equal(Loc(LocKey.KEY_GAME7_GAME_NAME) + " : " + Loc(LocKey.KEY_GAME7_LOBBY_LEAVE_ERROR).Replace("{ROOMID}", "722")
                .Replace("{BLINDMIN}", "10k").Replace("{BLINDMAX}", "50,000k").Replace("{ROOMTYPE}", Loc(LocKey.KEY_GAME7_LOBBY_TABLE_TITLE_50)),
                UIManager.GetCurTopPage().transform.Find("mContentText").GetComponent<Text>().text);
        }
        finally
        {
            // In finally, so the other session leaves the table even when an assertion above
            // fails.
            Send("{\"cmd\":32}");
            System.Threading.Thread.Sleep(300);
        }
        // The lobby object has not been destroyed: the refused home left it in place.
        Assert.True(lobby);
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void EnteringATableShowsItsTitleOddsLimitsAndStartsTheVideo()
    {
        EnterTable("712");
        Assert.Equal("712", LobbyManager.GetInstance().GetRoomEnterBody().roomid);
        Assert.Equal(enTableType.T36, root.CurTableType);
        Assert.Equal(Loc(LocKey.KEY_GAME7_LOBBY_TABLE_TITLE_36), Text("mTextInfoScp/mTitleText"));
        Assert.Equal(35f, root.CurODDS[0]);
        // Table 712 has a 1,000 stake: the first limit is one stake and the rest are five stakes.
        Assert.Equal(new long[] { 1000, 5000, 5000, 5000, 5000, 5000, 5000, 5000, 5000 }, root.CurAllMinBlind);
        Assert.Equal(1000, root.CurOneChips);
        // On entry, the table's balance equals the account's coins.
        Assert.Equal(LMMonoSingleton<LoginManager>.GetInstance().mAccountBaseInfo.coin, root.CurTotalJotten);
        var video = At<UMP.UniversalMediaPlayer>("m_LiveStream");
        Assert.True(video.IsPlaying());
        // The live stream for the table is playing and its source ends with the game and room id.
        Assert.EndsWith("/live/7-712", video.Source);
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void AChipOrAKeyedInAmountIsWhatEachBetPuts()
    {
        EnterTable("701");
        Assert.Equal(100, root.CurOneChips);
        // Chip 2 is ten stakes: 10 × 100 = 1,000.
        Chip(2).onClick.Invoke();
        Assert.Equal(1000, root.CurOneChips);
        TableButton("mInputChipsButton").onClick.Invoke();
        foreach (int key in new[] { 2, 5, 0 }) Key(key);
        // Digits 2, 5, 0 are appended in order to make 250; ok closes the pad and makes that the
        // amount of each bet.
        Assert.Equal("250", Text("mTableButtonsScp/mInputChips/mNumText"));
        At<Button>("mTableButtonsScp/mInputChips/mOkBtn").onClick.Invoke();
        Assert.False(Active("mTableButtonsScp/mInputChips"));
        Assert.Equal(250, root.CurOneChips);
    }

    [Fact]
    public void ABetOnANumberOrAnOutsideSpotShowsItsChipAndTheTotals()
    {
        EnterTable("702");
        Assert.True(BetsOpen());
        long coins = root.CurTotalJotten;
        Click(Number(7), () => root.CurUnConfirmChips == 100);
        Assert.Equal("100", SpotText(1, Number(7)));
        // Chip 1 is five stakes, 500 here, so the total goes 100 + 500 = 600.
        Chip(1).onClick.Invoke();
        Click(Outside(enExternalType.Red), () => root.CurUnConfirmChips == 600);
        Assert.Equal("500", SpotText(1, Outside(enExternalType.Red)));
        EngineLoop.Run(1f);
        Assert.Equal("600", Text("mTextInfoScp/mTotalChipsTextH"));
        // Unconfirmed bets do not lower the balance.
        Assert.Equal(coins, root.CurTotalJotten);
        Assert.True(TableButton("mConfirmButton").interactable);
    }

    [Fact]
    public void LongPressingASpotShowsItsLimitsAndOddsInTheFloatingBox()
    {
        EnterTable("711");
        Assert.True(BetsOpen());
        var press = Outside(enExternalType.FirstTwelve).GetComponent<UIGame7TableChipsPress>();
        // A pointer down on the First Twelve spot opens the box with that spot's limits and odds,
        // and a pointer up closes it. On the 1,000-stake table the minimum is 5,000.
        press.OnPointerDown(new UnityEngine.EventSystems.PointerEventData(null) { position = new Vector2(100, 50) });
        Assert.True(Active("m_FloatingBox"));
        Assert.Equal(new[] { "5,000", "5,000,000", "x 2" }, new[] { "m_MinbetValue", "m_MaxbetValue", "m_ODDSValue" }.Select(f => Text("m_FloatingBox/" + f)));
        press.OnPointerUp(null);
        Assert.False(Active("m_FloatingBox"));
    }

    [Fact]
    public void ConfirmUndoClearAndDoubleGoThroughTheServer()
    {
        EnterTable("703");
        Assert.True(BetsOpen());
        long coins = root.CurTotalJotten;
        Click(Number(7), () => root.CurUnConfirmChips == 100);
        Click(Number(8), () => root.CurUnConfirmChips == 200);
        // Undo removes the last bet (the 100 on 8) and clears that spot's text.
        Click(TableButton("mUndoButton"), () => root.CurUnConfirmChips == 100);
        Assert.Equal("", SpotText(1, Number(8)));
        // Double doubles the remaining bet on 7, from 100 to 200.
        Click(TableButton("mDoubleButton"), () => root.CurUnConfirmChips == 200);
        Assert.Equal("200", SpotText(1, Number(7)));
        Click(TableButton("mClearButton"), () => root.CurUnConfirmChips == 0);
        Assert.Equal("", SpotText(1, Number(7)));
        Click(Number(9), () => root.CurUnConfirmChips == 100);
        Click(TableButton("mConfirmButton"), () => root.CurConfirmBetChips == 100);
        Assert.Equal(0, root.CurUnConfirmChips);
        // Only confirmed bets come off the balance and move to the spot's confirmed text, and with
        // nothing left to confirm the confirm button is disabled.
        Assert.Equal(coins - 100, root.CurTotalJotten);
        Assert.Equal("100", SpotText(2, Number(9)));
        Assert.False(TableButton("mConfirmButton").interactable);
    }

    [Fact]
    public void TheCountdownRunsToNoMoreBetsAndTheServersStopClosesTheTable()
    {
        EnterTable("713");
        Assert.True(BetsOpen());
        // The countdown is seen at 15 first, and by the time the tips image appears with no text,
        // it reads 0.
        Assert.True(Until(() => Text("mTextInfoScp/mDaojishiNumTextH") == "15", 10f));
        Assert.True(Until(() => TipText == "" && Active("mTableTipsScp") && At<Image>("mTableTipsScp/mImage").sprite.name == "mArtFontChipsBugouSpt", 20f));
        Assert.Equal("0", Text("mTextInfoScp/mDaojishiNumTextH"));
        // The stop text can take up to 300 s to appear, and a second later the bet buttons are
        // hidden.
        Assert.True(Until(() => At<Text>("mTextInfoScp/mDaojishiStopTextH").enabled, 300f));
        Assert.Equal(Loc(LocKey.KEY_GAME7_TIME_STOP), Text("mTextInfoScp/mDaojishiStopTextH"));
        EngineLoop.Run(1f);
        Assert.False(Active("mTableButtonsScp/mBetButtonsRoot"));
    }

    // bets chip 1 (5 stakes, an outside spot's minimum) on the spot and plays the round out: the ball drawn
    int PlayARoundOn(enExternalType spot, long bet)
    {
        Assert.True(BetsOpen());
        Chip(1).onClick.Invoke();
        // bet must equal chip 1's five stakes for this table, since both waits compare with it:
        // 500 at table 702, 50,000 at 721.
        Click(Outside(spot), () => root.CurUnConfirmChips == bet);
        Click(TableButton("mConfirmButton"), () => root.CurConfirmBetChips == bet);
        // Waits up to 600 s for the result panel and returns the ball read from its text.
        Assert.True(Until(() => Active("mResultScp"), 600f));
        return int.Parse(Text("mResultScp/mBallText"));
    }

    [Fact]
    public void TheResultShowsTheBallTheWinningsAndTheWinningSpotsAndTheNextRoundRepeatsTheBets()
    {
        EnterTable("702");
        long coins = root.CurTotalJotten;
        int ball = PlayARoundOn(enExternalType.Red, 500);
        bool red = UIGame7Config.GetNumberColor(enTableType.T24, ball) == Color.red;
        // A red ball pays the 500 at even money, returning 1,000; otherwise the 500 is lost.
        Assert.Equal(coins - 500 + (red ? 1000 : 0), root.CurTotalJotten);
        Assert.Equal(red ? "+500" : "-500", Text("mResultScp/mWinLoseText"));
        Assert.Equal(red, Active("mResultScp/mWinGo"));
        EngineLoop.Run(1f);
        Assert.True(Flashes(root.transform.Find($"{Table}/mTableNumberChipsBtnHorizontalForLighting{ball - 1}")));
        // Only the drawn number's lighting spot flashes. The next spot is checked as a control,
        // and ball % 24 wraps 24 to index 0.
        Assert.False(Flashes(root.transform.Find($"{Table}/mTableNumberChipsBtnHorizontalForLighting{ball % 24}")));

        Assert.True(BetsOpen());
        Assert.False(Active("mResultScp"));
        // Repeat puts back the last round's 500 on Red as unconfirmed bets.
        Click(TableButton("mRepeatButton"), () => root.CurUnConfirmChips == 500);
        Assert.Equal("500", SpotText(1, Outside(enExternalType.Red)));
    }

    [Fact]
    public void AfterAGame6MachineIsLeftTheRouletteTableTakesItsBetAndShowsTheResult()
    {
        // first a seven-poker machine by its row, left by its exit and the box's ok: its scene goes
        StartProgram();
        LogIn();
        SceneHolds("6", "Prefabs/Game6/Game6Root");
        OpenGameTile("6");
        Transform row = null;
        Assert.True(Until(() => TopPageIs(UIManager.S_SEVENPOKER_ROOM) && (row = Object.FindObjectOfType<UIRoomSevenPageItem>()?.transform) != null, 10f));
        row.Find("mItemButton").GetComponent<Button>().onClick.Invoke();
        Assert.True(Until(() => UIGame6Root.GetInstance() != null, 10f));
        Frames(2);
        UIGame6Root.GetInstance().transform.Find("mExitButton").GetComponent<Button>().onClick.Invoke();
        UIManager.GetCurTopPage().transform.Find("mOkButton").GetComponent<Button>().onClick.Invoke();
        // Waits for the home state and for the Game 6 root to be gone before entering the table on
        // the same login.
        Assert.True(Until(() => CoreEntry.GetCurStateName() == "CStateHome" && Object.FindObjectOfType<UIGame6Root>() == null, 5f));

        EnterTable("702", loggedIn: true);
        long coins = root.CurTotalJotten;
        int ball = PlayARoundOn(enExternalType.Red, 500);
        Assert.Equal(coins - 500 + (UIGame7Config.GetNumberColor(enTableType.T24, ball) == Color.red ? 1000 : 0), root.CurTotalJotten);
        Assert.Empty(EngineLoop.Errors);
    }

    static string[] Row(Transform content, int i) => content.GetChild(i).GetComponentsInChildren<Text>().Select(t => t.text).ToArray();

    [Fact]
    public void PayoutLimitStatisticsAndHistoryPagesWithAHandsDetail()
    {
        EnterTable("721");
        Assert.True(Active("mDataBaseScp/Payout"));
        Transform rows = root.transform.Find("mDataBaseScp/Payout/mContentH");
        Assert.Equal(6, rows.childCount);
        // The first payout row reads straight single at 1:48.
        Assert.Equal(new[] { Loc(LocKey.KEY_GAME7_PAYOUT_TYPE_STRAIGHTSINGLE), Loc(LocKey.KEY_GAME7_PAYOUT_TYPE_VALUE).Replace("{0}", "1").Replace("{1}", "48") }, Row(rows, 0));
        TableButton("mLimitButton").onClick.Invoke();
        Assert.True(Active("mDataBaseScp/Limit") && !Active("mDataBaseScp/Payout"));
        Assert.Equal("10k - 5,000k", Row(root.transform.Find("mDataBaseScp/Limit/mContentH"), 0)[1]);

        int ball = PlayARoundOn(enExternalType.Big, 50000);
        TableButton("mStatisticButton").onClick.Invoke();
        Assert.True(Active("mDataBaseScp/Statistic"));
        // The statistic shows 50 as 0, hence ball % 50.
        Assert.Equal((ball % 50).ToString(), root.transform.Find("mDataBaseScp/Statistic/mContentH").GetChild(0).GetComponentInChildren<Text>().text);
        Assert.Equal(ball % 2 == 0 ? "100% : 0%" : "0% : 100%", Text("mDataBaseScp/Statistic/mEvenOddTextH"));

        Transform historyRows = root.transform.Find("mDataBaseScp/History/mContentH");
        Click(TableButton("mHistoryButton"), () => historyRows.childCount > 0);
        // the player's rows of all tables, newest first; this hand's bet, with its win where the ball is big
        int mine = Enumerable.Range(0, historyRows.childCount).First(i => Row(historyRows, i)[1] == root.CurUniqueId && Row(historyRows, i)[2] == "BET");
        Assert.Equal(new[] { Loc(LocKey.KEY_GAME7_LOBBY_TABLE_TITLE_50), "50,000" }, new[] { Row(historyRows, mine)[0], Row(historyRows, mine)[3] });
        Transform detailRows = root.transform.Find("mHistoryDetail/mContent");
        Click(historyRows.GetChild(mine).GetComponent<Button>(), () => detailRows.childCount == 1);
        Assert.True(Active("mHistoryDetail"));
        // the detail shows the ball as the result does (the 50-ball table's 50 as 0)
        Assert.Equal(ball.ToString(), Text("mHistoryDetail/mBallText"));
        // The ball as shown is 0 for 50, so big wins only for 26 to 49, paying 50,000 at even
        // money: 100,000 back.
        string won = ball > 25 && ball < 50 ? "100,000" : "0";
        Assert.Equal(new[] { Loc(LocKey.KEY_GAME7_PAYOUT_TYPE_SMALLBIG) + " " + UIGame7Config.BET_START_BIG_50, "50,000", won }, Row(detailRows, 0));
    }

    [Fact]
    public void TheVideoPlaysStopsAndRefreshesTheTableTurnsAndLeavingAsksFirst()
    {
        EnterTable("722");
        var video = At<UMP.UniversalMediaPlayer>("m_LiveStream");
        // The play button toggles the stream: off shows the live-off info, and on again shows the
        // network tips. Refresh keeps it playing.
        At<Button>("m_LiveStream/m_VedioPlayButton").onClick.Invoke();
        Assert.False(video.IsPlaying());
        Frames(1);
        Assert.True(Active("m_LiveStream/m_LiveOffInfoGo"));
        At<Button>("m_LiveStream/m_VedioPlayButton").onClick.Invoke();
        Assert.True(video.IsPlaying());
        Assert.True(Active("m_LiveStream/m_NetTipsRootGo"));
        At<Button>("m_LiveStream/m_VedioRefreshButton").onClick.Invoke();
        Assert.True(video.IsPlaying());

        // Q turns the table vertical and hides the payout panel, and W turns it back.
        Input.PressKey(KeyCode.Q);
        Frames(2);
        Assert.Equal(enSceneStatus.VerticalScreen, root.GetCurScenceStatus());
        Assert.False(Active("mDataBaseScp/Payout"));
        Input.PressKey(KeyCode.W);
        Frames(2);
        Assert.Equal(enSceneStatus.HorizontalScreen, root.GetCurScenceStatus());
        Assert.True(Active("mDataBaseScp/Payout"));

        TableButton("mLeaveButton").onClick.Invoke();
        Assert.True(At<UIGame7Box>("mBoxInfoScp").IsOpen);
        Assert.Equal(Loc(LocKey.KEY_GAME7_BOX_TITLE_LEAVE), Text("mBoxInfoScp/mTitleText"));
        At<Button>("mBoxInfoScp/mButtonOk").onClick.Invoke();
        Assert.True(Until(() => CoreEntry.GetCurStateName() == "CStateHome", 10f));
    }

    [Fact]
    public void BetsOutOfTheSpotsRangeOrOverTheBalanceStayHomeAndTheServersRefusalShows()
    {
        EnterTable("723");
        Assert.True(BetsOpen());
        int sent = Logged("\"subcmd\":1,");
        // chip 0 (one stake) under an outside spot's minimum
        Outside(enExternalType.Big).onClick.Invoke();
        // Chip 0 is one stake, 10k, under an outside spot's 50k minimum, so the client shows the
        // range and does not send the bet.
        Assert.Equal(string.Format(Loc(LocKey.KEY_GAME7_CONFIRM_ERROR), "50k", "50,000k"), TipText);
        // a keyed-in amount over the balance
        TableButton("mInputChipsButton").onClick.Invoke();
        // Keys in one more than the balance, digit by digit.
        foreach (char digit in (root.CurTotalJotten + 1).ToString()) Key(digit - '0');
        At<Button>("mTableButtonsScp/mInputChips/mOkBtn").onClick.Invoke();
        Number(7).onClick.Invoke();
        Assert.Equal(Loc(LocKey.KEY_GAME7_PROMPT_CHIPS_NOTENOUGT), TipText);
        // Neither refused bet sent a subcmd 1.
        Assert.Equal(sent, Logged("\"subcmd\":1,"));
        // the 50-ball table has no red: the server refuses, the client shows why
        Chip(1).onClick.Invoke();
        // Red passes the client's checks but the server refuses it; the server's text is shown and
        // no unconfirmed chips remain.
        Click(Outside(enExternalType.Red), () => TipText == "Bet not allowed");
        Assert.Equal(0, root.CurUnConfirmChips);
    }

    [Fact]
    public void TheFiftyBallTablesFirstSpotIsNumberFiftyAndTheOthersTheirPlace()
    {
        EnterTable("723");
        Assert.True(BetsOpen());
        Click(Number(1), () => root.CurUnConfirmChips == 10000);
        Assert.Equal(1, Logged("betStart\\u0022:50,"));
        Assert.Equal("10k", SpotText(1, Number(1)));
        // and the spots after it are 1, 2, 3 ...
        Click(Number(8), () => root.CurUnConfirmChips == 20000);
        Assert.Equal(1, Logged("betStart\\u0022:7,"));
        Assert.Equal("10k", SpotText(1, Number(8)));
    }

    [Fact]
    public void WithNoBetsUndoClearRepeatAndDoubleSayThereIsNothingTo()
    {
        EnterTable("723");
        Assert.True(BetsOpen());
        Click(TableButton("mUndoButton"), () => TipText == Loc(LocKey.KEY_GAME7_PROMPT_BET_UNDO));
        Click(TableButton("mClearButton"), () => TipText == Loc(LocKey.KEY_GAME7_PROMPT_BET_CLEAR));
        Click(TableButton("mRepeatButton"), () => TipText == Loc(LocKey.KEY_GAME7_PROMPT_BET_SAME));
        Click(TableButton("mDoubleButton"), () => TipText == Loc(LocKey.KEY_GAME7_PROMPT_BET_2XBET));
    }

    [Fact]
    public void TheKeypadRefusesNoAmountAndDeletesItsLastDigitAndTheLeaveBoxCancels()
    {
        EnterTable("701");
        TableButton("mInputChipsButton").onClick.Invoke();
        // Ok with no digits shows the input error and keeps the pad open.
        At<Button>("mTableButtonsScp/mInputChips/mOkBtn").onClick.Invoke();
        Assert.Equal(Loc(LocKey.KEY_GAME7_INPUT_ERROR), TipText);
        Assert.True(Active("mTableButtonsScp/mInputChips"));
        foreach (int key in new[] { 4, 2 }) Key(key);
        // Delete drops the last digit of 42, leaving 4.
        At<Button>("mTableButtonsScp/mInputChips/mDeleteBtn").onClick.Invoke();
        At<Button>("mTableButtonsScp/mInputChips/mOkBtn").onClick.Invoke();
        Assert.Equal(4, root.CurOneChips);

        TableButton("mLeaveButton").onClick.Invoke();
        At<Button>("mBoxInfoScp/mBuutonCancle").onClick.Invoke();
        Assert.False(At<UIGame7Box>("mBoxInfoScp").IsOpen);
        Frames(5);
        // Cancelling the leave box sends no cmd 32 and stays in the game state.
        Assert.Equal(0, Logged("\"cmd\":32"));
        Assert.Equal("CStateGame", CoreEntry.GetCurStateName());
    }
}
