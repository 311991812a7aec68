/*
 * Loads the startup configuration and hands it to the game. Start chooses the source: in build
 * mode it downloads the config from a remote URL, otherwise it reads a text asset from Resources.
 * Both paths feed Analysis, which parses the JSON with JsonUtility, passes the result to
 * GameManager and switches to the download state. The serializable classes are the shapes
 * JsonUtility fills, so their field names must match the JSON keys.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

/// <summary>
/// One server address entry from the config's ip_data list.
/// </summary>
[Serializable]
public class IPData
{
    [SerializeField]
    public string ip;
    [SerializeField]
    public int port;
}

[Serializable]
public class JosnConfigData
{
    [SerializeField]
    public string version;
    [SerializeField]
    public string build_mode;
    [SerializeField]
    public string manifest_url;
    [SerializeField]
    public string asserts_url;
    [SerializeField]
    public string assetbundle_url;
    /// <summary>
    /// Analysis rejects a config whose list has no entries.
    /// </summary>
    [SerializeField]
    public List<IPData> ip_data; 
}

[Serializable]
public class AssetBundleJson
{
    /// <summary>
    /// JsonUtility matches this field to the JSON key by name.
    /// </summary>
    public AssetBundleJsonBody[] GameList;
}

[Serializable]
public class AssetBundleJsonBody
{
    [SerializeField]
    public string game_id;
    [SerializeField]
    public string version;
    [SerializeField]
    public bool dowload_limit;
    [SerializeField]
    public string manifest_url;
    [SerializeField]
    public string asserts_url;
}
/// <summary>
/// logo界面
/// </summary>
public class UILogo : MonoBehaviour
{
    /// <summary>
    /// 当退出时，调用
    /// </summary>
    void OnDestroy()
    {

    }
    /// <summary>
    /// 开始时获取配置
    /// </summary>
    void Start()
    {
        // 进行配置文件获取。
        if (HotScriptOption.BUILD_MODE)
        {
            // The epoch is converted to local time and then subtracted from local now, so
            // unity_second is roughly the number of seconds since 1970.
            System.DateTime startTime = new System.DateTime(1970, 1, 1).ToLocalTime();
            double unity_second = (DateTime.Now - startTime).TotalSeconds;
            // Appending the seconds as a query value makes each request URL different.
            string url = HotScriptOption.URL_CONFIG + "?time=" + unity_second;
            StartCoroutine(GetData(url));
        }
        else
        {
            string url = HotScriptOption.LOCAL_CONFIG;
            TextAsset postData = Resources.Load(url) as TextAsset;
            if (postData != null)
            {
                Analysis(postData.text);
            }
            else
            {
                Debug.Log(" Local data is null !!! ");
            }
            
        }
    }
    private IEnumerator GetData(string url)
    {
        WWW www = new WWW(url);
        yield return www;
        // After the yield the request has finished, and a non-null error marks a failed download.
        if (www != null && www.isDone)
        {
            if (www.error != null)
            {
                Debug.LogError(www.error);
            }
            else
            {
                Analysis(www.text);
            }
        }
        else
        {
            Debug.LogError(" postData is null !!! ");
        }
    }

    void Analysis(string _text)
    {
        if (_text != null && _text.Length > 0)
        {
            JosnConfigData getData = JsonUtility.FromJson<JosnConfigData>(_text);

            // A config is accepted only with at least one IP entry, and the state change follows
            // only after GameManager has received it.
            if (getData != null && getData.ip_data.Count > 0)
            {
                LMMonoSingleton<GameManager>.GetInstance().ConfigDataAnalysis(getData);
                CoreEntry.ChangeState("CStateDownload");
            }
            else
            {
                Debug.LogError(" JosnConfigData parse error !!! ");
            }
        }
        else
        {
            Debug.LogError(" postData.text is null !!! ");
        }
    }

}
