/*
 * Plays out a hand's result for the local player one step at a time. SetResultData stores the
 * server result, totals its winnings, and either asks the root to animate cards not yet shown or
 * shows the final cards at once, then starts the sequence. Update fires one step each time the
 * stored deadline passes, normally one second apart, calling the callback for the next non-zero
 * win category and zeroing that field in the result so later steps move on. The last step shows
 * the win flower or plays the lose sound and stops the sequence.
 */
using System.Text;
using UnityEngine;
using Poker7Proto;
using GameCommon;
namespace Game6
{
    public class UIGame6ResultControl : MonoBehaviour
    {
        public delegate void VoidDelegate();
        public delegate void ShowDelegate(int[] cardList,int[] keyCards);
        /// <summary>
        /// The M murni delegate.
        /// </summary>
        public delegate void MurniDelegate(long win,int cardType,long winJetton);

        public delegate void JappyDelegate(int cardType,int endType,long win);

        public delegate void WinDelegate(long win);

        public delegate void OnlyWDelegate(long win,int cardType);
        public ShowDelegate OnShowCard;
        public MurniDelegate mMurniWin;
        public JappyDelegate mJpWin;
        public WinDelegate mFullWin;
        public OnlyWDelegate mOnlyWin;
        public WinDelegate mShadowWin;
        private SC_SUBS_COMP_CARDS_RES mResultData;
        private UIGame6Root mGameRoot;
        private bool mIsDoTing;
        private bool mIsJappyWin;
        private int mStepIndex;
        /// <summary>
        /// Time.time after which Update runs the next step; starts at -1 until SetResultData sets
        /// it.
        /// </summary>
        private float mNextToThingTime=-1;
        long mBigWinCount=100000;
        private bool IsNotWait;
        /// <summary>
        /// Sum of all win categories taken before Update zeroes them one by one, so the final step
        /// can still tell a win from a loss.
        /// </summary>
        private long AllWin;
        private long JattenWin;
        /// <summary>
        /// False while a card reveal animation is running; Update then fires OnShowCard as its
        /// first step instead of a win.
        /// </summary>
        private bool isDirectWin = true;
        private void Update()
        {
            if (mIsDoTing && mNextToThingTime < Time.time)
            {
                mStepIndex++;
                mNextToThingTime = Time.time+1;
                // Card display always comes first; mStepIndex is reset so win steps count from
                // zero after it.
                if (!isDirectWin)
                {
                    isDirectWin = true;
                    if (OnShowCard != null)
                    {
                        OnShowCard(mResultData.cardList, mResultData.ShowKeyCard);
                    }
                    mStepIndex = 0;

                    print("select"+Time.time);
                }
                else if(mResultData.nowPlayer.jpWin > 0)
                {
                    if (mJpWin != null)
                    {
                        // The jackpot callback gets jackpot plus plain win as one amount, e.g.
                        // jpWin 500 and winJetton 200 give 700; zeroing winJetton as well skips
                        // the plain-win step, so the sequence ends in the final branch where
                        // mIsJappyWin suppresses the flower.
                        mJpWin(mResultData.cardType, mResultData.jPCardType, mResultData.nowPlayer.jpWin + mResultData.nowPlayer.winJetton);
                    }
                    mResultData.nowPlayer.jpWin = 0;
                    mResultData.nowPlayer.winJetton = 0;
                    mIsJappyWin = true;
                }
                else if (mResultData.nowPlayer.fullWin > 0)
                {
                    if (mFullWin != null)
                    {
                        mFullWin(mResultData.nowPlayer.fullWin);
                    }
                    mResultData.nowPlayer.fullWin = 0;
                }
                else if (mResultData.nowPlayer.murniWin > 0)
                {
                    if (mMurniWin != null)
                    {
                        mMurniWin(mResultData.nowPlayer.murniWin, mResultData.cardType, mResultData.nowPlayer.winJetton);
                    }
                    mResultData.nowPlayer.murniWin = 0;
                }
                else if (mResultData.nowPlayer.shadowWin > 0)
                {
                    if (mShadowWin != null)
                    {
                        mShadowWin(mResultData.nowPlayer.shadowWin);
                    }
                    mResultData.nowPlayer.shadowWin = 0;
                    mNextToThingTime = Time.time + 1;
                }
                else if (mResultData.nowPlayer.winJetton > 0)
                {
                    if (mOnlyWin != null)
                    {

                        print("only win");
                        mOnlyWin(mResultData.nowPlayer.winJetton, mResultData.cardType);
                    }
                    if (AllWin > 0 && !mIsJappyWin)
                    {
                        mGameRoot.ShowWinGirlFlower();
                    }
                    // The plain win is the last possible step, so the sequence stops here.
                    mIsDoTing = false;
                }
                else
                {
                    if (AllWin > 0)
                    {
                        if (!mIsJappyWin)
                        {
                            mGameRoot.ShowWinGirlFlower();
                        }
                    }
                    else
                    {
                        // No category held any winnings (AllWin zero or less), so the lose sound
                        // plays.
                        LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(LMMonoSingleton<LocManager>.GetInstance().GetSevenPokerClipString(SevenPokerSound.SevenPoker_GAME_LOSE));
                    }
                    print("not win");
                    mIsDoTing = false;
                }

                // With IsNotWait set, the deadline drops to zero so the next step runs on the next
                // frame.
                mNextToThingTime = IsNotWait ? 0f : mNextToThingTime;
            }
        }

        /// <summary>
        /// Stop this instance.
        /// </summary>
        public void Stop()
        {
        }

        /// <summary>
        /// Sets the result data.
        /// </summary>
        public void SetResultData(SC_SUBS_COMP_CARDS_RES result, UIGame6Root root, bool noWait = false)
        {
            mResultData = result;
            mGameRoot = root;
            IsNotWait = false;
            isDirectWin = true;
            AllWin = result.nowPlayer.winJetton + result.nowPlayer.fullWin + result.nowPlayer.jpWin + result.nowPlayer.murniWin + result.nowPlayer.shadowWin;
            JattenWin = result.nowPlayer.winJetton;

            mStepIndex = 0;
            // No cards shown yet: the whole list is revealed and the first step waits one tween
            // time per card.
            if (root.CurCard == null && result.cardList != null)
            {
                print("执行1");
                isDirectWin = false;
                root.ServerShowCard(6, result.cardList);
                mNextToThingTime = Time.time + result.cardList.Length*UIGame6Config.TWEEN_SHOWCARD_TIME;
            }
            else if (result.cardList != null && result.cardList.Length > root.CurCard.Length)
            {
                print("执行2" + Time.time);
                // Only the newly added cards animate, e.g. 3 shown and 5 received wait two tween
                // times.
                mNextToThingTime = Time.time + (result.cardList.Length - root.CurCard.Length) * UIGame6Config.TWEEN_SHOWCARD_TIME;
                isDirectWin = false;
                root.ServerShowCard(6, result.cardList);
            }
            // Nothing to animate, so the cards are shown now and the first win step comes a second
            // later.
            if (isDirectWin)
            {
                if (OnShowCard != null)
                {
                    print("执行3");
                    OnShowCard(mResultData.cardList, mResultData.ShowKeyCard);
                }
                mStepIndex = 0;
                mNextToThingTime = Time.time+1;
            }
            mIsDoTing = true;
            mIsJappyWin = false;
            // noWait overrides any computed delay so the first step runs on the next frame.
            mNextToThingTime = noWait ? 0f : mNextToThingTime;
        }
    }
}
