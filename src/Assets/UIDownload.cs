/*
 * Drives the startup update screen: Start either checks online for a forced client version or,
 * offline, goes straight to preparing game resources. The version check hands a newer APK to the
 * Android installer when the server asks for one; otherwise GameRes.Init runs and a per-frame
 * coroutine counts games as ready through OnAssetBundleInitFinish. CurGameIndex, GameCount and
 * DownloadProgress are the shared state: the index climbs with each callback, and once it passes
 * GameCount, DownloadProgress is cleared, which ends the loop and starts the hand-off to the login
 * state. UpdateProgess mirrors progress into a horizontal and a vertical set of bar and percent
 * widgets, either of which may be unassigned.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.IO;

/**
 *  更新处理UI
 */
sealed partial class UIDownload : MonoBehaviour
{

    [Header("Horizontal")]
    [SerializeField]
    UnityEngine.UI.Image mDownloadImage;
    [SerializeField]
    UnityEngine.UI.Text mDownloadText;
    [SerializeField]
    UnityEngine.UI.Text mDownloadingInfoText;

    [Space(10)]
    [Header("Vertical")]
    [SerializeField]
    UnityEngine.UI.Image mDownloadImageV;
    [SerializeField]
    UnityEngine.UI.Text mDownloadTextV;
    [SerializeField]
    UnityEngine.UI.Text mDownloadingInfoTextV;


    /// <summary>
    /// 当前游戏序号
    /// </summary>
    private int CurGameIndex = 0;

    /// <summary>
    /// Number of games to count through; Start sets it to 0 offline, so the first finish callback
    /// already passes it.
    /// </summary>
    private int GameCount = 2;


    /// <summary>
    /// True from the start of UpdateAssetBundleInitialize until StartGameUpdate or
    /// OnAssetBundleInitFail clears it.
    /// </summary>
    bool IsLoading;
    /// <summary>
    /// 有一个
    /// </summary>
    bool IsOneLoad;

    /// <summary>
    /// Non-null only while UpdateAssetBundleInitialize loops; setting it to null in a finish
    /// callback is what stops that loop.
    /// </summary>
    DownloadProgressInfo DownloadProgress;

    List<string> s_gameNameFormZipLst;

    /// <summary>
    /// Original bar sizes captured in Start; non-filled bars are scaled from these, so they must be
    /// read before the first UpdateProgess or the bars would scale from zero.
    /// </summary>
    Vector2 _progressSizeDeltaSRT = Vector2.zero;
    Vector2 _progressSizeDeltaSRTV = Vector2.zero;


    internal void OnAssetBundleInitFinish(bool result, string message)
    {
        Debug.LogFormat("game load finish : " + result);
        IsOneLoad = true;
        if (result)//一种一种的更新
        {
            // Online, the index starts at 0 with GameCount 2: the first two calls take it to 1 and
            // 2 and set Process to 1, and the third makes it 3, clears DownloadProgress and starts
            // StartGameUpdate. Offline, it starts at 1 with GameCount 0, so the first call ends
            // the loop at once.
            CurGameIndex++;
            Debug.LogFormat("CurGameIndex is " + CurGameIndex);
            if (CurGameIndex > GameCount)
            {
                DownloadProgress = null;
                StartCoroutine(StartGameUpdate());
            }
            else
            {
                if (DownloadProgress != null)
                {
                    DownloadProgress.Process = 1;
                }
            }
        }
        else
        {
            Debug.Log("OnAssetBundleInitFinish Failed : " + message);
            // A failed result leaves the index unchanged and shows the retry box.
            OnAssetBundleInitFail();
        }
    }

    private void ClearCache()
    {
        mDownloadImage = null;
        mDownloadImageV = null;
        mDownloadText = null;
        mDownloadTextV = null;
    }

    void UpdateProgess(float _progress)
    {
        //更新进度
        if (mDownloadImage != null)
        {
            // Filled images show progress through fillAmount; others are resized in width only,
            // e.g. a 400-wide bar at 0.25 becomes 100 wide with its height kept.
            if (mDownloadImage.type == Image.Type.Filled)
            {
                mDownloadImage.fillAmount = _progress;
            }
            else
            {
                mDownloadImage.rectTransform.sizeDelta = new Vector2(_progressSizeDeltaSRT.x * _progress, _progressSizeDeltaSRT.y);
            }
        }
        if (mDownloadImageV != null)
        {
            if (mDownloadImageV.type == Image.Type.Filled)
            {
                mDownloadImageV.fillAmount = _progress;
            }
            else
            {
                mDownloadImageV.rectTransform.sizeDelta = new Vector2(_progressSizeDeltaSRTV.x * _progress, _progressSizeDeltaSRTV.y);
            }
        }

        if (mDownloadText != null)
        {
            // The cast truncates, so 0.999 shows as 99% and only a value of exactly 1 shows 100%.
            mDownloadText.text = ((int)(_progress * 100)) + "%";
        }
        if (mDownloadTextV != null)
        {
            mDownloadTextV.text = ((int)(_progress * 100)) + "%";
        }
    }


    IEnumerator StartGameUpdate()
    {
        Debug.Log("进入结束处理");
        yield return new WaitForSeconds(0.1f);
        // Forces the bar to full, whatever value was last reported.
        UpdateProgess(1);//这时认定为是下完了
        IsLoading = false;
        LMMonoSingleton<Boot>.GetInstance().CheckUpdate();
        yield return new WaitForSeconds(0.5f);
        // The full bar stays on screen at least half a second after CheckUpdate before the switch
        // to the login state.
        CoreEntry.ChangeState("CStateLogin", false);
    }




    void Start()
    {
        if (mDownloadImage != null)
        {
            _progressSizeDeltaSRT = mDownloadImage.rectTransform.sizeDelta;
        }
        if (mDownloadImageV != null)
        {
            _progressSizeDeltaSRTV = mDownloadImageV.rectTransform.sizeDelta;
        }
        Debug.Log("down load page ");
        UpdateProgess(0);//立马显示进度条
        // Offline skips the version check; the index and count set here make the readiness loop
        // finish on its first frame.
        if (LMMonoSingleton<LoginManager>.GetInstance().bOnline)
        {
            StartCoroutine(GetForceVersionNumber());
        }
        else
        {
            CurGameIndex = 1;
            GameCount = 0;
            GameRes.Init();
            StartCoroutine(UpdateAssetBundleInitialize());
        }

    }


    /// <summary>
    /// Drops the references to the bar images and percent texts; the two info texts stay assigned.
    /// </summary>
    void OnDestroy()
    {
        mDownloadImage = null;
        mDownloadImageV = null;
        mDownloadText = null;
        mDownloadTextV = null;
    }


    /// <summary>
    /// Quits whatever button was pressed; this is the callback for the box shown when installing
    /// the APK fails.
    /// </summary>
    static void OnMsgCallBack(MessageBoxResult result)
    {
        Application.Quit();
    }

    void MessageBoxCallBack(MessageBoxResult result)
    {
        // The box is removed first, for every result, before the chosen action runs.
        UIManager.RemovePageByName(UIManager.S_MESSAGEBOX);
        switch (result)
        {
            case MessageBoxResult.OK:

                // OK restarts the whole online path from the version check, not just the step that
                // failed.
                StartCoroutine(GetForceVersionNumber());

                break;
            case MessageBoxResult.CANCEL:
                Application.Quit();
                break;
            default:
                break;
        }
    }


    /// <summary>
    /// Uses the same counting as OnAssetBundleInitFinish, so either callback advances the shared
    /// CurGameIndex, and a failure goes to the same retry box.
    /// </summary>
    internal void OnScriptLoadFinish(bool result, string message)
    {
        Debug.Log("game load finish : " + result);
        IsOneLoad = true;
        if (result)//一种一种的更新
        {
            CurGameIndex++;
            Debug.Log("CurGameIndex is " + CurGameIndex);
            if (CurGameIndex > GameCount)
            {
                DownloadProgress = null;
                StartCoroutine(StartGameUpdate());
            }
            else
            {
                if (DownloadProgress != null)
                {
                    DownloadProgress.Process = 1;
                }
            }
        }
        else
        {
            Debug.Log("OnAssetBundleInitFinish Failed : " + message);
            OnAssetBundleInitFail();
        }
    }

    /// <summary>
    /// 下载进度回调，按游戏数量折算总进度
    /// </summary>
    /// <param name="process"></param>
    internal void OnDownloadProgress(float process)
    {
        if (Time.frameCount % 30 == 0)
        {
            Debug.Log("process is " + process);
        }
        // Scales one game's 0–1 progress into its slice of the whole: with GameCount 2 and
        // CurGameIndex 2, 0.5 becomes 0.5 × 0.5 + 1/2 = 0.75.
        process = process * (1f / GameCount) + (CurGameIndex - 1f) / GameCount;
        if (Time.frameCount % 30 == 0)
        {
            Debug.Log("process with calc is " + process + " " + GameCount + " " + CurGameIndex);
        }
        UpdateProgess(process);
    }

    /// <summary>
    /// 安装下载好的新版本apk
    /// </summary>
    void InstallNewApk()
    {
        // The APK is expected under this fixed name in persistentDataPath; nothing in this method
        // downloads it.
        string apkPath = Application.persistentDataPath + "/newVersion.apk";
        try
        {
            AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
            AndroidJavaObject context = currentActivity.Call<AndroidJavaObject>("getApplicationContext");
            string packageName = context.Call<string>("getPackageName");
            string authority = packageName + ".fileprovider";
            AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
            string actionView = intentClass.GetStatic<string>("ACTION_VIEW");
            AndroidJavaObject intent = new AndroidJavaObject("android.content.Intent", actionView);
            int flagNewTask = intentClass.GetStatic<int>("FLAG_ACTIVITY_NEW_TASK");
            int flagGrantRead = intentClass.GetStatic<int>("FLAG_GRANT_READ_URI_PERMISSION");
            AndroidJavaObject apkFile = new AndroidJavaObject("java.io.File", apkPath);
            AndroidJavaObject uri = null;
            AndroidJavaClass buildVersion = new AndroidJavaClass("android.os.Build$VERSION");
            int sdkInt = buildVersion.GetStatic<int>("SDK_INT");
            Debug.Log("sdk value is " + sdkInt);
            if (sdkInt >= 24)
            {
                AndroidJavaClass fileProvider = new AndroidJavaClass("android.support.v4.content.FileProvider");
                uri = fileProvider.CallStatic<AndroidJavaObject>("getUriForFile", context, authority, apkFile);
                intent.Call<AndroidJavaObject>("setDataAndType", uri, "application/vnd.android.package-archive");
                intent.Call<AndroidJavaObject>("addFlags", flagNewTask);
                intent.Call<AndroidJavaObject>("addFlags", flagGrantRead);
                Debug.Log("运行的大于24");
            }
            else
            {
                // Older devices get a plain file URI, and the intent is aimed explicitly at the
                // system package installer activity.
                AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
                uri = uriClass.CallStatic<AndroidJavaObject>("fromFile", apkFile);
                intent.Call<AndroidJavaObject>("setDataAndType", uri, "application/vnd.android.package-archive");
                intent.Call<AndroidJavaObject>("addFlags", flagNewTask);
                intent.Call<AndroidJavaObject>("setClassName", "com.android.packageinstaller", "com.android.packageinstaller.PackageInstallerActivity");
                intent.Call<AndroidJavaObject>("setDataAndType", uri, "application/vnd.android.package-archive");
                Debug.Log("运行的小于24");
            }
            context.Call("startActivity", intent);
            // The game quits as soon as the install activity has been started.
            Application.Quit();
        }
        catch (Exception e)
        {
            // Any exception raised while building or starting the intent shows an OK box whose
            // callback quits the game.
            GameObject page = UIManager.OpenPage(UIManager.S_MESSAGEBOX, false);
            if (page)
            {
                UIMessageBoxPage messageBox = page.GetComponent<UIMessageBoxPage>();
                messageBox.Init(MessageBoxType.enMessageBoxType_OK, "DOWNLOAD ERROR", e.Message, OnMsgCallBack);
            }
        }
    }

    /// <summary>
    /// Asks the config's manifest address for the version number the server forces; a newer one than this client's
    /// installs the new version, else the games' resources are made ready. A failed request asks to try again.
    /// </summary>
    IEnumerator GetForceVersionNumber()
    {
        WWW versionData = new WWW(LMMonoSingleton<GameManager>.GetInstance().mConfig.manifest_url);
        yield return versionData;
        int forceVersion;
        // Trim lets a trailing newline in the response through. A body that is not an integer also
        // reaches the box, but then versionData.error is null.
        if (versionData.error != null || !int.TryParse(versionData.text.Trim(), out forceVersion))
        {
            GameObject page = UIManager.OpenPage(UIManager.S_MESSAGEBOX, false);
            if (page)
            {
                page.GetComponent<UIMessageBoxPage>().Init(MessageBoxType.enMessageBoxType_OK_CACNEL, "DOWNLOAD ERROR", versionData.error, MessageBoxCallBack);
            }
            yield break;
        }
        // Only a strictly greater version triggers the install; an equal or lower one carries on
        // to resource setup.
        if (forceVersion > LoginManager.version)
        {
            InstallNewApk();
            yield break;
        }
        GameRes.Init();
        StartCoroutine(UpdateAssetBundleInitialize());
    }

    /// <summary>
    /// The games' resources load from Resources: each game counts as made ready, one a frame.
    /// </summary>
    IEnumerator UpdateAssetBundleInitialize()
    {
        IsLoading = true;
        DownloadProgress = new DownloadProgressInfo();
        // Each frame reports one game as ready; the loop ends when a finish callback sets
        // DownloadProgress to null.
        while (DownloadProgress != null)
        {
            yield return null;
            OnAssetBundleInitFinish(true, string.Empty);
        }
    }

    void OnAssetBundleInitFail()
    {
        // Clears the loading flag; in the box, OK restarts from the version check and CANCEL
        // quits.
        IsLoading = false;
        GameObject page = UIManager.OpenPage(UIManager.S_MESSAGEBOX, false);
        if (page)
        {
            page.GetComponent<UIMessageBoxPage>().Init(MessageBoxType.enMessageBoxType_OK_CACNEL, "DOWNLOAD ERROR", string.Empty, MessageBoxCallBack);
        }
    }
}

/// <summary>
/// How far the download of the current game has come (0 to 1).
/// </summary>
class DownloadProgressInfo
{
    /// <summary>
    /// Set to 1 each time a game other than the last is counted as ready.
    /// </summary>
    internal float Process;
}
