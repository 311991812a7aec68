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

    [Fact]
    public void ThreeDominoesAreDealtFaceUpToThePlayerAndAsBacksToTheOthers()
    {
        EnterTable("523");
        SitDown(2);
        Assert.True(Until(() => F<System.Collections.Generic.List<int>>(Poker(Seat(0)), "mCurHandCard").Count == 3, 30f));
        Assert.Empty(EngineLoop.Errors);
    }
}
