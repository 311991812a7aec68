using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using DG.Tweening;
using ClientProto;

public class mx
{
	public il nc;

	public string bfc;

	public R Parse<R>()
	{
		return JsonUtility.FromJson<R>(this.bfc);
	}
}

public static partial class mz
{
	public delegate void a(bool success);

	public delegate void b(string error);

	public delegate void c(mx msg);

	private static bool isInitialized = false;

	private static Queue<string> msgQueue = new Queue<string>();

	private static my connectStatus = my.enConnectStatus_DisConnected;

	private static mz.a onConnectResult;

	private static mz.b onError;

	private static Dictionary<il, mz.c> msgHandlers = new Dictionary<il, mz.c>();

	private static Dictionary<string, Dictionary<int, mz.c>> gameMsgHandlers = new Dictionary<string, Dictionary<int, c>>();

	public const float bfk = 3f;

	public static bool bfo = false;

	public const float bfl = 2.5f;

	public const float bfm = 5f;

	public static string bfp = string.Empty;

	public static int bfq = 0;

	private static float lastGetHeartBeatTime = -1f;

	private static float lastSendHeartBeatTime = -1f;

	private static int reconnectCount = 0;

	private static float nextReconnectTime = -1f;

	private static bool isPaused = false;

	private static bool isWaitingReconnectLogin = false;

	private static float reconnectLoginTimeout = 0f;

	private static Func<int> getCurLogicSeq;

	private static nb.a connectHandler;

	private static nb.d errorHandler;

	private static nb.b binaryMsgHandler;

	private static nb.c stringMsgHandler;

	public static void Init()
	{
		if (!mz.isInitialized)
		{
			mz.isInitialized = true;
			if (mz.connectHandler == null)
			{
				mz.connectHandler = new nb.a(mz.bzg);
			}
			nb.bzk(mz.connectHandler);
			if (mz.errorHandler == null)
			{
				mz.errorHandler = new nb.d(mz.bze);
			}
			nb.bzq(mz.errorHandler);
			if (mz.binaryMsgHandler == null)
			{
				mz.binaryMsgHandler = new nb.b(mz.bzb);
			}
			nb.bzm(mz.binaryMsgHandler);
			if (mz.stringMsgHandler == null)
			{
				mz.stringMsgHandler = new nb.c(mz.bzc);
			}
			nb.bzo(mz.stringMsgHandler);
		}
	}

	private static void bzc(string msg)
	{
		if (mz.isPaused)
		{
			return;
		}

		mz.lastGetHeartBeatTime = Time.realtimeSinceStartup;
		if (msg != null && msg.Length > 0)
		{
			mz.bzd(msg);
		}
		else
		{
			Debug.LogError("OnWebSocketRcvStringMsg rev null msg !!!!");
		}
	}

	public static void bzf()
	{
		mz.lastGetHeartBeatTime = Time.realtimeSinceStartup;
	}

	private static void bzg(string error)
	{
		if (mz.onConnectResult != null)
		{
			bool flag = error == null || error.Length == 0;
			if (flag == true)
			{
				Debug.LogError("bSuccess:" + mz.lastGetHeartBeatTime);
				mz.lastGetHeartBeatTime = Time.realtimeSinceStartup;
				mz.nextReconnectTime = -1f;
				mz.reconnectCount = 0;
				mz.connectStatus = my.enConnectStatus_Connected;
				if (mm.yw() == "CStateGame" || mm.yw() == "CStateHome")
				{
					if (mz.bfo == true)
					{
						mz.SendReconnectLogin();
					}

					if (mm.yw() == "CStateHome")
					{
						mn.bas(mn.sm);
					}
				}

				mz.bfo = false;
			}
			else
			{
				mz.connectStatus = my.enConnectStatus_DisConnected;
			}

			mz.onConnectResult(flag);
		}
		else if (mm.yw() == "CStateLogin")
		{
			GameObject gameObject = mn.bax(mn.zx(), false);
			if (gameObject != null)
			{
				UITipsPage component = gameObject.GetComponent<UITipsPage>();
				if (component != null)
				{
					component.ceo(LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_LOGINPAGE_CONNECT_ERROR), 1f);
				}
			}
		}
	}

	private static void bzb(byte[] data)
	{
	}

	public static void bzh()
	{
		CS_HEARTBEAT cS_HEARTBEAT = new CS_HEARTBEAT();

		cS_HEARTBEAT.cmd = 50;

		int num = -1;
		if (mm.yw() == "CStateLogin")
		{
			num = -1000;
		}
		else if (UIGame4Root.lpp() != null)
		{
			num = UIGame4Root.lpp().lqg();
		}
		else if (UIGame5Root.gdn() != null)
		{
			num = UIGame5Root.gdn().gek();
		}
		else if (UIGame6Root.css() != null)
		{
			num = UIGame6Root.css().ctr();
		}

		else if (Game7.UIGame7Root.Instance != null)
		{
			num = Game7.UIGame7Root.Instance.LogicSeq;
		}

		else if (UIGame8Root.dhj() != null)
		{
			num = UIGame8Root.dhj().djf();
		}

		else if (UIGame9Root.doq() != null)
		{
			num = UIGame9Root.doq().dqk();
		}

		else if (UIGame10Root.czc() != null)
		{
			num = UIGame10Root.czc().dax();
		}

		else if (UIGame11Root.dxb() != null)
		{
			num = UIGame11Root.dxb().dyw();
		}

		else if (Game12.UIGame12Root.eug() != null)
		{
			num = Game12.UIGame12Root.eug().evo();
		}

		else if (Game13.UIGame13Root.ffy() != null)
		{
			num = Game13.UIGame13Root.ffy().fhh();
		}


		else if (UIGame14Root.ehq() != null)
		{
			num = UIGame14Root.ehq().ejp();
		}

		else if (Evrolia.UIGame17Root.idm() != null)
		{
			num = Evrolia.UIGame17Root.idm().icy();
		}

		else if (Game18.UIGame18Root.jvi() != null)
		{
			num = Game18.UIGame18Root.jvi().juw();
		}

		else if (Game19.UIGame19Root.kiy() != null)
		{
			num = Game19.UIGame19Root.kiy().kin();
		}

		else if (Game20.UIGame20Root.kuw() != null)
		{
			num = Game20.UIGame20Root.kuw().kul();
		}

		else if (Game21.UIGame21Root.jon() != null)
		{
			num = Game21.UIGame21Root.jon().jop();
		}

		else if (UIGame25Root.hrs() != null)
		{
			num = UIGame25Root.hrs().hsi();
		}

		else if (UIGame30Root.ciw() != null)
		{
			num = UIGame30Root.ciw().cla();
		}


		else if (UIGame40Root.hjm() != null)
		{
			num = UIGame40Root.hjm().hkg();
		}


		else if (RootForPointGame.oll() != null)
		{
			num = RootForPointGame.oll().omi();
		}
		else if (mz.getCurLogicSeq != null)
		{
			num = getCurLogicSeq();
		}
		else
		{
			num = -1;
		}
		cS_HEARTBEAT.logicSeq = num;


		cS_HEARTBEAT.isInRoom = ((mm.yw() == "CStateGame") ? 1 : 0);
		Debug.LogError("heartBeatLogicSeq:" + cS_HEARTBEAT.logicSeq + UIGame4Root.lpp());
		string msg = JsonUtility.ToJson(cS_HEARTBEAT);
		mz.byu(msg, false);
	}

	public static void SendReconnectLogin()
	{
		Debug.LogError("SendReconnectLogin" + Time.realtimeSinceStartup);
		CS_CMD_RECONNECT_LOGIN cS_CMD_RECONNECT_LOGIN = new CS_CMD_RECONNECT_LOGIN();
		cS_CMD_RECONNECT_LOGIN.cmd = 52;
		cS_CMD_RECONNECT_LOGIN.body = new CS_CMD_RECONNECT_LOGIN_body();
		cS_CMD_RECONNECT_LOGIN.body.gameid = "4";

		cS_CMD_RECONNECT_LOGIN.body.playerId = LMMonoSingleton<LoginManager>.GetInstance().GetAccountBaseInfo().id;
		cS_CMD_RECONNECT_LOGIN.body.token = LMMonoSingleton<LoginManager>.GetInstance().GetAccountBaseInfo().token;
		string msg = JsonUtility.ToJson(cS_CMD_RECONNECT_LOGIN);
		mz.isWaitingReconnectLogin = true;
		mz.lastSendHeartBeatTime = Time.realtimeSinceStartup;
		mz.reconnectLoginTimeout = Time.realtimeSinceStartup + 3f;
		mz.byu(msg, false);
	}

	public static void bzi()
	{
		CS_CMD_REVERT_GAME cS_CMD_REVERT_GAME = new CS_CMD_REVERT_GAME();
		cS_CMD_REVERT_GAME.cmd = 51;
		string msg = JsonUtility.ToJson(cS_CMD_REVERT_GAME);
		mz.byu(msg, false);
	}

	public static string byj(Encoding encoding, string base64)
	{
		string result = string.Empty;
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

	public static void byn()
	{
		connectStatus = my.enConnectStatus_DisConnected;
		nb.bzt();
	}

    public static void byk()
    {
        Boot.sb().sh();
    }

	public static void byl(string ip, int port)
	{
		if (mz.bfp == null || mz.bfp == string.Empty)
		{
			if (ip == null || ip == string.Empty)
			{
				mz.byk();
				return;
			}

			mz.bfp = ip;
			mz.bfq = port;
		}
		else
		{

		}


		mz.connectStatus = my.enConnectStatus_DisConnected;
		mz.bfo = false;
		string text = "ws://" + mz.bfp + ":" + mz.bfq.ToString();
		Debug.LogError("strUrl:" + text);
		nb.bzs(text, false);
		mz.connectStatus = my.enConnectStatus_Connecting;
	}

	public static void bym()
	{
		if (mz.bfp == null || string.Empty.Equals(mz.bfp))
		{
			return;
		}

		mz.byn();
		string text = "ws://" + mz.bfp + ":" + mz.bfq.ToString();
		nb.bzs(text, false);
		mz.connectStatus = my.enConnectStatus_Connecting;
	}

	public static void byo(bool immediately)
	{
		Debug.LogError("StartReconnect:" + immediately);
		mz.isPaused = false;
		mz.byn();
		mz.bfo = true;
		if (immediately)
		{
			mz.reconnectCount = 1;
			mz.nextReconnectTime = Time.realtimeSinceStartup + 3f;
			mz.bym();
		}
		else
		{
			mz.reconnectCount = 0;
			mz.nextReconnectTime = Time.realtimeSinceStartup + 3f;
		}
	}

	public static void byp()
	{
		mz.isPaused = !mz.isPaused;
	}

	public static void byq()
	{
		mz.isWaitingReconnectLogin = false;
	}

	public static void byr(float time)
	{
		mz.lastSendHeartBeatTime = time;
	}

	public static void bys()
	{
		nb.bzx();
		if (mz.isWaitingReconnectLogin)
		{
			mz.lastSendHeartBeatTime = Time.realtimeSinceStartup;
			if (mm.yw() != "CStateLogin")
			{
				if (Time.realtimeSinceStartup > mz.reconnectLoginTimeout)
				{
					Debug.LogError("goToLogin:" + mz.reconnectLoginTimeout + ":" + Time.realtimeSinceStartup);
					mz.isWaitingReconnectLogin = false;
					mn.bas(mn.sm);
					mm.yn("CStateLogin", false);
				}
				return;
			}
			else
			{
				mz.isWaitingReconnectLogin = false;
			}
		}

		if (mz.bfo)
		{
			if (byt() != my.enConnectStatus_Connected && Time.realtimeSinceStartup > mz.nextReconnectTime)
			{
				mz.nextReconnectTime = Time.realtimeSinceStartup + 3f;
				if (mz.reconnectCount > 2)
				{
					if (mm.yw() != "CStateLogin")
					{
						mn.bas(mn.sm);
						LMMonoSingleton<LoginManager>.GetInstance().mBackLoginReason = LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_RECONNECT_FAIL_TO_LOGIN_PAGE);
						mm.yn("CStateLogin", false);
					}
				}
				else
				{
					mz.reconnectCount++;
					mz.bym();
				}
			}
		}
		else
		{
			if (mz.lastGetHeartBeatTime > 0f && (Time.realtimeSinceStartup > mz.lastGetHeartBeatTime + 5f) && mm.yw() != "CStateLogin")
			{
				if (mn.bau() != mn.sm)
				{
					mn.bax(mn.sm, false);
				}
				Debug.Log("lastGetHeartBeatTime" + mz.lastGetHeartBeatTime + ":" + Time.realtimeSinceStartup);
				mz.byo(true);
			}
			else if (mz.byt() == my.enConnectStatus_Connected && Time.realtimeSinceStartup > mz.lastSendHeartBeatTime + 2.5f)
			{
				mz.lastSendHeartBeatTime = Time.realtimeSinceStartup;
				mz.bzh();
			}
		}
	}

	public static void byu(string msg, bool isBinary = false)
	{
		Debug.Log("Send : " + ((msg != null && msg.Contains("\"token\"")) ? "[message with credentials]" : msg));
		try
		{
			if (!isBinary)
			{
				nb.bzw(msg);
			}
			else
			{
				byte[] bytes = Encoding.Default.GetBytes(msg);
				nb.bzv(bytes);
			}
		}
		catch (Exception ex)
		{
			Debug.LogError("Send Fail|" + ex);
		}
	}

	public static void byv(il msgId, mz.c handler)
	{
		if (mz.msgHandlers == null || handler == null)
		{
			return;
		}

		mz.msgHandlers[msgId] = handler;
	}

	public static void byw(il msgId, mz.c handler)
	{
		if (mz.msgHandlers == null || handler == null)
		{
			return;
		}

		mz.msgHandlers[msgId] = null;
	}

	public static void byx(string gameKey, int msgId, mz.c handler)
	{
		if (mz.gameMsgHandlers == null || handler == null)
		{
			return;
		}

		if (!mz.gameMsgHandlers.ContainsKey(gameKey))
		{
			mz.gameMsgHandlers[gameKey] = new Dictionary<int, c>();
		}
		mz.gameMsgHandlers[gameKey][msgId] = handler;
	}

	public static void byy(string gameKey, int msgId, mz.c handler)
	{
		if (mz.gameMsgHandlers == null || handler == null)
		{
			return;
		}

		if (mz.gameMsgHandlers.ContainsKey(gameKey))
		{
			mz.gameMsgHandlers[gameKey][msgId] = null;
		}
	}

	public static void byz(Func<int> getLogicSeq)
	{
		getCurLogicSeq += getLogicSeq;
	}

	public static void bza(Func<int> getLogicSeq)
	{
		getCurLogicSeq -= getLogicSeq;
	}

	public static my byt()
	{
		return mz.connectStatus;
	}

	private static void bze(string error)
	{
		if (mm.yw() == "CStateLogin")
		{
			GameObject gameObject = mn.bax(mn.zx(), false);
			if (gameObject != null)
			{
				UITipsPage component = gameObject.GetComponent<UITipsPage>();
				if (component != null)
				{
					component.ceo(LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_LOGINPAGE_CONNECT_ERROR), 1f);
				}
			}
		}

		if (mz.onError != null)
		{
			connectStatus = my.enConnectStatus_DisConnected;
			mz.onError(error);
		}
	}

	public static void byf(mz.a handler)
	{
		mz.onConnectResult = (mz.a)Delegate.Combine(mz.onConnectResult, handler);
	}

	public static void byg(mz.a handler)
	{
		mz.onConnectResult = (mz.a)Delegate.Remove(mz.onConnectResult, handler);
	}

	public static void byh(mz.b handler)
	{
		mz.onError = (mz.b)Delegate.Combine(mz.onError, handler);
	}

	public static void byi(mz.b handler)
	{
		mz.onError = (mz.b)Delegate.Remove(mz.onError, handler);
	}
}
