/*
 * Runs the client's single WebSocket link to the game server as static state: connecting,
 * dispatching JSON messages to registered handlers, sending heartbeats and reconnecting on
 * silence. Init must run once to hook the WebSocketClient callbacks, and ServerTick must then be
 * called regularly, since it pulls received data and drives every timer. Each received string is
 * parsed for its command and handed to a game-specific handler or a general one. When no message
 * arrives for five seconds, ServerTick closes the socket, retries every three seconds and sends a
 * reconnect login once connected, falling back to the login state when retries or the login answer
 * run out.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using DG.Tweening;
using ClientProto;

/// <summary>
/// Carries one received message: the command read from the header, plus the raw JSON so each
/// handler can parse it into its own message type.
/// </summary>
public class SocketPackage
{
	public S2C_MSG_CMD nc;

	public string msg;

	/// <summary>
	/// Parses the whole raw text again as R, so any fields that R does not declare are ignored.
	/// </summary>
	public R Parse<R>()
	{
		return JsonUtility.FromJson<R>(this.msg);
	}
}

public static partial class Network
{
	public delegate void ConnectResultHandle(bool success);

	public delegate void ConnectErrorHandle(string error);

	public delegate void ProcessMsgHandle(SocketPackage msg);

	/// <summary>
	/// Guards Init so the WebSocketClient callbacks are subscribed only once.
	/// </summary>
	private static bool isInitialized = false;

	private static Queue<string> msgQueue = new Queue<string>();

	private static enConnectStatus connectStatus = enConnectStatus.enConnectStatus_DisConnected;

	private static Network.ConnectResultHandle onConnectResult;

	private static Network.ConnectErrorHandle onError;

	/// <summary>
	/// One handler per command; a later registration for the same command replaces the earlier one.
	/// </summary>
	private static Dictionary<S2C_MSG_CMD, Network.ProcessMsgHandle> msgHandlers = new Dictionary<S2C_MSG_CMD, Network.ProcessMsgHandle>();

	/// <summary>
	/// Keyed by the game id from the message header, then by sub-command; DispatchMsg checks this
	/// table before the command table.
	/// </summary>
	private static Dictionary<string, Dictionary<int, Network.ProcessMsgHandle>> gameMsgHandlers = new Dictionary<string, Dictionary<int, ProcessMsgHandle>>();

	public const float bfk = 3f;

	public static bool isReconnecting = false;

	public const float bfl = 2.5f;

	public const float bfm = 5f;

	public static string serverIp = string.Empty;

	public static int serverPort = 0;

	public static bool dontReconnect = false;

	/// <summary>
	/// Set on connect and on every received string. While it is still -1, ServerTick never starts a
	/// reconnect for silence.
	/// </summary>
	private static float lastGetHeartBeatTime = -1f;

	/// <summary>
	/// ServerTick sends a heartbeat once 2.5 s have passed since this time; the reconnect login and
	/// NextHeartBeatTimeUpdate also move it, which delays the next heartbeat.
	/// </summary>
	private static float lastSendHeartBeatTime = -1f;

	/// <summary>
	/// Counts reconnect attempts in one episode; ServerTick gives up once it is above 2 when a
	/// retry is due.
	/// </summary>
	private static int reconnectCount = 0;

	private static float nextReconnectTime = -1f;

	private static bool isPaused = false;

	/// <summary>
	/// While set, ServerTick only waits for the reconnect login answer (up to
	/// reconnectLoginTimeout) and skips heartbeat and reconnect handling.
	/// </summary>
	private static bool isWaitingReconnectLogin = false;

	private static float reconnectLoginTimeout = 0f;

	private static Func<int> getCurLogicSeq;

	/// <summary>
	/// The callbacks are kept in fields so the same delegate instances are the ones subscribed to
	/// WebSocketClient.
	/// </summary>
	private static WebSocketClient.OnConnectCallback connectHandler;

	private static WebSocketClient.OnErrorCallback errorHandler;

	private static WebSocketClient.OnRecvBytesCallback binaryMsgHandler;

	private static WebSocketClient.OnRecvStringCallback stringMsgHandler;

	public static void Init()
	{
		if (!Network.isInitialized)
		{
			Network.isInitialized = true;
			if (Network.connectHandler == null)
			{
				Network.connectHandler = new WebSocketClient.OnConnectCallback(Network.OnWebSocketConnect);
			}
			WebSocketClient.ConnectResult += Network.connectHandler;
			if (Network.errorHandler == null)
			{
				Network.errorHandler = new WebSocketClient.OnErrorCallback(Network.OnWebSocketError);
			}
			WebSocketClient.Error += Network.errorHandler;
			if (Network.binaryMsgHandler == null)
			{
				Network.binaryMsgHandler = new WebSocketClient.OnRecvBytesCallback(Network.OnWebSocketRcvBinaryMsg);
			}
			WebSocketClient.BytesReceived += Network.binaryMsgHandler;
			if (Network.stringMsgHandler == null)
			{
				Network.stringMsgHandler = new WebSocketClient.OnRecvStringCallback(Network.bzc);
			}
			WebSocketClient.StringReceived += Network.stringMsgHandler;
			// Heartbeat replies only refresh the receive time; any other string does the same in
			// bzc.
			Network.RegisterMsgReceiver(S2C_MSG_CMD.CMD_HEARTBEAT, msg => Network.OnRecvHeartBeat());
			Network.RegisterMsgReceiver(S2C_MSG_CMD.CMD_RECONNECT_LOGIN, Network.OnReconnectLoginAck);
		}
	}

	// The answer to the reconnect login: the wait ends, and the game hears of the reconnect; refused, back to the login.
	private static void OnReconnectLoginAck(SocketPackage msg)
	{
		Network.EndWaitReconnectLogin();
		SC_CMD_RECONNECT_LOGIN ack = msg.Parse<SC_CMD_RECONNECT_LOGIN>();
		// A missing body counts as a refusal, and the login page then gets an empty reason. A
		// refusal that arrives while already in the login state changes nothing.
		if (ack.body != null && ack.body.result)
		{
			LMMonoSingleton<GlobalEventNotify>.GetInstance().NotifyEvent((int)GlobalEventNotify.enNotify.enGameNotify_ReConnect, ack);
		}
		else if (CoreEntry.GetCurStateName() != "CStateLogin")
		{
			UIManager.RemovePageByName(UIManager.S_WAITTIPSPAGE_DUOMINO);
			LMMonoSingleton<LoginManager>.GetInstance().mBackLoginReason = ack.body != null ? ack.body.errmsg : string.Empty;
			CoreEntry.ChangeState("CStateLogin", false);
		}
	}

	private static void bzc(string msg)
	{
		// While paused, incoming strings are dropped rather than queued and do not refresh the
		// receive time, so the five-second silence check in ServerTick can still fire;
		// SendReConnectTimeout clears the pause.
		if (Network.isPaused)
		{
			return;
		}

		// Any inbound string counts as a sign of life, not only heartbeat replies.
		Network.lastGetHeartBeatTime = Time.realtimeSinceStartup;
		if (msg != null && msg.Length > 0)
		{
			Network.DispatchMsg(msg);
		}
		else
		{
			Debug.LogError("OnWebSocketRcvStringMsg rev null msg !!!!");
		}
	}

	private static void DispatchMsg(string msg)
	{
		SC_CMD_GAME_MESSAGE head = null;
		try
		{
			// A string that fails to parse is logged and dropped without reaching any handler.
			head = JsonUtility.FromJson<SC_CMD_GAME_MESSAGE>(msg);
		}
		catch (Exception ex)
		{
			Debug.LogError("Recv bad msg|" + ex.Message + "|" + msg);
			return;
		}

		SocketPackage socketPackage = new SocketPackage();
		socketPackage.nc = (S2C_MSG_CMD)head.cmd;
		socketPackage.msg = msg;
		Network.ProcessMsgHandle handler = null;
		// Example: a header with gameid "7" and subcmd 3 goes to gameMsgHandlers["7"][3] if it is
		// set; otherwise the command table is tried with cmd.
		if (head.gameid != null && Network.gameMsgHandlers.ContainsKey(head.gameid))
		{
			Network.gameMsgHandlers[head.gameid].TryGetValue(head.subcmd, out handler);
		}
		if (handler == null)
		{
			Network.msgHandlers.TryGetValue(socketPackage.nc, out handler);
		}
		if (handler == null)
		{
			// Also reached for commands whose slot was cleared to null by an Unregister call.
			Debug.Log("Recv unhandled cmd " + head.cmd + " : " + msg);
			return;
		}
		handler(socketPackage);
	}

	public static void OnRecvHeartBeat()
	{
		Network.lastGetHeartBeatTime = Time.realtimeSinceStartup;
	}

	private static void OnWebSocketConnect(string error)
	{
		// The state fields are only updated when a connect-result listener is registered. Without
		// one, the login screen shows the connect-error tip.
		if (Network.onConnectResult != null)
		{
			bool flag = error == null || error.Length == 0;
			if (flag == true)
			{
				Debug.LogError("bSuccess:" + Network.lastGetHeartBeatTime);
				Network.lastGetHeartBeatTime = Time.realtimeSinceStartup;
				Network.nextReconnectTime = -1f;
				Network.reconnectCount = 0;
				Network.connectStatus = enConnectStatus.enConnectStatus_Connected;
				// The reconnect login is sent only from the game or home state; in other states
				// the reconnect flag is simply cleared.
				if (CoreEntry.GetCurStateName() == "CStateGame" || CoreEntry.GetCurStateName() == "CStateHome")
				{
					if (Network.isReconnecting == true)
					{
						Network.SendReconnectLogin();
					}

					if (CoreEntry.GetCurStateName() == "CStateHome")
					{
						UIManager.RemovePageByName(UIManager.S_WAITTIPSPAGE_DUOMINO);
					}
				}

				// Cleared after a successful connect, so ServerTick goes back to heartbeat mode
				// instead of retrying.
				Network.isReconnecting = false;
			}
			else
			{
				Network.connectStatus = enConnectStatus.enConnectStatus_DisConnected;
			}

			Network.onConnectResult(flag);
		}
		else if (CoreEntry.GetCurStateName() == "CStateLogin")
		{
			GameObject gameObject = UIManager.OpenPage(UIManager.S_BIRDS_PARTY_RULE, false);
			if (gameObject != null)
			{
				UITipsPage component = gameObject.GetComponent<UITipsPage>();
				if (component != null)
				{
					component.OpenTipsPage(LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_LOGINPAGE_CONNECT_ERROR), 1f);
				}
			}
		}
	}

	private static void OnWebSocketRcvBinaryMsg(byte[] data)
	{
	}

	public static void SendHeartBeat()
	{
		CS_HEARTBEAT cS_HEARTBEAT = new CS_HEARTBEAT();

		cS_HEARTBEAT.cmd = 50;

		// The first game root found, in this fixed order, supplies the logic sequence. The login
		// state sends -1000, and -1 means nothing was found.
		int num = -1;
		if (CoreEntry.GetCurStateName() == "CStateLogin")
		{
			num = -1000;
		}
		else if (UIGame4Root.GetInstance() != null)
		{
			num = UIGame4Root.GetInstance().GetLogicSeq();
		}
		else if (UIGame5Root.GetInstance() != null)
		{
			num = UIGame5Root.GetInstance().GetLogicSeq();
		}
		else if (UIGame6Root.GetInstance() != null)
		{
			num = UIGame6Root.GetInstance().GetCurrentLogic();
		}

		else if (Game7.UIGame7Root.Instance != null)
		{
			num = Game7.UIGame7Root.Instance.LogicSeq;
		}

		else if (UIGame8Root.GetUIGame8() != null)
		{
			num = UIGame8Root.GetUIGame8().GetLogicSeq();
		}

		else if (UIGame9Root.GetInst() != null)
		{
			num = UIGame9Root.GetInst().GetLogicSeq();
		}

		else if (UIGame10Root.GetInstance() != null)
		{
			num = UIGame10Root.GetInstance().GetLogicSeq();
		}

		else if (UIGame11Root.GetInstance() != null)
		{
			num = UIGame11Root.GetInstance().GetLogicSeq();
		}

		else if (Game12.UIGame12Root.GetInstance() != null)
		{
			num = Game12.UIGame12Root.GetInstance().GetLogicSeq();
		}

		else if (Game13.UIGame13Root.GetInstance() != null)
		{
			num = Game13.UIGame13Root.GetInstance().GetLogicSeq();
		}


		else if (UIGame14Root.GetInstance() != null)
		{
			num = UIGame14Root.GetInstance().GetLogicSeq();
		}

		else if (Evrolia.UIGame17Root.idm() != null)
		{
			num = Evrolia.UIGame17Root.idm().icy();
		}

		else if (Game18.UIGame18Root.Instance != null)
		{
			num = Game18.UIGame18Root.Instance.LogicSeq;
		}

		else if (Game19.UIGame19Root.GetInstance() != null)
		{
			num = Game19.UIGame19Root.GetInstance().GetLogicSeq();
		}

		else if (Game20.UIGame20Root.S() != null)
		{
			num = Game20.UIGame20Root.S().GetLogSeq();
		}

		else if (Game21.UIGame21Root.Instance != null)
		{
			num = Game21.UIGame21Root.Instance.LogicSeq;
		}

		else if (UIGame25Root.Instance() != null)
		{
			num = UIGame25Root.Instance().GetLogicSeq();
		}

		else if (UIGame30Root.GetInstance() != null)
		{
			num = UIGame30Root.GetInstance().GetLogicSeq();
		}


		else if (UIGame40Root.GetInstance() != null)
		{
			num = UIGame40Root.GetInstance().GetLogicSeq();
		}


		else if (RootForPointGame.GetInstance() != null)
		{
			num = RootForPointGame.GetInstance().GetLogicSeq();
		}
		else if (Network.getCurLogicSeq != null)
		{
			// getCurLogicSeq may hold several getters; calling a multicast Func returns only the
			// last one's value.
			num = getCurLogicSeq();
		}
		else
		{
			num = -1;
		}
		cS_HEARTBEAT.logicSeq = num;


		// Reports 1 only in the game state, whichever game root supplied the sequence.
		cS_HEARTBEAT.isInRoom = ((CoreEntry.GetCurStateName() == "CStateGame") ? 1 : 0);
		Debug.LogError("heartBeatLogicSeq:" + cS_HEARTBEAT.logicSeq + UIGame4Root.GetInstance());
		string msg = JsonUtility.ToJson(cS_HEARTBEAT);
		Network.SendDataToNetwork(msg, false);
	}

	public static void SendReconnectLogin()
	{
		Debug.LogError("SendReconnectLogin" + Time.realtimeSinceStartup);
		CS_CMD_RECONNECT_LOGIN cS_CMD_RECONNECT_LOGIN = new CS_CMD_RECONNECT_LOGIN();
		cS_CMD_RECONNECT_LOGIN.cmd = 52;
		cS_CMD_RECONNECT_LOGIN.body = new CS_CMD_RECONNECT_LOGIN_body();
		// The game id and the account id and token are read at send time, so the account info must
		// already be filled in by the login.
		cS_CMD_RECONNECT_LOGIN.body.gameid = "4";

		cS_CMD_RECONNECT_LOGIN.body.playerId = LMMonoSingleton<LoginManager>.GetInstance().GetAccountBaseInfo().id;
		cS_CMD_RECONNECT_LOGIN.body.token = LMMonoSingleton<LoginManager>.GetInstance().GetAccountBaseInfo().token;
		string msg = JsonUtility.ToJson(cS_CMD_RECONNECT_LOGIN);
		Network.isWaitingReconnectLogin = true;
		Network.lastSendHeartBeatTime = Time.realtimeSinceStartup;
		// The answer must arrive within 3 s, or ServerTick sends the player back to login. Moving
		// the send time also keeps heartbeats from going out meanwhile.
		Network.reconnectLoginTimeout = Time.realtimeSinceStartup + 3f;
		Network.SendDataToNetwork(msg, false);
	}

	public static void RequestRevertGame()
	{
		CS_CMD_REVERT_GAME cS_CMD_REVERT_GAME = new CS_CMD_REVERT_GAME();
		cS_CMD_REVERT_GAME.cmd = 51;
		string msg = JsonUtility.ToJson(cS_CMD_REVERT_GAME);
		Network.SendDataToNetwork(msg, false);
	}

	public static string DecodeBase64(Encoding encoding, string base64)
	{
		string result = string.Empty;
		// Bad base64 throws here, outside the try, and the exception reaches the caller; only a
		// failed text decode is caught and returns an empty string.
		byte[] bytes = Convert.FromBase64String(base64);
		try
		{
			result = encoding.GetString(bytes);
		}
		catch
		{
		}
		return result;
	}

	public static void Disconnect()
	{
		connectStatus = enConnectStatus.enConnectStatus_DisConnected;
		WebSocketClient.Close();
	}

    public static void CheckUpdate()
    {
        Boot.Instance().CheckUpdate();
    }

	public static void Connect(string ip, int port)
	{
		// The first non-empty address is stored and kept: later calls reuse it and ignore their
		// arguments. With nothing stored and an empty ip, only the update check runs.
		if (Network.serverIp == null || Network.serverIp == string.Empty)
		{
			if (ip == null || ip == string.Empty)
			{
				Network.CheckUpdate();
				return;
			}

			Network.serverIp = ip;
			Network.serverPort = port;
		}
		else
		{

		}


		// The status is moved to Connecting only after the connect call has started;
		// OnWebSocketConnect or OnWebSocketError later set the final state.
		Network.connectStatus = enConnectStatus.enConnectStatus_DisConnected;
		Network.isReconnecting = false;
		string text = "ws://" + Network.serverIp + ":" + Network.serverPort.ToString();
		Debug.LogError("strUrl:" + text);
		WebSocketClient.Connect(text, false);
		Network.connectStatus = enConnectStatus.enConnectStatus_Connecting;
	}

	public static void TryToReconnect()
	{
		// Without a stored address there is nothing to reconnect to, so the status stays as it is.
		if (Network.serverIp == null || string.Empty.Equals(Network.serverIp))
		{
			return;
		}

		// Closes any old socket before opening a new one to the same address.
		Network.Disconnect();
		string text = "ws://" + Network.serverIp + ":" + Network.serverPort.ToString();
		WebSocketClient.Connect(text, false);
		Network.connectStatus = enConnectStatus.enConnectStatus_Connecting;
	}

	public static void SendReConnectTimeout(bool immediately)
	{
		Debug.LogError("StartReconnect:" + immediately);
		Network.isPaused = false;
		Network.Disconnect();
		Network.isReconnecting = true;
		// Example with immediately: attempts at t=0, t>3 and t>6 (count 1, 2, 3), and at t>9
		// ServerTick gives up. Without it, attempts at t>3, 6 and 9 and give up after t>12; three
		// attempts either way.
		if (immediately)
		{
			Network.reconnectCount = 1;
			Network.nextReconnectTime = Time.realtimeSinceStartup + 3f;
			Network.TryToReconnect();
		}
		else
		{
			Network.reconnectCount = 0;
			Network.nextReconnectTime = Time.realtimeSinceStartup + 3f;
		}
	}

	public static void TogglePause()
	{
		Network.isPaused = !Network.isPaused;
	}

	public static void EndWaitReconnectLogin()
	{
		Network.isWaitingReconnectLogin = false;
	}

	public static void NextHeartBeatTimeUpdate(float time)
	{
		Network.lastSendHeartBeatTime = time;
	}

	public static void ServerTick()
	{
		// Received data is pulled here, so message handlers run inside ServerTick.
		WebSocketClient.RecvAll();
		if (Network.isWaitingReconnectLogin)
		{
			Network.lastSendHeartBeatTime = Time.realtimeSinceStartup;
			// In the login state the wait is dropped at once, since the timeout would only lead
			// there anyway.
			if (CoreEntry.GetCurStateName() != "CStateLogin")
			{
				if (Time.realtimeSinceStartup > Network.reconnectLoginTimeout)
				{
					Debug.LogError("goToLogin:" + Network.reconnectLoginTimeout + ":" + Time.realtimeSinceStartup);
					Network.isWaitingReconnectLogin = false;
					UIManager.RemovePageByName(UIManager.S_WAITTIPSPAGE_DUOMINO);
					CoreEntry.ChangeState("CStateLogin", false);
				}
				// Returning here keeps the reconnect and heartbeat checks off until the answer or
				// the timeout.
				return;
			}
			else
			{
				Network.isWaitingReconnectLogin = false;
			}
		}

		if (Network.isReconnecting)
		{
			if (GetConnectState() != enConnectStatus.enConnectStatus_Connected && Time.realtimeSinceStartup > Network.nextReconnectTime)
			{
				// Retries are spaced 3 s apart whether this tick retries or gives up.
				Network.nextReconnectTime = Time.realtimeSinceStartup + 3f;
				if (Network.reconnectCount > 2)
				{
					// Once the login state is reached, isReconnecting stays set, so later ticks
					// keep landing here and do nothing more.
					if (CoreEntry.GetCurStateName() != "CStateLogin")
					{
						UIManager.RemovePageByName(UIManager.S_WAITTIPSPAGE_DUOMINO);
						LMMonoSingleton<LoginManager>.GetInstance().mBackLoginReason = LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_RECONNECT_FAIL_TO_LOGIN_PAGE);
						CoreEntry.ChangeState("CStateLogin", false);
					}
				}
				else
				{
					Network.reconnectCount++;
					Network.TryToReconnect();
				}
			}
		}
		else
		{
			// Silence for over 5 s outside the login state shows the waiting page and starts an
			// immediate reconnect.
			if (Network.lastGetHeartBeatTime > 0f && (Time.realtimeSinceStartup > Network.lastGetHeartBeatTime + 5f) && CoreEntry.GetCurStateName() != "CStateLogin")
			{
				if (UIManager.GetCurTopPageName() != UIManager.S_WAITTIPSPAGE_DUOMINO)
				{
					UIManager.OpenPage(UIManager.S_WAITTIPSPAGE_DUOMINO, false);
				}
				Debug.Log("lastGetHeartBeatTime" + Network.lastGetHeartBeatTime + ":" + Time.realtimeSinceStartup);
				Network.SendReConnectTimeout(true);
			}
			else if (Network.GetConnectState() == enConnectStatus.enConnectStatus_Connected && Time.realtimeSinceStartup > Network.lastSendHeartBeatTime + 2.5f)
			{
				Network.lastSendHeartBeatTime = Time.realtimeSinceStartup;
				Network.SendHeartBeat();
			}
		}
	}

	public static void SendDataToNetwork(string msg, bool isBinary = false)
	{
		// Messages that carry a token are logged only as a placeholder, so credentials stay out of
		// the log.
		Debug.Log("Send : " + ((msg != null && msg.Contains("\"token\"")) ? "[message with credentials]" : msg));
		try
		{
			if (!isBinary)
			{
				WebSocketClient.Send(msg);
			}
			else
			{
				byte[] bytes = Encoding.Default.GetBytes(msg);
				WebSocketClient.Send(bytes);
			}
		}
		catch (Exception ex)
		{
			Debug.LogError("Send Fail|" + ex);
		}
	}

	public static void RegisterMsgReceiver(S2C_MSG_CMD msgId, Network.ProcessMsgHandle handler)
	{
		// A null handler is ignored, leaving any existing registration in place.
		if (Network.msgHandlers == null || handler == null)
		{
			return;
		}

		Network.msgHandlers[msgId] = handler;
	}

	public static void UnregisterMsgReceiver(S2C_MSG_CMD msgId, Network.ProcessMsgHandle handler)
	{
		if (Network.msgHandlers == null || handler == null)
		{
			return;
		}

		// The slot is set to null without checking which handler is passed; DispatchMsg then
		// treats the command as unhandled.
		Network.msgHandlers[msgId] = null;
	}

	public static void RegisterGameMsgReceiver(string gameKey, int msgId, Network.ProcessMsgHandle handler)
	{
		if (Network.gameMsgHandlers == null || handler == null)
		{
			return;
		}

		// The inner table for a game is created when the first handler for it is registered.
		if (!Network.gameMsgHandlers.ContainsKey(gameKey))
		{
			Network.gameMsgHandlers[gameKey] = new Dictionary<int, ProcessMsgHandle>();
		}
		Network.gameMsgHandlers[gameKey][msgId] = handler;
	}

	public static void UnregisterGameMsgReceiver(string gameKey, int msgId, Network.ProcessMsgHandle handler)
	{
		if (Network.gameMsgHandlers == null || handler == null)
		{
			return;
		}

		// Game keys that were never registered are ignored.
		if (Network.gameMsgHandlers.ContainsKey(gameKey))
		{
			Network.gameMsgHandlers[gameKey][msgId] = null;
		}
	}

	public static void RegisterLogicSeqGetter(Func<int> getLogicSeq)
	{
		getCurLogicSeq += getLogicSeq;
	}

	public static void UnregisterLogicSeqGetter(Func<int> getLogicSeq)
	{
		getCurLogicSeq -= getLogicSeq;
	}

	public static enConnectStatus GetConnectState()
	{
		return Network.connectStatus;
	}

	private static void OnWebSocketError(string error)
	{
		// In the login state every socket error shows the connect-error tip, even with no error
		// listeners.
		if (CoreEntry.GetCurStateName() == "CStateLogin")
		{
			GameObject gameObject = UIManager.OpenPage(UIManager.S_BIRDS_PARTY_RULE, false);
			if (gameObject != null)
			{
				UITipsPage component = gameObject.GetComponent<UITipsPage>();
				if (component != null)
				{
					component.OpenTipsPage(LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_LOGINPAGE_CONNECT_ERROR), 1f);
				}
			}
		}

		if (Network.onError != null)
		{
			// The status changes to disconnected only when an error listener is registered.
			connectStatus = enConnectStatus.enConnectStatus_DisConnected;
			Network.onError(error);
		}
	}

	public static void RegisterConnectSucACK(Network.ConnectResultHandle handler)
	{
		// Listeners are combined, so each registered handler is called on every connect result.
		Network.onConnectResult = (Network.ConnectResultHandle)Delegate.Combine(Network.onConnectResult, handler);
	}

	public static void UnregisterConnectSucACK(Network.ConnectResultHandle handler)
	{
		Network.onConnectResult = (Network.ConnectResultHandle)Delegate.Remove(Network.onConnectResult, handler);
	}

	public static void RegisterConnectFailedACK(Network.ConnectErrorHandle handler)
	{
		Network.onError = (Network.ConnectErrorHandle)Delegate.Combine(Network.onError, handler);
	}

	public static void UnregisterConnectFailedACK(Network.ConnectErrorHandle handler)
	{
		Network.onError = (Network.ConnectErrorHandle)Delegate.Remove(Network.onError, handler);
	}
}
