/*
 * Runs a live-stream video panel: three buttons play or stop the stream, restart it, and slide a
 * control strip in or out, while a waiting texture covers the image after each Play request.
 * MyStart must run before any button or lifecycle callback, because it fetches the player and
 * RawImage those paths use. Each frame, Update hides the strip once its realtime deadline passes
 * and shows or hides m_LiveOffInfoGo from the player state and the waiting-texture flag. Regaining
 * application focus restarts the stream and pausing stops it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UI;
using UnityEngine;
using UnityEngine.UI;
using UMP;

[RequireComponent(typeof(UniversalMediaPlayer))]
public class UIGame7LiveStream : MonoBehaviour
{
    [SerializeField]
    private GameObject m_LiveOffInfoGo;
    [SerializeField]
    private GameObject m_NetTipsRootGo;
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
    UniversalMediaPlayer m_UMPPlayer;
    RawImage m_RawImage;

    #region VideoButton
    /// <summary>
    /// Holds the state Update last gave m_LiveOffInfoGo, so SetActive is called only when that
    /// state changes.
    /// </summary>
    private bool IsShowLiveOffText = true;
    private readonly float VedioButtonShowTime = 10f;
    private readonly float VideoButtonHideY = -50f;
    private float ShowTweenTime = 0.3f;
    private float WaitTipsShowTime = 3f;

    /// <summary>
    /// Set whenever Play is requested; while true, Update keeps m_LiveOffInfoGo hidden even though
    /// the player may not be playing yet.
    /// </summary>
    private bool IsShowWaiteTexture = false;
    /// <summary>
    /// Passing false does nothing; stopping is handled by the click and pause paths instead.
    /// </summary>
    void ShowVideoTexture(bool show)
    {
        if (show)
        {
            m_UMPPlayer.Play();
            m_RawImage.texture = m_WaiteTexture;
            IsShowWaiteTexture = true;
        }
    }

    /// <summary>
    /// Realtime deadline for hiding the strip: opened at realtime 100 s, Update hides it once
    /// realtime passes 110 s, whatever Time.timeScale is.
    /// </summary>
    private float CurButtonShowTime;
    private bool IsVedioButtonShow;
    Tweener VideoButtonTweener;
    Coroutine ShowNetTipsCor;

    /// <summary>
    /// Clearing the handle at the end lets ShowNetTipsCorF and OnDestroy tell that no tips
    /// coroutine is running.
    /// </summary>
    IEnumerator ShowNetTipsMsg()
    {
        m_NetTipsRootGo.SetActive(true);
        yield return new WaitForSeconds(WaitTipsShowTime);
        m_NetTipsRootGo.SetActive(false);
        ShowNetTipsCor = null;
    }

    /// <summary>
    /// Toggles on the player's current state; stopping clears the texture and flag so Update can
    /// show m_LiveOffInfoGo.
    /// </summary>
    void VideoButtonClick()
    {
        SoundManager.GetInstance().PlayEffect(Game7.LocalSound.ROULETTE_CLICK2);
        if (m_UMPPlayer.IsPlaying())
        {
            m_UMPPlayer.Stop(false);
            m_RawImage.texture = null;
            IsShowWaiteTexture = false;
        }
        else
        {
            ShowNetTipsCorF();
            m_UMPPlayer.Play();
            m_RawImage.texture = m_WaiteTexture;
            IsShowWaiteTexture = true;
        }
    }

    void RefreshClickBtn()
    {
        SoundManager.GetInstance().PlayEffect(Game7.LocalSound.ROULETTE_CLICK2);
        ShowNetTipsCorF();
        // Stopping before Play makes this a restart even when the stream is already playing.
        m_UMPPlayer.Stop();
        m_UMPPlayer.Play();
        m_RawImage.texture = m_WaiteTexture;
        IsShowWaiteTexture = true;
    }

    void VideoButtonMove(float targetY)
    {
        // Killing the running tween stops two tweens from fighting over the Y position when the
        // strip is toggled mid-slide.
        if(VideoButtonTweener != null)
        {
            VideoButtonTweener.Kill();
            VideoButtonTweener = null;
        }
        // OnComplete writes the final position directly, which also sets x and z to 0.
        VideoButtonTweener = m_MoveVideoRoot.DOLocalMoveY(targetY, ShowTweenTime).OnComplete(() => { m_MoveVideoRoot.localPosition = new Vector2(0, targetY); });
    }

    //Button EventHandler
    void LiveStreamButtonClick()
    {
        if (IsVedioButtonShow)
        {
            VideoButtonMove(VideoButtonHideY);
            IsVedioButtonShow = false;
        }
        else
        {
            VideoButtonMove(0);
            IsVedioButtonShow = true;
            // Only opening the strip sets a new deadline; each open gives a fresh 10 s.
            CurButtonShowTime = Time.realtimeSinceStartup + VedioButtonShowTime;
        }
    }
    #endregion

    void OnDestroy()
    {
        // Listeners are removed before the button fields are nulled.
        m_VedioPlayButton.onClick.RemoveAllListeners();
        m_VedioRefreshButton.onClick.RemoveAllListeners();
        m_LiveStreamButtom.onClick.RemoveAllListeners();
        if (m_UMPPlayer != null)
        {
            m_UMPPlayer.Stop();
        }
        m_UMPPlayer = null;
        m_VedioPlayButton = null;
        m_VedioRefreshButton = null;
        m_LiveStreamButtom = null;
        if (ShowNetTipsCor != null)
        {
            StopCoroutine(ShowNetTipsCor);
        }
        ShowNetTipsCor = null;
    }

    internal void MyStart()
    {
        m_UMPPlayer = GetComponent<UniversalMediaPlayer>();
        m_RawImage = GetComponent<RawImage>();

        // Places the play button's parent at the hidden Y, matching IsVedioButtonShow's starting
        // value of false.
        m_VedioPlayButton.transform.parent.localPosition = new Vector2(0, VideoButtonHideY);
        m_VedioPlayButton.onClick.AddListener(VideoButtonClick);
        m_VedioRefreshButton.onClick.AddListener(RefreshClickBtn);
        m_LiveStreamButtom.onClick.AddListener(LiveStreamButtonClick);

        m_NetTipsRootGo.SetActive(false);

        m_RawImage.texture = m_WaiteTexture;
        IsShowWaiteTexture = true;
    }

    void ShowNetTipsCorF()
    {
        // A second request restarts the 3 s tips timer instead of running two coroutines.
        if (ShowNetTipsCor != null)
        {
            StopCoroutine(ShowNetTipsCor);
        }

        ShowNetTipsCor = StartCoroutine(ShowNetTipsMsg());
    }

    void Update()
    {
        if (IsVedioButtonShow && CurButtonShowTime < Time.realtimeSinceStartup)
        {
            IsVedioButtonShow = false;
            VideoButtonMove(VideoButtonHideY);
        }
        if (m_UMPPlayer != null && m_LiveOffInfoGo != null)
        {
            // Hides m_LiveOffInfoGo when the stream plays or the waiting texture is up; the
            // IsShowLiveOffText checks make each branch fire once per change.
            if ((m_UMPPlayer.IsPlaying() && IsShowLiveOffText) || (IsShowLiveOffText && IsShowWaiteTexture))
            {
                m_LiveOffInfoGo.SetActive(false);
                IsShowLiveOffText = false;
            }
            else if ((!m_UMPPlayer.IsPlaying() && !IsShowLiveOffText) && !IsShowWaiteTexture)
            {
                m_LiveOffInfoGo.SetActive(true);
                IsShowLiveOffText = true;
            }
        }
    }

    #region UTAGE
    internal void UTAGE_OnLiveStreamName(string _streamName, bool _isLandscape)
    {
        // A repeated stream name leaves the player untouched; only a different name reconfigures
        // it.
        if (m_UMPPlayer.UTAGE_GetStreamName().CompareTo(_streamName) != 0)
        {
            m_UMPPlayer.UTAGE_SetStreamName(_streamName);
            m_UMPPlayer.UTAGE_OnArgs(_streamName, _isLandscape);
        }
    }
    #endregion

    #region LifeCycle
    void OnApplicationFocus(bool _focus)
    {
        // Same effect as the Play branch of VideoButtonClick, without the tips.
        if (_focus)
        {
            m_UMPPlayer.Play();
            m_RawImage.texture = m_WaiteTexture;
            IsShowWaiteTexture = true;
        }
    }

    void OnApplicationPause(bool _pause)
    {
        // Clearing the waiting flag lets Update show m_LiveOffInfoGo while the stream is stopped.
        if (_pause)
        {
            m_UMPPlayer.Stop();
            m_RawImage.texture = null;
            IsShowWaiteTexture = false;
        }
    }
    #endregion
}
