/*
 * Drives the texts of a poker table screen: bet and prize chips, bonus, credit, cash, and a
 * ten-row table under mJackPotRoot whose rows follow enJoppyType. It animates them with DOTween
 * count-ups and alpha flashes. Callers push state through SetChipsInfo and SetChipsCount, then
 * call the End*Win methods, which count one text down while the credit counts up over the same
 * time and return that time in seconds. Most animations read the number back out of the Text, so a
 * shown text must stay digits with optional commas and an optional "label:" prefix. Tweens and the
 * row animation coroutine are tracked in fields so Init, StopTweens and OnDestroy can stop them.
 */
using System.Collections;
using DG.Tweening;
using System.Collections.Generic;
using Poker7Proto;
using UnityEngine;
using UnityEngine.UI;

namespace Game6
{
    /// <summary>
    /// Expects its serialized Text and GameObject fields to be wired in the scene; no method checks
    /// them for null.
    /// </summary>
    public class UIGame6Chips : MonoBehaviour
    {
        /// <summary>
        /// Each value is used directly as a child index of mJackPotRoot and as an index into
        /// mJappyValueTexts, so row 0 is RoyalFlush and row 9 is AcePair; JappyBonusAnimation steps
        /// from higher to lower values and wraps from 0 back to AcePair.
        /// </summary>
        public enum enJoppyType
        {
            RoyalFlush = 0,
            FiveOfKind = 1,
            StraightFlush = 2,
            FourOfKind = 3,
            FullHouse = 4,
            Flush = 5,
            Straight = 6,
            ThreeOfKind = 7,
            TwoPair = 8,
            AcePair = 9,
        }

        //Texts
        [SerializeField]
        Text mTFFULText;
        [SerializeField]
        Text mTFCrditText;
        [SerializeField]
        Text mTFBetText;
        [SerializeField]
        Text mBonusShadowText;
        [SerializeField]
        Text mCashText;
        [SerializeField]
        Text mBonusCountText;
        [SerializeField]
        Text mCurCardTypeText;
        [SerializeField]
        Text mJappyPointText;
        /// <summary>
        /// Indexed in parallel with mChipsValueTexts in ResetColor, so mChipsValueTexts must be at
        /// least as long as this array.
        /// </summary>
        [SerializeField]
        Text[] mChipsCountTexts;
        [SerializeField]
        Text[] mChipsValueTexts;
        /// <summary>
        /// SetJappyText writes ten entries, and its colour loop uses each index i as a child index
        /// of mJackPotRoot, so the root needs at least as many children as this array has entries.
        /// </summary>
        [SerializeField]
        Text[] mJappyValueTexts;
        //Objects
        [SerializeField]
        GameObject mJackPotRoot;

        #region ani coroutine
        /// <summary>
        /// Holds the running JappyBonusAnimation started by PlayJappyBonusAnimation, so StopCor and
        /// StopJappyTween can stop it.
        /// </summary>
        private Coroutine mJappyAniCor;
        private Coroutine mJpTextAniCor;
        private Coroutine FullAniCor;
        #endregion ani coroutine

        #region Tween Array

        /// <summary>
        /// Looping flashes from ControlTextFlashing; StopTweens kills these without completing
        /// them.
        /// </summary>
        private List<Tween> mTextFlashingTweenLst;
        private List<Tween> mImgFlashingTweenLst;
        /// <summary>
        /// Number count tweens from LetNumberJump and OnlyWinTextJump; StopTweens kills them with
        /// complete, so each one's OnComplete still writes its exact final number.
        /// </summary>
        private List<Tween> mCountJumpTweenLst;
        /// <summary>
        /// Five slots: 0 is the mJappyPointText flash, 1 and 2 flash the start row of the row
        /// animation, and 3 and 4 flash the row it lands on.
        /// </summary>
        private Tween[] mJappyTween;
        /// <summary>
        /// The looping flash on mBonusShadowText, killed when the shadow value is set back to 0.
        /// </summary>
        private Tween mFullWinTween;

        #endregion Tween Array

        private int mDefaultBlind;
        private int mCurBonusCount;


        /// <summary>
        /// Unity colours take 0..1 floats, so the 0..255 channel values are divided by 255.
        /// </summary>
        private Color TextColor_Yellow = new Color(255 / 255f, 204 / 255f, 51 / 255f);

        /// <summary>
        /// A null chips array blanks every text. Texts past the end of chips are blanked, and chips
        /// past the end of the text array are ignored.
        /// </summary>
        private void SetChipsShow(int[] chips, Text[] chipsTexts, bool addComma)
        {
            if (chips == null)
                for (int i = 0; i < chipsTexts.Length; i++)
                    chipsTexts[i].text = string.Empty;
            else
                for (int i = 0; i < chipsTexts.Length; i++)
                    if (i < chips.Length)
                        SetTextFormat(chips[i], chipsTexts[i], addComma, false);
                    else
                        chipsTexts[i].text = string.Empty;
        }
        void ControlImageFlashing(GameObject targetObj, bool isHide = false)
        {
            // Created on first use, like the other tween lists.
            mImgFlashingTweenLst = mImgFlashingTweenLst ?? new List<Tween>();

            // The target must have a direct child named "Mask" with an Image; the alpha starts at
            // 0 before fading.
            var targetImg = targetObj.transform.Find("Mask").GetComponent<Image>();
            targetImg.enabled = true;
            Color tempColor = targetImg.color;
            targetImg.color = new Color(tempColor.r, tempColor.g, tempColor.b, 0f);

            Tween tempTween = null;
            // A Yoyo loop count of 2 fades 0 to 1 and back to 0, while 3 ends at 1; OnKill then
            // forces the alpha to match in either case.
            tempTween = DOTween.ToAlpha(() => targetImg.color, x => targetImg.color = x, 1f, UIGame6Config.TWEEN_FLASHING_TIME_IMG)
                .SetLoops(isHide ? 2 : 3, LoopType.Yoyo)
                .OnKill(() =>
                {
                    targetImg.color = new Color(targetImg.color.r, targetImg.color.g, targetImg.color.b, isHide ? 0 : 1);
                    mImgFlashingTweenLst.Remove(tempTween);
                    tempTween = null;
                });
        }

        /// <summary>
        /// Reverses the order before display: chips {a, b, c} become {c, b, a}, so the first count
        /// text shows the last value passed. Numbers are shown without commas.
        /// </summary>
        public void SetChipsPrize(params int[] chips)
        {
            int[] tchips = new int[chips.Length];
            for (int i = 0; i < tchips.Length; i++)
            {
                tchips[tchips.Length - 1 - i] = chips[i];
            }
            SetChipsShow(tchips, mChipsCountTexts,  false);
        }
      
        /// <summary>
        /// Drops the Text references during OnDestroy, after the tweens that use them have been
        /// stopped.
        /// </summary>
        private void DestroyText()
        {
            mBonusShadowText = null;
            mCashText = null;
            mBonusCountText = null;
        }

        private void DestroyGameObject()
        {
            mJackPotRoot = null;
        }

        /// <summary>
        /// Chip counts become green and chip values gold, with full alpha; this restores any red or
        /// faded state left by the win methods.
        /// </summary>
        private void ResetColor()
        {
            for (int i = 0; i < mChipsCountTexts.Length; i++)
            {
                mChipsCountTexts[i].color = new Color(0, 238f / 255, 0, 1);
                mChipsValueTexts[i].color = new Color(233f / 255, 179f / 255, 5f / 255);
            }
            mTFFULText.color = Color.white;
            mBonusCountText.color = Color.red;
        }
        IEnumerator ENShadowWin(long value)
        {
            SetShadowBonusValue(value);
            yield return new WaitForSeconds(1.5f);
        }
        /// <summary>
        /// ShowJappyFlashing
        /// </summary>
        private void OnlyJPTextFlash()
        {
            // The slot array is shared with JappyBonusAnimation and StopJappyTween; slot 0 is kept
            // for this flash so StopJappyTween can kill it.
            mJappyTween = mJappyTween ?? new Tween[5];
            mJappyTween[0] = ControlTextFlashing(mJappyPointText, true, UIGame6Config.TWEEN_JPTEXT_TIME);
        }
        public void ShowCash()
        {
            mCashText.gameObject.SetActive(true);
        }
      
        /// <summary>
        /// SetEachJappyChips
        /// </summary>
        private void SetJappyText(int[] values)
        {
            // The order is reversed: values[10] goes to text 0 and values[1] to text 9. values[0]
            // is never shown, so the array needs at least 11 entries.
            mJappyValueTexts[0].text = StringUtils.FormatBalanceStr(values[10]);
            mJappyValueTexts[1].text = StringUtils.FormatBalanceStr(values[9]);
            mJappyValueTexts[2].text = StringUtils.FormatBalanceStr(values[8]);
            mJappyValueTexts[3].text = StringUtils.FormatBalanceStr(values[7]);
            mJappyValueTexts[4].text = StringUtils.FormatBalanceStr(values[6]);
            mJappyValueTexts[5].text = StringUtils.FormatBalanceStr(values[5]);
            mJappyValueTexts[6].text = StringUtils.FormatBalanceStr(values[4]);
            mJappyValueTexts[7].text = StringUtils.FormatBalanceStr(values[3]);
            mJappyValueTexts[8].text = StringUtils.FormatBalanceStr(values[2]);
            mJappyValueTexts[9].text = StringUtils.FormatBalanceStr(values[1]);

            // Rows alternate colours: even rows are yellow and odd rows white, applied to both the
            // value text and the row's own Text on mJackPotRoot.
            for (int i = 0; i < mJappyValueTexts.Length; i++)
            {
                if (i % 2 == 0)
                {
                    mJackPotRoot.transform.GetChild(i).GetComponent<Text>().color = TextColor_Yellow;

                    mJappyValueTexts[i].color = TextColor_Yellow;
                }
                else
                {
                    mJappyValueTexts[i].color = Color.white;
                    mJackPotRoot.transform.GetChild(i).GetComponent<Text>().color = Color.white;
                }
            }
        }

        /// <summary>
        /// Uses the same reversed mapping as SetJappyText, but each value counts from the number
        /// currently shown. Only the value texts are recoloured, not the row labels.
        /// </summary>
        private void SetJappyTextWithAni(int[] values)
        {
            for (int i = 0; i < mJappyValueTexts.Length; i++)
            {
                if (i % 2 == 0)
                {
                    mJappyValueTexts[i].color = TextColor_Yellow;
                }
                else
                {
                    mJappyValueTexts[i].color = Color.white;
                }
            }
            LetNumberJump(values[10], mJappyValueTexts[0], true, false, null, 0.0f);
            LetNumberJump(values[9], mJappyValueTexts[1], true, false, null, 0f);
            LetNumberJump(values[8], mJappyValueTexts[2], true, false, null, 0f);
            LetNumberJump(values[7], mJappyValueTexts[3], true, false, null, 0f);
            LetNumberJump(values[6], mJappyValueTexts[4], true, false, null, 0f);
            LetNumberJump(values[5], mJappyValueTexts[5], true, false, null, 0f);
            LetNumberJump(values[4], mJappyValueTexts[6], true, false, null, 0f);
            LetNumberJump(values[3], mJappyValueTexts[7], true, false, null, 0f);
            LetNumberJump(values[2], mJappyValueTexts[8], true, false, null, 0f);
            LetNumberJump(values[1], mJappyValueTexts[9], true, false, null, 0f);
        }

        /// <summary>
        /// Counts a Text from its shown number to count over a fixed time. A jumpTime of -1 means
        /// the default TWEEN_PLAY_TIME, and preTime is a delay before the count starts.
        /// </summary>
        void LetNumberJump(long count, Text targetText, bool showComma, bool showEmptyZero, UIGame6Config.CountJumpDelegate onCountJumpEvent, float preTime, float jumpTime = -1)

        {
            if (jumpTime == -1)
                jumpTime = UIGame6Config.TWEEN_PLAY_TIME;
            long curCount = -1;
            // Only the part after the last ':' is parsed, and the pieces are passed on so the
            // prefix is rebuilt. For example, "CASH: 1,200" gives a start value of 1200.
            string[] strs = targetText.text.Split(new char[] { ':' });
            // If the current text is not a number, such as an empty string, nothing is animated
            // and the text stays as it is; SetBonusText seeds "0" for this reason.
            if (long.TryParse(strs[strs.Length - 1].Replace(",", string.Empty), out curCount))
            {
                mCountJumpTweenLst = mCountJumpTweenLst ?? new List<Tween>();

                // The tween runs on a float, so large values lose precision along the way;
                // OnComplete writes the exact target at the end.
                Tween tempTween = DOTween.To(
                    x => {
                        long t = (long)Mathf.Floor(x);

                        SetTextFormat(t, targetText, showComma, showEmptyZero, strs);
                        if (onCountJumpEvent != null)
                            onCountJumpEvent();
                    },
                    curCount, count, jumpTime)
                 .SetDelay(preTime)
                 .OnComplete(() =>
                 {
                     SetTextFormat(count, targetText, showComma, showEmptyZero, strs);
                 });
                mCountJumpTweenLst.Add(tempTween);
            }
        }


        /// <summary>
        /// OnlyWinJumpCount
        /// </summary>
        private float OnlyWinTextJump(long targetCount, Text targetText, bool isAddComma, bool isAddLeftZero, UIGame6Config.CountJumpDelegate onCountJumpEvent, float preTime, float jumpTime = -1)
        {
            // The tween runs at 100 units a second per stage, so the time grows with the size of
            // the change. Returns that time, or 0 when there is no change or the text cannot be
            // parsed.
            float idleTime = 0;
            long curCount = -1;
            string[] strs = targetText.text.Split(new char[] { ':' });
            if (long.TryParse(strs[strs.Length - 1].Replace(",", string.Empty), out curCount))
            {
                // tCount is the absolute difference between the shown value and the target.
                long tCount = curCount - targetCount > 0 ? curCount - targetCount : targetCount - curCount;
                List<float> tempList = new List<float>();
                // Each stage takes the low three digits of the remainder. If those are under 100
                // and the remainder is at least 1000, the stage takes 1000 plus them instead. The
                // stage is subtracted, then the remainder is divided by 10, so stage i counts in
                // units of 10^i. For a difference of 1234, stage 0 takes 234 (2.34 s), leaving
                // 1000 and then 100; stage 1 takes 100, which is 1.0 s worth 1000, for 3.34 s in
                // all.
                for (; tCount > 0; tCount /= 10)
                {
                    long t = tCount % 1000;
                    // For a difference under 100, every stage is 0, so idleTime stays 0 and the
                    // tween ends at once with OnComplete writing the target. The list is empty
                    // only for a difference of 0.
                    if (t < 100)
                        t = tCount >= 1000 ? 1000 + t : 0;
                    idleTime += t / 100f;
                    tempList.Add(t / 100f);
                    tCount -= t;
                }

                if (tempList.Count > 0)
                {
                    // A looping chip sound starts here and is ended in OnComplete. StopTweens
                    // kills count tweens with complete, so that end call also runs when they are
                    // stopped early.
                    LMMonoSingleton<SoundManager>.GetInstance().PlayEffectLoopStart(LMMonoSingleton<LocManager>.GetInstance().GetSevenPokerClipString(SevenPokerSound.SevenPoker_CHIPS_MOVETO_TABLE));
                    Debug.Log("all time is " + idleTime);
                    mCountJumpTweenLst = mCountJumpTweenLst ?? new List<Tween>();
                    long nowCurCount = 0;
                    // The tween goes from 0 to idleTime over idleTime seconds with a linear ease,
                    // so x is the elapsed time in seconds after the delay.
                    Tween tempTween = DOTween.To(
                     x =>
                     {
                         float tTime = x;
                         // Within stage 0, x seconds are worth x*100. Later stages add their
                         // elapsed seconds times 10^i*100. For a difference of 5000, the stages
                         // are 10 s (1000) and 4 s (4*10*100 = 4000).
                         if (tTime <= tempList[0])
                         {
                             nowCurCount = (long)(tTime * 100f);
                         }
                         else
                         {
                             tTime = tTime - tempList[0];
                             nowCurCount = (long)(tempList[0] * 100);
                             for (int i = 1; tTime > 0 && i < tempList.Count; i++)
                             {

                                 nowCurCount +=(long)(tTime > tempList[i] ? tempList[i] * Mathf.Pow(10, (i)) * 100 : tTime * Mathf.Pow(10, (i)) * 100);
                              
                                 tTime = tTime - tempList[i];
                             }
                         }
                         // The progress is applied in whichever direction leads to the target and
                         // clamped so it never passes it.
                         if (curCount > targetCount)
                         {
                             nowCurCount = curCount - nowCurCount;
                             if (nowCurCount < targetCount)
                             {
                                 nowCurCount = targetCount;
                             }
                         }
                         else if (curCount < targetCount)
                         {
                             nowCurCount = curCount + nowCurCount;

                             if (nowCurCount > targetCount)
                             {
                                 nowCurCount = targetCount;
                             }
                         }
                         SetTextFormat(nowCurCount, targetText, isAddComma, isAddLeftZero, strs); 
                         if (onCountJumpEvent != null)
                             onCountJumpEvent();
                     },
                        0, idleTime, idleTime)
                     .SetDelay(preTime).SetEase(Ease.Linear)
                    .OnComplete(() =>
                    {
                        SetTextFormat(targetCount, targetText, isAddComma, isAddLeftZero, strs);
                        LMMonoSingleton<SoundManager>.GetInstance().PlayEffectLoopEnd();
                    });
                    mCountJumpTweenLst.Add(tempTween);
                }
                else
                {
                    SetTextFormat(targetCount, targetText, isAddComma, isAddLeftZero, strs);
                    return 0;
                }
            }
            return idleTime;
        }

        public void PlayJappyBonus(enJoppyType startType, enJoppyType jappyType, long jappyCount, System.Action soundAction)
        {
            PlayJappyBonusAnimation(startType, jappyType, jappyCount, soundAction);
        }


        /// <summary>
        /// A count of -1 or 0 blanks the bonus text. With isJump, jumpTime is passed to
        /// LetNumberJump as the delay before counting, not as the duration.
        /// </summary>
        private void SetBonusText(int bnsCount, bool isJump, float jumpTime)
        {
            if (bnsCount == -1 || bnsCount == 0)
                mBonusCountText.text = string.Empty;
            else
            {
                if (isJump)
                {
                    // An empty text cannot be parsed by LetNumberJump, so "0" is seeded to give
                    // the count a starting value.
                    if (mBonusCountText.text.CompareTo(string.Empty) == 0)
                        mBonusCountText.text = "0";
                    LetNumberJump(bnsCount, mBonusCountText, false, false, null, jumpTime);
                    
                }
                else
                {
                    SetTextFormat(bnsCount, mBonusCountText, false, false);
                }

            }
        }

        public void SetBonus(int bnsCount, bool isJump, float jumpTime)
        {
            SetBonusText(bnsCount, isJump,jumpTime);
        }

        /// <summary>
        /// Sums the bets and keeps the last one. For example, betList {5, 10} gives a bonus of
        /// (5+10)*10 = 150, and the row values are multiplied by lastBet * count = 10*2 = 20.
        /// </summary>
        public void SetChipsCount(Poker7GameState state, bool isAni, int[] betList)
        {
            int totalBet = 0;
            int lastBet = 0;
            if (betList != null)
            {
                for (int i = 0; i < betList.Length; i++)
                {
                    totalBet += betList[i];
                    lastBet = betList[i];
                }
            }
            totalBet *= 10;
            switch (state)
            {
                // In these states betList.Length is read, so betList must not be null.
                case Poker7GameState.enGameState_sendCard_1:
                case Poker7GameState.enGameState_waitBet_2:
                    SetChipsShow(betList, mChipsValueTexts, true);
                    SetBonus(totalBet, isAni, 0f);
                    SetJappyValue(betList.Length, enJoppyType.FourOfKind, isAni, lastBet);
                    break;
                case Poker7GameState.enGameState_sendCard_2:
                case Poker7GameState.enGameState_waitBet_3:
                case Poker7GameState.enGameState_sendCard_3:
                case Poker7GameState.enGameState_waitBet_4:
                case Poker7GameState.enGameState_sendCard_4:
                case Poker7GameState.enGameState_waitCompareCard:
                    SetChipsShow(betList, mChipsValueTexts, true);
                    SetBonus(totalBet, isAni, 0f);
                    SetJappyValue(betList.Length, enJoppyType.FullHouse, isAni, lastBet);
                    break;
                // Every other state, including the enGameState_noStart that Init uses with a null
                // list, sets the multiplier to 1, blanks the chip values and clears the bonus.
                default:
                    SetJappyValue(-1, enJoppyType.FullHouse, isAni, 1);
                    SetChipsShow(betList, mChipsValueTexts, true);
                    SetBonus(-1, false, 0f);
                    break;
            }
        }

        /// <summary>
        /// The label goes on mTFBetText itself. GetComponentsInChildren returns the object's own
        /// Text first, so index 1 is the first Text below it, which gets the value: "5" shows "5X",
        /// and a null or empty value shows "error".
        /// </summary>
        public void SetTFBetValue(string value)
        {
            mTFBetText.text = LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KET_GAME6_TEXT_BET);
            mTFBetText.GetComponentsInChildren<Text>()[1].text = string.IsNullOrEmpty(value) ? "error" : value + "X";
        }
        /// <summary>
        /// CountJumpToChips
        /// </summary>
        public float SetJappyWin(long num, int index)
        {
            // long.Parse throws if the row text is not a number. The row counts down by num,
            // stopping at 0: "1,000" with num 300 counts to 700 over 3 s, and that time is
            // returned.
            long curChips = long.Parse(mJappyValueTexts[index].text.Replace(",", string.Empty));
            curChips = curChips - num >= 0 ? curChips - num : 0;
            mTFCrditText.text = LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_GAME6_TEXT_CRDIT);
            mJappyValueTexts[index].color = Color.red;
            return OnlyWinTextJump(curChips, mJappyValueTexts[index], true, false, null, 0, -1);
        }      

        public void HideCash()
        {
            mCashText.gameObject.SetActive(false);
        }

        /// <summary>
        /// Same as SetJappyWin, but on the prize count texts; the counted text is rewritten with
        /// commas even though SetChipsPrize shows these without them.
        /// </summary>
        public float SetChipsPrizeWin(long num, int index)
        {
            long curChips = long.Parse(mChipsCountTexts[index].text.Replace(",", string.Empty));
            curChips = curChips - num >= 0 ? curChips - num : 0;
            mTFCrditText.text = LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_GAME6_TEXT_CRDIT);
            return OnlyWinTextJump(curChips, mChipsCountTexts[index], true, false, null, 0, -1);
        }
        public void SetCardType(enJoppyType type,long num)
        {
            // The enum value picks both the row label on mJackPotRoot and its value text; the
            // label keeps flashing until StopTweens kills it.
            Text temp = mJackPotRoot.transform.GetChild((int)type).GetComponent<Text>();
            SetTextFormat(num, mJappyValueTexts[(int)type], true, false);
            mJappyValueTexts[(int)type].color = Color.red;


            ControlTextFlashing(temp, true, -1);
        }
      
        /// <summary>
        /// ShowJappy
        /// </summary>
        public void SetJappyValue(int chips, enJoppyType type, bool isAni, int curBlind)
        {
            // The multiplier is 1 when chips is -1, and otherwise curBlind * chips. Every base
            // amount in the root's JippyWinArray is scaled by it, so that array needs at least 11
            // entries for SetJappyText. The type argument does not change the result.
            int[] tMoneyType = new int[UIGame6Root.GetInstance().JippyWinArray.Length];
            int tChips = (chips == -1) ? 1 : curBlind * chips;
            for (int i = 0; i < tMoneyType.Length; i++)
            {
                tMoneyType[i] = UIGame6Root.GetInstance().JippyWinArray[i] * tChips;
            }
            if (isAni)
                SetJappyTextWithAni(tMoneyType);
            else
                SetJappyText(tMoneyType);
        }

        public void SetCash(long num, bool isJump)
        {
            SetPlayerCash(num, isJump);
        }

        private void SetPlayerCash(long count, bool isJump)
        {
            // Negative amounts are shown as 0.
            count = count > 0 ? count : 0;
            // The animated path keeps whatever prefix the text already has, split on ':'. The
            // plain path always writes the "CASH: " prefix itself.
            if (isJump)
                LetNumberJump(count, mCashText, true, false, null, 0, -1);
            else
                mCashText.text = "CASH: " + StringUtils.FormatBalanceStr(count);
        }
        /// <summary>
        /// Joins every piece but the last, dropping the ':' separators, then adds ": " and the
        /// value. ["CASH", " 1,200"] with "1,500" gives "CASH: 1,500", and a single piece gives
        /// just the value.
        /// </summary>
        private void SetTargetTextLetfValue(string[] letStr, Text letText, string rightStr)
        {
            if (letStr.Length != 1)
            {
                letText.text = string.Empty;
                for (int i = 0; i < letStr.Length - 1; i++)
                {
                    letText.text += letStr[i];
                }
                letText.text = letText.text + ": " + rightStr;
            }
            else
            {
                letText.text = rightStr;
            }
        }
        /// <summary>
        /// showEmptyZero wins over showComma and pads to nine digits, so 1234 becomes "000001234";
        /// showComma uses StringUtils.FormatBalanceStr.
        /// </summary>
        private void SetTextFormat(long count, Text targetText, bool showComma, bool showEmptyZero, string[] strs = null)
        {
            string str = string.Empty;
            if (showEmptyZero)
                str = count.ToString().PadLeft(9, '0');
            else if (showComma)
                str = StringUtils.FormatBalanceStr(count);
            else
                str = count.ToString();
            if (strs != null && strs.Length != 0)
                SetTargetTextLetfValue(strs, targetText, str);
            else
                targetText.text = str;

        }

        /// <summary>
        /// The text is set to alpha 0 and fades to 1 in Yoyo loops. isLoop gives endless loops;
        /// otherwise there is one fade-in. A playTime of -1 means TWEEN_FLASHING_TIME_TEXT.
        /// </summary>
        private Tween ControlTextFlashing(Text targetText, bool isLoop = true, float playTime = -1)
        {
            mTextFlashingTweenLst = mTextFlashingTweenLst ?? new List<Tween>();
            playTime = playTime == -1 ? UIGame6Config.TWEEN_FLASHING_TIME_TEXT : playTime;
            // The colour is taken before the alpha is zeroed, so OnComplete restores the same RGB
            // at full alpha.
            Color tempColor = targetText.GetComponent<Text>().color;
            targetText.GetComponent<Text>().color = new Color(tempColor.r, tempColor.g, tempColor.b, 0f);
            Tween flashTween = null;
            flashTween = DOTween.ToAlpha(() => targetText.GetComponent<Text>().color
            , x => targetText.GetComponent<Text>().color = x, 1f, playTime)
                .SetLoops(isLoop ? -1 : 1, LoopType.Yoyo)
                .OnComplete(() =>
                {
                    targetText.GetComponent<Text>().color = new Color(tempColor.r, tempColor.g, tempColor.b, 1f);
                    if (mTextFlashingTweenLst != null && mTextFlashingTweenLst.Contains(flashTween))
                    {
                        mTextFlashingTweenLst.Remove(flashTween);
                        flashTween = null;
                    }
                });
            mTextFlashingTweenLst.Add(flashTween);

            return flashTween;
        }

        /// <summary>
        /// Loads a full status snapshot: credit without animation, the FUL rank fixed at 1 ("A"),
        /// prizes, bets for the current state, no shadow bonus, and cash.
        /// </summary>
        public void SetChipsInfo(SC_SUBS_GAME_STATUS data)
        {
            SetTFCrditValue(data.nowPlayer.totalJetton, false, true);
            SetFulShow(1);
            SetChipsPrize(data.bBet);
            SetChipsCount(data.gameStatus, false, data.nowPlayer.betLists);
            SetShadowBonusValue(0);
            SetCash(data.nowPlayer.allPacketJetton, false);
        }

        public void SetFulShow(int value)
        {
            // The value is taken modulo 13: 1 shows "A", 11 "J", 12 "Q" and 0 "K", so 14 shows "A"
            // and 26 shows "K". Other results show as digits, and a negative input gives a
            // negative remainder.
            string tempValue = (value % 13).ToString();
            switch (tempValue)
            {
                case "1":
                    tempValue = "A";
                    break;
                case "11":
                    tempValue = "J";
                    break;
                case "12":
                    tempValue = "Q";
                    break;
                case "0":
                    tempValue = "K";
                    break;
                default:
                    break;
            }
            SetTFFulValue(tempValue);
        }
        void Start()
        {
        }

        void Update()
        {
        }

        void OnDestroy()
        {
            // Tweens are stopped first because StopJappyTween still reads mJackPotRoot and
            // mJappyPointText, which the next two calls null out.
            StopTweens();
            DestroyText();
            DestroyGameObject();
            StopCor();
        }

        /// <summary>
        /// Stops coroutines and tweens before touching any text, so a running count cannot
        /// overwrite the reset values. resetChips false keeps the current chip and row texts.
        /// </summary>
        public void Init(bool resetChips = true)
        {
            mCurBonusCount = 0;
            mDefaultBlind = 0;
            StopCor();
            StopTweens();
            HideAllChipsMask();
            // Hides the point text by zeroing only its alpha; OnlyJPTextFlash later fades it in
            // again.
            mJappyPointText.color = new Color(mJappyPointText.color.r, mJappyPointText.color.g, mJappyPointText.color.b, 0);
            if (resetChips)
                SetChipsCount(Poker7GameState.enGameState_noStart, false, null);
            ResetColor();
        }

        private void StopCor()
        {
            if (mJappyAniCor != null)
            {
                this.StopCoroutine(mJappyAniCor);
                mJappyAniCor = null;
            }
            if (mJpTextAniCor != null)
            {
                this.StopCoroutine(mJpTextAniCor);
                mJpTextAniCor = null;
            }
            if (FullAniCor != null)
            {
                this.StopCoroutine(FullAniCor);
                FullAniCor = null;
            }
        }
      
        /// <summary>
        /// ShowShadowFlashing
        /// </summary>
        private void PriSetShadowBonusValue(long num)
        {
           

            // Zero kills the flash and blanks the text. Any other value writes the plain number
            // and starts a new endless flash.
            if (num == 0)
            {
                if (mFullWinTween != null)
                    mFullWinTween.Kill();
                mBonusShadowText.text = string.Empty;
            }
            else
            {
                mBonusShadowText.text = num + string.Empty;
                mFullWinTween = ControlTextFlashing(mBonusShadowText, true);
            }
        }

        IEnumerator JappyBonusAnimation(enJoppyType startType, enJoppyType jappyType, long jappyCount, System.Action soundAction)
        {
            // Splits the total time evenly across the mask steps. For example, if
            // TWEEN_JAPPY_COUNT were 2, with startType 4 and jappyType 1 the divisor is 20 + 6 + 1
            // = 27.
            float waitTimes = UIGame6Config.TWEEN_JAPPY_TIME_ALL / (10f * UIGame6Config.TWEEN_JAPPY_COUNT + (10 - (int)startType) + (int)jappyType);
            mJappyTween = mJappyTween ?? new Tween[5];
            Text mStartText = mJackPotRoot.transform.GetChild((int)startType).GetComponent<Text>();
            Text mJappyEffectText = mJackPotRoot.transform.GetChild((int)jappyType).GetComponent<Text>();

            mJappyTween[1] = ControlTextFlashing(mStartText, true, -1f);
            mJappyTween[2] = ControlTextFlashing(mStartText.transform.GetChild(0).GetComponent<Text>(), true, -1f);
            mJappyTween[3] = null;
            mJappyTween[4] = null;
            LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(LMMonoSingleton<LocManager>.GetInstance().GetSevenPokerClipString(SevenPokerSound.SevenPoker_JIPPY_LOOP));
            bool isCount = false;
            // The loop runs TWEEN_JAPPY_COUNT full laps, then one more pass (j equal to the count)
            // that stops on jappyType.
            for (int j = 0; j <= UIGame6Config.TWEEN_JAPPY_COUNT; j++)
            {
                isCount = j == UIGame6Config.TWEEN_JAPPY_COUNT;
                enJoppyType type = startType;
                while (true)
                {
                    // A row is highlighted by setting its Mask to half alpha for one step, then
                    // clearing it.
                    mJackPotRoot.transform.GetChild((int)type).transform.Find("Mask").GetComponent<Image>().color = new Color(1, 1, 1, 0.5f);
                    yield return new WaitForSeconds(waitTimes);
                    mJackPotRoot.transform.GetChild((int)type).transform.Find("Mask").GetComponent<Image>().color = new Color(1, 1, 1, 0f);
                    if (isCount)
                    {
                        // On the last pass, the walk stops on jappyType and leaves its mask at
                        // half alpha. If that row is not the start row, its label and first child
                        // also start flashing in slots 3 and 4.
                        if (type == jappyType)
                        {
                            mJackPotRoot.transform.GetChild((int)type).transform.Find("Mask").GetComponent<Image>().color = new Color(1, 1, 1, 0.5f);
                            if (mStartText != mJappyEffectText)
                            {
                                mJappyTween[3] = ControlTextFlashing(mJappyEffectText, true, -1f);
                                mJappyTween[4] = ControlTextFlashing(mJappyEffectText.transform.GetChild(0).GetComponent<Text>(), true, -1f);
                            }
                            break;
                        }
                    }
                    else
                    {
                        // A full lap ends on the row one above the start, because the walk goes
                        // downward. For start 4 that visits 4, 3, 2, 1, 0, 9, 8, 7, 6, 5, which is
                        // ten rows.
                        if (type == (startType == enJoppyType.AcePair ? 0 : startType + 1))
                            break;
                    }
                    // Steps to the next lower value, wrapping from RoyalFlush (0) back to AcePair.
                    type = (type == 0) ? (enJoppyType.AcePair) : (enJoppyType)(type - 1);
                }
                if (isCount)
                    break;
            }
            // The start row's flashes are stopped, and the alpha is forced to 1 so the label ends
            // fully visible whatever phase the flash was in.
            if (mJappyTween[1] != null)
            {
                mJappyTween[1].Kill(true);
                mTextFlashingTweenLst.Remove(mJappyTween[1]);
                mStartText.color = new Color(mStartText.color.r, mStartText.color.g, mStartText.color.b, 1);
            }
            if (mJappyTween[2] != null)
            {
                mJappyTween[2].Kill(true);
                mTextFlashingTweenLst.Remove(mJappyTween[2]);
                mStartText.transform.GetChild(0).GetComponent<Text>().color = new Color(mStartText.transform.GetChild(0).GetComponent<Text>().color.r, mStartText.transform.GetChild(0).GetComponent<Text>().color.g, mStartText.transform.GetChild(0).GetComponent<Text>().color.b, 1);
            }

            mJappyTween[1] = null;
            mJappyTween[2] = null;


            long temp = 0;
            // Only runs when the landed row's first child text is numeric. The count to jappyCount
            // runs on the first child Text of the start row, followed by the win sound and
            // soundAction.
            if (long.TryParse(mJackPotRoot.transform.GetChild((int)jappyType).GetChild(0).GetComponent<Text>().text.Replace(",", string.Empty), out temp))
            {
                var tMJappyEffectTextNum = mStartText.transform.GetChild(0).GetComponent<Text>();

                var tempTextColor = tMJappyEffectTextNum.color;
                tMJappyEffectTextNum.color = Color.red;

                LetNumberJump(jappyCount, tMJappyEffectTextNum,true,false,null, 0f);
                LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(LMMonoSingleton<LocManager>.GetInstance().GetSevenPokerClipString(SevenPokerSound.SevenPoker_JIPPY_WIN));
           
                if(soundAction!=null)
                soundAction();
            }

            // Reached only if the coroutine was not stopped; StopJappyTween or Init cancel it
            // before this notification.
            UIGame6Root.GetInstance().OnJappyAnimationEnd();
        }

        /// <summary>
        /// ShowJappyAni
        /// </summary>
        public void PlayJappyBonusAnimation(enJoppyType startType, enJoppyType jappyType, long jappyCount, System.Action soundAction)
        {
            // Clears any previous run first, because both runs would share the mJappyTween slots.
            StopJappyTween();
            // StartCoroutine runs the coroutine up to its first wait before returning, so slots 1
            // and 2 are filled before OnlyJPTextFlash fills slot 0.
            mJappyAniCor = StartCoroutine(JappyBonusAnimation(startType, jappyType, jappyCount, soundAction));
            OnlyJPTextFlash();
        }

        private void HideAllChipsMask()
        {
            // Every child of mJackPotRoot must have a "Mask" child with an Image; Transform.Find
            // returns null otherwise, and GetComponent then throws.
            for (int i = 0; i < mJackPotRoot.transform.childCount; i++)
            {
                mJackPotRoot.transform.GetChild(i).transform.Find("Mask").GetComponent<Image>().color = new Color(1, 1, 1, 0);
            }
        }

        /// <summary>
        /// ShowJappyGrading
        /// </summary>
        public void SetJappyValue(params int[] jappyValue)
        {
            // The values are shown in reversed order with no multiplier; the array needs at least
            // 11 entries, and entry 0 is ignored.
            SetJappyText(jappyValue);

        }

        /// <summary>
        /// StopJappyTween
        /// </summary>
        private void StopJappyTween()
        {
            // Kills every slot with complete and resets the masks and point text, leaving the
            // table ready for a new run.
            if (mJappyAniCor != null)
                this.StopCoroutine(mJappyAniCor);
            if (mJpTextAniCor != null)
                this.StopCoroutine(mJpTextAniCor);
            if (mJappyTween != null)
                for (int i = 0; i < mJappyTween.Length; i++)
                {
                    if (mJappyTween[i] != null)
                    {
                        mJappyTween[i].Kill(true);
                        mJappyTween[i] = null;
                    }
                }
            HideAllChipsMask();
            mJappyPointText.color = new Color(mJappyPointText.color.r, mJappyPointText.color.g, mJappyPointText.color.b, 0);
        }

        /// <summary>
        /// ShowShadowWin
        /// </summary>
        public float EndShadowWin(long num)
        {
            // Shows num in the shadow text, counts it down to 0, and raises the credit by num over
            // the same time. For num 250 both take 2.5 s.
            float jumpTime=0;
            SetShadowBonusValue(num);
            jumpTime = OnlyWinTextJump(0, mBonusShadowText, false, false, null, 0f);
            SetTFCrditValue(num, true, true, true, 0f, jumpTime, true);
            return jumpTime;
        }


        /// <summary>
        /// ShowBonusToChips
        /// </summary>
        public void SetFulWinAni(long win)
        {
            // long.Parse throws on an empty bonus text. The count starts after a 1 s delay, and
            // its time is not returned.
            long curChips = long.Parse(mBonusCountText.text.Replace(",", string.Empty));
            curChips = curChips - win >= 0 ? curChips - win : 0;
            OnlyWinTextJump(curChips, mBonusCountText, true, false, null, 1, -1);
        }

        public void SetFullWin(long win)
        {
            SetTextFormat(win, mBonusCountText, true, false);
            ControlTextFlashing(mTFFULText, true, -1);
            ControlTextFlashing(mBonusCountText, true, -1);

        }


        public void SetJappyValue(int index)
        {
            OnlyJPTextFlash();
            // Index 10 is folded onto 9, the last value text.
            index = index == 10 ? 9 : index;
            mJappyValueTexts[index].color = Color.red;
        }
        /// <summary>
        /// ShowOnlyJappyFlashing
        /// </summary>
        public void SetOnlyWin(long num, int index)
        {
            // index maps to 10 - index, so 1 is AcePair and 10 is RoyalFlush; indexes outside
            // 1..10 are ignored.
            if ((10 - index) >= 0 && (10 - index) <= 9)
            {
                SetCardType((enJoppyType)(10 - index), num);
            }
        }

        private void StopTweens()
        {
            if (mCountJumpTweenLst != null)
            {
                // Killing with complete runs each count's OnComplete, which writes the final
                // number and ends the loop sound.
                for (int i = 0; i < mCountJumpTweenLst.Count; i++)
                    mCountJumpTweenLst[i].Kill(true);
                mCountJumpTweenLst.Clear();
                mCountJumpTweenLst = null;
            }
            if (mTextFlashingTweenLst != null)
            {
                // A plain Kill does not run OnComplete, so the callback that removes entries
                // cannot change this list while it is being walked.
                for (int i = 0; i < mTextFlashingTweenLst.Count; i++)
                    mTextFlashingTweenLst[i].Kill();
                mTextFlashingTweenLst.Clear();
                mTextFlashingTweenLst = null;
            }
            StopJappyTween();
        }

        public float EndOnlyWin(long num, int index)
        {
            // As in SetOnlyWin, the row is 10 - index. The row's value then counts down by num,
            // and the credit rises by num over the same time.
            if ((10 - index) >= 0 && (10 - index) <= 9)
            {
                SetCardType((enJoppyType)(10 - index), num);
            }
            float jumpTime = SetJappyWin(num, 10 - index);
            SetTFCrditValue(num, true, true, true, 0, jumpTime, true);
            return jumpTime;
        }
        /// <summary>
        /// SetFulValue
        /// </summary>
        public void SetTFFulValue(string value)
        {
            if (!string.IsNullOrEmpty(value))
                mTFFULText.text = LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_GAME6_TEXT_FUL) + " " + value;
            else
                mTFFULText.text = "error";
        }


        /// <summary>
        /// ShowFulWin
        /// </summary>
        public float EndFullWIn(long win)
        {
            // Writes win and reads it back, so the count goes from win to 0. For win 1500 the
            // stages are 500 and 100 (worth 1000), which is 6 s, and the credit rises by 1500 over
            // the same 6 s.
            SetTextFormat(win, mBonusCountText, true,  false);
            ControlTextFlashing(mBonusCountText, true, -1);

            long curChips = long.Parse(mBonusCountText.text.Replace(",", string.Empty));
            curChips = curChips - win >= 0 ? curChips - win : 0;
           float jumpTime = OnlyWinTextJump(curChips, mBonusCountText, true, false, null, 0, -1);
            SetTFCrditValue(win, true, true, true, 0, jumpTime, true);
            return jumpTime;
        }

        public void SetValueRed(int index, long value)
        {
            // Index 10 is folded onto 9.
            index = index == 10 ? 9 : index;
            mJappyValueTexts[index].color = Color.red;
            SetTextFormat(value, mJappyValueTexts[index], true, false);
        }
        public void SetShadowWin(long num)
        {
            Debug.Log("shadow bonus win");
            SetShadowBonusValue(num);
        }

        public float EndMurinWin(long num, int index, long total)
        {
            float jumpTime = 0;
            Debug.Log("murni win" + num);
            // The prize text at 10 - index counts down by num while the credit rises.
            jumpTime = SetChipsPrizeWin(num, 10 - index);
            SetTFCrditValue(num, true, true, true, 0, jumpTime, true);
            // GetComponentsInParent returns the object's own Text first, so [0] is the row value
            // itself and [1] the nearest Text above it. That Text turns red when the value equals
            // total / 2, using integer division.
            long curChips = long.Parse(mJappyValueTexts[10 - index].GetComponentsInParent<Text>()[0].text.Replace(",", string.Empty));
            if (curChips == total / 2)
                mJappyValueTexts[10 - index].GetComponentsInParent<Text>()[1].color = Color.red;
            ControlTextFlashing(mChipsCountTexts[10 - index], true, -1);
            return jumpTime;
        }

        public void SetMurinWin(long num, int index, long total)
        {
            Debug.Log("murni win" + num);
            // Same check and flash as EndMurinWin, but without any counting.
            long curChips = long.Parse(mJappyValueTexts[10 - index].GetComponentsInParent<Text>()[0].text.Replace(",", string.Empty));
            if (curChips == total / 2)
                mJappyValueTexts[10 - index].GetComponentsInParent<Text>()[1].color = Color.red;
            ControlTextFlashing(mChipsCountTexts[10 - index], true, -1);
        }


        public void SetTFCrditValue(long count, bool isJump, bool needAddValue, bool preAddJumpToValue = false, float preTime = 0, float jumpTime = -1, bool useisAddOneJump=false)
        {
            // With preAddJumpToValue, the shown credit is added first, so "1,000" plus count 250
            // targets 1250; long.Parse throws if that text is not a number.
            if (preAddJumpToValue)
                count += long.Parse(mTFCrditText.GetComponentsInChildren<Text>()[1].text.Replace(",", string.Empty));
            mTFCrditText.text = LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_GAME6_TEXT_CRDIT);
            // The value sits in the second Text of the hierarchy. needAddValue false blanks it.
            if (needAddValue)
            {
                if (isJump)
                {
                    // useisAddOneJump picks the staged, size-dependent count from OnlyWinTextJump;
                    // otherwise the fixed-time LetNumberJump is used.
                    if(useisAddOneJump)
                        OnlyWinTextJump(count, mTFCrditText.GetComponentsInChildren<Text>()[1], true, false, null, preTime, jumpTime);
                    else
                        LetNumberJump(count, mTFCrditText.GetComponentsInChildren<Text>()[1], true, false, null, preTime, jumpTime);
                }
                else
                {
                    SetTextFormat(count, mTFCrditText.GetComponentsInChildren<Text>()[1], true, false);
                }
            }
            else
            {
                mTFCrditText.GetComponentsInChildren<Text>()[1].text = string.Empty;
            }
        }

        /// <summary>
        /// ControlJappyFlashing
        /// </summary>
        public float EndJappyWin(enJoppyType type, enJoppyType type2, long num)
        {
            // Copies type2's value into row type and marks it red. It then highlights and flashes
            // row type2, and writes num into row type.
            float jumpTime = 0;
            var targetTypeTex = mJackPotRoot.transform.GetChild((int)type).GetComponent<Text>();
            var nowJappyTypeTex = mJackPotRoot.transform.GetChild((int)type2).GetComponent<Text>();

            mJappyValueTexts[(int)type].text = mJappyValueTexts[(int)type2].text;
            mJappyValueTexts[(int)type].color = Color.red;

            mJackPotRoot.transform.GetChild((int)type2).transform.Find("Mask").GetComponent<Image>().color = new Color(1, 1, 1, 0.5f);
            ControlTextFlashing(nowJappyTypeTex, true, -1);
            SetTextFormat(num, mJappyValueTexts[(int)type], true, false);
            long targetCount = num;

            long count = 0;
            // The count target is the parsed first-child number of row type minus num, floored at
            // 0. The credit rises by num over the same time.
            if (long.TryParse(mJackPotRoot.transform.GetChild((int)type).GetChild(0).GetComponent<Text>().text.Replace(",", string.Empty), out count))
            {

                var temp = targetTypeTex.transform.GetChild(0).GetComponent<Text>();
                var tempTextColor = temp.color;
                temp.color = Color.red;
                jumpTime = OnlyWinTextJump(count > targetCount ? count - targetCount : 0, mJappyValueTexts[(int)type], true, false, null, 0, -1);
                SetTFCrditValue(num, true, true, true, 0, jumpTime, true);
                temp.color = tempTextColor;
            }
            return jumpTime;
        }

      
        /// <summary>
        /// ShowShadowBonusValue
        /// </summary>
        public void SetShadowBonusValue(long value)
        {
            // A value of 0 stops the flash and blanks the text; anything else shows it and starts
            // flashing.
            PriSetShadowBonusValue(value);
        }

    }
}
