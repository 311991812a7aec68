/*
 * Drives a bank panel with tabs for registering a bank account, depositing, withdrawing and
 * viewing history, plus a deposit bonus list. Each user action either validates local input and
 * sends a request through the LobbyManager singleton, or sends a query whose reply comes back
 * through GlobalEventNotify events 20 and 21. OnHandleQueryBankEvent routes query replies to a
 * filler method for one sub-page, and OnHandleInsertBankEvent reports insert, deposit and withdraw
 * results in a message box. The withdraw reply is cached so its balance can bound a later
 * withdraw. The bank-name list is cached so account-number lengths can be checked before
 * inserting.
 */
using System;
using System.Globalization;
using System.Text.RegularExpressions;
using ClientProto;
using SpringGUI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Listeners for the back button and tabs live only while the component is enabled, while the event
/// and input-validation hooks live from OpenBankPage or Start until OnDestroy.
/// </summary>
public class UIBankPage : MonoBehaviour
{
	/// <summary>
	/// Forwarded with tbcode on every SendSS_CMD_QUERY_BANK call; OpenBankPage overwrites both.
	/// </summary>
	private bool isLobby = true;

	private string tbcode = string.Empty;

	[SerializeField]
	private Button mBackButton;

	[SerializeField]
	private Button[] mBankTapArray;

	[SerializeField]
	private GameObject mInsertBankPage;

	[SerializeField]
	private GameObject mDepositBonusPage;

	[SerializeField]
	private GameObject mDepositPage;

	[SerializeField]
	private GameObject mWithdrawPage;

	[SerializeField]
	private GameObject mHistoryPage;

	[SerializeField]
	private UITakeCoinInputNumPage mInputNumPage;

	[SerializeField]
	private Button mDepositBonusBtn;

	[SerializeField]
	private Button mDepositSubmit;

	[SerializeField]
	private Text mDepositYourBankName;

	[SerializeField]
	private Text mDepositYourAccountNumber;

	[SerializeField]
	private Text mDepositYourAccountName;

	[SerializeField]
	private Text mDepositTransToBankName;

	[SerializeField]
	private Text mDepositTransToAccountNumber;

	[SerializeField]
	private Text mDepositTransToAccountName;

	[SerializeField]
	private DatePicker mDepositDate;

	[SerializeField]
	private Text mDepositAmount;

	private string mDepositValueCache = string.Empty;

	[SerializeField]
	private Button mInsertBankSubmit;

	[SerializeField]
	private UIDropDown mInsertBankName;

	[SerializeField]
	private InputField mInsertAccountNumber;

	[SerializeField]
	private InputField mInsertAccountName;

	[SerializeField]
	private Button mWithdrawSubmit;

	[SerializeField]
	private Text mWithdrawBankName;

	[SerializeField]
	private Text mWithdrawAccountNumber;

	[SerializeField]
	private Text mWithdrawAccountName;

	[SerializeField]
	private Text mWithdrawBalance;

	[SerializeField]
	private InputField mWithdrawPassword;

	[SerializeField]
	private Text mWithdrawAmount;

	private string mWithdrawValueCache = string.Empty;

	/// <summary>
	/// Latest withdraw query reply; OnWithdrawSubmit reads its balance, so a withdraw is only
	/// checked against the figures last shown on the withdraw page.
	/// </summary>
	private ClientProto.SC_CMD_QUERY_BANK_WITHDRAW mQueryWithdrawCache;

	[SerializeField]
	private GameObject mHistoryItemTemplate;

	[SerializeField]
	private GameObject mHistoryItemContent;

	[SerializeField]
	private Button mHistoryRefreshBtn;

	[SerializeField]
	private Button mBonusClose;

	[SerializeField]
	private GameObject mBonusItemTemplate;

	[SerializeField]
	private GameObject mBonusItemContent;

	private bool m_bIsFromGameIn;

	/// <summary>
	/// Filled from the name-length reply and searched by exact bank name in OnInsertBankSubmit;
	/// entries with empty names are kept here even though they are left out of the dropdown.
	/// </summary>
	private bankNameLengthInfo[] _bankNameAndLengthInfo;

	/// <summary>
	/// Minimum seconds between two deposit or two withdraw submits, enforced by Limit.
	/// </summary>
	private long m_LIntervalsTime = 60L;

	/// <summary>
	/// Walks children from last to first; Destroy is deferred to the end of the frame, so
	/// childCount does not change while the loop runs and the old rows still exist until then.
	/// </summary>
	private void ClearHistory()
	{
		for (int num = mHistoryItemContent.transform.childCount - 1; num >= 0; num--)
		{
			UnityEngine.Object.Destroy(mHistoryItemContent.transform.GetChild(num).gameObject);
		}
	}

	/// <summary>
	/// Start runs before the first frame update, so isLobby and tbcode set by OpenBankPage in the
	/// same frame the page is created are the values sent with this first query of kind 1.
	/// </summary>
	private void Start()
	{
		mHistoryRefreshBtn.onClick.AddListener(OnHistoryRefreshBtn);
		mDepositAmount.transform.parent.GetComponent<Button>().onClick.AddListener(OnDepositAmount);
		mWithdrawAmount.transform.parent.GetComponent<Button>().onClick.AddListener(OnWithdrawAmount);
		mDepositSubmit.onClick.AddListener(OnDepositSubmit);
		mInsertBankSubmit.onClick.AddListener(OnInsertBankSubmit);
		mWithdrawSubmit.onClick.AddListener(OnWithdrawSubmit);
		mDepositBonusBtn.onClick.AddListener(ShowDepositBonusPage);
		mBonusClose.onClick.AddListener(OnDepositBonusClose);
		LMMonoSingleton<LobbyManager>.GetInstance().SendSS_CMD_QUERY_BANK(1, isLobby, tbcode);
		mInputNumPage.Init();
		InputField inputField = mInsertAccountName;
		// Adds the letter-and-space filter to whatever validators the field already has; OnDestroy
		// removes the same method again.
		inputField.onValidateInput = (InputField.OnValidateInput)Delegate.Combine(inputField.onValidateInput, new InputField.OnValidateInput(ValidateAccountName));
	}

	/// <summary>
	/// Exact match only: a number one digit shorter or longer than expectLength both fail.
	/// </summary>
	private bool CheckBankLength(string curBankAccNumStr, int expectLength)
	{
		if (curBankAccNumStr.Length == expectLength)
		{
			return true;
		}
		return false;
	}

	private void OnWithdrawAmount()
	{
		// The keypad page is shared by the deposit and withdraw fields, so its OK handler is
		// reassigned on every open; it writes into whichever field opened it last.
		mInputNumPage.onInputOk = new UITakeCoinInputNumPage.HandleOnInputOk(OnWithdrawMoneyPageOK);
		mInputNumPage.OnNumButtonClick();
		mInputNumPage.gameObject.SetActive(true);
	}

	/// <summary>
	/// Checks run in a fixed order and the first failure sets the message: name not blank, name
	/// letters and whitespace only, number not blank, number digits only, then number length for
	/// the chosen bank.
	/// </summary>
	private void OnInsertBankSubmit()
	{
		UnityEngine.Debug.Log("aaab1");
		string text = null;
		if (!CheckStringIsValid(mInsertAccountName.text))
		{
			text = LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_BANK_NEW_ACCOUNT_NAME) + " " + LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_CHECK_STRING_NOT_NULL);
			UnityEngine.Debug.Log("aaab");
		}
		else if (!ValidateEnCharacterString(mInsertAccountName.text))
		{
			text = LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_BANK_NEW_ACCOUNT_NUMBER) + " " + LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_CHECK_STRING_MUST_CHARACTER);
			UnityEngine.Debug.Log("aaab2");
		}
		else if (!CheckStringIsValid(mInsertAccountNumber.text))
		{
			text = LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_BANK_NEW_ACCOUNT_NUMBER) + " " + LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_CHECK_STRING_NOT_NULL);
			UnityEngine.Debug.Log("aaab2");
		}
		else if (!ValidateNumberString(mInsertAccountNumber.text))
		{
			text = LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_BANK_NEW_ACCOUNT_NUMBER) + " " + LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_CHECK_STRING_MUST_NUMBER);
			UnityEngine.Debug.Log("aaa3b");
		}
		else
		{
			string text2 = mInsertBankName.mCurText.text;
			// An empty bank selection or a name not found in the cached list returns silently,
			// with no tip and no request.
			if (string.IsNullOrEmpty(text2))
			{
				return;
			}
			int num = -1;
			for (int i = 0; i < _bankNameAndLengthInfo.Length; i++)
			{
				if (_bankNameAndLengthInfo[i].bankName.CompareTo(text2) == 0)
				{
					num = i;
					break;
				}
			}
			if (num == -1)
			{
				return;
			}
			// For example, if the selected bank's entry has accNumberLength 10 and nine digits
			// were typed, the localized text has {BANKNAME} and {LENGTH} replaced by that bank's
			// name and 10.
			int accNumberLength = _bankNameAndLengthInfo[num].accNumberLength;
			UnityEngine.Debug.Log("BankLength:" + accNumberLength + ":" + _bankNameAndLengthInfo[num].bankName + ":" + mInsertAccountNumber.text + ":" + CheckBankLength(mInsertAccountNumber.text, accNumberLength));
			if (!CheckBankLength(mInsertAccountNumber.text, accNumberLength))
			{
				text = LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_BANK_INSERT_BANK_ACCNUMBER_LENGTH);
				text = text.Replace("{BANKNAME}", text2);
				text = text.Replace("{LENGTH}", accNumberLength.ToString());
			}
		}
		// A null message means every check passed; only then is the insert request sent, and its
		// reply arrives through event 21.
		if (text == null)
		{
			ClientProto.bankInfo bankInfo = new ClientProto.bankInfo();
			bankInfo.bankName = mInsertBankName.mCurText.text;
			bankInfo.accNumber = mInsertAccountNumber.text.Trim();
			bankInfo.accName = mInsertAccountName.text;
			LMMonoSingleton<LobbyManager>.GetInstance().SendSS_CMD_INSERT_BANK(bankInfo);
		}
		else
		{
			GameObject gameObject = UIManager.OpenPage(UIManager.S_BIRDS_PARTY_RULE, false);
			if (gameObject != null)
			{
				UITipsPage component = gameObject.GetComponent<UITipsPage>();
				if (component != null)
				{
					component.OpenTipsPage(text, 1f);
				}
			}
		}
	}

	private void OnWithdrawMoneyPageOK(long num)
	{
		mWithdrawAmount.text = StringUtils.FormatBalanceStr(num);
	}

	private void OnDepositMoneyPageOK(long num)
	{
		mDepositAmount.text = StringUtils.FormatBalanceStr(num);
	}

	/// <summary>
	/// When opened from a game, tabs 1 and 2 and the withdraw submit button are hidden, so only the
	/// remaining tabs can be used there.
	/// </summary>
	public void OpenBankPage(bool a_bIsFromGameIn, bool islobby = true, string code = "")
	{
		m_bIsFromGameIn = a_bIsFromGameIn;
		UnityEngine.Debug.Log("<color=#00ff00> bank Open </color>" + m_bIsFromGameIn);
		isLobby = islobby;
		tbcode = code;
		if (a_bIsFromGameIn)
		{
			mBankTapArray[1].gameObject.SetActive(value: false);
			mBankTapArray[2].gameObject.SetActive(value: false);
			mBankTapArray[1].transform.parent.GetComponent<Image>().enabled = false;
			mWithdrawSubmit.gameObject.SetActive(value: false);
		}
		// Query replies come in as event 20 and insert, deposit and withdraw results as event 21;
		// OnDestroy removes both listeners.
		LMMonoSingleton<GlobalEventNotify>.GetInstance().AddEventListener(20, new GlobalEventCallback(OnHandleQueryBankEvent));
		LMMonoSingleton<GlobalEventNotify>.GetInstance().AddEventListener(21, new GlobalEventCallback(OnHandleInsertBankEvent));
	}

	/// <summary>
	/// Returning '\0' makes the InputField drop the typed character, so only ASCII letters a–z, A–Z
	/// and space can be entered.
	/// </summary>
	private char ValidateAccountName(string text, int charIndex, char addedChar)
	{
		if ((97 <= addedChar && addedChar <= 122) || (65 <= addedChar && addedChar <= 90) || addedChar == ' ')
		{
			return addedChar;
		}
		return '\0';
	}

	private void OnDestroy()
	{
		InputField inputField = mInsertAccountName;
		inputField.onValidateInput = (InputField.OnValidateInput)Delegate.Remove(inputField.onValidateInput, new InputField.OnValidateInput(ValidateAccountName));
		mBackButton = null;
		mBankTapArray = null;
		LMMonoSingleton<GlobalEventNotify>.GetInstance().RemoveEventListener(20, new GlobalEventCallback(OnHandleQueryBankEvent));
		LMMonoSingleton<GlobalEventNotify>.GetInstance().RemoveEventListener(21, new GlobalEventCallback(OnHandleInsertBankEvent));
	}

	/// <summary>
	/// Clears the fields first, then fills them from the reply and makes the withdraw sub-page the
	/// only visible one of the three.
	/// </summary>
	private void handQueryBankWithdrawEvent(SC_CMD_QUERY_BANK_WITHDRAW msg)
	{
		SetDefaultWithdrawValue();
		// Stored for OnWithdrawSubmit's balance check.
		mQueryWithdrawCache = msg;
		mWithdrawBankName.text = msg.body.bank.bankName;
		mWithdrawAccountNumber.text = msg.body.bank.accNumber;
		mWithdrawAccountName.text = msg.body.bank.accName;
		mWithdrawBalance.text = StringUtils.FormatBalanceStr(msg.body.balance);
		mWithdrawPassword.text = string.Empty;
		mWithdrawAmount.text = string.Empty;
		mWithdrawPage.gameObject.SetActive(value: true);
		mDepositPage.gameObject.SetActive(value: false);
		mHistoryPage.gameObject.SetActive(value: false);
	}

	private void handQueryBankDepositEvent(SC_CMD_QUERY_BANK_DEPOSIT msg)
	{
		SetDefaultDepositValue();
		mDepositYourBankName.text = msg.body.yourBank.bankName;
		mDepositYourAccountNumber.text = msg.body.yourBank.accNumber;
		mDepositYourAccountName.text = msg.body.yourBank.accName;
		mDepositTransToBankName.text = msg.body.transToBan.bankName;
		mDepositTransToAccountNumber.text = msg.body.transToBan.accNumber;
		mDepositTransToAccountName.text = msg.body.transToBan.accName;
		// DateTime.Parse throws on a date string the current culture cannot read, which stops the
		// rest of this method.
		mDepositDate.SetDate(DateTime.Parse(msg.body.date));
		mDepositAmount.text = msg.body.depositAmount.ToString();
		mWithdrawPage.gameObject.SetActive(value: false);
		mDepositPage.gameObject.SetActive(value: true);
		mHistoryPage.gameObject.SetActive(value: false);
	}

	/// <summary>
	/// Throttles a button per PlayerPrefs key. The key holds whole seconds since 1970 from the last
	/// accepted click, and a missing key reads as "0", so the first click always passes. If the
	/// last stored value is 1000 and now is 1061, 61 &gt; 60 passes and 1061 is stored; at 1060 the
	/// click is refused. long.Parse throws if the stored string is not a number.
	/// </summary>
	private bool Limit(string key)
	{
		long num = long.Parse(PlayerPrefs.GetString(key, "0"));
		DateTime dateTime = new DateTime(1970, 1, 1, 0, 0, 0, DateTime.Now.Kind).AddSeconds(num);
		if (Convert.ToInt64((DateTime.Now - dateTime).TotalSeconds) > m_LIntervalsTime)
		{
			DateTime d = new DateTime(1970, 1, 1, 0, 0, 0, DateTime.Now.Kind);
			long value = Convert.ToInt64((DateTime.Now - d).TotalSeconds);
			PlayerPrefs.SetString(key, value.ToString());
			return true;
		}
		// A refused click shows a message box whose OK handler only closes it.
		string text = "The interval between two clicks of the button is one minute.";
		GameObject gameObject = UIManager.OpenPage(UIManager.S_MESSAGEBOX, false);
		if (gameObject != null)
		{
			UIMessageBoxPage component = gameObject.GetComponent<UIMessageBoxPage>();
			component.Init(MessageBoxType.enMessageBoxType_OK, "Please wait", text, new MessageBoxCallback(OnMessageBoxOKCallBack));
		}
		return false;
	}

	/// <summary>
	/// Because each word group may be empty, any mix of ASCII letters and whitespace matches,
	/// including leading or repeated spaces and the empty string.
	/// </summary>
	private bool ValidateEnCharacterString(string text)
	{
		string pattern = "^[a-zA-Z]*(\\s[a-zA-Z]*)*$";
		Regex regex = new Regex(pattern);
		return regex.IsMatch(text);
	}

	private void OnDepositAmount()
	{
		mInputNumPage.onInputOk = new UITakeCoinInputNumPage.HandleOnInputOk(OnDepositMoneyPageOK);
		mInputNumPage.OnNumButtonClick();
		mInputNumPage.gameObject.SetActive(true);
	}

	/// <summary>
	/// A failed reply or a missing bank array removes the S_NEWTAKECOINPATH page, the same page
	/// CloseBank removes, and shows an error instead of filling the dropdown.
	/// </summary>
	private void handQueryBankNameAndLengthEvent(SC_CMD_QUERY_BANK_NAME_LENGTH msg)
	{
		if (!msg.body.result)
		{
			UIManager.RemovePageByName(UIManager.S_NEWTAKECOINPATH);
			GameManager.Show_Msg(msg.body.errmsg, GameManager.ENUM_SHOW_TYPE.enType_Box, string.Empty);
			return;
		}
		UIManager.RemovePageByName(UIManager.S_NETTIPSPAGE_DUOMINO);
		if (msg.body.bank == null)
		{
			UIManager.RemovePageByName(UIManager.S_NEWTAKECOINPATH);
			GameManager.Show_Msg("Something Error", GameManager.ENUM_SHOW_TYPE.enType_Box, string.Empty);
			return;
		}
		// The cached array must be set before the dropdown is filled, since OnInsertBankSubmit
		// looks up the selected dropdown text in it.
		_bankNameAndLengthInfo = msg.body.bank;
		mInsertBankName.ClearValues();
		for (int i = 0; i < _bankNameAndLengthInfo.Length; i++)
		{
			if (!string.IsNullOrEmpty(_bankNameAndLengthInfo[i].bankName))
			{
				mInsertBankName.AddValue(_bankNameAndLengthInfo[i].bankName);
			}
		}
	}

	private void SetDefaultWithdrawValue()
	{
		mWithdrawBankName.text = string.Empty;
		mWithdrawAccountNumber.text = string.Empty;
		mWithdrawAccountName.text = string.Empty;
		mWithdrawBalance.text = string.Empty;
		mWithdrawPassword.text = string.Empty;
		mWithdrawAmount.text = string.Empty;
	}

	private void ShowInfoBox(string strContent)
	{
		string text = LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_NOTICE_TITLE);
		GameObject gameObject = UIManager.OpenPage(UIManager.S_MESSAGEBOX, false);
		if (gameObject != null)
		{
			UIMessageBoxPage component = gameObject.GetComponent<UIMessageBoxPage>();
			if (component != null)
			{
				component.Init(MessageBoxType.enMessageBoxType_OK, text, strContent, new MessageBoxCallback(OnCommonMessageBoxOKCallback));
			}
		}
	}

	/// <summary>
	/// Undoes the listeners OnEnable adds, so disabling and re-enabling the page does not attach
	/// OnBankTap or CloseBank twice.
	/// </summary>
	private void OnDisable()
	{
		UnityEngine.Debug.LogError("removeClick");
		mBackButton.onClick.RemoveListener(CloseBank);
		for (int i = 0; i < mBankTapArray.Length; i++)
		{
			EventTriggerListener.Get(mBankTapArray[i].gameObject).onClick -= new EventTriggerListener.PointerHandler(OnBankTap);
		}
	}

	/// <summary>
	/// Only the first non-null message among insert, deposit and withdraw is handled. Failures show
	/// the server's errmsg and leave strContent empty, which skips the message box below.
	/// </summary>
	private void OnHandleInsertBankEvent(int id, object param)
	{
		UIManager.RemovePageByName(UIManager.S_NETTIPSPAGE_DUOMINO);
		BankResultEventData eventData = (BankResultEventData)param;
		string strContent = string.Empty;
		UnityEngine.Debug.LogError("insertBack:" + eventData.insertBankMsg + ":" + eventData.depositMsg + ":" + eventData.withdrawMsg);
		bool result = false;
		if (eventData.insertBankMsg != null)
		{
			UnityEngine.Debug.LogError("inserBansk:" + eventData.insertBankMsg.body.result);
			if (eventData.insertBankMsg.body.result)
			{
				// Only a successful insert sets result, which routes OK to InserBanskcallBack so
				// the insert page closes and the bank is queried again.
				result = true;
				strContent = LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_BANK_INSERT_BANK_OK);
			}
			else
			{
				strContent = string.Empty;
				GameManager.Show_Msg(eventData.insertBankMsg.body.errmsg, GameManager.ENUM_SHOW_TYPE.enType_Box, string.Empty);
			}
		}
		else if (eventData.depositMsg != null)
		{
			if (eventData.depositMsg.body.result)
			{
				strContent = LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_BANK_DOING_DEPOSIT_OK);
				// After a successful deposit or withdraw the third tab is selected again, which
				// also sends a fresh query for it.
				OnBankTap(mBankTapArray[2].gameObject, null);
			}
			else
			{
				strContent = string.Empty;
				GameManager.Show_Msg(eventData.depositMsg.body.errmsg, GameManager.ENUM_SHOW_TYPE.enType_Box, string.Empty);
			}
		}
		else if (eventData.withdrawMsg != null)
		{
			if (eventData.withdrawMsg.body.result)
			{
				strContent = LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_BANK_DOING_WITHDRAW_OK);
				OnBankTap(mBankTapArray[2].gameObject, null);
			}
			else
			{
				strContent = string.Empty;
				GameManager.Show_Msg(eventData.withdrawMsg.body.errmsg, GameManager.ENUM_SHOW_TYPE.enType_Box, string.Empty);
			}
		}
		if (string.IsNullOrEmpty(strContent))
		{
			return;
		}
		GameObject gameObject = UIManager.OpenPage(UIManager.S_MESSAGEBOX, false);
		if (!(gameObject != null))
		{
			return;
		}
		UIMessageBoxPage component = gameObject.GetComponent<UIMessageBoxPage>();
		if (!(component != null))
		{
			return;
		}
		if (result)
		{
			component.Init(MessageBoxType.enMessageBoxType_OK, LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_NOTICE_TITLE), strContent, new MessageBoxCallback(InserBanskcallBack));
		}
		else
		{
			component.Init(MessageBoxType.enMessageBoxType_OK, LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_NOTICE_TITLE), strContent, new MessageBoxCallback(OnCommonMessageBoxOKCallback));
		}
	}

	/// <summary>
	/// Requires at least one character and digits 0–9 only, so spaces or separators fail.
	/// </summary>
	private bool ValidateNumberString(string text)
	{
		string pattern = "^[0-9]+$";
		Regex regex = new Regex(pattern);
		return regex.IsMatch(text);
	}

	/// <summary>
	/// Returns a yyyy-MM-dd string only if the text parses under the current culture and also
	/// contains a d/d/yyyy-shaped part; the regex is unanchored, so that part may be anywhere in
	/// the string. Any other input gives null.
	/// </summary>
	public string GetDateText(string date)
	{
		DateTime result;
		if (DateTime.TryParse(date, out result))
		{
			Regex regex = new Regex("(\\d{1,2})/(\\d{1,2})/(\\d{4})");
			if (regex.IsMatch(date))
			{
				return result.ToString("yyyy-MM-dd");
			}
			return null;
		}
		return null;
	}

	/// <summary>
	/// On success, the insert page is shown and the name-length query is sent only when the server
	/// asks for it; that reply then fills the bank dropdown.
	/// </summary>
	private void handle_QueryBankEvent(SC_CMD_QUERY_BANK msg)
	{
		if (!msg.body.result)
		{
			UIManager.RemovePageByName(UIManager.S_NETTIPSPAGE_DUOMINO);
			GameManager.Show_Msg(msg.body.errmsg, GameManager.ENUM_SHOW_TYPE.enType_Box, string.Empty);
		}
		else if (msg.body.isShowInsertBank)
		{
			mInsertBankPage.gameObject.SetActive(value: true);
			LMMonoSingleton<LobbyManager>.GetInstance().SendSS_CMD_QUERY_BANK_NAME_LENGTH();
		}
	}

	/// <summary>
	/// Null, empty or whitespace-only text is invalid.
	/// </summary>
	private bool CheckStringIsValid(string str)
	{
		if (str == null)
		{
			return false;
		}
		if (str.Trim().Length < 1)
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// Strips commas and surrounding spaces before parsing, so "1,250" gives 1250. Unparsable text
	/// gives -1, and callers treat any negative value, including a typed "-5", as not a number.
	/// </summary>
	private long ConvStr2Num(string str)
	{
		string text = str.Trim().Replace(",", string.Empty);
		long result;
		if (long.TryParse(text, out result))
		{
			return result;
		}
		return -1L;
	}

	/// <summary>
	/// Rebuilds the history list from the template, one row per transaction. The template needs
	/// children named time, depositWithdraw, amount and status, and the clones must be activated
	/// because the template itself may be inactive.
	/// </summary>
	private void handQueryBankStatusEvent(SC_CMD_QUERY_BANK_STATUS msg)
	{
		ClearHistory();
		GameObject gameObject = null;
		for (int i = 0; i < msg.body.trans.Length; i++)
		{
			gameObject = UnityEngine.Object.Instantiate(mHistoryItemTemplate);
			gameObject.SetActive(value: true);
			gameObject.transform.SetParent(mHistoryItemContent.transform);
			gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
			gameObject.transform.localPosition = Vector3.zero;
			gameObject.transform.Find("time").GetComponent<Text>().text = msg.body.trans[i].time;
			gameObject.transform.Find("depositWithdraw").GetComponent<Text>().text = msg.body.trans[i].ket;
			gameObject.transform.Find("amount").GetComponent<Text>().text = msg.body.trans[i].nominal;
			gameObject.transform.Find("status").GetComponent<Text>().text = msg.body.trans[i].status;
		}
		mWithdrawPage.gameObject.SetActive(value: false);
		mDepositPage.gameObject.SetActive(value: false);
		mHistoryPage.gameObject.SetActive(value: true);
	}

	/// <summary>
	/// Runs when OK is pressed after a successful insert. It hides the insert form and re-sends the
	/// query of kind 1, so the page reflects the newly registered account.
	/// </summary>
	private void InserBanskcallBack(MessageBoxResult callbackData)
	{
		UnityEngine.Debug.LogError("inserBanskcallBack:");
		mInsertBankPage.gameObject.SetActive(value: false);
		UIManager.RemovePageByName(UIManager.S_MESSAGEBOX);
		LMMonoSingleton<LobbyManager>.GetInstance().SendSS_CMD_QUERY_BANK(1, isLobby, tbcode);
	}

	private void SetDefaultDepositValue()
	{
		mDepositYourBankName.text = string.Empty;
		mDepositYourAccountNumber.text = string.Empty;
		mDepositYourAccountName.text = string.Empty;
		mDepositTransToBankName.text = string.Empty;
		mDepositTransToAccountNumber.text = string.Empty;
		mDepositTransToAccountName.text = string.Empty;
		// The date picker resets to today rather than to an empty value.
		mDepositDate.SetDate(DateTime.Today);
		mDepositAmount.text = string.Empty;
	}

	/// <summary>
	/// The list is cleared before the query of kind 4 is sent, so old rows do not show while the
	/// reply is pending.
	/// </summary>
	private void ShowDepositBonusPage()
	{
		mDepositBonusPage.gameObject.SetActive(value: true);
		ClearDepositBonus();
		LMMonoSingleton<LobbyManager>.GetInstance().SendSS_CMD_QUERY_BANK(4, isLobby, tbcode);
	}

	/// <summary>
	/// Tab objects must be named with an integer: a tab named "2" sends query kind 3. Every sibling
	/// tab is first reset (Image hidden, Text black), then the pressed tab is highlighted (Image
	/// shown, Text white).
	/// </summary>
	private void OnBankTap(GameObject trigger, PointerEventData data)
	{
		UnityEngine.Debug.Log("银行切页");
		int num = int.Parse(trigger.name);
		Transform parent = trigger.transform.parent;
		for (int i = 0; i < parent.childCount; i++)
		{
			GameObject gameObject = parent.GetChild(i).Find("Image").gameObject;
			if (gameObject != null)
			{
				gameObject.SetActive(value: false);
			}
			GameObject gameObject2 = parent.GetChild(i).Find("Text").gameObject;
			if (gameObject2 != null)
			{
				Text component = gameObject2.GetComponent<Text>();
				if (component != null)
				{
					component.color = Color.black;
				}
			}
		}
		GameObject selectedImage = trigger.transform.Find("Image").gameObject;
		if (selectedImage != null)
		{
			selectedImage.SetActive(value: true);
		}
		GameObject gameObject3 = trigger.transform.Find("Text").gameObject;
		if (gameObject3 != null)
		{
			Text component2 = gameObject3.GetComponent<Text>();
			if (component2 != null)
			{
				component2.color = Color.white;
			}
		}
		LMMonoSingleton<LobbyManager>.GetInstance().SendSS_CMD_QUERY_BANK(num + 1, isLobby, tbcode);
	}

	/// <summary>
	/// Limit runs before validation, so a click refused for an empty or non-numeric amount still
	/// starts the one-minute wait.
	/// </summary>
	private void OnDepositSubmit()
	{
		if (!Limit("TIME_CLICL_DEPOSIT"))
		{
			return;
		}
		string text = null;
		if (!CheckStringIsValid(mDepositAmount.text))
		{
			text = LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_BANK_DEPOSIT_DEPOSITAMOUNT) + LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_CHECK_STRING_NOT_NULL);
		}
		else if (ConvStr2Num(mDepositAmount.text) < 0)
		{
			text = LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_BANK_DEPOSIT_DEPOSITAMOUNT) + LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_CHECK_STRING_MUST_NUMBER);
		}
		if (text == null)
		{
			// The picker date is sent as yyyy-MM-dd with the invariant culture, so the device's
			// locale does not change the format.
			LMMonoSingleton<LobbyManager>.GetInstance().SendSS_CMD_DOING_DEPOSIT(ConvStr2Num(mDepositAmount.text), mDepositDate.GetDate().ToString("yyyy-MM-dd", CultureInfo.InvariantCulture));
			return;
		}
		GameObject gameObject = UIManager.OpenPage(UIManager.S_BIRDS_PARTY_RULE, false);
		if (gameObject != null)
		{
			UITipsPage component = gameObject.GetComponent<UITipsPage>();
			if (component != null)
			{
				component.OpenTipsPage(text, 1f);
			}
		}
	}

	/// <summary>
	/// Same rebuild pattern as the history list; the bonus template needs children named date,
	/// amount and bonus.
	/// </summary>
	private void handQueryBankBonusEvent(SC_CMD_QUERY_BANK_BONUS msg)
	{
		ClearDepositBonus();
		GameObject gameObject = null;
		for (int i = 0; i < msg.body.bonus.Length; i++)
		{
			gameObject = UnityEngine.Object.Instantiate(mBonusItemTemplate);
			gameObject.SetActive(value: true);
			gameObject.transform.SetParent(mBonusItemContent.transform);
			gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
			gameObject.transform.localPosition = Vector3.zero;
			gameObject.transform.Find("date").GetComponent<Text>().text = msg.body.bonus[i].time;
			gameObject.transform.Find("amount").GetComponent<Text>().text = msg.body.bonus[i].amount.ToString();
			gameObject.transform.Find("bonus").GetComponent<Text>().text = msg.body.bonus[i].bonus.ToString();
		}
	}

	private void ClearDepositBonus()
	{
		for (int num = mBonusItemContent.transform.childCount - 1; num >= 0; num--)
		{
			UnityEngine.Object.Destroy(mBonusItemContent.transform.GetChild(num).gameObject);
		}
	}

	private void CloseBank()
	{
		UnityEngine.Debug.Log("关闭银行");
		LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(SoundId.UI_NORMAL_BTN_CLOSE);
		UIManager.RemovePageByName(UIManager.S_NEWTAKECOINPATH);
		LMMonoSingleton<LobbyManager>.GetInstance().ResetNum();
	}

	/// <summary>
	/// Handles only the first non-null reply, checked in the order bonus, deposit, withdraw,
	/// status, bank, name-length. The waiting tip page is removed for every reply.
	/// </summary>
	private void OnHandleQueryBankEvent(int id, object param)
	{
		UIManager.RemovePageByName(UIManager.S_NETTIPSPAGE_DUOMINO);
		BankQueryEventData eventData = (BankQueryEventData)param;
		UnityEngine.Debug.LogError("handQueryBankEvent" + (eventData.bonusMsg != null) + ":" + (eventData.depositMsg != null) + ":" + (eventData.withdrawMsg != null) + ":" + (eventData.statusMsg != null) + ":" + (eventData.bankMsg != null));
		if (eventData.bonusMsg != null)
		{
			handQueryBankBonusEvent(eventData.bonusMsg);
		}
		else if (eventData.depositMsg != null)
		{
			handQueryBankDepositEvent(eventData.depositMsg);
		}
		else if (eventData.withdrawMsg != null)
		{
			handQueryBankWithdrawEvent(eventData.withdrawMsg);
		}
		else if (eventData.statusMsg != null)
		{
			handQueryBankStatusEvent(eventData.statusMsg);
		}
		else if (eventData.bankMsg != null)
		{
			handle_QueryBankEvent(eventData.bankMsg);
		}
		else if (eventData.nameLengthMsg != null)
		{
			handQueryBankNameAndLengthEvent(eventData.nameLengthMsg);
		}
	}

	private static void OnMessageBoxOKCallBack(MessageBoxResult callbackData)
	{
		UIManager.RemovePageByName(UIManager.S_MESSAGEBOX);
	}

	private void OnDepositBonusClose()
	{
		mDepositBonusPage.gameObject.SetActive(value: false);
	}

	/// <summary>
	/// Amount checks use the balance cached from the last withdraw query: an amount equal to that
	/// balance is sent, and any larger amount shows a tip instead.
	/// </summary>
	private void OnWithdrawSubmit()
	{
		if (!Limit("TIME_CLICL_WITHDRAW"))
		{
			return;
		}
		string text = null;
		if (!CheckStringIsValid(mWithdrawAmount.text))
		{
			text = LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_BANK_WITHDRAW_WITHDRAWAMOUNT) + LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_CHECK_STRING_NOT_NULL);
		}
		else if (ConvStr2Num(mWithdrawAmount.text) < 0)
		{
			text = LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_BANK_WITHDRAW_WITHDRAWAMOUNT) + LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_CHECK_STRING_MUST_NUMBER);
		}
		if (text == null)
		{
			long num = ConvStr2Num(mWithdrawAmount.text);
			if (num > mQueryWithdrawCache.body.balance)
			{
				text = LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_BANK_WITHDRAW_WITHDRAWAMOUNT) + " > " + LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_BANK_WITHDRAW_BALANCE);
			}
			else
			{
				LMMonoSingleton<LobbyManager>.GetInstance().SendSS_CMD_DOING_WITHDRAW(num);
			}
		}
		if (text != null)
		{
			GameObject gameObject = UIManager.OpenPage(UIManager.S_BIRDS_PARTY_RULE, false);
			if (gameObject != null)
			{
				UITipsPage component = gameObject.GetComponent<UITipsPage>();
				if (component != null)
				{
					component.OpenTipsPage(text, 1f);
				}
			}
		}
	}

	/// <summary>
	/// Refresh re-selects the third tab, which re-sends that tab's query.
	/// </summary>
	private void OnHistoryRefreshBtn()
	{
		OnBankTap(mBankTapArray[2].gameObject, null);
	}

	/// <summary>
	/// Walks up and logs every ancestor name before the listeners are attached.
	/// </summary>
	private void OnEnable()
	{
		UnityEngine.Debug.Log("<color=#00ff00> bank enable </color> " + m_bIsFromGameIn);
		Transform parent = base.transform.parent;
		while (parent != null)
		{
			UnityEngine.Debug.LogError("parent:" + parent.name);
			parent = parent.parent;
		}
		mBackButton.onClick.AddListener(CloseBank);
		UnityEngine.Debug.LogError("addClick");
		for (int i = 0; i < mBankTapArray.Length; i++)
		{
			// EventTriggerListener.Get is used for each tab, and OnDisable removes the same
			// handler from each tab.
			EventTriggerListener.Get(mBankTapArray[i].gameObject).onClick += new EventTriggerListener.PointerHandler(OnBankTap);
		}
	}

	private void OnCommonMessageBoxOKCallback(MessageBoxResult callbackData)
	{
		UIManager.RemovePageByName(UIManager.S_MESSAGEBOX);
	}
}
