/*
 * Shows an advertisement image loaded from a URL. Init starts the download, and when the request
 * finishes its texture goes into the RawImage and the loading circle is hidden. The close button
 * and the background mask both remove the page by name.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class UIUrlAds : MonoBehaviour {

    [SerializeField]
    private RawImage mShowImg;
    [SerializeField]
    private Button mCloseBtn;
    [SerializeField]
    private Button mCloseMask;
    [SerializeField]
    private GameObject mCircle;

    float mClosePageTime;
    float mCanCloseTime;

    /// <summary>
    /// 进行初始化操作
    /// </summary>
    /// <param name="url"></param>
    public void Init(string url)
    {
        mClosePageTime = Time.realtimeSinceStartup + 3f;
        mCanCloseTime = Time.realtimeSinceStartup + 2f;
        StartCoroutine(LoadPic(url));
    }

    /// <summary>
    /// The circle is hidden only after the request ends, whatever its result.
    /// </summary>
    IEnumerator LoadPic(string url)
    {
        WWW adImgWww = new WWW(url);
        yield return adImgWww;

        mShowImg.texture = adImgWww.texture;
        mCircle.gameObject.SetActive(false);
    }
    private void OnCLoseBtn()
    {
        UIManager.RemovePageByName(UIManager.S_ADSPAGE_GARTARO);
    }


    // Update is called once per frame
    void Update() {

    }
    void Start()
    {
        // Both controls share one handler, so tapping outside the image closes the page just like
        // the button does.
        mCloseBtn.onClick.AddListener(OnCLoseBtn);
        mCloseMask.onClick.AddListener(OnCLoseBtn);
    }
}
