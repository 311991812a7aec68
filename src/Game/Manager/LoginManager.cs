/*
 * Handles account registration and login for a Unity client, and sorts the running build by its
 * application identifier. Init clears cached login data, registers the network reply handlers that
 * OnDestroy removes, and sets static skin and layout flags from the cached Huanpi type. Each
 * request opens a waiting or network tips page, turns a command object into JSON and sends it. The
 * matching handler closes that page, parses the reply, then stores account, game list or server
 * list data or moves to another state. A successful login reply only stores flags; the later game
 * list reply decides between the game state, the home state and the announcement page.
 */
using System;
using UnityEngine;
using ClientProto;

public sealed partial class LoginManager : LMMonoSingleton<LoginManager>
{
    //私有变量
    string m_account;
    string m_password;

    /// <summary>
    /// Set only through SetAudioClip. A non-null music clip is what isJpType reports and what
    /// getCrownClip returns.
    /// </summary>
    public AudioClip MusicAudioClip { get; private set; }
    public AudioClip EffectAudioClip { get; private set; }

    //公开变量
    public AccountBaseInfo mAccountBaseInfo = null;
    /// <summary>
    /// Stored by the game list and server list reply handlers and read back through GetGamelistBody
    /// and GetServicelistBody; Init resets both to null.
    /// </summary>
    public SC_CMD_GAMELIST_body mGameListBody = null;
    public SC_CMD_SERVERLIST_body mServerListBody = null;

    //是否可以打开商店
    private bool isOpenStore = true;
    //是否显示聊天
    private bool isShowChat = false;
    private bool isShowChatGame5 = false;

    //是否显示兑换金币按钮
    internal bool IsShowInvitationCode { get; private set; }

    /// <summary>
    /// Copied from every login reply before the result is checked, so a failed login also
    /// overwrites it.
    /// </summary>
    internal string UpdateDownLoadUrl { get; set; }

    /// <summary>
    /// GameId, NewIconGameId, CenterGameId and IsChips are assigned only from a successful login
    /// reply and stay unset before one arrives.
    /// </summary>
    public int[] GameId { get; private set; }

    internal int[] NewIconGameId { get; private set; }

    internal int CenterGameId { get; private set; }

    /// <summary>
    /// Besides being exposed, IsChips picks the logo URL type saved to PlayerPrefs and sends the
    /// game list reply straight to the home state.
    /// </summary>
    public bool IsChips { get; private set; }

    internal bool Open7Poker { get; private set; }

    // LoginAcc ====================================================
    public void Init() {
        // Clears credentials and cached reply data before registering handlers. The skin flags set
        // below are static, so every instance and static reader sees the same values.
        m_account = null;
        m_password = null;

        mAccountBaseInfo = null;
        mGameListBody = null;
        mServerListBody = null;

        // Registers seven reply handlers; removeCallBack in OnDestroy unregisters the same seven.
        setCallBack();

        // Each isGameNHuanpi check goes through getHuanpiType, so the identifier is scanned on the
        // first call and later checks read the cached static value.
        IsSkin5 = isGame5Huanpi();
        IsSkin6 = isGame6Huanpi();

        if ( isGame5Huanpi() || isGame6Huanpi() ||isGame12Huanpi() ||isGame15Huanpi() ||isGame16Huanpi() )
        {
            IsVerticalMode = true;
        } else
        {
            IsVerticalMode = false;
        }
        IsVerticalMode = true;


        // IsSkin12 and IsSkin11 are each true only for their single matching Huanpi type.
        if ( isGame12Huanpi() )
        {
            IsSkin12 = true;
        } else
        {
            IsSkin12 = false;
        }

        if ( isGame11Huanpi() )
        {
            IsSkin11 = true;
        }
        else
        {
            IsSkin11 = false;
        }


        IsBankRequireRule = true;

        // True for values 18 through 25, which are the last eight huanpiArr entries (indices 17 to
        // 24). For example, a match in the 18th entry gives type 18 and true, while Normal (0) or
        // Normal_Live (-1) gives false.
        if ( 18 <= (int)getHuanpiType() && getHuanpiType() <= HuanpiType.Huanpi_24 )
        {
            Open7Poker = true;
        } else
        {
            Open7Poker = false;
        }
    }

    // 获取唤呗版本（0为正常包；1～99为唤呗1～99）
    private static HuanpiType huanpiType = HuanpiType.None;

    /// <summary>
    /// None (int.MinValue) marks "not yet computed". initHuanpi never returns None because of its
    /// final fallback, so the scan runs once and later calls return the cached value.
    /// </summary>
    private static HuanpiType getHuanpiType()
    {
        if ( huanpiType == HuanpiType.None )
        {
            huanpiType = initHuanpi();
        }
        return huanpiType;
    }

    // 唤呗类型
    private enum HuanpiType
    {
        /// <summary>
        /// None is a sentinel below every real value. Huanpi values equal one plus the index of the
        /// matching huanpiArr entry, so Huanpi_11_COPY takes 17 and the later names run one behind
        /// their values, e.g. Huanpi_17 = 18. End (26) is the upper bound used by IsHuanpi.
        /// </summary>
        None = int.MinValue,
        Normal_Live = -1,
        Normal = 0,
        Huanpi_1 = 1,
        Huanpi_2 = 2,
        Huanpi_3 = 3,
        Huanpi_4 = 4,
        Huanpi_5 = 5,
        Huanpi_6 = 6,
        Huanpi_7 = 7,
        Huanpi_8 = 8,
        Huanpi_9 = 9,
        Huanpi_10 = 10,
        Huanpi_11 = 11,
        Huanpi_12 = 12,
        Huanpi_13 = 13,
        Huanpi_14 = 14,
        Huanpi_15 = 15,
        Huanpi_16 = 16,
        Huanpi_11_COPY = 17,
        Huanpi_17 = 18,
        Huanpi_18 = 19,
        Huanpi_19 = 20,
        Huanpi_20 = 21,
        Huanpi_21 = 22,
        Huanpi_22 = 23,
        Huanpi_23 = 24,
        Huanpi_24 = 25,
        End
    }


    // 正常包名
    public static string[] NORMAL_APP_ID = new string[] {"com.psnwer.nsp"};
    /// <summary>
    /// NORMAL_APP_ID[0] is also sent as the app id from Windows players and is the fallback name
    /// when no identifier matches.
    /// </summary>
    public static string NORMAL_APP_LIVE_ID = "com.CalriTia.THGameLive";


    private static bool isHuanpiNotNull = false;



    // 唤呗包名
    private static string[] huanpiArr = new string[] {
        "com.spi.soer,com.qlxq.lxgk,com.fixbig.fix,com.fixbig.fix2",         // 1号唤呗
        "com.cjscm.bcwo,com.hunsan.pr,com.erskin.er,com.erskin.er2",         // 2号唤呗
        "com.acpae.oer,com.haixing.bucuo,com.haixing.bucuo2",        // 3号唤呗
        "com.mamin.sgcba,com.puset.bli,com.shangpin.hong,com.shangpin.hong2",        // 4号唤呗
        "com.tangkas.eig,com.tangkas.eig2",          // 5号唤呗
        "com.kuafen.ideb,com.fengkuang.bbb,com.fengkuang.bbb2",        // 6号唤呗
        "com.sqq.be4,com.verydd.nnn,com.verydd.nnn2",        // 7号唤呗
        "com.eighter.eiger,com.eighter.eiger2",        // 8号唤呗
        "com.giu.lakg,com.ggg.hong,com.ggg.hong2",         // 9号唤呗
        "com.chidouzi.chi,com.chidouzi.chi2",   // 10号唤呗
        "com.huifeng.sss",           // 11号唤呗
        "com.sonyoutu.bbd2222",        // 12号唤呗
        "com.pabu.dsfz,com.sgp.swd,com.sgp.swd2",   // 13号唤呗
        "com.willfine.fun,com.willfine.fun2",   // 14号唤呗
        "com.roul.ette,com.roul.tte",   // 15号唤呗
        "com.sixten.spl,com.sixten.spl2",            // 16号唤呗
        "com.sonyoutu.bbd",       // 17号唤呗
        "com.svtm.fegw,com.svtm.fegw2",       // 18号唤呗
        "com.edwcs.fced,com.edwcs.fced2",       // 19号唤呗
        "net.hawkeagle.game,com.ndcb.fgcw,com.ndcb.fgcw2",       // 20号唤呗
        "com.ttneg.fxg,com.ttneg.fxg2",       // 21号唤呗
        "net.games.mkv,com.dssg.cceg,com.dssg.cceg2",       // 22号唤呗
        "com.wtgtc.hgtc,com.wttc.hghs,com.wttc.hghs2",       // 23号唤呗
        "com.ecwt.begc,com.ecwt.begc2",       // 24号唤呗
        "com.wtca.gctw,com.wtca.gctw2"        // 25号唤呗
    };
    /// <summary>
    /// Set by initHuanpi to the matched normal identifier, or to the first comma-separated package
    /// of the matching huanpiArr entry. HuanpiName returns it.
    /// </summary>
    private static string currentHuanpiName = string.Empty;

    
    // 某个唤呗版识别
    private static HuanpiType initHuanpi()
    {
        // Resolution order: exact match against NORMAL_APP_ID, then NORMAL_APP_LIVE_ID, then
        // membership in any comma-separated huanpiArr entry, else Normal.
        HuanpiType type = HuanpiType.None;
        string currentHuanpi = Application.identifier;
        for ( int i = 0 ; i < NORMAL_APP_ID.Length ; i++ )
        {
            if ( currentHuanpi.CompareTo( NORMAL_APP_ID[ i ] ) == 0 )
            {
                type = HuanpiType.Normal;
                currentHuanpiName = NORMAL_APP_ID[ i ];
                break;
            }
        }

        // Checked only when no normal id matched, so an identifier in both places resolves to
        // Normal.
        if ( type == HuanpiType.None && currentHuanpi.CompareTo( NORMAL_APP_LIVE_ID ) == 0 )
        {
            type = HuanpiType.Normal_Live;
            currentHuanpiName = NORMAL_APP_LIVE_ID;
        }

        if ( type == HuanpiType.None && huanpiArr != null )
        {
            // FindIndex returns the first entry that has any comma-separated package equal to the
            // identifier, or -1 if none does. If an identifier appeared in two entries, the
            // earlier entry would win.
            int index = System.Array.FindIndex(huanpiArr, (string checkStr) => {
                string[] checkArr = checkStr.Split(',');
                if ( checkArr == null )
                {
                    return false;
                }
                for ( int i = 0 ; i < checkArr.Length ; i++ )
                {
                    if ( checkArr[ i ].CompareTo( Application.identifier ) == 0 )
                    {
                        return true;
                    }
                }
                return false;
            });
            // The range check rejects the -1 no-match result.
            if ( index >= 0 && index < huanpiArr.Length )
            {
                // Example: a match in the third entry gives index 2 and type 3 (Huanpi_3), and a
                // match in the 17th entry gives 17 (Huanpi_11_COPY). The stored name is that
                // entry's first package even when a later package matched.
                type = (HuanpiType)( 1 + index );
                currentHuanpiName = huanpiArr[ index ].Split(',')[ 0 ];
            }
        }

        // An identifier found in none of the lists is treated as Normal and named after
        // NORMAL_APP_ID[0].
        if ( type == HuanpiType.None )
        {
            type = HuanpiType.Normal;
            currentHuanpiName = NORMAL_APP_ID[0];
        }
        Debug.Log("------get huanpi name is :::::  " + (int)type + " " + type.ToString());
        return type;
    }

    // 获取是否是唤呗
    public bool IsHuanpi
    {
        get
        {
            // True for values 1 to 25, meaning any huanpiArr match; false for Normal and
            // Normal_Live.
            if ( (int)getHuanpiType() >= 1 && (int)getHuanpiType() < (int)HuanpiType.End )
            {
                return true;
            }
            return false;
        }
    }

    // 获取唤呗名字
    public string HuanpiName
    {
        get
        {
            // getHuanpiType never yields None, so this returns currentHuanpiName, which initHuanpi
            // has filled by then.
            if ( getHuanpiType() != HuanpiType.None )
            {
                return currentHuanpiName;
            }
            return string.Empty;
        }
    }

    public bool IsRestorePurchase
    {
        get
        {
            // True only for Huanpi_11_COPY (the 17th huanpiArr entry). isStorePage3 reads the same
            // value.
            return isGame11HuanpiCopy();
        }
    }


    private static bool isGame5Huanpi()
    {
        return getHuanpiType() == HuanpiType.Huanpi_5;
    }

    private static bool isGame6Huanpi()
    {
        return getHuanpiType() == HuanpiType.Huanpi_6;
    }

    private static bool isGame11Huanpi()
    {
        return getHuanpiType() == HuanpiType.Huanpi_11;
    }

    private static bool isGame11HuanpiCopy()
    {
        return getHuanpiType() == HuanpiType.Huanpi_11_COPY;
    }

    private static bool isGame12Huanpi()
    {
        return getHuanpiType() == HuanpiType.Huanpi_12;
    }

    private static bool isGame15Huanpi()
    {
        return getHuanpiType() == HuanpiType.Huanpi_15;
    }

    private static bool isGame16Huanpi()
    {
        return getHuanpiType() == HuanpiType.Huanpi_16;
    }

    public static bool isGame23Huanpi()
    {
        // Compares against Huanpi_22, whose value is 23 and which matches the 23rd huanpiArr
        // entry.
        return getHuanpiType() == HuanpiType.Huanpi_22;
    }

    /// <summary>
    /// Static flags written by Init on every call and read without an instance.
    /// </summary>
    public static bool IsSkin5 = false;

    public static bool IsSkin6 = false;

    public static bool IsVerticalMode = false;

    // 是否12版本包

    public static bool IsSkin12 = false;

    // 是否11包
    public static bool IsSkin11 = false;

    public static bool IsBankRequireRule = true;

    //是否开启骨牌风格的游戏
    public static bool IsOpenDomino = false;

    //是否开启扑克风格的游戏
    public static bool IsOpen7Poker = false;

    //是否获取过广告的url
    public static bool isGetAdUrl = false;

    //是否开启多米诺

    public static bool isDuoMiNo = false;

    internal bool IsSendLogin;

    // 是否在线检查版本（配置的 build_mode）
    public bool bOnline;

    public string mBackLoginReason = string.Empty;

    /// <summary>
    /// Client version number sent in both the register and the login request.
    /// </summary>
    public static int version = 218;

    /// <summary>
    /// Starts at -1 so that a focus event before the first Update never opens the wait page.
    /// </summary>
    public float focusTime = -1;

    private void OnApplicationFocus( bool applicationFocus )
    {
        Debug.LogError("applicationFocus:" + applicationFocus + ":" + focusTime + ":" + Time.realtimeSinceStartup);
        // Example: the last frame stamped focusTime at 100 s and focus returns at 350 s, so the
        // gap is 250 > 200 and the wait page opens, unless the current state is CStateLogin.
        if ( applicationFocus && focusTime > 0 && Time.realtimeSinceStartup - focusTime > 200 && CoreEntry.GetCurStateName() != "CStateLogin" )
        {
            UIManager.OpenPage( UIManager.S_WAITTIPSPAGE_DUOMINO, false );
        }
    }

    void Update()
    {
        // Stamped every frame, so after a pause it holds the time of the last frame that ran, and
        // the gap in OnApplicationFocus measures how long frames stopped.
        focusTime = Time.realtimeSinceStartup;
    }

    /// <summary>
    /// Sent as the website flag of both register and login requests.
    /// </summary>
    public static bool isDownLoadFromWebSite = true;

    //  新的更新地址
    private string NEW_UPDATE_WEB_URL = string.Empty;

    internal string NewUpdateWebUrl
    {
        get
        {
            // Empty until a login failure with errmsg "329" stores the reply's updateUrl;
            // OnDownload opens it.
            return NEW_UPDATE_WEB_URL;
        }
    }

    void OnDestroy()
    {
        removeCallBack();
    }

    private void removeCallBack()
    {
        // Each unregister mirrors a registration in setCallBack, so adding a handler means editing
        // both lists.
        Network.UnregisterMsgReceiver( S2C_MSG_CMD.CMD_REGISTER, new Network.ProcessMsgHandle( OnMsgCheckRegisterAck ) );
        Network.UnregisterMsgReceiver( S2C_MSG_CMD.CMD_LOGIN, new Network.ProcessMsgHandle( OnMsgCheckLoginAck ) );
        Network.UnregisterMsgReceiver( S2C_MSG_CMD.CMD_GAMELIST, new Network.ProcessMsgHandle( OnMsgGameListAck ) );
        Network.UnregisterMsgReceiver( S2C_MSG_CMD.CMD_SERVERLIST, new Network.ProcessMsgHandle( OnMsgServerListAck ) );
        Network.UnregisterMsgReceiver( S2C_MSG_CMD.CMD_QUERY_CURRENTFIXROOM, new Network.ProcessMsgHandle( OnMsgQueryCurrentFixRoom ) );
        Network.UnregisterMsgReceiver( S2C_MSG_CMD.CMD_ASSET_CHG, new Network.ProcessMsgHandle( OnMsgServerAssetChangeAck ) );
        Network.UnregisterMsgReceiver( S2C_MSG_CMD.CMD_GET_URL_AD, new Network.ProcessMsgHandle( OnUrlADresult ) );
    }

    private void setCallBack()
    {
        Network.RegisterMsgReceiver( S2C_MSG_CMD.CMD_REGISTER, new Network.ProcessMsgHandle( OnMsgCheckRegisterAck ) );
        Network.RegisterMsgReceiver( S2C_MSG_CMD.CMD_LOGIN, new Network.ProcessMsgHandle( OnMsgCheckLoginAck ) );
        Network.RegisterMsgReceiver( S2C_MSG_CMD.CMD_GAMELIST, new Network.ProcessMsgHandle( OnMsgGameListAck ) );
        Network.RegisterMsgReceiver( S2C_MSG_CMD.CMD_SERVERLIST, new Network.ProcessMsgHandle( OnMsgServerListAck ) );
        Network.RegisterMsgReceiver( S2C_MSG_CMD.CMD_QUERY_CURRENTFIXROOM, new Network.ProcessMsgHandle( OnMsgQueryCurrentFixRoom ) );
        Network.RegisterMsgReceiver( S2C_MSG_CMD.CMD_ASSET_CHG, new Network.ProcessMsgHandle( OnMsgServerAssetChangeAck ) );
        Network.RegisterMsgReceiver( S2C_MSG_CMD.CMD_GET_URL_AD, new Network.ProcessMsgHandle( OnUrlADresult ) );
    }

    // 换皮包在商店买筹码，正常包用银行页；23号唤呗用第二版商店，11号唤呗复制包（可恢复购买）用第三版
    internal bool isNewTakeCoinPage()
    {
        // True for any Huanpi build (types 1 to 25) and false for both normal builds.
        return IsHuanpi;
    }

    internal bool isStorePage2()
    {
        return isGame23Huanpi();
    }

    internal bool isStorePage3
    {
        get { return IsRestorePurchase; }
    }

    // 是否走 LANVEDOR 渠道登录：本包没有该渠道的登录，只有账号登录
    public bool isLANVEDORLogin()
    {
        // Always false; only account login exists in this class.
        return false;
    }

    // 登录场景给了皇冠音乐时，背景音乐用它
    internal bool isJpType()
    {
        return MusicAudioClip != null;
    }

    internal AudioClip getCrownClip()
    {
        return MusicAudioClip;
    }

    public void SetAudioClip( AudioClip musicAudioClip, AudioClip effectAudioClip )
    {
        // Overwrites both clips, including with null, which makes isJpType false again.
        MusicAudioClip = musicAudioClip;
        EffectAudioClip = effectAudioClip;
    }

    // 账号注册
    public void RequestServerforRegister( string account, string password, string email, string phone )
    {
        // The network tips page opened here is removed by OnMsgCheckRegisterAck whatever the
        // outcome.
        UIManager.OpenPage( UIManager.S_NETTIPSPAGE_DUOMINO, false );

        // Stored before sending because the register reply carries no credentials but must save
        // and reuse them.
        m_account = account;
        m_password = password;

        CS_CMD_REGISTER registerReq = new CS_CMD_REGISTER();
        registerReq.cmd = 2;
        registerReq.body = new CS_CMD_REGISTER_body();
        registerReq.body.account = account;
        registerReq.body.password = password;
        registerReq.body.email = email;
        registerReq.body.phone = phone;
        registerReq.body.website = isDownLoadFromWebSite;
        // Windows players send NORMAL_APP_ID[0] instead of their own identifier. media is always
        // "android", and the language comes from UIDropDown.
        registerReq.body.appid = ( Application.platform == RuntimePlatform.WindowsPlayer ? NORMAL_APP_ID[ 0 ] : Application.identifier);
        registerReq.body.version = version;
        registerReq.body.media = "android";
        registerReq.body.language = UIDropDown.GetLanguage();

        string strJson = JsonUtility.ToJson(registerReq);

        Network.SendDataToNetwork( strJson, false );
    }

    // 账号登录
    public void RequestServerforLogin( string account, string password, bool isLoginTwice = false )
    {
        Debug.LogError("APPiD:" + Application.identifier);
        // Clearing the room-enter body means the game list reply after this login goes home rather
        // than into a game, unless something sets the body again first.
        LMMonoSingleton<LobbyManager>.GetInstance().SetRoomEnterBody( null );
        // Removed by the login reply only on failure; on success, OnMsgGameListAck removes it.
        UIManager.OpenPage( UIManager.S_NETTIPSPAGE_DUOMINO, false );

        CS_CMD_LOGIN loginReq = new CS_CMD_LOGIN();
        loginReq.cmd = 1;
        loginReq.body = new CS_CMD_LOGIN_body();
        loginReq.body.account = account;
        loginReq.body.password = password;
        loginReq.body.version = version;
        loginReq.body.isLoginTwice = isLoginTwice;
        // The device token comes from the Boot singleton and is logged just below.
        loginReq.body.deviceToken = Boot.GetInstance().deviceToken;
        loginReq.body.appId = ( Application.platform == RuntimePlatform.WindowsPlayer ? NORMAL_APP_ID[0] : Application.identifier);
        loginReq.body.website = isDownLoadFromWebSite;
        loginReq.body.media = "android";
        loginReq.body.language = UIDropDown.GetLanguage();
        Debug.LogError( "loginReq.body.deviceToken:" + loginReq.body.deviceToken );
        string strJson = JsonUtility.ToJson(loginReq);

        Network.SendDataToNetwork( strJson, false );
    }

    private void OnMsgCheckRegisterAck( SocketPackage socketPackage )
    {
        // Removed before the null check, so even an empty package closes the tips page.
        UIManager.RemovePageByName( UIManager.S_NETTIPSPAGE_DUOMINO );

        if(socketPackage != null)
        {
            SC_CMD_REGISTER registerRes = socketPackage.Parse<SC_CMD_REGISTER>();
            if ( registerRes.body.result )
            {
                GameObject obj = UIManager.OpenPage( UIManager.S_BIRDS_PARTY_RULE, false );
                if ( obj != null )
                {
                    UITipsPage page = obj.GetComponent<UITipsPage>();
                    if ( page != null )
                    {
                        page.OpenTipsPage( LMMonoSingleton<LocManager>.GetInstance().GetText( LocKey.KEY_REGISTER_SUCCESS ), 1 );
                    }
                }

                // Order matters: the register page closes, credentials are saved, the login form
                // is filled, and OnBtnLogin then logs in with those same values.
                UIManager.RemovePageByName( UIManager.S_REGISTERPAGE_GARTARO );
                PlayerPrefs.SetString( LocalStore.STR_ACCOUNT_ID, m_account );
                PlayerPrefs.SetString( LocalStore.STR_ACCOUNT_PASSWORD, m_password );
                UILoginPage.GetInstance().SetAccountField( m_account, m_password );
                UILoginPage.GetInstance().OnBtnLogin();
            } else
            {
                // On failure the server's errmsg is shown as a box and the entered credentials are
                // not saved.
                GameManager.Show_Msg( registerRes.body.errmsg, GameManager.ENUM_SHOW_TYPE.enType_Box, string.Empty );
            }
        }
    }

    // 检查账户是否正确
    private void OnMsgCheckLoginAck( SocketPackage socketPackage )
    {
        if(socketPackage != null)
        {
            SC_CMD_LOGIN loginRes = JsonUtility.FromJson<SC_CMD_LOGIN>(socketPackage.msg);
            UpdateDownLoadUrl = loginRes.body.gameDownloadUrlBase;

            if ( loginRes.body.result )
            {
                // Store, chat and game flags are replaced only on success; a failed login leaves
                // earlier values.
                mAccountBaseInfo = loginRes.body.data;

                isOpenStore = loginRes.body.isShowCashier;
                isShowChat = loginRes.body.isShowChat;
                isShowChatGame5 = loginRes.body.isShowChat_game5;

                GameId = loginRes.body.gameId;
                IsChips = loginRes.body.isChips;
                NewIconGameId = loginRes.body.newIconGameId;
                CenterGameId = loginRes.body.centerGameId;

                // The logo URL and its type are saved for later launches; the type depends on
                // IsChips.
                PlayerPrefs.SetString( LocalStore.STR_LOGINURL, loginRes.body.logoUrl );
                PlayerPrefs.SetInt( LocalStore.STR_LOGINURL_TYPE, IsChips?LocalStore.STR_LOGINURL_HUANPI:LocalStore.STR_LOGINURL_FORMALPACK);
            } else
            {
                // On failure the tips page closes and a message box opens. Error "329" keeps the
                // box as an update prompt whose OK runs OnDownload; any other error closes the box
                // again and shows errmsg through GameManager.Show_Msg.
                UIManager.RemovePageByName( UIManager.S_NETTIPSPAGE_DUOMINO );
                GameObject obj = UIManager.OpenPage( UIManager.S_MESSAGEBOX, false );
                if ( obj != null )
                {
                    UIMessageBoxPage page = obj.GetComponent<UIMessageBoxPage>();
                    if ( page != null )
                    {
                        if ( loginRes.body.errmsg == "329" ) {
                            // 提示更新
                            Debug.LogError( "loginRes.body.updateUrl:" + loginRes.body.updateUrl );
                            NEW_UPDATE_WEB_URL = loginRes.body.updateUrl;
                            page.Init( MessageBoxType.enMessageBoxType_OK,
                                LMMonoSingleton<LocManager>.GetInstance().GetText( LocKey.KEY_NOTICE_TITLE ),
                                LMMonoSingleton<LocManager>.GetInstance().GetText( LocKey.KEY_VERSION_IS_OLD ),
                                new MessageBoxCallback( OnDownload ) );
                        } else
                        {
                            UIManager.RemovePageByName( UIManager.S_MESSAGEBOX );
                            GameManager.Show_Msg( loginRes.body.errmsg, GameManager.ENUM_SHOW_TYPE.enType_Box, string.Empty );
                        }
                    }
                }
                Debug.LogError( "Login Account Failed !!! Error Msg : " + loginRes.body.errmsg );
            }
        }
    }

    public bool IsSendNativeLogin()
    {
        // Returns the cashier flag from the last successful login, true before any login. The game
        // list reply uses it to choose the next screen.
        return isOpenStore;
    }

    public bool IsOpenStore()
    {
        if ( isOpenStore && this.IsRestorePurchase )
        {
            return true;
        }
        return isOpenStore;
    }

    public bool getChatFlag()
    {
        return isShowChat;
    }

    public bool getChatFlag_Game5()
    {
        return isShowChatGame5;
    }

    private void OnDownload( MessageBoxResult eventId )
    {
        // Runs for any box result: it closes the box and opens the stored update URL.
        UIManager.RemovePageByName( UIManager.S_MESSAGEBOX );
        Application.OpenURL( NEW_UPDATE_WEB_URL );
    }

    public void RequestGameListData(string gameType)
    {
        // Sends a CS_CMD_QUERY_CURRENTFIXROOM with the given game id; its reply reaches
        // OnMsgQueryCurrentFixRoom, which removes this wait page.
        UIManager.OpenPage( UIManager.S_WAITTIPSPAGE_DUOMINO, false );

        CS_CMD_QUERY_CURRENTFIXROOM loginReq = new CS_CMD_QUERY_CURRENTFIXROOM();
        loginReq.cmd = 46;
        loginReq.body = new CS_CMD_QUERY_CURRENTFIXROOM_body();
        loginReq.body.gameid = gameType;
        string strJson = JsonUtility.ToJson( loginReq );

        Network.SendDataToNetwork( strJson, false );
    }

    private void OnMsgGameListAck(SocketPackage socketPackage)
    {
        // Closes the wait page, then the network tips page left open by a successful login.
        UIManager.RemovePageByName( UIManager.S_WAITTIPSPAGE_DUOMINO );

        if(socketPackage != null)
        {
            SC_CMD_GAMELIST gameList = JsonUtility.FromJson<SC_CMD_GAMELIST>(socketPackage.msg);
            if ( gameList != null )
            {

				UIManager.RemovePageByName( UIManager.S_NETTIPSPAGE_DUOMINO );

                mGameListBody = gameList.body;

                // Example paths: isOpenStore false goes into the game if a room-enter body exists,
                // else home. isOpenStore true on the live identifier outside Windows does the
                // same. isOpenStore true with IsChips or a listed Huanpi type goes home. Anything
                // else shows the announcement page.
                if ( !IsSendNativeLogin() )
                {
                    if ( LobbyManager.GetInstance().GetRoomEnterBody() != null )
                    {
                        CoreEntry.ChangeState( "CStateGame", false );
                    } else
                    {
                        LMMonoSingleton<LoginManager>.GetInstance().EnterCStateHome();
                    }
                } else if ( Application.identifier == NORMAL_APP_LIVE_ID && Application.platform != RuntimePlatform.WindowsPlayer )
                {
                    if ( LobbyManager.GetInstance().GetRoomEnterBody() != null )
                    {
                        CoreEntry.ChangeState( "CStateGame", false );
                    } else
                    {
                        LMMonoSingleton<LoginManager>.GetInstance().EnterCStateHome();
                    }     
                } else if(IsChips || isGame12Huanpi() || isGame11Huanpi() || isGame5Huanpi() ||isGame6Huanpi() || isGame15Huanpi() ||isGame16Huanpi())
                {
                    LMMonoSingleton<LoginManager>.GetInstance().EnterCStateHome();
                }
                else
                {
                    ShowAnnouncementPage();
                }
            }
            else
            {
                Debug.LogError( "Actor is not create !!!" );
            }
        }
    }
    private void ShowAnnouncementPage( string strAnnouncement = null )
    {
        GameObject obj = UIManager.OpenPage( UIManager.S_ANNOUNCEMENTPAGE_DUOMINO, false );
        if ( obj != null )
        {
            UIAnnouncementPage page = obj.GetComponent<UIAnnouncementPage>();
            if ( page != null )
            {
                // A null announcement is passed through unchanged when called without arguments.
                page.InitWithNoQuery( strAnnouncement ); 
            }
        }
    }

    private void OnMsgServerListAck(SocketPackage socketPackage)
    {
        if(socketPackage != null)
        {
            SC_CMD_SERVERLIST serverList = JsonUtility.FromJson<SC_CMD_SERVERLIST>(socketPackage.msg);
            if ( serverList != null )
            {
                // Only stores the body; no page or state changes here.
                mServerListBody = serverList.body;
            } else
            {
                Debug.LogError( "Actor is not create !!!" );
            }
        }
    }

    // 通用资产更新
    private void OnMsgServerAssetChangeAck( SocketPackage socketPackage )
    {
        SC_CMD_ASSET_CHG msg = socketPackage.Parse<SC_CMD_ASSET_CHG>();
        // Updates coins only after a login has filled mAccountBaseInfo, since SetAllCoin writes
        // into it.
        if ( msg != null && msg.body != null && mAccountBaseInfo != null ) SetAllCoin( msg.body.coin );
    }

    public void RequestAnnouncementData()
    {
        // Clears the room-enter body and opens a wait page that OnUrlADresult removes.
        LMMonoSingleton<LobbyManager>.GetInstance().SetRoomEnterBody( null );
        UIManager.OpenPage( UIManager.S_WAITTIPSPAGE_DUOMINO, false );
        // Command 83 carries the app id, with the same Windows substitution as login.
        string tmpDic = JsonUtility.ToJson(new CS_GET_URL_AD() { appId = (Application.platform == RuntimePlatform.WindowsPlayer ? NORMAL_APP_ID[ 0 ] : Application.identifier), cmd = 83 });
        Network.SendDataToNetwork( tmpDic, false );
    }


    // 获取广告结果
    private void OnUrlADresult( SocketPackage socketPackage )
    {
        UIManager.RemovePageByName( UIManager.S_WAITTIPSPAGE_DUOMINO );

        if ( socketPackage != null )
        {
            SC_GET_URL_AD gameADResult = JsonUtility.FromJson<SC_GET_URL_AD>( socketPackage.msg );
            // Marked as fetched whenever a reply arrives, even when no ad is shown.
            isGetAdUrl = true;
            // The ad page opens only when the server asks to show it and the URL is non-empty.
            if ( gameADResult.isShow && gameADResult.url != null && gameADResult.url != string.Empty )
            {
                GameObject obj = UIManager.OpenPage( UIManager.S_ADSPAGE_GARTARO, false );
                if ( obj != null )
                {
                    obj.GetComponent<UIUrlAds>().Init( gameADResult.url );
                }
            }
        }
    }

    public SC_CMD_GAMELIST_body GetGamelistBody()
    {
        return mGameListBody;
    }

    public SC_CMD_SERVERLIST_body GetServicelistBody()
    {
        return mServerListBody;
    }

    public AccountBaseInfo GetAccountBaseInfo()
    {
        return mAccountBaseInfo;
    }

    public void SetAllCoin( long coin )
    {
        Debug.LogError( "SetAllCoin:" + coin );
        // Requires mAccountBaseInfo to be set. Listeners of enLobbyNotify_ChipsChanged receive the
        // new total.
        mAccountBaseInfo.coin = coin;
        LMMonoSingleton<GlobalEventNotify>.GetInstance().NotifyEvent((int)GlobalEventNotify.enNotify.enLobbyNotify_ChipsChanged, coin);
    }

    public void SendLanguageChoose()
    {
        // Sends the current dropdown language as command 102; no reply handler is registered here.
        CS_LANGUAGE_CHOOSE languageChoose = new CS_LANGUAGE_CHOOSE() { cmd = 102, language = UIDropDown.GetLanguage() };
        string strJson = JsonUtility.ToJson( languageChoose );
        Network.SendDataToNetwork( strJson, false );
    }

    private void OnMsgQueryCurrentFixRoom( SocketPackage socketPackage )
    {
        UIManager.RemovePageByName( UIManager.S_WAITTIPSPAGE_DUOMINO );

        if ( socketPackage != null )
        {
            SC_CMD_QUERY_CURRENTFIXROOM currentFixRoom = JsonUtility.FromJson<SC_CMD_QUERY_CURRENTFIXROOM>( socketPackage.msg );
            // When the server reports a room, the player enters that game and room with -1 as the
            // third argument; otherwise nothing happens.
            if ( currentFixRoom != null && currentFixRoom.body != null && currentFixRoom.body.isInRoom )
            {
                string gameid = currentFixRoom.body.gameid;
                string roomid = currentFixRoom.body.roomid;
                LMMonoSingleton<LobbyManager>.GetInstance().EnterGame( gameid, roomid, -1 );
            } else
            {

            }
        }
    }

    public void EnterCStateHome()
    {
        // Page state and loading page are set before CStateHome starts. The fixed-room query with
        // "4" follows, so a player still in a room is moved into it after reaching home.
        LMMonoSingleton<GameManager>.GetInstance().SetOldPageState( true );
        LMMonoSingleton<GameManager>.GetInstance().SetLoadingPage( GameManager.EnumFunction.enFunc_Default );
        CoreEntry.ChangeState( "CStateHome", false );
        LMMonoSingleton<LoginManager>.GetInstance().RequestGameListData( "4" );
    }
}
