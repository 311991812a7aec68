/*
 * Plays a list of sprites as a frame animation on the Image of the same object. Update gathers
 * elapsed time and, once it exceeds 1/FPS, steps mIndex by one in the current direction. At either
 * end Yoyo is checked first and turns the direction around, otherwise Loop wraps to the other end,
 * otherwise playback stops. UpdateSprite shows the new frame, resizes it when mIsSpriteNativeSize
 * is set and calls curDelegete. The control methods only set mIndex and the flags Update reads;
 * one frame index can carry a sound set by AddFrameEvent.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// 按顺序播放的动画扩展
/// </summary>
[RequireComponent(typeof(Image))]
public class UISpriteAnimationPro : MonoBehaviour
{
    public delegate void voidDelegateIndex(int curPlayIndex);
    /// <summary>
    /// UpdateSprite calls this with every frame index it shows, including those set by Stop,
    /// StopAtEnd and the restart methods.
    /// </summary>
    public voidDelegateIndex curDelegete;
    public List<Sprite> SpriteFrames;
	/// <summary>
	/// At 5 a frame lasts just over 0.2 seconds; at 0 the threshold 1/FPS is infinite and frames
	/// never advance.
	/// </summary>
	public float FPS = 5;
    public bool IsPlaying = false;
	public bool AutoPlay = false;
	public bool Foward = true;
    /// <summary>
    /// Has no effect while Yoyo is set, since Update checks Yoyo first.
    /// </summary>
    public bool Loop = false;
    /// <summary>
    /// Bounces at both ends without needing Loop: with 4 frames it shows 0,1,2,3,2,1,0,1 and so on,
    /// never stopping by itself.
    /// </summary>
    public bool Yoyo = false;

    private Image mSpriter;
	private int mIndex; // current `frame`
	/// <summary>
	/// Seconds gathered since the last step; it is set to zero at each step, so any excess over
	/// 1/FPS is dropped.
	/// </summary>
	private float mNextFrameTime;
    //添加播放音效
    private int mCurAnimFrameIndex = -1;
    /// <summary>
    /// Sound name handed to SoundManager when playback steps past frame mCurAnimFrameIndex; that
    /// index starts at -1, which never matches.
    /// </summary>
    private string mCurPlayAnimSoundEffect = string.Empty;
    /// <summary>
    /// When true, each shown frame resizes the Image to the sprite's native size; only the
    /// enableSpriteSize methods change it.
    /// </summary>
    private bool mIsSpriteNativeSize = true;

    void Awake()
    {
        mSpriter = GetComponent<Image>();
    }

    void Start()
	{
        // Starts from the current mIndex, which is 0 on a fresh component.
        if (AutoPlay)
        {
            Play();
        }
        else
        {
            IsPlaying = false;
        }
	}

    private void UpdateSprite(int curSpriteIndex)
    {
        // Looks the Image up again if this runs before Awake has cached it.
        if (mSpriter == null)
        {
            mSpriter = GetComponent<Image>();
        }
        // curSpriteIndex must lie within SpriteFrames, or the list indexer throws.
        mSpriter.sprite = SpriteFrames[curSpriteIndex];
        if (mIsSpriteNativeSize)
        {
            mSpriter.SetNativeSize();
        }
        //帧播放,预留指定帧播放代理
        if (curDelegete != null)
        {
            curDelegete(curSpriteIndex);
        }
    }
    /// <summary>
    /// 播放动画从哪里开始
    /// </summary>
    public void PlayFromStart()
    {
        // Frame 0 is shown at once instead of after the first interval.
        mIndex = 0;
        UpdateSprite(mIndex);
        Play();
    }

    /// <summary>
    /// 播放动画
    /// </summary>
    public void Play()
    {
        // Leaves mIndex, the timer, Loop and Yoyo unchanged, so a set Yoyo still reverses later.
        IsPlaying = true;
        Foward = true;
    }

    void Update()
    {
        // While paused or empty nothing advances; the timer keeps its value and carries on after
        // resuming.
        if (!IsPlaying || SpriteCount == 0)
        {
            return;
        }

        mNextFrameTime += Time.deltaTime;

        if (mNextFrameTime > 1.0f / FPS)
        {
            mNextFrameTime = 0;
            // Checked before the index moves, so the sound plays on the tick that leaves that
            // frame.
            if (mIndex == mCurAnimFrameIndex)
            {
                SoundManager.GetInstance().PlayEffect(mCurPlayAnimSoundEffect);
            }
            if (Foward)
            {
                mIndex++;
            }
            else
            {
                mIndex--;
            }
            if (mIndex >= SpriteCount)
            {
                if (Yoyo)
                {
                    // Turning back at the end goes to the next-to-last frame, so the last one is
                    // not shown twice.
                    mIndex = SpriteCount - 2;
                    Foward = false;
                }
                else if (Loop)
                {
                    mIndex = 0;
                }
                else
                {
                    // Returns before UpdateSprite, leaving the last frame visible and mIndex one
                    // past the end.
                    IsPlaying = false;
                    return;
                }
            }
            else if (mIndex < 0)
            {
                if (Yoyo)
                {
                    // Turning back at the start goes to frame 1, mirroring the end case.
                    mIndex = 1;
                    Foward = true;
                }
                else if (Loop)
                {
                    // Backward looping wraps to the last frame.
                    mIndex = SpriteCount - 1;
                }
                else
                {
                    IsPlaying = false;
                    return;
                }
            }
            UpdateSprite(mIndex);
        }
    }
    /// <summary>
    /// 添加指定的帧数的播放
    /// </summary>
    /// <param name="curFrameIndex"></param>
    public void AddFrameEvent(int curFrameIndex, string curPlaySoundEffect)
    {
        // Only one frame event is kept; a later call replaces it.
        mCurAnimFrameIndex = curFrameIndex;
        mCurPlayAnimSoundEffect = curPlaySoundEffect;
    }
    /// <summary>
    /// 设置颜色
    /// </summary>
    /// <param name="curColor"></param>
    public void SetColor(Color curColor)
    {
        // Tints the Image; does nothing until it has been cached.
        if (mSpriter != null)
        {
            mSpriter.color = curColor;
        }
    }

    /// <summary>
    /// Same effect as Play.
    /// </summary>
    public void PlayToEnd()
    {
        IsPlaying = true;
        Foward = true;
    }

    /// <summary>
    /// Plays backward from the current frame.
    /// </summary>
    public void PlayToStart()
    {
        IsPlaying = true;
        Foward = false;
    }

    /// <summary>
    /// Same as PlayFromStart.
    /// </summary>
    public void PlayToEndFromStart()
    {
        mIndex = 0;
        UpdateSprite(mIndex);
        Play();
    }

    /// <summary>
    /// Shows frame 0 and halts, so at least one frame is needed.
    /// </summary>
    public void Stop()
    {
        mIndex = 0;
        UpdateSprite(mIndex);
        IsPlaying = false;
    }

    /// <summary>
    /// Count - 1 is the last frame, which stays shown after stopping.
    /// </summary>
    public void StopExplain()
    {
        //停止后的状态
        mIndex = SpriteFrames.Count - 1;
        UpdateSprite(mIndex);
        IsPlaying = false;
    }

    /// <summary>
    /// 继续播放
    /// </summary>
    public void ContinuePlay()
    {
        // Resumes without touching index or direction.
        if (!IsPlaying)
        {
            IsPlaying = true;
        }
    }
    /// <summary>
    /// 暂停播放
    /// </summary>
    public void Pause()
    {
        // Keeps index, direction and timer for ContinuePlay.
        IsPlaying = false;
    }

    public void ModePauseSprite()
    {
        // Same as Pause.
        IsPlaying = false;
    }

    /// <summary>
    /// Restarts from frame 0 and sets AutoPlay, which Start reads if it has not run yet; Yoyo and
    /// Loop stay as they are.
    /// </summary>
    public void PlayToEndAndStart(bool enableSpriteSize = true)
    {
        mIsSpriteNativeSize = enableSpriteSize;
        mIndex = 0;
        UpdateSprite(mIndex);
        IsPlaying = true;
        Foward = true;
        AutoPlay = true;
    }

    /// <summary>
    /// 播放动画到目标
    /// </summary>
    public void PlayToStartFromEnd()
    {
        // Plays backward from the current frame, as PlayToStart does.
        IsPlaying = true;
        Foward = false;
    }

    /// <summary>
    /// Same as AddFrameEvent.
    /// </summary>
    public void SetSpriteIndexAndCDs(int afirst, string asecond)
    {
        mCurAnimFrameIndex = afirst;
        mCurPlayAnimSoundEffect = asecond;
    }

    /// <summary>
    /// Same as PlayToEndAndStart.
    /// </summary>
    public void PlayToEndAndStartEx(bool enableSpriteSize = true)
    {
        mIsSpriteNativeSize = enableSpriteSize;
        mIndex = 0;
        UpdateSprite(mIndex);
        IsPlaying = true;
        Foward = true;
        AutoPlay = true;
    }

    /// <summary>
    /// 获取数量
    /// </summary>
    public int SpriteCount
    {
        // SpriteFrames must be assigned; Update reads this on every frame.
        get
        {
            return SpriteFrames.Count;
        }
    }

    /// <summary>
    /// Returns the same count as SpriteCount.
    /// </summary>
    public int FrameCount
    {
        get
        {
            return SpriteFrames.Count;
        }
    }

    /// <summary>
    /// Same steps as UpdateSprite.
    /// </summary>
    private void RefreshSprite(int curSpriteIndex)
    {
        if (mSpriter == null)
        {
            mSpriter = GetComponent<Image>();
        }
        mSpriter.sprite = SpriteFrames[curSpriteIndex];
        if (mIsSpriteNativeSize)
        {
            mSpriter.SetNativeSize();
        }
        if (curDelegete != null)
        {
            curDelegete(curSpriteIndex);
        }
    }

    /// <summary>
    /// Same lookup as Awake.
    /// </summary>
    void InitSprite()
    {
        mSpriter = GetComponent<Image>();
    }

    /// <summary>
    /// Same choice as Start.
    /// </summary>
    void StartEx()
    {
        if (AutoPlay)
        {
            Play();
        }
        else
        {
            IsPlaying = false;
        }
    }

    /// <summary>
    /// Repeats the stepping of Update.
    /// </summary>
    void UpdateEx()
    {
        if (!IsPlaying || SpriteCount == 0)
        {
            return;
        }

        mNextFrameTime += Time.deltaTime;

        if (mNextFrameTime > 1.0f / FPS)
        {
            mNextFrameTime = 0;
            if (mIndex == mCurAnimFrameIndex)
            {
                SoundManager.GetInstance().PlayEffect(mCurPlayAnimSoundEffect);
            }
            if (Foward)
            {
                mIndex++;
            }
            else
            {
                mIndex--;
            }
            if (mIndex >= SpriteCount)
            {
                if (Yoyo)
                {
                    mIndex = SpriteCount - 2;
                    Foward = false;
                }
                else if (Loop)
                {
                    mIndex = 0;
                }
                else
                {
                    IsPlaying = false;
                    return;
                }
            }
            else if (mIndex < 0)
            {
                if (Yoyo)
                {
                    mIndex = 1;
                    Foward = true;
                }
                else if (Loop)
                {
                    mIndex = SpriteCount - 1;
                }
                else
                {
                    IsPlaying = false;
                    return;
                }
            }
            UpdateSprite(mIndex);
        }
    }

    /// <summary>
    /// Same as SetColor.
    /// </summary>
    public void SetColorEx(Color curColor)
    {
        if (mSpriter != null)
        {
            mSpriter.color = curColor;
        }
    }

    /// <summary>
    /// Shows the last frame and halts; with an empty list the index is -1 and UpdateSprite throws.
    /// </summary>
    public void StopAtEnd()
    {
        mIndex = SpriteFrames.Count - 1;
        UpdateSprite(mIndex);
        IsPlaying = false;
    }

    /// <summary>
    /// Same as ContinuePlay.
    /// </summary>
    public void ContinuePlayEx()
    {
        if (!IsPlaying)
        {
            IsPlaying = true;
        }
    }

    /// <summary>
    /// Same as Stop.
    /// </summary>
    public void StopEx()
    {
        mIndex = 0;
        UpdateSprite(mIndex);
        IsPlaying = false;
    }
}
