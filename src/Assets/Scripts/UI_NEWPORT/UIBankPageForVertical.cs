/*
 * Drives a bank screen with deposit, withdraw, history and deposit-bonus pages, built twice: an H
 * set and a V set of controls, always updated together so either layout shows the same state.
 * ShowBankPage or OpenBankPage records the caller's context, subscribes to three global events and
 * sends a rule request; OnBankRuleEvent then shows the root and either an announcement or the
 * first tab's query. Each tab click sends a numbered bank query, and OnQueryBankEvent sends the
 * reply to one Show method that fills both layouts and switches the visible page. Submits validate
 * the H fields, which the change listeners keep equal to the V fields, send a request, and
 * OnBankSubmitEvent reports the result and re-queries.
 */
using ClientProto;
using DG.Tweening;
using SpringGUI;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Every visible field exists as an H and a V copy; all writes go to both, and input on either side
/// is copied to the other, so validation only reads the H side.
/// </summary>
public class UIBankPageForVertical : MonoBehaviour
{
    /// <summary>
    /// Global event ids registered in ShowBankPage/OpenBankPage and removed in OnDestroy; 20
    /// carries query replies, 21 submit replies and 28 the rule reply.
    /// </summary>
    private const int EVENT_BANK_QUERY = 20;
    private const int EVENT_BANK_SUBMIT = 21;
    private const int EVENT_BANK_RULE = 28;

    [SerializeField]
    private Button m_BackButtonH;
    [SerializeField]
    private Button m_BackButtonV;

    /// <summary>
    /// Tab buttons indexed by position; OnBankTabClick reads the index from the clicked object's
    /// name, so each tab object's name must parse as its own index into both arrays.
    /// </summary>
    [SerializeField]
    private Button[] m_BankTapArrayH;
    [SerializeField]
    private Button[] m_BankTapArrayV;

    [SerializeField]
    private GameObject m_InsertBankPageH;

    [SerializeField]
    private GameObject m_InsertBankPageV;

    [SerializeField]
    private GameObject mDepositBonusPageH;

    [SerializeField]
    private GameObject mDepositBonusPageV;

    [SerializeField]
    private GameObject m_DepositPageH;

    [SerializeField]
    private GameObject m_DepositPageV;

    [SerializeField]
    private GameObject m_WithdrawPageH;

    [SerializeField]
    private GameObject m_WithdrawPageV;

    [SerializeField]
    private GameObject m_HistoryPageH;
    [SerializeField]
    private GameObject m_HistoryPageV;

    /// <summary>
    /// One number-entry page shared by the deposit and withdraw amounts; whichever
    /// Open...AmountInput ran last owns its onInputOk callback.
    /// </summary>
    [SerializeField]
    private UITakeCoinInputNumPage mInputNumPage = null;

    [SerializeField]
    private GameObject m_AnnouncePageH;
    [SerializeField]
    private GameObject m_AnnouncePageV;
    [SerializeField]
    private Text m_AnnounceValueTextH;
    [SerializeField]
    private Text m_AnnounceValueTextV;
    [SerializeField]
    private Button m_AnnounceYesButtonH;
    [SerializeField]
    private Button m_AnnounceYesButtonV;
    [SerializeField]
    private Button m_AnnounceCloseButtonH;
    [SerializeField]
    private Button m_AnnounceCloseButtonV;
    [SerializeField]
    private ScrollRect m_AccounceScrollRectH;
    [SerializeField]
    private ScrollRect m_AccounceScrollRectV;

    [SerializeField]
    private GameObject m_BankRootH;
    [SerializeField]
    private GameObject m_BankRootV;

    [SerializeField]
    private Button m_DepositBonusBtnH;
    [SerializeField]
    private Button m_DepositBonusBtnV;
    /// <summary>
    /// Passed unchanged with every SendSS_CMD_QUERY_BANK call, together with tbcode; both are set
    /// by ShowBankPage/OpenBankPage.
    /// </summary>
    private bool isLobby = true;
    private string tbcode = string.Empty;

    [SerializeField]
    private Button m_DepositSubmitH;
    [SerializeField]
    private Button m_DepositSubmitV;

    [SerializeField]
    private Text m_DepositYourBankNameH;
    [SerializeField]
    private Text m_DepositYourBankNameV;

    [SerializeField]
    private Text m_DepositYourAccountNumberH;
    [SerializeField]
    private Text m_DepositYourAccountNumberV;

    [SerializeField]
    private Text m_DepositYourAccountNameH;
    [SerializeField]
    private Text m_DepositYourAccountNameV;

    [SerializeField]
    private Text m_DepositTransToBankNameH;
    [SerializeField]
    private Text m_DepositTransToBankNameV;

    [SerializeField]
    private Text m_DepositTransToAccountNumberH;
    [SerializeField]
    private Text m_DepositTransToAccountNumberV;

    [SerializeField]
    private Text m_DepositTransToAccountNameH;
    [SerializeField]
    private Text m_DepositTransToAccountNameV;

    [SerializeField]
    private DatePicker mDepositDateH;
    [SerializeField]
    private DatePicker mDepositDateV;

    [SerializeField]
    private Text m_DepositAmountH;
    [SerializeField]
    private Text m_DepositAmountV;

    [SerializeField]
    private Button m_InsertBankSubmitH;
    [SerializeField]
    private Button m_InsertBankSubmitV;

    [SerializeField]
    private UIDropDown m_InsertBankNameH;
    [SerializeField]
    private UIDropDown m_InsertBankNameV;

    [SerializeField]
    private InputField m_InsertAccountNumberH;
    [SerializeField]
    private InputField m_InsertAccountNumberV;

    [SerializeField]
    private InputField m_InsertAccountNameH;
    [SerializeField]
    private InputField m_InsertAccountNameV;

    [SerializeField]
    private Button m_WithdrawSubmitH;
    [SerializeField]
    private Button m_WithdrawSubmitV;

    [SerializeField]
    private Text m_WithdrawBankNameH;
    [SerializeField]
    private Text m_WithdrawBankNameV;

    [SerializeField]
    private Text m_WithdrawAccountNumberH;
    [SerializeField]
    private Text m_WithdrawAccountNumberV;

    [SerializeField]
    private Text m_WithdrawAccountNameH;
    [SerializeField]
    private Text m_WithdrawAccountNameV;

    [SerializeField]
    private Text m_WithdrawBalanceH;
    [SerializeField]
    private Text m_WithdrawBalanceV;

    [SerializeField]
    private InputField m_WithdrawPasswordH;
    [SerializeField]
    private InputField m_WithdrawPasswordV;

    [SerializeField]
    private Text m_WithdrawAmountH;
    [SerializeField]
    private Text m_WithdrawAmountV;

    /// <summary>
    /// Last withdraw query reply; OnWithdrawSubmit compares the entered amount against its balance,
    /// so ShowWithdraw must have run before a withdraw can be checked.
    /// </summary>
    private SC_CMD_QUERY_BANK_WITHDRAW mQueryWithdrawCache;
    [SerializeField]
    private GameObject m_HistoryItemTemplateH;
    [SerializeField]
    private GameObject m_HistoryItemTemplateV;

    [SerializeField]
    private GameObject m_HistoryItemContentH;
    [SerializeField]
    private GameObject m_HistoryItemContentV;

    [SerializeField]
    private Button m_HistoryRefreshBtnH;
    [SerializeField]
    private Button m_HistoryRefreshBtnV;

    [SerializeField]
    private Button m_BonusCloseH;
    [SerializeField]
    private Button m_BonusCloseV;

    [SerializeField]
    private GameObject m_BonusItemTemplateH;
    [SerializeField]
    private GameObject m_BonusItemTemplateV;

    [SerializeField]
    private GameObject m_BonusItemContentH;
    [SerializeField]
    private GameObject m_BonusItemContentV;

    /// <summary>
    /// When true the V root is always shown in OnBankRuleEvent, whatever
    /// LoginManager.IsVerticalMode says.
    /// </summary>
    private bool _mustVertical = false;
    /// <summary>
    /// Set only when OnEnable widened autorotation, so OnDisable restores landscape-only rotation
    /// just in that case.
    /// </summary>
    private bool _havenChangeAutoRotate = false;
    private bool m_bIsFromGameIn = false;
    /// <summary>
    /// Bank name and required account-number length list from the name-length reply;
    /// OnInsertBankSubmit looks the chosen bank up here to check the number's length.
    /// </summary>
    private bankNameLengthInfo[] _bankNameAndLengthInfo;

	/// <summary>
	/// Rate-limited by CheckClickInterval under its own PlayerPrefs key, so a blocked click shows
	/// the wait box and nothing is sent.
	/// </summary>
	private void OnDepositSubmit() {
		if (!this.CheckClickInterval("TIME_CLICL_DEPOSIT")) {
			return;
		}
		string text = null;
		// Reads the H text, which OnDepositAmountInput writes to both copies; an empty or
		// all-space text gives the not-null message, and one that parses below zero gives the
		// must-be-number message.
		if (!this.IsNotBlank(this.m_DepositAmountH.text)) {
			text = (LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_BANK_DEPOSIT_DEPOSITAMOUNT) + LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_CHECK_STRING_NOT_NULL));
		} else if (this.ParseAmount(this.m_DepositAmountH.text) < 0L) {
			text = (LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_BANK_DEPOSIT_DEPOSITAMOUNT) + LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_CHECK_STRING_MUST_NUMBER));
		}
		if (text == null) {
			// The date picker value is formatted as yyyy-MM-dd and passed through ConvertDate,
			// whose pattern that format always satisfies, so the server gets a normalised date
			// string.
			LMMonoSingleton<LobbyManager>.GetInstance().SendSS_CMD_DOING_DEPOSIT(this.ParseAmount(this.m_DepositAmountH.text), this.ConvertDate(this.mDepositDateH.GetDate().ToString("yyyy-MM-dd")));
		} else {
			// Validation errors appear in a tip page opened under the S_BIRDS_PARTY_RULE name and
			// shown for one second.
			GameObject gameObject = UIManager.OpenPage(UIManager.S_BIRDS_PARTY_RULE, false);
			if (gameObject != null) {
				UITipsPage component = gameObject.GetComponent<UITipsPage>();
				if (component != null) {
					component.OpenTipsPage(text, 1f);
				}
			}
		}
	}

	/// <summary>
	/// Walks backwards and destroys the child at the same index in both containers, which relies on
	/// ShowHistory adding exactly one H and one V row per transaction; Unity defers Destroy to the
	/// end of the frame, so childCount stays fixed during the loop.
	/// </summary>
	private void ClearHistoryItems() {
		for (int i = this.m_HistoryItemContentH.transform.childCount - 1; i >= 0; i--) {
			UnityEngine.Object.Destroy(this.m_HistoryItemContentH.transform.GetChild(i).gameObject);
			UnityEngine.Object.Destroy(this.m_HistoryItemContentV.transform.GetChild(i).gameObject);
		}
	}

	private void Update() {
	}

	/// <summary>
	/// Returns yyyy-MM-dd only when the text both parses as a date and contains digits shaped like
	/// d/m/yyyy; the regex is unanchored, so the pattern may sit anywhere in the text, and any
	/// other input gives null.
	/// </summary>
	public string ConvertDateText(string value) {
		DateTime dateTime;
		if (DateTime.TryParse(value, out dateTime)) {
			string pattern = "(\\d{1,2})/(\\d{1,2})/(\\d{4})";
			Regex regex = new Regex(pattern);
			if (regex.IsMatch(value)) {
				return dateTime.ToString("yyyy-MM-dd");
			}
			return null;
		} else {
			return null;
		}
	}

	/// <summary>
	/// Together with OnAnnounceScrollH keeps the two announcement scroll views at the same
	/// normalized position; these listeners are added in ShowAnnounce and cleared in CloseAnnounce.
	/// </summary>
	private void OnAnnounceScrollV(Vector2 position) {
		this.m_AccounceScrollRectH.normalizedPosition = position;
	}

	/// <summary>
	/// Listeners added here stay for the component's life; only the back button and tab listeners
	/// are added and removed per enable cycle in OnEnable/OnDisable.
	/// </summary>
	private void Start() {
		this.m_HistoryRefreshBtnH.onClick.AddListener(new UnityAction(this.RefreshHistory));
		this.m_HistoryRefreshBtnV.onClick.AddListener(new UnityAction(this.RefreshHistory));

		// The amount Text sits inside a button on its parent; tapping that parent opens the
		// number-entry page instead of editing the Text directly.
		this.m_DepositAmountH.transform.parent.GetComponent<Button>().onClick.AddListener(new UnityAction(this.OpenDepositAmountInput));
		this.m_DepositAmountV.transform.parent.GetComponent<Button>().onClick.AddListener(new UnityAction(this.OpenDepositAmountInput));

		this.m_WithdrawAmountH.transform.parent.GetComponent<Button>().onClick.AddListener(new UnityAction(this.OpenWithdrawAmountInput));
		this.m_WithdrawAmountV.transform.parent.GetComponent<Button>().onClick.AddListener(new UnityAction(this.OpenWithdrawAmountInput));

		this.m_DepositSubmitH.onClick.AddListener(new UnityAction(this.OnDepositSubmit));
		this.m_DepositSubmitV.onClick.AddListener(new UnityAction(this.OnDepositSubmit));

		this.m_InsertBankSubmitH.onClick.AddListener(new UnityAction(this.OnInsertBankSubmit));
		this.m_InsertBankSubmitV.onClick.AddListener(new UnityAction(this.OnInsertBankSubmit));

		this.m_WithdrawSubmitH.onClick.AddListener(new UnityAction(this.OnWithdrawSubmit));
		this.m_WithdrawSubmitV.onClick.AddListener(new UnityAction(this.OnWithdrawSubmit));

		this.m_DepositBonusBtnH.onClick.AddListener(new UnityAction(this.OpenDepositBonus));
		this.m_DepositBonusBtnV.onClick.AddListener(new UnityAction(this.OpenDepositBonus));
		this.m_BonusCloseH.onClick.AddListener(new UnityAction(this.CloseDepositBonus));
		this.m_BonusCloseV.onClick.AddListener(new UnityAction(this.CloseDepositBonus));

		// The shared number page is initialised once here before either Open...AmountInput can
		// show it.
		this.mInputNumPage.Init();
		// Each dropdown and input change handler writes the new value into the other layout's
		// control, keeping the H fields that validation reads equal to whatever the user typed on
		// the V side.
		this.m_InsertBankNameH.onValueChange = new UIDropDown.OnValueChange(this.OnBankNameHChanged);
		this.m_InsertBankNameV.onValueChange = new UIDropDown.OnValueChange(this.OnBankNameVChanged);
		
		this.m_InsertAccountNumberH.onValueChanged.AddListener(new UnityAction<string>(this.OnAccountNumberHChanged));
		this.m_InsertAccountNumberV.onValueChanged.AddListener(new UnityAction<string>(this.OnAccountNumberVChanged));
		
		// Adds a per-character filter to both account-name fields; OnDestroy removes the same
		// method from the delegate chain.
		this.m_InsertAccountNameH.onValidateInput = (InputField.OnValidateInput)Delegate.Combine(this.m_InsertAccountNameH.onValidateInput, new InputField.OnValidateInput(this.ValidateAccountNameChar));
		this.m_InsertAccountNameV.onValidateInput = (InputField.OnValidateInput)Delegate.Combine(this.m_InsertAccountNameV.onValidateInput, new InputField.OnValidateInput(this.ValidateAccountNameChar));
		
		// Account names are mirrored only when editing ends, unlike account numbers and passwords,
		// which are mirrored on every change.
		this.m_InsertAccountNameH.onEndEdit.AddListener(new UnityAction<string>(this.OnAccountNameHEndEdit));
		this.m_InsertAccountNameV.onEndEdit.AddListener(new UnityAction<string>(this.OnAccountNameVEndEdit));
		
		this.m_WithdrawPasswordH.onValueChanged.AddListener(new UnityAction<string>(this.OnWithdrawPasswordHChanged));
		this.m_WithdrawPasswordV.onValueChanged.AddListener(new UnityAction<string>(this.OnWithdrawPasswordVChanged));
	}

	/// <summary>
	/// Callback of the shared number page while the withdraw field owns it; writes the formatted
	/// amount to both copies, and ParseAmount later strips the commas again.
	/// </summary>
	private void OnWithdrawAmountInput(long amount) {
		this.m_WithdrawAmountH.text = StringUtils.FormatBalanceStr(amount);
		this.m_WithdrawAmountV.text = StringUtils.FormatBalanceStr(amount);
	}

	/// <summary>
	/// Resets both deposit layouts, including the date pickers set to today, before ShowDeposit
	/// writes fresh values.
	/// </summary>
	private void ClearDepositPage() {
		this.m_DepositYourBankNameH.text = string.Empty;
		this.m_DepositYourBankNameV.text = string.Empty;
		this.m_DepositYourAccountNumberH.text = string.Empty;
		this.m_DepositYourAccountNumberV.text = string.Empty;
		this.m_DepositYourAccountNameH.text = string.Empty;
		this.m_DepositYourAccountNameV.text = string.Empty;
		this.m_DepositTransToBankNameH.text = string.Empty;
		this.m_DepositTransToBankNameV.text = string.Empty;
		this.m_DepositTransToAccountNumberH.text = string.Empty;
		this.m_DepositTransToAccountNumberV.text = string.Empty;
		this.m_DepositTransToAccountNameH.text = string.Empty;
		this.m_DepositTransToAccountNameV.text = string.Empty;
		this.mDepositDateH.SetDate(DateTime.Today);
		this.mDepositDateV.SetDate(DateTime.Today);
		this.m_DepositAmountH.text = string.Empty;
		this.m_DepositAmountV.text = string.Empty;
	}

	/// <summary>
	/// The tab index comes from the clicked object's name, e.g. a tab named 2 selects index 2 in
	/// both arrays and sends query type 3, since the query type is index plus one; eventData is not
	/// read, so callers pass null.
	/// </summary>
	private void OnBankTabClick(GameObject tab, PointerEventData eventData) {
		int num = int.Parse(tab.name);
		Transform parent = this.m_BankTapArrayH[num].transform.parent;
		// Deselects every sibling under each tab bar: its Image child hidden and its Text turned
		// black.
		for (int i = 0; i < parent.childCount; i++) {
			GameObject gameObject = parent.GetChild(i).Find("Image").gameObject;
			if (gameObject != null) {
				gameObject.SetActive(false);
			}
			GameObject gameObject2 = parent.GetChild(i).Find("Text").gameObject;
			if (gameObject2 != null) {
				Text component = gameObject2.GetComponent<Text>();
				if (component != null) {
					component.color = Color.black;
				}
			}
		}

		parent = this.m_BankTapArrayV[num].transform.parent;
		for (int i = 0; i < parent.childCount; i++) {
			GameObject gameObject = parent.GetChild(i).Find("Image").gameObject;
			if (gameObject != null) {
				gameObject.SetActive(false);
			}
			GameObject gameObject2 = parent.GetChild(i).Find("Text").gameObject;
			if (gameObject2 != null) {
				Text component = gameObject2.GetComponent<Text>();
				if (component != null) {
					component.color = Color.black;
				}
			}
		}

		// The selection Image is shown on the same index in both bars, but only the clicked
		// object's own Text is turned white.
		GameObject gameObject3 = this.m_BankTapArrayH[num].transform.Find("Image").gameObject;
		if (gameObject3 != null) {
			gameObject3.SetActive(true);
		}

		GameObject gameObject4 = this.m_BankTapArrayV[num].transform.Find("Image").gameObject;
		if (gameObject4 != null) {
			gameObject4.SetActive(true);
		}

		GameObject gameObject5 = tab.transform.Find("Text").gameObject;
		if (gameObject5 != null) {
			Text component2 = gameObject5.GetComponent<Text>();
			if (component2 != null) {
				component2.color = Color.white;
			}
		}
		// The reply arrives later through EVENT_BANK_QUERY and is sent by OnQueryBankEvent to the
		// matching Show method.
		LMMonoSingleton<LobbyManager>.GetInstance().SendSS_CMD_QUERY_BANK(1 + num, this.isLobby, this.tbcode);
	}

	/// <summary>
	/// When opened from a game with portrait rotation off, all four orientations are enabled and
	/// the change is flagged so OnDisable can put landscape-only back.
	/// </summary>
	private void OnEnable() {
		if (this.m_bIsFromGameIn && !Screen.autorotateToPortrait && !Screen.autorotateToPortraitUpsideDown) {
			this._havenChangeAutoRotate = true;
			Screen.orientation = ScreenOrientation.AutoRotation;
			Screen.autorotateToPortrait = true;
			Screen.autorotateToLandscapeLeft = true;
			Screen.autorotateToLandscapeRight = true;
			Screen.autorotateToPortraitUpsideDown = true;
		}
		// Logs the name of every ancestor transform up to the root.
		for (Transform transform = base.transform.parent; transform != null; transform = transform.parent) {
			Debug.LogError("parent:" + transform.name);
		}
		// Added here and removed in OnDisable so repeated enable and disable cycles leave a single
		// listener on each button.
		this.m_BackButtonH.onClick.AddListener(new UnityAction(this.OnBackClick));
		this.m_BackButtonV.onClick.AddListener(new UnityAction(this.OnBackClick));
		Debug.LogError("addClick");
		// Indexes m_BankTapArrayV with the H loop bound, so both arrays must hold the same number
		// of tabs.
		for (int i = 0; i < this.m_BankTapArrayH.Length; i++) {
			EventTriggerListener eventTriggerListener = EventTriggerListener.Get(this.m_BankTapArrayH[i].gameObject);
			eventTriggerListener.onClick = (EventTriggerListener.PointerHandler)Delegate.Combine(eventTriggerListener.onClick, new EventTriggerListener.PointerHandler(this.OnBankTabClick));
			EventTriggerListener eventTriggerListener2 = EventTriggerListener.Get(this.m_BankTapArrayV[i].gameObject);
			eventTriggerListener2.onClick = (EventTriggerListener.PointerHandler)Delegate.Combine(eventTriggerListener2.onClick, new EventTriggerListener.PointerHandler(this.OnBankTabClick));
		}
	}

	/// <summary>
	/// Handles one reply per event, checked in the order bonus, deposit, withdraw, status, bank,
	/// name length; if several messages are set only the first non-null one is shown.
	/// </summary>
	private void OnQueryBankEvent(int eventId, object eventArgs) {
		UIManager.RemovePageByName(UIManager.S_NETTIPSPAGE_DUOMINO);
		BankQueryEventData query = (BankQueryEventData)eventArgs;
		Debug.LogError(string.Concat(new object[]
		{
			"handQueryBankEvent",
			query.bonusMsg != null,
			":",
			query.depositMsg != null,
			":",
			query.withdrawMsg != null,
			":",
			query.statusMsg != null,
			":",
			query.bankMsg != null
		}));
		if (query.bonusMsg != null) {
			this.ShowBonus(query.bonusMsg);
		} else if (query.depositMsg != null) {
			this.ShowDeposit(query.depositMsg);
		} else if (query.withdrawMsg != null) {
			this.ShowWithdraw(query.withdrawMsg);
		} else if (query.statusMsg != null) {
			this.ShowHistory(query.statusMsg);
		} else if (query.bankMsg != null) {
			this.OnQueryBank(query.bankMsg);
		} else if (query.nameLengthMsg != null) {
			this.OnQueryBankNameLength(query.nameLengthMsg);
		}
	}

	/// <summary>
	/// Callback of the shared number page while the deposit field owns it; fills both deposit
	/// amount copies with the formatted value.
	/// </summary>
	private void OnDepositAmountInput(long amount) {
		this.m_DepositAmountH.text = StringUtils.FormatBalanceStr(amount);
		this.m_DepositAmountV.text = StringUtils.FormatBalanceStr(amount);
	}

	/// <summary>
	/// On failure shows the server's error; on success with isShowInsertBank it opens the
	/// insert-bank page and asks for the bank name and length list that fills its dropdowns. A
	/// success reply without that flag changes nothing.
	/// </summary>
	private void OnQueryBank(SC_CMD_QUERY_BANK response) {
		if (!response.body.result) {
			UIManager.RemovePageByName(UIManager.S_NETTIPSPAGE_DUOMINO);
			GameManager.Show_Msg(response.body.errmsg, GameManager.ENUM_SHOW_TYPE.enType_Box, string.Empty);
		} else if (response.body.isShowInsertBank) {
			this.m_InsertBankPageH.gameObject.SetActive(true);
			this.m_InsertBankPageV.gameObject.SetActive(true);
			LMMonoSingleton<LobbyManager>.GetInstance().SendSS_CMD_QUERY_BANK_NAME_LENGTH();
		}
	}

	private void OnAnnounceYesH() {
		this.CloseAnnounce(true);
	}

	/// <summary>
	/// Assigning onInputOk replaces any earlier callback, so the page writes to the deposit field
	/// until a withdraw input takes it over.
	/// </summary>
	private void OpenDepositAmountInput() {
		this.mInputNumPage.onInputOk = new UITakeCoinInputNumPage.HandleOnInputOk(this.OnDepositAmountInput);
		this.mInputNumPage.OnNumButtonClick();
        this.mInputNumPage.gameObject.SetActive(true);
	}

	/// <summary>
	/// Rebuilds the list from scratch: one H row at scale 1 and one V row at scale 0.65 with zero
	/// rotation for each transaction, then shows only the history page in both layouts.
	/// </summary>
	private void ShowHistory(SC_CMD_QUERY_BANK_STATUS status) {
		this.ClearHistoryItems();
		GameObject gameObject = null;
		for (int i = 0; i < status.body.trans.Length; i++) {
			gameObject = UnityEngine.Object.Instantiate<GameObject>(this.m_HistoryItemTemplateH);
			gameObject.SetActive(true);
			gameObject.transform.SetParent(this.m_HistoryItemContentH.transform);
			gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
			gameObject.transform.localPosition = Vector3.zero;
			gameObject.transform.Find("time").GetComponent<Text>().text = status.body.trans[i].time;
			gameObject.transform.Find("depositWithdraw").GetComponent<Text>().text = status.body.trans[i].ket;
			gameObject.transform.Find("amount").GetComponent<Text>().text = status.body.trans[i].nominal;
			gameObject.transform.Find("status").GetComponent<Text>().text = status.body.trans[i].status;
			gameObject = UnityEngine.Object.Instantiate<GameObject>(this.m_HistoryItemTemplateV);
            gameObject.SetActive(true);
			gameObject.transform.SetParent(this.m_HistoryItemContentV.transform);
			gameObject.transform.localScale = new Vector3(0.65f, 0.65f, 1f);
			gameObject.transform.localPosition = Vector3.zero;
			gameObject.transform.localRotation = Quaternion.Euler(Vector3.zero);
			gameObject.transform.Find("time").GetComponent<Text>().text = status.body.trans[i].time;
			gameObject.transform.Find("depositWithdraw").GetComponent<Text>().text = status.body.trans[i].ket;
			gameObject.transform.Find("amount").GetComponent<Text>().text = status.body.trans[i].nominal;
			gameObject.transform.Find("status").GetComponent<Text>().text = status.body.trans[i].status;
		}

		this.m_WithdrawPageH.gameObject.SetActive(false);
		this.m_WithdrawPageV.gameObject.SetActive(false);

		this.m_DepositPageH.gameObject.SetActive(false);
		this.m_DepositPageV.gameObject.SetActive(false);

		this.m_HistoryPageH.gameObject.SetActive(true);
		this.m_HistoryPageV.gameObject.SetActive(true);
	}

	// the deposit bonus list (type 4) over the deposit page, until its close button
	private void OpenDepositBonus() {
		this.mDepositBonusPageH.SetActive(true);
		this.mDepositBonusPageV.SetActive(true);
		this.ClearBonusItems();
		LMMonoSingleton<LobbyManager>.GetInstance().SendSS_CMD_QUERY_BANK(4, this.isLobby, this.tbcode);
	}

	/// <summary>
	/// Only hides the bonus overlays; their rows stay until ClearBonusItems runs on the next open
	/// or reply.
	/// </summary>
	private void CloseDepositBonus() {
		this.mDepositBonusPageH.SetActive(false);
		this.mDepositBonusPageV.SetActive(false);
	}

	private void ClearBonusItems() {
		for (int i = this.m_BonusItemContentH.transform.childCount - 1; i >= 0; i--) {
			UnityEngine.Object.Destroy(this.m_BonusItemContentH.transform.GetChild(i).gameObject);
			UnityEngine.Object.Destroy(this.m_BonusItemContentV.transform.GetChild(i).gameObject);
		}
	}

	/// <summary>
	/// Stores, per key, the seconds since 1970 (using local time) of the last accepted click in
	/// PlayerPrefs; a missing key reads as 0, so the first click always passes. With
	/// m_LIntervalsTime 60 and a stored value of 1000, a click at 1061 passes (61 &gt; 60) and
	/// stores 1061, while one at 1060 is refused.
	/// </summary>
	private bool CheckClickInterval(string key) {
		long num = long.Parse(PlayerPrefs.GetString(key, "0"));
		DateTime d = new DateTime(1970, 1, 1, 0, 0, 0, DateTime.Now.Kind).AddSeconds((double)num);
		if (Convert.ToInt64((DateTime.Now - d).TotalSeconds) > this.m_LIntervalsTime) {
			DateTime d2 = new DateTime(1970, 1, 1, 0, 0, 0, DateTime.Now.Kind);
			long value = Convert.ToInt64((DateTime.Now - d2).TotalSeconds);
			PlayerPrefs.SetString(key, value.ToString());
			return true;
		}
		// A refused click leaves the stored time unchanged and shows a message box whose callback
		// only closes it.
		string message = "The interval between two clicks of the button is one minute.";
		GameObject gameObject = UIManager.OpenPage(UIManager.S_MESSAGEBOX, false);
		if (gameObject) {
			UIMessageBoxPage component = gameObject.GetComponent<UIMessageBoxPage>();
			component.Init(MessageBoxType.enMessageBoxType_OK, "Please wait", message, timerHandle => UIManager.RemovePageByName(UIManager.S_MESSAGEBOX));
		}
		return false;
	}

	/// <summary>
	/// Mirrors the V password into the H field; its partner does the reverse, and assigning a text
	/// equal to the current one does not raise onValueChanged, so the pair stops after one copy.
	/// </summary>
	private void OnWithdrawPasswordVChanged(string password) {
		this.m_WithdrawPasswordH.text = password;
	}

	/// <summary>
	/// Re-runs the tab-2 click for the H and then the V tab object; each call clears the selection
	/// visuals again and sends its own query.
	/// </summary>
	private void RefreshHistory() {
		this.OnBankTabClick(this.m_BankTapArrayH[2].gameObject, null);
		this.OnBankTabClick(this.m_BankTapArrayV[2].gameObject, null);
	}

	private void OnAccountNameHEndEdit(string accountName) {
		this.m_InsertAccountNameV.text = accountName;
	}

	/// <summary>
	/// On success shows the H root and the V root when vertical mode or _mustVertical applies, then
	/// either requests the first tab or shows the announcement text; CloseAnnounce sends that same
	/// first-tab query afterwards.
	/// </summary>
	private void OnBankRuleEvent(int eventId, object eventArgs) {
		BankRuleEventData bankRule = (BankRuleEventData)eventArgs;
		if (bankRule.ruleMsg.body.result) {
            m_BankRootH.SetActive(true);
            if (this._mustVertical) {
                m_BankRootV.SetActive(this._mustVertical);
            } else {
                m_BankRootV.SetActive(LoginManager.IsVerticalMode);
            }
			if (string.IsNullOrEmpty(bankRule.ruleMsg.body.content)) {
				LMMonoSingleton<LobbyManager>.GetInstance().SendSS_CMD_QUERY_BANK(1, this.isLobby, this.tbcode);
			} else {
				this.ShowAnnounce(bankRule.ruleMsg.body.content);
			}
		} else {
			GameManager.Show_Msg(bankRule.ruleMsg.body.errmsg, GameManager.ENUM_SHOW_TYPE.enType_Box, string.Empty);
		}
	}

	/// <summary>
	/// Empties both withdraw layouts, password included, before ShowWithdraw fills them.
	/// </summary>
	private void ClearWithdrawPage() {
		this.m_WithdrawBankNameH.text = string.Empty;
		this.m_WithdrawBankNameV.text = string.Empty;
		this.m_WithdrawAccountNumberH.text = string.Empty;
		this.m_WithdrawAccountNumberV.text = string.Empty;
		this.m_WithdrawAccountNameH.text = string.Empty;
		this.m_WithdrawAccountNameV.text = string.Empty;
		this.m_WithdrawBalanceH.text = string.Empty;
		this.m_WithdrawBalanceV.text = string.Empty;
		this.m_WithdrawPasswordH.text = string.Empty;
		this.m_WithdrawPasswordV.text = string.Empty;
		this.m_WithdrawAmountH.text = string.Empty;
		this.m_WithdrawAmountV.text = string.Empty;
	}

	/// <summary>
	/// Adds the announcement listeners each time it opens; CloseAnnounce removes all of them, so
	/// each show must be followed by a close before the next show.
	/// </summary>
	private void ShowAnnounce(string content) {
		this.m_AnnouncePageH.SetActive(true);
		this.m_AnnouncePageV.SetActive(true);
		this.m_AnnounceValueTextH.text = content;
		this.m_AnnounceValueTextV.text = content;
		this.m_AnnounceYesButtonH.onClick.AddListener(new UnityAction(this.OnAnnounceYesH));
		this.m_AnnounceYesButtonV.onClick.AddListener(new UnityAction(this.OnAnnounceYesV));
		this.m_AnnounceCloseButtonH.onClick.AddListener(new UnityAction(this.OnAnnounceCloseH));
		this.m_AnnounceCloseButtonV.onClick.AddListener(new UnityAction(this.OnAnnounceCloseV));
		this.m_AccounceScrollRectH.onValueChanged.AddListener(new UnityAction<Vector2>(this.OnAnnounceScrollH));
		this.m_AccounceScrollRectV.onValueChanged.AddListener(new UnityAction<Vector2>(this.OnAnnounceScrollV));
	}

	private void OnAnnounceCloseH() {
		this.CloseAnnounce(true);
	}

	private void OnAnnounceCloseV() {
		this.CloseAnnounce(true);
	}

	private void OnAnnounceScrollH(Vector2 position) {
		this.m_AccounceScrollRectV.normalizedPosition = position;
	}

	private void OnBankNameHChanged(string bankName) {
		this.m_InsertBankNameV.mCurText.text = bankName;
	}

	/// <summary>
	/// Same steps as OpenBankPage. From a game, tabs 1 and 2 are hidden, the tab bar background is
	/// turned off and the withdraw submit is hidden, leaving only the first tab usable.
	/// </summary>
	public void ShowBankPage(bool isFromGame, bool lobby = true, string code = "", bool mustVertical = false) {
        if (LoginManager.IsSkin11) {
            this.GetComponent<UIWhirlScp>().enabled = false;
        }

        this.m_bIsFromGameIn = isFromGame;
		this.isLobby = lobby;
		this.tbcode = code;

		if (isFromGame) {
			this.m_BankTapArrayH[1].gameObject.SetActive(false);
			this.m_BankTapArrayV[1].gameObject.SetActive(false);

			this.m_BankTapArrayH[2].gameObject.SetActive(false);
			this.m_BankTapArrayV[2].gameObject.SetActive(false);

			this.m_BankTapArrayH[1].transform.parent.GetComponent<Image>().enabled = false;
			this.m_BankTapArrayV[1].transform.parent.GetComponent<Image>().enabled = false;

			this.m_WithdrawSubmitH.gameObject.SetActive(false);
			this.m_WithdrawSubmitV.gameObject.SetActive(false);
		}
		// Registers the three reply handlers; OnDestroy unregisters them, and any reply sent
		// before this call is not received by this page.
		LMMonoSingleton<GlobalEventNotify>.GetInstance().AddEventListener(EVENT_BANK_QUERY, new GlobalEventCallback(this.OnQueryBankEvent));
		LMMonoSingleton<GlobalEventNotify>.GetInstance().AddEventListener(EVENT_BANK_SUBMIT, new GlobalEventCallback(this.OnBankSubmitEvent));
		LMMonoSingleton<GlobalEventNotify>.GetInstance().AddEventListener(EVENT_BANK_RULE, new GlobalEventCallback(this.OnBankRuleEvent));

		// The UIWhirlScp component follows vertical mode, and mustVertical turns it on regardless.
		this.GetComponent<UIWhirlScp>().enabled = LoginManager.IsVerticalMode;
		this._mustVertical = mustVertical;
        if (mustVertical) {
            this.GetComponent<UIWhirlScp>().enabled = true;
        }
		// Bank rule request, command 98 with ruleType 0, sent as JSON; its reply comes back as
		// EVENT_BANK_RULE to OnBankRuleEvent.
		CS_CMD_BANK_RULE cs_CMD_BANK_RULE = new CS_CMD_BANK_RULE();
		cs_CMD_BANK_RULE.cmd = 98;
		CS_CMD_BANK_RULE_body cs_CMD_BANK_RULE_body = new CS_CMD_BANK_RULE_body();
		cs_CMD_BANK_RULE_body.ruleType = 0;
		cs_CMD_BANK_RULE.body = cs_CMD_BANK_RULE_body;
		CS_CMD_BANK_RULE o = cs_CMD_BANK_RULE;
		string value = JsonUtility.ToJson(o);
		Network.SendDataToNetwork(value, false);
	}

	/// <summary>
	/// Exact length check; e.g. a required length of 10 fails for a 9-digit number.
	/// </summary>
	private bool IsLengthMatch(string text, int length) {
		if (text.Length == length) {
			return true;
		} else {
			return false;
		}
	}
	/// <summary>
	/// Minimum gap in seconds between accepted clicks in CheckClickInterval; the gap must be
	/// strictly greater than this value.
	/// </summary>
	private long m_LIntervalsTime = 60L;

	/// <summary>
	/// Anchored, so only strings made entirely of ASCII digits pass; e.g. 0123 passes and 12 3
	/// fails.
	/// </summary>
	private bool IsNumber(string strNum) {
		string pattern = "^[0-9]+$";
		Regex regex = new Regex(pattern);
		return regex.IsMatch(strNum);
	}

	/// <summary>
	/// Close callback for plain result boxes; it only removes the message box page.
	/// </summary>
	private void OnMessageBoxClose(MessageBoxResult timerHandle) {
		UIManager.RemovePageByName(UIManager.S_MESSAGEBOX);
	}

	private void OnWithdrawPasswordHChanged(string password) {
		this.m_WithdrawPasswordV.text = password;
	}

	/// <summary>
	/// Takes the shared number page for the withdraw field, replacing the deposit callback if one
	/// was set.
	/// </summary>
	private void OpenWithdrawAmountInput() {
		this.mInputNumPage.onInputOk = new UITakeCoinInputNumPage.HandleOnInputOk(this.OnWithdrawAmountInput);
		this.mInputNumPage.OnNumButtonClick();
        this.mInputNumPage.gameObject.SetActive(true);
	}

	/// <summary>
	/// Fills both deposit layouts from the reply, with the server date parsed into both pickers,
	/// then shows only the deposit page.
	/// </summary>
	private void ShowDeposit(SC_CMD_QUERY_BANK_DEPOSIT deposit) {
		this.ClearDepositPage();
		this.m_DepositYourBankNameH.text = deposit.body.yourBank.bankName;
		this.m_DepositYourBankNameV.text = deposit.body.yourBank.bankName;
		this.m_DepositYourAccountNumberH.text = deposit.body.yourBank.accNumber;
		this.m_DepositYourAccountNumberV.text = deposit.body.yourBank.accNumber;
		this.m_DepositYourAccountNameH.text = deposit.body.yourBank.accName;
		this.m_DepositYourAccountNameV.text = deposit.body.yourBank.accName;
		this.m_DepositTransToBankNameH.text = deposit.body.transToBan.bankName;
		this.m_DepositTransToBankNameV.text = deposit.body.transToBan.bankName;
		this.m_DepositTransToAccountNumberH.text = deposit.body.transToBan.accNumber;
		this.m_DepositTransToAccountNumberV.text = deposit.body.transToBan.accNumber;
		this.m_DepositTransToAccountNameH.text = deposit.body.transToBan.accName;
		this.m_DepositTransToAccountNameV.text = deposit.body.transToBan.accName;
		this.mDepositDateH.SetDate(DateTime.Parse(deposit.body.date));
		this.mDepositDateV.SetDate(DateTime.Parse(deposit.body.date));
		this.m_DepositAmountH.text = deposit.body.depositAmount.ToString().ToString();
		this.m_DepositAmountV.text = deposit.body.depositAmount.ToString().ToString();
		this.m_WithdrawPageH.gameObject.SetActive(false);
		this.m_WithdrawPageV.gameObject.SetActive(false);
		this.m_DepositPageH.gameObject.SetActive(true);
		this.m_DepositPageV.gameObject.SetActive(true);
		this.m_HistoryPageH.gameObject.SetActive(false);
		this.m_HistoryPageV.gameObject.SetActive(false);
	}

	/// <summary>
	/// Returning the null character tells the InputField to drop the typed character, so only ASCII
	/// letters and the space character can be entered into the account name.
	/// </summary>
	private char ValidateAccountNameChar(string str, int index, char ch) {
		if ((('a' > ch || ch > 'z') && ('A' > ch || ch > 'Z')) && ch != ' ') {
			ch = '\0';
		}
		return ch;
	}

	/// <summary>
	/// Letters in groups separated by whitespace characters; since each group may be empty,
	/// leading, trailing or repeated whitespace also matches, while any digit or symbol fails.
	/// </summary>
	private bool IsLettersAndSpaces(string bankName) {
		string pattern = "^[a-zA-Z]*(\\s[a-zA-Z]*)*$";
		Regex regex = new Regex(pattern);
		return regex.IsMatch(bankName);
	}

	private void OnAnnounceYesV() {
		this.CloseAnnounce(true);
	}

	/// <summary>
	/// Hides the announcement, clears its text and drops every listener ShowAnnounce added; with
	/// openFirstTab it sends query type 1, as every caller here does.
	/// </summary>
	private void CloseAnnounce(bool openFirstTab) {
		this.m_AnnouncePageH.SetActive(false);
		this.m_AnnouncePageV.SetActive(false);
		this.m_AnnounceValueTextH.text = string.Empty;
		this.m_AnnounceValueTextV.text = string.Empty;
		this.m_AnnounceYesButtonH.onClick.RemoveAllListeners();
		this.m_AnnounceYesButtonV.onClick.RemoveAllListeners();
		this.m_AnnounceCloseButtonH.onClick.RemoveAllListeners();
		this.m_AnnounceCloseButtonV.onClick.RemoveAllListeners();
		this.m_AccounceScrollRectH.onValueChanged.RemoveAllListeners();
		this.m_AccounceScrollRectV.onValueChanged.RemoveAllListeners();
		if (openFirstTab) {
			LMMonoSingleton<LobbyManager>.GetInstance().SendSS_CMD_QUERY_BANK(1, this.isLobby, this.tbcode);
		}
	}

	/// <summary>
	/// Same steps as ShowBankPage; callers can use either entry point.
	/// </summary>
	public void OpenBankPage(bool isFromGame, bool lobby = true, string code = "", bool mustVertical = false) {
        if (LoginManager.IsSkin11) {
            this.GetComponent<UIWhirlScp>().enabled = false;
        }

        this.m_bIsFromGameIn = isFromGame;
		this.isLobby = lobby;
		this.tbcode = code;

		if (isFromGame) {
			this.m_BankTapArrayH[1].gameObject.SetActive(false);
			this.m_BankTapArrayV[1].gameObject.SetActive(false);

			this.m_BankTapArrayH[2].gameObject.SetActive(false);
			this.m_BankTapArrayV[2].gameObject.SetActive(false);

			this.m_BankTapArrayH[1].transform.parent.GetComponent<Image>().enabled = false;
			this.m_BankTapArrayV[1].transform.parent.GetComponent<Image>().enabled = false;

			this.m_WithdrawSubmitH.gameObject.SetActive(false);
			this.m_WithdrawSubmitV.gameObject.SetActive(false);
		}
		LMMonoSingleton<GlobalEventNotify>.GetInstance().AddEventListener(EVENT_BANK_QUERY, new GlobalEventCallback(this.OnQueryBankEvent));
		LMMonoSingleton<GlobalEventNotify>.GetInstance().AddEventListener(EVENT_BANK_SUBMIT, new GlobalEventCallback(this.OnBankSubmitEvent));
		LMMonoSingleton<GlobalEventNotify>.GetInstance().AddEventListener(EVENT_BANK_RULE, new GlobalEventCallback(this.OnBankRuleEvent));

		this.GetComponent<UIWhirlScp>().enabled = LoginManager.IsVerticalMode;
		this._mustVertical = mustVertical;
        if (mustVertical) {
            this.GetComponent<UIWhirlScp>().enabled = true;
        }
		CS_CMD_BANK_RULE cs_CMD_BANK_RULE = new CS_CMD_BANK_RULE();
		cs_CMD_BANK_RULE.cmd = 98;
		CS_CMD_BANK_RULE_body cs_CMD_BANK_RULE_body = new CS_CMD_BANK_RULE_body();
		cs_CMD_BANK_RULE_body.ruleType = 0;
		cs_CMD_BANK_RULE.body = cs_CMD_BANK_RULE_body;
		CS_CMD_BANK_RULE o = cs_CMD_BANK_RULE;
		string value = JsonUtility.ToJson(o);
		Network.SendDataToNetwork(value, false);
	}

	/// <summary>
	/// Trims the ends and removes thousands commas before parsing, so a formatted 1,500 becomes
	/// 1500.
	/// </summary>
	private long ParseAmount(string value) {
		string text = value.Trim().Replace(",", string.Empty);
		long result = -1L;
		if (long.TryParse(text, out result)) {
			return result;
		} else {
			return result;
		}
	}

	/// <summary>
	/// Uses its own click-interval key, separate from deposit; the amount must be present, parse to
	/// zero or more and not exceed the cached balance.
	/// </summary>
	private void OnWithdrawSubmit() {
		if (!this.CheckClickInterval("TIME_CLICL_WITHDRAW")) {
			return;
		}
		string text = null;
		if (!this.IsNotBlank(this.m_WithdrawAmountH.text)) {
			text = (LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_BANK_WITHDRAW_WITHDRAWAMOUNT) + LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_CHECK_STRING_NOT_NULL));
		} else if (this.ParseAmount(this.m_WithdrawAmountH.text) < 0L) {
			text = (LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_BANK_WITHDRAW_WITHDRAWAMOUNT) + LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_CHECK_STRING_MUST_NUMBER));
		}
		if (text == null) {
			long num = this.ParseAmount(this.m_WithdrawAmountH.text);
			// E.g. a cached balance of 5000 and an entered 6,000 gives 6000 > 5000, producing the
			// amount > balance message and no request.
			if (num > this.mQueryWithdrawCache.body.balance) {
				text = (LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_BANK_WITHDRAW_WITHDRAWAMOUNT) + " > " + LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_BANK_WITHDRAW_BALANCE));
			} else {
				LMMonoSingleton<LobbyManager>.GetInstance().SendSS_CMD_DOING_WITHDRAW(num);
			}
		}
		if (text != null) {
			GameObject gameObject = UIManager.OpenPage(UIManager.S_BIRDS_PARTY_RULE, false);
			if (gameObject != null) {
				UITipsPage component = gameObject.GetComponent<UITipsPage>();
				if (component != null) {
					component.OpenTipsPage(text, 1f);
				}
			}
		}
	}

	private void OnAccountNumberVChanged(string accountNumber) {
		this.m_InsertAccountNumberH.text = accountNumber;
	}

	/// <summary>
	/// Delegate.Remove with a new delegate works because delegates compare equal by target and
	/// method.
	/// </summary>
	private void OnDestroy() {
		this.m_InsertAccountNameH.onValidateInput = (InputField.OnValidateInput)Delegate.Remove(this.m_InsertAccountNameH.onValidateInput, new InputField.OnValidateInput(this.ValidateAccountNameChar));
		this.m_InsertAccountNameV.onValidateInput = (InputField.OnValidateInput)Delegate.Remove(this.m_InsertAccountNameV.onValidateInput, new InputField.OnValidateInput(this.ValidateAccountNameChar));

		this.m_BackButtonH = null;
		this.m_BackButtonV = null;
		this.m_BankTapArrayH = null;
		this.m_BankTapArrayV = null;
		// Unregisters the same handlers ShowBankPage/OpenBankPage added, so replies stop reaching
		// this page after it is gone.
		LMMonoSingleton<GlobalEventNotify>.GetInstance().RemoveEventListener(EVENT_BANK_QUERY, new GlobalEventCallback(this.OnQueryBankEvent));
		LMMonoSingleton<GlobalEventNotify>.GetInstance().RemoveEventListener(EVENT_BANK_SUBMIT, new GlobalEventCallback(this.OnBankSubmitEvent));
		LMMonoSingleton<GlobalEventNotify>.GetInstance().RemoveEventListener(EVENT_BANK_RULE, new GlobalEventCallback(this.OnBankRuleEvent));
	}

	/// <summary>
	/// Returns yyyy-MM-dd only when the text parses and contains a yyyy-m-d shaped run of digits
	/// anywhere in it; otherwise null.
	/// </summary>
	public string ConvertDate(string value) {
		DateTime dateTime;
		if (DateTime.TryParse(value, out dateTime)) {
			string pattern = "(\\d{4})-(\\d{1,2})-(\\d{1,2})";
			Regex regex = new Regex(pattern);
			if (regex.IsMatch(value)) {
				return dateTime.ToString("yyyy-MM-dd");
			}
			return null;
		} else {
			return null;
        }
    }

	private void OnAccountNumberHChanged(string accountNumber) {
		this.m_InsertAccountNumberV.text = accountNumber;
	}

	/// <summary>
	/// Close callback for the insert-bank success box: hides the insert page in both layouts and
	/// reloads the first tab.
	/// </summary>
	private void OnInsertBankOkClose(MessageBoxResult timerHandle) {
		Debug.LogError("inserBanskcallBack:");
		this.m_InsertBankPageH.gameObject.SetActive(false);
		this.m_InsertBankPageV.gameObject.SetActive(false);
		UIManager.RemovePageByName(UIManager.S_MESSAGEBOX);
		LMMonoSingleton<LobbyManager>.GetInstance().SendSS_CMD_QUERY_BANK(1, this.isLobby, this.tbcode);
	}

	private void OnAccountNameVEndEdit(string accountName) {
		this.m_InsertAccountNameH.text = accountName;
	}

	/// <summary>
	/// Checks in order: name not blank, name letters and spaces, number not blank, number all
	/// digits, then the number's length for the chosen bank; the first failure becomes the tip
	/// text.
	/// </summary>
	private void OnInsertBankSubmit() {
		string text = null;
		if (!this.IsNotBlank(this.m_InsertAccountNameH.text)) {
			text = (LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_BANK_NEW_ACCOUNT_NAME) + " " + LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_CHECK_STRING_NOT_NULL));
		} else if (!this.IsLettersAndSpaces(this.m_InsertAccountNameH.text)) {
			text = (LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_BANK_NEW_ACCOUNT_NAME) + " " + LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_CHECK_STRING_MUST_CHARACTER));
		} else if (!this.IsNotBlank(this.m_InsertAccountNumberH.text)) {
			text = (LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_BANK_NEW_ACCOUNT_NUMBER) + " " + LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_CHECK_STRING_NOT_NULL));
		} else if (!this.IsNumber(this.m_InsertAccountNumberH.text)) {
			text = (LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_BANK_NEW_ACCOUNT_NUMBER) + " " + LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_CHECK_STRING_MUST_NUMBER));
		} else {
			// No bank chosen, or a name not in the length list, ends the submit with no message.
			string text2 = this.m_InsertBankNameH.mCurText.text;
			if (string.IsNullOrEmpty(text2)) {
				return;
			}

			int num = -1;
			// Takes the first entry whose name compares equal to the dropdown text.
			for (int i = 0; i < this._bankNameAndLengthInfo.Length; i++) {
				if (this._bankNameAndLengthInfo[i].bankName.CompareTo(text2) == 0) {
					num = i;
					break;
				}
			}
			if (num == -1) {
				return;
			}
			int accNumberLength = this._bankNameAndLengthInfo[num].accNumberLength;
			if (!this.IsLengthMatch(this.m_InsertAccountNumberH.text, accNumberLength)) {
				// The localized text has its {BANKNAME} and {LENGTH} placeholders filled, e.g. a
				// required length of 10 puts 10 in place of {LENGTH}.
				text = LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_BANK_INSERT_BANK_ACCNUMBER_LENGTH);
				text = text.Replace("{BANKNAME}", text2);
				text = text.Replace("{LENGTH}", accNumberLength.ToString());
			}
		}
		if (text == null) {
			// The bank name is read again from the dropdown text and the account number is trimmed
			// before sending.
			bankInfo bankInfo = new bankInfo();
			bankInfo.bankName = this.m_InsertBankNameH.mCurText.text;
			bankInfo.accNumber = this.m_InsertAccountNumberH.text.Trim();
			bankInfo.accName = this.m_InsertAccountNameH.text;
			LMMonoSingleton<LobbyManager>.GetInstance().SendSS_CMD_INSERT_BANK(bankInfo);
		} else {
			GameObject gameObject = UIManager.OpenPage(UIManager.S_BIRDS_PARTY_RULE, false);
			if (gameObject != null) {
				UITipsPage component = gameObject.GetComponent<UITipsPage>();
				if (component != null) {
					component.OpenTipsPage(text, 1f);
				}
			}
		}
	}

	/// <summary>
	/// Closes the bank page and the page registered as S_NEWTAKECOINPATH, then calls
	/// LobbyManager.ResetNum.
	/// </summary>
	private void OnBackClick() {
		LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(SoundId.UI_NORMAL_BTN_CLOSE);
		UIManager.RemovePageByName(UIManager.S_NEWTAKECOINPATH);
		UIManager.RemovePageByName(UIManager.S_BANK_VERTICAL);
		LMMonoSingleton<LobbyManager>.GetInstance().ResetNum();
	}

	/// <summary>
	/// Rebuilds the bonus rows from the reply, one H and one V copy per entry, both at scale 1,
	/// with date, amount and bonus written as text.
	/// </summary>
	private void ShowBonus(SC_CMD_QUERY_BANK_BONUS response) {
		this.ClearBonusItems();
		GameObject gameObject = null;
		for (int i = 0; i < response.body.bonus.Length; i++) {
			gameObject = UnityEngine.Object.Instantiate<GameObject>(this.m_BonusItemTemplateH);
			gameObject.SetActive(true);
			gameObject.transform.SetParent(this.m_BonusItemContentH.transform);
			gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
			gameObject.transform.localPosition = Vector3.zero;
			gameObject.transform.Find("date").GetComponent<Text>().text = response.body.bonus[i].time;
			gameObject.transform.Find("amount").GetComponent<Text>().text = response.body.bonus[i].amount.ToString();
			gameObject.transform.Find("bonus").GetComponent<Text>().text = response.body.bonus[i].bonus.ToString();
			gameObject = UnityEngine.Object.Instantiate<GameObject>(this.m_BonusItemTemplateV);
			gameObject.SetActive(true);
			gameObject.transform.SetParent(this.m_BonusItemContentV.transform);
			gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
			gameObject.transform.localPosition = Vector3.zero;
			gameObject.transform.Find("date").GetComponent<Text>().text = response.body.bonus[i].time;
			gameObject.transform.Find("amount").GetComponent<Text>().text = response.body.bonus[i].amount.ToString();
			gameObject.transform.Find("bonus").GetComponent<Text>().text = response.body.bonus[i].bonus.ToString();
		}
	}

	/// <summary>
	/// On failure or a missing bank list the page registered as S_NEWTAKECOINPATH is closed and an
	/// error shown; otherwise both dropdowns are refilled.
	/// </summary>
	private void OnQueryBankNameLength(SC_CMD_QUERY_BANK_NAME_LENGTH response) {
		if (!response.body.result) {
			UIManager.RemovePageByName(UIManager.S_NEWTAKECOINPATH);
			GameManager.Show_Msg(response.body.errmsg, GameManager.ENUM_SHOW_TYPE.enType_Box, string.Empty);
		} else {
			UIManager.RemovePageByName(UIManager.S_NETTIPSPAGE_DUOMINO);
			if (response.body.bank == null) {
				UIManager.RemovePageByName(UIManager.S_NEWTAKECOINPATH);
				GameManager.Show_Msg("Something Error", GameManager.ENUM_SHOW_TYPE.enType_Box, string.Empty);
			} else {
				this._bankNameAndLengthInfo = response.body.bank;
				this.m_InsertBankNameH.ClearValues();
				this.m_InsertBankNameV.ClearValues();
				for (int i = 0; i < this._bankNameAndLengthInfo.Length; i++) {
					// Entries with an empty name are left out of the dropdowns but stay in
					// _bankNameAndLengthInfo.
					if (!string.IsNullOrEmpty(this._bankNameAndLengthInfo[i].bankName)) {
						this.m_InsertBankNameH.AddValue(this._bankNameAndLengthInfo[i].bankName);
						this.m_InsertBankNameV.AddValue(this._bankNameAndLengthInfo[i].bankName);
					}
				}
			}
		}
	}

	/// <summary>
	/// Caches the reply for the balance check in OnWithdrawSubmit, fills both layouts and shows
	/// only the withdraw page.
	/// </summary>
	private void ShowWithdraw(SC_CMD_QUERY_BANK_WITHDRAW withdraw) {
		this.ClearWithdrawPage();
		this.mQueryWithdrawCache = withdraw;
		this.m_WithdrawBankNameH.text = withdraw.body.bank.bankName;
		this.m_WithdrawBankNameV.text = withdraw.body.bank.bankName;
		this.m_WithdrawAccountNumberH.text = withdraw.body.bank.accNumber;
		this.m_WithdrawAccountNumberV.text = withdraw.body.bank.accNumber;
		this.m_WithdrawAccountNameH.text = withdraw.body.bank.accName;
		this.m_WithdrawAccountNameV.text = withdraw.body.bank.accName;
		this.m_WithdrawBalanceH.text = StringUtils.FormatBalanceStr(withdraw.body.balance);
		this.m_WithdrawBalanceV.text = StringUtils.FormatBalanceStr(withdraw.body.balance);
		this.m_WithdrawPasswordH.text = string.Empty;
		this.m_WithdrawPasswordV.text = string.Empty;
		this.m_WithdrawAmountH.text = string.Empty;
		this.m_WithdrawAmountV.text = string.Empty;

		this.m_WithdrawPageH.gameObject.SetActive(true);
		this.m_WithdrawPageV.gameObject.SetActive(true);
		this.m_DepositPageH.gameObject.SetActive(false);
		this.m_DepositPageV.gameObject.SetActive(false);
		this.m_HistoryPageH.gameObject.SetActive(false);
		this.m_HistoryPageV.gameObject.SetActive(false);
	}

	/// <summary>
	/// Restores landscape-only autorotation only when OnEnable changed it, then removes the
	/// listeners OnEnable added.
	/// </summary>
	private void OnDisable() {
		if (this.m_bIsFromGameIn && this._havenChangeAutoRotate) {
            Screen.orientation = ScreenOrientation.AutoRotation;
            Screen.autorotateToPortrait = false;
            Screen.autorotateToLandscapeLeft = true;
            Screen.autorotateToLandscapeRight = true;
            Screen.autorotateToPortraitUpsideDown = false;
		}
		Debug.LogError("removeClick");
		// A new UnityAction for the same method still matches the registered one, so
		// RemoveListener finds it.
		this.m_BackButtonH.onClick.RemoveListener(new UnityAction(this.OnBackClick));
		this.m_BackButtonV.onClick.RemoveListener(new UnityAction(this.OnBackClick));
		for (int i = 0; i < this.m_BankTapArrayH.Length; i++) {
			EventTriggerListener eventTriggerListener = EventTriggerListener.Get(this.m_BankTapArrayH[i].gameObject);
			eventTriggerListener.onClick = (EventTriggerListener.PointerHandler)Delegate.Remove(eventTriggerListener.onClick, new EventTriggerListener.PointerHandler(this.OnBankTabClick));
			EventTriggerListener eventTriggerListener2 = EventTriggerListener.Get(this.m_BankTapArrayV[i].gameObject);
			eventTriggerListener2.onClick = (EventTriggerListener.PointerHandler)Delegate.Remove(eventTriggerListener2.onClick, new EventTriggerListener.PointerHandler(this.OnBankTabClick));
		}
	}

	/// <summary>
	/// False for null, empty or whitespace-only text.
	/// </summary>
	private bool IsNotBlank(string value) {
		if (value == null) {
			return false;
		}
		if (value.Trim().Length < 1) {
			return false;
		}
		return true;
	}

	/// <summary>
	/// Handles one submit reply per event, in the order insert, deposit, withdraw; a failure shows
	/// the server error and leaves the text empty so no second box opens.
	/// </summary>
	private void OnBankSubmitEvent(int eventId, object eventArgs) {
		UIManager.RemovePageByName(UIManager.S_NETTIPSPAGE_DUOMINO);
		BankResultEventData submit = (BankResultEventData)eventArgs;
		string text = string.Empty;
		Debug.LogError(string.Concat(new object[]
		{
			"insertBack:",
			submit.insertBankMsg,
			":",
			submit.depositMsg,
			":",
			submit.withdrawMsg
		}));
		bool isInsertBankOk = false;
		if (submit.insertBankMsg != null) {
			Debug.LogError("inserBansk:" + submit.insertBankMsg.body.result);
			if (submit.insertBankMsg.body.result) {
				isInsertBankOk = true;
				text = LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_BANK_INSERT_BANK_OK);
			} else {
				text = string.Empty;
				GameManager.Show_Msg(submit.insertBankMsg.body.errmsg, GameManager.ENUM_SHOW_TYPE.enType_Box, string.Empty);
			}
		} else if (submit.depositMsg != null) {
			if (submit.depositMsg.body.result) {
				text = LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_BANK_DOING_DEPOSIT_OK);
				// After a successful deposit or withdraw both tab-2 objects are clicked, which
				// sends the tab-2 query again so that list is refreshed.
				this.OnBankTabClick(this.m_BankTapArrayH[2].gameObject, null);
				this.OnBankTabClick(this.m_BankTapArrayV[2].gameObject, null);
			} else {
				text = string.Empty;
				GameManager.Show_Msg(submit.depositMsg.body.errmsg, GameManager.ENUM_SHOW_TYPE.enType_Box, string.Empty);
			}
		} else if (submit.withdrawMsg != null) {
			if (submit.withdrawMsg.body.result) {
				text = LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_BANK_DOING_WITHDRAW_OK);
				this.OnBankTabClick(this.m_BankTapArrayH[2].gameObject, null);
				this.OnBankTabClick(this.m_BankTapArrayV[2].gameObject, null);
			} else {
				text = string.Empty;
				GameManager.Show_Msg(submit.withdrawMsg.body.errmsg, GameManager.ENUM_SHOW_TYPE.enType_Box, string.Empty);
			}
		}
		if (!string.IsNullOrEmpty(text)) {
			GameObject gameObject = UIManager.OpenPage(UIManager.S_MESSAGEBOX, false);
			if (gameObject != null) {
				UIMessageBoxPage component = gameObject.GetComponent<UIMessageBoxPage>();
				if (component != null) {
					// Only a successful bank insert uses OnInsertBankOkClose, which also hides the
					// insert page and reloads the first tab.
					if (isInsertBankOk) {
						component.Init(MessageBoxType.enMessageBoxType_OK, LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_NOTICE_TITLE), text, new MessageBoxCallback(this.OnInsertBankOkClose));
					} else {
						component.Init(MessageBoxType.enMessageBoxType_OK, LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_NOTICE_TITLE), text, new MessageBoxCallback(this.OnMessageBoxClose));
					}
				}
			}
		}
	}

	/// <summary>
	/// Writes the dropdown's shown text directly, so the V choice reaches the H dropdown that
	/// OnInsertBankSubmit reads.
	/// </summary>
	private void OnBankNameVChanged(string bankName) {
		this.m_InsertBankNameH.mCurText.text = bankName;
	}
}
