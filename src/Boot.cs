/*
 * Boot is a persistent MonoBehaviour that starts the client's core systems and then drives them
 * every frame. Awake stores the static instance and uses the screen's aspect ratio to decide
 * whether canvas scalers need adjusting. Start initializes CoreEntry, sound, game and network
 * managers, registers the connect callbacks and hooks up Firebase messaging. CheckUpdate fetches
 * server.dat, RequestServerDat turns a reply into a Connect call, and OnConnectSuccess or
 * OnFailedToConnect then open the login or waiting page.
 */
using System;
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Firebase.Messaging;

public partial class Boot : LMMonoSingleton<Boot>
{
    public void Connect(string ip, int port)
    {
        Debug.Log("Begin Connet : " + ip + ":" + port);
        // Start registers OnConnectSuccess and OnFailedToConnect with Network as the connect
        // callbacks.
        Network.Connect(ip, port);
    }

    /// <summary>
    /// In the login state every successful connect opens the login page. A reconnect also requests
    /// announcement data, but only while LoginManager.isGetAdUrl is false.
    /// </summary>
    private void OnConnectSuccess(bool isReconnect)
    {
        if (CoreEntry.GetCurStateName() == "CStateLogin")
        {
            UIManager.OpenPage(UIManager.S_LOGINPAGE);
        }
        if (isReconnect)
        {
            Debug.Log("Connected Success");
            if (CoreEntry.GetCurStateName() == "CStateLogin" && !LoginManager.isGetAdUrl)
            {
                LoginManager.GetInstance().RequestAnnouncementData();
            }
        }
    }

    /// <summary>
    /// A notification is shown only when its body is non-null and non-empty, so data-only messages
    /// and blank bodies are dropped.
    /// </summary>
    public void OnMessageReceived(System.Object sender, MessageReceivedEventArgs e)
    {
        Debug.LogError("Token:" + e.Message.From);
        if (e.Message.Notification != null)
        {
            if (e.Message.Notification.Body != null)
            {
                if (e.Message.Notification.Body != string.Empty)
                {
                    GameObject goUIHallPage = UIManager.OpenPage(UIManager.S_FULLSCREENMSG_BURMESE, false);
                    if (goUIHallPage != null)
                    {
                        NotificationTopTipsPage uiHallPage = goUIHallPage.GetComponent<NotificationTopTipsPage>();
                        uiHallPage.AddNotification(e.Message.Notification.Body);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Until this handler runs, deviceToken stays empty.
    /// </summary>
    public void OnTokenReceived(System.Object sender, TokenReceivedEventArgs args)
    {
        _deviceToken = args.Token;
        Debug.LogError("Token received");
    }

    /// <summary>
    /// Windows players use the first NORMAL_APP_ID entry and other platforms use the application
    /// identifier, with dots removed. For example, "com.example.game" becomes "comexamplegame".
    /// Start subscribes to a topic with this name.
    /// </summary>
    public static string GetIdentifierString()
    {
        string idSTR = Application.platform == RuntimePlatform.WindowsPlayer ? LoginManager.NORMAL_APP_ID[0] : Application.identifier;
        idSTR = idSTR.Replace(".", string.Empty);
        Debug.LogError("idSTR:" + idSTR);
        return idSTR;
    }

    /// <summary>
    /// On success the body text goes to OnUpdateFinsihed for the announcement page; a download
    /// error is only logged.
    /// </summary>
    IEnumerator DelayCheckUpdate(string url)
    {
        WWW postData = new WWW(url);
        yield return postData;
        if (postData != null && postData.isDone)
        {
            if (postData.error != null)
            {
                Debug.LogError(postData.error);
            }
            else
            {
                OnUpdateFinsihed(postData.text);
            }
        }
        else
        {
            Debug.LogError(" postData is null !!! ");
        }
    }

    /// <summary>
    /// Failures in the login state are ignored. Otherwise, unless Network.dontReconnect is set, the
    /// waiting page is opened if it is not already on top, so repeated failures do not reopen it,
    /// and a reconnect timeout is sent.
    /// </summary>
    void OnFailedToConnect(string ip)
    {
        if (CoreEntry.GetCurStateName() == "CStateLogin")
        {
            return;
        }
        Debug.Log("Connected Failed : " + ip);
        if (!Network.dontReconnect)
        {
            if (UIManager.GetCurTopPageName() != UIManager.S_WAITTIPSPAGE_DUOMINO)
            {
                UIManager.OpenPage(UIManager.S_WAITTIPSPAGE_DUOMINO, false);
            }
            Network.SendReConnectTimeout(true);
        }
    }

    void OnApplicationClose(ButtonScript goBtnScript)
    {
        Debug.Log("关闭应用程序");
        Application.Quit();
    }

    void Update()
    {
        CoreEntry.Update();
        Network.ServerTick();
        CheckCanvasScaler();
    }


    /// <summary>
    /// If the page or its component is missing, the text is silently not shown.
    /// </summary>
    void OnUpdateFinsihed(string value)
    {
        GameObject goUIHallPage = UIManager.OpenPage(UIManager.S_ANNOUNCEMENTPAGE_DUOMINO, false);
        if (goUIHallPage != null)
        {
            UIAnnouncementPage uiHallPage = goUIHallPage.GetComponent<UIAnnouncementPage>();
            if (uiHallPage != null)
            {
                uiHallPage.InitWithNoQuery(value);
            }
        }
    }

    void Start()
    {
        Debug.Log("streamingAssetsPath " + Application.streamingAssetsPath);
        Debug.Log("persistentDataPath " + Application.persistentDataPath);
        Debug.LogError("AppID:" + Application.identifier);
        // The screen stays awake, and Boot survives scene loads so its Update keeps ticking
        // CoreEntry and Network.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        DontDestroyOnLoad(this.gameObject);
        CoreEntry.Init();
        SoundManager.GetInstance().Init();
        GameManager.GetInstance().Init();

        CheckCanvasScaler();

        Network.Init();
        Network.RegisterConnectSucACK(this.OnConnectSuccess);
        Network.RegisterConnectFailedACK(this.OnFailedToConnect);

        // The three topics are for all users, this app's identifier and android, and they are
        // subscribed on every platform.
        FirebaseMessaging.TokenReceived += new EventHandler<TokenReceivedEventArgs>(this.OnTokenReceived);
        FirebaseMessaging.MessageReceived += new EventHandler<MessageReceivedEventArgs>(this.OnMessageReceived);
        FirebaseMessaging.Subscribe("/topics/alluser");
        FirebaseMessaging.Subscribe("/topics/" + GetIdentifierString());
        FirebaseMessaging.Subscribe("/topics/android");
    }

    /// <summary>
    /// Both requests run in parallel. RequestServerDat does not connect once Network.serverIp is
    /// non-empty, so the slower reply connects only if that field is still empty.
    /// </summary>
    public void CheckUpdate()
    {
        StartCoroutine(RequestServerDat("http://203.0.113.10/server.dat"));
        StartCoroutine(RequestServerDat("http://203.0.113.11/server.dat"));
    }

    private string _deviceToken = string.Empty;
    public string deviceToken
    {
        get { return _deviceToken; }
        set { _deviceToken = value; }
    }

    /// <summary>
    /// These values index the array from GetHuanpiImage. total is the array length, currently 5, so
    /// it must stay last.
    /// </summary>
    internal enum HuanpiBg
    {
        bgImg,
        table0Img,
        table1Img,
        chairImg,

        bgImgV,

        total,
    }

    [Header("Special for textas")]
    [SerializeField]
    private Sprite m_HuanpiBgTexas;
    [SerializeField]
    private Sprite m_HuanpiBgTexasV;
    [SerializeField]
    private Sprite m_HuanpiTableTexas;
    [SerializeField]
    private Sprite m_HuanpiChairTexas;

    [Header("Special for domino")]
    [SerializeField]
    private Sprite m_HuanpiBgDomino;
    [SerializeField]
    private Sprite m_HuanpiBgDominoV;
    [SerializeField]
    private Sprite m_HuanpiTableDomino5;
    [SerializeField]
    private Sprite m_HuanpiTableDomino7;

    /// <summary>
    /// Game id "4" fills bgImg, bgImgV, table0Img and chairImg, and "5" fills bgImg, bgImgV,
    /// table0Img and table1Img. Unfilled slots stay null, and any other id returns five nulls. A
    /// null gameid throws.
    /// </summary>
    internal Sprite[] GetHuanpiImage(string gameid)
    {
        Sprite[] images = new Sprite[(int)HuanpiBg.total];
        if (gameid.Equals("4"))
        {
            images[(int)HuanpiBg.bgImg] = m_HuanpiBgTexas;
            images[(int)HuanpiBg.bgImgV] = m_HuanpiBgTexasV;
            images[(int)HuanpiBg.table0Img] = m_HuanpiTableTexas;
            images[(int)HuanpiBg.chairImg] = m_HuanpiChairTexas;
        }
        else if (gameid.Equals("5"))
        {
            images[(int)HuanpiBg.bgImg] = m_HuanpiBgDomino;
            images[(int)HuanpiBg.bgImgV] = m_HuanpiBgDominoV;
            images[(int)HuanpiBg.table0Img] = m_HuanpiTableDomino5;
            images[(int)HuanpiBg.table1Img] = m_HuanpiTableDomino7;
        }
        return images;
    }

    #region Check Canvas Scaler
    /// <summary>
    /// Set in Awake. While it is false, CheckCanvasScaler does nothing.
    /// </summary>
    private bool needChangeCanvasScaler = false;

    /// <summary>
    /// Sets matchWidthOrHeight on every CanvasScaler to 0 (match width) or 1 (match height). The
    /// choice depends on screen orientation, aspect compared with 16:9, and whether the scaler's
    /// reference resolution is landscape.
    /// </summary>
    void CheckCanvasScaler()
    {
        if (needChangeCanvasScaler)
        {
            // FindObjectsOfType scans the whole scene, so this pass runs only every third frame.
            if (Time.frameCount % 3 != 0)
            {
                return;
            }
            var scalers = FindObjectsOfType<CanvasScaler>();
            if (scalers == null)
            {
                return;
            }
            for (int i = 0; i < scalers.Length; i++)
            {
                // For example, a 2340x1080 screen has a ratio of 2.17, above 1.78, so a
                // landscape-reference scaler matches height and a portrait-reference one matches
                // width. At 16:9 or narrower, the two are swapped.
                if (UnityEngine.Screen.width > UnityEngine.Screen.height) //Landscape
                {
                    if ((float)UnityEngine.Screen.width / (float)UnityEngine.Screen.height > 1920 / 1080f)
                    {
                        if (scalers[i].referenceResolution.x > scalers[i].referenceResolution.y)
                        {
                            // Each write is guarded so an unchanged value is not reassigned.
                            if (scalers[i].matchWidthOrHeight != 1f) { scalers[i].matchWidthOrHeight = 1f; }
                        }
                        else
                        {
                            if (scalers[i].matchWidthOrHeight != 0f) { scalers[i].matchWidthOrHeight = 0f; }
                        }
                    }
                    else
                    {
                        if (scalers[i].referenceResolution.x > scalers[i].referenceResolution.y)
                        {
                            if (scalers[i].matchWidthOrHeight != 0f) { scalers[i].matchWidthOrHeight = 0f; }
                        }
                        else
                        {
                            if (scalers[i].matchWidthOrHeight != 1) { scalers[i].matchWidthOrHeight = 1f; }
                        }
                    }
                }
                else
                {
                    if ((float)UnityEngine.Screen.width / (float)UnityEngine.Screen.height > 1080 / 1920f)
                    {
                        if (scalers[i].referenceResolution.x > scalers[i].referenceResolution.y)
                        {
                            if (scalers[i].matchWidthOrHeight != 0) { scalers[i].matchWidthOrHeight = 0f; }
                        }
                        else
                        {
                            if (scalers[i].matchWidthOrHeight != 1) { scalers[i].matchWidthOrHeight = 1f; }
                        }
                    }
                    else
                    {
                        // Portrait screens at or taller than 9:16, such as 1080x2400 with a ratio
                        // of 0.45, match width for every scaler.
                        if (scalers[i].referenceResolution.x > scalers[i].referenceResolution.y)
                        {
                            if (scalers[i].matchWidthOrHeight != 0) { scalers[i].matchWidthOrHeight = 0f; }
                        }
                        else
                        {
                            if (scalers[i].matchWidthOrHeight != 0) { scalers[i].matchWidthOrHeight = 0f; }
                        }
                    }
                }
            }
        }
    }
    #endregion

    /// <summary>
    /// The flag is set only for landscape screens wider than 16:9 or portrait screens at or taller
    /// than 9:16. For example, 1920x1080 gives exactly 1.78, which is not above it, so the flag
    /// stays false.
    /// </summary>
    void Awake()
    {
        _install = this;
        if (UnityEngine.Screen.width > UnityEngine.Screen.height) //Landscape
        {
            if ((float)UnityEngine.Screen.width / (float)UnityEngine.Screen.height > 1920 / 1080f)
            {
                needChangeCanvasScaler = true;
            }
        }
        else
        {
            if ((float)UnityEngine.Screen.width / (float)UnityEngine.Screen.height <= 1080 / 1920f)
            {
                needChangeCanvasScaler = true;
            }
        }
    }

    /// <summary>
    /// Null until Awake runs.
    /// </summary>
    private static Boot _install;

    public static Boot Instance()
    {
        return Boot._install;
    }

    void OnDestroy()
    {

    }

    /// <summary>
    /// server.dat holds the game server's address as one line "ip:port"; PROGRAM_SERVER_URL, when set, is asked in place of url.
    /// </summary>
    IEnumerator RequestServerDat(string url)
    {
        string serverUrl = Environment.GetEnvironmentVariable("PROGRAM_SERVER_URL");
        if (!string.IsNullOrEmpty(serverUrl))
        {
            url = serverUrl;
        }
        WWW serverDat = new WWW(url);
        yield return serverDat;
        if (serverDat.error != null)
        {
            Debug.LogError("server.dat " + url + " : " + serverDat.error);
            yield break;
        }
        // If a server address is already known, this reply is discarded.
        if (Network.serverIp != string.Empty)
        {
            yield break;
        }
        // Trim removes a trailing newline, so "gamehost:7001\n" gives Connect("gamehost", 7001).
        // Text without a colon, or with a non-numeric port, throws here.
        string[] address = serverDat.text.Trim().Split(':');
        Connect(address[0], int.Parse(address[1]));
    }
}
