/*
 * Drives a live-stream video panel that plays through the UniversalMediaPlayer and draws into a
 * RawImage on the same object. MyStart must run first: it caches both components, wires the three
 * buttons, parks the control strip at its hidden X and shows the waiting texture. The play,
 * refresh, focus and pause handlers start or stop the player, and each one sets IsShowWaiteTexture
 * together with the RawImage texture. Update reads that flag and the player's state to toggle the
 * live-off object and to slide the buttons back after a timeout. Every start of playback also
 * shows the network tip for a few seconds through one tracked coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UMP;
using DG.Tweening;

[RequireComponent(typeof(UniversalMediaPlayer))]
public class UIBandarLiveStream : MonoBehaviour
{
    [SerializeField]
    private GameObject m_LiveOffInfoGo;//直播未开始

    [SerializeField]
    private GameObject m_NetTipsRootGo;

    /// <summary>
    /// Seconds the slide-out buttons stay open before Update hides them again.
    /// </summary>
    private readonly float VedioButtonShowTime = 10f;

    [SerializeField]
    private Button m_VedioPlayButton;

    [SerializeField]
    private Button m_VedioRefreshButton;

    [SerializeField]
    private Button m_LiveStreamButtom;

    [SerializeField]
    private RectTransform m_MoveVideoRoot;

    [SerializeField]
    private Texture2D m_WaiteTexture;

    /// <summary>
    /// Local X of the button strip when hidden; 0 is the shown position.
    /// </summary>
    private readonly float VideoButtonHideX = 60f;

    private float ShowTweenTime = 0.3f;

    private float WaitTipsShowTime = 3f;

    private UniversalMediaPlayer m_UMPPlayer;

    private RawImage m_RawImage;

    private bool IsShowWaiteTexture;

    /// <summary>
    /// Starts true, so the first Update that has a player and sees the waiting texture hides the
    /// live-off object.
    /// </summary>
    private bool IsShowLiveOffText = true;

    //按钮信息
    private float CurButtonShowTime;
    private bool IsVedioButtonShow = false;
    private Tweener VideoButtonTweener;

    //网络中断提示
    private Coroutine ShowNetTipsCor;

    internal void MyStart()
    {
        m_UMPPlayer = GetComponent<UniversalMediaPlayer>();
        m_RawImage = GetComponent<RawImage>();
        // Starts the play button's parent at the hidden X so the strip begins closed.
        m_VedioPlayButton.transform.parent.localPosition = new Vector2(VideoButtonHideX, 0f);
        m_VedioPlayButton.onClick.AddListener(OnClickPlayButton);
        m_VedioRefreshButton.onClick.AddListener(OnClickRefreshButton);
        m_LiveStreamButtom.onClick.AddListener(OnClickPlayVedioButton);

        m_NetTipsRootGo.SetActive(false);

        m_RawImage.texture = m_WaiteTexture;
        IsShowWaiteTexture = true;
    }

    void Update()
    {
        // Uses realtime, so the timeout ignores Time.timeScale: opening at 100s sets the deadline
        // to 110s, and the first frame after that slides the strip out.
        if (IsVedioButtonShow && CurButtonShowTime < Time.realtimeSinceStartup)
        {
            IsVedioButtonShow = false;
            MoveButtonTweenin(VideoButtonHideX);
        }

        if (m_UMPPlayer != null && m_LiveOffInfoGo != null)
        {
            // The live-off object is hidden while playing or while the waiting texture shows, and
            // shown only when neither holds. Each flag check makes SetActive run once per change,
            // not every frame.
            if ((m_UMPPlayer.IsPlaying() && IsShowLiveOffText) ||
                (IsShowLiveOffText && IsShowWaiteTexture))
            {
                m_LiveOffInfoGo.SetActive(false);
                IsShowLiveOffText = false;
            }
            else if (!m_UMPPlayer.IsPlaying() && !IsShowLiveOffText && !IsShowWaiteTexture)
            {
                m_LiveOffInfoGo.SetActive(true);
                IsShowLiveOffText = true;
            }

            // While the live-off state holds, this asks the game root to hide the video UI on
            // every frame.
            if (IsShowLiveOffText)
                CloseVideo();
        }
    }

    private void OnClickPlayVedioButton()
    {
        if (IsVedioButtonShow)
        {
            MoveButtonTweenin(VideoButtonHideX);
            IsVedioButtonShow = false;
        }
        else
        {
            MoveButtonTweenin(0);
            IsVedioButtonShow = true;
            // Reopening restarts the full 10-second window from now.
            CurButtonShowTime = Time.realtimeSinceStartup + VedioButtonShowTime;
        }
    }
    private void OnClickRefreshButton()
    {
        ShowNetTipsText();
        // Stop before Play forces the stream to reconnect, and the waiting texture covers the gap
        // until frames arrive.
        m_UMPPlayer.Stop();
        m_RawImage.enabled = true;
        m_UMPPlayer.Play();
        m_RawImage.texture = m_WaiteTexture;
        IsShowWaiteTexture = true;
    }

    void OnDestroy()
    {
        m_VedioPlayButton.onClick.RemoveAllListeners();
        m_VedioRefreshButton.onClick.RemoveAllListeners();
        m_LiveStreamButtom.onClick.RemoveAllListeners();

        if (m_UMPPlayer != null)
            m_UMPPlayer.Stop();
        m_UMPPlayer = null;
        m_VedioPlayButton = null;
        m_VedioRefreshButton = null;
        m_LiveStreamButtom = null;

        if (ShowNetTipsCor != null)
            StopCoroutine(ShowNetTipsCor);
        ShowNetTipsCor = null;
    }

    private void OnClickPlayButton()
    {
        if (m_UMPPlayer.IsPlaying() == true)
        {
            m_UMPPlayer.Stop();
            m_RawImage.texture = null;
            m_RawImage.enabled = false;
            IsShowWaiteTexture = false;
        }
        else
        {
            ShowNetTipsText();
            m_UMPPlayer.Play();

            m_RawImage.enabled = true;
            m_RawImage.texture = m_WaiteTexture;
            IsShowWaiteTexture = true;
        }
    }
    IEnumerator ShowNetWorkTips()
    {
        m_NetTipsRootGo.SetActive(true);

        yield return new WaitForSeconds(WaitTipsShowTime);

        m_NetTipsRootGo.SetActive(false);

        // Clearing the handle lets ShowNetTipsText and OnDestroy skip stopping a coroutine that
        // has already ended.
        ShowNetTipsCor = null;
    }

    internal void PlayVedio(string strRUL, bool repeat)
    {
        // Reopens only when the URL differs from the current source, so repeated calls with the
        // same stream don't restart it.
        if (m_UMPPlayer.Source.CompareTo(strRUL) != 0)
        {
            m_UMPPlayer.OpenVideoFromFile(strRUL, repeat);
        }
    }

    void OnApplicationFocus(bool focus)
    {
        if (focus)
        {
            m_UMPPlayer.Play();
            m_RawImage.texture = m_WaiteTexture;
            IsShowWaiteTexture = true;
        }
    }

    void OnApplicationPause(bool pause)
    {
        if (pause)
        {
            // The texture is cleared but the RawImage stays enabled, unlike OnClickPlayButton;
            // regaining focus restores the waiting texture.
            m_UMPPlayer.Stop();
            m_RawImage.texture = null;
            IsShowWaiteTexture = false;
        }
    }

    void CloseVideo()
    {
        if (UIGame8Root.GetUIGame8() != null)
            UIGame8Root.GetUIGame8().ClickHideVedioUi();
    }

    /// <summary>
    /// 将按钮移动到位置Ｘ
    /// </summary>
    private void MoveButtonTweenin(float X)
    {
        if (VideoButtonTweener != null)
        {
            // Kills any running tween so that two moves never pull the strip in opposite
            // directions.
            VideoButtonTweener.Kill();
            VideoButtonTweener = null;
        }
        // OnComplete snaps to exactly (X, 0), fixing any float drift and forcing Y to 0.
        VideoButtonTweener = m_MoveVideoRoot.DOLocalMoveX(X, ShowTweenTime).OnComplete(() => { m_MoveVideoRoot.localPosition = new Vector2(X, 0); });
    }
    private void ShowNetTipsText()
    {
        // Stopping the running tip restarts its 3-second timer instead of letting an earlier run
        // hide it too soon.
        if (ShowNetTipsCor != null)
            StopCoroutine(ShowNetTipsCor);
        ShowNetTipsCor = StartCoroutine(ShowNetWorkTips());
    }
}
