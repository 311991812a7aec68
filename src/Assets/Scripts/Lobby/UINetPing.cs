/*
 * Shows network quality in the lobby by pinging a server and changing a signal sprite to match the
 * round-trip time. OnEnable takes the first ip_data entry from the config JSON, or the host of
 * PROGRAM_SERVER_URL when that is set. It creates a Unity Ping and starts DoPingProcess. That
 * coroutine polls once per interval, and when a ping finishes it records the time, updates the
 * image through GetPingLevel and sends a new ping to the same address.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UINetPing : MonoBehaviour
{
    [SerializeField]
    private Sprite[] mSpriteArray;
    [SerializeField]
    private Image mNetImage;
    private Ping mPing;
    private bool mIsPing = true;
    private int mCurFlashingRate = 1;
    public string mCurIp = string.Empty;
    public int mCurPing = 0;
    /// <summary>
    /// These are upper bounds in milliseconds that GetPingLevel compares against Ping.time.
    /// </summary>
    private int mLevel1 = 110;
    private int mLevel2 = 220;
    private int mLevel3 = 330;
    private int mLevel4 = 460;

    void InitPingData()
    {
    }

    void OnDestroy()
    {
        if (mSpriteArray != null)
            mSpriteArray = null;
        if (mNetImage != null)
            mNetImage = null;

    }

    void Update()
    {
    }

    void ResetPingData()
    {
    }

    public void UpdatePingImage(int args)
    {
        int level = GetPingLevel(args);
        mNetImage.sprite = mSpriteArray[level];
    }

    public void UpdatePingImageEx(int arg1)
    {
        int level = GetPingLevel(arg1);
        mNetImage.sprite = mSpriteArray[level];
    }

    void OnEnable()
    {
        JosnConfigData jsonConfigData = GameManager.GetInstance().ReadConfigJsonData();
        if (jsonConfigData != null)
        {
            List<IPData> ipdataList = jsonConfigData.ip_data;
            if (ipdataList != null && ipdataList.Count > 0)
            {
                IPData curIpData = ipdataList[0];
                mCurIp = curIpData.ip;
                // PROGRAM_SERVER_URL (the program's server setting) points the ping at that server's machine
                string serverUrl = System.Environment.GetEnvironmentVariable("PROGRAM_SERVER_URL");
                // Only the host part of the URL is kept. The value must be an absolute URI,
                // otherwise the Uri constructor throws and no ping is started.
                if (!string.IsNullOrEmpty(serverUrl)) mCurIp = new System.Uri(serverUrl).Host;
                mPing = new Ping(mCurIp);
                StartCoroutine(DoPingProcess());
            }
        }
    }

    IEnumerator DoPingProcess()
    {
        while (mIsPing)
        {
            // A ping that is still in flight is checked again after the next wait, so a slow reply
            // delays the update without restarting the ping.
            yield return new WaitForSeconds(mCurFlashingRate);
            if (mPing.isDone)
            {
                mCurPing = mPing.time;
                UpdatePingImage(mPing.time);
                // The finished ping is released before a new one to mCurIp is sent, which gives
                // one measurement for each completed ping.
                mPing.DestroyPing();
                mPing = new Ping(mCurIp);
            }
        }
    }

    IEnumerator DoPingProcessEx()
    {
        return DoPingProcess();
    }

    /// <summary>
    /// Repeats the OnEnable setup without the PROGRAM_SERVER_URL override and starts another
    /// coroutine each time it runs.
    /// </summary>
    void UpdatePingIp()
    {
        JosnConfigData jsonConfigData = GameManager.GetInstance().ReadConfigJsonData();
        if (jsonConfigData != null)
        {
            List<IPData> ipdataList = jsonConfigData.ip_data;
            if (ipdataList != null && ipdataList.Count > 0)
            {
                IPData curIpData = ipdataList[0];
                mCurIp = curIpData.ip;
                mPing = new Ping(curIpData.ip);
                StartCoroutine(DoPingProcess());
            }
        }
    }
    /// <summary>
    /// A lower ping gives a higher index. For example, 80 ms gives 4, 150 ms gives 3 (over 110 and
    /// at most 220), 300 ms gives 2, and anything over 330 gives 1.
    /// </summary>
    private int GetPingLevel(int curPing)
    {
        if (curPing <= mLevel1)
        {
            return 4;
        }
        else if (curPing <= mLevel2 && curPing > mLevel1)
        {
            return 3;
        }
        else if (curPing <= mLevel3 && curPing > mLevel2)
        {
            return 2;
        }
        else
        {
            return 1;
        }
    }

    /// <summary>
    /// Uses the same thresholds and results as GetPingLevel.
    /// </summary>
    int ResulteGetPingLevel(int curPing)
    {
        if (curPing <= mLevel1)
        {
            return 4;
        }
        else if (curPing <= mLevel2 && curPing > mLevel1)
        {
            return 3;
        }
        else if (curPing <= mLevel3 && curPing > mLevel2)
        {
            return 2;
        }
        else
        {
            return 1;
        }
    }
    void OnDisable()
    {
    }
    //最终处理
    void OnDestroyExyen()
    {
        if (mSpriteArray != null)
            mSpriteArray = null;
        if (mNetImage != null)
            mNetImage = null;
    }
}
