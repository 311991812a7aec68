using System;
using System.Collections.Generic;
using System.Threading;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// One collection shares one server fixture across all program tests, and xUnit does not run tests
/// of one collection in parallel, which the statics reset below rely on.
/// </summary>
[CollectionDefinition("program")]
public class ProgramCollection : ICollectionFixture<GameServerProcess> { }

/// A test of the program from its start: the scene objects the host makes, Boot, and frames with the server stand-in.
[Collection("program")]
public abstract class ProgramTest : SceneTest
{
    /// <summary>
    /// Each test instance has its own log. It is filled only between the subscription at the end of
    /// the constructor and Dispose.
    /// </summary>
    readonly List<string> log = new List<string>();

    protected ProgramTest()
    {
        // what a run keeps in statics, as after the app starts: no state, no connection
        CoreEntry.ExitAllStates();
        EngineLoop.Reset();   // what the states' exits left for the next frame (the lobby's scene load)
        CoreEntry.RemoveAllStates();
        Network.Disconnect();
        Network.serverIp = string.Empty;
        Network.isReconnecting = false;
        Network.EndWaitReconnectLogin();
        LoginManager.isGetAdUrl = true;   // the URL ad, asked once a run, taken as shown (a test of it sets this back)
        // the connect handlers of earlier tests' Boots (a run has one Boot, which registers its own at its start)
        foreach (string handlers in new[] { "onConnectResult", "onError" })
            typeof(Network).GetField(handlers, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
        GameServerProcess.Restart();
        // This is subscribed after the resets and the restart, so Logged and LogIndex count only
        // what the test itself causes.
        Application.logMessageReceived += OnLog;
    }

    public override void Dispose()
    {
        // Without this, the static event would keep this instance alive and keep filling its log
        // during later tests.
        Application.logMessageReceived -= OnLog;
        base.Dispose();
    }

    void OnLog(string text, string stack, LogType type)
    {
        lock (log) log.Add(text);
    }

    protected int Logged(string part)
    {
        lock (log) return log.FindAll(l => l.Contains(part)).Count;
    }

    protected int LogIndex(string part)
    {
        // This is -1 when no logged line contains the part.
        lock (log) return log.FindIndex(l => l.Contains(part));
    }

    /// The host's part: the scene objects the code finds by name, and Boot.
    protected static Boot StartProgram()
    {
        var singletonRoot = new GameObject("MonoSingletonRoot");
        for (int i = 0; i < 3; i++) singletonRoot.AddComponent<AudioSource>();
        var camera = new GameObject("Camera");
        camera.AddComponent<Camera>();
        // kept when a game's scene loads, as the program's own Boot keeps itself
        foreach (var sceneObject in new[] { singletonRoot, new GameObject("DyUIRoot"), camera }) UnityEngine.Object.DontDestroyOnLoad(sceneObject);
        return new GameObject("Boot").AddComponent<Boot>();
    }

    /// Frames until the condition holds, the server's answers arriving meanwhile; false when the seconds run out,
    /// of the program's time and, as the server answers in real time, of real time too.
    protected static bool Until(Func<bool> condition, float seconds) => RunFrames(condition, seconds, true);

    /// Frames for the seconds of the program's time.
    protected static void Wait(float seconds) => RunFrames(() => false, seconds, false);

    /// <summary>
    /// The condition is checked before each frame, so a condition already true returns true without
    /// stepping. Until(c, 5) gives up only once both Time.time and the stopwatch have passed 5 s.
    /// Wait looks at Time.time alone.
    /// </summary>
    static bool RunFrames(Func<bool> condition, float seconds, bool realTimeToo)
    {
        float end = Time.time + seconds;
        var real = System.Diagnostics.Stopwatch.StartNew();
        while (!condition())
        {
            if (Time.time >= end && (!realTimeToo || real.Elapsed.TotalSeconds >= seconds)) return false;
            EngineLoop.Step();
            // Each frame gives up the thread for 3 ms, so 100 frames take at least 0.3 s of real
            // time.
            Thread.Sleep(3);
        }
        return true;
    }

    /// The host's part of a game's scene: when the state loads the scene of that game id, the game's root from its
    /// prefab file, and no more.
    protected static void SceneHolds(string gameId, string rootPrefab) =>
        SceneManager.sceneLoaded += (scene, mode) => { if (scene.name == gameId) UnityEngine.Object.Instantiate(Resources.Load<GameObject>(rootPrefab)); };

    /// The lobby's tile of that game, clicked as a user does: the first click brings it to the centre, the next opens it.
    protected static void OpenGameTile(string gameId)
    {
        Assert.True(Until(() => InfiniteLoopView.Instance != null && InfiniteLoopView.Instance.TryGetCenterTurn() != null, 5f));
        var tile = UILobby.GetInstance().transform.Find(gameId).GetComponent<InfiniteLoopViewItem>();
        var click = new PointerEventData(EventSystem.current);
        // A tile already in the centre needs only the opening click.
        if (InfiniteLoopView.Instance.TryGetCenterTurn() != tile.transform)
        {
            tile.OnPointerClick(click);
            Assert.True(Until(() => InfiniteLoopView.Instance.TryGetCenterTurn() == tile.transform, 5f));
            Wait(1f);
        }
        tile.OnPointerClick(click);
    }

    protected static bool TopPageIs(string path) => UIManager.GetCurTopPageName() == path;

    /// Logs in as the stand-in's test01 on the login page, up to the lobby.
    protected static void LogIn()
    {
        Assert.True(Until(() => UILoginPage.GetInstance() != null, 30f));
        GameObject page = UILoginPage.GetInstance().gameObject;
        // These are the same account and password that the other-device test logs in with.
        page.transform.Find("mUserNameInputField").GetComponent<InputField>().text = "test01";
        page.transform.Find("mPasswordInputField").GetComponent<InputField>().text = "123456";
        page.transform.Find("mLoginButton").GetComponent<Button>().onClick.Invoke();
        Assert.True(Until(() => CoreEntry.GetCurStateName() == "CStateHome", 10f));
    }
}
