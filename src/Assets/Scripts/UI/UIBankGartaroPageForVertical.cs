/*
 * A Unity bank page that adds a second, vertical set of controls to the base page and keeps both
 * layouts in step: every button, label and page switch is applied to both sets. OpenBankPage
 * stores the lobby flag and code that every bank query carries, and registers for global events 20
 * and 21. Start sends the first query; tab clicks send further queries whose responses come back
 * through HandleQueryBankEvent, which shows the withdraw page, the history page or an error.
 * Withdraw submission is throttled by a timestamp in PlayerPrefs, checked against the balance
 * cached from the last withdraw query, and then sent to the server.
 */
using System;
using System.Text.RegularExpressions;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UIBankGartaroPageForVertical : UIBankGartaroPage
{
	[Header("Vertical")]
	[SerializeField] private Button mBackButtonV;
	/// <summary>
	/// Parallel to mBankTapArray: the loops index both arrays with the horizontal array's length,
	/// so both need the same length and order, and each tab's name must parse as an int for
	/// OnBankTabClick.
	/// </summary>
	[SerializeField] private Button[] mBankTapArrayV;

	[SerializeField] private GameObject mWithdrawPageV;
	[SerializeField] private GameObject mHistoryPageV;

	[SerializeField] private Button mWithdrawSubmitV;
	[SerializeField] private Text mWithdrawBalanceV;
	[SerializeField] private InputField mWithdrawPasswordV;
	[SerializeField] private Text mWithdrawAmountV;

	/// <summary>
	/// Hidden row prefab that ShowHistoryPage clones once per transaction; it needs children named
	/// time, depositWithdraw, amount and status.
	/// </summary>
	[SerializeField] private GameObject mHistoryItemTemplateV;
	[SerializeField] private GameObject mHistoryItemContentV;
	[SerializeField] private Button mHistoryRefreshBtnV;

	/// <summary>
	/// Wires the same listeners and sends the same initial query as Start.
	/// </summary>
	protected void blbb()
	{
		mHistoryRefreshBtn.onClick.AddListener(RefreshHistory);
		mHistoryRefreshBtnV.onClick.AddListener(RefreshHistory);

		mWithdrawAmount.gameObject.transform.parent.GetComponent<Button>().onClick.AddListener(OpenInputNumPage);
		mWithdrawAmountV.gameObject.transform.parent.GetComponent<Button>().onClick.AddListener(OpenInputNumPage);

		mWithdrawSubmit.onClick.AddListener(OnWithdrawSubmit);
		mWithdrawSubmitV.onClick.AddListener(OnWithdrawSubmit);

		LMMonoSingleton<LobbyManager>.GetInstance().SendSS_CMD_QUERY_BANK(2, isLobby, tbcode);
		mInputNumPage.Init();
	}

	/// <summary>
	/// isLobby and tbcode are stored here and passed with every later bank query, so this must run
	/// before Start for the first query to carry them. When isAllowBack is true, both tab buttons,
	/// their parent's background image and the submit button are hidden in both layouts.
	/// </summary>
	public override void OpenBankPage(bool isAllowBack, bool IsCalledByFriend = true, string code = "")
	{
		isLobby = IsCalledByFriend;
		tbcode = code;

		if (isAllowBack)
		{
			mBankTapArray[0].gameObject.SetActive(false);
			mBankTapArray[1].gameObject.SetActive(false);
			mBankTapArray[0].transform.parent.GetComponent<Image>().enabled = false;
			mWithdrawSubmit.gameObject.SetActive(false);
		}

		LMMonoSingleton<GlobalEventNotify>.GetInstance().AddEventListener(20, HandleQueryBankEvent);
		LMMonoSingleton<GlobalEventNotify>.GetInstance().AddEventListener(21, HandleWithdrawBankResp);

		if (isAllowBack)
		{
			mBankTapArrayV[0].gameObject.SetActive(false);
			mBankTapArrayV[1].gameObject.SetActive(false);
			mBankTapArrayV[0].transform.parent.GetComponent<Image>().enabled = false;
			mWithdrawSubmitV.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Same steps as OpenBankPage, without being an override.
	/// </summary>
	public void blbg(bool isAllowBack, bool IsCalledByFriend = true, string code = "")
	{
		isLobby = IsCalledByFriend;
		tbcode = code;

		if (isAllowBack)
		{
			mBankTapArray[0].gameObject.SetActive(false);
			mBankTapArray[1].gameObject.SetActive(false);
			mBankTapArray[0].transform.parent.GetComponent<Image>().enabled = false;
			mWithdrawSubmit.gameObject.SetActive(false);
		}

		LMMonoSingleton<GlobalEventNotify>.GetInstance().AddEventListener(20, HandleQueryBankEvent);
		LMMonoSingleton<GlobalEventNotify>.GetInstance().AddEventListener(21, HandleWithdrawBankResp);

		if (isAllowBack)
		{
			mBankTapArrayV[0].gameObject.SetActive(false);
			mBankTapArrayV[1].gameObject.SetActive(false);
			mBankTapArrayV[0].transform.parent.GetComponent<Image>().enabled = false;
			mWithdrawSubmitV.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Start runs once before the first frame update; the initial query uses type 2, the same type
	/// OnBankTabClick sends for a tab named "1".
	/// </summary>
	protected override void Start()
	{
		mHistoryRefreshBtn.onClick.AddListener(RefreshHistory);
		mHistoryRefreshBtnV.onClick.AddListener(RefreshHistory);

		mWithdrawAmount.gameObject.transform.parent.GetComponent<Button>().onClick.AddListener(OpenInputNumPage);
		mWithdrawAmountV.gameObject.transform.parent.GetComponent<Button>().onClick.AddListener(OpenInputNumPage);
		mWithdrawSubmit.onClick.AddListener(OnWithdrawSubmit);
		mWithdrawSubmitV.onClick.AddListener(OnWithdrawSubmit);
		LMMonoSingleton<LobbyManager>.GetInstance().SendSS_CMD_QUERY_BANK(2, isLobby, tbcode);
		mInputNumPage.Init();
	}

	protected override void HandleInsertBankResp(int res, object data)
	{
		base.HandleWithdrawBankResp(res, data);

		BankResultEventData ConvertedEvent = (BankResultEventData)data;
		if (ConvertedEvent.withdrawMsg != null && ConvertedEvent.withdrawMsg.body.result)
		{
			OnBankTabClick(mBankTapArrayV[1].gameObject, null);
		}
	}

	/// <summary>
	/// After the base handling, a successful withdraw switches to the second tab, the same one
	/// RefreshHistory uses, which highlights it and sends a fresh query.
	/// </summary>
	protected override void HandleWithdrawBankResp(int res, object data)
	{
		base.HandleWithdrawBankResp(res, data);

		BankResultEventData ConvertedEvent = (BankResultEventData)data;
		if (ConvertedEvent.withdrawMsg != null && ConvertedEvent.withdrawMsg.body.result)
		{
			OnBankTabClick(mBankTapArrayV[1].gameObject, null);
		}
	}

	/// <summary>
	/// Same steps as OnEnable: logs each ancestor's name, then adds the back and tab listeners.
	/// </summary>
	protected void blbe()
	{
		Transform parent = this.transform.parent;
		while (parent != null)
		{
			Debug.LogError("parent:" + parent.name);
			parent = parent.parent;
		}

		mBackButton.onClick.AddListener(CloseBank);
		mBackButtonV.onClick.AddListener(CloseBank);
		Debug.LogError("addClick");
		// Both layouts share one handler; OnBankTabClick works out which tab index was pressed in
		// either array.
		for (int i = 0; i < mBankTapArray.Length; i++)
		{
			EventTriggerListener.Get(mBankTapArray[i].gameObject).onClick += OnBankTabClick;
			EventTriggerListener.Get(mBankTapArrayV[i].gameObject).onClick += OnBankTabClick;
		}
	}

	/// <summary>
	/// The tab's name gives the query type: a tab named "0" sends 1 and one named "1" sends 2. The
	/// sender must be one of the tab buttons, because the index search falls through to -1
	/// otherwise. The same index is then highlighted in both layouts so they show the same tab.
	/// </summary>
	private void OnBankTabClick(GameObject gameObject, PointerEventData eventData)
	{
		Debug.Log("银行切页");
		int bankIndex = int.Parse(gameObject.name);

		int select = -1;
		for (int i = 0; i < mBankTapArray.Length; i++)
		{
			if (mBankTapArray[i].gameObject == gameObject)
			{
				select = i;
				break;
			}
		}

		if (select == -1)
		{
			for (int i = 0; i < mBankTapArrayV.Length; i++)
			{
				if (mBankTapArrayV[i].gameObject == gameObject)
				{
					select = i;
					break;
				}
			}
		}

		SelectTab(mBankTapArray[select].gameObject);
		SelectTab(mBankTapArrayV[select].gameObject);

		LMMonoSingleton<LobbyManager>.GetInstance().SendSS_CMD_QUERY_BANK(1 + bankIndex, isLobby, tbcode);
	}

	/// <summary>
	/// Same steps as OnDestroy.
	/// </summary>
	protected void blbd()
	{
		mBackButton = null;
		mBackButtonV = null;
		mBankTapArray = null;
		mBankTapArrayV = null;
		LMMonoSingleton<GlobalEventNotify>.GetInstance().RemoveEventListener(20, HandleQueryBankEvent);
		LMMonoSingleton<GlobalEventNotify>.GetInstance().RemoveEventListener(21, HandleWithdrawBankResp);
	}

	/// <summary>
	/// Removes the global listeners that OpenBankPage registered. Unity calls OnDisable before
	/// OnDestroy, so OnDisable still sees the tab arrays before they are set to null here.
	/// </summary>
	protected override void OnDestroy()
	{
		mBackButton = null;
		mBackButtonV = null;
		mBankTapArray = null;
		mBankTapArrayV = null;
		LMMonoSingleton<GlobalEventNotify>.GetInstance().RemoveEventListener(20, HandleQueryBankEvent);
		LMMonoSingleton<GlobalEventNotify>.GetInstance().RemoveEventListener(21, HandleWithdrawBankResp);
	}

	protected void blbf()
	{
		Debug.LogError("removeClick");
		mBackButton.onClick.RemoveListener(CloseBank);
		mBackButtonV.onClick.RemoveListener(CloseBank);
		for (int i = 0; i < mBankTapArray.Length; i++)
		{
			EventTriggerListener.Get(mBankTapArray[i].gameObject).onClick -= OnBankTabClick;
			EventTriggerListener.Get(mBankTapArrayV[i].gameObject).onClick -= OnBankTabClick;
		}
	}

	/// <summary>
	/// Removes exactly what OnEnable added, so disabling and re-enabling the page does not stack
	/// duplicate click handlers.
	/// </summary>
	protected override void OnDisable()
	{
		Debug.LogError("removeClick");
		mBackButton.onClick.RemoveListener(CloseBank);
		mBackButtonV.onClick.RemoveListener(CloseBank);
		for (int i = 0; i < mBankTapArray.Length; i++)
		{
			EventTriggerListener.Get(mBankTapArray[i].gameObject).onClick -= OnBankTabClick;
			EventTriggerListener.Get(mBankTapArrayV[i].gameObject).onClick -= OnBankTabClick;
		}
	}

	/// <summary>
	/// Runs on every enable; each enable adds its handlers once, and OnDisable balances them.
	/// </summary>
	protected override void OnEnable()
	{
		Transform parent = this.transform.parent;
		while (parent != null)
		{
			Debug.LogError("parent:" + parent.name);
			parent = parent.parent;
		}

		mBackButton.onClick.AddListener(CloseBank);
		mBackButtonV.onClick.AddListener(CloseBank);
		Debug.LogError("addClick");
		for (int i = 0; i < mBankTapArray.Length; i++)
		{
			EventTriggerListener.Get(mBankTapArray[i].gameObject).onClick += OnBankTabClick;
			EventTriggerListener.Get(mBankTapArrayV[i].gameObject).onClick += OnBankTabClick;
		}
	}

	/// <summary>
	/// Closing removes the page by its registered name rather than deactivating it, then calls
	/// ResetNum on the lobby manager.
	/// </summary>
	private void CloseBank()
	{
		Debug.Log("关闭银行");
		LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(SoundId.UI_NORMAL_BTN_CLOSE);
		UIManager.RemovePageByName(UIManager.S_BANK);
		LMMonoSingleton<LobbyManager>.GetInstance().ResetNum();
	}

	/// <summary>
	/// Clears the highlight on every sibling under the tab's parent, hiding its "Image" child and
	/// turning its "Text" black, then marks only the given tab with an active image and white text.
	/// Every sibling needs both named children.
	/// </summary>
	private void SelectTab(GameObject gameObject)
	{
		Transform tabParent = gameObject.transform.parent;
		for (int i = 0; i < tabParent.childCount; i++)
		{
			GameObject tabLightImg = tabParent.GetChild(i).Find("Image").gameObject;
			if (tabLightImg != null)
			{
				tabLightImg.SetActive(false);
			}

			GameObject tabText = tabParent.GetChild(i).Find("Text").gameObject;
			if (tabText != null)
			{
				Text component = tabText.GetComponent<Text>();
				if (component != null)
				{
					component.color = Color.black;
				}
			}
		}

		// Set select.
		GameObject selectImg = gameObject.transform.Find("Image").gameObject;
		if (selectImg != null)
		{
			selectImg.SetActive(true);
		}

		GameObject tabsSelectText = gameObject.transform.Find("Text").gameObject;
		if (tabsSelectText != null)
		{
			Text component = tabsSelectText.GetComponent<Text>();
			if (component != null)
			{
				component.color = Color.white;
			}
		}
	}

	/// <summary>
	/// Called for global event 20. The network tips page is removed first, whatever the response.
	/// Only one branch runs, checked in order withdraw, status, then bank, so an event carrying
	/// both withdraw and status data shows only the withdraw page.
	/// </summary>
	protected void HandleQueryBankEvent(int eventId, object eventData)
	{
		UIManager.RemovePageByName(UIManager.S_NETTIPSPAGE_DUOMINO);

		BankQueryEventData ConvertedEvent = (BankQueryEventData)eventData;

		Debug.LogError("handQueryBankEvent" + (ConvertedEvent.bonusMsg != null) + ":" + (ConvertedEvent.depositMsg != null) + ":" + (ConvertedEvent.withdrawMsg != null) + ":" + (ConvertedEvent.statusMsg != null) + ":" + (ConvertedEvent.bankMsg != null));
		if (ConvertedEvent.withdrawMsg != null)
		{
			ShowWithdrawPage(ConvertedEvent.withdrawMsg);
		}
		else if (ConvertedEvent.statusMsg != null)
		{
			ShowHistoryPage(ConvertedEvent.statusMsg);
		}
		else if (ConvertedEvent.bankMsg != null)
		{
			HandleQueryBank(ConvertedEvent.bankMsg);
		}
	}

	/// <summary>
	/// The cached response is what OnWithdrawSubmit checks the entered amount against, so a
	/// withdraw query has to arrive before the balance check has data.
	/// </summary>
	private void ShowWithdrawPage(ClientProto.SC_CMD_QUERY_BANK_WITHDRAW withdrawInfo)
	{
		ClearWithdrawInputs();

		mQueryWithdrawCache = withdrawInfo;
		mWithdrawBalance.text = StringUtils.FormatBalanceStr(withdrawInfo.body.balance);
		mWithdrawBalanceV.text = StringUtils.FormatBalanceStr(withdrawInfo.body.balance);

		mWithdrawPassword.text = string.Empty;
		mWithdrawPasswordV.text = string.Empty;

		mWithdrawAmount.text = string.Empty;
		mWithdrawAmountV.text = string.Empty;

		mWithdrawPage.gameObject.SetActive(true);
		mWithdrawPageV.gameObject.SetActive(true);

		mHistoryPage.gameObject.SetActive(false);
		mHistoryPageV.gameObject.SetActive(false);
	}

	/// <summary>
	/// Old rows are removed first, then one row per transaction is built in each layout, so both
	/// containers end up with the same child count.
	/// </summary>
	private void ShowHistoryPage(ClientProto.SC_CMD_QUERY_BANK_STATUS statusInfo)
	{
		ClearHistoryItems();

		GameObject item = null;
		for (int i = 0; i < statusInfo.body.trans.Length; i++)
		{
			item = Instantiate(mHistoryItemTemplate);
			item.SetActive(true);
			item.transform.SetParent(mHistoryItemContent.transform);

			Vector3 vector = new Vector3(1f, 1f, 1f);
			item.transform.localScale = vector;
			// SetParent keeps the world transform by default, so scale and local position are
			// reset for the row to fit the content's layout.
			item.transform.localPosition = Vector3.zero;

			item.transform.Find("time").GetComponent<Text>().text = statusInfo.body.trans[i].time;
			item.transform.Find("depositWithdraw").GetComponent<Text>().text = statusInfo.body.trans[i].ket;
			item.transform.Find("amount").GetComponent<Text>().text = statusInfo.body.trans[i].nominal;
			item.transform.Find("status").GetComponent<Text>().text = statusInfo.body.trans[i].status;
		}

		for (int i = 0; i < statusInfo.body.trans.Length; i++)
		{
			item = Instantiate(mHistoryItemTemplateV);
			item.SetActive(true);
			item.transform.SetParent(mHistoryItemContentV.transform);

			Vector3 vector = new Vector3(1f, 1f, 1f);
			item.transform.localScale = vector;
			item.transform.localPosition = Vector3.zero;

			item.transform.Find("time").GetComponent<Text>().text = statusInfo.body.trans[i].time;
			item.transform.Find("depositWithdraw").GetComponent<Text>().text = statusInfo.body.trans[i].ket;
			item.transform.Find("amount").GetComponent<Text>().text = statusInfo.body.trans[i].nominal;
			item.transform.Find("status").GetComponent<Text>().text = statusInfo.body.trans[i].status;
		}

		mWithdrawPage.gameObject.SetActive(false);
		mWithdrawPageV.gameObject.SetActive(false);

		mHistoryPage.gameObject.SetActive(true);
		mHistoryPageV.gameObject.SetActive(true);
	}

	/// <summary>
	/// Only a failed query is handled here; the server's errmsg is shown in a message box.
	/// </summary>
	private void HandleQueryBank(ClientProto.SC_CMD_QUERY_BANK queryBank)
	{
		if (!queryBank.body.result)
		{
			UIManager.RemovePageByName(UIManager.S_NETTIPSPAGE_DUOMINO);
			GameManager.Show_Msg(queryBank.body.errmsg, GameManager.ENUM_SHOW_TYPE.enType_Box, string.Empty);
		}
	}

	/// <summary>
	/// Walks backwards from the horizontal container's count and uses the same index for the
	/// vertical one, which relies on ShowHistoryPage having filled both with equal numbers of rows.
	/// </summary>
	private void ClearHistoryItems()
	{
		for (int i = mHistoryItemContent.transform.childCount - 1; i >= 0; i--)
		{
			Destroy(mHistoryItemContent.transform.GetChild(i).gameObject);
			Destroy(mHistoryItemContentV.transform.GetChild(i).gameObject);
		}
	}

	private void ClearWithdrawInputs()
	{
		mWithdrawBalance.text = string.Empty;
		mWithdrawBalanceV.text = string.Empty;

		mWithdrawPassword.text = string.Empty;
		mWithdrawPasswordV.text = string.Empty;

		mWithdrawAmount.text = string.Empty;
		mWithdrawAmountV.text = string.Empty;
	}

	/// <summary>
	/// Sends one query for each layout's second tab, so a refresh issues two requests.
	/// </summary>
	private void RefreshHistory()
	{
		OnBankTabClick(mBankTapArray[1].gameObject, null);
		OnBankTabClick(mBankTapArrayV[1].gameObject, null);
	}

	/// <summary>
	/// The throttle is checked and recorded before validation, so a rejected amount still starts a
	/// new interval. Only the horizontal amount text is read; OnInputNumOk writes the same value to
	/// both labels. Example: "1,500" parses to 1500, and with a cached balance of 1000 the "amount
	/// &gt; balance" tip is shown instead of sending.
	/// </summary>
	private void OnWithdrawSubmit()
	{
		if (!CheckClickInterval("TIME_CLICL_WITHDRAW_GARTARO"))
		{
			return;
		}

		string errorTip = null;
		if (!IsNotEmpty(mWithdrawAmount.text))
		{
			errorTip = LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_BANK_WITHDRAW_WITHDRAWAMOUNT) + LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_CHECK_STRING_NOT_NULL);
		}
		else if (ParseAmount(mWithdrawAmount.text) < 0)
		{
			errorTip = LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_BANK_WITHDRAW_WITHDRAWAMOUNT) + LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_CHECK_STRING_MUST_NUMBER);
		}

		if (errorTip == null)
		{
			long convertedAmount = ParseAmount(mWithdrawAmount.text);
			if (convertedAmount > mQueryWithdrawCache.body.balance)
			{
				errorTip = LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_BANK_WITHDRAW_WITHDRAWAMOUNT) + " > " + LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_BANK_WITHDRAW_BALANCE);
			}
			else
			{
				LMMonoSingleton<LobbyManager>.GetInstance().SendSS_CMD_DOING_WITHDRAW(convertedAmount);
			}
		}

		if (errorTip != null)
		{
			var pageObj = UIManager.OpenPage(UIManager.S_BIRDS_PARTY_RULE, false);
			if (pageObj != null)
			{
				UITipsPage component = (pageObj.GetComponent<UITipsPage>());
				if (component != null)
				{
					component.OpenTipsPage(errorTip, 1f);
				}
			}
		}
	}

	/// <summary>
	/// The last accepted click is stored as seconds since 1970-01-01, built with DateTime.Now's
	/// Kind. A missing key reads as "0", so the first click always passes. Example: stored 1000,
	/// now 1030, with m_LIntervalsTime at 60 gives an elapsed 30, which is not above 60, so the
	/// wait box opens and false is returned. Only a passing click overwrites the stored value.
	/// </summary>
	private bool CheckClickInterval(string key)
	{
		long lastClickSeconds = long.Parse(PlayerPrefs.GetString(key, "0"));
		DateTime lastClickTime = new DateTime(1970, 1, 1, 0, 0, 0, DateTime.Now.Kind).AddSeconds(lastClickSeconds);
		if (Convert.ToInt64((DateTime.Now - lastClickTime).TotalSeconds) > m_LIntervalsTime)
		{
			DateTime epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTime.Now.Kind);
			long nowSeconds = Convert.ToInt64((DateTime.Now - epoch).TotalSeconds);
			PlayerPrefs.SetString(key, nowSeconds.ToString());
			return true;
		}

		string tip = "The interval between two clicks of the button is one minute.";
		GameObject page = UIManager.OpenPage(UIManager.S_MESSAGEBOX, false);
		if (page)
		{
			UIMessageBoxPage component = page.GetComponent<UIMessageBoxPage>();
			component.Init(MessageBoxType.enMessageBoxType_OK, "Please wait", tip, OnWaitTipClosed);
		}
		return false;
	}

	private static void OnWaitTipClosed(MessageBoxResult result)
	{
		UIManager.RemovePageByName(UIManager.S_MESSAGEBOX);
	}

	/// <summary>
	/// The callback is reassigned on every open, so the number pad's result always goes to the
	/// withdraw amount labels.
	/// </summary>
	private void OpenInputNumPage()
	{
		mInputNumPage.onInputOk = OnInputNumOk;
		mInputNumPage.OnNumButtonClick();
		mInputNumPage.gameObject.SetActive(true);
	}

	private void OnInputNumOk(long amount)
	{
		mWithdrawAmount.text = StringUtils.FormatBalanceStr(amount);
		mWithdrawAmountV.text = StringUtils.FormatBalanceStr(amount);
	}

	/// <summary>
	/// False for null and for whitespace-only text, true otherwise.
	/// </summary>
	private bool IsNotEmpty(string text)
	{
		if (text == null)
		{
			return false;
		}
		if (text.Trim().Length < 1)
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// Returns yyyy-MM-dd only when the text parses as a date under the current culture and also
	/// contains a d/m/yyyy-style part (one or two digits, slash, one or two digits, slash, four
	/// digits); otherwise null.
	/// </summary>
	public string FormatDate(string text)
	{
		DateTime date;
		if (DateTime.TryParse(text, out date))
		{
			string pattern = "(\\d{1,2})/(\\d{1,2})/(\\d{4})";
			Regex reg = new Regex(pattern);
			if (reg.IsMatch(text))
			{
				return date.ToString("yyyy-MM-dd");
			}
			return null;
		}
		return null;
	}

	/// <summary>
	/// Trims, removes commas and parses a long: " 12,000 " gives 12000, "abc" gives -1. A literal
	/// "-1" also gives -1, which callers treat the same as a failed parse.
	/// </summary>
	private long ParseAmount(string text)
	{
		string noCommasString = text.Trim().Replace(",", string.Empty);
		long num = -1;

		if (long.TryParse(noCommasString, out num))
		{
			return num;
		}
		return -1;
	}
}
