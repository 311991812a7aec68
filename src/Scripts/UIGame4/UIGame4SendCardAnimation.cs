/*
 * Animates dealing two cards into place and gathering them back to a target image. Play or Play2
 * hide one card and record a start time a quarter of the given duration ahead. Update then snaps
 * that card onto the target at half scale and tweens it back to its captured local position.
 * BackWinState and BackWinState2 fly both cards to the target and hide each one on arrival.
 * BackState, ResetState, PlayOver and BackState2 cancel pending starts and tweens, and the first
 * two also restore each card's visibility, scale and position. Each public method calls initUI
 * first, so ids and home positions exist even if it runs before Awake.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// 发牌动画
/// </summary>
public class UIGame4SendCardAnimation : MonoBehaviour
{
    /// <summary>
    /// Exactly two cards are read, indexed 0 and 1, matching the two-slot arrays below.
    /// </summary>
    [SerializeField]
    private Image[] mPokerImage;

    /// <summary>
    /// Serves as both the start point of a deal and the destination of a gather, used in world
    /// space.
    /// </summary>
    [SerializeField]
    private Image mTargetPokerImage;

    private bool isInit = false;

    /// <summary>
    /// Base tween id for this instance: card 0's sequence uses "seq"+mSeqId and card 1's uses
    /// "seq"+(mSeqId+1).
    /// </summary>
    private int mSeqId;

    /// <summary>
    /// Shared counter advanced by 2 per instance so ids never collide; the first instance
    /// initialized gets 1 and 2, the next gets 3 and 4.
    /// </summary>
    public static int seqId = 1;

    /// <summary>
    /// Home local positions captured once at initialization; both restoring and dealing return the
    /// cards here.
    /// </summary>
    private Vector3[] mPosArray = new Vector3[2];

    /// <summary>
    /// Gather tweens from the BackWin methods, kept so that later calls can stop them.
    /// </summary>
    private Tweener[] moveTweener = new Tweener[2];

    /// <summary>
    /// Holds the Time.time at which each card's deal starts; -1 means nothing is pending.
    /// </summary>
    private float[] mWillMoveTime = new float[2];

    private void Awake()
    {
        initUI();
    }

    private void initUI()
    {
        // The guard makes this run once, so the id is taken and the positions are captured only on
        // the first call, from wherever the cards sit at that moment.
        if (!isInit)
        {
            mSeqId = seqId;
            seqId += 2;
            isInit = true;
            mPosArray[0] = mPokerImage[0].transform.localPosition;
            mPosArray[1] = mPokerImage[1].transform.localPosition;
        }
    }

    public void BackState()
    {
        initUI();
        mWillMoveTime[0] = -1;
        mWillMoveTime[1] = -1;
        // Stops any deal in progress before positions are restored; otherwise a live sequence
        // would keep moving the card away from its home.
        DOTween.Kill("seq" + mSeqId);
        DOTween.Kill("seq" + (mSeqId+1));
        for (int i = 0;i < moveTweener.Length;i++)
        {
            if(moveTweener[i] != null && moveTweener[i].IsActive())
            {
                moveTweener[i].Kill();
                moveTweener[i] = null;
            }
        }
        mPokerImage[0].gameObject.SetActive(true);
        mPokerImage[0].transform.localScale = new Vector3(1, 1, 1);
        // When the captured position is zero, the card is left where it is rather than moved.
        if (mPosArray[0] != Vector3.zero)
        {
            mPokerImage[0].rectTransform.localPosition = mPosArray[0];
        }
        mPokerImage[1].gameObject.SetActive(true);
        mPokerImage[1].transform.localScale = new Vector3(1, 1, 1);
        if (mPosArray[1] != Vector3.zero)
        {
            mPokerImage[1].rectTransform.localPosition = mPosArray[1];
        }
    }

    public void BackWinState()
    {
        initUI();
        mWillMoveTime[0] = -1;
        mWillMoveTime[1] = -1;
        DOTween.Kill("seq" +mSeqId);
        DOTween.Kill("seq" + (mSeqId + 1));
        for (int i = 0; i < moveTweener.Length; i++)
        {
            if (moveTweener[i] != null && moveTweener[i].IsActive())
            {
                moveTweener[i].Kill();
                moveTweener[i] = null;
            }
        }

        // Moves each card in world space to the target over one second, and the OnComplete
        // callbacks then hide it; scale is left unchanged.
        moveTweener[0] = mPokerImage[0].rectTransform.DOMove(mTargetPokerImage.transform.position, 1).SetEase(Ease.OutQuad).OnComplete(hhide0);
        moveTweener[1] = mPokerImage[1].rectTransform.DOMove(mTargetPokerImage.transform.position, 1).SetEase(Ease.OutQuad).OnComplete(hhide1);
    }

    // Use this for initialization
    void Start()
    {

    }

    /// <summary>
    /// Performs the same cancel and restore as BackState, leaving both cards visible at full scale
    /// at home.
    /// </summary>
    public void ResetState()
    {
        initUI();
        mWillMoveTime[0] = -1;
        mWillMoveTime[1] = -1;
        DOTween.Kill("seq" + mSeqId);
        DOTween.Kill("seq" + (mSeqId + 1));
        for (int i = 0; i < moveTweener.Length; i++)
        {
            if (moveTweener[i] != null && moveTweener[i].IsActive())
            {
                moveTweener[i].Kill();
                moveTweener[i] = null;
            }
        }
        mPokerImage[0].gameObject.SetActive(true);
        mPokerImage[0].transform.localScale = new Vector3(1, 1, 1);
        if (mPosArray[0] != Vector3.zero)
        {
            mPokerImage[0].rectTransform.localPosition = mPosArray[0];
        }
        mPokerImage[1].gameObject.SetActive(true);
        mPokerImage[1].transform.localScale = new Vector3(1, 1, 1);
        if (mPosArray[1] != Vector3.zero)
        {
            mPokerImage[1].rectTransform.localPosition = mPosArray[1];
        }
    }



    private void hhide1()
    {
        mPokerImage[1].gameObject.SetActive(false);
    }

    private void hhide0()
    {
        mPokerImage[0].gameObject.SetActive(false);
    }



    /// <summary>
    /// index must be 0 or 1. Hides the card and schedules its deal; with animationTime 2 at
    /// Time.time 10, Update starts the deal once Time.time passes 10.5.
    /// </summary>
    public void Play(int index,float animationTime)
    {
        initUI();
        DOTween.Kill("seq" + (mSeqId + index));
        if (moveTweener[index] != null && moveTweener[index].IsActive())
        {
            moveTweener[index].Kill();
            moveTweener[index] = null;
        }
        mWillMoveTime[index] = Time.time + animationTime / 4;
        mPokerImage[index].gameObject.SetActive(false);
    }

    /// <summary>
    /// Cancels pending starts and tweens but leaves the cards' visibility, scale and position
    /// untouched, so a card in the middle of a deal stops where it is.
    /// </summary>
    public void PlayOver()
    {
        initUI();
        mWillMoveTime[0] = -1;
        mWillMoveTime[1] = -1;
        DOTween.Kill("seq" + mSeqId);
        DOTween.Kill("seq" + (mSeqId + 1));
        for (int i = 0; i < moveTweener.Length; i++)
        {
            if (moveTweener[i] != null && moveTweener[i].IsActive())
            {
                moveTweener[i].Kill();
                moveTweener[i] = null;
            }
        }
    }

    /// <summary>
    /// Polls each slot every frame; setting the slot back to -1 first makes each scheduled deal
    /// fire only once.
    /// </summary>
    private void Update()
    {
        if (mWillMoveTime[0] > 0 && mWillMoveTime[0] < Time.time)
        {
            mWillMoveTime[0] = -1;
            // The card starts on the target in world space at half size. It then moves to its home
            // local position over 0.5s, while the inserted scale tween reaches full size at 0.4s;
            // both tweens start at time 0.
            mPokerImage[0].transform.position = mTargetPokerImage.transform.position;
            mPokerImage[0].gameObject.SetActive(true);
            mPokerImage[0].transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
            var seq = DOTween.Sequence();
            // The id lets Play and the reset methods kill this sequence by name.
            seq.SetId("seq" + mSeqId);
            seq.Append(mPokerImage[0].rectTransform.DOLocalMove(mPosArray[0], 0.5f).SetEase(Ease.OutQuad));
            seq.Insert(0, mPokerImage[0].rectTransform.DOScale(new Vector3(1, 1, 1), 0.4f).SetEase(Ease.OutQuad));
        }

        if (mWillMoveTime[1] > 0 && mWillMoveTime[1] < Time.time)
        {
            mWillMoveTime[1] = -1;
            mPokerImage[1].transform.position = mTargetPokerImage.transform.position;
            mPokerImage[1].gameObject.SetActive(true);
            mPokerImage[1].transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
            var seq = DOTween.Sequence();
            seq.SetId("seq" + (mSeqId + 1));
            Debug.LogError("seq:" + seq.id);
            seq.Append(mPokerImage[1].rectTransform.DOLocalMove(mPosArray[1],0.5f).SetEase(Ease.OutQuad));
            seq.Insert(0,mPokerImage[1].rectTransform.DOScale(new Vector3(1, 1, 1), 0.4f).SetEase(Ease.OutQuad));
        }
    }

    /// <summary>
    /// Performs the same scheduling as Play, with the same index range.
    /// </summary>
    public void Play2(int index, float animationTime)
    {
        initUI();
        DOTween.Kill("seq" + (mSeqId + index));
        if (moveTweener[index] != null && moveTweener[index].IsActive())
        {
            moveTweener[index].Kill();
            moveTweener[index] = null;
        }
        mWillMoveTime[index] = Time.time + animationTime / 4;
        mPokerImage[index].gameObject.SetActive(false);
    }

    /// <summary>
    /// Performs the same gather as BackWinState.
    /// </summary>
    public void BackWinState2()
    {
        initUI();
        mWillMoveTime[0] = -1;
        mWillMoveTime[1] = -1;
        DOTween.Kill("seq" + mSeqId);
        DOTween.Kill("seq" + (mSeqId + 1));
        for (int i = 0; i < moveTweener.Length; i++)
        {
            if (moveTweener[i] != null && moveTweener[i].IsActive())
            {
                moveTweener[i].Kill();
                moveTweener[i] = null;
            }
        }

        moveTweener[0] = mPokerImage[0].rectTransform.DOMove(mTargetPokerImage.transform.position, 1).SetEase(Ease.OutQuad).OnComplete(hhide0);
        moveTweener[1] = mPokerImage[1].rectTransform.DOMove(mTargetPokerImage.transform.position, 1).SetEase(Ease.OutQuad).OnComplete(hhide1);
    }

    /// <summary>
    /// Cancels the same things as PlayOver without restoring the cards.
    /// </summary>
    public void BackState2()
    {
        initUI();
        mWillMoveTime[0] = -1;
        mWillMoveTime[1] = -1;
        DOTween.Kill("seq" + mSeqId);
        DOTween.Kill("seq" + (mSeqId + 1));
        for (int i = 0; i < moveTweener.Length; i++)
        {
            if (moveTweener[i] != null && moveTweener[i].IsActive())
            {
                moveTweener[i].Kill();
                moveTweener[i] = null;
            }
        }
    }
}
