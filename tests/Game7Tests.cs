using System.Linq;
using System.Reflection;
using Game7;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Game 7, the roulette: from the lobby into a table (room 701: 24 balls), the scene's root put up as the scene holds it.
public class Game7Tests : ProgramTest
{
    UIGame7Root root;

    static T Get<T>(object o, string field) =>
        (T)o.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(o);

    static void Set(object o, string field, object value) =>
        o.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(o, value);

    static GameObject Child(Component c, string path) => c.transform.Find(path).gameObject;

    // n children of parent named by name(i), each with T
    static T[] Children<T>(Component parent, int n, System.Func<int, string> name) where T : Component =>
        Enumerable.Range(0, n).Select(i => Child(parent, name(i)).GetComponent<T>()).ToArray();

    // a table spot as the prefab holds it: its own image, the chip "Image" and the three amount texts
    static Button Spot(Component parent, string name)
    {
        GameObject go = Child(parent, name);
        go.GetComponent<Image>();
        Child(go.GetComponent<Button>(), "Image").GetComponent<Image>();
        for (int i = 0; i < 3; i++) Child(go.transform, "Text" + i).GetComponent<Text>();
        return go.GetComponent<Button>();
    }

    // a page's row prefab as the scene holds it: its texts (named) and its button
    static void Row(object page, string field, params string[] texts)
    {
        GameObject row = Get<GameObject>(page, field);
        foreach (string name in texts) Child(row.transform, name).GetComponent<Text>();
        row.GetComponent<Button>();
    }

    /// The host's part where Unity loads the scene "7": its root with the arrays and children the scene gives.
    UIGame7Root PutUpTable()
    {
        root = Object.Instantiate(Resources.Load<GameObject>("Prefabs/Game7/Game7Root")).GetComponent<UIGame7Root>();
        Set(root, "m_NeedLocalStart", true);
        var whirl = Get<UIGame7WhirlManager>(root, "mWhirlMgScp");
        Set(whirl, "mTargetWhirl", Enumerable.Range(0, 12).Select(i => new TFData()).ToList());
        Set(whirl, "mTableImg", Enumerable.Range(0, 4).Select(i => Resources.Load<Sprite>("table" + i)).ToArray());
        var buttons = Get<UIGame7TableButtons>(root, "mTableButtonsScp");
        Set(buttons, "mChipButtons", Children<Button>(buttons, 5, i => "chip" + i));
        var input = Get<UIGame7TableInputChips>(buttons, "mInputChips");
        Set(input, "mNumberButton", Children<Button>(input, 10, i => i.ToString()));
        var chips = Get<UIGame7TableChips>(root, "mTableChipsScp");
        Child(Get<GameObject>(chips, "mHighLightGo").transform, "ShanShuo").GetComponent<Image>();
        Set(chips, "mChipsSprite", Enumerable.Range(0, 6).Select(i => Resources.Load<Sprite>("chip" + i)).ToArray());
        foreach (int balls in new[] { 24, 36, 50 })
        {
            var item = Get<UIGame7TableChipsItem>(chips, "mTableChipsItem" + balls);
            foreach (string side in new[] { "Horizontal", "Vertical" })
            {
                Transform table = Child(item, side + "/Table").transform.parent;
                Set(item, "mTableNumberChipsBtn" + side, Enumerable.Range(0, balls).Select(i => Spot(table, "n" + i)).ToArray());
                Set(item, "mTableExternalBtn" + side, Enumerable.Range(0, 21).Select(i => Spot(table, "e" + i)).ToArray());
                Set(item, "mTableNumberChipsBtn" + side + "ForLighting", Children<RectTransform>(table, balls, i => "ln" + i).Select(r => (Transform)r).ToArray());
                Set(item, "mTableExternalBtn" + side + "ForLighting", Children<RectTransform>(table, 21, i => "le" + i).Select(r => (Transform)r).ToArray());
            }
        }
        var data = Get<UIGame7DataBase>(root, "mDataBaseScp");
        var payout = Child(data, "Payout").GetComponent<UIGame7DataPayout>();
        var limit = Child(data, "Limit").GetComponent<UIGame7DataPayout>();
        limit.CurType = UIGame7DataPayout.PayoutOrLimit.Limit;
        Child(data, "Statistic").GetComponent<UIGame7DataStatistic>();
        var history = Child(data, "History").GetComponent<UIGame7DataHistory>();
        foreach (string side in new[] { "H", "V" })
        {
            Row(payout, "mItemPrefab" + side, "text_type", "text_value");
            Row(limit, "mItemPrefab" + side, "text_type", "text_value");
            Row(history, "mItemPrefab" + side, "text_game", "text_periode", "text_type", "text_amount", "text_balance");
        }
        Row(Get<Game12.UIGame12DataHistroyItem>(root, "mHistoryDetail"), "mItemPrefab", "text_bet", "text_amount", "text_win");
        return root;
    }

    // each test its own room: a fresh table whose first round opens the bets half a second after the enter
    UIGame7Root EnterTable(string roomId)
    {
        StartProgram();
        LogIn();
        LMMonoSingleton<LobbyManager>.GetInstance().EnterGame("7", roomId, -1);
        Assert.True(Until(() => CoreEntry.GetCurStateName() == "CStateGame", 10f));
        PutUpTable();
        Frames(2);
        return root;
    }

    // the player leaves the table (the server would keep him in the room for the next login)
    public override void Dispose()
    {
        if (CoreEntry.GetCurStateName() == "CStateGame" && root != null)
        {
            typeof(UIGame7Root).GetMethod("HandleLeaveRequest", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(root, null);
            Until(() => CoreEntry.GetCurStateName() == "CStateHome", 10f);
        }
        base.Dispose();
    }

    UIGame7TableChipsItem Table => Get<UIGame7TableChipsItem>(Get<UIGame7TableChips>(root, "mTableChipsScp"), "CurTableChipsItem");
    Button Number(int n) => Get<Button[]>(Table, "mTableNumberChipsBtnHorizontal")[n - 1];
    Button Outside(enExternalType spot) => Get<Button[]>(Table, "mTableExternalBtnHorizontal")[spot - enExternalType.Red];
    Button TableButton(string name) => Get<Button>(Get<UIGame7TableButtons>(root, "mTableButtonsScp"), name);
    Button Chip(int i) => Get<Button[]>(Get<UIGame7TableButtons>(root, "mTableButtonsScp"), "mChipButtons")[i];
    UIGame7Prompt Tips => Get<UIGame7Prompt>(root, "mTableTipsScp");
    string TipText => Tips.gameObject.activeSelf ? Get<Text>(Tips, "mText").text : "";
    static string Text(int i, Button spot) => spot.GetComponentsInChildren<Text>()[i].text;
    static bool Flashes(Transform spot) => Enumerable.Range(0, spot.childCount).Any(i => spot.GetChild(i).name == "ShanShuo");
    static string Loc(LocKey key) => LMMonoSingleton<LocManager>.GetInstance().GetText(key);

    bool BetsOpen() => Until(() => Get<bool>(Table, "IsCanClick"), 600f);

    // a click and the answer it waits for
    static void Click(Button button, System.Func<bool> answered)
    {
        button.onClick.Invoke();
        Assert.True(Until(answered, 10f));
    }

    [Fact]
    public void EnteringATableShowsItsTitleOddsLimitsAndStartsTheVideo()
    {
        EnterTable("701");
        Assert.Equal(enTableType.T24, root.CurTableType);
        Assert.Equal(LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_GAME7_LOBBY_TABLE_TITLE_24),
            Get<Text>(Get<UIGame7TextInfo>(root, "mTextInfoScp"), "mTitleText").text);
        Assert.Equal(22f, root.CurODDS[0]);
        Assert.Equal(new long[] { 100, 500, 500, 500, 500, 500, 500, 500, 500 }, root.CurAllMinBlind);
        Assert.Equal(LMMonoSingleton<LoginManager>.GetInstance().mAccountBaseInfo.coin, root.CurTotalJotten);
        var video = Get<UIGame7LiveStream>(root, "m_LiveStream").GetComponent<UMP.UniversalMediaPlayer>();
        Assert.True(video.IsPlaying());
        Assert.EndsWith("/live/7-701", video.Source);
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void AChipOrAKeyedInAmountIsWhatEachBetPuts()
    {
        EnterTable("701");
        Assert.Equal(100, root.CurOneChips);
        Chip(2).onClick.Invoke();
        Assert.Equal(1000, root.CurOneChips);
        TableButton("mInputChipsButton").onClick.Invoke();
        var keypad = Get<UIGame7TableInputChips>(Get<UIGame7TableButtons>(root, "mTableButtonsScp"), "mInputChips");
        foreach (int key in new[] { 2, 5, 0 })
            EventTriggerListener.Get(Get<Button[]>(keypad, "mNumberButton")[key].gameObject).OnPointerClick(null);
        Assert.Equal("250", Get<Text>(keypad, "mNumText").text);
        Get<Button>(keypad, "mOkBtn").onClick.Invoke();
        Assert.False(keypad.gameObject.activeSelf);
        Assert.Equal(250, root.CurOneChips);
    }

    [Fact]
    public void ABetOnANumberOrAnOutsideSpotShowsItsChipAndTheTotals()
    {
        EnterTable("702");
        Assert.True(BetsOpen());
        long coins = root.CurTotalJotten;
        Click(Number(7), () => root.CurUnConfirmChips == 100);
        Assert.Equal("100", Text(1, Number(7)));
        Chip(1).onClick.Invoke();
        Click(Outside(enExternalType.Red), () => root.CurUnConfirmChips == 600);
        Assert.Equal("500", Text(1, Outside(enExternalType.Red)));
        EngineLoop.Run(1f);
        Assert.Equal("600", Get<Text>(Get<UIGame7TextInfo>(root, "mTextInfoScp"), "mTotalChipsTextH").text);
        Assert.Equal(coins, root.CurTotalJotten);
        Assert.True(TableButton("mConfirmButton").interactable);
    }

    [Fact]
    public void LongPressingASpotShowsItsLimitsAndOddsInTheFloatingBox()
    {
        EnterTable("711");
        Assert.True(BetsOpen());
        var box = Get<UIGame7FloatingBox>(root, "m_FloatingBox");
        var press = Outside(enExternalType.FirstTwelve).GetComponent<UIGame7TableChipsPress>();
        press.OnPointerDown(new UnityEngine.EventSystems.PointerEventData(null) { position = new Vector2(100, 50) });
        Assert.True(box.gameObject.activeSelf);
        Assert.Equal(new[] { "500", "500,000", "x 2" }, new[] { "m_MinbetValue", "m_MaxbetValue", "m_ODDSValue" }.Select(f => Get<Text>(box, f).text));
        press.OnPointerUp(null);
        Assert.False(box.gameObject.activeSelf);
    }

    [Fact]
    public void ConfirmUndoClearAndDoubleGoThroughTheServer()
    {
        EnterTable("712");
        Assert.True(BetsOpen());
        long coins = root.CurTotalJotten;
        Click(Number(7), () => root.CurUnConfirmChips == 100);
        Click(Number(8), () => root.CurUnConfirmChips == 200);
        Click(TableButton("mUndoButton"), () => root.CurUnConfirmChips == 100);
        Assert.Equal("", Text(1, Number(8)));
        Click(TableButton("mDoubleButton"), () => root.CurUnConfirmChips == 200);
        Assert.Equal("200", Text(1, Number(7)));
        Click(TableButton("mClearButton"), () => root.CurUnConfirmChips == 0);
        Assert.Equal("", Text(1, Number(7)));
        Click(Number(9), () => root.CurUnConfirmChips == 100);
        Click(TableButton("mConfirmButton"), () => root.CurConfirmBetChips == 100);
        Assert.Equal(0, root.CurUnConfirmChips);
        Assert.Equal(coins - 100, root.CurTotalJotten);
        Assert.Equal("100", Text(2, Number(9)));
        Assert.False(TableButton("mConfirmButton").interactable);
    }

    [Fact]
    public void TheCountdownRunsToNoMoreBetsAndTheServersStopClosesTheTable()
    {
        EnterTable("713");
        Assert.True(BetsOpen());
        var info = Get<UIGame7TextInfo>(root, "mTextInfoScp");
        Assert.True(Until(() => Get<Text>(info, "mDaojishiNumTextH").text == "15", 10f));
        var tipImage = Get<Image>(Tips, "mImage");
        Assert.True(Until(() => Tips.gameObject.activeSelf && tipImage.sprite == Get<Sprite>(root, "mArtFontChipsBugouSpt"), 20f));
        Assert.Equal("0", Get<Text>(info, "mDaojishiNumTextH").text);
        Assert.True(Until(() => !Get<bool>(Table, "IsCanClick"), 300f));
        Assert.Equal(Loc(LocKey.KEY_GAME7_TIME_STOP), Get<Text>(info, "mDaojishiStopTextH").text);
        EngineLoop.Run(1f);
        Assert.False(Get<RectTransform>(Get<UIGame7TableButtons>(root, "mTableButtonsScp"), "mBetButtonsRoot").gameObject.activeSelf);
    }

    // bets 500 on the spot and plays the round out: the ball drawn
    int PlayARoundOn(enExternalType spot)
    {
        Assert.True(BetsOpen());
        Chip(1).onClick.Invoke();
        Click(Outside(spot), () => root.CurUnConfirmChips == 500);
        Click(TableButton("mConfirmButton"), () => root.CurConfirmBetChips == 500);
        var result = Get<UIGame7Resulet>(root, "mResultScp");
        Assert.True(Until(() => result.gameObject.activeSelf, 600f));
        return int.Parse(Get<Text>(result, "mBallText").text);
    }

    [Fact]
    public void TheResultShowsTheBallTheWinningsAndTheWinningSpotsAndTheNextRoundRepeatsTheBets()
    {
        EnterTable("703");
        long coins = root.CurTotalJotten;
        int ball = PlayARoundOn(enExternalType.Red);
        bool red = UIGame7Config.GetNumberColor(enTableType.T24, ball) == Color.red;
        Assert.Equal(coins - 500 + (red ? 1000 : 0), root.CurTotalJotten);
        var result = Get<UIGame7Resulet>(root, "mResultScp");
        Assert.Equal(red ? "+500" : "-500", Get<Text>(result, "mWinLoseText").text);
        Assert.Equal(red, Get<GameObject>(result, "mWinGo").activeSelf);
        EngineLoop.Run(1f);
        var lights = Get<Transform[]>(Table, "mTableNumberChipsBtnHorizontalForLighting");
        Assert.True(Flashes(lights[ball - 1]));
        Assert.False(Flashes(lights[ball % 24]));

        Assert.True(BetsOpen());
        Assert.False(result.gameObject.activeSelf);
        Click(TableButton("mRepeatButton"), () => root.CurUnConfirmChips == 500);
        Assert.Equal("500", Text(1, Outside(enExternalType.Red)));
    }

    static string[] Row(Transform content, int i) => content.GetChild(i).GetComponentsInChildren<Text>().Select(t => t.text).ToArray();

    [Fact]
    public void PayoutLimitStatisticsAndHistoryPagesWithAHandsDetail()
    {
        EnterTable("721");
        var data = Get<UIGame7DataBase>(root, "mDataBaseScp");
        var payout = Get<UIGame7DataPayout>(data, "mDataPayout");
        Assert.True(payout.gameObject.activeSelf);
        Transform rows = Get<GameObject>(payout, "mContentH").transform;
        Assert.Equal(6, rows.childCount);
        Assert.Equal(new[] { Loc(LocKey.KEY_GAME7_PAYOUT_TYPE_STRAIGHTSINGLE), Loc(LocKey.KEY_GAME7_PAYOUT_TYPE_VALUE).Replace("{0}", "1").Replace("{1}", "48") }, Row(rows, 0));
        TableButton("mLimitButton").onClick.Invoke();
        var limit = Get<UIGame7DataPayout>(data, "mDataLimit");
        Assert.True(limit.gameObject.activeSelf && !payout.gameObject.activeSelf);
        Assert.Equal("100 - 50k", Row(Get<GameObject>(limit, "mContentH").transform, 0)[1]);

        int ball = PlayARoundOn(enExternalType.Big);
        TableButton("mStatisticButton").onClick.Invoke();
        var statistic = Get<UIGame7DataStatistic>(data, "mDataStatistic");
        Assert.True(statistic.gameObject.activeSelf);
        Assert.Equal((ball % 50).ToString(), Get<GameObject>(statistic, "mContentH").transform.GetChild(0).GetComponentInChildren<Text>().text);
        Assert.Equal(ball % 2 == 0 ? "100% : 0%" : "0% : 100%", Get<Text>(statistic, "mEvenOddTextH").text);

        var history = Get<UIGame7DataHistory>(data, "mDataHistory");
        Transform historyRows = Get<GameObject>(history, "mContentH").transform;
        Click(TableButton("mHistoryButton"), () => historyRows.childCount > 0);
        // the player's rows of all tables, newest first; this hand's bet
        int mine = Enumerable.Range(0, historyRows.childCount).First(i => Row(historyRows, i)[1] == root.CurUniqueId && Row(historyRows, i)[2] == "BET");
        Assert.Equal(new[] { Loc(LocKey.KEY_GAME7_LOBBY_TABLE_TITLE_50), "500" }, new[] { Row(historyRows, mine)[0], Row(historyRows, mine)[3] });
        var detail = Get<Game12.UIGame12DataHistroyItem>(root, "mHistoryDetail");
        Transform detailRows = Get<GameObject>(detail, "mContent").transform;
        Click(historyRows.GetChild(mine).GetComponent<Button>(), () => detailRows.childCount == 1);
        Assert.True(detail.gameObject.activeSelf);
        Assert.Equal(ball.ToString(), Get<Text>(detail, "mBallText").text);
        Assert.Equal(new[] { Loc(LocKey.KEY_GAME7_PAYOUT_TYPE_SMALLBIG) + " " + UIGame7Config.BET_START_BIG_50, "500", "0" }, Row(detailRows, 0));
    }

    [Fact]
    public void TheVideoPlaysStopsAndRefreshesTheTableTurnsAndLeavingAsksFirst()
    {
        EnterTable("722");
        var live = Get<UIGame7LiveStream>(root, "m_LiveStream");
        var video = live.GetComponent<UMP.UniversalMediaPlayer>();
        Get<Button>(live, "m_VedioPlayButton").onClick.Invoke();
        Assert.False(video.IsPlaying());
        Frames(1);
        Assert.True(Get<GameObject>(live, "m_LiveOffInfoGo").activeSelf);
        Get<Button>(live, "m_VedioPlayButton").onClick.Invoke();
        Assert.True(video.IsPlaying());
        Assert.True(Get<GameObject>(live, "m_NetTipsRootGo").activeSelf);
        Get<Button>(live, "m_VedioRefreshButton").onClick.Invoke();
        Assert.True(video.IsPlaying());

        Input.PressKey(KeyCode.Q);
        Frames(2);
        Assert.Equal(enSceneStatus.VerticalScreen, root.GetCurScenceStatus());
        var data = Get<UIGame7DataBase>(root, "mDataBaseScp");
        Assert.False(Get<UIGame7DataPayout>(data, "mDataPayout").gameObject.activeSelf);
        Input.PressKey(KeyCode.W);
        Frames(2);
        Assert.Equal(enSceneStatus.HorizontalScreen, root.GetCurScenceStatus());
        Assert.True(Get<UIGame7DataPayout>(data, "mDataPayout").gameObject.activeSelf);

        TableButton("mLeaveButton").onClick.Invoke();
        var box = Get<UIGame7Box>(root, "mBoxInfoScp");
        Assert.True(box.IsOpen);
        Assert.Equal(Loc(LocKey.KEY_GAME7_BOX_TITLE_LEAVE), Get<Text>(box, "mTitleText").text);
        Get<Button>(box, "mButtonOk").onClick.Invoke();
        Assert.True(Until(() => CoreEntry.GetCurStateName() == "CStateHome", 10f));
    }

    [Fact]
    public void BetsOutOfTheSpotsRangeOrOverTheBalanceStayHomeAndTheServersRefusalShows()
    {
        EnterTable("723");
        Assert.True(BetsOpen());
        int sent = Logged("\"subcmd\":1,");
        Outside(enExternalType.Big).onClick.Invoke();
        Assert.Equal(string.Format(Loc(LocKey.KEY_GAME7_CONFIRM_ERROR), "500", "500k"), TipText);
        root.SetOneChips(root.CurTotalJotten + 1);
        Number(7).onClick.Invoke();
        Assert.Equal(Loc(LocKey.KEY_GAME7_PROMPT_CHIPS_NOTENOUGT), TipText);
        Assert.Equal(sent, Logged("\"subcmd\":1,"));
        // the 50-ball table has no red: the server refuses, the client shows why
        root.SetOneChips(500);
        Click(Outside(enExternalType.Red), () => TipText == "Bet not allowed");
        Assert.Equal(0, root.CurUnConfirmChips);
    }

    [Fact]
    public void TheFiftyBallTablesFirstSpotIsNumberFiftyAndTheOthersTheirPlace()
    {
        EnterTable("723");
        Assert.True(BetsOpen());
        var first = Get<Button[]>(Table, "mTableNumberChipsBtnHorizontal")[0];
        Click(first, () => root.CurUnConfirmChips == 100);
        Assert.Equal(1, Logged("betStart\\u0022:50,"));
        Assert.Equal("100", Text(1, first));
        // and the spots after it are 1, 2, 3 ...
        var seventh = Get<Button[]>(Table, "mTableNumberChipsBtnHorizontal")[7];
        Click(seventh, () => root.CurUnConfirmChips == 200);
        Assert.Equal(1, Logged("betStart\\u0022:7,"));
        Assert.Equal("100", Text(1, seventh));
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
        var keypad = Get<UIGame7TableInputChips>(Get<UIGame7TableButtons>(root, "mTableButtonsScp"), "mInputChips");
        Get<Button>(keypad, "mOkBtn").onClick.Invoke();
        Assert.Equal(Loc(LocKey.KEY_GAME7_INPUT_ERROR), TipText);
        Assert.True(keypad.gameObject.activeSelf);
        foreach (int key in new[] { 4, 2 })
            EventTriggerListener.Get(Get<Button[]>(keypad, "mNumberButton")[key].gameObject).OnPointerClick(null);
        Get<Button>(keypad, "mDeleteBtn").onClick.Invoke();
        Get<Button>(keypad, "mOkBtn").onClick.Invoke();
        Assert.Equal(4, root.CurOneChips);

        TableButton("mLeaveButton").onClick.Invoke();
        var box = Get<UIGame7Box>(root, "mBoxInfoScp");
        Get<Button>(box, "mBuutonCancle").onClick.Invoke();
        Assert.False(box.IsOpen);
        Frames(5);
        Assert.Equal(0, Logged("\"cmd\":32"));
        Assert.Equal("CStateGame", CoreEntry.GetCurStateName());
    }
}
