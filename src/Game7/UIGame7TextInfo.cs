/*
 * Drives a betting-table info panel: it shows player, bet, limit, period and win/loss values in
 * paired horizontal and vertical text widgets, runs a once-per-second countdown with a colour ramp
 * and tick sound, and shows timed status banners for stop, dealing and result phases. Callers
 * start a countdown with CountForWaite or CountForStart, may adjust or pause it with RectCount and
 * PauseCount, and end it with StopCount, StartDealing or HideForResult. Update reads the flags and
 * deadlines those calls set, using realtime seconds so the clock and countdown do not depend on
 * Time.timeScale. Animated number changes are DOTween tweens kept in TweenerLst so StopTween can
 * kill them all.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

namespace Game7
{
    public class UIGame7TextInfo : MonoBehaviour
    {
        [SerializeField]
        private Text mTitleText;

        [SerializeField]
        private Text mPlayerInfoTextH;

        [SerializeField]
        private Text mPlayerInfoTextV;

        [SerializeField]
        private Text mPlayerNumbTextH;

        [SerializeField]
        private Text mPlayerNumbTextV;

        [SerializeField]
        private Image mPlayerHeadImage;

        [SerializeField]
        private Text mTotalChipsTextH;

        [SerializeField]
        private Text mTotalChipsTextV;

        [SerializeField]
        private Text mConfirmBetTextH;

        [SerializeField]
        private Text mConfirmBetTextV;

        [SerializeField]
        private Text mLimitInfoTextH;

        [SerializeField]
        private Text mLimitInfoTextV;

        [SerializeField]
        private Text mPeriodeTextH;

        [SerializeField]
        private Text mPeriodeTextV;

        [SerializeField]
        private Text mPeriodeLiveText;

        [SerializeField]
        private Text mTimeInfoText;

        [SerializeField]
        private Text mDaojishiInfoTextH;

        [SerializeField]
        private Text mDaojishiInfoTextV;

        [SerializeField]
        private Text mDaojishiStopTextH;

        [SerializeField]
        private Text mDaojishiStopTextV;

        [SerializeField]
        private Text mDaojishiNumTextH;

        [SerializeField]
        private Text mDaojishiNumTextV;

        [SerializeField]
        private Text mWinLoseText;

        [SerializeField]
        private Image mDaojishiLeftImg;

        [SerializeField]
        private Image mDaojishiRightImg;

        [SerializeField]
        private Image mDaojishiQuanImg;

        [SerializeField]
        private Image mDaojishiVerticalBKGImg;

        [SerializeField]
        private GameObject mBuzhidaoshishaRoot;

        /// <summary>
        /// Realtime deadline for the next countdown step; Update advances the count once this has
        /// passed.
        /// </summary>
        private float CurCount;

        /// <summary>
        /// Realtime deadline for the next refresh of the wall-clock text.
        /// </summary>
        private float TimeCount;

        /// <summary>
        /// Countdown band boundaries in seconds: above 40 up to 80 fades green toward yellow, above
        /// 15 up to 40 fades yellow toward red, and 15 or below is solid red. TimeClip[0] is also
        /// the upper limit accepted by RectCount and the full width of the side bars.
        /// </summary>
        private float[] TimeClip = new float[]
        {
            80f,
            40f,
            15f,
            0f
        };

        /// <summary>
        /// Seconds left on the countdown as displayed; it is decremented before display, so a count
        /// started at 30 first shows 29.
        /// </summary>
        private float CurTimeCount = 80f;

        private bool IsChangeColor;

        private bool IsRecetCount;

        private bool IsCount;

        /// <summary>
        /// Set on the first countdown step and cleared when the count runs out, so no tick plays on
        /// the step that starts a fresh count.
        /// </summary>
        private bool IsTick;

        private bool IsTimer;

        private Color ResultStatusBgImgColor = new Color(1f, 0.7607843f, 0f);

        private bool IsResultBgImgColor;

        /// <summary>
        /// Seconds the stop or dealing banner stays up before Update hides it.
        /// </summary>
        private float StartDealingShowTextTime = 3f;

        private bool IsStartDealing;

        /// <summary>
        /// Realtime moment after which Update hides the stop or dealing banner.
        /// </summary>
        private float CountForDealingSHow;

        private Color StartDealingBgImgColor = new Color(0.023529412f, 0.7254902f, 0.7490196f);

        /// <summary>
        /// Every tween started by LetTextNumberJump, held so StopTween can kill them together.
        /// </summary>
        private List<Tweener> TweenerLst = new List<Tweener>();

        /// <summary>
        /// Sets the player head sprite from the account icon, an integer index stored as a string;
        /// a null or empty icon, or missing account info, selects index 0, while a non-numeric icon
        /// makes int.Parse throw.
        /// </summary>
        private void Start()
        {
            if (mPlayerHeadImage)
            {
                int num = 0;
                ClientProto.AccountBaseInfo accountBaseInfo = LoginManager.GetInstance().GetAccountBaseInfo();
                if (accountBaseInfo != null)
                {
                    string icon = accountBaseInfo.icon;
                    if (icon == null || (icon != null && icon.Length == 0))
                    {
                        num = 0;
                    }
                    else
                    {
                        num = int.Parse(icon);
                    }
                }
                Sprite icon2 = UIManager.GetImageSpriteByAtlas(num);
                mPlayerHeadImage.sprite = icon2;
            }
            // After these are cleared, every later colour and width update in Update that is
            // guarded by a check on the left or right image is skipped.
            if (mDaojishiRightImg)
            {
                mDaojishiRightImg = null;
            }
            if (mDaojishiLeftImg)
            {
                mDaojishiLeftImg = null;
            }
        }

        /// <summary>
        /// Shared setup for both countdown kinds: resets the dealing-banner state, arms the step
        /// deadline to now so the next Update performs the first step at once, and shows the
        /// countdown widgets while hiding the stop text. The cur argument is not read here, and
        /// total is taken as-is, so a value above 80 falls outside both colour bands and shows red.
        /// </summary>
        public void StartCount(int cur, int total)
        {
            CountForDealingSHow = 0f;
            IsStartDealing = false;
            CurCount = Time.realtimeSinceStartup;
            IsCount = true;
            CurTimeCount = total;
            mDaojishiInfoTextH.enabled = true;
            mDaojishiInfoTextV.enabled = true;
            if (mDaojishiQuanImg)
            {
                mDaojishiQuanImg.rectTransform.parent.gameObject.SetActive(true);
            }
            mDaojishiNumTextH.enabled = true;
            mDaojishiNumTextV.enabled = true;
            mDaojishiStopTextH.enabled = false;
            mDaojishiStopTextV.enabled = false;
            mBuzhidaoshishaRoot.gameObject.SetActive(true);
            mDaojishiVerticalBKGImg.enabled = true;
        }

        public void SetPeriodeText(string periode)
        {
            if (mPeriodeTextH)
            {
                mPeriodeTextH.text = periode;
            }
            if (mPeriodeTextV)
            {
                mPeriodeTextV.text = periode;
            }
            if (mPeriodeLiveText)
            {
                // The live label gets a localized prefix; the horizontal and vertical labels show
                // the bare period.
                mPeriodeLiveText.text = LocManager.GetInstance().GetText(LocKey.KEY_GAME7_TEXT_PERIODE) + periode;
            }
        }

        /// <summary>
        /// Writes the bet range as "min-max", each end formatted by UIGame7Config.GetKg.
        /// </summary>
        public void SetLimitText(long min, long max)
        {
            if (mLimitInfoTextH)
            {
                mLimitInfoTextH.text = UIGame7Config.GetKg(min) + "-" + UIGame7Config.GetKg(max);
            }
            if (mLimitInfoTextV)
            {
                mLimitInfoTextV.text = UIGame7Config.GetKg(min) + "-" + UIGame7Config.GetKg(max);
            }
        }

        /// <summary>
        /// Jumps the countdown to a new value between 0 and 80 inclusive; values outside that range
        /// are ignored. IsRecetCount forces a step on the next frame without waiting for the
        /// deadline, and that step decrements first, so RectCount(10) shows 9 and may play a tick.
        /// </summary>
        public void RectCount(int count)
        {
            if (TimeClip[0] >= count && count >= TimeClip[3])
            {
                CurTimeCount = count;
                IsRecetCount = true;
                IsCount = true;
            }
        }

        public void CountForWaite(int cur, int total)
        {
            mDaojishiInfoTextH.text = LocManager.GetInstance().GetText(LocKey.KEY_GAME7_TIME_WAITE);
            mDaojishiInfoTextV.text = LocManager.GetInstance().GetText(LocKey.KEY_GAME7_TIME_WAITE);
            StartCount(cur, total);
        }

        public void CountForStart(int cur, int total)
        {
            mDaojishiInfoTextH.text = LocManager.GetInstance().GetText(LocKey.KEY_GAME7_TIME_START);
            mDaojishiInfoTextV.text = LocManager.GetInstance().GetText(LocKey.KEY_GAME7_TIME_START);
            StartCount(cur, total);
        }

        /// <summary>
        /// With animation, the duration argument is used as the tween delay, not as the tween
        /// length.
        /// </summary>
        public void SetConfirmBetText(long chips, bool hasAnim, float duration = 0f)
        {
            if (mConfirmBetTextH && mConfirmBetTextV)
            {
                if (hasAnim)
                {
                    LetTextNumberJump(mConfirmBetTextH, chips, duration, -1f);
                    LetTextNumberJump(mConfirmBetTextV, chips, duration, -1f);
                }
                else
                {
                    mConfirmBetTextH.text = StringUtils.FormatBalanceStr(chips);
                    mConfirmBetTextV.text = StringUtils.FormatBalanceStr(chips);
                }
            }
        }

        /// <summary>
        /// Sets the count to 0 and forces an immediate step; if counting is still enabled that step
        /// takes it to -1, ends the count, calls ShowTipsWithTime0 and shows 0. IsResultBgImgColor
        /// makes that step paint the vertical background with the dealing colour instead of the
        /// countdown colour. The stop banner is then hidden by Update after
        /// StartDealingShowTextTime seconds.
        /// </summary>
        public void StopCount()
        {
            mDaojishiVerticalBKGImg.enabled = true;
            CurTimeCount = 0f;
            IsRecetCount = true;
            IsResultBgImgColor = true;
            mDaojishiInfoTextH.enabled = false;
            mDaojishiInfoTextV.enabled = false;
            if (mDaojishiQuanImg)
            {
                mDaojishiQuanImg.rectTransform.parent.gameObject.SetActive(false);
            }
            mDaojishiNumTextH.enabled = false;
            mDaojishiNumTextV.enabled = false;
            mDaojishiStopTextH.enabled = true;
            mDaojishiStopTextH.text = LocManager.GetInstance().GetText(LocKey.KEY_GAME7_TIME_STOP);
            mDaojishiStopTextH.color = Color.black;
            mDaojishiStopTextV.enabled = true;
            mDaojishiStopTextV.text = LocManager.GetInstance().GetText(LocKey.KEY_GAME7_TIME_STOP);
            mDaojishiStopTextV.color = Color.black;
            mDaojishiVerticalBKGImg.color = StartDealingBgImgColor;
            mBuzhidaoshishaRoot.gameObject.SetActive(true);
            IsStartDealing = true;
            CountForDealingSHow = Time.realtimeSinceStartup + StartDealingShowTextTime;
        }

        /// <summary>
        /// Each number widget is updated only when its matching name widget is also assigned.
        /// </summary>
        public void SetPlayerInfoText(string nickName, long jetton, bool hasAnim, float duration = 0f)
        {
            if (mPlayerInfoTextH)
            {
                mPlayerInfoTextH.text = nickName;
                if (mPlayerNumbTextH)
                {
                    if (hasAnim)
                    {
                        LetTextNumberJump(mPlayerNumbTextH, jetton, duration, -1f);
                    }
                    else
                    {
                        mPlayerNumbTextH.text = StringUtils.FormatBalanceStr(jetton);
                    }
                }
            }
            if (mPlayerInfoTextV)
            {
                mPlayerInfoTextV.text = nickName;
                if (mPlayerNumbTextV)
                {
                    if (hasAnim)
                    {
                        LetTextNumberJump(mPlayerNumbTextV, jetton, duration, -1f);
                    }
                    else
                    {
                        mPlayerNumbTextV.text = StringUtils.FormatBalanceStr(jetton);
                    }
                }
            }
        }

        /// <summary>
        /// Only toggles the step flag; CurCount is not moved, so if the deadline passed while
        /// paused the next frame steps at once.
        /// </summary>
        public void PauseCount(bool pause)
        {
            IsCount = !pause;
        }

        /// <summary>
        /// Zero is treated as a win and shown in green; only negative values turn red.
        /// </summary>
        public void SetWinLose(long winLose = 0L)
        {
            mWinLoseText.text = StringUtils.FormatBalanceStr(winLose);
            if (winLose >= 0L)
            {
                mWinLoseText.color = Color.green;
            }
            else
            {
                mWinLoseText.color = Color.red;
            }
        }

        public void SetTotalBetText(long chips, bool hasAnim, float duration = 0f)
        {
            if (mTotalChipsTextH && mTotalChipsTextV)
            {
                if (hasAnim)
                {
                    LetTextNumberJump(mTotalChipsTextH, chips, 0f, -1f);
                    LetTextNumberJump(mTotalChipsTextV, chips, 0f, -1f);
                }
                else
                {
                    mTotalChipsTextH.text = StringUtils.FormatBalanceStr(chips);
                    mTotalChipsTextV.text = StringUtils.FormatBalanceStr(chips);
                }
            }
        }

        /// <summary>
        /// Animates a text's number from its current value to endCount and returns the tween, or
        /// null when nothing is started. The current value is the text after the last ':' with
        /// commas removed, so "Bet: 1,200" starts from 1200; if that part does not parse, the text
        /// is left unchanged. A jumpTime of -1 selects UIGame7Config.TWEEN_TIME_TEXTJUMP.
        /// </summary>
        private Tweener LetTextNumberJump(Text target, long endCount, float delay = 0f, float jumpTime = -1f)
        {
            if (jumpTime == -1f)
            {
                jumpTime = UIGame7Config.TWEEN_TIME_TEXTJUMP;
            }
            long num = 0L;
            string[] array = target.text.Split(':');
            if (long.TryParse(array[array.Length - 1].Replace(",", string.Empty), out num))
            {
                // The value already matches, so no tween is started and nothing is added to
                // TweenerLst.
                if (num == endCount)
                {
                    return null;
                }
                Tweener tweener = null;
                tweener = DOTween.To(delegate (float val)
                {
                    // Intermediate values are truncated toward zero before formatting.
                    long num2 = (long)val;
                    long result = num2;
                    target.text = StringUtils.FormatBalanceStr(result);
                }, (float)num, (float)endCount, jumpTime).SetDelay(delay).OnComplete(delegate
                {
                    // Writes the exact target at the end, since the float-driven steps can lose
                    // precision on large values.
                    target.text = StringUtils.FormatBalanceStr(endCount);
                });
                TweenerLst.Add(tweener);
                return tweener;
            }
            return null;
        }

        /// <summary>
        /// Switches to the result look: hides the countdown and stop texts and paints the vertical
        /// background with the result colour. CurTimeCount is set to -1 without touching IsCount,
        /// so if counting is still on, the next step leaves colours alone and shows 0, and the step
        /// after that takes 0 to -1 and ends the count.
        /// </summary>
        public void HideForResult()
        {
            mDaojishiVerticalBKGImg.enabled = true;
            CurTimeCount = -1f;
            IsRecetCount = false;
            IsStartDealing = false;
            mDaojishiInfoTextH.enabled = false;
            mDaojishiInfoTextV.enabled = false;
            if (mDaojishiQuanImg)
            {
                mDaojishiQuanImg.rectTransform.parent.gameObject.SetActive(false);
            }
            mDaojishiNumTextH.enabled = false;
            mDaojishiNumTextV.enabled = false;
            mDaojishiStopTextH.enabled = false;
            mDaojishiStopTextV.enabled = false;
            mDaojishiVerticalBKGImg.color = ResultStatusBgImgColor;
            mBuzhidaoshishaRoot.gameObject.SetActive(true);
        }

        /// <summary>
        /// Kills every stored tween and empties the list; null entries are skipped.
        /// </summary>
        public void StopTween()
        {
            print("text info stop tween now");
            for (int i = 0; i < TweenerLst.Count; i++)
            {
                if (TweenerLst[i] != null)
                {
                    TweenerLst[i].Kill();
                }
            }
            TweenerLst.Clear();
        }

        public void SetTitle(string title)
        {
            mTitleText.text = title;
        }

        /// <summary>
        /// Drops the serialized references and the tween list; running tweens are not killed here.
        /// </summary>
        private void OnDestroy()
        {
            mPlayerInfoTextH = null;
            mPlayerInfoTextV = null;
            mPlayerNumbTextH = null;
            mPlayerNumbTextV = null;
            mTotalChipsTextH = null;
            mTotalChipsTextV = null;
            mConfirmBetTextH = null;
            mConfirmBetTextV = null;
            mLimitInfoTextH = null;
            mLimitInfoTextV = null;
            mPeriodeTextH = null;
            mPeriodeTextV = null;
            mTimeInfoText = null;
            mDaojishiInfoTextH = null;
            mDaojishiInfoTextV = null;
            mDaojishiStopTextH = null;
            mDaojishiStopTextV = null;
            mDaojishiNumTextH = null;
            mDaojishiNumTextV = null;
            mDaojishiLeftImg = null;
            mDaojishiRightImg = null;
            mDaojishiQuanImg = null;
            mDaojishiVerticalBKGImg = null;
            mBuzhidaoshishaRoot = null;
            TweenerLst = null;
        }

        /// <summary>
        /// Like StopCount, but shows the dealing text, sets no forced step and does not set
        /// IsResultBgImgColor. If counting is still enabled, the next regular step takes the count
        /// from 0 to -1 and ends it.
        /// </summary>
        public void StartDealing()
        {
            mDaojishiVerticalBKGImg.enabled = true;
            IsRecetCount = false;
            CurTimeCount = 0f;
            IsStartDealing = true;
            CountForDealingSHow = Time.realtimeSinceStartup + StartDealingShowTextTime;
            mDaojishiInfoTextH.enabled = false;
            mDaojishiInfoTextV.enabled = false;
            if (mDaojishiQuanImg)
            {
                mDaojishiQuanImg.rectTransform.parent.gameObject.SetActive(false);
            }
            mDaojishiNumTextH.enabled = false;
            mDaojishiNumTextV.enabled = false;
            mDaojishiStopTextH.enabled = true;
            mDaojishiStopTextH.text = LocManager.GetInstance().GetText(LocKey.KEY_GAME7_TIME_DEALING);
            mDaojishiStopTextH.color = Color.black;
            mDaojishiStopTextV.enabled = true;
            mDaojishiStopTextV.text = LocManager.GetInstance().GetText(LocKey.KEY_GAME7_TIME_DEALING);
            mDaojishiStopTextV.color = Color.black;
            mDaojishiVerticalBKGImg.color = StartDealingBgImgColor;
            mBuzhidaoshishaRoot.gameObject.SetActive(true);
        }

        /// <summary>
        /// Runs three independent jobs each frame: refreshes the clock text once per realtime
        /// second, advances the countdown when its deadline passes or a reset is forced, and hides
        /// the stop or dealing banner once its display time is over.
        /// </summary>
        private void Update()
        {
            if (TimeCount <= Time.realtimeSinceStartup)
            {
                TimeCount = Time.realtimeSinceStartup + 1f;
                mTimeInfoText.text = DateTime.Now.ToString("HH:mm:ss");
            }
            if (IsCount)
            {
                // IsRecetCount lets RectCount and StopCount force a step even when the one-second
                // deadline has not yet passed.
                if (CurCount <= Time.realtimeSinceStartup || IsRecetCount)
                {
                    IsRecetCount = false;
                    // Ticks are heard only in the last 1 to 11 seconds, and only after the first
                    // step of the count has set IsTick.
                    if (1f <= CurTimeCount && CurTimeCount <= 11f && IsTick)
                    {
                        SoundManager.GetInstance().PlayEffect(LocalSound.ROULETTE_TICK);
                    }
                    else
                    {
                        if (!IsTick)
                        {
                            IsTick = true;
                        }
                        if (!IsTimer)
                        {
                            IsTimer = true;
                        }
                    }
                    // A negative count, as set by HideForResult, is not decremented and leaves
                    // colours unchanged for this step.
                    if (CurTimeCount >= 0f)
                    {
                        CurTimeCount -= 1f;
                        if (CurTimeCount < 0f)
                        {
                            IsCount = false;
                            IsTick = false;
                            UIGame7Root.Instance.ShowTipsWithTime0();
                        }
                        IsChangeColor = true;
                        // The next step is one second after this step, not after the previous
                        // deadline, so frame delays accumulate.
                        CurCount = Time.realtimeSinceStartup + 1f;
                    }
                    else
                    {
                        IsChangeColor = false;
                    }
                    // Only raises negatives to 0; the upper bound is the value itself, so there is
                    // no cap.
                    CurTimeCount = Mathf.Clamp(CurTimeCount, 0f, CurTimeCount);
                    mDaojishiNumTextH.text = CurTimeCount + string.Empty;
                    mDaojishiNumTextV.text = CurTimeCount + string.Empty;
                    if (IsChangeColor)
                    {
                        Color color = Color.green;
                        float num = 0f;
                        // Green band: red rises as time runs down. At 60 seconds num = (80 - 60) /
                        // 40 = 0.5, giving (0.5, 1, 0).
                        if (TimeClip[0] >= CurTimeCount && CurTimeCount > TimeClip[1])
                        {
                            color = Color.green;
                            num = 1f * (TimeClip[0] - CurTimeCount) / (TimeClip[0] - TimeClip[1]);
                            color.r = num;
                        }
                        else if (TimeClip[1] >= CurTimeCount && CurTimeCount > TimeClip[2])
                        {
                            color = new Color(1f, 1f, 0f);
                            num = 1f - 1f * (TimeClip[1] - CurTimeCount) / (TimeClip[1] - TimeClip[2]);
                            color.g = num;
                        }
                        else
                        {
                            color = Color.red;
                        }
                        mDaojishiInfoTextH.color = color;
                        if (mDaojishiLeftImg)
                        {
                            mDaojishiLeftImg.color = color;
                        }
                        if (mDaojishiRightImg)
                        {
                            mDaojishiRightImg.color = color;
                        }
                        mDaojishiQuanImg.color = color;
                        mDaojishiNumTextH.color = color;
                        // The first step after StopCount keeps the dealing colour on the vertical
                        // background; later steps follow the countdown colour again.
                        mDaojishiVerticalBKGImg.color = (IsResultBgImgColor ? StartDealingBgImgColor : color);
                        if (IsResultBgImgColor)
                        {
                            IsResultBgImgColor = false;
                        }
                        // Bar width scales with the share of 80 seconds left; at 40 seconds it is
                        // 65 * 0.5 = 32.5.
                        float x = 65f * (CurTimeCount / TimeClip[0]);
                        if (mDaojishiLeftImg)
                        {
                            mDaojishiLeftImg.rectTransform.sizeDelta = new Vector2(x, 18f);
                        }
                        if (mDaojishiRightImg)
                        {
                            mDaojishiRightImg.rectTransform.sizeDelta = new Vector2(x, 18f);
                        }
                    }
                }
            }
            // Only the vertical stop text is hidden here; the horizontal stop text stays enabled.
            if (IsStartDealing && CountForDealingSHow < Time.realtimeSinceStartup)
            {
                mDaojishiStopTextV.enabled = false;
                mDaojishiVerticalBKGImg.enabled = false;
                mBuzhidaoshishaRoot.gameObject.SetActive(false);
                IsStartDealing = false;
            }
        }
    }
}
