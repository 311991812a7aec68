/*
 * Drives one seat's hand display in a card game where each card value is drawn from its tens and
 * units digits, covering the head, nickname, chip count, result text and three rows of card images
 * (closed, open and mask). ShowHanldeCard receives server cards and keeps them twice: in server
 * order in mHandCardFromServer, and in display order in mCurHandCard, which is shuffled for the
 * own seat. SortCardAnimation later tweens the closed slots back to server order and then forces a
 * reset through StartCuopai. For the own seat, a fourth card runs through a coroutine chain
 * (StartCuopaiAnimation, ClosingCardAnimation or ClosingCardTweenAnimation) whose stage is held in
 * enCurHandleType, and onClickNextBtn reads that stage to decide when to ask the server for the
 * last card. ResetCardState and InitPlayer stop those coroutines and tweens and restore the
 * layout, while Update applies text that ShowWinText queued with a delay.
 */
using UnityEngine;
using UnityEngine.UI;
using ClientProto;

using DG.Tweening;

using System.Collections;
using System.Collections.Generic;
using System;

namespace Game5
{
    /// <summary>
    /// 玩家手牌显示ui
    /// </summary>
    public class UIGame5PlayerPoker : MonoBehaviour
    {
        /// <summary>
        /// Stage of the fourth-card sequence, stored in enCurHandleType. temp is the idle stage:
        /// ResetCardState returns at once in it, and onClickNextBtn sends nothing in it.
        /// </summary>
        private enum EnOperationType
        {
            /// <summary>
            /// 搓牌
            /// </summary>
            cuopai,
            /// <summary>
            /// 怕桌子
            /// </summary>
            paizhuozi,
            temp,
        }

        /// <summary>
        /// Values are indexes into mAnimator; fanpai selects the animator that StartFanpaiAnimation
        /// plays the dominokaipai state on.
        /// </summary>
        private enum EnAnimationName
        {
            fanpai = 0,
            disizhangpai = 1,
        }

        /// <summary>
        /// Member names double as animator state names: ClosingCardAnimation plays
        /// animationName.ToString() on mAnimator[1], so renaming a member changes the state it
        /// looks for.
        /// </summary>
        private enum EnAnimation
        {
            disizhangpai = 1,
            /// <summary>
            /// 怕桌子
            /// </summary>
            paizhuozi,
            /// <summary>
            /// 甩牌
            /// </summary>
            shuaipai,
            disipai,
        }

        ///<summary>
        /// 玩家昵称
        /// </summary>
        public string nickName;

        /// <summary>
        /// 是否需要放大牌
        /// </summary>
        [SerializeField]
        private bool mNeedToBig;

        [SerializeField]
        private Image mHeadImage;

        [SerializeField]
        private Text mNickName;

        [SerializeField]
        private Text mCardTypeAndFee;

        [SerializeField]
        private Image mZhangJiaImage;

        [SerializeField]
        private GameObject mWaitText;

        [SerializeField]
        private Text mChipsText;

        [SerializeField]
        private UIGame5PlayerTimeCutdown mTimeCutdown;

        [SerializeField]
        private GameObject mHandCardRoot;

        /// <summary>
        /// 玩家打开的牌
        /// </summary>
        [SerializeField]
        private Image[] mOpenPokerArray;

        /// <summary>
        /// 玩家关闭的牌
        /// </summary>
        [SerializeField]
        private Image[] mUnOpenPokerArray;

        /// <summary>
        /// 玩家打开牌到拼接区域时的遮罩
        /// </summary>
        [SerializeField]
        private Image[] mOpenPokerMaskArray;

        [SerializeField]
        private Button mHeadButton;

        [SerializeField]
        private UIGame5PlayerResult mPlayerResult;

        [SerializeField]
        private Animator[] mAnimator;

        [SerializeField]
        private UIGame5PlayerChip mPlayerChip;

        [SerializeField]
        private UIGame5GetChipsAnimation mGetChipsAnimation;

        [SerializeField]
        private UIGame5SendCardAnimation mSendCardAnimation;

        // 手牌点数
        [SerializeField]
        private Text[] mCardPointText;

        /// <summary>
        /// Set by SetRoomMember; SetChips writes the chip count back into it, and GetChips and
        /// GetDBID fall back to 0 or an empty string while it is null.
        /// </summary>
        RoomMember mRoomMember;

        public bool isTest;
        public int testChips;

        ///<summary>
        ///玩家当前手牌
        /// </summary>
        [SerializeField]
        private List<int> mCurHandCard;

        /// <summary>
        /// One local position per closed card slot, sized 4 in Awake and filled in OnEnable for the
        /// own seat only; resets and SortCardAnimation move closed cards to these spots, so on
        /// other seats the entries stay zero vectors.
        /// </summary>
        [SerializeField]
        private Vector3[] mOriginCardPostion;

        /// <summary>
        /// Cards exactly as the server sent them, in server order; mCurHandCard holds the same
        /// cards in the order they are drawn in the closed slots, which differs once ShowHanldeCard
        /// has shuffled the first three.
        /// </summary>
        [SerializeField]
        private List<int> mHandCardFromServer;

        [SerializeField]
        private GameObject mCuopaiGo;

        [SerializeField]
        private GameObject mPaizhuoziGo;

        [SerializeField]
        private GameObject mBigCardGo;

        [SerializeField]
        private GameObject mFourthCard;

        [SerializeField]
        private GameObject mCuopai2D;

        [SerializeField]
        private GameObject mDragCard;

        [SerializeField]
        private GameObject mHand2D;

        [SerializeField]
        private GameObject mThumb2D;

        [SerializeField]
        private GameObject mPsRootGo;

        [SerializeField]
        private Vector3 mBigCardOriginPostion;

        [SerializeField]
        private Transform[] mCuopaiFromTrans;

        [SerializeField]
        private Transform[] mCuopaiToTrans;

        [SerializeField]
        private Transform[] mStartTf;

        [SerializeField]
        private Transform[] mEndTf;

        [SerializeField]
        private Transform mSurpriseCardPtn5;

        [SerializeField]
        private Transform mSurpriseCardPtn7;

        [SerializeField]
        private Image mSurpriseCardImg;

        /// <summary>
        /// Highest pair point; ShowChipPoint gives a label with this value a gold colour instead of
        /// white.
        /// </summary>
        private const int POINT_MAX = 9;

        private Coroutine mFanpaiCor;

        private Coroutine mCheckCardCor;

        private Coroutine mClosingCardCor;

        private Coroutine mPaizhuoziCor;

        private Coroutine mCuopaiCor;

        private bool mIsCuoPai;

        /// <summary>
        /// Cleared in OnEnable and InitPlayer; StartCuopaiAnimation starts the closing animation
        /// only while it is false.
        /// </summary>
        private bool mIsPaizhuozi;

        private bool mIsShowFourthCard;  //是否第四张动画播放完，翻到第四张时为true,发牌，出桌摆正为false
        /// <summary>
        /// Realtime of the previous click that reached onClickNextBtn; the next click is compared
        /// against it to detect a double click.
        /// </summary>
        private float mOnclickTimeFirst;

        private float mOnclickTimeSecond;

        /// <summary>
        /// Current stage of the fourth-card sequence. The cuopai coroutine,
        /// StartAnimation_ShowThirdCard and StartCuopai set it, and it returns to temp when a
        /// sequence ends or ResetCardState runs.
        /// </summary>
        private EnOperationType enCurHandleType;

        /// <summary>
        /// True for the own seat. Awake sets it from the object name and UpdateGamePlayer can
        /// overwrite it; it gates the shuffle, the squeeze coroutine and most restores from
        /// mOriginCardPostion.
        /// </summary>
        private bool mIsPlayer;

        /// <summary>
        /// Spot and rotation of the surprise card, alongside the particle root's start and end
        /// transforms below. SetWinMachine picks all three for a 5 or 7 seat table, and
        /// ClosingCardTweenAnimation reads them without null checks, so SetWinMachine has to run
        /// before it.
        /// </summary>
        private Transform mCurSpCardTf;

        private Transform mRpStartTf;

        private Transform mRpEndTf;

        private long curIChips = 0;

        /// <summary>
        /// Running tweens from SortCardAnimation; the reset paths kill them before positions are
        /// restored.
        /// </summary>
        private List<Tweener> mTweeners;

        /// <summary>
        /// Move and rotate tweens of the surprise card flying to open slot 3. The rotate tween's
        /// OnComplete nulls both entries, and ResetCardState kills them whenever the array exists.
        /// </summary>
        private Tweener[] mFlyCardTween;

        private Color mColorCardGray = new Color(125.0f / 255, 125.0f / 255, 125.0f / 255, 1f);

        private Color mColorCardWhite = new Color(255.0f / 255, 255.0f / 255, 255.0f / 255, 1f);

        private Color mColorHeadGray = new Color(80.0f / 255, 80.0f / 255, 80.0f / 255, 1f);

        /// <summary>
        /// Text and Time.time deadline for a deferred ShowWinText; a deadline at or below zero
        /// means nothing is pending, and Update applies the text on the first frame past the
        /// deadline.
        /// </summary>
        private string mCardTypeAndFeeShowStr = string.Empty;

        /// <summary>
        /// Text from Logic.GetSpecialWinText for the current four cards; SetAftChipCount reuses it
        /// when the result is shown.
        /// </summary>
        private string mSpecialWinText = string.Empty;

        private float mCardTypeAndFeeShowTime = -1f;

        public float testStartTime = -1f;

        /// <summary>
        /// Slot index of the card GetSurpriseIndex found new in the latest deal, or -1 when none
        /// was found.
        /// </summary>
        [SerializeField]
        int mExternCardIndex = -1;

        /// <summary>
        /// Scale the fourth card is returned to whenever it is rebuilt or reset.
        /// </summary>
        Vector3 mFourthCardScale = new Vector3(1, 1, 1);
        /// <summary>
        /// dominokaipaiAnimationStr is the state StartFanpaiAnimation plays on the fanpai animator.
        /// </summary>
        string dominokaipaiAnimationStr = "dominokaipai";
        string disizhangpaiAnimationStr = "disizhangpai";
        string paizhuoziAnimationStr = "Take 001";

        /// <summary>
        /// Points of the two pairs from CalPoint: index 0 for the first two cards and index 1 for
        /// the rest. ShowChipPoint writes them to the labels.
        /// </summary>
        int[] mNewPoint = new int[2];

        float mShowCuopaiTime = 1.5f;
        /// <summary>
        /// Seconds StartCuopaiAnimation spends in its stages: mWaitCuopaiTime covers the squeeze
        /// view (4 s with the effect plus 1 s), and mWaitPaizhuoziTime covers the window after the
        /// fourth card appears.
        /// </summary>
        int mWaitPaizhuoziTime = 1;
        int mWaitCuopaiTime = 5;
        /// <summary>
        /// Value of the newly dealt fourth card, drawn on the squeeze views; InitPlayer sets it to
        /// -1, and GetSurpriseIndex and UpdateGamePlayer both write it.
        /// </summary>
        int mFourthCardCount = -1;
        /// <summary>
        /// 第四张帮助阅读用的动画时间
        /// </summary>
        int mWaitSurpriseCardTime = 2;

        /// <summary>
        /// Resting spot of the banker mark. The zero vector means not yet set, so the first
        /// ChangeZhuangImageState call that shows the mark fills it in.
        /// </summary>
        Vector3 mInitPos = Vector3.zero;

        /// <summary>
        /// Binds the seat to a room member and redraws name, chips and head, then gives every card
        /// image the default sprite and hides it. A null or empty icon uses head 0; any other icon
        /// has to parse as an int, or int.Parse throws.
        /// </summary>
        public void SetRoomMember(RoomMember member)
        {
            mRoomMember = member;
            SetNickName(member.name);
            SetLastNum(member.jetton, false);
            int headId = 0;
            if ((null == member.icon) || (null != member.icon && member.icon.Length == 0))
            {
                headId = 0;
            }
            else
            {
                headId = int.Parse(member.icon);
            }

            mHeadImage.sprite = UIManager.GetImageSpriteByAtlas(headId);
            if (mZhangJiaImage != null)
            {
                bool mBClick = UIGame5Root.GetInstance().IsZhuangJia(mRoomMember.chair);
            }
            // Sprite 0 is the blank card; ResetCardState compares against it to tell whether open
            // slot 3 holds a drawn card.
            Sprite defaultSpt = UIGame5Root.GetInstance().GetCardSprite(0);
            for (int i = 0; i < mOpenPokerArray.Length; i++)
            {
                mOpenPokerArray[i].sprite = defaultSpt;
                mOpenPokerArray[i].gameObject.SetActive(false);
            }

            for (int i = 0; i < mUnOpenPokerArray.Length; i++)
            {
                mUnOpenPokerArray[i].sprite = defaultSpt;
                mUnOpenPokerArray[i].gameObject.SetActive(false);
            }

            for (int i = 0; i < mOpenPokerMaskArray.Length; i++)
            {
                mOpenPokerMaskArray[i].sprite = defaultSpt;
                mOpenPokerMaskArray[i].gameObject.SetActive(false);
            }

            mTimeCutdown.gameObject.SetActive(false);
            // Cancels any deferred text so Update cannot later write an old result over the
            // cleared label.
            mCardTypeAndFeeShowTime = -1;
            //非赢的那家，重开清空文本
            if (mCardTypeAndFee != null)
                mCardTypeAndFee.text = string.Empty;

        }

        /// <summary>
        /// Creates the lists and fixes mOriginCardPostion at four entries, so OnEnable and the
        /// restore loops assume at most four closed slots. Seat ownership comes from the object
        /// name, and the fourth card's starting local position is saved for later resets.
        /// </summary>
        private void Awake()
        {
            mCurHandCard = new List<int>();
            mHandCardFromServer = new List<int>();
            mOriginCardPostion = new Vector3[4];
            mTweeners = new List<Tweener>();

            if (base.transform.name.EndsWith("PokerGame"))
            {
                mIsPlayer = true;
            }

            if (null != mFourthCard)
            {
                mBigCardOriginPostion = mFourthCard.transform.localPosition;
            }

        }

        /// <summary>
        /// Polls the deadline set by ShowWinText; the deadline is set back to -1 before the write,
        /// so each queued text is applied only once.
        /// </summary>
        private void Update()
        {
            if (mCardTypeAndFeeShowTime > 0 && Time.time > mCardTypeAndFeeShowTime)
            {
                mCardTypeAndFeeShowTime = -1;
                mCardTypeAndFee.text = mCardTypeAndFeeShowStr;
            }
        }

        /// <summary>
        /// The listener is added here and removed in OnDisable, so toggling the object does not
        /// stack handlers.
        /// </summary>
        private void OnEnable()
        {
            if (null != mHeadButton)
            {
                mHeadButton.onClick.AddListener(OnClickHead);
            }

            mIsPaizhuozi = false;

            //记录玩家手牌的初始位置
            for (int i = 0; i < mUnOpenPokerArray.Length && mIsPlayer; i++)
            {
                mOriginCardPostion[i] = mUnOpenPokerArray[i].transform.localPosition;
            }
        }

        /// <summary>
        /// Clears both card lists, so the next ShowHanldeCard treats its cards as a fresh deal and
        /// shuffles again. The check, closing, paizhuozi and fanpai coroutines are stopped and
        /// their handles nulled, which keeps the later null checks valid, and the squeeze and
        /// big-card objects are hidden.
        /// </summary>
        private void OnDisable()
        {
            if (null != mHeadButton)
            {
                mHeadButton.onClick.RemoveListener(OnClickHead);
            }

            mCurHandCard.Clear();
            mHandCardFromServer.Clear();
            mTweeners.Clear();

            if (null != mCheckCardCor)
            {
                StopCoroutine(mCheckCardCor);
                mCheckCardCor = null;
            }

            if (null != mClosingCardCor)
            {
                StopCoroutine(mClosingCardCor);
                mClosingCardCor = null;
            }

            if (null != mPaizhuoziCor)
            {
                StopCoroutine(mPaizhuoziCor);
                mPaizhuoziCor = null;
            }

            if (null != mFanpaiCor)
            {
                StopCoroutine(mFanpaiCor);
                mFanpaiCor = null;
            }

            if ((null != mCuopaiGo) && mCuopaiGo.activeSelf)
            {
                mCuopaiGo.SetActive(false);
            }

            if ((null != mBigCardGo) && mBigCardGo.activeSelf)
            {
                mBigCardGo.SetActive(false);
            }
        }

        /// <summary>
        /// Drops references and stops the coroutines tracked in fields; the squeeze and big-card
        /// objects are hidden and nulled only if they were active.
        /// </summary>
        private void OnDestroy()
        {
            mHeadImage = null;
            mZhangJiaImage = null;
            mChipsText = null;
            mTimeCutdown = null;
            mHandCardRoot = null;
            mOpenPokerArray = null;
            mUnOpenPokerArray = null;
            mOpenPokerMaskArray = null;
            mHeadButton = null;
            mPlayerResult = null;
            mAnimator = null;
            mPlayerChip = null;
            mGetChipsAnimation = null;
            mCuopai2D = null;

            if (null != mCurHandCard)
            {
                mCurHandCard.Clear();
                mCurHandCard = null;
            }

            if (null != mHandCardFromServer)
            {
                mHandCardFromServer.Clear();
                mHandCardFromServer = null;
            }

            mOriginCardPostion = null;

            if (null != mCheckCardCor)
            {
                StopCoroutine(mCheckCardCor);
                mCheckCardCor = null;
            }

            if (null != mClosingCardCor)
            {
                StopCoroutine(mClosingCardCor);
                mClosingCardCor = null;
            }

            if (null != mPaizhuoziCor)
            {
                StopCoroutine(mPaizhuoziCor);
                mPaizhuoziCor = null;
            }

            if (null != mFanpaiCor)
            {
                StopCoroutine(mFanpaiCor);
                mFanpaiCor = null;
            }

            if ((null != mCuopaiGo) && mCuopaiGo.activeSelf)
            {
                mCuopaiGo.SetActive(false);
                mCuopaiGo = null;
            }

            if ((null != mBigCardGo) && mBigCardGo.activeSelf)
            {
                mBigCardGo.SetActive(false);
                mBigCardGo = null;
            }

            if (mTweeners.Count != 0)
            {
                mTweeners.Clear();
            }
            mTweeners = null;
            mCuopaiToTrans = null;
            mCuopaiFromTrans = null;
            mRpStartTf = null;
            mRpEndTf = null;
        }

        /// <summary>
        /// Squeeze sequence for the own seat's fourth card; DoubleStartAnim starts it and stores it
        /// in mCheckCardCor. Timeline: 1 s, then the 2D squeeze view with its particle effect for
        /// mWaitCuopaiTime - 1 = 4 s, then 1 s more. After that the fourth card is laid out and the
        /// stage becomes paizhuozi for mWaitPaizhuoziTime = 1 s. During the cuopai stage, a double
        /// click routed to onClickNextBtn stops it early.
        /// </summary>
        IEnumerator StartCuopaiAnimation(bool externCard, float waitTime = 2f)
        {
            mIsShowFourthCard = true;
            mBigCardGo.SetActive(true);
            // Registers onClickNextBtn with the drag card; that handler reads enCurHandleType, so
            // the stage set next decides what a click does.
            mBigCardGo.GetComponent<UIGame5DragCard>().AddEvent(onClickNextBtn);
            enCurHandleType = EnOperationType.cuopai;
            yield return new WaitForSeconds(1f);

            if (null != mCuopai2D)
            {
                mCuopai2D.SetActive(true);
                SetPointImage(mCuopai2D.transform.Find("Card").GetComponent<Image>(), mFourthCardCount);

                mBigCardGo.GetComponent<UIGame5DragCard>().DoPSEffet();

                yield return new WaitForSeconds(mWaitCuopaiTime - 1);
                mBigCardGo.GetComponent<UIGame5DragCard>().StopPsEffct();
                yield return new WaitForSeconds(1f);

                mCuopai2D.SetActive(false);
            }

            // Rebuilds the fourth card from its saved position and scale with all three child
            // images on, then draws mFourthCardCount on it.
            if (null != mFourthCard)
            {
                mFourthCard.transform.localPosition = mBigCardOriginPostion;
                mFourthCard.transform.localScale = mFourthCardScale;
                mFourthCard.transform.localRotation = new Quaternion(0, 0, 0, 0);
                mFourthCard.GetComponent<Image>().enabled = true;
                mFourthCard.transform.GetChild(0).GetComponent<Image>().enabled = true;
                mFourthCard.transform.GetChild(1).GetComponent<Image>().enabled = true;
                mFourthCard.transform.GetChild(2).GetComponent<Image>().enabled = true;
                SetPointImage(mFourthCard.GetComponent<Image>(), mFourthCardCount);
                mFourthCard.SetActive(true);
            }
            enCurHandleType = EnOperationType.paizhuozi;
            yield return new WaitForSeconds(mWaitPaizhuoziTime);

            mBigCardGo.GetComponent<UIGame5DragCard>().StopRotating();
            mBigCardGo.SetActive(false);
            // Skipped while mIsPaizhuozi is set. Otherwise ClosingCardAnimation shows closed slot
            // 3 after 2 s and hides the fourth card 0.3 s after that.
            if (!mIsPaizhuozi)
                mClosingCardCor = StartCoroutine(ClosingCardAnimation(EnAnimation.disizhangpai, 2, 0.3f));
            enCurHandleType = EnOperationType.temp;
            mCheckCardCor = null;

        }

        /// <summary>
        /// Keeps the handle so that InitPlayer and OnDisable can stop the flip.
        /// </summary>
        public void StrartAnimation_Fanpai()
        {
            mFanpaiCor = StartCoroutine(StartFanpaiAnimation());
        }

        /// <summary>
        /// Returns the seat to its state before a round. It turns the animators off, kills the sort
        /// tweens, runs ResetCardState, and clears both card lists and mFourthCardCount. It also
        /// makes the open and closed images blank, white and hidden, hides the masks, and turns off
        /// the point labels, marks and banker effects. Closed cards return to their recorded spots
        /// only on the own seat.
        /// </summary>
        public void InitPlayer()
        {
            //清除一些共用显示
            if (null != mSurpriseCardImg) mSurpriseCardImg.gameObject.SetActive(false);

            //清除全部动画
            for (int i = 0; i < mAnimator.Length; i++)
            {
                if (null != mAnimator[i])
                {
                    mAnimator[i].enabled = false;
                }
            }

            if (null != mTweeners)
            {
                // Only the own seat's tweens are killed here; each entry is nulled first, and
                // Kill(true) jumps the tween to its end value before stopping it.
                for (int i = 0; i < mTweeners.Count && mIsPlayer; i++)
                {
                    if (null != mTweeners[i])
                    {
                        Tweener tweener = mTweeners[i];
                        mTweeners[i] = null;
                        if (tweener.IsPlaying()) tweener.Kill(true);
                    }
                }
            }

            //重置当前状态
            ResetCardState();

            //清空所有手牌信息
            mHandCardFromServer.Clear();
            mCurHandCard.Clear();

            //清除协程
            if (null != mFanpaiCor)
            {
                StopCoroutine(mFanpaiCor);
                mFanpaiCor = null;
            }

            //关闭搓牌动画
            if (null != mCuopaiGo && mCuopaiGo.activeSelf)
            {
                mCuopaiGo.SetActive(false);
            }

            mFourthCardCount = -1;
            Sprite spriteDefault = UIGame5Root.GetInstance().GetCardSprite(0);

            for (int i = 0; i < mOpenPokerArray.Length; i++)
            {
                mOpenPokerArray[i].sprite = spriteDefault;
                mOpenPokerArray[i].gameObject.SetActive(false);
                //设置大牌为白色
                mOpenPokerArray[i].color = mColorCardWhite;
            }

            // Open slot 3 has three child images that SetPointImage and StartCuopaiAnimation turn
            // on; they start off for the new round, so the open row needs at least four images.
            mOpenPokerArray[3].transform.GetChild(0).GetComponent<Image>().enabled = false;
            mOpenPokerArray[3].transform.GetChild(1).GetComponent<Image>().enabled = false;
            mOpenPokerArray[3].transform.GetChild(2).GetComponent<Image>().enabled = false;
            //非赢的那家，重开清空文本
            mCardTypeAndFeeShowTime = -1;
            if (mCardTypeAndFee != null)
                mCardTypeAndFee.text = string.Empty;

            // A count of 0 hides both point labels, whatever show is.
            ShowChipPoint(false, 0);

            for (int i = 0; i < mUnOpenPokerArray.Length; i++)
            {
                mUnOpenPokerArray[i].sprite = spriteDefault;
                mUnOpenPokerArray[i].gameObject.SetActive(false);
                mUnOpenPokerArray[i].color = mColorCardWhite;

                //selectPoker
                Transform selectTf = mUnOpenPokerArray[i].transform.Find("SelectPoker");
                selectTf.gameObject.SetActive(false);
            }

            for (int i = 0; i < mOpenPokerMaskArray.Length; i++)
            {
                mOpenPokerMaskArray[i].sprite = spriteDefault;
                mOpenPokerMaskArray[i].gameObject.SetActive(false);

            }

            if (null != mHandCardRoot)
            {
                Animator anim = mHandCardRoot.GetComponent<Animator>();
                if (null != anim)
                {
                    anim.enabled = false;
                }
            }

            mSendCardAnimation.HideSendCard();
            SetHeadGray(false);
            MarkWait(false);
            mHeadImage.transform.Find("touxiang").gameObject.SetActive(false);
            if (null != mPlayerChip)
            {
                mPlayerChip.Init(true);
            }

            //恢复玩家牌的初始位置
            for (int i = 0; i < mUnOpenPokerArray.Length && mIsPlayer; i++)
            {
                mUnOpenPokerArray[i].transform.localPosition = mOriginCardPostion[i];
            }

            // The fourth card is moved back only if it is active; an inactive one keeps the
            // position and scale it last had.
            if (null != mFourthCard && mFourthCard.activeSelf)
            {
                mFourthCard.SetActive(false);
                mFourthCard.transform.localPosition = mBigCardOriginPostion;
                mFourthCard.transform.localScale = mFourthCardScale;
            }
            mIsPaizhuozi = false;
        }

        /// <summary>
        /// 重置当前搓牌/拍桌子状态
        /// </summary>
        public void ResetCardState()
        {
            // Returns at once in the temp stage, so a second call before a new sequence does
            // nothing; StartCuopai sets the stage first to force a run. Otherwise it stops the
            // animators, tweens and fourth-card coroutines, hides the squeeze objects and surprise
            // card, and sets the stage back to temp. Open slot 3 stays visible if it holds a drawn
            // card, and with four server cards ShowPStartLastCard lays out the open row.
            if (enCurHandleType == EnOperationType.temp)
            {
                return;
            }

            for (int i = 0; i < mAnimator.Length; i++)
            {
                if (null != mAnimator[i])
                {
                    mAnimator[i].enabled = false;
                }
            }

            if (null != mTweeners)
            {
                for (int i = 0; i < mTweeners.Count && mIsPlayer; i++)
                {
                    if (null != mTweeners[i])
                    {
                        Tweener tweener = mTweeners[i];
                        mTweeners[i] = null;
                        if (tweener.IsPlaying()) tweener.Kill(true);
                    }
                }
            }

            for (int i = 0; null != mTweeners && i < mTweeners.Count; i++)
            {
                mTweeners[i].Kill(true);
            }

            mIsShowFourthCard = false;

            if (null != mCheckCardCor)
            {
                StopCoroutine(mCheckCardCor);
                mCheckCardCor = null;
            }

            if (null != mClosingCardCor)
            {
                StopCoroutine(mClosingCardCor);
                mClosingCardCor = null;
            }

            if (null != mPaizhuoziCor)
            {
                StopCoroutine(mPaizhuoziCor);
                mPaizhuoziCor = null;
            }

            if (null != mAnimator && mAnimator.Length > 1 && null != mAnimator[1])
            {
                mAnimator[1].enabled = false;
            }

            enCurHandleType = EnOperationType.temp;

            if (null != mCuopai2D)
            {
                mCuopai2D.SetActive(false);
            }

            if (null != mFourthCard)
            {
                mFourthCard.SetActive(false);
            }

            if (null != mBigCardGo)
            {
                mBigCardGo.GetComponent<UIGame5DragCard>().StopRotating();
                mBigCardGo.GetComponent<UIGame5DragCard>().StopPsEffct();
                mBigCardGo.SetActive(false);
            }

            // Killing the fly tweens without completing them leaves the surprise card mid-flight,
            // so open slot 3 is hidden here and shown again below if it holds a card.
            if (null != mFlyCardTween)
            {
                mFlyCardTween[0].Kill(false);
                mFlyCardTween[1].Kill(false);
                if (null != mOpenPokerArray[3])
                {
                    mOpenPokerArray[3].gameObject.SetActive(false);
                }
            }

            if (null != mSurpriseCardImg)
            {
                mSurpriseCardImg.gameObject.SetActive(false);
            }

            // SetPointImage swaps a drawn card's sprite to sprite 1, so any sprite other than
            // sprite 0 marks the slot as filled.
            if (mOpenPokerArray.Length == 4 && null != mOpenPokerArray[3]
                && mOpenPokerArray[3].sprite != UIGame5Root.GetInstance().GetCardSprite(0))
            {
                mOpenPokerArray[3].gameObject.SetActive(true);
            }

            if (null != mPsRootGo)
            {
                mPsRootGo.SetActive(false);
            }

            // With all four cards known, the open row shows them in server order.
            if (null != mHandCardFromServer && mHandCardFromServer.Count == 4)
            {
                ShowPStartLastCard();
            }
        }

        /// <summary>
        /// Returns 0 after OnDestroy has released the list.
        /// </summary>
        public int GetHandCardCount()
        {
            if (null == mHandCardFromServer)
            {
                return 0;
            }
            return mHandCardFromServer.Count;
        }

        /// <summary>
        /// 下统计前全部设置灰色
        /// </summary>
        public void SetBefChipCount()
        {
            // Grays the closed cards only; InitPlayer and ChangeOpenPokerMaskState set their
            // colour again.
            for (int i = 0; i < mUnOpenPokerArray.Length; i++)
            {
                mUnOpenPokerArray[i].color = mColorCardGray;
            }
        }

        /// <summary>
        /// 显示牌型结果
        /// </summary>
        public void SetAftChipCount(DominoProto.PotCmpRes cmpRes)
        {
            // Reads the first entry of CmpPlayerList, so the list needs at least one entry; the
            // text is the special text stored by the last closing animation or ShowOpenCard.
            if (null != mPlayerResult)
            {
                mPlayerResult.ShowWin(cmpRes.CmpPlayerList[0].cardType, mSpecialWinText);
            }
        }

        public void HideLoseText()
        {
            if (null != mPlayerResult)
            {
                mPlayerResult.Hide();
            }
        }

        /// <summary>
        /// Lays the seat out for a table of nInd seats and picks the surprise card and particle
        /// transforms. Only 5 and 7 choose transforms; any other value leaves the previous ones in
        /// place. The card rows move only on the seat whose parent is named PlayerInfo_1 (3).
        /// </summary>
        public void SetWinMachine(int nInd, bool bPlayMove = false)
        {
            mZhangJiaImage.transform.localPosition = new Vector3(-53, -104, 0);
            mPlayerChip.SetPaoAni(nInd);

            if (((UnityEngine.Object)transform.parent.gameObject).name == "PlayerInfo_1 (3)")
            {
                // Example: nInd 5 puts the open cards at x = -328, -298, -268, -238 (30 apart, y
                // 20); any other nInd starts the row at 60.
                float botPosX = nInd == 5 ? -328 : 60;
                for (int i = 0; i < mOpenPokerArray.Length; i++)
                {
                    mOpenPokerArray[i].transform.localPosition = new Vector3(botPosX + 30 * i, 20f, 0f);
                }
                mSendCardAnimation.SetStartPos(new Vector3(botPosX, mOpenPokerArray[0].transform.localPosition.y, 0));
                // The large layout spaces closed cards 133 apart and point labels 270 apart, so
                // nInd 5 gives closed x = -806, -673, -540, -407. The normal layout spaces them
                // 100 and 190 apart.
                if (mNeedToBig)
                {
                    //将玩家手牌放大
                    botPosX = nInd == 5 ? -806 : 100;
                    for (int i = 0; i < mUnOpenPokerArray.Length; i++)
                    {
                        mUnOpenPokerArray[i].GetComponent<RectTransform>().anchoredPosition = new Vector2(botPosX + 133 * i,-131f);
                        mOpenPokerMaskArray[i].GetComponent<RectTransform>().anchoredPosition = new Vector2(botPosX + 133 * i, -131f);
                    }
                    botPosX = nInd == 5 ? -736 : 170;
                    for (int i = 0; i < mCardPointText.Length; i++)
                    {
                        mCardPointText[i].transform.parent.GetComponent<RectTransform>().anchoredPosition = new Vector2(botPosX + 270 * i, 56f);
                    }
                }
                else
                {
                    botPosX = nInd == 5 ? -595 : 60;
                    for (int i = 0; i < mUnOpenPokerArray.Length; i++)
                    {
                        mUnOpenPokerArray[i].transform.localPosition = new Vector3(botPosX + 100 * i, 0f, 0f);
                        mOpenPokerMaskArray[i].transform.localPosition = new Vector3(botPosX + 100 * i, 0f, 0f);
                    }
                    botPosX = nInd == 5 ? -550 : 105;
                    for (int i = 0; i < mCardPointText.Length; i++)
                    {
                        mCardPointText[i].transform.parent.localPosition = new Vector3(botPosX + 190 * i, 135, 0f);
                    }
                }
            }

            switch (nInd)
            {
                case 5:
                    if (mSurpriseCardPtn5 != null) mSurpriseCardImg.transform.position = mSurpriseCardPtn5.position;

                    // Index 0 of the start and end arrays serves 5 seats and index 1 serves 7;
                    // each is taken only when its array has exactly two entries.
                    if (mStartTf != null && mStartTf.Length == 2) mRpStartTf = mStartTf[0];
                    if (mEndTf != null && mEndTf.Length == 2) mRpEndTf = mEndTf[0];
                    if (mSurpriseCardPtn5 != null) mCurSpCardTf = mSurpriseCardPtn5;
                    break;
                case 7:
                    if (mSurpriseCardPtn7 != null) mSurpriseCardImg.transform.position = mSurpriseCardPtn7.position;

                    if (mStartTf != null && mStartTf.Length == 2) mRpStartTf = mStartTf[1];
                    if (mEndTf != null && mEndTf.Length == 2) mRpEndTf = mEndTf[1];
                    if (mSurpriseCardPtn7 != null) mCurSpCardTf = mSurpriseCardPtn7;
                    break;
                default:
                    break;
            }

            if (null != mSurpriseCardImg) mSurpriseCardImg.gameObject.SetActive(false);
            if (null != mPsRootGo) mPsRootGo.SetActive(false);
        }

        /// <summary>
        /// 显示下注
        /// </summary>
        /// <param name="chips"></param>
        public void SetChips(long chips, bool showAllIn, bool flyIn = false)
        {
            //更新筹码
            if (mRoomMember != null)
            {
                // The member's chip count is updated even when there is no chips label.
                mRoomMember.jetton = chips;
            }

            if (null != mChipsText)
            {
                SetLastNum(chips, flyIn);
                // With showAllIn and zero chips, the all-in text replaces the number set just
                // above, the label is resized and the head's touxiang child is shown; CancelAllIn
                // brings the number back.
                if (showAllIn && chips == 0)
                {
                    mChipsText.text = LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_GAME5_USER_GOLD_ALLIN);
                    ChangeTextBgAndpos();
                    mHeadImage.transform.Find("touxiang").gameObject.SetActive(true);
                }
            }
        }

        /// <summary>
        /// Returns 0 and logs an error when no member is bound.
        /// </summary>
        public long GetChips()
        {
            if (mRoomMember != null)
            {
                return mRoomMember.jetton;
            }
            Debug.LogError("mRoomMember is NULL!!!!");
            return 0;
        }

        /// <summary>
        /// 筹码动态字符变换
        /// </summary>
        private void ChangeTextBgAndpos()
        {
            // The width ends as the text's preferred width plus 1. The first assignment, 24 per
            // character with a minimum of 6 characters, is replaced by the second.
            mChipsText.GetComponent<RectTransform>().sizeDelta =
                new Vector2((23 + 1) * (mChipsText.text.Length < 6 ? 6 : mChipsText.text.Length), mChipsText.GetComponent<RectTransform>().sizeDelta.y);
            mChipsText.GetComponent<RectTransform>().sizeDelta =
                new Vector2(mChipsText.preferredWidth + 1f, mChipsText.GetComponent<RectTransform>().sizeDelta.y);
        }

        /// <summary>
        /// Callback for the chip count animation; it resizes the label to fit the final text.
        /// </summary>
        private void OnChipsNumberFinish()
        {
            ChangeTextBgAndpos();
        }

        /// <summary>
        /// 统计的时候把庄标记隐藏
        /// </summary>
        public void MarkZhuangJiaWhenChecking()
        {
            if (null != mZhangJiaImage)
            {
                mZhangJiaImage.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// 显示牌的点数
        /// </summary>
        /// <param name="show">是否显示</param>
        /// <param name="count">手牌数量</param>
        public void ShowChipPoint(bool show, int count)
        {
            // The first label needs at least two cards and the second more than two: count 3 with
            // show true shows both, and count 2 shows only the first. Values come from mNewPoint,
            // so CalPoint has to run first.
            mCardPointText[0].transform.parent.gameObject.SetActive(count >= 2 ? show : false);
            mCardPointText[1].transform.parent.gameObject.SetActive(count > 2 ? show : false);

            if (!show)
                return;
            mCardPointText[0].text = mNewPoint[0].ToString();
            mCardPointText[1].text = mNewPoint[1].ToString();
            mCardPointText[0].color = (mNewPoint[0] == POINT_MAX ? new Color(250f / 255, 195f / 255, 48f / 255) : Color.white);
            mCardPointText[1].color = (mNewPoint[1] == POINT_MAX ? new Color(250f / 255, 195f / 255, 48f / 255) : Color.white);

        }

        public UIGame5SendCardAnimation GetSendCardAnimation()
        {
            return mSendCardAnimation;
        }

        /// <summary>
        /// 播放掉落的动画
        /// </summary>
        public void PlayDropPaoAnim()
        {
            mPlayerChip.DropPaoAnim();
        }

        /// <summary>
        /// The default of -1 leaves open slot 3 unchanged.
        /// </summary>
        public void ShowLastCard(int cardData = -1)
        {
            if (cardData != -1)
                SetPointImage(mOpenPokerArray[3], cardData);
        }

        /// <summary>
        /// Starts the surprise card sequence for a fourth card, stopping any running closing
        /// coroutine first. With isPaizhuozi the squeeze objects are hidden and the card lands in
        /// closed slot 3; otherwise it flies to open slot 3. The stage stays paizhuozi until
        /// ClosingCardTweenAnimation ends, so a click that reaches onClickNextBtn meanwhile sends
        /// the show-last-card request.
        /// </summary>
        public void StartAnimation_ShowThirdCard(bool isPaizhuozi, int card)
        {
            mIsShowFourthCard = true;
            if (null != mPaizhuoziCor)
            {
                StopCoroutine(mPaizhuoziCor);
            }
            if (null != mClosingCardCor)
            {
                StopCoroutine(mClosingCardCor);
            }

            if (isPaizhuozi)
            {
                mBigCardGo.SetActive(false);
                mCuopai2D.SetActive(false);
                mFourthCard.SetActive(false);
                mPaizhuoziCor = StartCoroutine(ClosingCardTweenAnimation(false, card));
            }
            else
            {
                mPaizhuoziCor = StartCoroutine(ClosingCardTweenAnimation(true, card));
            }
            enCurHandleType = EnOperationType.paizhuozi;
        }

        /// <summary>
        /// 翻牌动画
        /// </summary>
        /// <returns></returns>
        IEnumerator StartFanpaiAnimation()
        {
            // Plays the dominokaipai state from its start on mAnimator[0], waits 1 s, disables
            // that animator and shows every closed card.
            if (0 < mAnimator.Length && null != mAnimator[(int)EnAnimationName.fanpai])
            {
                mAnimator[(int)EnAnimationName.fanpai].enabled = true;
                mAnimator[(int)EnAnimationName.fanpai].Play(dominokaipaiAnimationStr, 0, 0);
            }

            yield return new WaitForSeconds(1f);

            if (null != mAnimator[(int)EnAnimationName.fanpai])
            {
                mAnimator[(int)EnAnimationName.fanpai].enabled = false;
            }

            for (int i = 0; i < mUnOpenPokerArray.Length; i++)
            {
                mUnOpenPokerArray[i].gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// Plays the state named by animationName on mAnimator[1] and shows closed slot 3 after
        /// lasttime seconds. After fH_hidetime more it hides the fourth card and big card, stores
        /// the special text for the server cards, queues that text for 2 s later and sorts the
        /// closed cards. The handle is cleared 3 s after that.
        /// </summary>
        IEnumerator ClosingCardAnimation(EnAnimation animationName, float lasttime, float fH_hidetime)
        {
            if (null != mAnimator[1])
            {
                mAnimator[1].enabled = true;
                mAnimator[1].Play(animationName.ToString(), 0, 0);
            }
            yield return new WaitForSeconds(lasttime);

            mUnOpenPokerArray[3].gameObject.SetActive(true);

            yield return new WaitForSeconds(fH_hidetime);
            print("动画播放完毕");

            if (null != mFourthCard) mFourthCard.SetActive(false);
            if (null != mAnimator[1]) mAnimator[1].enabled = false;
            if (null != mBigCardGo) mBigCardGo.SetActive(false);
            mSpecialWinText = Logic.GetSpecialWinText(mHandCardFromServer.ToArray());
            ShowWinText(mSpecialWinText, 2);
            SortCardAnimation();
            yield return new WaitForSeconds(3);
            mClosingCardCor = null;
        }

        /// <summary>
        /// Surprise card sequence. The particle root flies from mRpStartTf to mRpEndTf in 0.3 s,
        /// then shrinks from 1.5 times the end scale to the end scale, and the surprise card pops
        /// in with overlapping scale tweens. Without flyToOpen the card moves into closed slot 3
        /// and the hand is sorted. With flyToOpen it waits 0.8 s plus mWaitSurpriseCardTime - 1 = 1
        /// s, then flies to open slot 3 in 1 s. The stage ends as temp.
        /// </summary>
        IEnumerator ClosingCardTweenAnimation(bool flyToOpen, int card = 0)
        {
            LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(AudioId.DOMINO_THROW_CARD);
            if (null != mPsRootGo) mPsRootGo.SetActive(false);
            if (null != mSurpriseCardImg)
            {
                mSurpriseCardImg.gameObject.SetActive(false);
                // mCurSpCardTf, mRpStartTf and mRpEndTf come from SetWinMachine.
                mSurpriseCardImg.transform.position = mCurSpCardTf.position;
                mSurpriseCardImg.rectTransform.rotation = Quaternion.Euler(mCurSpCardTf.rotation.eulerAngles);
            }
            // Open slot 3 gets the card now but stays hidden until the flight finishes.
            mOpenPokerArray[3].gameObject.SetActive(false);
            SetPointImage(mOpenPokerArray[3], card);

            if ((null != mPsRootGo))
            {
                mPsRootGo.transform.position = mRpStartTf.position;
                mPsRootGo.transform.localRotation = new Quaternion(mRpStartTf.localRotation.eulerAngles.x, 0, 0, 0);
                mPsRootGo.transform.localScale = new Vector3(mRpEndTf.localScale.x * 1.5f, mRpEndTf.localScale.x * 1.5f, mRpEndTf.localScale.x * 1.5f);
                mPsRootGo.gameObject.SetActive(true);
                mPsRootGo.transform.GetChild(0).GetComponent<ParticleSystem>().Stop();
                mPsRootGo.transform.GetChild(1).GetComponent<ParticleSystem>().Stop();

                mPsRootGo.transform.GetChild(1).gameObject.SetActive(true);
                mPsRootGo.transform.GetChild(1).GetComponent<ParticleSystem>().Play();

                mPsRootGo.transform.DOMove(mRpEndTf.position, 0.3f);
                mPsRootGo.transform.DOLocalRotate(mRpEndTf.localRotation.eulerAngles, 0.3f);
                mPsRootGo.transform.DOScale(new Vector3(mRpEndTf.localScale.x * 1, mRpEndTf.localScale.y * 1, mRpEndTf.localScale.z * 1)
                    , 0.15f).SetDelay(0.3f);
                yield return new WaitForSeconds(0.3f);

                mPsRootGo.transform.GetChild(0).gameObject.SetActive(true);
                mPsRootGo.transform.GetChild(0).GetComponent<ParticleSystem>().Play();
                yield return new WaitForSeconds(0.1f);

                mPsRootGo.transform.GetChild(1).GetComponent<ParticleSystem>().Stop();
                mPsRootGo.transform.GetChild(1).gameObject.SetActive(false);

                if (null != mSurpriseCardImg)
                {
                    SetPointImage(mSurpriseCardImg, card);
                    mSurpriseCardImg.gameObject.SetActive(true);
                    mSurpriseCardImg.transform.GetChild(3).gameObject.SetActive(true);
                }

                mSurpriseCardImg.transform.localScale = new Vector3(1, 1, 1);
                // All four scale tweens read a localScale of 1 when they are created, so their
                // targets are 0.85, 1.1, 0.95 and 1 of the unit scale. Their delays of 0 to 0.12 s
                // make them overlap instead of running strictly in turn.
                mSurpriseCardImg.transform.DOScale(new Vector3(mSurpriseCardImg.transform.localScale.x * 0.85f, mSurpriseCardImg.transform.localScale.y * 0.85f, mSurpriseCardImg.transform.localScale.z * 0.7f)
                    , 0.1f);
                mSurpriseCardImg.transform.DOScale(new Vector3(mSurpriseCardImg.transform.localScale.x * 1.1f, mSurpriseCardImg.transform.localScale.y * 1.1f, mSurpriseCardImg.transform.localScale.z * 1.2f)
                    , 0.12f).SetDelay(0.1f);
                mSurpriseCardImg.transform.DOScale(new Vector3(mSurpriseCardImg.transform.localScale.x * 0.95f, mSurpriseCardImg.transform.localScale.y * 0.95f, mSurpriseCardImg.transform.localScale.z * 0.85f)
                    , 0.15f).SetDelay(0.12f);
                mSurpriseCardImg.transform.DOScale(new Vector3(mSurpriseCardImg.transform.localScale.x * 1, mSurpriseCardImg.transform.localScale.y, mSurpriseCardImg.transform.localScale.z)
                    , 0.16f);
                yield return new WaitForSeconds(0.3f);

                mPsRootGo.transform.GetChild(0).GetComponent<ParticleSystem>().Stop();
                mPsRootGo.transform.GetChild(0).gameObject.SetActive(false);
            }

            if (!flyToOpen)
            {
                yield return new WaitForSeconds(1f);

                mSurpriseCardImg.transform.GetChild(3).gameObject.SetActive(false);

                // The card matches closed slot 3's position, scale and rotation in 0.5 s. The slot
                // image then replaces it, and the text and sort follow as in ClosingCardAnimation.
                mSurpriseCardImg.transform.DOLocalMove(mUnOpenPokerArray[3].transform.localPosition, 0.5f);
                mSurpriseCardImg.transform.DOScale(mUnOpenPokerArray[3].transform.localScale, 0.5f);
                mSurpriseCardImg.transform.DOLocalRotate(mUnOpenPokerArray[3].transform.localRotation.eulerAngles, 0.5f);

                yield return new WaitForSeconds(1);

                if (null != mBigCardGo) mBigCardGo.SetActive(false);
                mSurpriseCardImg.gameObject.SetActive(false);
                mUnOpenPokerArray[3].gameObject.SetActive(true);

                mSpecialWinText = Logic.GetSpecialWinText(mHandCardFromServer.ToArray());
                ShowWinText(mSpecialWinText, 2);
                SortCardAnimation();
                yield return new WaitForSeconds(3);
            }

            yield return new WaitForSeconds(0.8f);

            if (flyToOpen && null != mSurpriseCardImg)
            {
                yield return new WaitForSeconds(mWaitSurpriseCardTime - 1);
                if (null == mFlyCardTween)
                {
                    mFlyCardTween = new Tweener[2];
                }
                // The handles are kept so ResetCardState can kill the flight midway; the rotate
                // tween's OnComplete nulls both.
                mFlyCardTween[0] = mSurpriseCardImg.transform.DOLocalMove(mOpenPokerArray[3].transform.localPosition, 1f);
                mFlyCardTween[1] = mSurpriseCardImg.transform.DOLocalRotate(mOpenPokerArray[3].transform.localRotation.eulerAngles, 1f)
                    .OnComplete(() =>
                {
                    mFlyCardTween[0] = null;
                    mFlyCardTween[1] = null;
                });
                yield return new WaitForSeconds(1f);

                mSurpriseCardImg.gameObject.SetActive(false);
                mOpenPokerArray[3].gameObject.SetActive(true);
            }
            enCurHandleType = EnOperationType.temp;
        }

        /// <summary>
        /// 手牌按服务器顺序归位动画
        /// </summary>
        private void SortCardAnimation()
        {
            // Moves each closed slot, drawn in mCurHandCard order, to the recorded position its
            // card has in server order. The last tween then shows the points and calls
            // StartCuopai. Nothing beyond the log happens when mCurHandCard is empty.
            print("mHandCardFromServer : " + mHandCardFromServer.Count + " mCurHandCard :" + mCurHandCard.Count);
            if (mCurHandCard.Count == 0)
            {
                return;
            }

            // targetIndex[i] is where the card in slot i belongs. Example: server [11,22,33] and
            // shown [33,11,22] give targets [2,0,1]. Matched server entries become -1, so
            // duplicate values map to different positions, and slots beyond mCurHandCard take
            // mCurHandCard.Count - 1.
            int[] targetIndex = new int[mHandCardFromServer.Count];
            List<int> serverCards = new List<int>();
            mHandCardFromServer.ForEach(card => serverCards.Add(card));
            for (int i = 0; i < targetIndex.Length; i++)
            {
                if (i < mCurHandCard.Count)
                {
                    targetIndex[i] = serverCards.FindIndex(card => card == mCurHandCard[i]);
                }
                else
                {
                    targetIndex[i] = mCurHandCard.Count - 1;
                }

                if (targetIndex[i] < serverCards.Count)
                {
                    serverCards[targetIndex[i]] = -1;
                }
            }

            // Every slot but the last gets a plain move tween; only the last one's OnComplete
            // shows the points and triggers StartCuopai.
            int index = 0;
            while (index < mHandCardFromServer.Count - 1)
            {
                Tweener tween = null;
                tween = mUnOpenPokerArray[index].rectTransform.DOLocalMove(mOriginCardPostion[targetIndex[index]], 0.5f)
                    .OnComplete(() =>
                    {
                        mUnOpenPokerArray[index].rectTransform.localPosition = mOriginCardPostion[targetIndex[index]];
                        mTweeners.Remove(tween);
                        tween = null;
                    }).SetEase(Ease.OutQuad);
                mTweeners.Add(tween);
                index++;
            }

            mTweeners.Add(mUnOpenPokerArray[index].rectTransform.DOLocalMove(mOriginCardPostion[targetIndex[index]], 0.5f)
                .SetEase(Ease.OutQuad)
                .OnComplete(() =>
                {
                    mUnOpenPokerArray[index].rectTransform.localPosition = mOriginCardPostion[targetIndex[index]];
                    ShowChipPoint(true, mHandCardFromServer.Count);
                    StartCuopai();
                }));

            // Afterwards mCurHandCard holds the server order, except with four server cards, where
            // it is left empty.
            mCurHandCard.Clear();
            serverCards.Clear();
            if (mHandCardFromServer.Count != 4)
            {
                mHandCardFromServer.ForEach(card => mCurHandCard.Add(card));
            }
        }

        /// <summary>
        /// <param name="card_count">当前手牌数量</param>
        /// <param name="showCuopai">是否播放搓牌</param>
        /// <param name="extern_card">补发一张牌</param>
        /// </summary>
        public void DoubleStartAnim(float delay = 0, int card_count = 0, bool showCuopai = true, bool extern_card = false)
        {
            // Kills running sort tweens and snaps the own seat's cards home, then shows card_count
            // closed slots and hides their masks. A banker's four-card hand with showCuopai shows
            // only three, leaving the fourth for the squeeze. Three cards trigger the sort, and
            // four cards on the own seat with showCuopai start StartCuopaiAnimation.
            if (null != mTweeners)
            {
                foreach (var item in mTweeners)
                {
                    item.Kill(false);
                }
                for (int i = 0; i < mUnOpenPokerArray.Length && mIsPlayer; i++)
                {
                    mUnOpenPokerArray[i].transform.localPosition = mOriginCardPostion[i];
                }
            }
            bool showFadeImg = true;
            int index = card_count;
            if (index == 4 && GetComponentInParent<UIGame5Player>().IsBanker() && showCuopai)
            {
                index--;
                showFadeImg = false;
            }

            for (int i = 0; i < index; i++)
            {
                mUnOpenPokerArray[i].gameObject.SetActive(true);
            }
            for (int i = 0; i < index; i++)
            {
                mOpenPokerMaskArray[i].gameObject.SetActive(false);
            }

            if (showFadeImg && card_count == 3)
                SortCardAnimation();
            if (mIsPlayer && showCuopai && card_count == 4)
            {
                mCheckCardCor = StartCoroutine(StartCuopaiAnimation(extern_card, 2f));
            }
        }

        /// <summary>
        /// In the cuopai stage, only a second click within 2 s of the previous one stops the
        /// squeeze and sends CS_SUBS_SHOW_LAST_CARD: clicks at 10.0 s and 11.5 s send, while 10.0 s
        /// and 12.5 s do not. In the paizhuozi stage every click sends. The click time is stored in
        /// every stage.
        /// </summary>
        void onClickNextBtn() //翻牌第四张
        {
            mOnclickTimeSecond = Time.realtimeSinceStartup;
            if (enCurHandleType == EnOperationType.cuopai)
            {

                if ((mOnclickTimeSecond - mOnclickTimeFirst) <= 2f && (mOnclickTimeSecond - mOnclickTimeFirst) > 0)
                {
                    StopCoroutine(mCheckCardCor);
                    mBigCardGo.GetComponent<UIGame5DragCard>().StopRotating();

                    DominoProto.CS_SUBS_SHOW_LAST_CARD proto = new DominoProto.CS_SUBS_SHOW_LAST_CARD();
                    string jsonStr = JsonUtility.ToJson(proto);
                    print("send message :" + jsonStr);
                    UIManager.SendToServerCommonEvent(S2C_MSG_CMD.CMD_GAME_MESSAGE, UIGame5Root.GetInstance().mGameID, 16, jsonStr);
                }
            }
            else if (enCurHandleType == EnOperationType.paizhuozi)
            {
                mBigCardGo.GetComponent<UIGame5DragCard>().StopRotating();

                DominoProto.CS_SUBS_SHOW_LAST_CARD proto = new DominoProto.CS_SUBS_SHOW_LAST_CARD();
                string jsonStr = JsonUtility.ToJson(proto);
                print("send message :" + jsonStr);
                UIManager.SendToServerCommonEvent(S2C_MSG_CMD.CMD_GAME_MESSAGE, UIGame5Root.GetInstance().mGameID, 16, jsonStr);
            }
            mOnclickTimeFirst = mOnclickTimeSecond;
        }

        /// <summary>
        /// Marks this seat's member as the current account. If its name matches the own account,
        /// the own profile page opens; otherwise every profile page under that player's info object
        /// is shown with the member.
        /// </summary>
        private void OnClickHead()
        {
            LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(AudioId.DOMINO_CLICK);
            UIGame4HisPlayerList.SetCurAccount(mRoomMember);
            if (UIGame4HisPlayerList.GetSelfAccountName().Equals(UIGame4HisPlayerList.GetCurAccountName()))
            {
                GameObject go = UIGame4HisPlayerList.GetSelfInfoObj();
                if (null != go)
                {
                    UIGame4ProfilePage profile = go.GetComponent<UIGame4ProfilePage>();
                    if (null != profile)
                    {
                        profile.ShowPage();
                    }
                }
            }
            else
            {
                GameObject playerProfile = UIGame4HisPlayerList.GetHisPlayerInfo(UIGame4HisPlayerList.GetCurAccountName(), false);
                if (null != playerProfile)
                {
                    UIGame4ProfilePage[] profileArr = playerProfile.GetComponentsInChildren<UIGame4ProfilePage>();
                    if (null != profileArr)
                    {
                        foreach (UIGame4ProfilePage item in profileArr)
                        {
                            if (null != item)
                            {
                                item.ShowPage(mRoomMember);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 先关闭上一个，播放弃牌，然后cut
        /// </summary>
        public void GiveUpAnimation(UIGame5PlayerChip.SetPaoTypeCallBack setPaoTypeCallBack, bool play)
        {
            // Does nothing without a chip component.
            if (null != mPlayerChip)
            {
                mPlayerChip.SetPaoAniCallBack(false, 0, setPaoTypeCallBack, play);
            }
        }

        /// <summary>
        /// Fills the seat from a history record. Only seated members (bIsSet) get head, banker
        /// mark, fee text and result. A betState of 1 hides the cards, grays the head and sets
        /// FOLD; a playing member shows its cards and pair points; anyone else is hidden and
        /// grayed. The result counts as a win only when winJetton is above 0 and betState is not 1.
        /// </summary>
        public void SetHisInitData(DominoProto.hisMemberInfo hisMember, bool bZhuang, bool bShowResult = true)
        {
            int[] cardArry = hisMember.handCards;
            string iconID = hisMember.icon;
            long winJetton = hisMember.winJetton;
            int iChar = hisMember.iChairId;
            bool bIsSet = hisMember.bIsSet;
            bool bIsPlay = hisMember.bIsPlay;

            Debug.LogError("SetNickName;" + hisMember.name);

            SetNickName(hisMember.name);
            SetLastNum(winJetton, false);
            ShowChipPoint(false, 0);

            //是否坐下
            if (bIsSet)
            {
                SetHeadGray(false);

                if (null != mPlayerChip)
                {
                    mPlayerChip.Init(false);
                }
                // Clears the label first, so a member without a fee shows no text.
                ShowWinText(string.Empty, -1f);
                if (hisMember.feeJetton > 0)
                    ShowWinText(LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_GAME5_FEE).Replace("{MONEY}", hisMember.feeJetton.ToString()), -1f);

                if (bShowResult)
                {
                    string text = Logic.GetSpecialWinText(cardArry);
                    mPlayerResult.ShowWinOrLose(winJetton > 0 && hisMember.betState != 1, text);
                }

                int intHeadID = 0;
                if ((null == iconID) || (null != iconID && iconID.Length == 0))
                {
                    intHeadID = 0;
                }
                else
                {
                    intHeadID = int.Parse(iconID);
                }

                mHeadImage.sprite = UIManager.GetImageSpriteByAtlas(intHeadID);
                if (mZhangJiaImage != null)
                {
                    if (bZhuang)
                    {
                        mZhangJiaImage.gameObject.SetActive(true);
                    }
                    else
                    {
                        mZhangJiaImage.gameObject.SetActive(false);
                    }
                }
                if (mTimeCutdown != null)
                {
                    mTimeCutdown.gameObject.SetActive(false);
                }


                //弃牌状态
                if (hisMember.betState == 1)
                {
                    for (int i = 0; i < mUnOpenPokerArray.Length; i++)
                    {
                        mUnOpenPokerArray[i].gameObject.SetActive(false);
                    }
                    SetHeadGray(true);
                    if (null != mPlayerChip)
                    {
                        mPlayerChip.SetPaoAniState(Op.FOLD);
                    }
                }
                //正在玩
                else if (bIsPlay)
                {
                    for (int i = 0; i < mUnOpenPokerArray.Length; i++)
                    {
                        // CalPoint reads indexes 0 and 1, so a playing record needs at least two
                        // cards; cards past the record's length are hidden.
                        if (i < cardArry.Length)
                        {
                            SetPointImage(mUnOpenPokerArray[i], cardArry[i]);
                            mUnOpenPokerArray[i].gameObject.SetActive(true);

                            //计算点数
                            CalPoint(cardArry);

                            //显示点数
                            ShowChipPoint(true, cardArry.Length);
                        }
                        else
                        {
                            mUnOpenPokerArray[i].gameObject.SetActive(false);
                        }
                    }
                }
                else
                {
                    for (int i = 0; i < mUnOpenPokerArray.Length; i++)
                    {
                        mUnOpenPokerArray[i].gameObject.SetActive(false);
                    }
                    SetHeadGray(true);
                }
            }
        }

        /// <summary>
        /// For each closed slot i, holeCards[i] stays white when it appears in cmpPlayer.cardList
        /// and turns gray otherwise. Its SelectPoker mark is shown when it appears in mCmpBanker.
        /// Marks are only turned on here, and InitPlayer turns them off. holeCards needs at least
        /// as many entries as there are closed slots.
        /// </summary>
        public void ChangeOpenPokerMaskState(DominoProto.CmpPlayer cmpPlayer, int[] mCmpBanker)
        {
            int[] mPlayerCardList = cmpPlayer.cardList;

            for (int i = 0; i < mUnOpenPokerArray.Length; i++)
            {
                int j = -1;
                for (int k = 0; k < mPlayerCardList.Length; k++)
                {
                    if (mPlayerCardList[k] == cmpPlayer.holeCards[i])
                    {
                        j = i;
                        break;
                    }
                }
                if (j == -1)
                {
                    mUnOpenPokerArray[i].color = mColorCardGray;
                }
                else
                {
                    mUnOpenPokerArray[i].color = mColorCardWhite;
                }
            }

            for (int i = 0; i < mUnOpenPokerArray.Length; i++)
            {
                int index = -1;
                for (int j = 0; j < mCmpBanker.Length; j++)
                {
                    if (mCmpBanker[j] == cmpPlayer.holeCards[i])
                    {
                        index = i;
                        break;
                    }
                }
                if (index >= 0)
                {
                    mUnOpenPokerArray[i].transform.Find("SelectPoker").gameObject.SetActive(true);
                }
            }
        }

        public void MarkWait(bool ishow)
        {
            if (mWaitText == null)
            {
                return;
            }
            mWaitText.SetActive(ishow);
        }

        /// <summary>
        /// 头像置灰
        /// </summary>
        private void SetHeadGray(bool gray)
        {
            if (gray)
            {
                mHeadImage.color = mColorHeadGray;
            }
            else
            {
                mHeadImage.color = mColorCardWhite;
            }
        }

        public void MarkGray(bool gray)
        {
            SetHeadGray(gray);
        }

        /// <summary>
        /// 显示牌型和费用文本
        /// </summary>
        public void ShowWinText(string text, float delay = -1f)
        {
            if (mCardTypeAndFee == null)
            {
                return;
            }

            // A positive delay defers the text until Update sees Time.time pass the deadline:
            // delay 2 at Time.time 10 shows it on the first frame after 12. A zero or negative
            // delay writes at once and cancels anything pending.
            if (delay > 0)
            {
                mCardTypeAndFeeShowStr = text;
                mCardTypeAndFeeShowTime = Time.time + delay;
            }
            else
            {
                mCardTypeAndFee.text = text;
                mCardTypeAndFeeShowTime = -1;
            }
        }

        /// <summary>
        /// 收玩家筹码到庄家
        /// </summary>
        public void SetGiveChipsToBanker(long playerSelf, long chips, long fee)
        {
            // The fee text is deferred 1.5 s, and the chip count animates to chips when the chip
            // component runs the callback.
            if (mGetChipsAnimation != null)
            {
                print("--------------------------游戏结束--------------");
                mPlayerChip.SetPaoAniCallBack(true, playerSelf, () => { SetLastNum(chips, true); }, true);
            }
            ShowWinText(LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_GAME5_FEE).Replace("{MONEY}", fee.ToString()), 1.5f);
        }

        /// <summary>
        /// 播放站牌动画
        /// </summary>
        public Tween ChangeZhuangImageState(bool isShow, Transform trans, bool reset = false)
        {
            // Shows the banker mark at trans's position converted into this object's parent space,
            // or at its rest spot when trans is null. It then tweens the mark to mInitPos in 0.1 s
            // with reset or 0.6 s without, and snaps it to the rest spot on completion. Returns
            // the tween for chaining, or null when hiding.
            if (isShow)
            {
                mZhangJiaImage.gameObject.SetActive(true);
                if (mInitPos == Vector3.zero)
                {
                    mInitPos = new Vector3(-53, -104, 0);
                }
                if (trans != null)
                {
                    mZhangJiaImage.transform.localPosition = transform.parent.InverseTransformPoint(trans.position);
                }
                else
                {
                    mZhangJiaImage.transform.localPosition = new Vector3(-53, -104, 0);
                }
                if (reset)
                    return mZhangJiaImage.transform.DOLocalMove(mInitPos, 0.1f).OnComplete(ResetZhuangPos);
                return mZhangJiaImage.transform.DOLocalMove(mInitPos, 0.6f).OnComplete(ResetZhuangPos);
            }

            mZhangJiaImage.gameObject.SetActive(false);
            return null;
        }

        private void ResetZhuangPos()
        {
            mZhangJiaImage.transform.localPosition = new Vector3(-53, -104, 0);
        }

        /// <summary>
        /// 设置牌面点数
        /// </summary>
        /// <param name="image"></param>
        /// <param name="point"></param>
        private void SetPointImage(Image image, int point)
        {
            // On the own seat, every call first snaps all closed cards back to their recorded
            // spots, so drawing a card during a sort ends that sort's visible offsets.
            for (int i = 0; i < mUnOpenPokerArray.Length && mIsPlayer; i++)
            {
                mUnOpenPokerArray[i].transform.localPosition = mOriginCardPostion[i];
            }

            // The tens digit goes on PokerUp and the units digit on PokerDown, each as sprite
            // digit + 1, and a zero digit hides its half. Example: 34 shows sprite 4 up and sprite
            // 5 down; 60 shows sprite 7 up and hides PokerDown.
            int gePoint = point % 10;
            int shiPoint = (point / 10) % 10;
            image.sprite = UIGame5Root.GetInstance().GetCardSprite(1);

            if (shiPoint > 0)
            {
                image.gameObject.transform.Find("PokerUp").GetComponent<Image>().enabled = true;
                image.gameObject.transform.Find("PokerUp").GetComponent<Image>().sprite = UIGame5Root.GetInstance().GetCardSprite(shiPoint + 1);
            }
            else
            {
                image.gameObject.transform.Find("PokerUp").GetComponent<Image>().enabled = false;
            }

            if (gePoint > 0)
            {
                image.gameObject.transform.Find("PokerDown").GetComponent<Image>().enabled = true;
                image.gameObject.transform.Find("PokerDown").GetComponent<Image>().sprite = UIGame5Root.GetInstance().GetCardSprite(gePoint + 1);
            }
            else
            {
                image.gameObject.transform.Find("PokerDown").GetComponent<Image>().enabled = false;
            }
            image.gameObject.transform.Find("FrontLine").GetComponent<Image>().enabled = true;
        }

        /// <summary>
        /// Resets the font to size 24 first, so a short name after a long one grows back; a name
        /// wider than 150 at that size drops to 20.
        /// </summary>
        public void SetNickName(string neckName)
        {
            if (mNickName == null)
            {
                return;
            }

            mNickName.fontSize = 24;
            mNickName.text = neckName;
            if (mNickName.preferredWidth > 150f)
            {
                mNickName.fontSize = 20;
            }

            nickName = neckName;
        }

        /// <summary>
        /// Moves the stage off temp only so that ResetCardState does not return early; the reset
        /// then sets it back to temp.
        /// </summary>
        public void StartCuopai()
        {
            enCurHandleType = EnOperationType.cuopai;
            ResetCardState();
        }

        public void ShowTimer(int t, int m)
        {
            if (null != mTimeCutdown)
            {
                mTimeCutdown.Show(t, m);
            }
        }

        public void HideTimer()
        {
            if (null != mTimeCutdown)
            {
                mTimeCutdown.Hide();
            }
        }

        /// <summary>
        /// 设置下注气泡
        /// </summary>
        /// <param name="chips"></param>
        public void SetChipsBg(DominoProto.enBetState chips, long playerSelf, bool flyIn = false)
        {
            // ALLIN, BET and RAISE share one bubble; any state not listed keeps BIG_BLIND.
            Op gameBetState = Op.BIG_BLIND;
            switch (chips)
            {
                case DominoProto.enBetState.enTPBetState_ALLIN:
                case DominoProto.enBetState.enTPBetState_BET:
                case DominoProto.enBetState.enTPBetState_RAISE:
                    gameBetState = Op.RIASE;
                    break;
                case DominoProto.enBetState.enTPBetState_BIGBLIND:
                    gameBetState = Op.BIG_BLIND;
                    break;
                case DominoProto.enBetState.enTPBetState_SMALLBLIND:
                    gameBetState = Op.MIN_BLIND;
                    break;
                case DominoProto.enBetState.enTPBetState_CHECK:
                    gameBetState = Op.CHECK;
                    break;
                case DominoProto.enBetState.enTPBetState_CALL:
                    gameBetState = Op.CALL;
                    break;
                case DominoProto.enBetState.enTPBetState_FOLD:
                    gameBetState = Op.FOLD;
                    break;
                default:
                    break;
            }

            if (null != mPlayerChip)
            {
                mPlayerChip.SetPaoAni(gameBetState, playerSelf, flyIn);
            }
        }

        /// <summary>
        /// 移除当前选中的特效显示角色头像
        /// </summary>
        public void BankerExitHeader()
        {
            mHeadImage.transform.Find("touxiang").gameObject.SetActive(false);
        }

        /// <summary>
        /// 获取站庄头像坐标
        /// </summary>
        public Transform GetZhuangiconTransform()
        {
            // Returns null when the banker mark is hidden.
            if (mZhangJiaImage.gameObject.activeSelf)
            {
                return mZhangJiaImage.transform;
            }
            return null;
        }

        public string GetDBID()
        {
            if (mRoomMember != null)
            {
                return mRoomMember.id;
            }
            return string.Empty;
        }

        /// <summary>
        /// 设置statr动画LastShow显示
        /// </summary>
        void ShowPStartLastCard()
        {
            // Places the open cards on the closed slots' recorded spots and draws each server card
            // there with its mask hidden. Open cards beyond the server count keep their previous
            // state, and the open row needs at least as many images as server cards.
            if (mOriginCardPostion.Length != 4) return;
            for (int i = 0; i < mOriginCardPostion.Length; i++)
            {
                mOpenPokerArray[i].transform.localPosition = mOriginCardPostion[i];
            }

            if (null != mHandCardFromServer)
            {
                for (int i = 0; i < mHandCardFromServer.Count; i++)
                {
                    SetPointImage(mOpenPokerArray[i], mHandCardFromServer[i]);
                    mOpenPokerArray[i].gameObject.SetActive(true);
                    mOpenPokerMaskArray[i].gameObject.SetActive(false);
                }
            }
        }

        /// <summary>
        /// Redraws the closed slots from mCurHandCard before both lists are cleared, then grays the
        /// head and every open card; the closed cards keep their colour.
        /// </summary>
        public void GiveUpCard()
        {
            if (mCurHandCard.Count > 0)
            {
                for (int i = 0; i < mCurHandCard.Count; i++)
                {
                    SetPointImage(mUnOpenPokerArray[i], mCurHandCard[i]);
                }
            }
            mHandCardFromServer.Clear();
            mCurHandCard.Clear();
            SetHeadGray(true);
            for (int i = 0; i < mOpenPokerArray.Length; i++)
            {
                mOpenPokerArray[i].color = mColorCardGray;
            }
        }

        /// <summary>
        /// Uses the pair points from the last CalPoint call.
        /// </summary>
        public void ShowUnderCardPoint() //下注完后文本
        {
            if (mHandCardFromServer != null)
                ShowChipPoint(true, mHandCardFromServer.Count);
        }

        /// <summary>
        /// 筹码statr显示
        /// </summary>
        /// <param name="chips"></param>
        /// <param name="flyIn"></param>
        public void SetLastNum(long chips, bool flyIn = false)
        {
            // Without flyIn, the formatted balance is written at once and the label resized. With
            // flyIn, a nonzero amount is animated by UIGame5Root over 0.5 s and resized by
            // OnChipsNumberFinish, while zero shows the all-in text instead.
            if (!flyIn)
            {
                string lastStr = StringUtils.FormatBalanceStr(chips);
                mChipsText.text = lastStr;
                ChangeTextBgAndpos();
            }
            else if (chips != 0)
            {
                UIGame5Root.GetInstance().PlayChipsNumberAnimation(chips, mChipsText, false, true, OnChipsNumberFinish, 0.5f);
            }
            else
            {
                mChipsText.text = LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_GAME5_USER_GOLD_ALLIN);
            }
        }

        public void ReportUser()
        {
        }

        /// <summary>
        /// 直接显示全部手牌
        /// </summary>
        public void ShowOpenCard(int[] cardData, bool showAnim)
        {
            // Reveals a full hand. It hides the open row, shows every closed slot with the first
            // cardData.Length slots redrawn, computes and shows the pair points, and starts the
            // flip. Only a four-card hand refreshes mSpecialWinText, and any pending type text is
            // cancelled and cleared.
            for (int i = 0; i < mOpenPokerArray.Length; i++)
            {
                mOpenPokerArray[i].gameObject.SetActive(false);
            }

            for (int i = 0; i < mUnOpenPokerArray.Length; i++)
            {
                if (i < cardData.Length)
                {
                    SetPointImage(mUnOpenPokerArray[i], cardData[i]);
                }
                mUnOpenPokerArray[i].gameObject.SetActive(true);
            }

            CalPoint(cardData);
            ShowChipPoint(true, cardData.Length);
            StrartAnimation_Fanpai();

            if (cardData.Length == 4)
            {
                mSpecialWinText = Logic.GetSpecialWinText(cardData);
            }

            mCardTypeAndFeeShowTime = -1;
            if (mCardTypeAndFee != null)
                mCardTypeAndFee.text = string.Empty;
        }

        /// <summary>
        ///手牌发
        /// </summary>
        /// <param name="cardData"></param>
        /// <param name="showAnim"></param>
        /// <param name="initDelay"></param>
        /// <param name="extern_card"></param>
        public void ShowHanldeCard(int[] cardData, bool showAnim = false, float initDelay = 0, bool extern_card = false)
        {
            // Takes a server deal, with mHandCardFromServer getting the cards in server order. On
            // the first deal of a hand (mCurHandCard empty), the own seat shuffles the first three
            // into display order; on a later deal, GetSurpriseIndex appends the one new card.
            // Slots below 3, or any slot with showAnim, are drawn in closed images from
            // mCurHandCard, and slot 3 without showAnim is drawn in the open row.
            if (extern_card)
            {
                mCurHandCard.Clear();
                ResetCardState();
            }
            SetHeadGray(false);
            //更新服务器上下发数据
            mHandCardFromServer.Clear();
            for (int i = 0; i < cardData.Length; i++)
            {
                mHandCardFromServer.Add(cardData[i]);
            }
            int[] tempArr = new int[cardData.Length];
            tempArr = cardData.Clone() as int[];
            if (tempArr != null)
            {
                mHandCardFromServer.Clear();
                for (int i = 0; i < tempArr.Length; i++)
                {
                    mHandCardFromServer.Add(tempArr[i]);
                }
                // Three or fewer cards hide every closed slot and mask; four hide only slot 3,
                // which waits for its own animation.
                if (tempArr.Length <= 3)
                {
                    for (int i = 0; i < mUnOpenPokerArray.Length; i++)
                    {
                        mUnOpenPokerArray[i].gameObject.SetActive(false);
                        mOpenPokerMaskArray[i].gameObject.SetActive(false);
                    }
                }
                else if (tempArr.Length == 4)
                {
                    mUnOpenPokerArray[3].gameObject.SetActive(false);
                    mOpenPokerMaskArray[3].gameObject.SetActive(false);
                }
            }

            if (mCurHandCard.Count == 0)
            {
                // Three swaps, each with a random index from 0 to 2 (Range excludes 3), so only
                // the first three cards change order and the deal needs at least three cards. An
                // extern_card deal skips the shuffle.
                for (int i = 0; i < 3 && mIsPlayer && !extern_card; i++)
                {
                    int rand = UnityEngine.Random.Range(0, 3);
                    int temp = tempArr[rand];
                    tempArr[rand] = tempArr[i];
                    tempArr[i] = temp;
                    print("card change ok");
                }
                for (int i = 0; i < tempArr.Length; i++)
                {
                    mCurHandCard.Add(tempArr[i]);
                }

                //恢复玩家牌的初始位置
                for (int i = 0; i < mUnOpenPokerArray.Length; i++)
                {
                    mUnOpenPokerArray[i].transform.localPosition = mOriginCardPostion[i];
                }
            }
            else
            {
                //下标从0开始计算
                mExternCardIndex = GetSurpriseIndex(tempArr);
            }

            //更新前'n'张
            for (int i = 0; i < mOpenPokerArray.Length && i < tempArr.Length; i++)
            {
                // mCurHandCard is read in display order, so it has to hold at least tempArr.Length
                // cards; GetSurpriseIndex adds at most one per deal.
                if (i < tempArr.Length)
                {
                    SetPointImage(i < 3 || showAnim ? mUnOpenPokerArray[i] : mOpenPokerArray[i], mCurHandCard[i]);
                }
            }
            //计算点数
            CalPoint(cardData);

            // The delay passed is initDelay minus the number of missing cards: initDelay 0 with
            // three cards gives -1. The squeeze is not started from this path.
            if (null != mHandCardRoot && showAnim)
            {
                DoubleStartAnim(initDelay - (4 - tempArr.Length), tempArr.Length, false, true);

                //显示点数
                ShowChipPoint(true, tempArr.Length);
            }
        }

        /// <summary>
        /// Returns the index of the first card in mArry that is not yet in mCurHandCard, appends
        /// that card and stores it in mFourthCardCount. Example: shown [22,11,33] and deal
        /// [11,22,33,44] return 3 and append 44. Returns -1 and changes nothing when every card is
        /// already known.
        /// </summary>
        private int GetSurpriseIndex(int[] mArry)
        {
            int index = -1;
            for (int i = 0; i < mArry.Length; i++)
            {
                if (mCurHandCard.FindIndex(t => t == mArry[i]) == -1)
                {
                    index = i;
                    mCurHandCard.Add(mArry[i]);
                    mFourthCardCount = mArry[i];
                    break;
                }
            }

            return index;
        }

        /// <summary>
        /// Each pair point is the digit sum mod 10, with a zero digit counted as 10, which leaves
        /// the mod-10 result the same. The first pair is arr[0..1] and the second is arr[2..].
        /// Example: [12, 34, 56, 60] gives 1+2+3+4 = 10, so 0, and 5+6+6+10 = 27, so 7. arr needs
        /// at least two entries; with exactly two, the second point is 0.
        /// </summary>
        public void CalPoint(int[] arr)
        {
            int tempNum1 = 0;
            int tempNum2 = 0;

            for (int i = 0; i < 2; i++)
            {
                int gePoint = arr[i] % 10;
                int shiPoint = (arr[i] / 10) % 10;
                tempNum1 += shiPoint == 0 ? 10 : shiPoint;
                tempNum1 += gePoint == 0 ? 10 : gePoint;
            }
            for (int i = 2; i < arr.Length; i++)
            {
                int gePoint = arr[i] % 10;
                int shiPoint = (arr[i] / 10) % 10;

                tempNum2 += shiPoint == 0 ? 10 : shiPoint;
                tempNum2 += gePoint == 0 ? 10 : gePoint;
            }

            tempNum1 = tempNum1 % 10;
            tempNum2 = tempNum2 % 10;
            mNewPoint[0] = tempNum1;
            mNewPoint[1] = tempNum2;
        }
    
        /// <summary>
        /// Seconds in a turn, used by ShowTimeClock and SetTimerCount.
        /// </summary>
        private const int TURN_TIME = 15;

        public void ShowTimeClock()
        {
            ShowTimer(TURN_TIME, TURN_TIME);
        }

        // The countdown of a turn that started pushTime seconds ago (checkString: the state shown, as the wait mark).
        public void SetTimerCount(string checkString, float pushTime)
        {
            // Example: pushTime 4.7 truncates to 4, leaving 11; pushTime 20 leaves 0 and hides the
            // timer; a negative pushTime shows the full 15.
            int remain = pushTime < 0 ? TURN_TIME : Mathf.Max(0, TURN_TIME - (int)pushTime);
            if (remain > 0)
            {
                ShowTimer(TURN_TIME, remain);
            }
            else
            {
                HideTimer();
            }
            MarkWait(!string.IsNullOrEmpty(checkString));
        }

        // Back from "all in" to the chips left.
        public void CancelAllIn()
        {
            SetLastNum(GetChips(), false);
        }

        public void CancelChipDelay()
        {
            // DOTween.Kill with the Text stops every tween whose target or id is the chips label,
            // leaving the text at its current value.
            DOTween.Kill(mChipsText);
        }

        public void ClearShow()
        {
            HideLoseText();
            if (mPlayerResult != null)
            {
                mPlayerResult.Hide();
            }
            mCardTypeAndFee.text = string.Empty;
        }

        public void CloseHis()
        {
            for (int i = 0; i < mOpenPokerMaskArray.Length; i++)
            {
                mOpenPokerMaskArray[i].gameObject.SetActive(false);
            }
        }

        public Transform GetPokerTransform()
        {
            return mHandCardRoot.transform;
        }

        public void SetFinallyTotalMoney(UIGame5PlayerChip.enFinallyType type, bool ignoreImg)
        {
            mPlayerChip.SetFinallyMoney(false, 0L, type, ignoreImg);
        }

        // The seat's layout at a 5 or 7 seat table: the chip spot and the surprise card's spot.
        public void SetPositionData(int roomCount, bool isPlaying)
        {
            // Any roomCount other than 7 uses the 5-seat spot. The head is grayed when a member is
            // bound but not playing, and an empty seat stays white.
            mPlayerChip.Replay(roomCount);
            Transform surprise = roomCount == 7 ? mSurpriseCardPtn7 : mSurpriseCardPtn5;
            if (mSurpriseCardImg != null && surprise != null)
            {
                mSurpriseCardImg.transform.position = surprise.position;
            }
            MarkGray(!isPlaying && mRoomMember != null);
        }

        // The card points under the hand (the two pairs' points) shown or hidden.
        public void SetTexasTypeForShow(bool show)
        {
            // Toggles the Text objects themselves, while ShowChipPoint toggles their parents, so
            // both have to be on for a label to show.
            for (int i = 0; i < mCardPointText.Length; i++)
            {
                mCardPointText[i].gameObject.SetActive(show);
            }
        }

        // A chat emote (index) from the player: the bubble of the seat shows it.
        public void ShowTalk(int index, int type)
        {
            // A type of 0 becomes the first argument true; nothing happens without a UIGame5Player
            // above this object.
            UIGame5Player player = GetComponentInParent<UIGame5Player>();
            if (player != null)
            {
                player.SetTalk(type == 0, index.ToString(), null);
            }
        }

        // Whether this hand is the player's own (squeezable) one, and the seat's turn index for the deal.
        public void UpdateGamePlayer(bool isGamePlayer, int turn)
        {
            // mFourthCardCount receives the turn here, the same field that holds the fourth card's
            // value during the squeeze.
            mIsPlayer = isGamePlayer;
            mFourthCardCount = turn;
        }
    }
}
