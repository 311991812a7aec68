/*
 * A Unity bank panel with a withdraw tab and a history tab, driven by server replies that arrive
 * as global events. OnEnable and OnDisable add and remove the close and tab click handlers.
 * OpenBankPage stores the lobby flag and code and subscribes to events 20 and 21, which is the
 * only place those listeners are added. Start sends the first bank query. A query reply goes
 * through HandleQueryBankResp, which either fills the withdraw form and caches its balance or
 * rebuilds the history list. A withdraw submit passes a one-minute PlayerPrefs cooldown and amount
 * checks before it is sent; its reply (event 21) shows a notice and re-queries history.
 */
using System;
using System.Text.RegularExpressions;
using ClientProto;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UIBankGartaroPage : MonoBehaviour
{
    /// <summary>
    /// Set by OpenBankPage and passed unchanged with every SendSS_CMD_QUERY_BANK call made by this
    /// page.
    /// </summary>
    protected bool isLobby = true;
    protected string tbcode = string.Empty;
    [SerializeField]
    protected Button mBackButton;
    [SerializeField]
    protected Button[] mBankTapArray;
    [SerializeField]
    protected GameObject mWithdrawPage;
    [SerializeField]
    protected GameObject mHistoryPage;
    [SerializeField]
    protected UITakeCoinInputNumPage mInputNumPage;

    [SerializeField]
    protected Button mWithdrawSubmit;
    [SerializeField]
    protected Text mWithdrawBalance;
    [SerializeField]
    protected InputField mWithdrawPassword;
    [SerializeField]
    protected Text mWithdrawAmount;
    /// <summary>
    /// Holds the last withdraw query reply. Submit compares the entered amount against its balance,
    /// so it relies on the withdraw form having been shown first.
    /// </summary>
    protected SC_CMD_QUERY_BANK_WITHDRAW mQueryWithdrawCache;

    [SerializeField]
    protected GameObject mHistoryItemTemplate;
    [SerializeField]
    protected GameObject mHistoryItemContent;
    [SerializeField]
    protected Button mHistoryRefreshBtn;

    protected string mDepositValueCache = string.Empty;
    protected string mWithdrawValueCache = string.Empty;

    /// <summary>
    /// Minimum number of seconds between two withdraw submits; IsValidateTime requires the gap to
    /// be strictly greater than this.
    /// </summary>
    protected long m_LIntervalsTime = 60;
    private void Update()
    {

    }

    
    /// <summary>
    /// Returns a yyyy-MM-dd string only when the input both parses as a DateTime under the current
    /// culture and contains a d/m/yyyy-shaped run somewhere, since the regex is unanchored.
    /// Otherwise it returns null.
    /// </summary>
    public string truncateDateTime(string str)
    {
        DateTime date_time;
        if (DateTime.TryParse(str, out date_time))
        {
            string reg = @"(\d{1,2})/(\d{1,2})/(\d{4})";
            Regex reg_ex = new Regex(reg);
            if (reg_ex.IsMatch(str))
            {
                return date_time.ToString("yyyy-MM-dd");
            }
            return null;
        }
        return null;
    }

    
    /// <summary>
    /// Same logic as truncateDateTime, with the same results for every input.
    /// </summary>
    public string truncateDateTime2(string str)
    {
        DateTime date_time;
        if (DateTime.TryParse(str, out date_time))
        {
            string reg = @"(\d{1,2})/(\d{1,2})/(\d{4})";
            Regex reg_ex = new Regex(reg);
            if (reg_ex.IsMatch(str))
            {
                return date_time.ToString("yyyy-MM-dd");
            }
            return null;
        }
        return null;
    }
    
    /// <summary>
    /// Logs every ancestor's name at error level, then subscribes to the close button and the tab
    /// clicks. OnDisable undoes this, so handlers do not pile up across enable cycles.
    /// </summary>
    protected virtual void OnEnable()
    {
        Transform tr = this.transform.parent;
        while (tr != null) {
            Debug.LogError("parent:" + tr.name);
            tr = tr.parent;
        }
        mBackButton.onClick.AddListener(OnCloseClick);
        Debug.LogError("addClick");
        for (int i = 0; i < mBankTapArray.Length; i++)
        {
            // Tabs are wired through EventTriggerListener so the handler receives the clicked
            // GameObject, whose name selects the query.
            EventTriggerListener.Get(mBankTapArray[i].gameObject).onClick += OnBankTapClick;
        }
    }

    /// <summary>
    /// Mirrors OnEnable and removes exactly the handlers it added.
    /// </summary>
    protected virtual void OnDisable()
    {
        Debug.LogError("removeClick");
        mBackButton.onClick.RemoveListener(OnCloseClick);
        for (int i = 0; i < mBankTapArray.Length; i++)
        {
            EventTriggerListener.Get(mBankTapArray[i].gameObject).onClick -= OnBankTapClick;
        }
    }

    /// <summary>
    /// Runs once. The parent of mWithdrawAmount must carry a Button, because clicking it opens the
    /// number pad.
    /// </summary>
    protected virtual void Start()
    {
        mHistoryRefreshBtn.onClick.AddListener(OnHistoryRefreshBtnClick);
        mWithdrawAmount.transform.parent.GetComponent<Button>().onClick.AddListener(this.OnWithdrawAmountEditBox);
        mWithdrawSubmit.onClick.AddListener(this.OnWithdrawAmountSubmitClick);
        // Query type 2 is the same type OnBankTapClick sends for a tab named "1".
        LobbyManager.GetInstance().SendSS_CMD_QUERY_BANK(2, isLobby, tbcode);
        mInputNumPage.Init();
    }

    /// <summary>
    /// Removes the event 20 and 21 listeners that OpenBankPage added.
    /// </summary>
    protected virtual void OnDestroy()
    {
        mBackButton = null;
        mBankTapArray = null;

        GlobalEventNotify.GetInstance().RemoveEventListener(20, HandleQueryBankResp);
        GlobalEventNotify.GetInstance().RemoveEventListener(21, HandleWithdrawBankResp);
    }
    /// <summary>
    /// True only for one or more ASCII digits with nothing else; an empty string gives false.
    /// </summary>
    private bool IsNumeric(string str)
    {
        string reg = @"^[0-9]+$";
        Regex reg_ex = new Regex(reg);
        return reg_ex.IsMatch(str);
    }
    /// <summary>
    /// Checks only the length against iLen, not whether the characters are digits.
    /// </summary>
    private bool IsNumber(string str,int iLen)
    {
        if (str.Length == iLen)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Hiding tabs deactivates the first two tab buttons, disables the Image on their shared parent
    /// and hides the submit button, so at least two tabs must exist.
    /// </summary>
    public virtual void OpenBankPage(bool isHideBankTap, bool isLobby = true, string tbcode = "")
    {
        Debug.LogError("OpenBankPage");
        this.isLobby = isLobby;
        this.tbcode = tbcode;
        if (isHideBankTap)
        {
            mBankTapArray[0].gameObject.SetActive(false);
            mBankTapArray[1].gameObject.SetActive(false);
            mBankTapArray[0].transform.parent.GetComponent<Image>().enabled = false;
            mWithdrawSubmit.gameObject.SetActive(false);
        }
        // Each call adds the listeners again; OnDestroy is the only place they are removed.
        GlobalEventNotify.GetInstance().AddEventListener(20, HandleQueryBankResp);
        GlobalEventNotify.GetInstance().AddEventListener(21, HandleWithdrawBankResp);
    }

    //处理银行申请提现响应.
    protected virtual void HandleWithdrawBankResp(int res, object data)
    {
        // Closes the network wait page first, whatever the reply holds.
        UIManager.RemovePageByName(UIManager.S_NETTIPSPAGE_DUOMINO);

        // Only withdrawMsg is acted on; the other two fields are only logged. If withdrawMsg is
        // null, nothing is shown.
        BankResultEventData resp = (BankResultEventData)data;
        string tipMessage = string.Empty;
        Debug.LogError("insertBack:" + resp.insertBankMsg + ":" + resp.depositMsg + ":" + resp.withdrawMsg);
        if (resp.withdrawMsg != null)
        {
            if (resp.withdrawMsg.body.result)
            {
                tipMessage = LocManager.GetInstance().GetText(LocKey.KEY_BANK_DOING_WITHDRAW_OK);
                // Simulates a click on the history tab, which sends a fresh query, so the new
                // record appears once that reply arrives.
                OnBankTapClick(mBankTapArray[1].gameObject, null);
            }
            else
            {
                // Left empty so the server's error box is the only message shown.
                tipMessage = string.Empty;
                GameManager.Show_Msg(resp.withdrawMsg.body.errmsg, GameManager.ENUM_SHOW_TYPE.enType_Box);
            }
        }

        if (!string.IsNullOrEmpty(tipMessage))
        {
            GameObject messageBox = UIManager.OpenPage(UIManager.S_MESSAGEBOX, false);
            if (messageBox != null)
            {
                UIMessageBoxPage messageBoxPage = messageBox.GetComponent<UIMessageBoxPage>();
                if (messageBoxPage != null)
                {
                    messageBoxPage.Init(MessageBoxType.enMessageBoxType_OK, LocManager.GetInstance().GetText(LocKey.KEY_NOTICE_TITLE), tipMessage, delegate (MessageBoxResult go)
                    {
                        UIManager.RemovePageByName(UIManager.S_MESSAGEBOX);
                    });
                }
            }
        }
    }

    //处理银行查询响应.
    protected void HandleQueryBankResp(int res, object data)
    {
        UIManager.RemovePageByName(UIManager.S_NETTIPSPAGE_DUOMINO);

        BankQueryEventData resp = (BankQueryEventData)data;
        Debug.LogError("handQueryBankEvent" + (resp.bonusMsg != null) + ":" + (resp.depositMsg != null) + ":" + (resp.withdrawMsg != null) + ":" + (resp.statusMsg != null) + ":" + (resp.bankMsg != null));
        if (resp.withdrawMsg != null)
        {
            ShowWithdrawPage(resp.withdrawMsg);
        }
        else if (resp.statusMsg != null)
        {
            ShowHistoryPage(resp.statusMsg);
        }
        else if (resp.bankMsg != null)
        {
            QueryBankResult(resp.bankMsg);
        }
    }
    /// <summary>
    /// On failure it shows the server error. On success neither branch does anything further.
    /// </summary>
    void QueryBankResult(SC_CMD_QUERY_BANK res)
    {
        if (res.body.result == false)
        {
            UIManager.RemovePageByName(UIManager.S_NETTIPSPAGE_DUOMINO);
            GameManager.Show_Msg(res.body.errmsg, GameManager.ENUM_SHOW_TYPE.enType_Box);
        }
        else
        {
            if(res.body.isShowInsertBank == false)
            {
                return;
            }

        }
    }

    /// <summary>
    /// Same behaviour as QueryBankResult for every input.
    /// </summary>
    void HandleQueryBankResult(SC_CMD_QUERY_BANK res)
    {
        if (res.body.result == false)
        {
            UIManager.RemovePageByName(UIManager.S_NETTIPSPAGE_DUOMINO);

            GameManager.Show_Msg(res.body.errmsg, GameManager.ENUM_SHOW_TYPE.enType_Box);
        }
        else
        {
            if (res.body.isShowInsertBank == false)
            {
                return;
            }
        }
    }

    /// <summary>
    /// Opens an OK-only notice that removes itself when dismissed.
    /// </summary>
    private void ShowMessageBox(string message)
    {
        string title = LocManager.GetInstance().GetText(LocKey.KEY_NOTICE_TITLE);
        GameObject messageBox = UIManager.OpenPage(UIManager.S_MESSAGEBOX, false);
        if (messageBox != null)
        {
            UIMessageBoxPage messageBoxPage = messageBox.GetComponent<UIMessageBoxPage>();
            if (messageBoxPage != null)
            {
                messageBoxPage.Init(MessageBoxType.enMessageBoxType_OK, title, message, delegate (MessageBoxResult go)
                {
                    UIManager.RemovePageByName(UIManager.S_MESSAGEBOX);
                });
            }
        }
    }

    //处理查询按钮点击.
    private void OnHistoryRefreshBtnClick()
    {
        OnBankTapClick(mBankTapArray[1].gameObject, null);
    }

    /// <summary>
    /// True only when the length equals len; content is not checked.
    /// </summary>
    private bool Testcom(string str,int len)
    {
        if(str.Length == len)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Trims the text and strips commas, so "1,234" reads as 1234. Text that does not parse returns
    /// -1, which the submit check treats as not a number. A typed "-5" parses to -5 and is rejected
    /// by the same &lt; 0 test.
    /// </summary>
    private long StrToLong(string tempStr)
    {
        string strValue = tempStr.Trim().Replace(",", string.Empty);
        long resValue = -1;
        if (long.TryParse(strValue, out resValue))
        {
            return resValue;
        }
        return resValue;
    }

    #region Status Hook Callback
    /// <summary>
    /// Same body as HandleWithdrawBankResp: it reacts only to withdrawMsg, although it logs
    /// insertBankMsg.
    /// </summary>
    protected virtual void HandleInsertBankResp(int res, object data)
    {
        UIManager.RemovePageByName(UIManager.S_NETTIPSPAGE_DUOMINO);

        BankResultEventData resp = (BankResultEventData)data;
        string tipMessage = string.Empty;
        Debug.LogError("insertBack:" + resp.insertBankMsg + ":" + resp.depositMsg + ":" + resp.withdrawMsg);
        if (resp.withdrawMsg != null)
        {
            if (resp.withdrawMsg.body.result)
            {
                tipMessage = LocManager.GetInstance().GetText(LocKey.KEY_BANK_DOING_WITHDRAW_OK);
                OnBankTapClick(mBankTapArray[1].gameObject, null);
            }
            else
            {
                tipMessage = string.Empty;
                GameManager.Show_Msg(resp.withdrawMsg.body.errmsg, GameManager.ENUM_SHOW_TYPE.enType_Box);
            }
        }

        if (!string.IsNullOrEmpty(tipMessage))
        {
            GameObject messageBox = UIManager.OpenPage(UIManager.S_MESSAGEBOX, false);
            if (messageBox != null)
            {
                UIMessageBoxPage messageBoxPage = messageBox.GetComponent<UIMessageBoxPage>();
                if (messageBoxPage != null)
                {
                    messageBoxPage.Init(MessageBoxType.enMessageBoxType_OK, LocManager.GetInstance().GetText(LocKey.KEY_NOTICE_TITLE), tipMessage, delegate (MessageBoxResult go)
                    {
                        UIManager.RemovePageByName(UIManager.S_MESSAGEBOX);
                    });
                }
            }
        }
    }
    #endregion

    //显示历史记录界面
    private void ShowHistoryPage(SC_CMD_QUERY_BANK_STATUS res)
    {
        // Clears the old rows first, so repeated replies replace the list instead of appending to
        // it.
        CleanupHistoryList();

        GameObject tImage = null;
        for (int i = 0; i < res.body.trans.Length; ++i)
        {
            // One clone of the template per transaction. An empty array leaves the list blank but
            // still switches to the history page.
            tImage = Instantiate(mHistoryItemTemplate);
            tImage.SetActive(true);
            // SetParent keeps world position by default, so scale and local position are reset
            // right after.
            tImage.transform.SetParent(mHistoryItemContent.transform);
            tImage.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            tImage.transform.localPosition = Vector3.zero;

            // The template must have children named time, depositWithdraw, amount and status, each
            // with a Text component.
            tImage.transform.Find("time").GetComponent<Text>().text = res.body.trans[i].time;
            tImage.transform.Find("depositWithdraw").GetComponent<Text>().text = res.body.trans[i].ket;
            tImage.transform.Find("amount").GetComponent<Text>().text = res.body.trans[i].nominal;
            tImage.transform.Find("status").GetComponent<Text>().text = res.body.trans[i].status;
        }

        mWithdrawPage.gameObject.SetActive(false);
        mHistoryPage.gameObject.SetActive(true);
    }

    //清除银行历史.
    private void CleanupHistoryList()
    {
        // Walks backwards by index. Destroy takes effect at the end of the frame, so new rows
        // added in the same frame briefly sit next to the old ones.
        for (int i = mHistoryItemContent.transform.childCount - 1; i >= 0; --i)
        {
            Destroy(mHistoryItemContent.transform.GetChild(i).gameObject);
        }
    }

    #region WD

    //重置数据.
    private void ResetWdPageData()
    {
        // Clears the balance, password and amount fields.
        mWithdrawBalance.text = string.Empty;
        mWithdrawPassword.text = string.Empty;
        mWithdrawAmount.text = string.Empty;
    }

    //接受到服务器的查询回传数据,显示申请界面.
    private void ShowWithdrawPage(SC_CMD_QUERY_BANK_WITHDRAW res)
    {
        ResetWdPageData();

        // The cached reply is the balance limit used by the next submit.
        mQueryWithdrawCache = res;
        mWithdrawBalance.text = StringUtils.FormatBalanceStr(res.body.balance);
        mWithdrawPassword.text = string.Empty;
        mWithdrawAmount.text = string.Empty;

        mWithdrawPage.gameObject.SetActive(true);
        mHistoryPage.gameObject.SetActive(false);
    }

    private void OnCloseClick()
    {
        Debug.Log("关闭银行");
        SoundManager.GetInstance().PlayEffect(SoundId.UI_NORMAL_BTN_CLOSE);

        UIManager.GetInstance().PopPage();
        LobbyManager.GetInstance().ResetNum();
    }
    private void OnBankTapClick(GameObject go, UnityEngine.EventSystems.PointerEventData pData)
    {
        Debug.Log("银行切页");
        // Throws if the tab name is not an integer.
        int index = int.Parse(go.name);
        Transform goParent = go.transform.parent;
        // Resets every sibling: the Image child is hidden and the Text is set to black. Each
        // sibling is expected to have children named Image and Text.
        for (int i = 0; i < goParent.childCount; i++)
        {
            GameObject image = goParent.GetChild(i).Find("Image").gameObject;
            if (image != null)
            {
                image.SetActive(false);
            }

            GameObject text = goParent.GetChild(i).Find("Text").gameObject;
            if (text != null)
            {
                Text t = text.GetComponent<Text>();
                if (t != null)
                {
                    t.color = Color.black;
                }
            }
        }

        // Highlights only the clicked tab, with its Image shown and its Text set to white.
        GameObject imageTrue = go.transform.Find("Image").gameObject;
        if (imageTrue != null)
        {
            imageTrue.SetActive(true);
        }

        GameObject textTrue = go.transform.Find("Text").gameObject;
        if (textTrue != null)
        {
            Text t = textTrue.GetComponent<Text>();
            if (t != null)
            {
                t.color = Color.white;
            }
        }

        //开启或者关闭支付界面.
        LobbyManager.GetInstance().SendSS_CMD_QUERY_BANK(index + 1, isLobby, tbcode);
    }

    private void OnWithdrawAmountEditBox()
    {
        // The callback is set before the pad opens, so the pad's OK writes into the withdraw
        // amount field.
        mInputNumPage.onInputOk = OnWithdrawAmountChanged;
        mInputNumPage.OnNumButtonClick();
        mInputNumPage.gameObject.SetActive(true);
    }
    private void OnWithdrawAmountChanged(long value)
    {
        // Submit reads this text back through StrToLong, which strips commas.
        mWithdrawAmount.text = StringUtils.FormatBalanceStr(value);
    }

    //申请界面确定按钮点击.
    private void OnWithdrawAmountSubmitClick()
    {
        // The cooldown check runs first and records the click time whenever it passes. An invalid
        // amount rejected below therefore still starts the one-minute wait.
        if (!IsValidateTime("TIME_CLICL_WITHDRAW_GARTARO"))
        {
            return;
        }
        string tip = null;
        if (!IsValidString(mWithdrawAmount.text))
        {
            tip = LocManager.GetInstance().GetText(LocKey.KEY_BANK_WITHDRAW_WITHDRAWAMOUNT) + LocManager.GetInstance().GetText(LocKey.KEY_CHECK_STRING_NOT_NULL);
        }
        else if (StrToLong(mWithdrawAmount.text) < 0)
        {
            tip = LocManager.GetInstance().GetText(LocKey.KEY_BANK_WITHDRAW_WITHDRAWAMOUNT) + LocManager.GetInstance().GetText(LocKey.KEY_CHECK_STRING_MUST_NUMBER);
        }

        if (tip == null)
        {
            long withdrawNum = StrToLong(mWithdrawAmount.text);
            // Compares against the balance from the last withdraw query reply, not against a fresh
            // value.
            if (withdrawNum > mQueryWithdrawCache.body.balance)
            {
                tip = LocManager.GetInstance().GetText(LocKey.KEY_BANK_WITHDRAW_WITHDRAWAMOUNT) + " > " + LocManager.GetInstance().GetText(LocKey.KEY_BANK_WITHDRAW_BALANCE);
            }
            else
            {
                LobbyManager.GetInstance().SendSS_CMD_DOING_WITHDRAW(withdrawNum);
            }
        }

        if (tip != null)
        {
            // Validation tips are shown on the S_BIRDS_PARTY_RULE page, with 1.0f passed to
            // OpenTipsPage.
            GameObject tipsDlg = UIManager.OpenPage(UIManager.S_BIRDS_PARTY_RULE, false);
            if (tipsDlg != null)
            {
                UITipsPage tipsPage = tipsDlg.GetComponent<UITipsPage>();
                if (tipsPage != null)
                {
                    tipsPage.OpenTipsPage(tip, 1.0f);
                }
            }
        }
    }

    //执行Prefs,判断按钮点击时间与上次点击时间相差是否超过间隔时间.
    private bool IsValidateTime(string tip)
    {
        // The stored value is whole seconds since 1970 in DateTime.Now's kind. The default "0"
        // lets the first click pass, and a stored value that is not numeric makes long.Parse
        // throw.
        long lastClickTime = long.Parse(PlayerPrefs.GetString(tip, "0"));
        DateTime last_date_time = new DateTime(1970, 1, 1, 0, 0, 0, DateTime.Now.Kind).AddSeconds(lastClickTime);
        // Example: stored 1000 and now 1061 gives 61 > 60, so the click passes; at 1060 the gap
        // equals 60 and the click is blocked.
        if (Convert.ToInt64((DateTime.Now - last_date_time).TotalSeconds) > m_LIntervalsTime)
        {
            DateTime date_time03 = new DateTime(1970, 1, 1, 0, 0, 0, DateTime.Now.Kind);
            long iLongSecond03 = Convert.ToInt64((DateTime.Now - date_time03).TotalSeconds);
            // The new time is saved only on success, so a blocked click does not extend the wait.
            PlayerPrefs.SetString(tip, iLongSecond03.ToString());
            return true;
        }

        string message = "The interval between two clicks of the button is one minute.";
        GameObject okCancelDlg = UIManager.OpenPage(UIManager.S_MESSAGEBOX, false);
        if (okCancelDlg)
        {
            UIMessageBoxPage messageBoxPage = okCancelDlg.GetComponent<UIMessageBoxPage>();
            messageBoxPage.Init(MessageBoxType.enMessageBoxType_OK, "Please wait", message, delegate (MessageBoxResult gameObj)
            {
                UIManager.RemovePageByName(UIManager.S_MESSAGEBOX);
            });
        }
        return false;
    }
    #endregion

    /// <summary>
    /// Null, empty and whitespace-only strings are all invalid.
    /// </summary>
    private bool IsValidString(string str)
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
}
