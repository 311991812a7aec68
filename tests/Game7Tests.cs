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
    static string Loc(LocKey key) => LMMonoSingleton<LocManager>.GetInstance().GetText(key);

    bool BetsOpen() => Until(() => Get<bool>(Table, "IsCanClick"), 60f);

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
        if (EngineLoop.Errors.Count > 0) Assert.Fail(string.Join("\n", EngineLoop.Errors.Select(e => e.ToString())));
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
        EnterTable("702");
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
        EnterTable("703");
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
}
