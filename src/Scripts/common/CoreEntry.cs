using UI.Extension;
using System;
using System.Collections.Generic;
using UnityEngine;

public class CoreEntry
{
    private static string s_nextStateName;

    private static string s_curStateName;

    public static void Update()
    {
        if (s_nextStateName != null)
        {
            ApplyNextState();
        }
        CState state = GetCurState();
        if (state != null)
        {
            state.OnStateUpdate();
        }
    }

    private static void ApplyNextState()
    {
        CState state = null;
        s_states.TryGetValue(s_nextStateName, out state);
        s_curStateName = s_nextStateName;
        s_nextStateName = null;
        if (state == null)
        {
            return;
        }
        if (state == s_stateStack.Peek())
        {
            return;
        }
        PopState();
        PushState(state);
    }

    public static void RemoveAllStates()
    {
        RemoveState("CStateLaunch");
        RemoveState("CStateLogo");
        RemoveState("CStateDownload");
        RemoveState("CStateLogin");
        RemoveState("CStateHome");
        RemoveState("CStateGame");
    }

    public static string GetCurStateName()
    {
        return s_curStateName;
    }

    private static CState PopState()
    {
        if (s_stateStack.Count == 0)
        {
            return null;
        }
        CState state = s_stateStack.Pop();
        state.OnStateExit();
        if (s_stateStack.Count > 0)
        {
            s_stateStack.Peek().OnStateResume();
        }
        return state;
    }

    private static CState RemoveState(string text)
    {
        if (text == null)
        {
            return null;
        }
        CState state;
        if (!s_states.TryGetValue(text, out state))
        {
            return null;
        }
        state.OnStateDestroy();
        s_states.Remove(text);
        return state;
    }

    private static void RegisterState(string key, CState value)
    {
        if (key == null || value == null)
        {
            return;
        }
        if (s_states.ContainsKey(key))
        {
            return;
        }
        value.OnStateInit();
        s_states.Add(key, value);
    }

    public CoreEntry()
    {
    }

    public static void Init()
    {
        RegisterState("CStateLaunch", new CStateLaunch());
        RegisterState("CStateLogo", new CStateLogo());
        RegisterState("CStateDownload", new CStateDownload());
        RegisterState("CStateLogin", new CStateLogin());
        RegisterState("CStateHome", new CStateHome());
        RegisterState("CStateGame", new CStateGame());
        s_curStateName = "CStateLaunch";
        PushStateByName("CStateLaunch");
    }

    public static void ExitAllStates()
    {
        while (s_stateStack.Count > 0)
        {
            s_stateStack.Pop().OnStateExit();
        }
    }

    private static Dictionary<string, CState> s_states = new Dictionary<string, CState>();

    private static Stack<CState> s_stateStack = new Stack<CState>();

    private static void PushStateByName(string stateName)
    {
        if (stateName == null)
        {
            return;
        }
        CState state;
        if (!s_states.TryGetValue(stateName, out state))
        {
            return;
        }
        PushState(state);
    }

    private static void PushState(CState state)
    {
        if (state == null)
        {
            return;
        }
        if (s_stateStack.Count > 0)
        {
            s_stateStack.Peek().OnStatePause();
        }
        s_stateStack.Push(state);
        state.OnStateEnter();
    }

    public static void ChangeState(string stateName, bool immediately = false)
    {
        if (stateName == null)
        {
            return;
        }
        s_nextStateName = stateName;
        if (stateName == "CStateGame")
        {
            global::ClientProto.SC_CMD_ROOM_ENTER_body roomEnterBody = LMMonoSingleton<LobbyManager>.GetInstance().GetRoomEnterBody();
            if (roomEnterBody != null)
            {
                string gameid = roomEnterBody.gameid;
                if (!LMMonoSingleton<GameManager>.GetInstance().OnHave_GamePackage(gameid))
                {
                    UIManager.RemovePageByName(UIManager.S_NETTIPSPAGE_DUOMINO);
                    string text = LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_LOAD_SCENE_ERROR);
                    text = text.Replace("{GAMENAME}", GameDefine.GetGameName(gameid));
                    text = text.Replace("{HC}", "\n");
                    if (s_curStateName == "CStateLogin")
                    {
                        GameManager.Show_Msg(text, GameManager.ENUM_SHOW_TYPE.enType_Box, string.Empty);
                    }
                    else
                    {
                        LMMonoSingleton<LoginManager>.GetInstance().mBackLoginReason = text;
                    }
                    s_nextStateName = "CStateLogin";
                    return;
                }
            }
        }
        if (immediately)
        {
            ApplyNextState();
        }
    }

    private static CState GetCurState()
    {
        if (s_stateStack.Count <= 0)
        {
            return null;
        }
        return s_stateStack.Peek();
    }
}


/// <summary>
/// The base of the states that CoreEntry runs: OnStateInit on register, OnStateDestroy on remove, OnStateEnter, OnStateUpdate every frame,
/// OnStatePause when another state is pushed over it, OnStateResume when it is on top again, OnStateExit on exit.
/// </summary>
public abstract class CState
{
    public virtual void OnStateInit()
    {
    }

    public virtual void OnStateDestroy()
    {
    }

    public virtual void OnStateEnter()
    {
        Debug.Log("Enter state " + GetType().Name);
    }

    public virtual void OnStateUpdate()
    {
    }

    public virtual void OnStatePause()
    {
    }

    public virtual void OnStateResume()
    {
    }

    public virtual void OnStateExit()
    {
    }
}

/// <summary>The first state: goes on to the logo.</summary>
public class CStateLaunch : CState
{
    public override void OnStateEnter()
    {
        base.OnStateEnter();
        CoreEntry.ChangeState("CStateLogo");
    }
}

/// <summary>The logo page reads the config, then goes on to the download state.</summary>
public class CStateLogo : CState
{
    public static string S_LOGOPAGE = "Prefabs/UI/LogoPage";

    public override void OnStateEnter()
    {
        base.OnStateEnter();
        UIManager.OpenPage(S_LOGOPAGE, false).GetComponent<UILogo>();
    }

    public override void OnStateExit()
    {
        UIManager.RemovePageByName(S_LOGOPAGE);
    }
}

/// <summary>The download page checks the version, then goes on to the login state.</summary>
public class CStateDownload : CState
{
    public static string S_DOWNLOADPAGE = "Prefabs/UI/DownloadPage";

    public override void OnStateEnter()
    {
        base.OnStateEnter();
        UIManager.OpenPage(S_DOWNLOADPAGE, false).GetComponent<UIDownload>();
    }

    public override void OnStateExit()
    {
        UIManager.RemovePageByName(S_DOWNLOADPAGE);
    }
}

/// <summary>The login page when connected, with the URL ad asked once a run (as Boot does when it connects in this state); else it connects (the server's address first, when there is none yet), and Boot opens the page once connected.</summary>
public class CStateLogin : CState
{
    public override void OnStateEnter()
    {
        base.OnStateEnter();
        if (Network.GetConnectState() == enConnectStatus.enConnectStatus_Connected)
        {
            UIManager.OpenPage(UIManager.S_LOGINPAGE);
            if (!LoginManager.isGetAdUrl)
            {
                LoginManager.GetInstance().RequestAnnouncementData();
            }
        }
        else if (string.IsNullOrEmpty(Network.serverIp))
        {
            Boot.Instance().CheckUpdate();
        }
        else if (Network.GetConnectState() == enConnectStatus.enConnectStatus_DisConnected)
        {
            Network.TryToReconnect();
        }
    }
}

/// <summary>The lobby: its page, and why the player came back from a game, when there is a reason.</summary>
public class CStateHome : CState
{
    public override void OnStateEnter()
    {
        base.OnStateEnter();
        UIManager.OpenPage(UIManager.S_LOBBY);
        string backReason = LMMonoSingleton<LobbyManager>.GetInstance().GetBackReason();
        if (!string.IsNullOrEmpty(backReason))
        {
            GameManager.Show_Msg(backReason, GameManager.ENUM_SHOW_TYPE.enType_Box);
            LMMonoSingleton<LobbyManager>.GetInstance().SetBackReason(string.Empty);
        }
    }

    public override void OnStateExit()
    {
        // the lobby's scene goes, and with it every page opened over the lobby (a game's room list, its seat page)
        while (UIManager.GetCurTopPage() != null)
        {
            UIManager.GetInstance().PopPage();
        }
    }
}

/// <summary>A game's table: the game's scene, named by the game id; the host puts the game's root in it. Leaving loads the
/// scene it came from again, which takes the game's objects away.</summary>
public class CStateGame : CState
{
    private string lobbyScene;

    public override void OnStateEnter()
    {
        base.OnStateEnter();
        lobbyScene = UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
        UnityEngine.SceneManagement.SceneManager.LoadScene(LMMonoSingleton<LobbyManager>.GetInstance().GetRoomEnterBody().gameid);
    }

    public override void OnStateExit()
    {
        UnityEngine.SceneManagement.SceneManager.LoadScene(lobbyScene);
    }
}
