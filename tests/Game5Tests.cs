using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using ClientProto;
using Xunit;

/// Game 5 (Domino QiuQiu) from the lobby's tile and a room row to the table, its root placed from its prefab file when the
/// scene loads; then the table's buttons, through the server stand-in.
public class Game5Tests : ProgramTest
{
    Transform root;

    static AccountBaseInfo Me => LMMonoSingleton<LoginManager>.GetInstance().GetAccountBaseInfo();
    static LocManager Loc => LMMonoSingleton<LocManager>.GetInstance();
    T At<T>(string path) => root.Find(path).GetComponent<T>();
    string TextAt(string path) => At<Text>(path).text;
    void Click(string path) => At<Button>(path).onClick.Invoke();
    bool Shown(string path) => root.Find(path).gameObject.activeSelf;
    static GameObject Page => UIManager.GetCurTopPage();
    static void ClickOnPage(string path) => Page.transform.Find(path).GetComponent<Button>().onClick.Invoke();
    static string PageText(string path) => Page.transform.Find(path).GetComponent<Text>().text;
    // the player's own seat once seated, the table turned: seat 0
    const string Mine = "mGame4PlayerArray0/mUIGame4PlayerPokerGame/";
    static string Watched(int seat) => $"mGame4PlayerArray{seat}/mUIGame4PlayerPokerWatch/";
    bool MyTurn() => Shown("mTurnBar");

    static Transform Row(string room) => Object.FindObjectOfType<UIRoomDuominoPage>()?.GetComponentsInChildren<Transform>().FirstOrDefault(t => t.name == room);

    void OpenRoomList()
    {
        SceneHolds("5", "Prefabs/Game5/UIGame5Root");
        StartProgram();
        LogIn();
        OpenGameTile("5");
    }

    // Each test its own table where it can: the seven-seat rooms 521, 523, 531, 533, 541, 543 (the five-seat ones seat the
    // player as it enters: the Point game's).
    void EnterTable(string room)
    {
        OpenRoomList();
        Assert.True(Until(() => Row(room) != null, 10f));
        Row(room).Find("mRoomPageItemButton").GetComponent<Button>().onClick.Invoke();
        Assert.True(Until(() => UIGame5Root.GetInstance() != null, 10f));
        root = UIGame5Root.GetInstance().transform;
        Frames(2);
    }

    // A seat's sit button, then the take-coin page's button (cmd 29): the player sits at seat 0 (the table turns).
    void SitDown(int seat)
    {
        Click($"mGame4PlayerArray{seat}/mSitdownButton");
        Frames(1);
        ClickOnPage("mBuyBtn");
        Assert.True(Until(() => Shown(Mine.TrimEnd('/')) && TextAt(Mine + "mNickName") == Me.name, 5f));
    }

    int BotSeat() => Enumerable.Range(1, 6).FirstOrDefault(i => Shown(Watched(i).TrimEnd('/')) && TextAt(Watched(i) + "mNickName") == "Bot 0");

    // A domino's face as the images show it: up*10+down (its half's picture cardFornt(n+1), none for a blank half).
    int Domino(string image)
    {
        int Half(string half) => At<Image>(image + "/" + half) is Image i && i.enabled ? int.Parse(i.sprite.name.Substring(9)) - 1 : 0;
        return Half("PokerUp") * 10 + Half("PokerDown");
    }

    /// A game message from the server, as the network receives it (for outcomes the stand-in draws too rarely).
    static void Receive(int subcmd, string privatedata) =>
        typeof(Network).GetMethod("bzc", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] {
            "{\"cmd\":31,\"gameid\":\"5\",\"subcmd\":" + subcmd + ",\"body\":{\"privatedata\":" + System.Text.Json.JsonSerializer.Serialize(privatedata) + "}}" });


    [Fact]
    public void ARowShowsItsRoomAndEntersTheTableWhereAWatcherSeesTheRoomTheAnteAndTheOpenSeats()
    {
        OpenRoomList();
        Assert.True(Until(() => Row("533") != null, 10f));
        Transform row = Row("533");
        Assert.Equal("533", row.Find("mIndexText").GetComponent<Text>().text);
        Assert.Equal("0/7", row.Find("mTableMemberCountText").GetComponent<Text>().text);
        Assert.Equal("1K", row.Find("mBlindText").GetComponent<Text>().text);
        Assert.Equal("20K/200K", row.Find("mMinMaxText").GetComponent<Text>().text);
        Assert.True(row.Find("mFastImg").gameObject.activeSelf);
        row.Find("mRoomPageItemButton").GetComponent<Button>().onClick.Invoke();
        Assert.True(Until(() => UIGame5Root.GetInstance() != null, 10f));
        root = UIGame5Root.GetInstance().transform;
        Frames(2);
        Assert.EndsWith("533", TextAt("mTypeText"));
        Assert.Equal("1,000", TextAt("mChipsText"));
        for (int i = 0; i < 7; i++) Assert.True(Shown($"mGame4PlayerArray{i}/mSitdownRootObj"));
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void TheTakeCoinPageSeatsThePlayerAndClosesAndTooFewCoinsOnlyShowTheHint()
    {
        EnterTable("521");
        long coin = Me.coin;
        Me.coin = 100;
        Click("mGame4PlayerArray2/mSitdownButton");
        Assert.Equal(Loc.GetText(LocKey.KEY_GAME5_SITDOWN_MONEY_NOT_ENOUGH), PageText("mContentText"));
        Me.coin = coin;
        Click("mGame4PlayerArray2/mSitdownButton");
        Assert.Equal(UIManager.S_TAKE_COIN, UIManager.GetCurTopPageName());
        Frames(1);
        Assert.Equal("20,000", PageText("mTakeMoneyText"));   // the room's maximum
        ClickOnPage("mBuyBtn");
        Assert.Equal(1, Logged("\"takeInJetton\":20000"));
        Assert.True(Until(() => TextAt(Mine + "mNickName") == Me.name, 5f));
        Assert.Equal("20,000", TextAt(Mine + "mChipsText"));
        Assert.False(UIManager.CheckPageExistByName(UIManager.S_TAKE_COIN));
        Assert.False(UIManager.CheckPageExistByName(UIManager.S_WAITTIPSPAGE_DUOMINO));
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void ThreeDominoesAreDealtFaceUpToThePlayerAndAsBacksToTheOthers()
    {
        EnterTable("523");
        SitDown(2);
        Assert.True(Until(() => Shown(Mine + "mUnOpenPokerArray2") && At<Image>(Mine + "mUnOpenPokerArray2").sprite.name == "cardFornt1", 30f));
        int[] dominoes = Enumerable.Range(0, 3).Select(i => Domino(Mine + "mUnOpenPokerArray" + i)).ToArray();
        Assert.All(dominoes, d => Assert.InRange(d % 10, d / 10, 6));
        Assert.Equal(3, dominoes.Distinct().Count());
        Assert.False(Shown(Mine + "mUnOpenPokerArray3"));
        Wait(1f);
        Assert.True(Shown(Watched(BotSeat()) + "mUnOpenPokerArray2"));
        Assert.Equal("cardFornt0", At<Image>(Watched(BotSeat()) + "mUnOpenPokerArray2").sprite.name);   // a back
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void OnItsTurnThePlayerChecksThenRaisesAndThePotCountsEachBetOnce()
    {
        EnterTable("531");
        SitDown(2);
        Assert.True(Until(MyTurn, 30f));   // the seat after the dealer's (the computer player's) speaks first
        Assert.Equal(Loc.GetText(LocKey.KEY_GAME5_TIPS_NOTE_2), TextAt("mTurnBar/mNoticeText"));
        Assert.True(Shown("mTurnBar/mCheckButton"));
        Assert.False(Shown("mTurnBar/mCallButton"));
        Assert.Equal("2,000", TextAt("mTableJackPotText"));   // the antes
        Click("mTurnBar/mCheckButton");
        Assert.Equal(1, Logged("betState\\u0022:3"));
        Assert.False(MyTurn());
        Assert.True(Until(() => Shown(Mine + "mUnOpenPokerArray3") && MyTurn(), 30f));   // the fourth domino, the second round
        Click("mTurnBar/mRaiseButton");
        Assert.Equal(1, Logged("betState\\u0022:6,\\u0022betJetton\\u0022:1000"));   // nothing to call: the room's stake
        Assert.True(Until(() => TextAt("mTableJackPotText") == "4,000", 30f));   // the raise and the call
        Wait(2f);
        Assert.Equal("4,000", TextAt("mTableJackPotText"));
    }

    [Fact]
    public void AllInPutsTheTableChipsInAndTheRestTheOtherCannotCallComesBack()
    {
        EnterTable("541");   // 10,000 a hand: the player takes in its coins, the computer player has 100,000
        SitDown(2);
        long wallet = Me.coin;
        Assert.True(Until(MyTurn, 30f));
        Click("mTurnBar/mAllinButton");
        Assert.Equal(1, Logged("betState\\u0022:7"));
        // the computer player calls with all it has: the pot is its 100,000 and the player's as much; the rest comes back,
        // and with no one to bet against, the fourth domino's pot list and the result follow at once
        Assert.True(Until(() => TextAt("mTableJackPotText") == "200,000", 30f));
        Assert.True(Until(() => TextAt("mTablePKWinnerName") != "" && Shown("mTablePKGo"), 60f));
        Assert.Equal("200,000", TextAt("mTableJackPotText"));   // the chips moved in meanwhile: the pot is the hand's
        bool won = TextAt("mTablePKWinnerName") == Me.name;
        Assert.True(Until(() => Me.coin - wallet == (won ? 100000 : -100000), 10f));
    }

    [Fact]
    public void AtTheResultTheWinnerIsShownAndTheBalancesAreUpdated()
    {
        EnterTable("543");
        long start = Me.coin;
        SitDown(2);
        // check, or call the computer player's bet in the last round
        Assert.True(Until(() =>
        {
            if (MyTurn()) Click(Shown("mTurnBar/mCheckButton") ? "mTurnBar/mCheckButton" : "mTurnBar/mCallButton");
            return Shown("mTablePKGo") && TextAt("mTablePKWinnerName") != "";
        }, 60f));
        string winner = TextAt("mTablePKWinnerName");
        Assert.Contains(winner, new[] { Me.name, "Bot 0" });
        // the pot paid to the winner: the player took all its coins to the table, and they follow its chips there
        long Chips() => long.Parse(TextAt(Mine + "mChipsText").Replace(",", ""));
        Assert.True(Until(() => Me.coin == Chips() && (winner == Me.name) == (Me.coin > start), 10f), winner + " " + (Me.coin - start) + " " + Chips());
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void ThePlayerSqueezesTheFourthDominoOpenAndItsPointsShow()
    {
        EnterTable("533");
        SitDown(2);
        Assert.True(Until(MyTurn, 30f));
        Click("mTurnBar/mCheckButton");
        Assert.True(Until(() => Shown(Mine + "mBigCardGo"), 30f));   // the fourth domino comes to be squeezed
        Click(Mine + "mBigCardGo");
        Wait(0.5f);
        Click(Mine + "mBigCardGo");   // a double click opens it
        Assert.Equal(1, Logged("\"subcmd\":16"));
        // the answer shows the four face up, and the points of the four split in two pairs as they lie
        int[] d = null;
        string Points(int a, int b) => ((d[a] / 10 + d[a] % 10 + d[b] / 10 + d[b] % 10) % 10).ToString();
        bool PointsOfTheFour()
        {
            d = Enumerable.Range(0, 4).Select(i => Domino(Mine + "mUnOpenPokerArray" + i)).ToArray();
            string shown = TextAt(Mine + "mPoints0/mCardPointText0") + TextAt(Mine + "mPoints1/mCardPointText1");
            return new[] { (0, 1, 2, 3), (0, 2, 1, 3), (0, 3, 1, 2) }.Any(p => shown == Points(p.Item1, p.Item2) + Points(p.Item3, p.Item4) || shown == Points(p.Item3, p.Item4) + Points(p.Item1, p.Item2));
        }
        Assert.False(At<Image>(Mine + "mUnOpenPokerArray3").sprite.name == "cardFornt1");   // a back until shown
        Assert.True(Until(() => Shown(Mine + "mPoints1") && At<Image>(Mine + "mUnOpenPokerArray3").sprite.name == "cardFornt1" && PointsOfTheFour(), 10f));
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void ASeatedPlayerBuysTheJackpotFromItsChipsAndTheValueIsMarked()
    {
        EnterTable("541");
        SitDown(2);
        long wallet = Me.coin;
        Assert.False(Shown("mGame4BuyJackpot"));
        Click("mJackpotButton");
        Assert.True(Shown("mGame4BuyJackpot"));
        Assert.Equal("20,000", TextAt("mGame4BuyJackpot/mBuyTexts1"));   // the room's three values
        Click("mGame4BuyJackpot/mBuyButtons1");
        Assert.True(Until(() => Shown("mGame4BuyJackpot/mCheckImages1"), 10f));
        Assert.False(Shown("mGame4BuyJackpot/mCheckImages0"));
        Assert.Equal(Loc.GetText(LocKey.KEY_GAME5_BUY_JACKPOT_TIPS_1), PageText("mContentText"));
        Assert.True(Until(() => Me.coin <= wallet - 20000, 5f));
    }

    [Fact]
    public void AWatchersJackpotBuyIsRefused()
    {
        EnterTable("543");
        Click("mJackpotButton");
        Click("mGame4BuyJackpot/mBuyButtons0");
        Assert.True(Until(() => Page?.GetComponent<UITipsPage>() != null && PageText("mContentText") == Loc.GetText(LocKey.KEY_GAME5_BUY_JACKPOT_TIPS_2), 10f));
        Assert.False(Shown("mGame4BuyJackpot/mCheckImages0"));
    }

    [Fact]
    public void AJackpotWinCountsUpOnItsPageThenThePageCloses()
    {
        EnterTable("521");   // the stand-in draws a jackpot win rarely: its message as the socket delivers it
        Receive(13, "{\"winJetton\":50000}");
        Assert.True(TopPageIs(UIManager.S_WINJACKPOT_GAME5));
        Wait(0.5f);
        Assert.InRange(long.Parse(PageText("mWinText").Replace(",", "")), 1, 49999);
        Assert.True(Until(() => PageText("mWinText") == "50,000", 2f));
        Assert.True(Until(() => !UIManager.CheckPageExistByName(UIManager.S_WINJACKPOT_GAME5), 3f));
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void AQuickMessageAndAnEmoteFromTheChatPageShowInThePlayersBubble()
    {
        EnterTable("523");
        SitDown(2);
        Click("mChatButton");
        Frames(1);
        Page.GetComponentsInChildren<Game5.UIGame5ChatShortMsgItem>()[0].transform.Find("mItemButton").GetComponent<Button>().onClick.Invoke();
        Assert.Equal(1, Logged("\"subcmd\":17"));
        Assert.True(Until(() => TextAt("mGame4PlayerArray0/mTalk/mContentText") == Loc.GetText(LocKey.KEY_GAME14_CHAT_HELLO), 10f));
        Click("mChatButton");
        Frames(1);
        Page.GetComponentsInChildren<Game5.UIGame5ChatEmotionItem>()[1].transform.Find("mItemButton").GetComponent<Button>().onClick.Invoke();
        Assert.True(Until(() => At<Image>("mGame4PlayerArray0/mTalk/mEmojiImage").sprite?.name == "emoji_1", 10f));
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void TheOtherPlayersSeatStaysShownAndItsHeadOpensItsProfile()
    {
        EnterTable("521");
        SitDown(2);
        Assert.True(Until(() => BotSeat() > 0 && Shown(Watched(BotSeat()) + "mUnOpenPokerArray2"), 30f));   // dealt: the points hidden, not the seat
        Assert.True(root.Find(Watched(BotSeat()) + "mHeadButton").gameObject.activeInHierarchy);
        Click(Watched(BotSeat()) + "mHeadButton");
        Assert.Equal("Bot 0", PageText("mNameText"));
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void StandingUpFromTheBackPageFreesTheSeat()
    {
        EnterTable("531");
        SitDown(2);
        Click("mBackButton");
        ClickOnPage("mStandupButton");
        Assert.Equal(1, Logged("\"subcmd\":10"));
        Assert.True(Until(() => LMMonoSingleton<LobbyManager>.GetInstance().GetLocalChairId() < 0 && Shown("mGame4PlayerArray2/mSitdownRootObj"), 10f));
        Assert.Equal("CStateGame", CoreEntry.GetCurStateName());
    }

    [Fact]
    public void TheHistoryAsksTheLastHandAndLeavingAsksFirstThenGoesBackToTheLobby()
    {
        EnterTable("533");
        Click("mHistoryButton");
        Assert.Equal(1, Logged("\"subcmd\":15"));
        Assert.True(UIManager.CheckPageExistByName(UIManager.S_HISTORYPAGE_GAME5));
        UIManager.RemovePageByName(UIManager.S_FIVEDRAGONS_CHAT);
        UIManager.RemovePageByName(UIManager.S_HISTORYPAGE_GAME5);
        Click("mBackButton");
        ClickOnPage("mLeaveButton");
        ClickOnPage("mOkButton");
        Assert.Equal(1, Logged("\"cmd\":32"));
        Assert.True(Until(() => CoreEntry.GetCurStateName() == "CStateHome", 10f));
        Assert.Empty(EngineLoop.Errors);
    }
}
