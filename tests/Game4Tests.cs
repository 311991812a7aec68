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

    void EnterTable()
    {
        StartProgram();
        LogIn();
        LMMonoSingleton<LobbyManager>.GetInstance().EnterGame("4", "421", -1);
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

    public override void Dispose()
    {
        if (Network.GetConnectState() == enConnectStatus.enConnectStatus_Connected && root != null) RootButton("mBackButton").onClick.Invoke();
        Wait(0.3f);
        base.Dispose();
    }

    [Fact]
    public void AWatcherSeesTheRoomTheBlindsAndTheOpenSeats()
    {
        EnterTable();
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
        EnterTable();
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
}
