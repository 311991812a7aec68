using Firebase.Messaging;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StartTests : ProgramTest
{
    readonly GameServerProcess server;

    public StartTests(GameServerProcess server) { this.server = server; }

    static Text Child(GameObject page, string name) => page.transform.Find(name).GetComponent<Text>();

    [Fact]
    public void StartGoesThroughItsStatesToTheLoginPageWithTheUrlAdAndKeepsTheHeartbeat()
    {
        // Setting this to false makes the program ask for the URL ad in this run. The single cmd
        // 83 is checked below.
        LoginManager.isGetAdUrl = false;
        StartProgram();
        Assert.True(Until(() => TopPageIs(UIManager.S_ADSPAGE_GARTARO), 30f));
        Assert.True(LogIndex("Enter state CStateLogo") < LogIndex("Enter state CStateDownload"));
        Assert.True(LogIndex("Enter state CStateDownload") < LogIndex("Enter state CStateLogin"));
        Assert.Equal("1.0.218p", Child(UILoginPage.GetInstance().gameObject, "mVersionText").text);
        int heartbeats = Logged("\"cmd\":50");
        Wait(10f);
        // At one heartbeat per 2.5 s, 10 s holds 4 of them. The range 3 to 5 allows for one
        // falling on either edge of the window.
        Assert.InRange(Logged("\"cmd\":50") - heartbeats, 3, 5);
        Assert.Equal(1, Logged("\"cmd\":83"));
        Assert.Empty(EngineLoop.Errors);
    }

    /// <summary>
    /// xUnit makes a new instance for each test, so this starts at 0.
    /// </summary>
    int failedConnects;

    // the login state tries once more on its own; only the tries made from a game or the lobby count
    void CountFailedConnect(string error)
    {
        if (!string.IsNullOrEmpty(error) && CoreEntry.GetCurStateName() != "CStateLogin") failedConnects++;
    }

    public override void Dispose()
    {
        // The event is static, so without this a finished test would keep counting in later ones.
        WebSocketClient.ConnectResult -= CountFailedConnect;
        base.Dispose();
    }

    [Fact]
    public void ALostServerIsTriedAgainEveryThreeSecondsAndTheReconnectLogsIn()
    {
        StartProgram();
        LogIn();
        // This is subscribed after the login, so the login's own connection is not counted.
        WebSocketClient.ConnectResult += CountFailedConnect;
        server.Stop();
        try
        {
            Assert.True(Until(() => failedConnects == 1, 10f));
            // A 3 s retry interval plus 0.5 s of margin allows exactly one more failure.
            Wait(3.5f);
            Assert.Equal(2, failedConnects);
        }
        finally
        {
            // The server is shared with later tests, so it is started again even when an assertion
            // fails.
            server.Start();
        }
        // the reconnect login (cmd 52) goes out; the restarted server knows no token, so the answer leads to the login
        Assert.True(Until(() => Logged("SendReconnectLogin") > 0, 10f));
    }

    [Fact]
    public void AServerThatFallsSilentOpensTheWaitPageAndIsReconnected()
    {
        StartProgram();
        LogIn();
        // The wait page can still be up after the login, so the check below has to see it open
        // anew.
        Assert.True(Until(() => !TopPageIs(UIManager.S_WAITTIPSPAGE_DUOMINO), 10f));
        float silentFrom = Time.realtimeSinceStartup;
        Network.TogglePause();
        Assert.True(Until(() => TopPageIs(UIManager.S_WAITTIPSPAGE_DUOMINO), 10f));
        // 5 s after the last answer, which came at most one heartbeat (2.5 s) before the pause
        Assert.True(Time.realtimeSinceStartup - silentFrom >= 2.5f);
        Assert.True(Until(() => Logged("SendReconnectLogin") > 0, 10f));
        Assert.True(Until(() => !TopPageIs(UIManager.S_WAITTIPSPAGE_DUOMINO), 5f));
        Assert.Equal("CStateHome", CoreEntry.GetCurStateName());
    }

    /// The server killed while in a room: the game waits on the wait page, as for a silent server, until the tries fail.
    [Fact]
    public void ThreeFailedTriesInARoomGoBackToTheLoginWithTheReason()
    {
        EnterLotteryRoom();
        WebSocketClient.ConnectResult += CountFailedConnect;
        server.Stop();
        try
        {
            Assert.True(Until(() => failedConnects == 1, 10f));
            Assert.True(TopPageIs(UIManager.S_WAITTIPSPAGE_DUOMINO));
            Assert.Equal("CStateGame", CoreEntry.GetCurStateName());
            // The 30 s covers the three tries at 3 s each, with room for the connect timeouts.
            Assert.True(Until(() => CoreEntry.GetCurStateName() == "CStateLogin", 30f));
            Assert.Equal(LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_RECONNECT_FAIL_TO_LOGIN_PAGE), LMMonoSingleton<LoginManager>.GetInstance().mBackLoginReason);
            Assert.Equal(3, failedConnects);
        }
        finally
        {
            server.Start();
        }
    }

    /// From the lobby's tile of game 40 and its market list into the Hongkong room; the host's part: the root in its scene.
    static void EnterLotteryRoom()
    {
        SceneHolds("40", "Prefabs/Game40/UIGame40Root");
        StartProgram();
        LogIn();
        OpenGameTile("40");
        Transform market = Object.FindObjectOfType<UILotteryPage>().transform;
        Assert.True(Until(() => market.Find("countryBtn2").gameObject.activeSelf, 10f));
        market.Find("countryBtn2").GetComponent<Button>().onClick.Invoke();
        Assert.True(Until(() => UIGame40Root.GetInstance() != null, 10f));
    }

    /// The account bets in game 40 on another device meanwhile: the balance's answer is ahead of the room's logic sequence, so
    /// the room asks for a revert (cmd 51), gets its data back (event 6) and goes on.
    [Fact]
    public void AGameWhoseLogicSequenceGoesOffGetsItsRoomDataBackAndGoesOn()
    {
        EnterLotteryRoom();
        using (var device = new System.Net.WebSockets.ClientWebSocket())
        {
            device.ConnectAsync(new System.Uri($"ws://127.0.0.1:{GameServerProcess.Port}/"), default).Wait();
            // Three bets are sent from a second connection of the same account. The room's logic
            // sequence is expected to reach 3 below.
            string bet = """{"cmd":31,"gameid":"40","subcmd":1,"body":{"privatedata":"{\"betLists\":[{\"countryType\":2,\"betNumber\":\"1234\",\"betType\":1,\"betJetton\":2000}]}"}}""";
            foreach (string json in new[] { """{"cmd":1,"body":{"account":"test01","password":"123456","version":218}}""", bet, bet, bet })
                device.SendAsync(System.Text.Encoding.UTF8.GetBytes(json), System.Net.WebSockets.WebSocketMessageType.Text, true, default).Wait();
            // This gives the server time with the messages before disposing the socket ends the
            // connection.
            System.Threading.Thread.Sleep(500);
        }
        Transform root = UIGame40Root.GetInstance().transform;
        root.Find("refershCoinS").GetComponent<Button>().onClick.Invoke();
        Assert.True(Until(() => UIGame40Root.GetInstance().GetLogicSeq() == 3, 10f));
        Assert.Equal(1, Logged("\"cmd\":51"));
        Assert.Equal(1, Logged("OpenTipsPage:" + LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_GAME4_REVERT_OVER)));
        Assert.True(Until(() => !TopPageIs(UIManager.S_BIRDS_PARTY_RULE), 2f));   // the tip closes by itself
        root.Find("refershCoinS").GetComponent<Button>().onClick.Invoke();
        Assert.True(Until(() => Logged("ISEQ:3:3") == 1, 10f));
        Assert.Equal(StringUtils.FormatBalanceStr(LoginManager.GetInstance().GetAccountBaseInfo().coin), root.Find("myCoinS").GetComponent<Text>().text);
        // The second refresh must not ask for another revert.
        Assert.Equal(1, Logged("\"cmd\":51"));
    }

    [Fact]
    public void APushMessageOpensTheNotificationPage()
    {
        StartProgram();
        Frames(2);
        FirebaseMessaging.RaiseMessageReceived("/topics/alluser", "Double coins tonight");
        Assert.True(TopPageIs(UIManager.S_FULLSCREENMSG_BURMESE));
        Assert.Equal("Double coins tonight", Child(UIManager.GetCurTopPage(), "mContentText").text);
    }
}
