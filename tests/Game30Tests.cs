/*
 * Drives the Joker poker table through its real screens and checks what the UI and the logs show.
 * OpenRoomRow starts and logs in unless told not to, opens the game's tile and returns one room
 * row. EnterTable then joins that row's room and stores the table in root, which the name-based
 * Click and Text helpers need. PlayHand and WinAHand play hands on that table. BigWinAt plays as a
 * second account over its own WebSocket so that a room gains a big win for the history page.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// Game 30 (Joker poker) from the lobby's tile: the room rows, deal, hold and draw, the win exchanged or put at stake in
/// the gamble, the jackpot, the big wins, leaving.
public class Game30Tests : ProgramTest
{
    /// <summary>
    /// The table's root object, set by EnterTable or by a test that joins itself; the name-based
    /// helpers read under it.
    /// </summary>
    GameObject root;

    // a click as the pointer makes it: nothing on a button that is hidden or not interactable
    static void Click(Transform t, string path) => t.Find(path).GetComponent<Button>().OnPointerClick(new PointerEventData(EventSystem.current));

    /// <summary>
    /// Paths are relative to root, so this throws NullReferenceException until a table has been
    /// entered.
    /// </summary>
    void Click(string name) => Click(root.transform, name);

    /// <summary>
    /// Reads the Text component of the child at that path under root.
    /// </summary>
    string Text(string name) => root.transform.Find(name).GetComponent<Text>().text;

    // logs in and opens the room page with the lobby's tile: its row of that place, once the room list came
    Transform OpenRoomRow(int place, bool loggedIn = false)
    {
        // Pass true only when the program is already running and logged in, as after leaving
        // another game.
        if (!loggedIn)
        {
            StartProgram();
            LogIn();
        }
        OpenGameTile("30");
        Transform rows = null;
        // Until re-runs the lambda, which assigns rows as a side effect; childCount > place makes
        // sure GetChild(place) exists, so place 3 needs at least four rows.
        Assert.True(Until(() => (rows = Object.FindObjectOfType<UIRoomFivePage>()?.transform.Find("mContent")) != null && rows.childCount > place, 10f));
        Frames(1);
        return rows.GetChild(place);
    }

    // enters the room of that row; the host places the table's root when the scene loads
    void EnterTable(int place = 0, bool loggedIn = false)
    {
        Transform row = OpenRoomRow(place, loggedIn);
        // Must be called before the join click, so the scene that loads holds the table's root.
        SceneHolds("30", "Prefabs/Game30/UIGame30Root");
        Click(row, "mJoinButton");
        Assert.True(Until(() => Object.FindObjectOfType<UIGame30Root>() != null, 10f));
        root = Object.FindObjectOfType<UIGame30Root>().gameObject;
        Frames(2);
    }

    // deals, holds the first card and draws; true when the hand won
    bool PlayHand()
    {
        // The count is taken before dealing, so draw lines logged earlier can't end the wait
        // below.
        int drawn = Logged("接收第二次卡牌");
        Click("dealOrDrw");
        // The hold is clicked only once the mask is hidden after the deal.
        Assert.True(Until(() => !root.transform.Find("animMask").gameObject.activeSelf, 10f));
        Click("fiveHold0");
        Click("dealOrDrw");
        Assert.True(Until(() => Logged("接收第二次卡牌") > drawn, 10f));
        // Time for the round to settle before the gamble button is read as the win signal.
        Wait(1.5f);
        return root.transform.Find("gambleBtn").gameObject.activeSelf;
    }

    void WinAHand()
    {
        bool won = false;
        // Stops at the first winning hand, after at most 40 hands.
        for (int i = 0; i < 40 && !won; i++) won = PlayHand();
        Assert.True(won);
        Wait(1.5f); // the win counts up
    }

    /// <summary>
    /// Read anew on each access, so a value kept before an action can be compared after it.
    /// </summary>
    long Balance => LMMonoSingleton<LoginManager>.GetInstance().GetAccountBaseInfo().coin;

    [Fact]
    public void TheRoomPageShowsARowPerRoomWithItsBetAndItsRoomIsEntered()
    {
        Transform row = OpenRoomRow(3);
        Assert.Equal("3031", row.Find("mNoText").GetComponent<Text>().text);
        // Row 3's bet is 100; with the default row 0 a deal takes 10, as the next test checks.
        Assert.Equal(StringUtils.FormatBalanceStr(100), row.Find("mMoneyText").GetComponent<Text>().text);
        Assert.Equal(LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_GAME6_PLAY), row.Find("mJoinButton").GetComponent<Text>().text);
        Assert.Equal(" / ", row.Find("mHistory/mHistoryText").GetComponent<Text>().text);

        // the room's bets start at its own
        SceneHolds("30", "Prefabs/Game30/UIGame30Root");
        Click(row, "mJoinButton");
        Assert.True(Until(() => (root = Object.FindObjectOfType<UIGame30Root>()?.gameObject) != null, 10f));
        Frames(2);
        Assert.Equal("100", Text("TextNum"));
        // memberlist[0].jetton is the chip count before the deal; a deal of 100 should make
        // textMoney read before - 100.
        long before = LobbyManager.GetInstance().GetRoomEnterBody().memberlist[0].jetton;
        Click("dealOrDrw");
        Assert.True(Until(() => Text("textMoney") == StringUtils.FormatBalanceStr(before - 100), 10f));
    }

    [Fact]
    public void DealHoldAndDrawPaysTheBetAndEndsTheRound()
    {
        EnterTable();
        long before = LobbyManager.GetInstance().GetRoomEnterBody().memberlist[0].jetton;
        Click("dealOrDrw");
        Assert.True(Until(() => Text("textMoney") == StringUtils.FormatBalanceStr(before - 10), 10f));
        Assert.True(Until(() => !root.transform.Find("animMask").gameObject.activeSelf, 5f));
        Click("fiveHold0");
        Click("dealOrDrw");
        Assert.True(Until(() => Logged("我赢钱了") + Logged("我输钱了") > 0, 10f));
        // No ProcessNeedRevertGame line may be logged during the round.
        Assert.Equal(0, Logged("ProcessNeedRevertGame"));
    }

    [Fact]
    public void AfterTheLotteryIsLeftAHandIsDealtDrawnAndSettled()
    {
        // first the 4D lottery: a market's room, left by its back button and the box's ok: its scene goes
        StartProgram();
        LogIn();
        OpenGameTile("40");
        Transform market = null;
        Assert.True(Until(() => (market = Object.FindObjectOfType<UILotteryPage>()?.transform) != null && market.Find("countryBtnS2").gameObject.activeSelf, 10f));
        SceneHolds("40", "Prefabs/Game40/UIGame40Root");
        Click(market, "countryBtnS2");
        Assert.True(Until(() => Object.FindObjectOfType<UIGame40Root>() != null, 10f));
        Frames(2);
        Click(Object.FindObjectOfType<UIGame40Root>().transform, "btnBackS");
        // onClick.Invoke runs the listeners without the pointer path's hidden or not-interactable
        // check.
        UIManager.GetCurTopPage().transform.Find("mOkButton").GetComponent<Button>().onClick.Invoke();
        // Both are needed: the home state, and the lottery's root destroyed.
        Assert.True(Until(() => CoreEntry.GetCurStateName() == "CStateHome" && Object.FindObjectOfType<UIGame40Root>() == null, 10f));

        // loggedIn is true, so the program isn't started again and the session from the lottery is
        // reused.
        EnterTable(loggedIn: true);
        Click("dealOrDrw");
        Assert.True(Until(() => !root.transform.Find("animMask").gameObject.activeSelf, 10f));
        Click("fiveHold0");
        Click("dealOrDrw");
        Assert.True(Until(() => Logged("我赢钱了") + Logged("我输钱了") > 0, 10f));
        // Any error recorded by EngineLoop while leaving the lottery and playing fails the test.
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void AWinWaitsForTheExchangeBeforeTheNextDealWhichShowsNoWin()
    {
        EnterTable();
        WinAHand();
        // no deal while the win is pending
        int deals = Logged("发送游戏开始");
        Click("dealOrDrw");
        // An unchanged count shows that the click sent no new deal.
        Assert.Equal(deals, Logged("发送游戏开始"));

        // the exchange puts the win into the balance and ends the round
        long before = Balance;
        Click("exchangeBtn");
        // The balance must have risen and the exchange button must be hidden.
        Assert.True(Until(() => Balance > before && !root.transform.Find("exchangeBtn").gameObject.activeSelf, 10f));
        Assert.True(Until(() => root.transform.Find("dealOrDrw").GetComponent<Button>().interactable, 5f));
        int drawn = Logged("接收第二次卡牌");
        Click("dealOrDrw");
        // Exactly one deal is sent once the button is interactable again.
        Assert.Equal(deals + 1, Logged("发送游戏开始"));
        Assert.True(Until(() => !root.transform.Find("animMask").gameObject.activeSelf, 10f));
        // The new hand's win field reads zero.
        Assert.Equal(StringUtils.FormatBalanceStr(0), Text("textWinS"));
        // The second click draws, which finishes the hand.
        Click("dealOrDrw");
        Assert.True(Until(() => Logged("接收第二次卡牌") > drawn, 10f));
    }

    [Fact]
    public void TheGamblePutsTheWinAtStakeAgainstTheDealersCardUntilItIsLostOrCollected()
    {
        EnterTable();
        WinAHand();
        string win = Text("textWin");
        Click("gambleBtn");
        Assert.True(Until(() => TopPageIs(UIManager.S_FIVE_JOKER_GAMBLE_PAGE_VERTICAL), 10f));
        Transform page = UIManager.GetCurTopPage().transform;
        Assert.Equal(win, page.Find("stakeText").GetComponent<Text>().text);

        Click(page, "gambleBtn");
        // A destroyed Unity object compares equal to null, so page == null means the gamble page
        // closed on a loss.
        Assert.True(Until(() => page == null || page.Find("playerCard").gameObject.activeSelf, 10f));
        // Kept before the branch so the collected path can show the exchange raising the balance.
        long before = Balance;
        if (page == null)
        {
            // lost: the round ends with nothing won
            Assert.Equal(StringUtils.FormatBalanceStr(0), Text("textWin"));
        }
        else
        {
            // won (doubled) or even: collected, the stake is the win to exchange
            string stake = page.Find("stakeText").GetComponent<Text>().text;
            Click(page, "collectBtn");
            Assert.True(Until(() => !TopPageIs(UIManager.S_FIVE_JOKER_GAMBLE_PAGE_VERTICAL) && root.transform.Find("exchangeBtn").gameObject.activeSelf, 10f));
            // The collected stake is carried to the table as the win to exchange.
            Assert.Equal(stake, Text("textWin"));
            Click("exchangeBtn");
            Assert.True(Until(() => Balance > before, 10f));
        }
        // either way the next hand is dealt
        Assert.True(Until(() => root.transform.Find("dealOrDrw").GetComponent<Button>().interactable, 5f));
        int dealt = Logged("接收第二次卡牌");
        PlayHand();
        Assert.True(Logged("接收第二次卡牌") > dealt);
    }

    [Fact]
    public void TheJackpotIsAskedEveryTenSeconds()
    {
        EnterTable();
        Text jackpot = root.transform.Find("JokerpotBoun/onlineText").GetComponent<Text>();
        string shown = jackpot.text;
        int drawn = Logged("接收第二次卡牌");
        Click("dealOrDrw");
        // The 15-second window is longer than the ten-second period, so at least one answer should
        // change the text.
        Assert.True(Until(() => jackpot.text != shown, 15f));
        // Draws so the dealt hand ends.
        Click("dealOrDrw");
        Assert.True(Until(() => Logged("接收第二次卡牌") > drawn, 10f));
    }

    [Fact]
    public void TheLocalJackpotLabelShowsTheLocalJackpotAndTheOnlineLabelTheOnline()
    {
        EnterTable();
        // fixRoomPrivate is a JSON string that JsonUtility maps onto TableInfo.
        var table = JsonUtility.FromJson<JokerPokerProto.TableInfo>(LobbyManager.GetInstance().GetRoomEnterBody().roomInfo.fixRoomPrivate);
        // Both layouts must show the same two amounts.
        foreach (string layout in new[] { "JokerpotBoun", "JokerpotBounS" })
        {
            Assert.Equal(StringUtils.FormatBalanceStr(table.commonJp), Text(layout + "/localText"));
            Assert.Equal(StringUtils.FormatBalanceStr(table.commonOnlineJp), Text(layout + "/onlineText"));
        }
    }

    // another player, on its own connection, deals and draws at the room's machine until a full house or better: the draw's answer
    static System.Text.Json.Nodes.JsonNode BigWinAt(string roomId)
    {
        // The socket is disposed when the method returns or throws.
        using var ws = new System.Net.WebSockets.ClientWebSocket();
        ws.ConnectAsync(new System.Uri($"ws://127.0.0.1:{GameServerProcess.Port}/"), default).Wait();
        string Send(string json, string answer)
        {
            ws.SendAsync(System.Text.Encoding.UTF8.GetBytes(json), System.Net.WebSockets.WebSocketMessageType.Text, true, default).Wait();
            // One 64 KiB buffer is reused for each receive; fragments are appended to text until
            // EndOfMessage.
            var buffer = new byte[1 << 16];
            for (string text = "", got = ""; ; )
            {
                var read = ws.ReceiveAsync(buffer, default);
                // Each receive may take at most 10000 ms before the test fails.
                Assert.True(read.Wait(10000));
                text += System.Text.Encoding.UTF8.GetString(buffer, 0, read.Result.Count);
                if (!read.Result.EndOfMessage) continue;
                (got, text) = (text, "");
                // Complete messages that don't hold the expected marker are skipped and the next
                // one is read.
                if (got.Contains(answer)) return got;
            }
        }
        // privatedata goes as a JSON-encoded string. The answer is matched with a trailing comma,
        // so "subcmd":1, can't match "subcmd":18,.
        string Game(int subcmd, string privatedata) => Send("{\"cmd\":31,\"gameid\":\"30\",\"subcmd\":" + subcmd + ",\"body\":{\"privatedata\":" + System.Text.Json.JsonSerializer.Serialize(privatedata) + "}}", "\"subcmd\":" + subcmd + ",");
        Send("{\"cmd\":2,\"body\":{\"account\":\"g30big\",\"password\":\"654321\"}}", "\"cmd\":2,");
        Send("{\"cmd\":1,\"body\":{\"account\":\"g30big\",\"password\":\"654321\",\"version\":218}}", "\"cmd\":1,");
        Send("{\"cmd\":92,\"body\":{\"name\":\"g30big\"}}", "\"cmd\":92,");
        Send("{\"cmd\":210,\"body\":{\"gameid\":\"30\",\"roomid\":\"" + roomId + "\",\"takeCoin\":-1}}", "\"cmd\":210,");
        // At most 3000 hands of bet 10 are played before the test fails.
        for (int hand = 0; hand < 3000; hand++)
        {
            Game(1, "{\"iBet\":10}");
            // The answer's body.privatedata is itself a JSON string, so it is parsed a second
            // time.
            var draw = System.Text.Json.Nodes.JsonNode.Parse((string)System.Text.Json.Nodes.JsonNode.Parse(Game(2, "{}"))["body"]["privatedata"]);
            if ((int)draw["winCardType"] >= 6) return draw;
            // A smaller win is followed by a subcmd 18 request before the next deal.
            if ((long)draw["iWinScore"] > 0) Game(18, "{}");
        }
        throw new Xunit.Sdk.XunitException("no big win");
    }

    [Fact]
    public void ARoomRowsHistoryButtonListsTheRoomsBigWinsAndClosesBackToTheRows()
    {
        // Must run before the rows open, so the room already holds this win when its history is
        // read.
        var win = BigWinAt("3021");
        Transform row = OpenRoomRow(0);
        Click(row, "mHistory");
        Transform page = Object.FindObjectOfType<UIGame30HistoryPage>().transform;
        string Shown(string name) => page.Find(name).GetComponent<Text>().text;
        Assert.True(Until(() => Shown("mHistoryIdText") == "Room3021 History", 10f));
        // a row per big win, the latest shown
        Assert.True(page.Find("mLeftButtonArray0").gameObject.activeSelf);
        Assert.False(page.Find("mLeftButtonArray1").gameObject.activeSelf);
        // The type indexes the names from 6; for example winCardType 8 gives index 2, "4K".
        string type = new[] { "FUL", "FUL", "4K", "STR", "5K", "ROYAL", "H ROYAL" }[(int)win["winCardType"] - 6];
        Assert.Equal(type, Shown("mLeftButtonArray0/Text"));
        Assert.Equal("Tipe: " + type, Shown("mTypeText"));
        Assert.Equal("g30big", Shown("mPlayerNameText"));
        Assert.Equal("Score: " + StringUtils.FormatBalanceStr((long)win["iWinScore"]), Shown("mScoreText"));
        int card = (int)win["cardList"][0];
        // Other cards map to card / 16 * 13 + card % 16 - 1; for example 0x13 (19) gives 1 * 13 +
        // 3 - 1 = 15, so "mCardAll15".
        Assert.Equal(card == 0x42 ? "mCardAll52" : "mCardAll" + (card / 16 * 13 + card % 16 - 1), page.Find("mCardImage0").GetComponent<Image>().sprite.name);
        Click(page, "mCloseButton");
        // After closing, the record page must no longer be on top, and the row must still be
        // active.
        Assert.False(TopPageIs(UIManager.s_UIGame30RecordPage_Path));
        Assert.True(row.gameObject.activeInHierarchy);
    }

    [Fact]
    public void LeavingAsksFirstThenGoesBackToTheLobby()
    {
        EnterTable();
        // Back doesn't leave at once: it opens the message box, and only its ok returns to the
        // home state.
        Click("backBtn");
        GameObject box = UIManager.GetCurTopPage();
        Assert.Equal(UIManager.S_MESSAGEBOX, box.name);
        box.transform.Find("mOkButton").GetComponent<Button>().onClick.Invoke();
        Assert.True(Until(() => CoreEntry.GetCurStateName() == "CStateHome", 10f));
    }
}
