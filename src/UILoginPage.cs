/*
 * Runs the login screen: it shows or hides the register button and two logo objects by app
 * identifier, platform and login-manager flags, fills the account fields from PlayerPrefs, and
 * sends the typed credentials to the login manager. Listeners for the login and register buttons
 * are added in OnEnable and removed in OnDisable. Every frame Update checks for Escape, which
 * opens a quit dialog, and lowercases the user name. Start builds the language dropdown, shows any
 * pending back-to-login message once, and starts a coroutine that downloads a logo image into
 * m_URLLogo.
 */
using FenbeNex;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UILoginPage : MonoBehaviour
{
    [SerializeField]private InputField mUserNameInputField;
    [SerializeField]private InputField mPasswordInputField;
    [SerializeField]private Toggle mRemembermeToggle;
    [SerializeField]private Button mRegisterButton;
    [SerializeField]private Button mLoginButton;
    [SerializeField]private UIDropDown mSettingDropdown;
    [SerializeField]private Text mVersionText;
    [SerializeField]private GameObject mLANVEDORLogoImg;
    [SerializeField]private GameObject mOldLogoImg;
    [SerializeField]private GameObject m_URLLogo;
    /// <summary>
    /// Handle of the logo download started in Start, kept so OnDestroy can stop it.
    /// </summary>
    Coroutine m_GetLogoCor;

    [SerializeField] private UIRegisterPage mRegisterPage;
    [SerializeField] private UIRegisterPage mRegisterPageOtherFace;
    GameObject mEscapeMessageBox;
    /// <summary>
    /// Static handle returned by GetInstance; it is set in Awake, so it is null before any page has
    /// awoken, and the page that awoke last replaces any earlier one.
    /// </summary>
    private static UILoginPage _install;

    private void Awake()
    {

        // The live app identifier on any platform except the Windows player hides registration and
        // shows the old logo; every other case shows the other logo instead.
        if (Application.identifier.Equals(LoginManager.NORMAL_APP_LIVE_ID) && Application.platform != RuntimePlatform.WindowsPlayer)
        {
            mRegisterButton.gameObject.SetActive(false);
            if (mLANVEDORLogoImg)
            {
                mLANVEDORLogoImg.SetActive(false);
            }

            if (mOldLogoImg)
            {
                mOldLogoImg.SetActive(true);
            }
        }
        else
        {
            if (mLANVEDORLogoImg)
            {
                mLANVEDORLogoImg.SetActive(true);
            }

            if (mOldLogoImg)
            {
                mOldLogoImg.SetActive(false);
            }
        }

        _install = this;

        // Builds the label from the login manager's version, e.g. version 7 with the
        // website-download flag set gives "1.0.7p".
        mVersionText.text = "1.0." + LoginManager.version + (LoginManager.isDownLoadFromWebSite ? "p" : string.Empty);

        //全球服务器的版本不能效用盲注册
        if (LoginManager.IsSkin11 || LoginManager.IsSkin12 || LMMonoSingleton<LoginManager>.GetInstance().isLANVEDORLogin())
        {
            mRegisterButton.gameObject.SetActive(false);
        }
    }


    /// <summary>
    /// Paired with OnEnable so that disabling and re-enabling the page does not leave the same
    /// handler registered twice.
    /// </summary>
    private void OnDisable()
    {
        if (mRegisterButton != null)
        {
            mRegisterButton.onClick.RemoveListener(OnClickRegisterButton);
        }

        if (mLoginButton != null)
        {
            mLoginButton.onClick.RemoveListener(OnBtnLogin);
        }
    }

    /// <summary>
    /// Passed as a callback to the embedded register pages, so closing either one closes both.
    /// </summary>
    public void RecoverBtn()
    {
        if (mRegisterPage != null)
        {
            mRegisterPage.CloseOnClick();
        }

        if (mRegisterPageOtherFace != null)
        {
            mRegisterPageOtherFace.CloseOnClick();
        }

    }

    public void SetAccountField(string u, string p)
    {
        mUserNameInputField.text = u;
        mPasswordInputField.text = p;
    }

    /// <summary>
    /// Fills the fields and logs in without a click; the network tips page stays open until the
    /// coroutine removes it.
    /// </summary>
    public void InitLoginPage(string u, string p)
    {
        mUserNameInputField.text = u;
        mPasswordInputField.text = p;
        UIManager.OpenPage(UIManager.S_NETTIPSPAGE_DUOMINO, false);
        // Even a zero-second wait yields, so the request is sent on a later frame, not inside this
        // call.
        StartCoroutine(LoginWithDelay(0f));
    }

    public void OnBtnLogin()
    {
        ForceUpdateUserName();
        if (Network.GetConnectState() != enConnectStatus.enConnectStatus_Connected)
        {
            UIManager.OpenPage(UIManager.S_NETWORKPAGE, false);
            Network.TryToReconnect();
            return;
        }

        LMMonoSingleton<SoundManager>.GetInstance().PlayBgm(SoundId.UI_NORMAL_BTN_CLICK);
        string boxname = "NOTICE";
        string noticeStr = string.Empty;

        if (mUserNameInputField == null || mPasswordInputField == null)
        {
            noticeStr = "App is Error !!!";
        }

        // An empty name or password replaces any earlier notice with the localized "user name
        // empty" text.
        if (mUserNameInputField.text.Length <= 0 || mPasswordInputField.text.Length <= 0)
        {
            noticeStr = LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_LOGIN_USENAMENULL);
        }

        // Only a notice longer than one character stops the login; the message box's OK button
        // just closes it.
        if (noticeStr != null && noticeStr.Length > 1)
        {
            CreateMessageBox(MessageBoxType.enMessageBoxType_OK, boxname, noticeStr, OnClickConnectOK);
            return;
        }

        // With "remember me" off only the password key is deleted, so the stored user name stays
        // for next time.
        if (mRemembermeToggle.isOn)
        {
            PlayerPrefs.SetString(LocalStore.STR_ACCOUNT_ID, mUserNameInputField.text);
            PlayerPrefs.SetString(LocalStore.STR_ACCOUNT_PASSWORD, mPasswordInputField.text);
        }
        else
        {
            PlayerPrefs.DeleteKey(LocalStore.STR_ACCOUNT_PASSWORD);
        }

        // The false flag separates a clicked login from the automatic one in LoginWithDelay, which
        // passes true.
        LMMonoSingleton<LoginManager>.GetInstance().RequestServerforLogin(mUserNameInputField.text, mPasswordInputField.text, false);
    }

    void OnDestroy()
    {
        mUserNameInputField = null;
        mPasswordInputField = null;
        mRemembermeToggle = null;
        mRegisterButton = null;
        mLoginButton = null;
        if (m_GetLogoCor != null)
        {
            StopCoroutine(m_GetLogoCor);
            m_GetLogoCor = null;
        }
    }

    void Start()
    {
        mUserNameInputField.onValueChanged.AddListener(OnUserNameChanged);
        // Reads the stored account only if the toggle starts on; a missing key yields an empty
        // field.
        if (mRemembermeToggle.isOn)
        {
            mUserNameInputField.text = PlayerPrefs.GetString(LocalStore.STR_ACCOUNT_ID, string.Empty);
            mPasswordInputField.text = PlayerPrefs.GetString(LocalStore.STR_ACCOUNT_PASSWORD, string.Empty);
        }
        // A reason left by the login manager is shown once and then cleared, so it does not
        // reappear on the next visit. It is cleared only when the message box page actually
        // opened.
        if (LMMonoSingleton<LoginManager>.GetInstance().mBackLoginReason != string.Empty && LMMonoSingleton<LoginManager>.GetInstance().mBackLoginReason != null)
        {
            var obj = UIManager.OpenPage(UIManager.S_MESSAGEBOX, false);
            if (obj != null)
            {
                UIMessageBoxPage messagebox = obj.GetComponent<UIMessageBoxPage>();
                if (messagebox != null)
                {
                    messagebox.Init(MessageBoxType.enMessageBoxType_OK, LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_NOTICE_TITLE), LMMonoSingleton<LoginManager>.GetInstance().mBackLoginReason, OnClickConnectOK);
                }
                LMMonoSingleton<LoginManager>.GetInstance().mBackLoginReason = string.Empty;
            }
        }
        InitSettingDropdown();

        if (m_URLLogo != null)
        {
            m_GetLogoCor = StartCoroutine(GetURLLogo());
        }
    }

    /// <summary>
    /// Adds one dropdown entry per localization item in list order. The item whose code matches the
    /// current locale sets the caption to its description.
    /// </summary>
    public void InitSettingDropdown()
    {
        string curLanguage = UIDropDown.GetLocal();

        List<LocalizationItem> localization = LMMonoSingleton<LocManager>.GetInstance().GetLocalization();
        mSettingDropdown.onItemEvent = OnChangeLocalizationLanguage;
        // OnChangeLocalizationLanguage maps the chosen index straight back into this list, so
        // entries must be added in the same order.
        for (int i = 0; i < localization.Count; i++)
        {
            mSettingDropdown.AddValue(localization[i].mLanguageDes);

            if (curLanguage.Equals(localization[i].mLanguage))
            {
                mSettingDropdown.mCurText.text = localization[i].mLanguageDes;
            }
        }

    }

    /// <summary>
    /// Saves the chosen language code, raises the change-language event, re-localizes every
    /// UGUILocText in the scene and then sends the choice to the server.
    /// </summary>
    void OnChangeLocalizationLanguage(int i)
    {
        //update lan data;
        string language = LMMonoSingleton<LocManager>.GetInstance().GetLocalization()[i].mLanguage;
        PlayerPrefs.SetString(LocalStore.KEY_LANGUAGE, language);
        LMMonoSingleton<GlobalEventNotify>.GetInstance().NotifyEvent((int)ENUM_EVENT_REPORT.LOGIN_EVENT_REPORT_CHANGELANGUAGE, null);

        //update all ugui loc text in the screen;
        var allLocText = FindObjectsOfType<UGUILocText>();
        foreach (var locText in allLocText)
        {
            locText.LocText();
        }
        //update server string;
        LMMonoSingleton<LoginManager>.GetInstance().SendLanguageChoose();
    }

    /// <summary>
    /// OnEnable runs before Start, so on first show this raw locale code in the caption is replaced
    /// by the description from InitSettingDropdown.
    /// </summary>
    void OnEnable()
    {
        string curLanguage = UIDropDown.GetLocal();
        mSettingDropdown.mCurText.text = curLanguage;

        if (mRegisterButton != null)
        {
            mRegisterButton.onClick.AddListener(OnClickRegisterButton);
        }

        if (mLoginButton != null)
        {
            mLoginButton.onClick.AddListener(OnBtnLogin);
        }
    }

    void CreateMessageBox(MessageBoxType type, string title, string content, MessageBoxCallback callback)
    {
        var go = UIManager.OpenPage(UIManager.S_MESSAGEBOX, false);
        if (go != null)
        {
            UIMessageBoxPage messageBoxPage = go.GetComponent<UIMessageBoxPage>();
            if (messageBoxPage != null)
            {
                messageBoxPage.Init(type, title, content, callback);
            }
        }
    }

    /// <summary>
    /// Frame in which ForceUpdateUserName last wrote the field; -1 means never.
    /// </summary>
    int mValueChangeFrameCount = -1;

    /// <summary>
    /// Writing the lowercased text fires onValueChanged again in the same frame; the frame check
    /// skips that nested call.
    /// </summary>
    void OnUserNameChanged(string val)
    {
        if (Time.frameCount != mValueChangeFrameCount)
        {
            ForceUpdateUserName();
        }
    }

    void OnClickRegisterButton()
    {
        if (Network.GetConnectState() != enConnectStatus.enConnectStatus_Connected)
        {
            UIManager.OpenPage(UIManager.S_NETWORKPAGE, false);
            Network.TryToReconnect();
            return;
        }

        LMMonoSingleton<SoundManager>.GetInstance().PlayBgm(SoundId.UI_NORMAL_BTN_CLICK);
        // Without an embedded page, a separate register page is opened through UIManager and gets
        // no close callback.
        if (mRegisterPage == null)
        {
            var go = UIManager.OpenPage(UIManager.S_REGISTERPAGE_GARTARO, false);
            if (go != null)
            {
                UIRegisterPage registerPage = go.GetComponent<UIRegisterPage>();
                if (registerPage != null)
                {
                    registerPage.Init(null);
                }
            }
        }
        else
        {
            mRegisterPage.gameObject.SetActive(true);
            // Replays "BoxShow" from its start on layer 0 so the open animation runs each time.
            mRegisterPage.GetComponentInChildren<Animator>().Play("BoxShow", 0, 0);
            mRegisterPage.Init(RecoverBtn);
            if (mRegisterPageOtherFace != null)
            {
                mRegisterPageOtherFace.gameObject.SetActive(true);
                mRegisterPageOtherFace.GetComponentInChildren<Animator>().Play("BoxShow", 0, 0);
                mRegisterPageOtherFace.Init(RecoverBtn);
            }
        }
    }

    void OnClickConnectOK(MessageBoxResult result)
    {
        UIManager.RemovePageByName(UIManager.S_MESSAGEBOX);
    }

    IEnumerator LoginWithDelay(float waittime)
    {
        yield return new WaitForSeconds(waittime);
        UIManager.RemovePageByName(UIManager.S_NETTIPSPAGE_DUOMINO);
        LMMonoSingleton<LoginManager>.GetInstance().RequestServerforLogin(mUserNameInputField.text, mPasswordInputField.text, true);
    }

    public static UILoginPage GetInstance()
    {
        return _install;
    }

    /// <summary>
    /// OK quits the application; Cancel only removes the message box page.
    /// </summary>
    void OnEscape(MessageBoxResult result)
    {
        if (result == MessageBoxResult.OK)
        {
            Application.Quit();
        }
        if (result == MessageBoxResult.CANCEL)
        {
            UIManager.RemovePageByName(UIManager.S_MESSAGEBOX);
        }
    }

    void CheckClick()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // A second Escape while the quit box handle is still set quits at once, as if OK had
            // been chosen.
            if (mEscapeMessageBox != null)
            {
                OnEscape(MessageBoxResult.OK);
            }
            else
            {
                mEscapeMessageBox = UIManager.OpenPage(UIManager.S_MESSAGEBOX, false);
                UIMessageBoxPage messageBoxPage = mEscapeMessageBox.GetComponent<UIMessageBoxPage>();
                if (messageBoxPage != null)
                {
                    messageBoxPage.Init(MessageBoxType.enMessageBoxType_OK_CACNEL, LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_NOTICE_TITLE), LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_ESCAPE_GAME), OnEscape);
                }
            }
        }
        // Lowercasing also runs whenever the field is not focused, so text set by code, such as
        // from PlayerPrefs or SetAccountField, is lowercased too.
        if (!mUserNameInputField.isFocused)
        {
            ForceUpdateUserName();
        }
    }

    void Update()
    {
        CheckClick();
    }

    /// <summary>
    /// E.g. "Bob" becomes "bob"; text already in lowercase is left untouched, so no change event
    /// fires.
    /// </summary>
    void ForceUpdateUserName()
    {
        string getTxt = mUserNameInputField.text;
        if (getTxt.ToLower() != getTxt)
        {
            mValueChangeFrameCount = Time.frameCount;
            mUserNameInputField.text = getTxt.ToLower();
        }
    }

    private IEnumerator GetURLLogo()
    {
        string url = "http://localhost:3000/ServerList/logo.png";
        // A set environment variable replaces the default base. The leading slash makes the path
        // absolute, so only the variable's scheme, host and port are kept.
        string serverUrl = Environment.GetEnvironmentVariable("PROGRAM_SERVER_URL");
        if (!string.IsNullOrEmpty(serverUrl))
        {
            url = new Uri(new Uri(serverUrl), "/ServerList/logo.png").ToString();
        }
        using (WWW www = new WWW(url))
        {
            // Waits until the download completes; any error only logs a warning, and the logo
            // object keeps its current state.
            yield return www;
            if (!string.IsNullOrEmpty(www.error))
            {
                Debug.LogWarning("Download URLImage error!");
            }
            else
            {
                Texture2D t2d = www.texture;
                Image sprImg = m_URLLogo.GetComponent<Image>();
                if (sprImg != null)
                {
                    sprImg.gameObject.SetActive(true);
                    if (t2d != null)
                    {
                        float width = t2d.width;
                        float height = t2d.height;
                        if (width >= 0 && height >= 0)
                        {
                            // The sprite covers the whole texture with its pivot at the
                            // bottom-left corner and is shown at 80% scale.
                            Sprite sprite = Sprite.Create(t2d, new Rect(0, 0, width, height), new Vector2(0, 0));
                            sprImg.transform.localScale = Vector3.one * 0.8f;
                            sprImg.sprite = sprite;
                        }
                    }
                }
            }
        }
    }
}
