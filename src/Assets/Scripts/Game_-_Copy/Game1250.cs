using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class Game1250 : GameIDManager
{
	//定义一些组件，通过在Inspector面板上关联预制体上的组件，来实现组件的获取
	[Header("赌一赔N")]
	[SerializeField]
	private UnityEngine.UI.Button Conbet;

	[Header("点击关闭对应弹窗的遮罩")]
	[SerializeField]
	private UnityEngine.UI.Button maskObj;

	[Header("投注项item")]
	[SerializeField]
	private GameObject[] objItem;


	[Header("赌注倍数")]
	[SerializeField]
	private Text txtMultiple;

	[Header("当前选择项")]
	[SerializeField]
	private Transform objAllMoney;

	private int minCoin;

	private int maxCoin;

	private int ItemId = 0;
	public override void gko()
	{
	}
	public override void gkl(int a)
	{
		if (this.ItemId != a)
		{
			this.objItem[this.ItemId].GetComponent<Game12Item>().gts();
			this.ItemId = a;
		}
		UnityEngine.Debug.Log("当前点击的item为" + a);
	}
	private void Update()
	{
	}
	private void RefreshTotals()
	{
		int num = 0;
		long num2 = 0L;
		long num3 = 0L;
		for (int i = 0; i < this.objItem.Length; i++)
		{
			if (this.objItem[i].GetComponent<Game12Item>().gue() > 0 && this.objItem[i].GetComponent<Game12Item>().gtw() > 0)
			{
				num += this.objItem[i].GetComponent<Game12Item>().gue();
				num2 += this.objItem[i].GetComponent<Game12Item>().gug();
				num3 += this.objItem[i].GetComponent<Game12Item>().guf();
			}
		}
		if (num > 0)
		{
			((Component)this.objAllMoney.Find("TextNum")).GetComponent<Text>().text = mp.bdr((long)num);
		}
		else
		{
			((Component)this.objAllMoney.Find("TextNum")).GetComponent<Text>().text = "-";
			((Component)this.objAllMoney.Find("TextDis")).GetComponent<Text>().text = "-";
			((Component)this.objAllMoney.Find("TextSubtotal")).GetComponent<Text>().text = "-";
			return;
		}
		((Component)this.objAllMoney.Find("TextDis")).GetComponent<Text>().text = mp.bds(num2);
		((Component)this.objAllMoney.Find("TextSubtotal")).GetComponent<Text>().text = mp.bds(num3);
	}

	public override void bdlt(int ops)
	{
	}
	private LotteryProto.oneRoom curRoomList = new LotteryProto.oneRoom();

	public override void bdmc(LotteryProto.oneRoom opx)
	{
		this.InitItems();
		this.curRoomList = opx;
		this.txtMultiple.text = "(x" + opx.multiple.ToString() + ")";
		this.minCoin = opx.minBet;
		this.maxCoin = opx.maxBet;
		for (int i = 0; i < this.objItem.Length; i++)
		{
			this.objItem[i].GetComponent<Game12Item>().gtv(opx.multiple);
			this.objItem[i].GetComponent<Game12Item>().gtt(this.curRoomList.odds);
		}
	}
	private void RemoveMaskListener()
	{
		((UnityEvent)this.maskObj.onClick).RemoveListener(new UnityAction(this.gkr));
	}

	private void ResetItems()
	{
		for (int i = 0; i < this.objItem.Length; i++)
		{
			this.objItem[i].GetComponent<Game12Item>().gtn(i);
			this.objItem[i].GetComponent<Game12Item>().writeOdds += new Game12Item.a(this.OnOddsWritten);
		}
		((Component)this.objAllMoney.Find("TextNum")).GetComponent<Text>().text = "-";
		((Component)this.objAllMoney.Find("TextDis")).GetComponent<Text>().text = "-";
		((Component)this.objAllMoney.Find("TextSubtotal")).GetComponent<Text>().text = "-";
	}

	public override void gkk(int a)
	{
		this.objItem[this.ItemId].GetComponent<Game12Item>().gtu(this.curRoomList.disc);
		this.objItem[this.ItemId].GetComponent<Game12Item>().gtr(a);
		this.UpdateTotals();
	}

	private void OnEnable()
	{
		((UnityEvent)this.maskObj.onClick).AddListener(new UnityAction(this.gkr));
	}

	public override void gkn(int a)
	{
	}
	public override void bdma()
	{
		UIGame40Root.hjm().hjp();
		this.objItem[ItemId].GetComponent<Game12Item>().gts();
	}

	public override void bdlu(int opt)
	{
		this.objItem[ItemId].GetComponent<Game12Item>().gtu(this.curRoomList.disc);
		this.objItem[this.ItemId].GetComponent<Game12Item>().gtr(opt);
		this.UpdateTotals();
	}
	private void OnOddsWritten()
	{
		bool flag = this.objItem[this.ItemId].GetComponent<Game12Item>().gtw() <= 0;
		if (flag)
		{
			this.objItem[this.ItemId].GetComponent<Game12Item>().guc();
			this.UpdateTotals();
		}
		else
		{
			for (int i = 0; i < this.curRoomList.odds.Length; i++)
			{
				bool flag2 = this.curRoomList.odds[i].betType == this.objItem[this.ItemId].GetComponent<Game12Item>().gtw();
				if (flag2)
				{
					this.objItem[this.ItemId].GetComponent<Game12Item>().gty();
					break;
				}
			}
			this.UpdateTotals();
		}
	}

	public override void gks()
	{
		for (int i = 0; i < this.objItem.Length; i++)
		{
			this.objItem[i].GetComponent<Game12Item>().gui();
		}
		((Component)this.objAllMoney.Find("TextNum")).GetComponent<Text>().text = "-";
		((Component)this.objAllMoney.Find("TextDis")).GetComponent<Text>().text = "-";
		((Component)this.objAllMoney.Find("TextSubtotal")).GetComponent<Text>().text = "-";
	}

	public override void gkr()
	{
		UIGame40Root.hjm().hjp();
		this.objItem[ItemId].GetComponent<Game12Item>().gts();
	}

	private void Start()
	{
	}

	public override void bdlv(int opu)
	{
		bool flag = this.ItemId != opu;
		if (flag)
		{
			this.objItem[this.ItemId].GetComponent<Game12Item>().gts();
			this.ItemId = opu;
		}
		UnityEngine.Debug.Log("当前点击的item为" + opu);
	}
	private void OnDisable()
	{
		((UnityEvent)this.maskObj.onClick).RemoveListener(new UnityAction(this.gkr));
	}
	private void UpdateTotals()
	{
		int num = 0;
		long num2 = 0L;
		long num3 = 0L;
		for (int i = 0; i < this.objItem.Length; i++)
		{
			if (this.objItem[i].GetComponent<Game12Item>().gue() > 0 && this.objItem[i].GetComponent<Game12Item>().gtw() > 0)
			{
				num += this.objItem[i].GetComponent<Game12Item>().gue();
				num2 += this.objItem[i].GetComponent<Game12Item>().gug();
				num3 += this.objItem[i].GetComponent<Game12Item>().guf();
			}
		}
		if (num > 0)
		{
			((Component)this.objAllMoney.Find("TextNum")).GetComponent<Text>().text = mp.bdr((long)num);
		}
		else
		{
			((Component)this.objAllMoney.Find("TextNum")).GetComponent<Text>().text = "-";
			((Component)this.objAllMoney.Find("TextDis")).GetComponent<Text>().text = "-";
			((Component)this.objAllMoney.Find("TextSubtotal")).GetComponent<Text>().text = "-";
			return;
		}
		((Component)this.objAllMoney.Find("TextDis")).GetComponent<Text>().text = mp.bds(num2);
		((Component)this.objAllMoney.Find("TextSubtotal")).GetComponent<Text>().text = mp.bds(num3);
	}
	private void AddMaskListener()
	{
		((UnityEvent)this.maskObj.onClick).AddListener(new UnityAction(this.gkr));
	}

	public override void bdlw(bool opv)
	{
	}

	public override void bdlx(int opw)
	{
	}
	private System.Collections.Generic.List<LotteryProto.oneBet> bets = new System.Collections.Generic.List<LotteryProto.oneBet>();

	private static void OnInvalidBetResult(MessageBoxResult a)
	{
		if (a == MessageBoxResult.OK)
		{
			UIManager.RemovePageByName(UIManager.S_MESSAGEBOX);
		}
	}
	private void StartSpin()
	{
	}
	public override void gkj(int a)
	{
	}
	public override void gkm(bool a)
	{
	}

	private void OnConfirmResult(MessageBoxResult a)
	{
		UIManager.RemovePageByName(UIManager.S_MESSAGEBOX);
		bool flag = a == MessageBoxResult.OK;
		if (flag)
		{
			UnityEngine.Debug.Log("向服务器发送 赌注信息");
			this.SendBets();
		}
	}

	private void SendBets()
	{
		LMMonoSingleton<SoundManager>.GetInstance().cbb(LMMonoSingleton<LocManager>.GetInstance().buu(bi.BANDERADuQ_UICLICK));
		LotteryProto.CS_SUBS_SEND_BET cs_SUBS_SEND_BET = new LotteryProto.CS_SUBS_SEND_BET();
		cs_SUBS_SEND_BET.betLists = this.bets.ToArray();
		string content = JsonUtility.ToJson(cs_SUBS_SEND_BET);
		UIManager.OpenPage(UIManager.S_WAITTIPSPAGE_DUOMINO, false);
		mn.bbb(S2C_MSG_CMD.CMD_GAME_MESSAGE, "40", 1, content);
	}
	public override void bdlz()
	{
		this.bets.Clear();
		for (int i = 0; i < this.objItem.Length; i++)
		{
			UnityEngine.Debug.Log(string.Concat(new object[]
			{
				"当前第",
				i + 1,
				"行：钱数为",
				this.objItem[i].GetComponent<Game12Item>().gue(),
				" 类型为：",
				this.objItem[i].GetComponent<Game12Item>().gtw()
			}));
			bool flag = this.objItem[i].GetComponent<Game12Item>().gue() <= 0 && this.objItem[i].GetComponent<Game12Item>().gtw() <= 0;
			if (!flag)
			{
				bool flag2 = this.objItem[i].GetComponent<Game12Item>().gtw() <= 0;
				if (flag2)
				{
					string text = "Line " + (i + 1) + " has the wrong type";
					UIGame40Root.hjm().hko(text);
					return;
				}
				UnityEngine.Debug.Log(string.Concat(new object[]
				{
					"当前为第 ：",
					i + 1,
					"行  钱数为",
					this.objItem[i].GetComponent<Game12Item>().gue()
				}));
				bool flag3 = this.objItem[i].GetComponent<Game12Item>().gue() >= this.minCoin && this.objItem[i].GetComponent<Game12Item>().gue() <= this.maxCoin;
				if (flag3)
				{
					this.bets.Add(this.objItem[i].GetComponent<Game12Item>().guh());
				}
				else
				{
					int num = i + 1;
					string text = string.Concat(new object[]
					{
						"The bet Number must be >= ",
						this.minCoin,
						" and <= ",
						this.maxCoin,
						" in row",
						num
					});
					UIGame40Root.hjm().hko(text);
					return;
				}
			}
		}
		GameObject gameObject = UIManager.OpenPage(UIManager.S_MESSAGEBOX, false);
		bool flag4 = this.bets.Count != 0;
		if (flag4)
		{
			UnityEngine.Debug.Log("没有不合法的 押注");
			bool flag5 = gameObject != null;
			if (flag5)
			{
				UIMessageBoxPage component = gameObject.GetComponent<UIMessageBoxPage>();
				bool flag6 = component != null;
				if (flag6)
				{
					component.Init(MessageBoxType.enMessageBoxType_OK_CACNEL, "Confirm", UIGame40Root.hjm().sendText, new MessageBoxCallback(this.OnConfirmResult));
				}
			}
		}
		else
		{
			string text = ",";
			bool flag7 = gameObject != null;
			if (flag7)
			{
				UIMessageBoxPage component2 = gameObject.GetComponent<UIMessageBoxPage>();
				bool flag8 = component2 != null;
				if (flag8)
				{
					component2.Init(MessageBoxType.enMessageBoxType_OK, "Title", "Please check again the detail ", new MessageBoxCallback(Game1250.OnInvalidBetResult));
				}
			}
			UnityEngine.Debug.Log("不合法的押注为：" + text);
		}
	}
	private void OnConfirmClosed(MessageBoxResult opy)
	{
		UIManager.RemovePageByName(UIManager.S_MESSAGEBOX);
		bool flag = opy == MessageBoxResult.OK;
		if (flag)
		{
			UnityEngine.Debug.Log("向服务器发送 赌注信息");
			this.SendBets();
		}
	}

	public override void bdly()
	{
	}

	private void Prepare()
	{
	}
	public override void bdls(int opr)
	{
		curRoomType = opr;
	}

	public override void bdmb()
	{
		for (int i = 0; i < this.objItem.Length; i++)
		{
			this.objItem[i].GetComponent<Game12Item>().gui();
		}
		((Component)this.objAllMoney.Find("TextNum")).GetComponent<Text>().text = "-";
		((Component)this.objAllMoney.Find("TextDis")).GetComponent<Text>().text = "-";
		((Component)this.objAllMoney.Find("TextSubtotal")).GetComponent<Text>().text = "-";
	}

	private void InitItems()
	{
		for (int i = 0; i < this.objItem.Length; i++)
		{
			this.objItem[i].GetComponent<Game12Item>().gtn(i);
			this.objItem[i].GetComponent<Game12Item>().writeOdds += new Game12Item.a(this.OnOddsWritten);
		}
		((Component)this.objAllMoney.Find("TextNum")).GetComponent<Text>().text = "-";
		((Component)this.objAllMoney.Find("TextDis")).GetComponent<Text>().text = "-";
		((Component)this.objAllMoney.Find("TextSubtotal")).GetComponent<Text>().text = "-";
	}

	public override void gkq()
	{
		bool flag = this.bets.Count > 0;
		if (flag)
		{
			this.bets.Clear();
		}
		for (int i = 0; i < this.objItem.Length; i++)
		{
			UnityEngine.Debug.Log(string.Concat(new object[]
			{
				"当前第",
				i + 1,
				"行：钱数为",
				this.objItem[i].GetComponent<Game12Item>().gue(),
				" 类型为：",
				this.objItem[i].GetComponent<Game12Item>().gtw()
			}));
			bool flag2 = this.objItem[i].GetComponent<Game12Item>().gue() <= 0 && this.objItem[i].GetComponent<Game12Item>().gtw() <= 0;
			if (!flag2)
			{
				bool flag3 = this.objItem[i].GetComponent<Game12Item>().gtw() <= 0;
				if (flag3)
				{
					string text = "Line " + (i + 1) + " has the wrong type";
					UIGame40Root.hjm().hko(text);
					return;
				}
				UnityEngine.Debug.Log(string.Concat(new object[]
				{
					"当前为第 ：",
					i + 1,
					"行  钱数为",
					this.objItem[i].GetComponent<Game12Item>().gue()
				}));
				bool flag4 = this.objItem[i].GetComponent<Game12Item>().gue() >= this.minCoin && this.objItem[i].GetComponent<Game12Item>().gue() <= this.maxCoin;
				if (flag4)
				{
					this.bets.Add(this.objItem[i].GetComponent<Game12Item>().guh());
				}
				else
				{
					int num = i + 1;
					string text = string.Concat(new object[]
					{
						"The bet Number must be >= ",
						this.minCoin,
						" and <= ",
						this.maxCoin,
						" in row",
						num
					});
					UIGame40Root.hjm().hko(text);
					return;
				}
			}
		}
		GameObject gameObject = UIManager.OpenPage(UIManager.S_MESSAGEBOX, false);
		bool flag5 = this.bets.Count != 0;
		if (flag5)
		{
			UnityEngine.Debug.Log("没有不合法的 押注");
			bool flag6 = gameObject != null;
			if (flag6)
			{
				UIMessageBoxPage component = gameObject.GetComponent<UIMessageBoxPage>();
				bool flag7 = component != null;
				if (flag7)
				{
					component.Init(MessageBoxType.enMessageBoxType_OK_CACNEL, "Confirm", UIGame40Root.hjm().sendText, new MessageBoxCallback(this.OnConfirmResult));
				}
			}
		}
		else
		{
			string text = ",";
			bool flag8 = gameObject != null;
			if (flag8)
			{
				UIMessageBoxPage component2 = gameObject.GetComponent<UIMessageBoxPage>();
				bool flag9 = component2 != null;
				if (flag9)
				{
					component2.Init(MessageBoxType.enMessageBoxType_OK, "Title", "Please check again the detail ", new MessageBoxCallback(Game1250.OnInvalidBetResult));
				}
			}
			UnityEngine.Debug.Log("不合法的押注为：" + text);
		}
	}
	private void CheckOdds()
	{
		bool flag = this.objItem[this.ItemId].GetComponent<Game12Item>().gtw() <= 0;
		if (flag)
		{
			this.objItem[this.ItemId].GetComponent<Game12Item>().guc();
			this.UpdateTotals();
		}
		else
		{
			for (int i = 0; i < this.curRoomList.odds.Length; i++)
			{
				bool flag2 = this.curRoomList.odds[i].betType == this.objItem[this.ItemId].GetComponent<Game12Item>().gtw();
				if (flag2)
				{
					this.objItem[this.ItemId].GetComponent<Game12Item>().gty();
					break;
				}
			}
			this.UpdateTotals();
		}
	}
	private static void OnInvalidBetClosed(MessageBoxResult opz)
	{
		if (opz == MessageBoxResult.OK)
		{
			UIManager.RemovePageByName(UIManager.S_MESSAGEBOX);
		}
	}

	public override void gkt(LotteryProto.oneRoom a)
	{
		this.InitItems();
		this.curRoomList = a;
		this.txtMultiple.text = "(x" + a.multiple.ToString() + ")";
		this.minCoin = a.minBet;
		this.maxCoin = a.maxBet;
		for (int i = 0; i < this.objItem.Length; i++)
		{
			this.objItem[i].GetComponent<Game12Item>().gtv(a.multiple);
			this.objItem[i].GetComponent<Game12Item>().gtt(this.curRoomList.odds);
		}
	}
	public override void gku(int a)
	{
		curRoomType = a;
	}
	private void SubmitBets()
	{
		LMMonoSingleton<SoundManager>.GetInstance().cbb(LMMonoSingleton<LocManager>.GetInstance().buu(bi.BANDERADuQ_UICLICK));
		LotteryProto.CS_SUBS_SEND_BET cs_SUBS_SEND_BET = new LotteryProto.CS_SUBS_SEND_BET();
		cs_SUBS_SEND_BET.betLists = this.bets.ToArray();
		string content = JsonUtility.ToJson(cs_SUBS_SEND_BET);
		UIManager.OpenPage(UIManager.S_WAITTIPSPAGE_DUOMINO, false);
		mn.bbb(S2C_MSG_CMD.CMD_GAME_MESSAGE, "40", 1, content);
	}
}
