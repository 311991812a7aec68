using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using ClientProto;
using Game5;
using Xunit;

/// Game 5 (Domino QiuQiu) from the lobby: the room enter, then the table's root where Unity would load its scene.
public class Game5Tests : ProgramTest
{
    UIGame5Root root;

    static T F<T>(object o, string name)
    {
        for (var t = o.GetType(); t != null; t = t.BaseType)
        {
            FieldInfo f = t.GetField(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
            if (f != null) return (T)f.GetValue(o);
        }
        throw new System.MissingFieldException(name);
    }
    UIGame5Player Seat(int i) => F<UIGame5Player[]>(root, "mGame4PlayerArray")[i];
    static AccountBaseInfo Me => LMMonoSingleton<LoginManager>.GetInstance().GetAccountBaseInfo();

    void EnterTable(string room)
    {
        StartProgram();
        LogIn();
        LMMonoSingleton<LobbyManager>.GetInstance().EnterGame("5", room, -1);
        Assert.True(Until(() => CoreEntry.GetCurStateName() == "CStateGame", 10f));
        root = Object.Instantiate(Resources.Load<GameObject>("Prefabs/Game5/UIGame5Root")).GetComponent<UIGame5Root>();
        Frames(2);
    }

    public override void Dispose()
    {
        if (Network.GetConnectState() == enConnectStatus.enConnectStatus_Connected && root != null) Network.SendDataToNetwork("{\"cmd\":32}", false);
        Wait(3f);
        base.Dispose();
    }

    static UIGame5PlayerPoker Poker(UIGame5Player p) => F<UIGame5PlayerPoker>(p, "mUIGame4PlayerPokerGame");
    static UIGame5PlayerPoker WatchPoker(UIGame5Player p) => F<UIGame5PlayerPoker>(p, "mUIGame4PlayerPokerWatch");
    UIGame5TurnBar TurnBar => F<UIGame5TurnBar>(root, "mTurnBar");
    bool MyTurn() => TurnBar.gameObject.activeSelf;

    // The seat's sit button, then the take-coin page's button: cmd 29; the player sits at seat 0 (the table turns).
    void SitDown(int seat)
    {
        F<Button>(Seat(seat), "mSitdownButton").onClick.Invoke();
        Frames(1);
        F<Button>(UIManager.GetCurTopPage().GetComponent<UITakeCoinPage>(), "mBuyBtn").onClick.Invoke();
        Assert.True(Until(() => Seat(0).GetUserID() == Me.id, 5f));
    }

    [Fact]
    public void AWatcherSeesTheRoomTheBlindAndTheOpenSeats()
    {
        EnterTable("522");
        Assert.EndsWith("522", F<Text>(root, "mTypeText").text);
        Assert.Equal("100", F<Text>(root, "mChipsText").text);
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void TooFewCoinsShowTheHintElseTheTakeCoinPageSeatsThePlayer()
    {
        EnterTable("521");
        long coin = Me.coin;
        Me.coin = 100;
        F<Button>(Seat(2), "mSitdownButton").onClick.Invoke();
        Assert.Equal(LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_GAME5_SITDOWN_MONEY_NOT_ENOUGH), F<Text>(UIManager.GetCurTopPage().GetComponent<UITipsPage>(), "mContentText").text);
        Me.coin = coin;
        F<Button>(Seat(2), "mSitdownButton").onClick.Invoke();
        Assert.Contains("TakeCoinPage", UIManager.GetCurTopPageName());
        Frames(1);
        F<Button>(UIManager.GetCurTopPage().GetComponent<UITakeCoinPage>(), "mBuyBtn").onClick.Invoke();
        Assert.True(Until(() => Seat(0).GetUserID() == Me.id, 5f));
        Assert.True(root.IsAlreadyHaveSeat(LMMonoSingleton<LobbyManager>.GetInstance().GetLocalChairId()));
    }

    UIGame5Player Bot() => System.Array.Find(F<UIGame5Player[]>(root, "mGame4PlayerArray"), p => p.GetUserID() == "bot0");
    System.Collections.Generic.List<int> MyDominoes() => F<System.Collections.Generic.List<int>>(Poker(Seat(0)), "mCurHandCard");

    [Fact]
    public void ThreeDominoesAreDealtFaceUpToThePlayerAndAsBacksToTheOthers()
    {
        EnterTable("523");
        SitDown(2);
        Assert.True(Until(() => MyDominoes().Count == 3, 30f));
        Assert.All(MyDominoes(), d => Assert.InRange(d % 10, d / 10, 6));
        Assert.Equal(3, new System.Collections.Generic.HashSet<int>(MyDominoes()).Count);
        Image[] faces = F<Image[]>(Poker(Seat(0)), "mOpenPokerArray");
        for (int i = 0; i < 3; i++) Assert.Same(root.GetCardSprite(1), faces[i].sprite);   // the domino's face
        Wait(1f);
        Assert.True(F<Image[]>(WatchPoker(Bot()), "mUnOpenPokerArray")[2].gameObject.activeSelf);
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void OnItsTurnThePlayerChecksThenRaisesAndTheChipsGoToThePot()
    {
        EnterTable("531");
        SitDown(2);
        Assert.True(Until(MyTurn, 30f));   // the seat after the dealer's (the computer player's) speaks first
        Assert.True(F<Button>(TurnBar, "mCheckButton").gameObject.activeSelf);
        Assert.False(F<Button>(TurnBar, "mCallButton").gameObject.activeSelf);
        F<Button>(TurnBar, "mCheckButton").onClick.Invoke();
        Assert.Equal(1, Logged("betState\\u0022:3"));
        Assert.False(MyTurn());
        Assert.True(Until(() => MyDominoes().Count == 4 && MyTurn(), 30f));   // the fourth domino, the second round
        F<Button>(TurnBar, "mRaiseButton").onClick.Invoke();
        Assert.Equal(1, Logged("betState\\u0022:6"));
        Assert.True(Until(() => F<Text>(root, "mTableJackPotText").text == "4,000", 30f));   // the antes, the raise and the call
    }

    [Fact]
    public void AtTheResultTheWinnerIsShownAndTheBalancesAreUpdated()
    {
        EnterTable("532");
        long start = Me.coin;
        SitDown(2);
        Assert.True(Until(() =>
        {
            if (MyTurn()) F<Button>(TurnBar, "mCheckButton").onClick.Invoke();
            return F<GameObject>(root, "mTablePKGo").activeSelf;
        }, 60f));
        string winner = F<Text>(root, "mTablePKWinnerName").text;
        Assert.Contains(winner, new[] { Me.name, "Bot 0" });
        // the antes of 1000 each paid to the winner
        Assert.True(Until(() => Me.coin == (winner == Me.name ? start + 1000 : start - 1000), 10f));
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void ThePlayerSqueezesTheFourthDominoOpenAndItsPointsShow()
    {
        EnterTable("533");
        SitDown(2);
        Assert.True(Until(MyTurn, 30f));
        F<Button>(TurnBar, "mCheckButton").onClick.Invoke();
        GameObject big = F<GameObject>(Poker(Seat(0)), "mBigCardGo");
        Assert.True(Until(() => big.activeSelf, 30f));   // the fourth domino comes to be squeezed
        Button squeeze = big.GetComponent<Button>();
        squeeze.onClick.Invoke();
        Wait(0.5f);
        squeeze.onClick.Invoke();   // a double click opens it
        Assert.Equal(1, Logged("\"subcmd\":16"));
        var cards = F<System.Collections.Generic.List<int>>(Poker(Seat(0)), "mHandCardFromServer");
        Text points = F<Text[]>(Poker(Seat(0)), "mCardPointText")[1];
        // the answer shows the four: the points of the last two
        Assert.True(Until(() => cards.Count == 4 && points.text == ((cards[2] / 10 + cards[2] % 10 + cards[3] / 10 + cards[3] % 10) % 10).ToString(), 10f));
        Assert.True(points.transform.parent.gameObject.activeSelf);
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void ASeatedPlayerBuysTheJackpotAndTheValueIsMarked()
    {
        EnterTable("541");
        SitDown(2);
        Button jackpot = F<Button>(root, "mJackpotButton");
        Assert.True(jackpot.gameObject.activeSelf);
        UIGame5BuyJackpot buy = F<UIGame5BuyJackpot>(root, "mGame4BuyJackpot");
        buy.gameObject.SetActive(false);   // as the prefab holds it
        jackpot.onClick.Invoke();
        Assert.True(buy.gameObject.activeSelf);
        Assert.Equal("20,000", F<Text[]>(buy, "mBuyTexts")[1].text);   // the room's stake 10000, twice
        F<Button[]>(buy, "mBuyButtons")[1].onClick.Invoke();
        Assert.True(Until(() => F<GameObject[]>(buy, "mCheckImages")[1].activeSelf, 10f));
        Assert.False(F<GameObject[]>(buy, "mCheckImages")[0].activeSelf);
        Assert.Equal(string.Format(LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_GAME5_BUY_JACKPOT_TIPS_1), 20000), F<Text>(UIManager.GetCurTopPage().GetComponent<UITipsPage>(), "mContentText").text);
    }

    [Fact]
    public void AJackpotWinCountsUpOnItsPageThenThePageCloses()
    {
        EnterTable("541");
        // the stand-in draws a jackpot win rarely (a bought jackpot, the hand won, one in four): its message as the socket delivers it
        var receive = (System.Delegate)typeof(GoogleMLKitTranslate).GetField("TranslateSuccess", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
        receive.DynamicInvoke("{\"cmd\":31,\"gameid\":\"5\",\"subcmd\":13,\"body\":{\"privatedata\":\"{\\\"winJetton\\\":50000}\"}}");
        Text win = F<Text>(UIManager.GetCurTopPage().GetComponent<UIGame5WinJackpotPage>(), "mWinText");
        Wait(0.5f);
        Assert.InRange(long.Parse(win.text.Replace(",", "")), 1, 49999);
        Assert.True(Until(() => win.text == "50,000", 2f));
        Assert.True(Until(() => !UIManager.CheckPageExistByName(UIManager.S_WINJACKPOT_GAME5), 3f));
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void ThePlayerChatsOpensTheHistoryAndLeavesToTheLobby()
    {
        EnterTable("542");
        SitDown(2);
        // a short message from the chat page's item: the bubble at the player's seat
        F<Button>(root, "mChatButton").onClick.Invoke();
        UIGame5ChatPage chat = UIManager.GetCurTopPage().GetComponent<UIGame5ChatPage>();
        UIGame5ChatShortMsgItem item = chat.gameObject.AddComponent<UIGame5ChatShortMsgItem>();
        item.mFather = chat;
        item.UpdateItems(new FenbeNex.ChatCommonItem { mLocID = (int)LocKey.KEY_GAME5_SITDOWN_MONEY_NOT_ENOUGH });
        F<Button>(item, "mItemButton").onClick.Invoke();
        Assert.Equal(1, Logged("\"subcmd\":17"));
        Text bubble = F<Text>(F<UIGame5Talk>(Seat(0), "mTalk"), "mContentText");
        Assert.True(Until(() => bubble.text == F<Text>(item, "mItemText").text, 10f));
        // the history page asks the last hand's report (15)
        F<Button>(root, "mHistoryButton").onClick.Invoke();
        Assert.Equal(1, Logged("\"subcmd\":15"));
        Assert.True(UIManager.CheckPageExistByName(UIManager.S_HISTORYPAGE_GAME5));
        // back: the confirm box, then 32 and the lobby
        F<Button>(root, "mBackButton").onClick.Invoke();
        F<Button>(UIManager.GetCurTopPage().GetComponent<UIMessageBoxPage>(), "mOkButton").onClick.Invoke();
        Assert.Equal(1, Logged("\"cmd\":32"));
        Assert.True(Until(() => CoreEntry.GetCurStateName() == "CStateHome", 10f));
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void AWatchersJackpotBuyIsRefused()
    {
        EnterTable("543");
        UIGame5BuyJackpot buy = F<UIGame5BuyJackpot>(root, "mGame4BuyJackpot");
        F<Button[]>(buy, "mBuyButtons")[0].onClick.Invoke();
        string refused = string.Format(LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_GAME5_BUY_JACKPOT_TIPS_2), 10000);
        Assert.True(Until(() => UIManager.GetCurTopPage()?.GetComponent<UITipsPage>() is UITipsPage tip && F<Text>(tip, "mContentText").text == refused, 10f));
        Assert.False(F<GameObject[]>(buy, "mCheckImages")[0].activeSelf);
    }
}
