/*
 * Drives a betting panel whose rows are Game12Item components. A room description sets the
 * multiple, the bet limits and the odds on every row; chip clicks add to the currently selected
 * row; a summary area shows the summed stake, discount and subtotal. One row index decides which
 * row most handlers act on, so a row must be selected before chips, discounts or odds checks apply
 * to it. Submitting walks all rows, stops at the first row with no type or with a stake outside
 * the room limits, and otherwise collects each row's bet into a list. A confirmation message box
 * then decides whether that list is serialized to JSON and sent to the server.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// The public overrides are hooks called through GameIDManager; several public methods with short
/// names have the same bodies as those overrides.
/// </summary>
public class Game1250 : GameIDManager
{
	//定义一些组件，通过在Inspector面板上关联预制体上的组件，来实现组件的获取
	[Header("赌一赔N")]
	[SerializeField]
	private UnityEngine.UI.Button Conbet;

	/// <summary>
	/// Its click runs OnResetBetBtn only while this component is enabled, because the listener is
	/// added in OnEnable and removed in OnDisable.
	/// </summary>
	[Header("点击关闭对应弹窗的遮罩")]
	[SerializeField]
	private UnityEngine.UI.Button maskObj;

	/// <summary>
	/// A row's position in this array is the id given to it by SetItemId and the value stored in
	/// ItemId. Every element must carry a Game12Item, or the GetComponent calls return null.
	/// </summary>
	[Header("投注项item")]
	[SerializeField]
	private GameObject[] objItem;


	/// <summary>
	/// Shows the room multiple as text, for example (x3) for a multiple of 3.
	/// </summary>
	[Header("赌注倍数")]
	[SerializeField]
	private Text txtMultiple;

	/// <summary>
	/// Must have children named TextNum, TextDis and TextSubtotal, since each refresh finds them by
	/// name with Transform.Find, which returns null for a missing child.
	/// </summary>
	[Header("当前选择项")]
	[SerializeField]
	private Transform objAllMoney;

	/// <summary>
	/// Inclusive per-row stake limits copied from the room in OnStartBet. Both stay 0 until then,
	/// so every positive stake fails the range check.
	/// </summary>
	private int minCoin;

	private int maxCoin;

	/// <summary>
	/// Index of the selected row. It starts at 0, so objItem needs at least one element before any
	/// handler that reads it runs.
	/// </summary>
	private int ItemId = 0;
	public override void ClickHorKeySure()
	{
	}
	/// <summary>
	/// Switching rows first calls TouchItemButton on the row being left, then stores the new index;
	/// clicking the row already selected only logs. For example, with row 0 selected, clicking row
	/// 2 touches row 0 and sets ItemId to 2.
	/// </summary>
	public override void OnClickCoinItem(int id)
	{
		if (this.ItemId != id)
		{
			this.objItem[this.ItemId].GetComponent<Game12Item>().TouchItemButton();
			this.ItemId = id;
		}
		UnityEngine.Debug.Log("当前点击的item为" + id);
	}
	private void Update()
	{
	}
	/// <summary>
	/// Sums only rows that have both a positive stake and a positive type, so a row with a stake
	/// but no type is not counted. If no row qualifies, all three fields show a dash and the method
	/// returns before discount and subtotal are written. Rows staking 100 and 50 show 150 in
	/// TextNum.
	/// </summary>
	private void RefreshTotals()
	{
		int num = 0;
		// The stake is summed as int and widened to long only for formatting; discount and
		// subtotal are summed as long.
		long num2 = 0L;
		long num3 = 0L;
		for (int i = 0; i < this.objItem.Length; i++)
		{
			if (this.objItem[i].GetComponent<Game12Item>().GetTotalBet() > 0 && this.objItem[i].GetComponent<Game12Item>().GetTypeNumber() > 0)
			{
				num += this.objItem[i].GetComponent<Game12Item>().GetTotalBet();
				num2 += this.objItem[i].GetComponent<Game12Item>().GetDiscount();
				num3 += this.objItem[i].GetComponent<Game12Item>().GetSubTotal();
			}
		}
		if (num > 0)
		{
			((Component)this.objAllMoney.Find("TextNum")).GetComponent<Text>().text = StringUtils.FormatBalanceStr((long)num);
		}
		else
		{
			((Component)this.objAllMoney.Find("TextNum")).GetComponent<Text>().text = "-";
			((Component)this.objAllMoney.Find("TextDis")).GetComponent<Text>().text = "-";
			((Component)this.objAllMoney.Find("TextSubtotal")).GetComponent<Text>().text = "-";
			return;
		}
		((Component)this.objAllMoney.Find("TextDis")).GetComponent<Text>().text = StringUtils.FormatBalanceStr(num2);
		((Component)this.objAllMoney.Find("TextSubtotal")).GetComponent<Text>().text = StringUtils.FormatBalanceStr(num3);
	}

	public void bdlt(int num)
	{
	}
	/// <summary>
	/// Room last passed to OnStartBet; its disc and odds are read when chips are added and when a
	/// row reports odds. Before the first room arrives it is a default-constructed instance.
	/// </summary>
	private LotteryProto.oneRoom curRoomList = new LotteryProto.oneRoom();

	/// <summary>
	/// Same steps as OnStartBet.
	/// </summary>
	public void bdmc(LotteryProto.oneRoom room)
	{
		this.InitItems();
		this.curRoomList = room;
		this.txtMultiple.text = "(x" + room.multiple.ToString() + ")";
		this.minCoin = room.minBet;
		this.maxCoin = room.maxBet;
		for (int i = 0; i < this.objItem.Length; i++)
		{
			this.objItem[i].GetComponent<Game12Item>().SetMultiple(room.multiple);
			this.objItem[i].GetComponent<Game12Item>().GetWriteOdds(this.curRoomList.odds);
		}
	}
	/// <summary>
	/// Passing a new UnityAction still removes the earlier one, because delegates compare equal
	/// when they wrap the same method on the same target.
	/// </summary>
	private void RemoveMaskListener()
	{
		((UnityEvent)this.maskObj.onClick).RemoveListener(new UnityAction(this.OnResetBetBtn));
	}

	/// <summary>
	/// Assigns each row its index, subscribes OnOddsWritten to the row's writeOdds event, then
	/// blanks the summary fields.
	/// </summary>
	private void ResetItems()
	{
		for (int i = 0; i < this.objItem.Length; i++)
		{
			this.objItem[i].GetComponent<Game12Item>().SetItemId(i);
			this.objItem[i].GetComponent<Game12Item>().writeOdds += new Game12Item.WriteOddsHandler(this.OnOddsWritten);
		}
		((Component)this.objAllMoney.Find("TextNum")).GetComponent<Text>().text = "-";
		((Component)this.objAllMoney.Find("TextDis")).GetComponent<Text>().text = "-";
		((Component)this.objAllMoney.Find("TextSubtotal")).GetComponent<Text>().text = "-";
	}

	/// <summary>
	/// Acts only on the selected row: the room's discount is passed to it and the chip identified
	/// by key is added. The summary is then recomputed across all rows.
	/// </summary>
	public override void OnClickBetItem(int key)
	{
		this.objItem[this.ItemId].GetComponent<Game12Item>().GetDisNum(this.curRoomList.disc);
		this.objItem[this.ItemId].GetComponent<Game12Item>().GetChip(key);
		this.UpdateTotals();
	}

	/// <summary>
	/// Paired with OnDisable, so the mask listener is present only while the object is enabled.
	/// </summary>
	private void OnEnable()
	{
		((UnityEvent)this.maskObj.onClick).AddListener(new UnityAction(this.OnResetBetBtn));
	}

	public override void ClickRandomNote(int num)
	{
	}
	/// <summary>
	/// Same as OnResetBetBtn.
	/// </summary>
	public void bdma()
	{
		UIGame40Root.GetInstance().OnClickKeYDown();
		this.objItem[ItemId].GetComponent<Game12Item>().TouchItemButton();
	}

	/// <summary>
	/// Same as OnClickBetItem.
	/// </summary>
	public void bdlu(int key)
	{
		this.objItem[ItemId].GetComponent<Game12Item>().GetDisNum(this.curRoomList.disc);
		this.objItem[this.ItemId].GetComponent<Game12Item>().GetChip(key);
		this.UpdateTotals();
	}
	/// <summary>
	/// Subscribed to each row's writeOdds event, and acts on the row at ItemId. A row with no type
	/// gets blank info. Otherwise its discount is refreshed only if some room odds entry has the
	/// same betType, and the search stops at the first match. The summary is recomputed in both
	/// branches.
	/// </summary>
	private void OnOddsWritten()
	{
		bool flag = this.objItem[this.ItemId].GetComponent<Game12Item>().GetTypeNumber() <= 0;
		if (flag)
		{
			this.objItem[this.ItemId].GetComponent<Game12Item>().WriteBlankInfo();
			this.UpdateTotals();
		}
		else
		{
			for (int i = 0; i < this.curRoomList.odds.Length; i++)
			{
				bool flag2 = this.curRoomList.odds[i].betType == this.objItem[this.ItemId].GetComponent<Game12Item>().GetTypeNumber();
				if (flag2)
				{
					this.objItem[this.ItemId].GetComponent<Game12Item>().RefreshDiscount();
					break;
				}
			}
			this.UpdateTotals();
		}
	}

	/// <summary>
	/// Resets every row's state, not just the selected one, and blanks the summary without
	/// recomputing it; ItemId keeps its value.
	/// </summary>
	public override void OnClearBetNums()
	{
		for (int i = 0; i < this.objItem.Length; i++)
		{
			this.objItem[i].GetComponent<Game12Item>().ClearAllState();
		}
		((Component)this.objAllMoney.Find("TextNum")).GetComponent<Text>().text = "-";
		((Component)this.objAllMoney.Find("TextDis")).GetComponent<Text>().text = "-";
		((Component)this.objAllMoney.Find("TextSubtotal")).GetComponent<Text>().text = "-";
	}

	/// <summary>
	/// Runs on mask clicks: calls OnClickKeYDown on the root UI, then touches the selected row's
	/// button.
	/// </summary>
	public override void OnResetBetBtn()
	{
		UIGame40Root.GetInstance().OnClickKeYDown();
		this.objItem[ItemId].GetComponent<Game12Item>().TouchItemButton();
	}

	private void Start()
	{
	}

	/// <summary>
	/// Same as OnClickCoinItem.
	/// </summary>
	public void bdlv(int id)
	{
		bool flag = this.ItemId != id;
		if (flag)
		{
			this.objItem[this.ItemId].GetComponent<Game12Item>().TouchItemButton();
			this.ItemId = id;
		}
		UnityEngine.Debug.Log("当前点击的item为" + id);
	}
	private void OnDisable()
	{
		((UnityEvent)this.maskObj.onClick).RemoveListener(new UnityAction(this.OnResetBetBtn));
	}
	/// <summary>
	/// Called after every chip, odds or blank change, with the same rule as RefreshTotals. For
	/// example, a row with stake 80 and type 0 is left out, so if it is the only row with a stake,
	/// all three fields show a dash.
	/// </summary>
	private void UpdateTotals()
	{
		int num = 0;
		long num2 = 0L;
		long num3 = 0L;
		for (int i = 0; i < this.objItem.Length; i++)
		{
			if (this.objItem[i].GetComponent<Game12Item>().GetTotalBet() > 0 && this.objItem[i].GetComponent<Game12Item>().GetTypeNumber() > 0)
			{
				num += this.objItem[i].GetComponent<Game12Item>().GetTotalBet();
				num2 += this.objItem[i].GetComponent<Game12Item>().GetDiscount();
				num3 += this.objItem[i].GetComponent<Game12Item>().GetSubTotal();
			}
		}
		if (num > 0)
		{
			((Component)this.objAllMoney.Find("TextNum")).GetComponent<Text>().text = StringUtils.FormatBalanceStr((long)num);
		}
		else
		{
			((Component)this.objAllMoney.Find("TextNum")).GetComponent<Text>().text = "-";
			((Component)this.objAllMoney.Find("TextDis")).GetComponent<Text>().text = "-";
			((Component)this.objAllMoney.Find("TextSubtotal")).GetComponent<Text>().text = "-";
			return;
		}
		((Component)this.objAllMoney.Find("TextDis")).GetComponent<Text>().text = StringUtils.FormatBalanceStr(num2);
		((Component)this.objAllMoney.Find("TextSubtotal")).GetComponent<Text>().text = StringUtils.FormatBalanceStr(num3);
	}
	private void AddMaskListener()
	{
		((UnityEvent)this.maskObj.onClick).AddListener(new UnityAction(this.OnResetBetBtn));
	}

	public void bdlw(bool show)
	{
	}

	public void bdlx(int num)
	{
	}
	/// <summary>
	/// Filled by the submit walk and read by SendBets when the confirmation box returns OK, so it
	/// must keep its contents in between.
	/// </summary>
	private System.Collections.Generic.List<LotteryProto.oneBet> bets = new System.Collections.Generic.List<LotteryProto.oneBet>();

	/// <summary>
	/// Closes the message box only on OK; any other result leaves the page open.
	/// </summary>
	private static void OnInvalidBetResult(MessageBoxResult result)
	{
		if (result == MessageBoxResult.OK)
		{
			UIManager.RemovePageByName(UIManager.S_MESSAGEBOX);
		}
	}
	private void StartSpin()
	{
	}
	public override void ClickHorNumber(int num)
	{
	}
	public override void OnShowBetView(bool show)
	{
	}

	/// <summary>
	/// Closes the message box for every result and sends the collected bets only on OK.
	/// </summary>
	private void OnConfirmResult(MessageBoxResult result)
	{
		UIManager.RemovePageByName(UIManager.S_MESSAGEBOX);
		bool flag = result == MessageBoxResult.OK;
		if (flag)
		{
			UnityEngine.Debug.Log("向服务器发送 赌注信息");
			this.SendBets();
		}
	}

	/// <summary>
	/// Wraps the current bets in a CS_SUBS_SEND_BET, serializes it with JsonUtility, opens the
	/// waiting page and sends the JSON as a game message.
	/// </summary>
	private void SendBets()
	{
		LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(SoundKey.BANDERADuQ_UICLICK);
		LotteryProto.CS_SUBS_SEND_BET cs_SUBS_SEND_BET = new LotteryProto.CS_SUBS_SEND_BET();
		cs_SUBS_SEND_BET.betLists = this.bets.ToArray();
		string content = JsonUtility.ToJson(cs_SUBS_SEND_BET);
		UIManager.OpenPage(UIManager.S_WAITTIPSPAGE_DUOMINO, false);
		UIManager.SendToServerCommonEvent(S2C_MSG_CMD.CMD_GAME_MESSAGE, "40", 1, content);
	}
	/// <summary>
	/// Same validation and confirmation flow as OnBet.
	/// </summary>
	public void bdlz()
	{
		this.bets.Clear();
		for (int i = 0; i < this.objItem.Length; i++)
		{
			UnityEngine.Debug.Log(string.Concat(new object[]
			{
				"当前第",
				i + 1,
				"行：钱数为",
				this.objItem[i].GetComponent<Game12Item>().GetTotalBet(),
				" 类型为：",
				this.objItem[i].GetComponent<Game12Item>().GetTypeNumber()
			}));
			bool flag = this.objItem[i].GetComponent<Game12Item>().GetTotalBet() <= 0 && this.objItem[i].GetComponent<Game12Item>().GetTypeNumber() <= 0;
			if (!flag)
			{
				bool flag2 = this.objItem[i].GetComponent<Game12Item>().GetTypeNumber() <= 0;
				if (flag2)
				{
					string text = "Line " + (i + 1) + " has the wrong type";
					UIGame40Root.GetInstance().ShowErrorMsg(text);
					return;
				}
				UnityEngine.Debug.Log(string.Concat(new object[]
				{
					"当前为第 ：",
					i + 1,
					"行  钱数为",
					this.objItem[i].GetComponent<Game12Item>().GetTotalBet()
				}));
				bool flag3 = this.objItem[i].GetComponent<Game12Item>().GetTotalBet() >= this.minCoin && this.objItem[i].GetComponent<Game12Item>().GetTotalBet() <= this.maxCoin;
				if (flag3)
				{
					this.bets.Add(this.objItem[i].GetComponent<Game12Item>().GetBetInfo());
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
					UIGame40Root.GetInstance().ShowErrorMsg(text);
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
					component.Init(MessageBoxType.enMessageBoxType_OK_CACNEL, "Confirm", UIGame40Root.GetInstance().sendText, new MessageBoxCallback(this.OnConfirmResult));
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
	/// <summary>
	/// Same as OnConfirmResult.
	/// </summary>
	private void OnConfirmClosed(MessageBoxResult result)
	{
		UIManager.RemovePageByName(UIManager.S_MESSAGEBOX);
		bool flag = result == MessageBoxResult.OK;
		if (flag)
		{
			UnityEngine.Debug.Log("向服务器发送 赌注信息");
			this.SendBets();
		}
	}

	public void bdly()
	{
	}

	private void Prepare()
	{
	}
	/// <summary>
	/// Same as OnSetGameID.
	/// </summary>
	public void bdls(int roomType)
	{
		curRoomType = roomType;
	}

	/// <summary>
	/// Same as OnClearBetNums.
	/// </summary>
	public void bdmb()
	{
		for (int i = 0; i < this.objItem.Length; i++)
		{
			this.objItem[i].GetComponent<Game12Item>().ClearAllState();
		}
		((Component)this.objAllMoney.Find("TextNum")).GetComponent<Text>().text = "-";
		((Component)this.objAllMoney.Find("TextDis")).GetComponent<Text>().text = "-";
		((Component)this.objAllMoney.Find("TextSubtotal")).GetComponent<Text>().text = "-";
	}

	/// <summary>
	/// Called at the start of OnStartBet, so rows have their ids and handlers before the room's
	/// multiple and odds are pushed into them.
	/// </summary>
	private void InitItems()
	{
		for (int i = 0; i < this.objItem.Length; i++)
		{
			this.objItem[i].GetComponent<Game12Item>().SetItemId(i);
			this.objItem[i].GetComponent<Game12Item>().writeOdds += new Game12Item.WriteOddsHandler(this.OnOddsWritten);
		}
		((Component)this.objAllMoney.Find("TextNum")).GetComponent<Text>().text = "-";
		((Component)this.objAllMoney.Find("TextDis")).GetComponent<Text>().text = "-";
		((Component)this.objAllMoney.Find("TextSubtotal")).GetComponent<Text>().text = "-";
	}

	/// <summary>
	/// Rebuilds bets on each submit and validates rows in order. It stops at the first failing row
	/// with an error message, so bets already added from earlier rows stay in the list until the
	/// next submit clears it.
	/// </summary>
	public override void OnBet()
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
				this.objItem[i].GetComponent<Game12Item>().GetTotalBet(),
				" 类型为：",
				this.objItem[i].GetComponent<Game12Item>().GetTypeNumber()
			}));
			// A row with neither stake nor type is skipped. Any other row must have a positive
			// type and a stake within the inclusive limits.
			bool flag2 = this.objItem[i].GetComponent<Game12Item>().GetTotalBet() <= 0 && this.objItem[i].GetComponent<Game12Item>().GetTypeNumber() <= 0;
			if (!flag2)
			{
				bool flag3 = this.objItem[i].GetComponent<Game12Item>().GetTypeNumber() <= 0;
				if (flag3)
				{
					string text = "Line " + (i + 1) + " has the wrong type";
					UIGame40Root.GetInstance().ShowErrorMsg(text);
					return;
				}
				UnityEngine.Debug.Log(string.Concat(new object[]
				{
					"当前为第 ：",
					i + 1,
					"行  钱数为",
					this.objItem[i].GetComponent<Game12Item>().GetTotalBet()
				}));
				// Example: with minBet 10 and maxBet 500, a stake of 500 is accepted, while 5 or
				// 501 stops the walk with the range message for that row. A typed row with stake 0
				// also fails here.
				bool flag4 = this.objItem[i].GetComponent<Game12Item>().GetTotalBet() >= this.minCoin && this.objItem[i].GetComponent<Game12Item>().GetTotalBet() <= this.maxCoin;
				if (flag4)
				{
					this.bets.Add(this.objItem[i].GetComponent<Game12Item>().GetBetInfo());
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
					UIGame40Root.GetInstance().ShowErrorMsg(text);
					return;
				}
			}
		}
		// The box opens whether or not anything was collected. Every row that is not skipped
		// either fails or is added, so an empty list here means every row was blank. Only a
		// non-empty list gets OK/Cancel with OnConfirmResult, the path that can send.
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
					component.Init(MessageBoxType.enMessageBoxType_OK_CACNEL, "Confirm", UIGame40Root.GetInstance().sendText, new MessageBoxCallback(this.OnConfirmResult));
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
	/// <summary>
	/// Same steps as OnOddsWritten.
	/// </summary>
	private void CheckOdds()
	{
		bool flag = this.objItem[this.ItemId].GetComponent<Game12Item>().GetTypeNumber() <= 0;
		if (flag)
		{
			this.objItem[this.ItemId].GetComponent<Game12Item>().WriteBlankInfo();
			this.UpdateTotals();
		}
		else
		{
			for (int i = 0; i < this.curRoomList.odds.Length; i++)
			{
				bool flag2 = this.curRoomList.odds[i].betType == this.objItem[this.ItemId].GetComponent<Game12Item>().GetTypeNumber();
				if (flag2)
				{
					this.objItem[this.ItemId].GetComponent<Game12Item>().RefreshDiscount();
					break;
				}
			}
			this.UpdateTotals();
		}
	}
	/// <summary>
	/// Same as OnInvalidBetResult.
	/// </summary>
	private static void OnInvalidBetClosed(MessageBoxResult result)
	{
		if (result == MessageBoxResult.OK)
		{
			UIManager.RemovePageByName(UIManager.S_MESSAGEBOX);
		}
	}

	/// <summary>
	/// Rows are reset and subscribed first, then the room is stored and its multiple, limits and
	/// odds are applied, so later chips and odds checks read this room. A room with multiple 2,
	/// minBet 10 and maxBet 200 shows (x2) and allows row stakes from 10 to 200.
	/// </summary>
	public override void OnStartBet(LotteryProto.oneRoom room)
	{
		this.InitItems();
		this.curRoomList = room;
		this.txtMultiple.text = "(x" + room.multiple.ToString() + ")";
		this.minCoin = room.minBet;
		this.maxCoin = room.maxBet;
		for (int i = 0; i < this.objItem.Length; i++)
		{
			this.objItem[i].GetComponent<Game12Item>().SetMultiple(room.multiple);
			this.objItem[i].GetComponent<Game12Item>().GetWriteOdds(this.curRoomList.odds);
		}
	}
	/// <summary>
	/// Stores the room type in the inherited curRoomType field.
	/// </summary>
	public override void OnSetGameID(int roomType)
	{
		curRoomType = roomType;
	}
	/// <summary>
	/// Same as SendBets.
	/// </summary>
	private void SubmitBets()
	{
		LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(SoundKey.BANDERADuQ_UICLICK);
		LotteryProto.CS_SUBS_SEND_BET cs_SUBS_SEND_BET = new LotteryProto.CS_SUBS_SEND_BET();
		cs_SUBS_SEND_BET.betLists = this.bets.ToArray();
		string content = JsonUtility.ToJson(cs_SUBS_SEND_BET);
		UIManager.OpenPage(UIManager.S_WAITTIPSPAGE_DUOMINO, false);
		UIManager.SendToServerCommonEvent(S2C_MSG_CMD.CMD_GAME_MESSAGE, "40", 1, content);
	}
}
