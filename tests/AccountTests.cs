/*
 * Drives the client the way a player would, then checks the result in CoreEntry state names,
 * PlayerPrefs, page texts and the count of logged protocol messages. It sets InputField texts and
 * invokes onClick listeners directly on children found by path. The flows covered are login,
 * register, language choice, nickname and avatar, settings, mail and the tutorial. Every
 * ProgramTest case calls StartProgram first, except the rejoin test, which seats test01 from a raw
 * ClientWebSocket before starting. Register and SitElsewhere are public so other test classes can
 * reuse them. AnnouncementPageTests instantiates the announcement prefab on its own and advances
 * time with EngineLoop.Run.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class AccountTests : ProgramTest
{
    /// <summary>
    /// transform.Find takes a slash-separated child path. A wrong path returns null, and the
    /// GetComponent call then throws, so the test fails at the lookup instead of at a later
    /// assertion.
    /// </summary>
    static T Find<T>(GameObject page, string path) where T : Component => page.transform.Find(path).GetComponent<T>();

    /// <summary>
    /// The text is read from LocManager at call time, so expected strings follow the language that
    /// is current when the assertion runs.
    /// </summary>
    static string Text(LocKey key) => LMMonoSingleton<LocManager>.GetInstance().GetText(key);

    /// <summary>
    /// Invoking onClick runs the listeners without pointer events, and without regard to whether
    /// the button is interactable or active.
    /// </summary>
    static void Click(GameObject page, string button) => Find<Button>(page, button).onClick.Invoke();

    static GameObject LoginPage()
    {
        // Startup gets up to 30 seconds for the login page singleton to exist.
        Assert.True(Until(() => UILoginPage.GetInstance() != null, 30f));
        return UILoginPage.GetInstance().gameObject;
    }

    static void ClickLogin(GameObject page, string account, string password)
    {
        Find<InputField>(page, "mUserNameInputField").text = account;
        Find<InputField>(page, "mPasswordInputField").text = password;
        Click(page, "mLoginButton");
    }

    /// <summary>
    /// Reads mContentText of whatever page is on top, so it is meaningful only once a message box
    /// is known to be the top page.
    /// </summary>
    static string TopText() => Find<Text>(UIManager.GetCurTopPage(), "mContentText").text;

    /// <summary>
    /// The core state machine gets 10 seconds to reach the named state.
    /// </summary>
    static bool InState(string state) => Until(() => CoreEntry.GetCurStateName() == state, 10f);

    /// Fills the login page's register form and clicks create.
    static void Create(GameObject page, string name, string confirm, string code)
    {
        Find<InputField>(page, "mUserNameInputField").text = name;
        // The password is fixed, so callers vary only the confirm field: "pass01" matches, and any
        // other value gives the mismatch tip.
        Find<InputField>(page, "mPasswordInputField").text = "pass01";
        Find<InputField>(page, "mConfirmPasswordInputField").text = confirm;
        Find<InputField>(page, "mEmailInputField").text = "a@b.c";
        Find<InputField>(page, "mPhoneInputField").text = "0812";
        // The captcha entry: Register copies it from mCodeText, and the refusal test passes a
        // wrong one.
        Find<InputField>(page, "mEnterTheCodeShowInputField").text = code;
        Click(page, "mCreateButton");
    }

    static GameObject RegisterPage()
    {
        GameObject login = LoginPage();
        // The register form is the mRegisterPage child of the login page, not a separate top page,
        // so its fields are found under that child.
        Click(login, "mRegisterButton");
        return login.transform.Find("mRegisterPage").gameObject;
    }

    /// A new account registered on the login page (the register answer logs it in), up to the lobby.
    public static string Register()
    {
        GameObject page = RegisterPage();
        // "r" plus the first 8 hex digits of a new Guid gives a 9-character name that differs on
        // every run, so it doesn't collide with accounts already on the server.
        string account = "r" + Guid.NewGuid().ToString("N").Substring(0, 8);
        Create(page, account, "pass01", Find<Text>(page, "mCodeText").text);
        // Reaching CStateHome is the whole success check, since the register answer logs the new
        // account in.
        Assert.True(Until(() => CoreEntry.GetCurStateName() == "CStateHome", 10f));
        return account;
    }

    /// test01 on another device (a connection of its own) enters the room (of the game its id begins with).
    public static System.Net.WebSockets.ClientWebSocket SitElsewhere(string roomId)
    {
        // A connection of its own, separate from the client's WebSocket, so the server sees test01
        // on a second device.
        var ws = new System.Net.WebSockets.ClientWebSocket();
        ws.ConnectAsync(new Uri($"ws://127.0.0.1:{GameServerProcess.Port}/"), default).Wait();
        // Logs in with version 218 and blocks until a reply beginning with {"cmd":1, arrives.
        Send(ws, "{\"cmd\":1,\"body\":{\"account\":\"test01\",\"password\":\"123456\",\"version\":218}}", "{\"cmd\":1,");
        // The game id is the room id without its last two characters, e.g. "421" gives "4". A room
        // id shorter than two characters makes Substring throw.
        Send(ws, "{\"cmd\":210,\"body\":{\"gameid\":\"" + roomId.Substring(0, roomId.Length - 2) + "\",\"roomid\":\"" + roomId + "\",\"takeCoin\":-1}}", "{\"cmd\":210,");
        return ws;
    }

    /// The other device leaves its room (cmd 32).
    public static void Leave(System.Net.WebSockets.ClientWebSocket ws) => Send(ws, "{\"cmd\":32}", null);

    /// Sends and reads the server's messages up to the answer (none: a moment for the server to read it).
    static void Send(System.Net.WebSockets.ClientWebSocket ws, string json, string answer)
    {
        // The whole JSON goes out as one text frame, since endOfMessage is true.
        ws.SendAsync(System.Text.Encoding.UTF8.GetBytes(json), System.Net.WebSockets.WebSocketMessageType.Text, true, default).Wait();
        // With no answer to wait for, 300 ms gives the server time to read the message before the
        // caller moves on.
        if (answer == null) { System.Threading.Thread.Sleep(300); return; }
        // Each ReceiveAsync fills at most 64 KiB. A larger or fragmented message arrives in
        // pieces, and only a piece beginning with the answer ends the loop.
        var buffer = new byte[1 << 16];
        // got starts empty, so at least one read happens. Messages that don't begin with the
        // answer, such as server pushes, are read and dropped.
        for (string got = ""; !got.StartsWith(answer);)
        {
            var read = ws.ReceiveAsync(buffer, default);
            // Each read gets 10 seconds. A timeout fails the assertion, and a faulted read throws
            // at read.Result.
            Assert.True(read.Wait(TimeSpan.FromSeconds(10)));
            got = System.Text.Encoding.UTF8.GetString(buffer, 0, read.Result.Count);
        }
    }

    static void ClickLobby(string button)
    {
        // A frame passes first, so the lobby shown by the previous step has run once before
        // UILobby.GetInstance() is used.
        Frames(1);
        Click(UILobby.GetInstance().gameObject, button);
    }

    [Fact]
    public void LogInStoresTheAccountRemembersItAndGoesToTheLobby()
    {
        StartProgram();
        GameObject page = LoginPage();
        // Waits for the logo image to receive its sprite before the login starts.
        Assert.True(Until(() => Find<Image>(page, "m_URLLogo").sprite != null, 5f));
        Find<Toggle>(page, "mRemembermeToggle").isOn = true;
        // The account is typed in capitals, yet the stored id checked below is "test01", so the
        // name is expected to be lowercased before it is saved.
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
        // The name is given and only the password is empty, yet the expected box text is the
        // user-name-null key. The zero count below shows that no login request went out.
        ClickLogin(page, "test01", "");
        Assert.True(TopPageIs(UIManager.S_MESSAGEBOX));
        Assert.Equal(Text(LocKey.KEY_LOGIN_USENAMENULL), TopText());
        Assert.Equal(0, Logged("\"cmd\":1,"));

        ClickLogin(page, "test01", "654321");
        // The wrong password reaches the server; its failure text "Wrong password" is what the box
        // shows.
        Assert.True(Until(() => Logged("Login Account Failed") > 0, 10f));
        Assert.Equal("Wrong password", TopText());

        int version = LoginManager.version;
        // Lowering the static version makes the server refuse the client. finally restores it, so
        // later tests keep the real version even if the wait fails.
        LoginManager.version = 200;
        try
        {
            ClickLogin(page, "test01", "123456");
            // The count must exceed 1 because the wrong-password attempt already logged one
            // failure.
            Assert.True(Until(() => Logged("Login Account Failed") > 1, 10f));
        }
        finally { LoginManager.version = version; }
        Assert.Equal(Text(LocKey.KEY_VERSION_IS_OLD), TopText());
        Click(UIManager.GetCurTopPage(), "mOkButton");
        // OK on the old-version box opens a URL; OpenedUrls[^1] is the last one opened, and it
        // must end in "/update".
        Assert.EndsWith("/update", Application.OpenedUrls[^1]);
        Assert.Equal("CStateLogin", CoreEntry.GetCurStateName());
    }

    [Fact]
    public void APlayerStillInARoomRejoinsItAtTheNextLogIn()
    {
        // test01 entered room 421 on another connection that went away: the stand-in keeps it there
        SitElsewhere("421").Dispose();
        StartProgram();
        ClickLogin(LoginPage(), "test01", "123456");
        Assert.True(InState("CStateGame"));
        Assert.Equal("421", LMMonoSingleton<LobbyManager>.GetInstance().GetRoomEnterBody().roomid);
    }

    [Fact]
    public void RegisterShowsACaptchaAndLogsInTheNewAccount()
    {
        StartProgram();
        GameObject page = RegisterPage();
        string code = Find<Text>(page, "mCodeText").text;
        // The captcha is a four-digit number from 1000 to 9999.
        Assert.InRange(int.Parse(code), 1000, 9999);
        string account = "r" + Guid.NewGuid().ToString("N").Substring(0, 8);
        // The name is typed in upper case; the stored id checked below is the lowercase form.
        Create(page, account.ToUpper(), "pass01", code);
        Assert.True(InState("CStateHome"));
        Assert.Equal(1, Logged("OpenTipsPage:" + Text(LocKey.KEY_REGISTER_SUCCESS)));
        Assert.Equal(account, PlayerPrefs.GetString(LocalStore.STR_ACCOUNT_ID));
        // A freshly registered account has an empty nickname, which is what brings up the nickname
        // page in the lobby tests.
        Assert.Equal("", LMMonoSingleton<LoginManager>.GetInstance().GetAccountBaseInfo().name);
    }

    [Fact]
    public void RegisterRefusesMismatchedPasswordsAWrongCodeAShortNameAndATakenOne()
    {
        StartProgram();
        GameObject page = RegisterPage();
        string code = Find<Text>(page, "mCodeText").text;
        // Fills the form, waits for a message box with exactly this text, then dismisses it with
        // OK so the next case starts from the same form.
        void Refused(string name, string confirm, string enteredCode, string box)
        {
            Create(page, name, confirm, enteredCode);
            Assert.True(Until(() => TopPageIs(UIManager.S_MESSAGEBOX) && TopText() == box, 10f));
            Click(UIManager.GetCurTopPage(), "mOkButton");
        }
        Refused("player1", "pass02", code, Text(LocKey.KEY_REGISTER_LOCAL_TIPS_10));
        // Picks a code certain to differ from the shown one: "1001" when the shown code is "1000",
        // otherwise "1000".
        Refused("player1", "pass01", code == "1000" ? "1001" : "1000", Text(LocKey.KEY_REGISTER_LOCAL_TIPS_8));
        // "pla" is three characters and is still refused as too short. "test01" is refused by the
        // server with its own text.
        Refused("pla", "pass01", code, Text(LocKey.KEY_REGISTER_LOCAL_TIPS_11));
        Refused("test01", "pass01", code, "Account already exists");
        // None of the refusals sent a cmd 1 request.
        Assert.Equal(0, Logged("\"cmd\":1,"));
    }

    [Fact]
    public void TheLanguageChosenOnTheLoginPageIsSavedSentAndShown()
    {
        StartProgram();
        GameObject login = LoginPage();
        Frames(1);
        Text hint = Find<Text>(login, "mHintText");
        Assert.Equal("Please enter your account and password.", hint.text);
        GameObject dropdown = login.transform.Find("mSettingDropdown").gameObject;
        Assert.False(dropdown.transform.Find("mListViewGo").gameObject.activeSelf);
        Click(dropdown, "mDropDownBtn");
        // Child "1" is the second list entry. Choosing it stores "IN", re-translates the same hint
        // Text component in place, closes the list and sends cmd 102.
        Click(dropdown, "mListViewGo/1");
        Assert.Equal("IN", PlayerPrefs.GetString(LocalStore.KEY_LANGUAGE));
        Assert.Equal("Silakan masukkan akun dan kata sandi Anda.", hint.text);
        Assert.Equal("Bahasa Indonesia", Find<Text>(dropdown, "mCurText").text);
        Assert.False(dropdown.transform.Find("mListViewGo").gameObject.activeSelf);
        Assert.True(Until(() => Logged("\"cmd\":102") > 0, 5f));
    }

    [Fact]
    public void ANewAccountChoosesItsNicknameAndAvatarInTheLobby()
    {
        StartProgram();
        Register();
        Assert.True(Until(() => TopPageIs(UIManager.S_INPUTNAMEPAGE_DUOMINO), 5f));
        GameObject page = UIManager.GetCurTopPage();
        // The avatar list has 8 items. Clicking the third one sets the account icon to "2" while
        // the nickname page stays on top.
        Assert.Equal(8, page.transform.Find("mRootObject").childCount);
        Click(page.transform.Find("mRootObject").GetChild(2).gameObject, "mItemButton");
        Assert.True(Until(() => LMMonoSingleton<LoginManager>.GetInstance().GetAccountBaseInfo().icon == "2", 5f));
        Assert.True(TopPageIs(UIManager.S_INPUTNAMEPAGE_DUOMINO));
        Find<InputField>(page, "mNameInputField").text = "Lucky7";
        Click(page, "mSubmitButton");
        Assert.True(Until(() => !TopPageIs(UIManager.S_INPUTNAMEPAGE_DUOMINO), 5f));
        // "Lucky7" comes back lowercased both in the account info and in the lobby's name text.
        Assert.Equal("lucky7", LMMonoSingleton<LoginManager>.GetInstance().GetAccountBaseInfo().name);
        Assert.Equal("lucky7", Find<Text>(UILobby.GetInstance().gameObject, "mNameText").text);
    }

    [Fact]
    public void ANicknameShorterThanThreeOrLongerThanTwelveShowsATip()
    {
        StartProgram();
        Register();
        Assert.True(Until(() => TopPageIs(UIManager.S_INPUTNAMEPAGE_DUOMINO), 5f));
        GameObject page = UIManager.GetCurTopPage();
        InputField name = Find<InputField>(page, "mNameInputField");
        // Three local checks, none reaching the server: "ab" (2 characters) gets the minimum tip,
        // the 13-letter name exceeds 12, and "" gets the not-null tip.
        name.text = "ab";
        Click(page, "mSubmitButton");
        Assert.Equal(Text(LocKey.KEY_GAME4_INPUTNAME_CHECK_NAME_LENGTH_MIN), TopText());
        name.text = "abcdefghijklm";
        Click(page, "mSubmitButton");
        Assert.Equal(Text(LocKey.KEY_GAME4_INPUTNAME_CHECK_NAME_LENGTH), TopText());
        name.text = "";
        Click(page, "mSubmitButton");
        Assert.Equal(Text(LocKey.KEY_GAME4_INPUTNAME_CHECK_NAME_NOT_NULL), TopText());
        // Half a second passes so that a late request would show up before no cmd 92 message with
        // a body is asserted.
        Wait(0.5f);
        Assert.Equal(0, Logged("\"cmd\":92,\"body\""));
    }

    [Fact]
    public void SettingsSaveMusicSoundAndTheLanguageAndLogOutAfterOk()
    {
        StartProgram();
        LogIn();
        ClickLobby("mSettingButton");
        Assert.True(TopPageIs(UIManager.S_BIRDS_PARTY_SETTING));
        GameObject page = UIManager.GetCurTopPage();
        // One music click stores S_Bgm as 1 and shows mCloseSprite. Two sound clicks return
        // S_Effect to 0 with mOpenSprite.
        Click(page, "mMusicButton");
        Assert.Equal(1, PlayerPrefs.GetInt(OptionPref.S_Bgm));
        Assert.Equal("mCloseSprite", Find<Image>(page, "mMusicImage").sprite.name);
        Click(page, "mSoundButton");
        Click(page, "mSoundButton");
        Assert.Equal(0, PlayerPrefs.GetInt(OptionPref.S_Effect));
        Assert.Equal("mOpenSprite", Find<Image>(page, "mSoundImage").sprite.name);
        // the language list: English, then Indonesian chosen
        Assert.Equal("English", Find<Text>(page, "mSettingDropdown/mCurText").text);
        Click(page, "mSettingDropdown/mDropDownBtn");
        Click(page, "mSettingDropdown/mListViewGo/1");
        Assert.Equal("IN", PlayerPrefs.GetString(LocalStore.KEY_LANGUAGE));
        Assert.Equal("Pengaturan", Find<Text>(page, "mTitleText").text);
        Assert.True(Until(() => Logged("\"cmd\":102") > 0, 5f));

        // Cancel on the logout box keeps the home state. page still refers to the settings page,
        // so the logout button is clicked again and OK logs out to the login page with no account
        // info.
        Click(page, "mLogoutButton");
        Click(UIManager.GetCurTopPage(), "mCancelButton");
        Assert.Equal("CStateHome", CoreEntry.GetCurStateName());
        Click(page, "mLogoutButton");
        Click(UIManager.GetCurTopPage(), "mOkButton");
        Assert.True(InState("CStateLogin"));
        Assert.Null(LMMonoSingleton<LoginManager>.GetInstance().GetAccountBaseInfo());
        Assert.True(TopPageIs(UIManager.S_LOGINPAGE));
    }

    [Fact]
    public void MailFromTheLotteryMarketsShowsUnreadReadsDeletesAndSends()
    {
        StartProgram();
        Register();
        OpenGameTile("40");
        GameObject markets = UnityEngine.Object.FindObjectOfType<UILotteryPage>().gameObject;
        Click(markets, "mailS");
        GameObject page = UIManager.GetCurTopPage();
        Transform inbox = page.transform.Find("mInboxRoot");
        // A new account has exactly one mail in its inbox.
        Assert.True(Until(() => inbox.childCount == 1, 5f));
        GameObject row = inbox.GetChild(0).gameObject;
        Assert.True(row.transform.Find("mRedImage").gameObject.activeSelf);
        Click(row, "mButton");
        Assert.Equal("Welcome to the casino.", Find<Text>(page, "mContentText").text);
        Assert.True(Until(() => !row.transform.Find("mRedImage").gameObject.activeSelf, 5f));
        Click(row, "mDelButton");
        // Deleting destroys the row; Unity's overloaded == makes a destroyed object compare equal
        // to null.
        Assert.True(Until(() => row == null, 5f));

        Click(page, "mWriteButton");
        Assert.True(TopPageIs(UIManager.S_SENDMAILPAGE_VERTICAL));
        GameObject send = UIManager.GetCurTopPage();
        Find<InputField>(send, "mContentField").text = "Hello";
        // A title of two spaces counts as empty and gets the title tip.
        Find<InputField>(send, "mTitleInputField").text = "  ";
        Click(send, "mSendButton");
        Assert.Equal(Text(LocKey.KEY_MAIL_INSERT_MESSAGE_TITLE_NOT_NULL), TopText());
        Find<InputField>(send, "mTitleInputField").text = "Bonus";
        Click(send, "mSendButton");
        Assert.True(Until(() => send == null, 5f));
        // Going back and reopening mail rebuilds the lists: the deleted mail is gone from the
        // inbox, and the outbox holds the sent mail titled "Bonus".
        Click(page, "mBackButton");
        Frames(1);
        Click(markets, "mailS");
        Transform outbox = UIManager.GetCurTopPage().transform.Find("mOutboxRoot");
        Assert.True(Until(() => outbox.childCount == 1, 5f));
        Assert.Equal(0, UIManager.GetCurTopPage().transform.Find("mInboxRoot").childCount);
        Assert.Equal("Bonus", Find<Text>(outbox.GetChild(0).gameObject, "mContentDesText").text);
    }

    [Fact]
    public void AFormalPackageLoginShowsTheAnnouncementAndYesGoesToTheLobby()
    {
        // Set before StartProgram so the ads page appears on launch. It must be closed before the
        // login page can be used.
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
        // While the announcement is open the client stays in CStateLogin; only its yes button
        // moves it to the lobby.
        Assert.Equal("CStateLogin", CoreEntry.GetCurStateName());
        Click(page, "mYesButton");
        Assert.True(InState("CStateHome"));
    }

    [Fact]
    public void TheLobbysTutorialPlaysTheTutorialVideo()
    {
        StartProgram();
        LogIn();
        ClickLobby("mTutorialButton");
        GameObject page = UIManager.GetCurTopPage();
        Assert.True(TopPageIs(UIManager.S_TUTORIALPAGE_DUOMINO));
        Click(page, "mPlayButton");
        // The play button opens a video URL, read back as the last entry of
        // Application.OpenedUrls.
        Assert.Equal("https://youtu.be/FEnRBKoZjcc", Application.OpenedUrls[^1]);
        Click(page, "mBackButton");
        Assert.False(TopPageIs(UIManager.S_TUTORIALPAGE_DUOMINO));
    }
}

public class AnnouncementPageTests : SceneTest
{
    [Fact]
    public void CloseAppearsAfterFiveSecondsWhenNoAnnouncementCame()
    {
        // The prefab runs without the program. With no announcement passed in, the close button is
        // hidden at 4.9 seconds and shown by 5.1, bracketing the five-second delay.
        GameObject page = UnityEngine.Object.Instantiate(Resources.Load<GameObject>(UIManager.S_ANNOUNCEMENTPAGE_DUOMINO));
        page.GetComponent<UIAnnouncementPage>().InitWithNoQuery(null);
        GameObject close = page.transform.Find("mCloseButton").gameObject;
        EngineLoop.Run(4.9f);
        Assert.False(close.activeSelf);
        EngineLoop.Run(0.2f);
        Assert.True(close.activeSelf);
    }
}
