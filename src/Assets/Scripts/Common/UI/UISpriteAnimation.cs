/*
 * Plays a list of sprites as a frame animation on the Image of the same object. Update gathers
 * elapsed time and, once it exceeds 1/FPS, steps mIndex by one in the current direction. At either
 * end it wraps, bounces or stops according to Loop and startToEndToStart, then shows the frame
 * through UpdateSprite, which also fires curDelegete. The Play, Stop and Pause methods only set
 * the index and the flags that Update reads on later frames. One frame index can carry a sound,
 * set by AddFrameEvent.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

// 使Component自动添加Image
[RequireComponent(typeof(Image))]
public class UISpriteAnimation : MonoBehaviour
{
    /// <summary>
    /// Signature for the per-frame callback, which receives the index of the sprite just shown.
    /// </summary>
    public delegate void voidDelegateIndex(int curPlayIndex);
    /// <summary>
    /// UpdateSprite calls this with each frame index it shows, so it also fires for the frame set
    /// by Stop, StopAtEnd and the restart methods, not only while playing.
    /// </summary>
    public voidDelegateIndex curDelegete;
    // Sprite序列Editor中可设置  
    public List<Sprite> SpriteFrames;

    /// <summary>
    /// At 5 a frame lasts just over 0.2 seconds; at 0 the threshold 1/FPS is infinite and frames
    /// never advance.
    /// </summary>
    public float FPS = 5;

    private Image mSpriter;

    /// <summary>
    /// Index into SpriteFrames of the current frame; Update moves it by one per step and brings it
    /// back into range at the ends.
    /// </summary>
    private int mIndex;

    /// <summary>
    /// Seconds gathered since the last step; it is set to zero at each step, so any time past the
    /// threshold is not carried over.
    /// </summary>
    private float mNextFrameTime;

    public bool IsPlaying = false;

    public bool Foward = true;

    /// <summary>
    /// Only takes effect together with Loop: the animation then reverses at each end instead of
    /// jumping to the other end.
    /// </summary>
    public bool startToEndToStart = false;

    public bool AutoPlay = false;

    /// <summary>
    /// Without Loop, playback stops on reaching either end and the last shown frame stays on
    /// screen.
    /// </summary>
    public bool Loop = false;

    //添加播放音效
    private int mCurAnimFrameIndex = -1;
    /// <summary>
    /// Sound name handed to SoundManager when playback steps past frame mCurAnimFrameIndex; that
    /// index starts at -1, which never matches, so nothing plays until a frame event is set.
    /// </summary>
    private string mCurPlayAnimSoundEffect = string.Empty;
    /// <summary>
    /// When true, each shown frame resizes the Image to the sprite's native size; only the methods
    /// taking enableSpriteSize change it.
    /// </summary>
    private bool mIsSpriteNativeSize = true;

    void Awake()
    {
        mSpriter = GetComponent<Image>();
    }
    private void UpdateSprite(int curSpriteIndex)
    {
        // Looks the Image up again if the cache is still empty, as when this runs before Awake.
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

    void Start()
    {
        // Starts from the current mIndex, which is 0 on a fresh component; Play also turns bounce
        // mode off.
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
    /// 添加指定的帧数的播放
    /// </summary>
    /// <param name="curFrameIndex"></param>
    public void AddFrameEvent(int curFrameIndex, string curPlaySoundEffect)
    {
        // Only one frame event is kept; a later call replaces both the frame and the sound.
        mCurAnimFrameIndex = curFrameIndex;
        mCurPlayAnimSoundEffect = curPlaySoundEffect;
    }

    
    /// <summary>
    /// Example with 4 frames, Loop and startToEndToStart set: frames go 0,1,2,3, then stepping to 4
    /// turns back to 2 and reverses, giving 2,1,0, and stepping to -1 turns to 1 and goes forward
    /// again. With Loop alone the sequence is 0,1,2,3,0,1 and so on.
    /// </summary>
    void Update()
    {
        // While paused the timer keeps its value and carries on from it after resuming.
        if (!IsPlaying || SpriteCount == 0)
        {
            return;
        }

        mNextFrameTime += Time.deltaTime;

        if (mNextFrameTime > 1.0f / FPS)
        {
            mNextFrameTime = 0;
            // The check uses the index before it moves, so the sound plays on the tick that leaves
            // that frame.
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
                if (Loop)
                {
                    if (startToEndToStart)
                    {
                        // Turning back at the end goes to the next-to-last frame, so the last one
                        // is not shown twice; with a single frame this clamps to 0.
                        mIndex = SpriteCount - 2;
                        if (mIndex < 0)
                        {
                            mIndex = 0;
                        }
                        Foward = !Foward;
                    }
                    else
                    {
                        mIndex = 0;
                    }
                }
                else
                {
                    // Returns before UpdateSprite, so the final frame stays visible while mIndex
                    // rests one past the end.
                    IsPlaying = false;
                    return;
                }
            }
            else if (mIndex < 0)
            {
                if (Loop)
                {
                    if (startToEndToStart)
                    {
                        // Turning back at the start goes to frame 1; with a single frame this
                        // clamps to index 0.
                        mIndex = 1;
                        if (mIndex >= SpriteCount)
                        {
                            mIndex = SpriteCount - 1;
                        }
                        Foward = !Foward;
                    }
                    else
                    {
                        // Backward looping wraps from the first frame to the last.
                        mIndex = SpriteCount - 1;
                    }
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
    /// Shows frame 0 at once instead of after the first interval, then plays forward with bounce
    /// mode off, the same steps as PlayFromStart.
    /// </summary>
    public void PlayToEndFromStart()
    {
        mIndex = 0;
        UpdateSprite(mIndex);
        Play();
    }

    public void PlayFromStart()
    {
        mIndex = 0;
        UpdateSprite(mIndex);
        Play();
    }


    /// <summary>
    /// 播放动画
    /// </summary>
    public void Play()
    {
        // Does not reset mIndex or the timer, so playback continues from the current frame.
        IsPlaying = true;
        Foward = true;
        // Clears bounce mode, so calling Play after PlayToEndAndStart stops the reversing at the
        // ends.
        startToEndToStart = false;
    }

    /// <summary>
    /// Same effect as Play.
    /// </summary>
    public void PlayToEnd()
    {
        IsPlaying = true;
        Foward = true;
        startToEndToStart = false;
    }

    /// <summary>
    /// Plays backward from the current frame; without Loop it stops on reaching frame 0.
    /// </summary>
    public void PlayToStart()
    {
        IsPlaying = true;
        Foward = false;
        startToEndToStart = false;
    }

    /// <summary>
    /// Shows frame 0 and halts, so SpriteFrames needs at least one entry.
    /// </summary>
    public void Stop()
    {
        mIndex = 0;
        UpdateSprite(mIndex);
        IsPlaying = false;
    }


    /// <summary>
    /// Restarts from frame 0 in bounce mode; it only bounces when Loop is also set, otherwise it
    /// stops at the last frame. AutoPlay is also set, which Start reads if it has not run yet.
    /// </summary>
    public void PlayToEndAndStart(bool enableSpriteSize = true)
    {
        mIsSpriteNativeSize = enableSpriteSize;
        mIndex = 0;
        UpdateSprite(mIndex);
        IsPlaying = true;
        Foward = true;
        AutoPlay = true;
        startToEndToStart = true;
    }

    /// <summary>
    /// Same restart as PlayToEndAndStart but with bounce mode off, so with Loop it wraps from the
    /// last frame back to 0.
    /// </summary>
    public void PlayFromStartToEnd(bool enableSpriteSize = true)
    {
        mIsSpriteNativeSize = enableSpriteSize;
        mIndex = 0;
        UpdateSprite(mIndex);
        IsPlaying = true;
        Foward = true;
        AutoPlay = true;
        startToEndToStart = false;
    }
    /// <summary>
    /// Same effect as PlayToEndAndStart.
    /// </summary>
    public void PlayFromStartToEndToStart(bool enableSpriteSize = true)
    {
        mIsSpriteNativeSize = enableSpriteSize;
        mIndex = 0;
        UpdateSprite(mIndex);
        IsPlaying = true;
        Foward = true;
        AutoPlay = true;
        startToEndToStart = true;
    }
    /// <summary>
    /// 获取数量
    /// </summary>
    public int SpriteCount
    {
        // SpriteFrames must be assigned; Update reads this count on every frame.
        get
        {
            return SpriteFrames.Count;
        }
    }

    public void SetLoop(bool loop)
    {
        Loop = loop;
    }

    /// <summary>
    /// Keeps mIndex, direction and the timer, so ContinuePlay resumes where this left off.
    /// </summary>
    public void Pause()
    {
        IsPlaying = false;
    }

    /// <summary>
    /// Same effect as Pause.
    /// </summary>
    public void MGPause()
    {
        IsPlaying = false;
    }

    /// <summary>
    /// Tints the Image; does nothing until Awake or UpdateSprite has cached it.
    /// </summary>
    public void SetColorDestroy(Color curColor)
    {
        if (mSpriter != null)
        {
            mSpriter.color = curColor;
        }
    }

    /// <summary>
    /// Same effect as SetColorDestroy.
    /// </summary>
    public void PauseColorSprite(Color curColor)
    {
        if (mSpriter != null)
        {
            mSpriter.color = curColor;
        }
    }

    /// <summary>
    /// 添加指定的帧数的播放音效播放
    /// </summary>
    /// <param name="curFrameIndex"></param>
    public void ENableSpriteAN(int curFrameIndex, string curPlaySoundEffect)
    {
        // Same as AddFrameEvent: replaces the single frame index and sound.
        mCurAnimFrameIndex = curFrameIndex;
        mCurPlayAnimSoundEffect = curPlaySoundEffect;
    }


    void InitStart()
    {
        // Same lookup as Awake.
        mSpriter = GetComponent<Image>();
    }

    void GetSpriteStart()
    {
        // Same choice as Start.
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
    /// 继续播放
    /// </summary>
    public void ContinuePlay()
    {
        // Resumes without touching index, direction or bounce mode, whereas Play clears bounce
        // mode.
        if (!IsPlaying)
        {
            IsPlaying = true;
        }
    }

    /// <summary>
    /// Repeats the stepping of Update; see the worked example there.
    /// </summary>
    void AsyncEnableUpdate()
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
                if (Loop)
                {
                    if (startToEndToStart)
                    {
                        mIndex = SpriteCount - 2;
                        if (mIndex < 0)
                        {
                            mIndex = 0;
                        }
                        Foward = !Foward;
                    }
                    else
                    {
                        mIndex = 0;
                    }
                }
                else
                {
                    IsPlaying = false;
                    return;
                }
            }
            else if (mIndex < 0)
            {
                if (Loop)
                {
                    if (startToEndToStart)
                    {
                        mIndex = 1;
                        if (mIndex >= SpriteCount)
                        {
                            mIndex = SpriteCount - 1;
                        }
                        Foward = !Foward;
                    }
                    else
                    {
                        mIndex = SpriteCount - 1;
                    }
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
    /// Same as Stop.
    /// </summary>
    public void AnimStop()
    {
        mIndex = 0;
        UpdateSprite(mIndex);
        IsPlaying = false;
    }


    /// <summary>
    /// Takes the same argument as PlayToEndAndStart but clears bounce mode, matching
    /// PlayFromStartToEnd.
    /// </summary>
    public void AnimPlayToEndAndStart(bool enableSpriteSize = true)
    {
        mIsSpriteNativeSize = enableSpriteSize;
        mIndex = 0;
        UpdateSprite(mIndex);
        IsPlaying = true;
        Foward = true;
        AutoPlay = true;
        startToEndToStart = false;
    }

    /// <summary>
    /// Returns the frame count, as SpriteCount does.
    /// </summary>
    public int FinalXESpS
    {
        get
        {
            return SpriteFrames.Count;
        }
    }

    /// <summary>
    /// Same as PlayToStart.
    /// </summary>
    public void AnimPlayToStart()
    {
        IsPlaying = true;
        Foward = false;
        startToEndToStart = false;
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
    /// 停止后的状态
    /// </summary>
    public void StopAtEnd()
    {
        // Count - 1 is the last frame; with an empty list this is -1 and UpdateSprite throws.
        mIndex = SpriteFrames.Count - 1;
        UpdateSprite(mIndex);
        IsPlaying = false;
    }

    /// <summary>
    /// Same as StopAtEnd.
    /// </summary>
    public void StopAtEndEx()
    {
        mIndex = SpriteFrames.Count - 1;
        UpdateSprite(mIndex);
        IsPlaying = false;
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
}
