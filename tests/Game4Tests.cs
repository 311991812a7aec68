using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using ClientProto;
using Xunit;

/// Game 4 (Texas hold'em) from the lobby's tile and a room row to the table, its root placed from its prefab file when the
/// scene loads; then the table's buttons, through the server stand-in.
public class Game4Tests : ProgramTest
{
    Transform root;

    static AccountBaseInfo Me => LMMonoSingleton<LoginManager>.GetInstance().GetAccountBaseInfo();
    T At<T>(string path) => root.Find(path).GetComponent<T>();
    string TextAt(string path) => At<Text>(path).text;
    void Click(string path) => At<Button>(path).onClick.Invoke();
    static void ClickOnPage(string path) => UIManager.GetCurTopPage().transform.Find(path).GetComponent<Button>().onClick.Invoke();
    static string PageText(string path) => UIManager.GetCurTopPage().transform.Find(path).GetComponent<Text>().text;
    bool Shown(string path) => root.Find(path).gameObject.activeSelf;
    // the player's own seat once seated, the table turned: seat 0
    const string Mine = "mPlayerArray0/mUIGame4PlayerPokerGame/";
    static string Watched(int seat) => $"mPlayerArray{seat}/mUIGame4PlayerPokerWatch/";

    // Each test its own room: a table's next hand follows the last one's by seconds. The server's timers run in real time, the
    // frames faster (a game second is some 0.15 s here): the waits for the server are long in game seconds.
    void EnterTable(string room)
    {
        // The prefab is registered before the program starts: the root is placed when the scene
        // loads.
        SceneHolds("4", "Prefabs/Game4/UIGame4Root");
        StartProgram();
        LogIn();
        OpenGameTile("4");
        Assert.True(Until(() => Row(room) != null, 10f));
        Row(room).Find("mRoomPageItemButton").GetComponent<Button>().onClick.Invoke();
        Assert.True(Until(() => UIGame4Root.GetInstance() != null, 10f));
        root = UIGame4Root.GetInstance().transform;
        Frames(2);
    }

    /// <summary>
    /// This is null until the room page exists, so Until can poll it before the lobby has opened.
    /// </summary>
    static Transform Row(string room) => Object.FindObjectOfType<UIRoomDuominoPage>()?.GetComponentsInChildren<Transform>().FirstOrDefault(t => t.name == room);

    // A seat's sit button, then the take-coin page's button (cmd 29): the player sits at seat 0 (the table turns).
    void SitDown(int seat)
    {
        Click($"mPlayerArray{seat}/mSitdownButton");
        Frames(1);
        ClickOnPage("mBuyBtn");
        // The seat counts as taken only when the turned seat 0 shows the player's own name.
        Assert.True(Until(() => Shown(Mine.TrimEnd('/')) && TextAt(Mine + "mNickName") == Me.name, 5f));
    }

    bool MyTurn() => Shown("mTurnBar");

    // The chip a player's last action shows: its picture (Op) and amount.
    string Chip(string poker)
    {
        // The six chip pictures are tried in order; -1 means none is shown, and then the chip
        // reads as "". The index is cast to Op, so the text reads like "BIG_BLIND 200".
        int shown = Enumerable.Range(0, 6).FirstOrDefault(i => Shown(poker + "mPlayerChip/mTypeArray" + i), -1);
        return Shown(poker + "mPlayerChip") && shown >= 0 ? (Op)shown + " " + TextAt(poker + "mPlayerChip/mValueText") : "";
    }

    // The seat where the computer player's name shows.
    int BotSeat() => Enumerable.Range(1, 8).FirstOrDefault(i => Shown(Watched(i).TrimEnd('/')) && TextAt(Watched(i) + "mNickName") == "Bot 0");

    /// A game message from the server, as the network receives it (for outcomes the stand-in draws too rarely).
    static void Receive(int subcmd, string privatedata) =>
        typeof(Network).GetMethod("bzc", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] {
            "{\"cmd\":31,\"gameid\":\"4\",\"subcmd\":" + subcmd + ",\"body\":{\"privatedata\":" + System.Text.Json.JsonSerializer.Serialize(privatedata) + "}}" });

    /// The result of a hand the player won alone, with its final chips and a jackpot win (0: none).
    static string Result(long totalJetton, int jackpot)
    {
        int chair = LMMonoSingleton<LobbyManager>.GetInstance().GetLocalChairId();
        string me = "{\"CharId\":" + chair + ",\"playerid\":\"" + Me.id + "\",\"holeCards\":[0,1],\"cardList\":[0,1,2,3,4],\"cardType\":10,\"winJetton\":400,\"totalJetton\":" + totalJetton + "}";
        // The current logicSeq keeps the message in sequence; a skipped number is refused (see the
        // last test).
        return "{\"logicSeq\":" + UIGame4Root.GetInstance().GetLogicSeq() + ",\"AllPlayerCmpRes\":[" + me + "],\"GameResult\":[{\"CmpPlayerList\":[" + me + "],\"WinnerList\":[" + chair
            + "],\"potJetton\":400,\"winNoticeType\":1}],\"AllJackpotWinRes\":[" + (jackpot > 0 ? "{\"CharId\":" + chair + ",\"winJetton\":" + jackpot + "}" : "") + "]}";
    }

    [Fact]
    public void ARowShowsItsRoomAndEntersTheTableWhereAWatcherSeesTheBlindsAndTheOpenSeats()
    {
        SceneHolds("4", "Prefabs/Game4/UIGame4Root");
        StartProgram();
        LogIn();
        OpenGameTile("4");
        Assert.True(Until(() => Row("433") != null, 5f));
        Transform row = Row("433");
        Assert.Equal("433", row.Find("mIndexText").GetComponent<Text>().text);
        Assert.Equal("0/9", row.Find("mTableMemberCountText").GetComponent<Text>().text);
        Assert.Equal("Blind:1K/2K", row.Find("mBlindText").GetComponent<Text>().text);
        Assert.Equal("Min/Max:20K/200K", row.Find("mMinMaxText").GetComponent<Text>().text);
        Assert.True(row.Find("mFastImg").gameObject.activeSelf);
        Assert.False(Row("431").Find("mFastImg").gameObject.activeSelf);
        row.Find("mRoomPageItemButton").GetComponent<Button>().onClick.Invoke();
        Assert.True(Until(() => UIGame4Root.GetInstance() != null, 10f));
        root = UIGame4Root.GetInstance().transform;
        Frames(2);
        Assert.Equal("433", TextAt("mRoomText"));
        Assert.Equal("1,000/2,000", TextAt("mBlindText"));
        // As a watcher, all nine seats show their sit buttons, matching the row's "0/9".
        for (int i = 0; i < 9; i++) Assert.True(Shown($"mPlayerArray{i}/mSitdownRootObj"));
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void TheTakeCoinPageSeatsThePlayerWithTheChipsItTakesAndTooFewCoinsOnlyShowTheHint()
    {
        EnterTable("423");
        long coin = Me.coin;
        // Coins are lowered only for the first click and restored before the second, which must
        // open the take-coin page.
        Me.coin = 100;
        Click("mPlayerArray3/mSitdownButton");
        Assert.Equal(LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_GAME4_SITDOWN_MONEY_NOT_ENOUGH), PageText("mContentText"));
        Me.coin = coin;
        Click("mPlayerArray3/mSitdownButton");
        Assert.Equal(UIManager.S_TAKE_COIN, UIManager.GetCurTopPageName());
        Frames(1);
        // the room's maximum (20,000) offered; one step (a 200th of it) less taken in
        Assert.Equal("20,000", PageText("mTakeMoneyText"));
        ClickOnPage("mSubBtn");
        ClickOnPage("mBuyBtn");
        // 20,000 less one step of 100 (20,000 / 200).
        Assert.Equal(1, Logged("\"takeInJetton\":19900"));
        Assert.True(Until(() => TextAt(Mine + "mNickName") == Me.name, 5f));
        Assert.Equal("19,900", TextAt(Mine + "mChipsText"));
        Assert.False(TopPageIs(UIManager.S_TAKE_COIN));
        Assert.False(Shown("mPlayerArray1/mSitdownRootObj"));
    }

    [Fact]
    public void DealtCardsShowTheirFacesToThePlayerAndTheirBacksAtTheOtherSeat()
    {
        EnterTable("441");
        SitDown(2);
        // A face is shown once the sprite name is neither empty nor "card_back".
        Assert.True(Until(() => At<Image>(Mine + "mOpenPokerArray0").sprite?.name is string n && n != "" && n != "card_back", 30f));
        int bot = BotSeat();
        Assert.True(bot > 0);
        Assert.Equal("card_back", At<Image>(Watched(bot) + "mOpenPokerArray1").sprite.name);
        Image dealt = At<Image>(Mine + "mSendCardAnimation/mPokerImage1");
        Wait(1f);
        Assert.True(dealt.gameObject.activeSelf);
        // One second on, the deal animation has ended at full scale.
        Assert.Equal(Vector3.one, dealt.transform.localScale);
    }

    [Fact]
    public void OnItsTurnThePlayerCallsChecksAndRaisesWithItsCountdownAndTheChipsGoToThePot()
    {
        EnterTable("421");
        SitDown(2);
        Assert.True(Until(MyTurn, 30f));   // the small blind speaks first
        Assert.True(Shown("mCallButton"));
        Assert.False(Shown("mCheckButton"));
        Wait(2f);
        Assert.Equal("13", TextAt(Mine + "mTimeCutdown/mTimeText"));
        Click("mCallButton");
        Assert.Equal(1, Logged("betState\\u0022:5,\\u0022betJetton\\u0022:100"));
        Assert.False(MyTurn());
        // 200 + 200 = 400.
        Assert.True(Until(() => TextAt("mPotText") == "400", 30f));   // the blinds and the call
        Assert.True(Until(MyTurn, 30f));
        Assert.True(Shown("mCheckButton"));
        Click("mCheckButton");
        Assert.Equal(1, Logged("betState\\u0022:4"));
        Assert.True(Until(MyTurn, 30f));
        Click("mRaiseButton");
        // The raise bets 200, one big blind.
        Assert.Equal(1, Logged("betState\\u0022:7,\\u0022betJetton\\u0022:200"));
    }

    [Fact]
    public void AllInPutsTheTableChipsInAndTheRestTheOtherCannotCallComesBack()
    {
        EnterTable("431");   // 1,000/2,000: the player takes in the maximum, 200,000, twice the computer player's chips
        SitDown(2);
        long wallet = Me.coin;
        Assert.True(Until(MyTurn, 30f));
        Click("mAllinButton");
        // 200,000 taken in, less the small blind of 1,000 already posted, gives 199,000.
        Assert.Equal(1, Logged("betState\\u0022:8,\\u0022betJetton\\u0022:199000"));
        // the computer player calls with all it has, 100,000 with its blind: the pot; the player's other 100,000 come back
        Assert.True(Until(() => TextAt("mPotText") == "200,000", 30f));
        // 100,000 means the pot was lost. 300,000 means the 200,000 pot was won plus the 100,000
        // returned.
        Assert.True(Until(() => TextAt(Mine + "mChipsText") is "100,000" or "300,000", 60f));
        // The wallet moves by the same 100,000, down or up, once the chips are settled.
        Assert.True(Until(() => Me.coin - wallet == (TextAt(Mine + "mChipsText") == "100,000" ? -100000 : 100000), 10f));
    }

    [Fact]
    public void AtTheResultTheHandTypesShowAndTheBalancesAreUpdated()
    {
        EnterTable("432");   // 1,000/2,000: the player takes in the maximum, 200,000
        long start = Me.coin;
        SitDown(1);
        // check or call on each street, the computer player too: the hands are compared
        Assert.True(Until(() =>
        {
            // Check when it is offered, otherwise call, so the hand runs to the showdown.
            if (MyTurn()) Click(Shown("mCheckButton") ? "mCheckButton" : "mCallButton");
            return TextAt(Mine + "mCardTypeAndFee") != "";
        }, 120f));
        // The ten hand-type texts are the keys after KEY_GAME4_CARDTYPE_0, offsets 1 to 10.
        string[] types = Enumerable.Range(1, 10).Select(i => LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_GAME4_CARDTYPE_0 + i)).ToArray();
        Assert.Contains(TextAt(Mine + "mCardTypeAndFee"), types);
        Assert.NotEqual("", TextAt(Watched(BotSeat()) + "mCardTypeAndFee"));
        // the pot of 4,000 paid to the winner: the player or the computer player (100,000 chips a hand) has 2,000 more
        Assert.True(Until(() => TextAt(Mine + "mChipsText") == "202,000" || TextAt(Watched(BotSeat()) + "mChipsText") == "102,000", 60f));
        // Either start + 2,000 or start − 2,000, depending on who took the 4,000 pot.
        Assert.True(Until(() => Me.coin == start + (TextAt(Mine + "mChipsText") == "202,000" ? 2000 : -2000), 10f));
    }

    [Fact]
    public void AJackpotWinCountsUpThenTheChipsFollow()
    {
        EnterTable("433");
        SitDown(2);
        Assert.True(Until(MyTurn, 30f));   // the server waits for the player: no other message meanwhile
        Receive(9, Result(123456, 100000));
        Assert.True(Until(() => TopPageIs(UIManager.S_WINJACKPOT_FINALGAME4), 15f));
        Wait(1.5f);
        // The count is padded to the win's six digits, e.g. "004321", so its value stays between 1
        // and 99,999 until it reaches 100000.
        Assert.Equal(6, PageText("mContentText").Length);   // counting, as wide as the win
        Assert.InRange(int.Parse(PageText("mContentText")), 1, 99999);
        Assert.True(Until(() => PageText("mContentText") == "100000", 5f));
        Assert.True(Until(() => !TopPageIs(UIManager.S_WINJACKPOT_FINALGAME4), 5f));
        // The chips follow only after the count and show the hand's totalJetton.
        Assert.Equal(StringUtils.FormatBalanceStr(123456), TextAt(Mine + "mChipsText"));
    }

    /// Another player (test02, on a socket of its own) who sits at a chair of a room; disposed, it leaves.
    sealed class OtherPlayer : System.IDisposable
    {
        readonly System.Net.WebSockets.ClientWebSocket ws = new System.Net.WebSockets.ClientWebSocket();
        public OtherPlayer(string room, int chair)
        {
            // Login, room entry and sitting go out in this order, each one 300 ms after the last.
            ws.ConnectAsync(new System.Uri($"ws://127.0.0.1:{GameServerProcess.Port}/"), default).Wait();
            Send("{\"cmd\":1,\"body\":{\"account\":\"test02\",\"password\":\"123456\",\"version\":218}}");
            Send("{\"cmd\":210,\"body\":{\"gameid\":\"4\",\"roomid\":\"" + room + "\",\"takeCoin\":-1}}");
            // takeInJetton 200,000 is the same maximum the room offers the player.
            Send("{\"cmd\":29,\"body\":{\"chair\":" + chair + ",\"takeInJetton\":200000}}");
        }
        public void Send(string json)
        {
            ws.SendAsync(System.Text.Encoding.UTF8.GetBytes(json), System.Net.WebSockets.WebSocketMessageType.Text, true, default).Wait();
            System.Threading.Thread.Sleep(300);
        }
        public void Dispose() { Send("{\"cmd\":32}"); ws.Dispose(); }
    }

    [Fact]
    public void AnotherPlayersChatLineAndEmoteShowInItsBubbleAndAHeadOpensThatPlayersProfile()
    {
        EnterTable("443");
        SitDown(1);
        using var other = new OtherPlayer("443", 3);
        int seat = 0;
        // 0 means the other player is not seated yet. The seat is kept for the bubble and head
        // checks that follow.
        Assert.True(Until(() => (seat = Enumerable.Range(1, 8).FirstOrDefault(i => Shown(Watched(i).TrimEnd('/')) && TextAt(Watched(i) + "mNickName") == "tester02")) > 0, 10f));
        string talk = $"mPlayerArray{seat}/mTalk";
        other.Send("{\"cmd\":140,\"body\":{\"isText\":true,\"content\":\"good luck\"}}");
        Assert.True(Until(() => Shown(talk) && TextAt(talk + "/mContentText") == "good luck", 10f));
        other.Send("{\"cmd\":140,\"body\":{\"isText\":false,\"content\":\"emoji_2\"}}");
        Assert.True(Until(() => Shown(talk + "/mEmojiImage") && At<Image>(talk + "/mEmojiImage").sprite?.name == "emoji_2", 10f));
        // An emote replaces the chat text in the same bubble.
        Assert.False(Shown(talk + "/mContentText"));
        // The bubble hides by itself within 3.5 game seconds.
        Wait(3.5f);
        Assert.False(Shown(talk));

        Click(Watched(seat) + "mHeadButton");
        Assert.True(TopPageIs(UIManager.S_BELVETRO_LUCKY_PROFILE));
        Assert.Equal("tester02", PageText("mNameText"));
        ClickOnPage("mCloseButton");
        Assert.False(TopPageIs(UIManager.S_BELVETRO_LUCKY_PROFILE));
        Click(Mine + "mHeadButton");
        Assert.Equal(Me.name, PageText("mNameText"));
    }

    [Fact]
    public void AQuickMessageFromTheTablesChatPageShowsInThePlayersOwnBubble()
    {
        EnterTable("442");
        SitDown(1);
        Click("mChatButton");
        Assert.True(TopPageIs(UIManager.S_SETTING_CHAT));
        Frames(1);
        Button line = UIManager.GetCurTopPage().GetComponentsInChildren<Button>().First(b => b.name.StartsWith("mShortMsgItem") && b.gameObject.activeSelf);
        string text = line.GetComponentInChildren<Text>().text;
        Assert.Equal(LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_GAME14_CHAT_HELLO), text);
        line.onClick.Invoke();
        Assert.False(TopPageIs(UIManager.S_SETTING_CHAT));
        Assert.True(Until(() => Shown("mPlayerArray0/mTalk") && TextAt("mPlayerArray0/mTalk/mContentText") == text, 10f));
    }

    [Fact]
    public void StandingUpFreesTheSeatAndLeavingGoesBackToTheLobby()
    {
        EnterTable("442");
        SitDown(1);
        Click("mStandButton");
        Assert.True(Until(() => Shown("mPlayerArray1/mSitdownRootObj"), 10f));
        Click("mBackButton");
        // The table is left, so root no longer names a live object.
        root = null;
        // Leaving sends cmd 32, the same message OtherPlayer sends when disposed.
        Assert.Equal(1, Logged("{\"cmd\":32"));
        Assert.True(Until(() => CoreEntry.GetCurStateName() == "CStateHome", 10f));
    }

    [Fact]
    public void TooFewChipsAfterAHandOfferANewTable()
    {
        EnterTable("441");
        SitDown(1);
        Assert.True(Until(MyTurn, 30f));
        Receive(9, Result(100, 0));
        Assert.True(Until(() => TopPageIs(UIManager.S_TOPTIPSPAGE_FINALGAME4), 15f));
        Assert.Equal(LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_GAME4_NEW_TABLE_TIPS), PageText("mContentText"));
        var enter = LMMonoSingleton<LobbyManager>.GetInstance().GetRoomEnterBody();
        ClickOnPage("mNewTableButton");
        // the quick seat's room (cmd 213)
        Assert.True(Until(() => LMMonoSingleton<LobbyManager>.GetInstance().GetRoomEnterBody() != enter, 10f));
        Assert.Equal("4", LMMonoSingleton<LobbyManager>.GetInstance().GetRoomEnterBody().gameid);
        Assert.False(TopPageIs(UIManager.S_TOPTIPSPAGE_FINALGAME4));
    }

    [Fact]
    public void TheBlindsShowAtTheirSeatsAndAFoldLeavesTheHandToTheOther()
    {
        EnterTable("422");   // 5 seats: the open seats 0, 1, 3, 5, 7
        SitDown(3);
        // The two chips are sorted, so it does not matter which seat holds which blind. Ordinally,
        // "BIG_BLIND 200" comes before "MIN_BLIND 100".
        Assert.True(Until(() => BotSeat() > 0 && new[] { Chip(Mine), Chip(Watched(BotSeat())) }.OrderBy(c => c).SequenceEqual(new[] { "BIG_BLIND 200", "MIN_BLIND 100" }), 30f));
        Assert.True(Until(MyTurn, 30f));
        Click("mFoldButton");
        Assert.Equal(1, Logged("betState\\u0022:9"));
        Assert.True(Until(() => Chip(Mine).StartsWith("FOLD"), 10f));
        Assert.True(Until(() => TextAt(Watched(BotSeat()) + "mCardTypeAndFee") != "", 30f));   // the other's hand shown alone
        // A folded hand shows no hand type.
        Assert.Equal("", TextAt(Mine + "mCardTypeAndFee"));
    }

    [Fact]
    public void PotsAndSidePotsAddUpAndAMessageOutOfSequenceAsksForTheGameAgain()
    {
        EnterTable("433");   // a watcher at an idle table: only these messages
        int seq = UIGame4Root.GetInstance().GetLogicSeq();
        Receive(8, "{\"logicSeq\":" + seq + ",\"potList\":[400,150]}");
        // The pots are summed: 400 + 150 = 550.
        Assert.Equal("550", TextAt("mPotText"));
        Receive(8, "{\"logicSeq\":" + (seq + 2) + ",\"potList\":[1000]}");
        // seq + 2 skips a number, so the pot stays at 550.
        Assert.Equal("550", TextAt("mPotText"));
        Assert.Equal(1, Logged("{\"cmd\":51"));
        // After the request, the sequence is reset to -1.
        Assert.Equal(-1, UIGame4Root.GetInstance().GetLogicSeq());
    }
}
