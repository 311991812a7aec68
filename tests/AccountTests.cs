using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class AccountTests : ProgramTest
{
    static T Find<T>(GameObject page, string path) where T : Component => page.transform.Find(path).GetComponent<T>();

    static T Page<T>(string path) where T : Component => UIManager.OpenPage(path, false).GetComponent<T>();

    static string Text(LocKey key) => LMMonoSingleton<LocManager>.GetInstance().GetText(key);

    static void Click(GameObject page, string button) => Find<Button>(page, button).onClick.Invoke();

    static GameObject LoginPage()
    {
        Assert.True(Until(() => UILoginPage.GetInstance() != null, 30f));
        return UILoginPage.GetInstance().gameObject;
    }

    static void ClickLogin(GameObject page, string account, string password)
    {
        Find<InputField>(page, "mUserNameInputField").text = account;
        Find<InputField>(page, "mPasswordInputField").text = password;
        Click(page, "mLoginButton");
    }

    static string TopText() => Find<Text>(UIManager.GetCurTopPage(), "mContentText").text;

    static bool InState(string state) => Until(() => CoreEntry.GetCurStateName() == state, 10f);

    /// A new account of the stand-in, registered and logged in through the login manager, up to the lobby.
    static string Register()
    {
        string account = "u" + Guid.NewGuid().ToString("N").Substring(0, 8);
        LoginPage();
        LMMonoSingleton<LoginManager>.GetInstance().RequestServerforRegister(account, "pass01", "a@b.c", "0812");
        Assert.True(InState("CStateHome"));
        return account;
    }

    [Fact]
    public void LogInStoresTheAccountRemembersItAndGoesToTheLobby()
    {
        StartProgram();
        GameObject page = LoginPage();
        Assert.True(Until(() => Find<Image>(page, "m_URLLogo").sprite != null, 5f));
        Find<Toggle>(page, "mRemembermeToggle").isOn = true;
        ClickLogin(page, "TEST01", "123456");
        Assert.True(InState("CStateHome"));
        Assert.Equal("tester01", LMMonoSingleton<LoginManager>.GetInstance().GetAccountBaseInfo().name);
        Assert.Equal("test01", PlayerPrefs.GetString(LocalStore.STR_ACCOUNT_ID));
        Assert.Equal("123456", PlayerPrefs.GetString(LocalStore.STR_ACCOUNT_PASSWORD));
        Assert.True(Until(() => Logged("\"cmd\":46") > 0, 5f));
    }

    [Fact]
    public void AnEmptyFieldAWrongPasswordAndAnOldVersionEachShowTheirBox()
    {
        StartProgram();
        GameObject page = LoginPage();
        ClickLogin(page, "test01", "");
        Assert.True(TopPageIs(UIManager.S_MESSAGEBOX));
        Assert.Equal(Text(LocKey.KEY_LOGIN_USENAMENULL), TopText());
        Assert.Equal(0, Logged("\"cmd\":1,"));

        ClickLogin(page, "test01", "654321");
        Assert.True(Until(() => Logged("Login Account Failed") > 0, 10f));
        Assert.Equal("Wrong password", TopText());

        int version = LoginManager.version;
        LoginManager.version = 200;
        try
        {
            ClickLogin(page, "test01", "123456");
            Assert.True(Until(() => Logged("Login Account Failed") > 1, 10f));
        }
        finally { LoginManager.version = version; }
        Assert.Equal(Text(LocKey.KEY_VERSION_IS_OLD), TopText());
        Click(UIManager.GetCurTopPage(), "mOkButton");
        Assert.EndsWith("/update", Application.OpenedUrls[^1]);
        Assert.Equal("CStateLogin", CoreEntry.GetCurStateName());
    }

    [Fact]
    public void APlayerStillInARoomRejoinsItAtTheNextLogIn()
    {
        StartProgram();
        string account = Register();
        LMMonoSingleton<LobbyManager>.GetInstance().EnterGame("4", "421", -1);
        Assert.True(InState("CStateGame"));
        LMMonoSingleton<LobbyManager>.GetInstance().SignOut();
        CoreEntry.ChangeState("CStateLogin", false);
        ClickLogin(LoginPage(), account, "pass01");
        Assert.True(InState("CStateGame"));
        Assert.Equal("421", LMMonoSingleton<LobbyManager>.GetInstance().GetRoomEnterBody().roomid);
    }

    [Fact]
    public void RegisterShowsACaptchaAndLogsInTheNewAccount()
    {
        StartProgram();
        GameObject login = LoginPage();
        Click(login, "mRegisterButton");
        GameObject page = login.transform.Find("mRegisterPage").gameObject;
        string code = Find<Text>(page, "mCodeText").text;
        Assert.InRange(int.Parse(code), 1000, 9999);
        string account = "r" + Guid.NewGuid().ToString("N").Substring(0, 8);
        Find<InputField>(page, "mUserNameInputField").text = account.ToUpper();
        Find<InputField>(page, "mPasswordInputField").text = "pass01";
        Find<InputField>(page, "mConfirmPasswordInputField").text = "pass01";
        Find<InputField>(page, "mEmailInputField").text = "a@b.c";
        Find<InputField>(page, "mPhoneInputField").text = "0812";
        Find<InputField>(page, "mEnterTheCodeShowInputField").text = code;
        Click(page, "mCreateButton");
        Assert.True(InState("CStateHome"));
        Assert.Equal(1, Logged("OpenTipsPage:" + Text(LocKey.KEY_REGISTER_SUCCESS)));
        Assert.Equal(account, PlayerPrefs.GetString(LocalStore.STR_ACCOUNT_ID));
        Assert.Equal("", LMMonoSingleton<LoginManager>.GetInstance().GetAccountBaseInfo().name);
    }

    [Fact]
    public void RegisterRefusesMismatchedPasswordsAWrongCodeAShortNameAndATakenOne()
    {
        StartProgram();
        GameObject login = LoginPage();
        Click(login, "mRegisterButton");
        GameObject page = login.transform.Find("mRegisterPage").gameObject;
        string code = Find<Text>(page, "mCodeText").text;
        void Create(string name, string confirm, string enteredCode, string box)
        {
            Find<InputField>(page, "mUserNameInputField").text = name;
            Find<InputField>(page, "mPasswordInputField").text = "pass01";
            Find<InputField>(page, "mConfirmPasswordInputField").text = confirm;
            Find<InputField>(page, "mEmailInputField").text = "a@b.c";
            Find<InputField>(page, "mPhoneInputField").text = "0812";
            Find<InputField>(page, "mEnterTheCodeShowInputField").text = enteredCode;
            Click(page, "mCreateButton");
            Assert.True(Until(() => TopPageIs(UIManager.S_MESSAGEBOX) && TopText() == box, 10f));
            UIManager.RemovePageByName(UIManager.S_MESSAGEBOX);
        }
        Create("player1", "pass02", code, Text(LocKey.KEY_REGISTER_LOCAL_TIPS_10));
        Create("player1", "pass01", code == "1000" ? "1001" : "1000", Text(LocKey.KEY_REGISTER_LOCAL_TIPS_8));
        Create("pla", "pass01", code, Text(LocKey.KEY_REGISTER_LOCAL_TIPS_11));
        Create("test01", "pass01", code, "Account already exists");
        Assert.Equal(0, Logged("\"cmd\":1,"));
    }

    [Fact]
    public void TheLanguageChosenOnTheLoginPageIsSavedSentAndShown()
    {
        StartProgram();
        GameObject login = LoginPage();
        Text shown = new GameObject("Title").AddComponent<Text>();
        shown.gameObject.AddComponent<UGUILocText>().locType = LocKey.KEY_NOTICE_TITLE;
        Frames(1);
        Assert.Equal("Notice", shown.text);
        GameObject dropdown = login.transform.Find("mSettingDropdown").gameObject;
        // as the prefab holds them: the list closed, the item's label a child
        dropdown.transform.Find("mListViewGo").gameObject.SetActive(false);
        Find<Text>(dropdown, "mItemPrefab/Item_Text");
        int events = 0;
        LMMonoSingleton<GlobalEventNotify>.GetInstance().AddEventListener(5, (id, data) => events++);
        Click(dropdown, "mDropDownBtn");
        Click(dropdown, "mListViewGo/1");
        Assert.Equal("IN", PlayerPrefs.GetString(LocalStore.KEY_LANGUAGE));
        Assert.Equal(1, events);
        Assert.Equal("Pemberitahuan", shown.text);
        Assert.Equal("Bahasa Indonesia", Find<Text>(dropdown, "mCurText").text);
        Assert.True(Until(() => Logged("\"cmd\":102") > 0, 5f));
    }

    [Fact]
    public void ANicknameAndAnAvatarAreSentAndThePageCloses()
    {
        StartProgram();
        Register();
        UIInputNamePage page = Page<UIInputNamePage>(UIManager.S_INPUTNAMEPAGE_DUOMINO);
        page.bkls();
        Assert.Equal(8, page.transform.Find("mRootObject").childCount);
        Click(page.transform.Find("mRootObject").GetChild(2).gameObject, "mItemButton");
        Assert.True(Until(() => LMMonoSingleton<LoginManager>.GetInstance().GetAccountBaseInfo().icon == "2", 5f));
        Assert.True(TopPageIs(UIManager.S_INPUTNAMEPAGE_DUOMINO));
        Find<InputField>(page.gameObject, "mNameInputField").text = "Lucky7";
        Click(page.gameObject, "mSubmitButton");
        Assert.True(Until(() => !TopPageIs(UIManager.S_INPUTNAMEPAGE_DUOMINO), 5f));
        Assert.Equal("lucky7", LMMonoSingleton<LoginManager>.GetInstance().GetAccountBaseInfo().name);
    }

    [Fact]
    public void ANicknameShorterThanThreeOrLongerThanTwelveShowsATip()
    {
        StartProgram();
        LogIn();
        UIInputNamePage page = Page<UIInputNamePage>(UIManager.S_INPUTNAMEPAGE_DUOMINO);
        InputField name = Find<InputField>(page.gameObject, "mNameInputField");
        name.text = "ab";
        Click(page.gameObject, "mSubmitButton");
        Assert.Equal(Text(LocKey.KEY_GAME4_INPUTNAME_CHECK_NAME_LENGTH_MIN), TopText());
        name.text = "abcdefghijklm";
        Click(page.gameObject, "mSubmitButton");
        Assert.Equal(Text(LocKey.KEY_GAME4_INPUTNAME_CHECK_NAME_LENGTH), TopText());
        name.text = "";
        Click(page.gameObject, "mSubmitButton");
        Assert.Equal(Text(LocKey.KEY_GAME4_INPUTNAME_CHECK_NAME_NOT_NULL), TopText());
        Wait(0.5f);
        Assert.Equal(0, Logged("\"cmd\":92,\"body\""));
    }

    [Fact]
    public void SettingsSaveMusicAndSoundAndLogOutAfterOk()
    {
        StartProgram();
        LogIn();
        UISettingPage page = Page<UISettingPage>(UIManager.S_BIRDS_PARTY_SETTING);
        page.DataBinding();
        Click(page.gameObject, "mMusicButton");
        Assert.Equal(1, PlayerPrefs.GetInt(OptionPref.S_Bgm));
        Assert.Equal("mCloseSprite", Find<Image>(page.gameObject, "mMusicImage").sprite.name);
        Click(page.gameObject, "mSoundButton");
        Click(page.gameObject, "mSoundButton");
        Assert.Equal(0, PlayerPrefs.GetInt(OptionPref.S_Effect));
        Assert.Equal("mOpenSprite", Find<Image>(page.gameObject, "mSoundImage").sprite.name);

        Click(page.gameObject, "mLogoutButton");
        Click(UIManager.GetCurTopPage(), "mCancelButton");
        Assert.Equal("CStateHome", CoreEntry.GetCurStateName());
        Click(page.gameObject, "mLogoutButton");
        Click(UIManager.GetCurTopPage(), "mOkButton");
        Assert.True(InState("CStateLogin"));
        Assert.Null(LMMonoSingleton<LoginManager>.GetInstance().GetAccountBaseInfo());
        Assert.True(TopPageIs(UIManager.S_LOGINPAGE));
    }

    [Fact]
    public void MailRowsShowUnreadReadDeleteAndSendWithTheServer()
    {
        StartProgram();
        Register();
        UIMailPageForVertical page = Page<UIMailPageForVertical>(UIManager.S_MAIlPAGE_VERTICAL);
        page.ShowMailPage();
        Transform inbox = page.transform.Find("mInboxRoot");
        Assert.True(Until(() => inbox.childCount == 1, 5f));
        GameObject row = inbox.GetChild(0).gameObject;
        Assert.True(row.transform.Find("mRedImage").gameObject.activeSelf);
        Click(row, "mButton");
        Assert.Equal("Welcome to the casino.", Find<Text>(page.gameObject, "mContentText").text);
        Assert.True(Until(() => !row.transform.Find("mRedImage").gameObject.activeSelf, 5f));
        Click(row, "mDelButton");
        Assert.True(Until(() => row == null, 5f));

        Click(page.gameObject, "mWriteButton");
        GameObject send = UIManager.GetCurTopPage();
        UISendMailPage sendPage = send.GetComponent<UISendMailPage>();
        Find<InputField>(send, "mContentField").text = "Hello";
        Find<InputField>(send, "mTitleInputField").text = "  ";
        Click(send, "mSendButton");
        Assert.Equal(Text(LocKey.KEY_MAIL_INSERT_MESSAGE_TITLE_NOT_NULL), TopText());
        Find<InputField>(send, "mTitleInputField").text = "Bonus";
        Click(send, "mSendButton");
        Assert.True(Until(() => sendPage == null, 5f));
        page.ShowMailPage();
        Transform outbox = page.transform.Find("mOutboxRoot");
        Assert.True(Until(() => outbox.childCount == 1 && inbox.childCount == 0, 5f));
        Assert.Equal("Bonus", Find<Text>(outbox.GetChild(0).gameObject, "mContentDesText").text);
    }

    [Fact]
    public void AFormalPackageLoginShowsTheAnnouncementAndYesGoesToTheLobby()
    {
        LoginManager.isGetAdUrl = false;
        StartProgram();
        Assert.True(Until(() => TopPageIs(UIManager.S_ADSPAGE_GARTARO), 30f));
        Assert.True(Until(() => Find<RawImage>(UIManager.GetCurTopPage(), "mShowImg").texture != null, 5f));
        Click(UIManager.GetCurTopPage(), "mCloseBtn");
        ClickLogin(LoginPage(), "test02", "123456");
        Assert.True(Until(() => TopPageIs(UIManager.S_ANNOUNCEMENTPAGE_DUOMINO), 10f));
        GameObject page = UIManager.GetCurTopPage();
        Assert.True(Until(() => page.transform.Find("mYesButton").gameObject.activeSelf, 5f));
        Assert.StartsWith("Welcome!", TopText());
        Assert.Equal("CStateLogin", CoreEntry.GetCurStateName());
        Click(page, "mYesButton");
        Assert.True(InState("CStateHome"));
    }

    [Fact]
    public void TutorialPlayOpensTheTutorialAddress()
    {
        StartProgram();
        LogIn();
        GameObject page = UIManager.OpenPage(UIManager.S_TUTORIALPAGE_DUOMINO, false);
        page.GetComponent<UITutorialPage>();
        Click(page, "mPlayButton");
        Assert.Equal("https://youtu.be/FEnRBKoZjcc", Application.OpenedUrls[^1]);
        Click(page, "mBackButton");
        Assert.False(TopPageIs(UIManager.S_TUTORIALPAGE_DUOMINO));
    }

    [Fact]
    public void TheOlderLoginSceneReadsTheConfigAndConnects()
    {
        StartProgram();
        UILogin scene = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Scenes/Login")).AddComponent<UILogin>();
        Frames(1);
        Assert.Equal("", Find<Text>(scene.gameObject, "showTestWord").text);
        Assert.True(Until(() => Network.GetConnectState() == enConnectStatus.enConnectStatus_Connected, 10f));
    }

    [Fact]
    public void InTestModeTheOlderLoginSceneConnectsToTheConfiguredAddress()
    {
        StartProgram();
        Frames(1);
        string folder = Resources.Folder, test = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "program-test-config-" + Environment.ProcessId);
        System.IO.Directory.CreateDirectory(System.IO.Path.Combine(test, "Config"));
        System.IO.File.WriteAllText(System.IO.Path.Combine(test, "Config", "config.json"), "{\"ip_data\":[{\"ip\":\"127.0.0.1\",\"port\":" + GameServerProcess.Port + "}]}");
        UILogin scene = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Scenes/Login")).AddComponent<UILogin>();
        Resources.Folder = test;
        try { Frames(1); }
        finally { Resources.Folder = folder; }
        Assert.Equal(1, Logged("Begin Connet : 127.0.0.1:" + GameServerProcess.Port));
        Assert.Equal("Test Mode", Find<Text>(scene.gameObject, "showTestWord").text);
        Assert.True(Until(() => Network.GetConnectState() == enConnectStatus.enConnectStatus_Connected, 10f));
    }
}

public class AnnouncementPageTests : SceneTest
{
    [Fact]
    public void CloseAppearsAfterFiveSecondsWhenNoAnnouncementCame()
    {
        GameObject page = UnityEngine.Object.Instantiate(Resources.Load<GameObject>(UIManager.S_ANNOUNCEMENTPAGE_DUOMINO));
        page.GetComponent<UIAnnouncementPage>().InitWithNoQuery(null);
        GameObject close = page.transform.Find("mCloseButton").gameObject;
        EngineLoop.Run(4.9f);
        Assert.False(close.activeSelf);
        EngineLoop.Run(0.2f);
        Assert.True(close.activeSelf);
    }
}
