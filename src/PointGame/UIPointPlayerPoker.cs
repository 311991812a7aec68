/*
 * Drives one seat's display: head image, nickname, chip count, banker marker, the row of hand
 * cards and the timed sequences that reveal the last card. Server data comes in through
 * SetHandCardInfo, SetNewPoints, SetPlayerChip, SetAlivePlayerCards and SetHistoryPlayerCards.
 * PlayPaiZhuoZi and StartShowFourthCard start coroutines that chain WaitForSeconds pauses with
 * DOTween tweens and Animator states. Those sequences share the two card lists, the cached card
 * positions, the coroutine handles, mTweeners and enCurHandleType, and StopCuopai and
 * ResetPokerInfo tear all of these down. Unity runs Awake before OnEnable, which the position
 * cache needs, and SetHandCardFourType must pick the effect transforms before the last-card
 * sequence reads them.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace PointGame
{
    /// <summary>
    /// One instance per seat. mIsPlayer is set in Awake from the object name and gates every path
    /// that snaps the hand cards back to their cached positions.
    /// </summary>
    public class UIPointPlayerPoker : MonoBehaviour
    {
        // 显示的昵称
        public string nickName;

        /// <summary>
        /// Set in the inspector. SetHandCardFourType reads it to choose the larger anchored layout,
        /// with 133-unit card spacing, over the smaller local layout with 100-unit spacing.
        /// </summary>
        [SerializeField] private bool mNeedToBig;

        [SerializeField] private Image mHeadImage;          // 头像
        [SerializeField] private Text mNickName;            // 昵称
        [SerializeField] private Text mCardTypeAndFee;      // 牌型/台费
        [SerializeField] private Image mZhangJiaImage;      // 庄家
        [SerializeField] private GameObject mWaitText;      // 轮空
        [SerializeField] private Text mChipsText;           // 游戏币
        [SerializeField] private UIPointPlayerTimeCutdown mTimeCutdown;   //  操作倒计时
        [SerializeField] private GameObject mHandCardRoot;             // 发牌动画
        /// <summary>
        /// ResetPokerInfo, StopCuopai and PlayPaizhuoziCor index slot 3 directly, so this array
        /// needs at least four images. The fourth image also has three child images that are
        /// switched on and off separately.
        /// </summary>
        [SerializeField] private Image[] mOpenPokerArray;           // 信息栏上的已开四张牌
        [SerializeField] private Image[] mUnOpenPokerArray;        // 未开的牌堆
        [SerializeField] private Image[] mOpenPokerMaskArray;       // 牌推上的黑白牌组
        [SerializeField] private Button mHeadButton;                  // 点击头像信息
        [SerializeField] private UIPointPlayerResult mPlayerResult;      // 玩家牌比赛结果
        /// <summary>
        /// Index 0 runs the open animation in ForthCardMove and index 1 runs the big-card state in
        /// PlayCoseingCor. Each is disabled again when its sequence ends or when StopCuopai runs.
        /// </summary>
        [SerializeField] private Animator[] mAnimator;                      // 魔术师抽牌去牌动画
        [SerializeField] private UIPointPlayerChip mPlayerChip;                // 筹码管理
        [SerializeField] private UIPointGetChipsAnimation mGetChipsAnimation; //玩家得到筹码动画

        [SerializeField] private UIPointSendCardAnimation mSendCardAnimation;     // 起牌动画界面

        /// <summary>
        /// showMovieFunc writes indices 0 and 1 directly, so at least two labels are needed.
        /// SetHandCardFourType moves the parent of every label.
        /// </summary>
        [SerializeField] private Text[] mCardPointText;                     // 自己手牌点数

        /// <summary>
        /// Assigned by SetHandCardInfo. GetPlayerChips, GetUserId and the profile popup read it,
        /// and SetPlayerChip writes the new chip count back into it.
        /// </summary>
        private ClientProto.RoomMember mRoomMember;

        public bool isTest = false;

        public int testChips = 0;

        /// <summary>
        /// Card codes in the order they sit on screen. AddNewHandCard appends to it, and
        /// PlayCardSortAnimation compares it with mHandCardFromServer to decide where each card
        /// moves.
        /// </summary>
        [SerializeField] private List<int> mCurHandCard;                   // 当前手里的牌
        /// <summary>
        /// Filled by OnEnable from the unopened card images, but only for the local player. Used to
        /// snap cards back and as the move targets of the sort tweens.
        /// </summary>
        [SerializeField] private Vector3[] mOriginCardPostion;             // 手牌的原始坐标
        /// <summary>
        /// Card codes in server order. The sort, point-text and SetHandcard steps read its count
        /// and contents; ResetPokerInfo, SetPlayerFold and OnDisable clear it.
        /// </summary>
        [SerializeField] private List<int> mHandCardFromServer;            // 从服务器发下来的手牌


        [SerializeField]
        private GameObject mCuopaiGo;                   // 搓牌对象
        [SerializeField]
        private GameObject mPaizhuoziGo;                // 拍桌子对象
        [SerializeField]
        private GameObject mBigCardGo;                  // 大的牌动画，包括搓牌和拍桌子效果
        [SerializeField]
        private GameObject mFourthCard;                 // 放到第四个
        [SerializeField]
        private GameObject mCuopai2D;                  // 搓牌2D
        [SerializeField]
        private GameObject mDragCard;                  // 拖动的牌
        [SerializeField]
        private GameObject mHand2D;                    // 搓牌手
        [SerializeField]
        private GameObject mThumb2D;                   // 拇指
        [SerializeField]
        private GameObject mPsRootGo;                // 降临特效根目录
        /// <summary>
        /// Awake overwrites this from mFourthCard's local position whenever mFourthCard is
        /// assigned, so the serialized value only matters when mFourthCard is missing.
        /// </summary>
        [SerializeField]
        private Vector3 mBigCardOriginPostion;          // 发牌动画开始的一瞬间，大牌的位置，用来发牌动画播完的时候恢复大牌位置

        [SerializeField]
        private Transform[] mCuopaiFromTrans;     // 搓牌到降临的发牌位置
        [SerializeField]
        private Transform[] mCuopaiToTrans;       // 搓牌降临的终结位置
        /// <summary>
        /// SetHandCardFourType reads this array and mEndTf only when each holds exactly two
        /// entries: index 0 for the five-seat layout and index 1 for the seven-seat layout.
        /// </summary>
        [SerializeField]
        private Transform[] mStartTf;           // 从指定end获取start或者从指定start获取end
        [SerializeField]
        private Transform[] mEndTf;             // 从指定end获取start或者从指定start获取end
        [SerializeField]
        private Transform mSurpriseCardPtn5;  // 四张牌在坐下时的牌的位置，5人时
        [SerializeField]
        private Transform mSurpriseCardPtn7;  // 四张牌在坐下时的牌的位置，7人时
        [SerializeField]
        private Image mSurpriseCardImg;       // 四张牌时候，最后一个发的牌的图片

        /// <summary>
        /// Holds the ForthCardMove run started by StartShowFourthCard. ResetPokerInfo and OnDisable
        /// stop it through this handle.
        /// </summary>
        private Coroutine mFanpaiCor;           // 翻牌协程
        /// <summary>
        /// Stopped by StopCuopai, OnDisable and a quick second tap. PlayCuopaiCor sets it to null
        /// when it finishes.
        /// </summary>
        private Coroutine mCheckCardCor;        // 检查牌型协程     

        /// <summary>
        /// Holds the PlayCoseingCor run. PlayCuopaiCor starts it only while mIsPaizhuozi is false;
        /// PlayPaiZhuoZi and StopCuopai stop it.
        /// </summary>
        private Coroutine mClosingCardCor;      // 闭合协程

        /// <summary>
        /// Holds the PlayPaizhuoziCor run. PlayPaiZhuoZi stops any earlier run before it starts a
        /// new one, so at most one of these runs at a time.
        /// </summary>
        private Coroutine mPaizhuoziCor;        // 拍桌子

        private Coroutine mCuopaiCor;           // 搓牌

        private enum ShowCardAnimationType
        {
            fanpai = 0,
            disizhangpai = 1,
        }

        private bool mIsCuoPai;                  // 是否已经搓过牌了，

        /// <summary>
        /// PlayCuopaiCor starts the closing sequence only while this is false. ResetPokerInfo and
        /// OnEnable set it back to false.
        /// </summary>
        private bool mIsPaizhuozi;              // 是否已经拍过桌子了 

        /// <summary>
        /// Current phase of the interaction. OnClickCuopaiOrPaizhuozi uses it to decide what a tap
        /// does, and StopCuopai does nothing while it is temp, the state every sequence ends in.
        /// </summary>
        private enum HandleType
        {
            cuopai = 0,
            paizhuozi = 1,

            temp = 2, // 临时状态
        }
        /// <summary>
        /// Allocates the lists and the four-slot position array before OnEnable writes into it.
        /// Only an object named exactly PokerGame becomes the local player.
        /// </summary>
        private void Awake()
        {
            mCurHandCard = new List<int>();
            mHandCardFromServer = new List<int>();
            mOriginCardPostion = new Vector3[4];

            mTweeners = new List<Tweener>();

            if (transform.name == "PokerGame")
            {
                mIsPlayer = true;
            }

            if (mFourthCard != null)
            {
                mBigCardOriginPostion = mFourthCard.transform.localPosition;
            }
        }

        private bool mIsShowFourthCard;

        /// <summary>
        /// Time of the previous tap, in real seconds since startup. OnClickCuopaiOrPaizhuozi
        /// compares it with mOnclickTimeSecond so that two taps within 2 seconds count as one
        /// action.
        /// </summary>
        private float mOnclickTimeFirst;
        private float mOnclickTimeSecond;
        /// <summary>
        /// Starts as cuopai, the zero value of the enum, so the first StopCuopai call runs its full
        /// teardown.
        /// </summary>
        private HandleType enCurHandleType;

        private bool mIsPlayer;

        private Transform mCurSpCardTf;         // 当前盒子牌的坐标
        private Transform mRpStartTf;           // 降临特效的开始坐标
        private Transform mRpEndTf;              // 降临的结束坐标

        private long curIChips;

        /// <summary>
        /// Holds the card move tweens created by PlayCardSortAnimation. ResetPokerInfo and
        /// StopCuopai kill the entries and null them out; OnDisable and OnDestroy clear the list.
        /// </summary>
        private List<Tweener> mTweeners;

        /// <summary>
        /// Two-slot array, created on first use in PlayPaizhuoziCor, that holds the move and rotate
        /// tweens of the flying surprise card. StopCuopai kills both whenever the array exists.
        /// </summary>
        private Tweener[] mFlyCardTween;

        /// <summary>
        /// 外部已经被交出去的牌
        /// </summary>
        [SerializeField]
        private int mExternCardIndex = -1;

        /// <summary>
        /// 移交到第四个位置的牌的缩放系数
        /// </summary>
        private Vector3 mFourthCardScale = new Vector3(1f, 1f, 1f);

        /// <summary>
        /// 抽4张牌动画名字
        /// </summary>
        private string dominokaipaiAnimationStr = "dominokaipai";
        /// <summary>
        /// 翻第四张牌动画名字
        /// </summary>
        private string disizhangpaiAnimationStr = "disizhangpai";
        /// <summary>
        /// 玩家翻牌动画名字
        /// </summary>
        private string paizhuoziAnimationStr = "Take 001";

        /// <summary>
        /// 重计算下的新点数
        /// </summary>
        private int[] mNewPoint = new int[2];

        /// <summary>
        /// PlayCoseingCor passes the member name through ToString as the Animator state to play, so
        /// each name must match a state on mAnimator[1].
        /// </summary>
        private enum BigCardAnimationType
        {
            disizhangpai = 1,
            paizhuozi = 2,
            shuaipai = 3,
            disipai = 4
        }

        /// <summary>
        /// 搓牌展示时间
        /// </summary>
        private float mShowCuopaiTime = 1.5f;
        /// <summary>
        /// 拍桌子等待时间
        /// </summary>
        private int mWaitPaizhuoziTime = 1;
        /// <summary>
        /// 等待搓牌的时间
        /// </summary>
        private int mWaitCuopaiTime = 5;

        /// <summary>
        /// Code of the card most recently added by AddNewHandCard. PlayCuopaiCor draws the 2D card
        /// and mFourthCard from it. ResetPokerInfo sets it back to -1.
        /// </summary>
        private int mFourthCardCount = -1;

        /// <summary>
        /// 等待显示第四张牌 
        /// </summary>
        private int mWaitSurpriseCardTime = 2;

        /// <summary>
        /// Gray tint for folded or inactive cards, with white to restore them. The head uses the
        /// darker gray of 80/255 in each channel.
        /// </summary>
        private Color mColorCardGray = new Color(125 / 255f, 125 / 255f, 125 / 255f, 1f);
        private Color mColorCardWhite = new Color(255 / 255f, 255 / 255f, 255 / 255f, 1f);
        private Color mColorHeadGray = new Color(80 / 255f, 80 / 255f, 80 / 255f, 1f);


        /// <summary>
        /// 显示手牌点数
        /// </summary>
        public void showMovieFunc(bool isShow, int handCardType)
        {
            // Label 0 needs at least two cards and label 1 more than two. For example,
            // handCardType 2 shows only the first point, 4 shows both, and 0 hides both whatever
            // isShow is.
            mCardPointText[0].transform.parent.gameObject.SetActive(handCardType >= 2 ? isShow : false);
            mCardPointText[1].transform.parent.gameObject.SetActive(handCardType > 2 ? isShow : false);
            if (isShow == false)
            {
                return;
            }
            // The text comes from mNewPoint, so SetNewPoints must run first. A point of exactly 9
            // is drawn in the yellow tint and any other point in white.
            mCardPointText[0].text = mNewPoint[0].ToString();
            mCardPointText[1].text = mNewPoint[1].ToString();
            mCardPointText[0].color = mNewPoint[0] == 9 ? new Color(250 / 255f, 195 / 255f, 48 / 255f) : Color.white;
            mCardPointText[1].color = mNewPoint[1] == 9 ? new Color(250 / 255f, 195 / 255f, 48 / 255f) : Color.white;
        }

        /// <summary>
        /// 改变筹码的大小
        /// </summary>
        private void dominoSetChipsSizeFunc()
        {
            // First sets the width to 24 units per character with a minimum of six characters (8
            // characters give 192, 3 characters give 144). Then it replaces that width with
            // preferredWidth + 1.
            mChipsText.GetComponent<RectTransform>().sizeDelta = new Vector2((mChipsText.text.Length < 6 ? 6 : mChipsText.text.Length) * 24, mChipsText.GetComponent<RectTransform>().sizeDelta.y);
            mChipsText.GetComponent<RectTransform>().sizeDelta = new Vector2(mChipsText.preferredWidth + 1, mChipsText.GetComponent<RectTransform>().sizeDelta.y);
        }

        /// <summary>
        /// 取得庄家当前位置
        /// </summary>
        /// <returns></returns>
        public Transform getCurZhaungJiaTransform()
        {
            // Returns null whenever the banker marker is hidden, so callers must null-check before
            // reading a position.
            if (mZhangJiaImage.gameObject.activeSelf == true)
            {
                return mZhangJiaImage.transform;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Only when mGetChipsAnimation is assigned does it show the bet through mPlayerChip, and
        /// that call's listener animates the chips to actualJetton. The fee text is queued for 1.5
        /// s later through the Update timer in either case.
        /// </summary>
        public void SetPlayerWinChip(long betJetton, long actualJetton, long commissionJetton)
        {
            // 动画需要，先显示押注
            if (mGetChipsAnimation != null)
            {
                print("--------------------------游戏结束--------------");
                mPlayerChip.SetBetChip(true, betJetton, new UIPointPlayerChip.ChipPosSetListener(delegate { SetChipsValue(actualJetton, true); }), true);
            }
            SetCardTypeAndFee(LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_GAME5_FEE).Replace("{MONEY}", commissionJetton.ToString()), 1.5f);
        }

        private string mCardTypeAndFeeShowStr = string.Empty;
        /// <summary>
        /// Point description from PokerUtil. It is kept here so SetResultSpecialPoint can pass it
        /// to the result panel after the reveal.
        /// </summary>
        private string mSpecialWinText = string.Empty;
        /// <summary>
        /// The Time.time at which Update copies mCardTypeAndFeeShowStr into the label. A value of
        /// -1 means nothing is pending.
        /// </summary>
        private float mCardTypeAndFeeShowTime = -1f;
        public float testStartTime = -1f;

        private void Update()
        {
            // Setting the time back to -1 makes the copy happen only once instead of on every
            // later frame.
            if (mCardTypeAndFeeShowTime > 0f && Time.time > mCardTypeAndFeeShowTime)
            {
                mCardTypeAndFeeShowTime = -1f;
                mCardTypeAndFee.text = mCardTypeAndFeeShowStr;
            }
        }

        /// <summary>
        /// 设置牌型/台费文字，延迟大于0时延迟显示
        /// </summary>
        public void SetCardTypeAndFee(string text, float delay = -1f)
        {
            if (mCardTypeAndFee == null)
            {
                return;
            }
            // A later delayed call replaces a pending text and an immediate call cancels it, so
            // only the last request is shown.
            if (delay > 0f)
            {
                mCardTypeAndFeeShowStr = text;
                mCardTypeAndFeeShowTime = Time.time + delay;
            }
            else
            {
                mCardTypeAndFee.text = text;
                mCardTypeAndFeeShowTime = -1f;
            }
        }

        /// <summary>
        /// 重置玩家的牌面信息
        /// </summary>
        public void ResetPokerInfo()
        {
            if (mSurpriseCardImg != null)
            {
                mSurpriseCardImg.gameObject.SetActive(false);
            }
            for (int i = 0; i < mAnimator.Length; i++)
            {
                if (mAnimator[i] != null)
                {
                    mAnimator[i].enabled = false;
                }
            }
            if (mTweeners != null)
            {
                // Tweens are only killed for the local player. Each slot is nulled before
                // Kill(true) completes the tween, so the completion callback's mTweeners.Remove
                // cannot find it and the list length stays the same during the loop.
                for (int i = 0; i < mTweeners.Count && mIsPlayer == true; i++)
                {
                    if (mTweeners[i] != null)
                    {
                        Tweener tweener = mTweeners[i];
                        mTweeners[i] = null;
                        if (tweener.IsPlaying() == true)
                        {
                            tweener.Kill(true);
                        }
                    }
                }
            }
            // Runs before the lists are cleared because StopCuopai can call SetHandcard, which
            // reads mHandCardFromServer.
            StopCuopai();
            mHandCardFromServer.Clear();
            mCurHandCard.Clear();
            if (mFanpaiCor != null)
            {
                StopCoroutine(mFanpaiCor);
                mFanpaiCor = null;
            }
            if (mCuopaiGo != null && mCuopaiGo.activeSelf)
            {
                mCuopaiGo.SetActive(false);
            }
            // -1 marks that no card has been added since this reset.
            mFourthCardCount = -1;

            // Every card slot is reset to sprite index 0. StopCuopai compares slot 3 against the
            // same sprite to tell whether that slot has been given a face.
            Sprite targetSprite = RootForPointGame.GetInstance().GetPokerPhotoPath(0);
            for (int i = 0; i < mOpenPokerArray.Length; i++)
            {
                mOpenPokerArray[i].sprite = targetSprite;
                mOpenPokerArray[i].gameObject.SetActive(false);
                mOpenPokerArray[i].color = mColorCardWhite;
            }
            // These child images are separate Image components, so changing the parent's sprite
            // does not hide them; they are switched off here one by one.
            mOpenPokerArray[3].transform.GetChild(0).GetComponent<Image>().enabled = false;
            mOpenPokerArray[3].transform.GetChild(1).GetComponent<Image>().enabled = false;
            mOpenPokerArray[3].transform.GetChild(2).GetComponent<Image>().enabled = false;
            mCardTypeAndFeeShowTime = -1f;
            if (mCardTypeAndFee != null)
            {
                mCardTypeAndFee.text = string.Empty;
            }
            showMovieFunc(false, 0);
            for (int i = 0; i < mUnOpenPokerArray.Length; i++)
            {
                mUnOpenPokerArray[i].sprite = targetSprite;
                mUnOpenPokerArray[i].gameObject.SetActive(false);
                mUnOpenPokerArray[i].color = mColorCardWhite;
                // Every unopened card needs a SelectPoker child, because the result of Find is
                // used without a check.
                Transform tf = mUnOpenPokerArray[i].transform.Find("SelectPoker");
                tf.gameObject.SetActive(false);
            }
            for (int i = 0; i < mOpenPokerMaskArray.Length; i++)
            {
                mOpenPokerMaskArray[i].sprite = targetSprite;
                mOpenPokerMaskArray[i].gameObject.SetActive(false);
            }
            if (mHandCardRoot != null)
            {
                Animator animator = mHandCardRoot.GetComponent<Animator>();
                if (animator != null)
                {
                    animator.enabled = false;
                }
            }
            mSendCardAnimation.ResetSendCard();
            SetHeadGray(false);
            ShowWaitText(false);
            // Puts the cards that the sort tweens moved back at the positions cached in OnEnable.
            for (int i = 0; i < mUnOpenPokerArray.Length && mIsPlayer; i++)
            {
                mUnOpenPokerArray[i].transform.localPosition = mOriginCardPostion[i];
            }
            // mFourthCard is restored only while it is active; an inactive one keeps whatever
            // position and scale it had.
            if (mFourthCard != null && mFourthCard.activeSelf)
            {
                mFourthCard.SetActive(false);
                mFourthCard.transform.localPosition = mBigCardOriginPostion;
                mFourthCard.transform.localScale = mFourthCardScale;
            }
            mIsPaizhuozi = false;
        }

        /// <summary>
        /// 计算最新的点数
        /// </summary>
        /// <param name="cards"></param>
        public void SetNewPoints(int[] cards)
        {
            // Each card code adds its tens digit and units digit, with a 0 digit counting as 10.
            // The first two cards give the left point and the remaining cards the right point,
            // each taken modulo 10. Example {12, 34, 56, 70}: left 1+2+3+4=10 gives 0; right
            // 5+6+7+10=28 gives 8. cards needs at least two entries.
            int leftPoint = 0;
            int rightPoint = 0;
            for (int i = 0; i < 2; i++)
            {
                int nameNum = cards[i] % 10;
                int cardNum = (cards[i] / 10) % 10;
                leftPoint += cardNum == 0 ? 10 : cardNum;
                leftPoint += nameNum == 0 ? 10 : nameNum;
            }
            for (int i = 2; i < cards.Length; i++)
            {
                int nameNum = cards[i] % 10;
                int cardNum = (cards[i] / 10) % 10;
                rightPoint += cardNum == 0 ? 10 : cardNum;
                rightPoint += nameNum == 0 ? 10 : nameNum;

            }
            leftPoint %= 10;
            rightPoint %= 10;
            mNewPoint[0] = leftPoint;
            mNewPoint[1] = rightPoint;
        }

        /// <summary>
        /// 搓牌
        /// </summary>
        public void OnCuopai()
        {
            // Setting cuopai first makes sure StopCuopai tears down, since it skips everything
            // while the phase is temp.
            enCurHandleType = HandleType.cuopai;
            StopCuopai();
        }

        private Vector3 mInitPos = Vector3.zero;

        /// <summary>
        /// 让庄家显示出来
        /// </summary>
        public Tween SetZhuangjia(bool isShow, Transform parentTransform, bool isDelay = false)
        {
            // The marker starts at parentTransform's world position converted into this object's
            // parent space. It then tweens to mInitPos over 0.1 s when isDelay is set, or over 0.6
            // s otherwise. Callers get the tween to chain on, or null when the marker is hidden.
            if (isShow == true)
            {
                mZhangJiaImage.gameObject.SetActive(true);

                if (mInitPos == Vector3.zero)
                {
                    mInitPos = new Vector3(-53f, -104f, 0f);
                }
                if (parentTransform != null)
                {
                    mZhangJiaImage.transform.localPosition = transform.parent.InverseTransformPoint(parentTransform.position);
                }
                else
                {
                    mZhangJiaImage.transform.localPosition = new Vector3(-53f, -104f);
                }

                if (isDelay == true)
                {
                    // On completion the marker is set to the same fixed spot again by
                    // ResetZhuangjiaPoistion.
                    return mZhangJiaImage.transform.DOLocalMove(mInitPos, 0.1f).OnComplete(delegate { ResetZhuangjiaPoistion(); });
                }
                else
                {
                    return mZhangJiaImage.transform.DOLocalMove(mInitPos, 0.6f).OnComplete(delegate { ResetZhuangjiaPoistion(); });
                }
            }
            else
            {
                mZhangJiaImage.gameObject.SetActive(false);
            }
            return null;
        }

        /// <summary>
        /// 重置庄家位置
        /// </summary>
        private void ResetZhuangjiaPoistion()
        {
            mZhangJiaImage.transform.localPosition = new Vector3(-53f, -104f);
        }

        /// <summary>
        /// 隐藏庄家
        /// </summary>
        public void HideZhuangjia()
        {
            if (mZhangJiaImage != null)
            {
                mZhangJiaImage.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// 点击搓牌或者拍桌子
        /// </summary>
        private void OnClickCuopaiOrPaizhuozi()
        {
            // realtimeSinceStartup is not affected by Time.timeScale, so the 2-second window holds
            // even while time is scaled.
            mOnclickTimeSecond = Time.realtimeSinceStartup;

            // 自己点击的操作，必须时间差在2秒之内才算是操作，否则需要当做重新开始
            if (enCurHandleType == HandleType.cuopai)
            {
                // In the cuopai phase only a tap more than 0 and at most 2 seconds after the
                // previous one sends the request: taps at 10.0 and 11.5 send, taps at 10.0 and
                // 12.5 do not. The payload is the JSON of a new CS_SUBS_SHOW_LAST_CARD.
                if (mOnclickTimeSecond - mOnclickTimeFirst <= 2f && mOnclickTimeSecond - mOnclickTimeFirst > 0f)
                {
                    StopCoroutine(mCheckCardCor);
                    DominoProto.CS_SUBS_SHOW_LAST_CARD tCpsc = new DominoProto.CS_SUBS_SHOW_LAST_CARD();
                    string tCpscJson = JsonUtility.ToJson(tCpsc);
                    print("send message :" + tCpscJson);
                    UIManager.SendToServerCommonEvent(S2C_MSG_CMD.CMD_GAME_MESSAGE, RootForPointGame.GetInstance().mGameID, 16, tCpscJson);
                }
            }
            else if (enCurHandleType == HandleType.paizhuozi)
            {
                DominoProto.CS_SUBS_SHOW_LAST_CARD tCpsc = new DominoProto.CS_SUBS_SHOW_LAST_CARD();
                string tCpscJson = JsonUtility.ToJson(tCpsc);
                print("send message :" + tCpscJson);
                UIManager.SendToServerCommonEvent(S2C_MSG_CMD.CMD_GAME_MESSAGE, RootForPointGame.GetInstance().mGameID, 16, tCpscJson);
            }
            // Saved after every tap, in any phase, so each tap becomes the reference point for the
            // next one.
            mOnclickTimeFirst = mOnclickTimeSecond;
        }

        /// <summary>
        /// 播放拍桌子
        /// </summary>
        public void PlayPaiZhuoZi(bool IsShowFourthCard, int fourCardCount)
        {
            mIsShowFourthCard = true;

            // Stopping the closing sequence as well keeps it from hiding cards or starting the
            // sort while the slap sequence runs.
            if (mPaizhuoziCor != null) StopCoroutine(mPaizhuoziCor);
            if (mClosingCardCor != null) StopCoroutine(mClosingCardCor);
            // 如果当前玩家在搓牌的阶段，需要停止搓牌，播出拍桌子动画
            if (IsShowFourthCard)
            {
                // This branch hides the big card views and has PlayPaizhuoziCor drop the card into
                // unopened slot 3 and re-sort (IsDropDelay false).
                mBigCardGo.SetActive(false);
                mCuopai2D.SetActive(false);
                mFourthCard.SetActive(false);
                mPaizhuoziCor = StartCoroutine(PlayPaizhuoziCor(false, fourCardCount));
            }
            else
            {
                // This branch leaves the views alone and has the card fly to open slot 3 after the
                // reveal.
                mPaizhuoziCor = StartCoroutine(PlayPaizhuoziCor(true, fourCardCount));
            }
            // PlayPaizhuoziCor runs up to its first yield before this line, and it only sets temp
            // at its end. Until then, a single tap sends the show-last-card request.
            enCurHandleType = HandleType.paizhuozi;

        }

        /// <summary>
        /// 播放搓牌的动画
        /// </summary>
        IEnumerator PlayCuopaiCor(bool type, float dleay = 2f)
        {
            // Timeline: the big card turns on; after 1 s the 2D card gets its face from
            // mFourthCardCount; after mWaitCuopaiTime - 1 (4 s) OpenCard runs; after 1 s
            // mFourthCard shows the card; after mWaitPaizhuoziTime (1 s) the big card turns off
            // and the closing sequence can start. About 7 s in total.
            mIsShowFourthCard = true;

            // 打开大牌动画
            mBigCardGo.SetActive(true);

            enCurHandleType = HandleType.cuopai;

            yield return new WaitForSeconds(1f);

            if (mCuopai2D != null)
            {
                mCuopai2D.SetActive(true);
                // SetHandCardImage also snaps the local player's unopened cards back to their
                // cached positions.
                SetHandCardImage(mCuopai2D.transform.Find("Card").GetComponent<Image>(), mFourthCardCount);

                // 第一下 没有掉落动画
                mBigCardGo.GetComponent<UIPointDragCard>().ResetCard();

                // During this window the phase is cuopai, so a double tap within 2 seconds sends
                // the show-last-card request.
                yield return new WaitForSeconds(mWaitCuopaiTime - 1);

                mBigCardGo.GetComponent<UIPointDragCard>().OpenCard();

                // 等1秒掉牌
                yield return new WaitForSeconds(1f);

                mCuopai2D.SetActive(false);
            }

            if (mFourthCard != null)
            {
                mFourthCard.transform.localPosition = mBigCardOriginPostion;
                mFourthCard.transform.localScale = mFourthCardScale;
                mFourthCard.transform.localRotation = new Quaternion(0f, 0f, 0f, 0f);
                mFourthCard.GetComponent<Image>().enabled = true;
                mFourthCard.transform.GetChild(0).GetComponent<Image>().enabled = true;
                mFourthCard.transform.GetChild(1).GetComponent<Image>().enabled = true;
                mFourthCard.transform.GetChild(2).GetComponent<Image>().enabled = true;
                SetHandCardImage(mFourthCard.GetComponent<Image>(), mFourthCardCount);
                mFourthCard.SetActive(true);
            }


            // During the next wait a single tap sends the request. After that, the temp phase
            // makes StopCuopai do nothing.
            enCurHandleType = HandleType.paizhuozi;

            yield return new WaitForSeconds(mWaitPaizhuoziTime);

            mBigCardGo.SetActive(false);

            if (mIsPaizhuozi == false)
            {
                mClosingCardCor = StartCoroutine(PlayCoseingCor(BigCardAnimationType.disizhangpai, 2f, 0.3f));
            }
            enCurHandleType = HandleType.temp;
            mCheckCardCor = null;
        }

        /// <summary>
        /// 播放放置第四张牌（XiPai仙来）
        /// </summary>
        public void StartShowFourthCard()
        {
            mFanpaiCor = StartCoroutine(ForthCardMove());
        }
        /// <summary>
        /// 播放开牌动画后显示未开的牌堆
        /// </summary>
        /// <returns></returns>
        IEnumerator ForthCardMove()
        {
            // Plays the open animation from its first frame on layer 0, waits 1 s, disables the
            // animator so it no longer drives the cards, then shows every unopened card.
            if (mAnimator.Length > 0 && mAnimator[0] != null)
            {
                mAnimator[0].enabled = true;
                mAnimator[0].Play(dominokaipaiAnimationStr, 0, 0);
            }
            yield return new WaitForSeconds(1f);

            if (mAnimator[0] != null)
            {
                mAnimator[0].enabled = false;
            }

            for (int i = 0; i < mUnOpenPokerArray.Length; i++)
            {
                mUnOpenPokerArray[i].gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// 播放翻第四张牌动作
        /// </summary>
        /// <param name="a">要播放的大牌动画</param>
        /// <param name="b">两张牌分别呈现的时间</param>
        /// <param name="c">第四张牌翻转过程的时间</param>
        /// <returns></returns>
        IEnumerator PlayCoseingCor(BigCardAnimationType animType, float showDelay, float hideDelay)
        {
            // Reveals unopened slot 3 after showDelay. After a further hideDelay it hides the big
            // card views, queues the point text for 2 s later and starts the sort tweens.
            // PlayCuopaiCor calls it with 2 and 0.3.
            if (mAnimator[1] != null)
            {
                mAnimator[1].enabled = true;
                mAnimator[1].Play(animType.ToString(), 0, 0);
            }
            yield return new WaitForSeconds(showDelay);

            // Needs at least four unopened card images.
            mUnOpenPokerArray[3].gameObject.SetActive(true);

            yield return new WaitForSeconds(hideDelay);

            print("动画播放完毕");
            if (mFourthCard != null)
            {
                mFourthCard.SetActive(false);
            }
            if (mAnimator[1] != null)
            {
                mAnimator[1].enabled = false;
            }

            if (mBigCardGo != null)
            {
                mBigCardGo.SetActive(false);
            }

            // Stored as well as shown, so SetResultSpecialPoint can reuse the text for the result
            // panel.
            mSpecialWinText = PokerUtil.GetPointMeaning(mHandCardFromServer.ToArray());
            SetCardTypeAndFee(mSpecialWinText, 2f);
            PlayCardSortAnimation();

            // The handle stays set for 3 more seconds, so StopCuopai and OnDisable can still stop
            // the sequence while the sort tweens play.
            yield return new WaitForSeconds(3f);
            mClosingCardCor = null;
        }

        /// <summary>
        /// 把手牌移动到服务器给出的顺序
        /// </summary>
        private void PlayCardSortAnimation()
        {
            print("mHandCardFromServer : " + mHandCardFromServer.Count + " mCurHandCard :" + mCurHandCard.Count);
            // With no cards in the current hand there is no order to compare against, so nothing
            // moves.
            if (mCurHandCard.Count == 0)
            {
                return;
            }

            // targetIndex[i] is the server position of on-screen card i. Matched entries in the
            // copy are set to -1, so duplicate codes go to different slots. Example: current {5,
            // 7, 2} and server {2, 5, 7} give targets 1, 2, 0. Slots past the current hand map to
            // its last index.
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

            int index = 0;
            // Every card except the last tweens for 0.5 s with OutQuad and is tracked in
            // mTweeners, so ResetPokerInfo and StopCuopai can kill it.
            while (index < mHandCardFromServer.Count - 1)
            {
                Tweener tweener = null;
                tweener = mUnOpenPokerArray[index].rectTransform.DOLocalMove(mOriginCardPostion[targetIndex[index]], 0.5f).OnComplete(delegate
                {
                    mUnOpenPokerArray[index].rectTransform.localPosition = mOriginCardPostion[targetIndex[index]];
                    mTweeners.Remove(tweener);
                    tweener = null;
                }).SetEase(Ease.OutQuad);
                mTweeners.Add(tweener);
                index++;
            }

            // Only the last card's completion shows the point labels and calls OnCuopai, which
            // runs StopCuopai's teardown and, with four server cards, redraws the open row.
            mTweeners.Add(mUnOpenPokerArray[index].rectTransform.DOLocalMove(mOriginCardPostion[targetIndex[index]], 0.5f).SetEase(Ease.OutQuad).OnComplete(delegate
            {
                mUnOpenPokerArray[index].rectTransform.localPosition = mOriginCardPostion[targetIndex[index]];
                showMovieFunc(true, mHandCardFromServer.Count);
                OnCuopai();
            }));

            // The current order is rebuilt from the server order, except with exactly four cards,
            // where it stays empty.
            mCurHandCard.Clear();
            serverCards.Clear();
            if (mHandCardFromServer.Count != 4)
            {
                mHandCardFromServer.ForEach(card => mCurHandCard.Add(card));
            }
        }

        /// <summary>
        /// 找到第一张还不在手里的牌并加入手牌
        /// </summary>
        private int AddNewHandCard(int[] cards)
        {
            // Returns the index of the first code in cards that is not yet in mCurHandCard,
            // appending it and recording it in mFourthCardCount. Returns -1 when every code is
            // already held. Example: held {11, 22}, cards {11, 22, 33} returns 2 and sets
            // mFourthCardCount to 33.
            int newIndex = -1;
            for (int i = 0; i < cards.Length; i++)
            {
                if (mCurHandCard.FindIndex(card => card == cards[i]) == -1)
                {
                    newIndex = i;
                    mCurHandCard.Add(cards[i]);
                    mFourthCardCount = cards[i];
                    break;
                }
            }
            return newIndex;
        }

        private void OnEnable()
        {
            // The listener is added here and removed in OnDisable, so repeated enable cycles do
            // not stack handlers.
            if (mHeadButton != null)
            {
                mHeadButton.onClick.AddListener(OnClickPlayerInfo);
            }
            mIsPaizhuozi = false;

            // 缓存原始位置
            for (int i = 0; i < mUnOpenPokerArray.Length && mIsPlayer; i++)
            {
                // Runs on every enable, so positions set while the object was disabled become the
                // new restore points.
                mOriginCardPostion[i] = mUnOpenPokerArray[i].transform.localPosition;
            }
        }

        private void OnDisable()
        {
            if (mHeadButton != null)
            {
                mHeadButton.onClick.RemoveListener(OnClickPlayerInfo);
            }
            // Disabling empties the card lists, stops every sequence coroutine and hides the big
            // card objects, so the next enable starts idle.
            mCurHandCard.Clear();
            mHandCardFromServer.Clear();
            mTweeners.Clear();
            if (mCheckCardCor != null)
            {
                StopCoroutine(mCheckCardCor);
                mCheckCardCor = null;
            }

            if (mClosingCardCor != null)
            {
                StopCoroutine(mClosingCardCor);
                mClosingCardCor = null;
            }
            if (mPaizhuoziCor != null)
            {
                StopCoroutine(mPaizhuoziCor);
                mPaizhuoziCor = null;
            }
            if (mFanpaiCor != null)
            {
                StopCoroutine(mFanpaiCor);
                mFanpaiCor = null;
            }
            if (mCuopaiGo != null && mCuopaiGo.activeSelf)
            {
                mCuopaiGo.SetActive(false);
            }
            if (mBigCardGo != null && mBigCardGo.activeSelf)
            {
                mBigCardGo.SetActive(false);
            }
        }

        /// <summary>
        /// 处理筹码飞行后显示筹码
        /// </summary>
        void OnDominoChipsShow()
        {
            dominoSetChipsSizeFunc();
        }

        /// <summary>
        /// 设置玩家筹码
        /// </summary>
        /// <param name="a"></param>
        public void SetChipsValue(long chips, bool withAni = false)
        {
            // Without animation, the formatted balance is shown at once and the box is resized.
            // With animation, a nonzero value goes to RootForPointGame's float-text animation with
            // OnDominoChipsShow as the callback, and zero shows the localized all-in text instead.
            if (withAni == false)
            {
                string formattedProceeds = StringUtils.FormatBalanceStr(chips);
                mChipsText.text = formattedProceeds;
                dominoSetChipsSizeFunc();
            }
            // 更新筹码
            else
            {
                // 需要父节点来播动画
                if (chips != 0)
                {
                    RootForPointGame.GetInstance().StartTextFloatAni(chips, mChipsText, false, true, OnDominoChipsShow, 0.5f);
                }
                else
                {
                    mChipsText.text = LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_GAME5_USER_GOLD_ALLIN);
                }
            }
        }

        /// <summary>
        /// 取得玩家筹码
        /// </summary>
        public long GetPlayerChips()
        {
            // Returns 0 and logs an error when SetHandCardInfo has not run yet.
            if (mRoomMember != null)
            {
                return mRoomMember.jetton;
            }
            Debug.LogError("mRoomMember is NULL!!!!");
            return 0L;
        }

        /// <summary>
        /// 取得玩家ID
        /// </summary>
        public string GetUserId()
        {
            if (mRoomMember != null)
            {
                return mRoomMember.id;
            }
            return string.Empty;
        }

        /// <summary>
        /// 得到玩家信息
        /// </summary>
        /// <param name="userChairId"></param>
        public void SetHandCardInfo(ClientProto.RoomMember userChairId)
        {
            mRoomMember = userChairId;
            SetNickName(userChairId.name);
            SetChipsValue(userChairId.jetton);
            int newIcon = 0;
            // A null or empty icon string gives icon 0. Any other value must parse as an integer,
            // or int.Parse throws.
            if (userChairId.icon == null || (userChairId.icon != null && userChairId.icon.Length == 0))
            {
                newIcon = 0;
            }
            else
            {
                newIcon = int.Parse(userChairId.icon);
            }
            mHeadImage.sprite = UIManager.GetImageSpriteByAtlas(newIcon);
            if (mZhangJiaImage != null)
            {
                bool iszhuang = RootForPointGame.GetInstance().IsZhuangJia(mRoomMember.chair);
            }

            // 界面重置
            Sprite targetSprite = RootForPointGame.GetInstance().GetPokerPhotoPath(0);
            // Resets the card slots like ResetPokerInfo but without recoloring or SelectPoker
            // handling, and also hides the countdown.
            for (int i = 0; i < mOpenPokerArray.Length; i++)
            {
                mOpenPokerArray[i].sprite = targetSprite;
                mOpenPokerArray[i].gameObject.SetActive(false);
            }
            for (int i = 0; i < mUnOpenPokerArray.Length; i++)
            {
                mUnOpenPokerArray[i].sprite = targetSprite;
                mUnOpenPokerArray[i].gameObject.SetActive(false);
            }
            for (int i = 0; i < mOpenPokerMaskArray.Length; i++)
            {
                mOpenPokerMaskArray[i].sprite = targetSprite;
                mOpenPokerMaskArray[i].gameObject.SetActive(false);
            }
            mTimeCutdown.gameObject.SetActive(false);
            mCardTypeAndFeeShowTime = -1f;
            if (mCardTypeAndFee != null)
            {
                mCardTypeAndFee.text = string.Empty;
            }
        }

        /// <summary>
        /// 设置存活玩家，由庄家发
        /// </summary>
        /// <param name="cmpPlayer"></param>
        /// <param name="aliveChairIds"></param>
        public void SetAlivePlayerCards(DominoProto.CmpPlayer cmpPlayer, int[] aliveChairIds)
        {
            // Tints unopened card j white when holeCards[j] appears anywhere in cardList, and gray
            // otherwise. holeCards needs at least as many entries as there are unopened card
            // images.
            int[] mCards = cmpPlayer.cardList;
            for (int j = 0; j < mUnOpenPokerArray.Length; j++)
            {
                int k = -1;
                for (int t = 0; t < mCards.Length; t++)
                {
                    if (mCards[t] == cmpPlayer.holeCards[j])
                    {
                        k = j;
                        break;
                    }
                }

                if (k == -1)
                {
                    mUnOpenPokerArray[j].color = mColorCardGray;
                }
                else
                {
                    mUnOpenPokerArray[j].color = mColorCardWhite;
                }
            }

            // Shows the SelectPoker marker on card j when holeCards[j] appears in aliveChairIds.
            // This pass never hides a marker; ResetPokerInfo does that.
            for (int j = 0; j < mUnOpenPokerArray.Length; j++)
            {
                int k = -1;
                for (int x = 0; x < aliveChairIds.Length; x++)
                {
                    if (aliveChairIds[x] == cmpPlayer.holeCards[j])
                    {
                        k = j;
                        break;
                    }
                }
                if (k >= 0)
                {
                    Transform tf = mUnOpenPokerArray[j].transform.Find("SelectPoker");
                    tf.gameObject.SetActive(true);
                }
            }
        }

        /// <summary>
        /// 开始等待倒计时
        /// </summary>
        public void OnStartMovie(int i, int j)
        {
            if (mTimeCutdown != null)
            {
                mTimeCutdown.OnStartMovie(i, j);
            }
        }

        /// <summary>
        /// 显示或隐藏轮空文字
        /// </summary>
        public void ShowWaitText(bool isShow)
        {
            if (mWaitText == null)
            {
                return;
            }
            mWaitText.SetActive(isShow);
        }

        /// <summary>
        /// 设置为四张
        /// </summary>
        public void SetHandCardFourType(int fourType, bool isForce = false)
        {
            // 重设两张牌点数的坐标信息
            mZhangJiaImage.transform.localPosition = new Vector3(-53f, -104f);

            // The chip view always gets the seat count, even for seats whose layout is not moved
            // below.
            mPlayerChip.setWeizhiInfo(fourType);
            // Only the seat whose parent is named PlayerInfo_1 (3) gets the layout moves. fourType
            // 5 uses the left-hand x offsets and any other value the right-hand ones. Example:
            // with fourType 5, open card j sits at x = -328 + 30j, so card 3 lands at -238.
            if (transform.parent.gameObject.name == "PlayerInfo_1 (3)")
            {
                float fourPointXDis = fourType == 5 ? -328 : 60;
                for (int j = 0; j < mOpenPokerArray.Length; j++)
                {
                    mOpenPokerArray[j].transform.localPosition = new Vector3(fourPointXDis + 30f * j, 20f, 0);
                }
                // The send-card animation gets the first open card's new position as the end point
                // for dealt cards.
                mSendCardAnimation.SetFourCardEndPoint(new Vector3(fourPointXDis, mOpenPokerArray[0].transform.localPosition.y, 0));

                // 是不是显示4张大牌的情况
                if (mNeedToBig)
                {
                    // Large layout: cards 133 units apart at y -131, point labels 270 apart. With
                    // fourType 5, card 3 sits at -806 + 399 = -407.
                    fourPointXDis = fourType == 5 ? -806 : 100;
                    for (int j = 0; j < mUnOpenPokerArray.Length; j++)
                    {
                        mUnOpenPokerArray[j].GetComponent<RectTransform>().anchoredPosition = new Vector2(fourPointXDis + 133 * j, -131);
                        mOpenPokerMaskArray[j].GetComponent<RectTransform>().anchoredPosition = new Vector2(fourPointXDis + 133 * j, -131);
                    }


                    fourPointXDis = fourType == 5 ? -736 : 170;
                    for (int j = 0; j < mCardPointText.Length; j++)
                    {
                        mCardPointText[j].transform.parent.GetComponent<RectTransform>().anchoredPosition = new Vector2(fourPointXDis + 270 * j, 56);
                    }
                }
                else
                {
                    // Small layout: cards 100 units apart at y 0, point labels 190 apart at y 135.
                    fourPointXDis = fourType == 5 ? -595 : 60;
                    for (int j = 0; j < mUnOpenPokerArray.Length; j++)
                    {
                        mUnOpenPokerArray[j].transform.localPosition = new Vector3(fourPointXDis + 100 * j, 0, 0);
                        mOpenPokerMaskArray[j].transform.localPosition = new Vector3(fourPointXDis + 100 * j, 0, 0);
                    }

                    fourPointXDis = fourType == 5 ? -550 : 105;
                    for (int j = 0; j < mCardPointText.Length; j++)
                    {
                        mCardPointText[j].transform.parent.localPosition = new Vector3(fourPointXDis + 190 * j, 135);
                    }
                }
            }

            // Only 5 and 7 pick the surprise card spot and the effect transforms. Any other value
            // leaves mCurSpCardTf, mRpStartTf and mRpEndTf unchanged, yet PlayPaizhuoziCor reads
            // them.
            switch (fourType)
            {
                case 5:
                    if (mSurpriseCardPtn5 != null)
                    {
                        mSurpriseCardImg.transform.position = mSurpriseCardPtn5.position;
                    }

                    if (mStartTf != null && mStartTf.Length == 2)
                    {
                        mRpStartTf = mStartTf[0];
                    }

                    if (mEndTf != null && mEndTf.Length == 2)
                    {
                        mRpEndTf = mEndTf[0];
                    }

                    if (mSurpriseCardPtn5 != null)
                    {
                        mCurSpCardTf = mSurpriseCardPtn5;
                    }

                    break;
                case 7:
                    if (mSurpriseCardPtn7 != null)
                    {
                        mSurpriseCardImg.transform.position = mSurpriseCardPtn7.position;
                    }

                    if (mStartTf != null && mStartTf.Length == 2)
                    {
                        mRpStartTf = mStartTf[1];
                    }

                    if (mEndTf != null && mEndTf.Length == 2)
                    {
                        mRpEndTf = mEndTf[1];
                    }

                    if (mSurpriseCardPtn7 != null)
                    {
                        mCurSpCardTf = mSurpriseCardPtn7;
                    }
                    break;
            }
            if (mSurpriseCardImg != null)
            {
                mSurpriseCardImg.gameObject.SetActive(false);
            }
            if (mPsRootGo != null)
            {
                mPsRootGo.SetActive(false);
            }
        }

        /// <summary>
        /// 设置这个玩家是血拼
        /// </summary>
        public void SetPlayerBoom()
        {
            // Grays every unopened card without touching the head image or the card lists.
            for (int j = 0; j < mUnOpenPokerArray.Length; j++)
            {
                mUnOpenPokerArray[j].color = mColorCardGray;
            }
        }

        /// <summary>
        /// 设置玩家筹码
        /// </summary>
        /// <param name="vChip"></param>
        /// <param name="isWin"></param>
        public void SetPlayerChip(long vChip, bool isWin, bool isPersist = false)
        {
            // The cached member's chip count is updated even when there is no label. isPersist
            // selects the animated path of SetChipsValue.
            if (mRoomMember != null)
            {
                mRoomMember.jetton = vChip;
            }

            if (mChipsText != null)
            {
                SetChipsValue(vChip, isPersist);

                // A winner left with 0 chips gets the all-in text, a resized box and the touxiang
                // child of the head image.
                if (isWin == true && vChip == 0)
                {
                    mChipsText.text = LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_GAME5_USER_GOLD_ALLIN);
                    dominoSetChipsSizeFunc();
                    mHeadImage.transform.Find("touxiang").gameObject.SetActive(true);
                }
            }
        }



        /// <summary>
        /// 显示历史记录中玩家的牌
        /// </summary>
        /// <param name="cmpPlayer"></param>
        /// <param name="isBanker">是否是庄家</param>
        /// <param name="isShowResult">是否播放结算面板动画</param>
        public void SetHistoryPlayerCards(DominoProto.hisMemberInfo cmpPlayer, bool isBanker, bool isShowResult = true)
        {
            // Shows one past round. When bIsSet is false, only the name, chip label and hidden
            // point labels change.
            int[] mCards = cmpPlayer.handCards;
            string mHeadIcon = cmpPlayer.icon;
            long mWinPoint = cmpPlayer.winJetton;
            int mChairId = cmpPlayer.iChairId;
            bool mIsSet = cmpPlayer.bIsSet;
            bool mIsPlay = cmpPlayer.bIsPlay;
            Debug.LogError("SetNickName;" + cmpPlayer.name);
            SetNickName(cmpPlayer.name);
            // The chip label shows winJetton here rather than a balance.
            SetChipsValue(mWinPoint);
            showMovieFunc(false, 0);

            //自己已设置
            if (mIsSet == true)
            {
                SetHeadGray(false);

                if (mPlayerChip != null)
                {
                    mPlayerChip.Init(false);
                }
                SetCardTypeAndFee(string.Empty, -1f);
                if (cmpPlayer.feeJetton > 0L )
                {
                    SetCardTypeAndFee(LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_GAME5_FEE).Replace("{MONEY}", cmpPlayer.feeJetton.ToString()), -1f);
                }
                if(isShowResult == true)
                {
                    string tHandCardPoint = PokerUtil.GetPointMeaning(mCards);
                    // The result counts as a win only when winJetton is positive and betState is
                    // not 1, the state this method draws as a fold.
                    mPlayerResult.SetResult(mWinPoint > 0L && !(cmpPlayer.betState == 1), tHandCardPoint);
                }
                int newIcon = 0;
                if (mHeadIcon == null || (mHeadIcon != null && mHeadIcon.Length == 0))
                {
                    newIcon = 0;
                }
                else
                {
                    newIcon = int.Parse(mHeadIcon);
                }
                mHeadImage.sprite = UIManager.GetImageSpriteByAtlas(newIcon);
                if (mZhangJiaImage != null)
                {
                    if (isBanker == true)
                    {
                        mZhangJiaImage.gameObject.SetActive(true);
                    }
                    else
                    {
                        mZhangJiaImage.gameObject.SetActive(false);
                    }
                }
                if(mTimeCutdown != null)
                {
                    mTimeCutdown.gameObject.SetActive(false);
                }

                // betState 1 shows a fold: cards hidden, head gray and the FOLD operation view.
                // Otherwise bIsPlay shows the card faces and points, and if neither applies the
                // cards are hidden and the head is gray.
                if (cmpPlayer.betState == 1)
                {
                    for (int i = 0; i < mUnOpenPokerArray.Length; i++)
                    {
                        mUnOpenPokerArray[i].gameObject.SetActive(false);
                    }
                    SetHeadGray(true);
                    if(mPlayerChip != null)
                    {
                        mPlayerChip.SetOPerationView(ActionType.FOLD);
                    }
                }
                else if (mIsPlay)
                {
                    // Slots past the length of handCards are hidden. The point labels use the
                    // whole handCards array, so with 4 cards both labels show.
                    for (int j = 0; j < mUnOpenPokerArray.Length; j++)
                    {
                        if (j < mCards.Length)
                        {
                            SetHandCardImage(mUnOpenPokerArray[j], mCards[j]);
                            mUnOpenPokerArray[j].gameObject.SetActive(true);
                            SetNewPoints(mCards);
                            showMovieFunc(true, mCards.Length);
                        }
                        else
                        {
                            mUnOpenPokerArray[j].gameObject.SetActive(false);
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
        /// 设置一张牌的图片
        /// </summary>
        private void SetHandCardImage(Image cardImage, int card)
        {
            // Before drawing, the local player's unopened cards snap back to their cached
            // positions, which undoes any sort offset.
            for (int i = 0; i < mUnOpenPokerArray.Length && mIsPlayer; i++)
            {
                mUnOpenPokerArray[i].transform.localPosition = mOriginCardPostion[i];
            }
            // The tens digit picks the PokerUp sprite and the units digit the PokerDown sprite,
            // each at sprite index digit + 1; a 0 digit hides that half. Example: card 30 uses
            // index 4 for PokerUp and hides PokerDown. cardImage needs children named PokerUp,
            // PokerDown and FrontLine.
            int nameNum = card % 10;
            int cardNum = (card / 10) % 10;
            cardImage.sprite = RootForPointGame.GetInstance().GetPokerPhotoPath(1);
            if (cardNum > 0)
            {
                cardImage.gameObject.transform.Find("PokerUp").GetComponent<Image>().enabled = true;
                cardImage.gameObject.transform.Find("PokerUp").GetComponent<Image>().sprite = RootForPointGame.GetInstance().GetPokerPhotoPath(cardNum + 1);
            }
            else
            {
                cardImage.gameObject.transform.Find("PokerUp").GetComponent<Image>().enabled = false;
            }
            if (nameNum > 0)
            {
                cardImage.gameObject.transform.Find("PokerDown").GetComponent<Image>().enabled = true;
                cardImage.gameObject.transform.Find("PokerDown").GetComponent<Image>().sprite = RootForPointGame.GetInstance().GetPokerPhotoPath(nameNum + 1);
            }
            else
            {
                cardImage.gameObject.transform.Find("PokerDown").GetComponent<Image>().enabled = false;
            }
            cardImage.gameObject.transform.Find("FrontLine").GetComponent<Image>().enabled = true;
        }

        /// <summary>
        /// 设置3D牌的贴图
        /// </summary>
        private void SetHandCard3D(GameObject cardGo, int card)
        {
            // Uses the same digit split on the first material of child 0 (tens) and child 1
            // (units). A 0 digit gets texture 8 instead of being hidden.
            int nameNum = card % 10;
            int cardNum = (card / 10) % 10;
            if (cardNum > 0)
            {
                cardGo.transform.GetChild(0).GetComponent<Renderer>().materials[0].mainTexture = RootForPointGame.GetInstance().GetTexture(cardNum + 1);
            }
            else
            {
                cardGo.transform.GetChild(0).GetComponent<Renderer>().materials[0].mainTexture = RootForPointGame.GetInstance().GetTexture(8);
            }
            if (nameNum > 0)
            {
                cardGo.transform.GetChild(1).GetComponent<Renderer>().materials[0].mainTexture = RootForPointGame.GetInstance().GetTexture(nameNum + 1);
            }
            else
            {
                cardGo.transform.GetChild(1).GetComponent<Renderer>().materials[0].mainTexture = RootForPointGame.GetInstance().GetTexture(8);
            }
        }

        private void OnClickPlayerInfo()
        {
            // Works as a toggle: if the profile page is already on top it is hidden; otherwise it
            // is opened and every UIPointProfilePage under it shows mRoomMember.
            LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(AudioId.DOMINO_CLICK);
            // 单人测试
            if (UIManager.GetCurTopPageName().Equals(UIManager.S_POINT_PROFILE))
            {
                // 弹出玩家信息
                GameObject go = UIManager.GetCurTopPage();
                if (go != null)
                {
                    UIPointProfilePage tInfo = go.GetComponent<UIPointProfilePage>();
                    if (tInfo != null)
                    {
                        tInfo.Hide();
                    }
                }
            }
            else
            {
                // 好友或排行榜
                GameObject curGoForBoard = UIManager.OpenPage(UIManager.S_POINT_PROFILE, false);
                if (curGoForBoard != null)
                {
                    UIPointProfilePage[] tInfo = curGoForBoard.GetComponentsInChildren<UIPointProfilePage>();
                    if (tInfo != null)
                    {
                        foreach (var ChairInfo in tInfo)
                        {
                            if (ChairInfo != null)
                            {
                                ChairInfo.Show(mRoomMember);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 设置有冠牌显示的大小牌点数
        /// </summary>
        /// <param name="point"></param>
        public void SetResultSpecialPoint(DominoProto.PotCmpRes point)
        {
            if (mPlayerResult != null)
            {
                // Uses the card type of the first entry in CmpPlayerList, so the list must not be
                // empty, along with the text stored by the reveal sequence.
                mPlayerResult.SetSpecialWin(point.CmpPlayerList[0].cardType, mSpecialWinText);
            }
        }

        /// <summary>
        /// 隐藏结算结果
        /// </summary>
        public void HidePlayerResult()
        {
            if (mPlayerResult != null)
            {
                mPlayerResult.Hide();
            }
        }

        /// <summary>
        /// 设置手牌
        /// </summary>
        private void SetHandcard()
        {
            // Requires the four-slot position cache.
            if (mOriginCardPostion.Length != 4)
            {
                return;
            }
            for (int i = 0; i < mOriginCardPostion.Length; i++)
            {
                // The open cards take the unopened cards' cached positions, which gives the row
                // its server order.
                mOpenPokerArray[i].transform.localPosition = mOriginCardPostion[i];
            }
            if (mHandCardFromServer != null)
            {
                // Draws and shows one open card per server card and hides the matching mask. Slots
                // beyond the server count keep their state.
                for (int i = 0; i < mHandCardFromServer.Count; i++)
                {
                    SetHandCardImage(mOpenPokerArray[i], mHandCardFromServer[i]);
                    mOpenPokerArray[i].gameObject.SetActive(true);
                    mOpenPokerMaskArray[i].gameObject.SetActive(false);
                }
            }
        }

        /// <summary>
        /// 显示手牌点数
        /// </summary>
        public void ShowCardPoints()
        {
            // The labels read mNewPoint, so SetNewPoints must have run for this hand.
            if (mHandCardFromServer != null)
            {
                showMovieFunc(true, mHandCardFromServer.Count);
            }
        }

        /// <summary>
        /// 设置玩家弃牌
        /// </summary>
        public void SetPlayerFold()
        {
            // Cards still in mCurHandCard are drawn face up in their unopened slots before both
            // lists are cleared. The open cards and the head then turn gray.
            if (mCurHandCard.Count > 0)
            {
                for (int i = 0; i < mCurHandCard.Count; i++)
                {
                    SetHandCardImage(mUnOpenPokerArray[i], mCurHandCard[i]);
                }
            }
            mHandCardFromServer.Clear(); // 清除本地缓存的牌数据
            mCurHandCard.Clear();
            SetHeadGray(true);
            for (int i = 0; i < mOpenPokerArray.Length; i++)
            {
                mOpenPokerArray[i].color = mColorCardGray;
            }
        }

        /// <summary>
        /// 改变玩家头像
        /// </summary>
        /// <param name="isGray"></param>
        public void SetPlayerIconEnabled(bool isGray)
        {
            SetHeadGray(isGray);
        }

        /// <summary>
        /// 头像变灰或恢复
        /// </summary>
        private void SetHeadGray(bool isGray)
        {
            if (isGray == true)
            {
                mHeadImage.color = mColorHeadGray;
            }
            else
            {
                mHeadImage.color = mColorCardWhite;
            }
        }

        /// <summary>
        /// 设置玩家昵称
        /// </summary>
        /// <param name="a"></param>
        public void SetNickName(string playerName)
        {
            if (mNickName == null)
            {
                return;
            }
            // Resets to size 24 first so preferredWidth is measured at that size. A name wider
            // than 150 units at 24 drops to size 20.
            mNickName.fontSize = 24;
            mNickName.text = playerName;
            if (mNickName.preferredWidth > 150f)
            {
                mNickName.fontSize = 20;
            }

            nickName = playerName;
        }

        /// <summary>
        /// 取得起牌动画界面
        /// </summary>
        public UIPointSendCardAnimation GetSendCardAnimation()
        {
            return mSendCardAnimation;
        }

        /// <summary>
        /// 重置筹码管理
        /// </summary>
        public void ResetPlayerChip()
        {
            mPlayerChip.ResetChip();
        }

        /// <summary>
        /// 设置玩家操作过的筹码信息
        /// </summary>
        public void SetPlayerAction()
        {
        }

        /// <summary>
        /// 设置单人
        /// </summary>
        public void SetSinglePlayerAction()
        {
        }

        /// <summary>
        /// 飞筹码
        /// </summary>
        public void FlyChipsToWinner(UIPointPlayerChip.ChipData player, long money, bool isGrail = false)
        {
        }

        /// <summary>
        /// 外部关闭骰子动画
        /// </summary>
        public void OnShutDownSaizi()
        {
            // Passes straight to the countdown's Init and does nothing when there is no countdown.
            if (mTimeCutdown != null)
            {
                mTimeCutdown.Init();
            }
        }

        private void OnDestroy()
        {
            // Stops the same four coroutines as OnDisable and releases the lists and references.
            mHeadImage = null;               // 头像
            mZhangJiaImage = null;           // 庄家图片
            mChipsText = null;               // 游戏币
            mTimeCutdown = null;    //  操作倒计时
            mHandCardRoot = null;            // 发牌动画
            mOpenPokerArray = null;          // 信息栏上的已开四张牌
            mUnOpenPokerArray = null;       // 未开的牌堆
            mOpenPokerMaskArray = null;      // 牌推上的黑白牌组
            mHeadButton = null;                  // 点击头像信息
            mPlayerResult = null;         // 玩家牌比赛结果
            mAnimator = null;                // 魔术师抽牌去牌动画
            mPlayerChip = null;                // 筹码管理
            mGetChipsAnimation = null; //玩家得到筹码动画

            mCuopai2D = null;         // 搓牌2d

            if (mCurHandCard != null)
            {
                mCurHandCard.Clear();
                mCurHandCard = null;                   // 当前手里的牌
            }

            if (mHandCardFromServer != null)
            {
                mHandCardFromServer.Clear();
                mHandCardFromServer = null;           // 从服务器发下来的手牌
            }


            mOriginCardPostion = null;             // 手牌的原始坐标

            if (mCheckCardCor != null)
            {
                StopCoroutine(mCheckCardCor);
                mCheckCardCor = null;
            }

            if (mClosingCardCor != null)
            {
                StopCoroutine(mClosingCardCor);
                mClosingCardCor = null;
            }
            if (mPaizhuoziCor != null)
            {
                StopCoroutine(mPaizhuoziCor);
                mPaizhuoziCor = null;
            }
            if (mFanpaiCor != null)
            {
                StopCoroutine(mFanpaiCor);
                mFanpaiCor = null;
            }
            // mCuopaiGo and mBigCardGo are only hidden and released when they are active at this
            // point.
            if (mCuopaiGo != null && mCuopaiGo.activeSelf)
            {
                mCuopaiGo.SetActive(false);
                mCuopaiGo = null;
            }

            if (mBigCardGo != null && mBigCardGo.activeSelf)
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
        /// 取得手牌数量
        /// </summary>
        /// <returns></returns>
        public int GetHandCardCount()
        {
            // The list is null only after OnDestroy, and 0 is returned then.
            if (mHandCardFromServer != null)
            {
                return mHandCardFromServer.Count;
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// 停止搓牌相关的动画
        /// </summary>
        public void StopCuopai()
        {
            // Does nothing while the phase is temp; OnCuopai sets cuopai first to force the
            // teardown. Otherwise it disables the animators, kills the tweens, stops three
            // sequence coroutines, hides the 2D and big fourth cards, and restores the open-card
            // row.
            if (enCurHandleType != HandleType.temp)
            {
                // 停相关动画
                for (int i = 0; i < mAnimator.Length; i++)
                {
                    if (mAnimator[i] != null)
                    {
                        mAnimator[i].enabled = false;
                    }
                }
                if (mTweeners != null)
                {
                    // 关掉事件
                    for (int i = 0; i < mTweeners.Count && mIsPlayer == true; i++)
                    {
                        if (mTweeners[i] != null)
                        {
                            // Same null-before-kill step as ResetPokerInfo, done only for the
                            // local player.
                            Tweener tweener = mTweeners[i];
                            mTweeners[i] = null;
                            if (tweener.IsPlaying() == true)
                            {
                                tweener.Kill(true);
                            }
                        }
                    }

                }

                for (int i = 0; mTweeners != null && i < mTweeners.Count; i++)
                {
                    mTweeners[i].Kill(true);
                }

                mIsShowFourthCard = false;

                // 停动画
                if (mCheckCardCor != null)
                {
                    StopCoroutine(mCheckCardCor);
                    mCheckCardCor = null;
                }

                if (mClosingCardCor != null)
                {
                    StopCoroutine(mClosingCardCor);
                    mClosingCardCor = null;
                }
                if (mPaizhuoziCor != null)
                {
                    StopCoroutine(mPaizhuoziCor);
                    mPaizhuoziCor = null;
                }
                if (mAnimator != null && mAnimator.Length > 1 && mAnimator[1] != null)
                {
                    mAnimator[1].enabled = false;
                }
                // Switching to temp here makes any further call do nothing until a sequence sets a
                // new phase.
                enCurHandleType = HandleType.temp;
                if (mCuopai2D != null)
                {
                    mCuopai2D.SetActive(false);
                }

                if (mFourthCard != null)
                {
                    mFourthCard.SetActive(false);
                }

                // Kill(false) stops the flying card where it is without jumping it to its target.
                // Slot 3 is hidden, then shown again below if it has a face.
                if (mFlyCardTween != null)
                {
                    mFlyCardTween[0].Kill(false);
                    mFlyCardTween[1].Kill(false);
                    if (mOpenPokerArray[3] != null)
                    {
                        mOpenPokerArray[3].gameObject.SetActive(false);
                    }
                }

                if (mSurpriseCardImg != null)
                {
                    mSurpriseCardImg.gameObject.SetActive(false);
                }


                // A sprite different from the reset sprite means SetHandCardImage has drawn a face
                // on this slot, so it is shown again.
                if (mOpenPokerArray.Length == 4 && mOpenPokerArray[3] != null && mOpenPokerArray[3].sprite != RootForPointGame.GetInstance().GetPokerPhotoPath(0))
                {
                    mOpenPokerArray[3].gameObject.SetActive(true);
                }

                if (mPsRootGo != null)
                {
                    mPsRootGo.SetActive(false);
                }

                // 恢复牌顺序
                if (mHandCardFromServer != null && mHandCardFromServer.Count == 4)
                {
                    // With exactly four server cards, the open row is redrawn in server order.
                    SetHandcard();
                }
            }
        }


        #region EndGameAnimation

        /// <summary>
        /// 播放放置四张牌动画（XiPai）
        /// </summary>
        public void PlaySurpriseCard(UIPointPlayerChip.ChipPosSetListener listener, bool bPlayComplete)
        {
        }

        /// <summary>
        /// 播拍桌子的动画，最后一张牌降临
        /// </summary>
        /// <param name="IsDropDelay">是否把牌飞到信息栏上</param>
        /// <param name="FourCardCount">最后一张牌</param>
        IEnumerator PlayPaizhuoziCor(bool IsDropDelay, int FourCardCount)
        {
            // Resets the surprise card to mCurSpCardTf and preloads open slot 3 with the card
            // face. It then moves the effect root from mRpStartTf to mRpEndTf, reveals the card
            // with a squash-and-stretch, and either drops it into the unopened row or flies it to
            // open slot 3.
            LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(AudioId.DOMINO_THROW_CARD);
            if (mPsRootGo != null)
            {
                mPsRootGo.SetActive(false);
            }
            if (mSurpriseCardImg != null)
            {
                mSurpriseCardImg.gameObject.SetActive(false);
                // mCurSpCardTf is set only by SetHandCardFourType with 5 or 7 seats, so that call
                // must come first.
                mSurpriseCardImg.transform.position = mCurSpCardTf.position;
                mSurpriseCardImg.rectTransform.rotation = Quaternion.Euler(mCurSpCardTf.rotation.eulerAngles);
            }
            mOpenPokerArray[3].gameObject.SetActive(false);

            SetHandCardImage(mOpenPokerArray[3], FourCardCount);

            if (mPsRootGo != null)
            {
                mPsRootGo.transform.position = mRpStartTf.position;
                mPsRootGo.transform.localRotation = new Quaternion(mRpStartTf.localRotation.eulerAngles.x, 0, 0, 0);
                // Starts at 1.5 times the end scale's x on all three axes, then shrinks to the end
                // scale over 0.15 s after a 0.3 s delay. An end x of 0.8 starts at 1.2.
                mPsRootGo.transform.localScale = new Vector3(mRpEndTf.localScale.x * 1.5f, mRpEndTf.localScale.x * 1.5f, mRpEndTf.localScale.x * 1.5f);
                mPsRootGo.gameObject.SetActive(true);
                // Both particle systems are stopped before child 1 is played, so it starts from
                // the beginning. Child 0 plays only after the 0.3 s move, and each is stopped and
                // deactivated after its part.
                mPsRootGo.transform.GetChild(0).GetComponent<ParticleSystem>().Stop();
                mPsRootGo.transform.GetChild(1).GetComponent<ParticleSystem>().Stop();
                mPsRootGo.transform.GetChild(1).gameObject.SetActive(true);
                mPsRootGo.transform.GetChild(1).GetComponent<ParticleSystem>().Play();
                mPsRootGo.transform.DOMove(mRpEndTf.position, 0.3f);
                mPsRootGo.transform.DOLocalRotate(mRpEndTf.localRotation.eulerAngles, 0.3f);
                mPsRootGo.transform.DOScale(new Vector3(mRpEndTf.localScale.x * 1f, mRpEndTf.localScale.y * 1f, mRpEndTf.localScale.z * 1f), .15f).SetDelay(.30f);

                yield return new WaitForSeconds(.30f);
                mPsRootGo.transform.GetChild(0).gameObject.SetActive(true);
                mPsRootGo.transform.GetChild(0).GetComponent<ParticleSystem>().Play();
                yield return new WaitForSeconds(0.1f);
                mPsRootGo.transform.GetChild(1).GetComponent<ParticleSystem>().Stop();
                mPsRootGo.transform.GetChild(1).gameObject.SetActive(false);
                if (mSurpriseCardImg != null)
                {
                    SetHandCardImage(mSurpriseCardImg, FourCardCount);
                    mSurpriseCardImg.gameObject.SetActive(true);
                    mSurpriseCardImg.transform.GetChild(3).gameObject.SetActive(true);
                }
                // localScale is set to 1 and each tween's target is computed from it at creation:
                // (0.85, 0.85, 0.7), then (1.1, 1.1, 1.2) after 0.1 s, (0.95, 0.95, 0.85) after
                // 0.12 s, and (1, 1, 1).
                mSurpriseCardImg.transform.localScale = new Vector3(1, 1, 1);
                mSurpriseCardImg.transform.DOScale(new Vector3(mSurpriseCardImg.transform.localScale.x * .85f, mSurpriseCardImg.transform.localScale.y * .85f, mSurpriseCardImg.transform.localScale.z * .7f), 0.1f);
                mSurpriseCardImg.transform.DOScale(new Vector3(mSurpriseCardImg.transform.localScale.x * 1.1f, mSurpriseCardImg.transform.localScale.y * 1.1f, mSurpriseCardImg.transform.localScale.z * 1.2f), .12f).SetDelay(0.1f);
                mSurpriseCardImg.transform.DOScale(new Vector3(mSurpriseCardImg.transform.localScale.x * .95f, mSurpriseCardImg.transform.localScale.y * .95f, mSurpriseCardImg.transform.localScale.z * .85f), 0.15f).SetDelay(.12f);
                mSurpriseCardImg.transform.DOScale(new Vector3(mSurpriseCardImg.transform.localScale.x * 1.0f, mSurpriseCardImg.transform.localScale.y, mSurpriseCardImg.transform.localScale.z), 0.16f);
                yield return new WaitForSeconds(0.3f);
                mPsRootGo.transform.GetChild(0).GetComponent<ParticleSystem>().Stop();
                mPsRootGo.transform.GetChild(0).gameObject.SetActive(false);
            }

            // Drop path: after 1 s the card tweens for 0.5 s onto unopened slot 3's position,
            // scale and rotation. After another 1 s the real slot is shown, the point text is
            // queued for 2 s later and the sort tweens start.
            if (IsDropDelay == false)
            {
                yield return new WaitForSeconds(1f);
                mSurpriseCardImg.transform.GetChild(3).gameObject.SetActive(false);
                mSurpriseCardImg.transform.DOLocalMove(mUnOpenPokerArray[3].transform.localPosition, 0.5f);
                mSurpriseCardImg.transform.DOScale(mUnOpenPokerArray[3].transform.localScale, 0.5f);
                mSurpriseCardImg.transform.DOLocalRotate(mUnOpenPokerArray[3].transform.localRotation.eulerAngles, 0.5f);
                yield return new WaitForSeconds(1f);
                if (mBigCardGo != null)
                {
                    mBigCardGo.SetActive(false);
                }
                mSurpriseCardImg.gameObject.SetActive(false);
                mUnOpenPokerArray[3].gameObject.SetActive(true);
                // Stored for SetResultSpecialPoint as well as displayed.
                mSpecialWinText = PokerUtil.GetPointMeaning(mHandCardFromServer.ToArray());
                SetCardTypeAndFee(mSpecialWinText, 2f);
                PlayCardSortAnimation();
                yield return new WaitForSeconds(3f);
            }

            // Both paths wait 0.8 s here. The drop path arrives already about 5.5 s in, after its
            // 1 s, 1 s and 3 s waits.
            yield return new WaitForSeconds(.8f);

            if (IsDropDelay && mSurpriseCardImg != null)
            {
                // Fly path: waits mWaitSurpriseCardTime - 1, which is 1 s, then moves and rotates
                // the card onto open slot 3 over 1 s.
                yield return new WaitForSeconds(mWaitSurpriseCardTime - 1);

                if (mFlyCardTween == null)
                {
                    mFlyCardTween = new Tweener[2];
                }
                // Kept in mFlyCardTween so StopCuopai can halt the flight midway. The rotate
                // tween's completion clears both slots.
                mFlyCardTween[0] = mSurpriseCardImg.transform.DOLocalMove(mOpenPokerArray[3].transform.localPosition, 1f);
                mFlyCardTween[1] = mSurpriseCardImg.transform.DOLocalRotate(mOpenPokerArray[3].transform.localRotation.eulerAngles, 1f).OnComplete(delegate
                {
                    mFlyCardTween[0] = null;
                    mFlyCardTween[1] = null;
                });

                yield return new WaitForSeconds(1f);

                mSurpriseCardImg.gameObject.SetActive(false);
                mOpenPokerArray[3].gameObject.SetActive(true);
            }

            // Ending in temp means later StopCuopai calls do nothing until a new phase is set.
            enCurHandleType = HandleType.temp;
        }
        #endregion

    
        /// <summary>
        /// 本轮下注筹码
        /// </summary>
        public void SetBetChip(DominoProto.enBetState betState, long chip, bool animate)
        {
            // The bet display turns on only for a positive chip count; zero or less passes false.
            mPlayerChip.SetBetChip(chip > 0, chip, null, animate);
        }
}
}
