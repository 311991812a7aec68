using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using ClientProto;
using Xunit;

/// Game 4 (Texas hold'em) from the lobby: the room enter, then the table's root where Unity would load its scene.
public class Game4Tests : ProgramTest
{
    UIGame4Root root;

    static T F<T>(object o, string name) => (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
    UIGame4Player Seat(int i) => F<UIGame4Player[]>(root, "mPlayerArray")[i];
    static UIGame4PlayerPoker Poker(UIGame4Player p) => F<UIGame4PlayerPoker>(p, "mUIGame4PlayerPokerGame");
    static UIGame4PlayerPoker WatchPoker(UIGame4Player p) => F<UIGame4PlayerPoker>(p, "mUIGame4PlayerPokerWatch");
    static AccountBaseInfo Me => LMMonoSingleton<LoginManager>.GetInstance().GetAccountBaseInfo();
    Button RootButton(string name) => F<Button>(root, name);

    // each test its own room: a table's next hand follows the last one's by seconds. The server's timers run in real time, the
    // frames faster (a game second is some 0.15 s here): the waits for the server are long in game seconds.
    void EnterTable(string room)
    {
        StartProgram();
        LogIn();
        LMMonoSingleton<LobbyManager>.GetInstance().EnterGame("4", room, -1);
        Assert.True(Until(() => CoreEntry.GetCurStateName() == "CStateGame", 10f));
        root = Object.Instantiate(Resources.Load<GameObject>("Prefabs/Game4/UIGame4Root")).GetComponent<UIGame4Root>();
        Frames(2);
    }

    // The seat's sit button, then the take-coin page's button: cmd 29; the player sits at seat 0 (the table turns).
    void SitDown(int seat)
    {
        F<Button>(Seat(seat), "mSitdownButton").onClick.Invoke();
        Frames(1);
        F<Button>(UIManager.GetCurTopPage().GetComponent<UITakeCoinPage>(), "mBuyBtn").onClick.Invoke();
        Assert.True(Until(() => Seat(0).GetPlayerId() == Me.id, 5f));
    }

    bool MyTurn() => F<GameObject>(root, "mTurnBar").activeSelf;

    // The chip a player's last action shows: its picture (Op) and amount.
    static string Chip(UIGame4PlayerPoker poker)
    {
        UIGame4PlayerChip chip = F<UIGame4PlayerChip>(poker, "mPlayerChip");
        int shown = System.Array.FindIndex(F<GameObject[]>(chip, "mTypeArray"), t => t.activeSelf);
        return chip.gameObject.activeSelf && shown >= 0 ? (Op)shown + " " + F<Text>(chip, "mValueText").text : "";
    }

    /// A game message from the server, as the network receives it (for outcomes the stand-in draws too rarely).
    static void Receive(int subcmd, string privatedata) =>
        typeof(Network).GetMethod("bzc", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] {
            "{\"cmd\":31,\"gameid\":\"4\",\"subcmd\":" + subcmd + ",\"body\":{\"privatedata\":" + System.Text.Json.JsonSerializer.Serialize(privatedata) + "}}" });

    /// The result of a hand the player won alone, with its final chips and a jackpot win (0: none).
    string Result(long totalJetton, int jackpot)
    {
        int chair = Seat(0).GetChairID();
        string me = "{\"CharId\":" + chair + ",\"playerid\":\"" + Me.id + "\",\"holeCards\":[0,1],\"cardList\":[0,1,2,3,4],\"cardType\":10,\"winJetton\":400,\"totalJetton\":" + totalJetton + "}";
        return "{\"logicSeq\":" + root.GetLogicSeq() + ",\"AllPlayerCmpRes\":[" + me + "],\"GameResult\":[{\"CmpPlayerList\":[" + me + "],\"WinnerList\":[" + chair
            + "],\"potJetton\":400,\"winNoticeType\":1}],\"AllJackpotWinRes\":[" + (jackpot > 0 ? "{\"CharId\":" + chair + ",\"winJetton\":" + jackpot + "}" : "") + "]}";
    }

    public override void Dispose()
    {
        if (Network.GetConnectState() == enConnectStatus.enConnectStatus_Connected && root != null) RootButton("mBackButton").onClick.Invoke();
        Wait(3f);   // the leave (cmd 32) reaches the server before the connection closes
        base.Dispose();
    }

    [Fact]
    public void AWatcherSeesTheRoomTheBlindsAndTheOpenSeats()
    {
        EnterTable("421");
        Assert.Equal("421", F<Text>(root, "mRoomText").text);
        Assert.Equal("100/200", F<Text>(root, "mBlindText").text);
        for (int i = 0; i < 9; i++)
        {
            Assert.True(F<GameObject>(Seat(i), "mSitdownRootObj").activeSelf);
            Assert.Equal(i, Seat(i).GetChairID());
        }
        Assert.False(root.IsAlreadyHaveSeat(3));
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void TooFewCoinsShowTheHintElseTheTakeCoinPageSeatsThePlayer()
    {
        EnterTable("423");
        long coin = Me.coin;
        Me.coin = 100;
        F<Button>(Seat(3), "mSitdownButton").onClick.Invoke();
        Assert.Equal(LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_GAME4_SITDOWN_MONEY_NOT_ENOUGH), F<Text>(UIManager.GetCurTopPage().GetComponent<UITipsPage>(), "mContentText").text);
        Me.coin = coin;
        F<Button>(Seat(3), "mSitdownButton").onClick.Invoke();
        Assert.Contains("TakeCoinPage", UIManager.GetCurTopPageName());
        Frames(1);
        F<Button>(UIManager.GetCurTopPage().GetComponent<UITakeCoinPage>(), "mBuyBtn").onClick.Invoke();
        Assert.True(Until(() => Seat(0).GetPlayerId() == Me.id, 5f));
        Assert.Equal(3, Seat(0).GetChairID());
        Assert.True(root.IsAlreadyHaveSeat(3));
        Assert.False(F<GameObject>(Seat(1), "mSitdownRootObj").activeSelf);
    }

    [Fact]
    public void DealtCardsShowTheirFacesToThePlayerAndTheirBacksAtTheOtherSeat()
    {
        EnterTable("431");
        SitDown(2);
        Assert.True(Until(() => Poker(Seat(0)).GetSendCardAnimation() != null && F<Image[]>(Poker(Seat(0)), "mOpenPokerArray")[0].sprite?.name is string n && n != "" && n != "card_back", 30f));
        UIGame4Player bot = Seat(7);   // chair 0: the computer player
        Assert.True(bot.IsPlaying());
        Assert.Equal("card_back", F<Image[]>(WatchPoker(bot), "mOpenPokerArray")[1].sprite.name);
        Image dealt = F<Image[]>(Poker(Seat(0)).GetSendCardAnimation(), "mPokerImage")[1];
        Wait(1f);
        Assert.True(dealt.gameObject.activeSelf);
        Assert.Equal(Vector3.one, dealt.transform.localScale);
    }

    [Fact]
    public void OnItsTurnThePlayerCallsAndChecksWithItsCountdownAndTheChipsGoToThePot()
    {
        EnterTable("433");
        SitDown(2);
        Assert.True(Until(MyTurn, 30f));   // the small blind speaks first
        Assert.True(RootButton("mCallButton").gameObject.activeSelf);
        Assert.False(RootButton("mCheckButton").gameObject.activeSelf);
        UIGame4PlayerTimeCutdown countdown = F<UIGame4PlayerTimeCutdown>(Poker(Seat(0)), "mTimeCutdown");
        Wait(2f);
        Assert.Equal("13", F<Text>(countdown, "mTimeText").text);
        RootButton("mCallButton").onClick.Invoke();
        Assert.Equal(1, Logged("betState\\u0022:5,\\u0022betJetton\\u0022:100"));
        Assert.False(MyTurn());
        Assert.True(Until(() => F<Text>(root, "mPotText").text == "400", 30f));   // the blinds and the call
        Assert.True(Until(MyTurn, 30f));
        Assert.True(RootButton("mCheckButton").gameObject.activeSelf);
        RootButton("mCheckButton").onClick.Invoke();
        Assert.Equal(1, Logged("betState\\u0022:4"));
        Assert.True(Until(MyTurn, 30f));
        RootButton("mRaiseButton").onClick.Invoke();
        Assert.Equal(1, Logged("betState\\u0022:7,\\u0022betJetton\\u0022:200"));
    }

    [Fact]
    public void AtTheResultTheHandTypesShowAndTheBalancesAreUpdated()
    {
        EnterTable("441");
        long start = Me.coin;
        SitDown(2);
        Text handType = F<Text>(Poker(Seat(0)), "mCardTypeAndFee");
        // check or call on each street, the computer player too: the hands are compared
        Assert.True(Until(() =>
        {
            if (MyTurn()) RootButton(RootButton("mCheckButton").gameObject.activeSelf ? "mCheckButton" : "mCallButton").onClick.Invoke();
            return handType.text != "";
        }, 120f));
        string[] types = new string[10];
        for (int i = 0; i < 10; i++) types[i] = LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_GAME4_CARDTYPE_0 + i + 1);
        Assert.Contains(handType.text, types);
        Assert.NotEqual("", F<Text>(WatchPoker(Seat(7)), "mCardTypeAndFee").text);
        // the pot of 400 paid to the winner: it or the computer player (100000 chips a hand) has 200 more
        Assert.True(Until(() => F<Text>(Poker(Seat(0)), "mChipsText").text == StringUtils.FormatBalanceStr(start + 200)
            || F<Text>(WatchPoker(Seat(7)), "mChipsText").text == StringUtils.FormatBalanceStr(100200), 60f));
    }

    [Fact]
    public void AJackpotWinCountsUpThenTheChipsFollow()
    {
        EnterTable("443");
        SitDown(2);
        Assert.True(Until(MyTurn, 30f));   // the server waits for the player: no other message meanwhile
        Receive(9, Result(123456, 100000));
        Assert.True(Until(() => TopPageIs(UIManager.S_WINJACKPOT_FINALGAME4), 15f));
        Text amount = F<Text>(UIManager.GetCurTopPage().GetComponent<UIGame4WinJackpotPage>(), "mContentText");
        Wait(1.5f);
        Assert.Equal(6, amount.text.Length);   // counting, as wide as the win
        Assert.InRange(int.Parse(amount.text), 1, 99999);
        Assert.True(Until(() => amount.text == "100000", 5f));
        Assert.True(Until(() => !TopPageIs(UIManager.S_WINJACKPOT_FINALGAME4), 5f));
        Assert.Equal(StringUtils.FormatBalanceStr(123456), F<Text>(Poker(Seat(0)), "mChipsText").text);
    }

    [Fact]
    public void ChatLinesAndEmotesShowInTheSpeakersBubbleAndAHeadOpensThatPlayersProfile()
    {
        EnterTable("422");   // 5 seats: the open seats 0, 1, 3, 5, 7
        SitDown(1);
        UIGame4Talk talk = F<UIGame4Talk>(Seat(0), "mTalk");
        LMMonoSingleton<LobbyManager>.GetInstance().Req_SendInteractive(true, "good luck");
        Assert.True(Until(() => talk.gameObject.activeSelf && F<Text>(talk, "mContentText").text == "good luck", 10f));
        LMMonoSingleton<LobbyManager>.GetInstance().Req_SendInteractive(false, "mEmojiSprites2");
        Image emote = F<Image>(talk, "mEmojiImage");
        Assert.True(Until(() => emote.gameObject.activeSelf && emote.sprite?.name == "mEmojiSprites2", 10f));
        Assert.False(F<Text>(talk, "mContentText").gameObject.activeSelf);
        Wait(3.5f);
        Assert.False(talk.gameObject.activeSelf);

        Assert.True(Until(() => Seat(7).IsPlaying(), 30f));   // the computer player at chair 0
        F<Button>(WatchPoker(Seat(7)), "mHeadButton").onClick.Invoke();
        Assert.True(TopPageIs(UIManager.S_BELVETRO_LUCKY_PROFILE));
        UIGame4ProfilePage page = UIManager.GetCurTopPage().GetComponent<UIGame4ProfilePage>();
        Assert.Equal("Bot 0", F<Text>(page, "mNameText").text);
        F<Button>(page, "mCloseButton").onClick.Invoke();
        Assert.False(TopPageIs(UIManager.S_BELVETRO_LUCKY_PROFILE));
        F<Button>(Poker(Seat(0)), "mHeadButton").onClick.Invoke();
        Assert.Equal(Me.name, F<Text>(UIManager.GetCurTopPage().GetComponent<UIGame4ProfilePage>(), "mNameText").text);
    }

    [Fact]
    public void StandingUpFreesTheSeatAndLeavingGoesBackToTheLobby()
    {
        EnterTable("442");
        SitDown(1);
        RootButton("mStandButton").onClick.Invoke();
        Assert.True(Until(() => F<GameObject>(Seat(1), "mSitdownRootObj").activeSelf, 10f));
        Assert.False(root.IsAlreadyHaveSeat(1));
        Assert.Equal(1, Seat(1).GetChairID());   // the table turns back: the watcher's order
        RootButton("mBackButton").onClick.Invoke();
        root = null;
        Assert.Equal(1, Logged("{\"cmd\":32"));
        Assert.True(Until(() => CoreEntry.GetCurStateName() == "CStateHome", 10f));
    }

    [Fact]
    public void TooFewChipsAfterAHandOfferANewTable()
    {
        EnterTable("432");
        SitDown(1);
        Assert.True(Until(MyTurn, 30f));
        Receive(9, Result(100, 0));
        Assert.True(Until(() => TopPageIs(UIManager.S_TOPTIPSPAGE_FINALGAME4), 15f));
        UIGame4TopTipsPage tips = UIManager.GetCurTopPage().GetComponent<UIGame4TopTipsPage>();
        Assert.Equal(LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_GAME4_NEW_TABLE_TIPS), F<Text>(tips, "mContentText").text);
        var enter = LMMonoSingleton<LobbyManager>.GetInstance().GetRoomEnterBody();
        F<Button>(tips, "mNewTableButton").onClick.Invoke();
        Assert.True(Until(() => LMMonoSingleton<LobbyManager>.GetInstance().GetRoomEnterBody() != enter, 10f));   // the quick seat's room (cmd 213)
        Assert.Equal("4", LMMonoSingleton<LobbyManager>.GetInstance().GetRoomEnterBody().gameid);
        Assert.False(TopPageIs(UIManager.S_TOPTIPSPAGE_FINALGAME4));
    }

    [Fact]
    public void TheBlindsShowAtTheirSeatsAndAFoldLeavesTheHandToTheOther()
    {
        EnterTable("423");
        SitDown(3);
        UIGame4Player bot = null;
        Assert.True(Until(() => (bot = Enumerable.Range(1, 8).Select(Seat).FirstOrDefault(p => p.GetPlayerId() == "bot0")) != null
            && new[] { Chip(Poker(Seat(0))), Chip(WatchPoker(bot)) }.OrderBy(c => c).SequenceEqual(new[] { "BIG_BLIND 200", "MIN_BLIND 100" }), 30f));
        Assert.True(Until(MyTurn, 30f));
        RootButton("mFoldButton").onClick.Invoke();
        Assert.Equal(1, Logged("betState\\u0022:9"));
        Assert.True(Until(() => Chip(Poker(Seat(0))).StartsWith("FOLD"), 10f));
        Assert.True(Until(() => F<Text>(WatchPoker(bot), "mCardTypeAndFee").text != "", 30f));   // the other's hand shown alone
        Assert.Equal("", F<Text>(Poker(Seat(0)), "mCardTypeAndFee").text);
    }

    [Fact]
    public void PotsAndSidePotsAddUpAndAMessageOutOfSequenceAsksForTheGameAgain()
    {
        EnterTable("421");   // a watcher at an idle table: only these messages
        int seq = root.GetLogicSeq();
        Receive(8, "{\"logicSeq\":" + seq + ",\"potList\":[400,150]}");
        Assert.Equal("550", F<Text>(root, "mPotText").text);
        Receive(8, "{\"logicSeq\":" + (seq + 2) + ",\"potList\":[1000]}");
        Assert.Equal("550", F<Text>(root, "mPotText").text);
        Assert.Equal(1, Logged("{\"cmd\":51"));
        Assert.Equal(-1, root.GetLogicSeq());
    }
}
