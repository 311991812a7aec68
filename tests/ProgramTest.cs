using System;
using System.Collections.Generic;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[CollectionDefinition("program")]
public class ProgramCollection : ICollectionFixture<GameServerProcess> { }

/// A test of the program from its start: the scene objects the host makes, Boot, and frames with the server stand-in.
[Collection("program")]
public abstract class ProgramTest : SceneTest
{
    readonly List<string> log = new List<string>();

    protected ProgramTest()
    {
        // what a run keeps in statics, as after the app starts: no state, no connection
        CoreEntry.ExitAllStates();
        CoreEntry.RemoveAllStates();
        Network.byn();
        Network.bfo = false;
        Network.byq();
        Application.logMessageReceived += OnLog;
    }

    public override void Dispose()
    {
        // the stand-in keeps the player in the room it entered (as a real server does for a rejoin): the test leaves it
        if (LobbyManager.GetInstance().GetRoomEnterBody() != null)
        {
            Network.SendDataToNetwork("{\"cmd\":32}", false);
            Thread.Sleep(300);
        }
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
        lock (log) return log.FindIndex(l => l.Contains(part));
    }

    /// The host's part: the scene objects the code finds by name, and Boot.
    protected static Boot StartProgram()
    {
        var singletonRoot = new GameObject("MonoSingletonRoot");
        for (int i = 0; i < 3; i++) singletonRoot.AddComponent<AudioSource>();
        new GameObject("DyUIRoot");
        new GameObject("Camera").AddComponent<Camera>();
        return new GameObject("Boot").AddComponent<Boot>();
    }

    /// Frames until the condition holds, the server's answers arriving meanwhile; false when the seconds run out.
    protected static bool Until(Func<bool> condition, float seconds)
    {
        float end = Time.time + seconds;
        while (!condition())
        {
            if (Time.time >= end) return false;
            EngineLoop.Step();
            Thread.Sleep(3);
        }
        return true;
    }

    protected static void Wait(float seconds) => Until(() => false, seconds);

    protected static bool TopPageIs(string path) => UIManager.GetCurTopPageName() == path;

    /// Logs in as the stand-in's test01 on the login page, up to the lobby.
    protected static void LogIn()
    {
        Assert.True(Until(() => UILoginPage.GetInstance() != null, 30f));
        GameObject page = UILoginPage.GetInstance().gameObject;
        page.transform.Find("mUserNameInputField").GetComponent<InputField>().text = "test01";
        page.transform.Find("mPasswordInputField").GetComponent<InputField>().text = "123456";
        page.transform.Find("mLoginButton").GetComponent<Button>().onClick.Invoke();
        Assert.True(Until(() => CoreEntry.GetCurStateName() == "CStateHome", 10f));
    }
}
