using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Game6
{
    /// <summary>
    /// The row of the seven cards: in card view each card shows its face, in sport view the sport man and number
    /// of the card. Cards are dealt one by one, the winning cards are picked out, and the logo, win and FUL marks
    /// are shown over the row.
    /// </summary>
    public class UIGame6Poker : MonoBehaviour
    {
        [SerializeField]
        private Image[] mCardImages;

        // the sport row's numbers (the card row has none)
        [SerializeField]
        private Image[] mNumImages;

        [SerializeField]
        private GameObject mLogoObj;

        [SerializeField]
        private GameObject mWinImgObj;

        [SerializeField]
        private GameObject mFulWinObj;

        [SerializeField]
        private GameObject mLastThreeObj;

        private int[] mCards;

        private int mShownCount;

        public void Init(int[] cards, bool showLogo)
        {
            ShowLogo(showLogo);
            mWinImgObj.SetActive(false);
            mFulWinObj.SetActive(false);
            ShowLastThreeCard(false);
            SetHandCard(cards);
        }

        public void SetHandCard(int[] cards)
        {
            mCards = cards;
            mShownCount = cards == null ? 0 : cards.Length;
            RefreshCards();
        }

        public void GetPokerFromServer(int[] cards, bool isNewRound)
        {
            if (isNewRound)
            {
                ShowLogo(false);
                mWinImgObj.SetActive(false);
                mFulWinObj.SetActive(false);
                ShowLastThreeCard(false);
            }
            SetHandCard(cards);
        }

        /// <summary>
        /// The show of cards while the machine is free.
        /// </summary>
        public void ShowPokerAni(int[] cards)
        {
            ShowLogo(false);
            SetHandCard(cards);
        }

        /// <summary>
        /// Deals the cards not shown yet one by one, cardsPerSecond of them a second, then calls onEnd.
        /// </summary>
        public IEnumerator ShowCardAni2(int[] cards, float cardsPerSecond, System.Action onEnd)
        {
            int shown = 0;
            while (mCards != null && shown < mShownCount && shown < mCards.Length && shown < cards.Length && mCards[shown] == cards[shown])
                shown++;
            mCards = cards;
            mShownCount = shown;
            ShowLogo(false);
            RefreshCards();

            float wait = cardsPerSecond > 0f ? 1f / cardsPerSecond : UIGame6Config.TWEEN_SHOWCARD_TIME;
            while (mShownCount < cards.Length)
            {
                yield return new WaitForSeconds(wait);
                mShownCount++;
                RefreshCards();
            }
            if (onEnd != null)
                onEnd();
        }

        /// <summary>
        /// Picks out the winning cards one by one: the others turn gray.
        /// </summary>
        public IEnumerator SelectWinCard(int[] winCards)
        {
            for (int i = 0; i < mCardImages.Length; i++)
            {
                yield return new WaitForSeconds(UIGame6Config.TWEEN_SELECT_WITE_TIME);
                if (mCards != null && i < mCards.Length)
                    mCardImages[i].color = IsWinCard(winCards, mCards[i]) ? Color.white : Color.gray;
            }
        }

        /// <summary>
        /// Ends a deal in progress: every card of the row is shown.
        /// </summary>
        public void StopCardAnimator()
        {
            mShownCount = mCards == null ? 0 : mCards.Length;
            RefreshCards();
        }

        public void ShowLastThreeCard(bool show)
        {
            mLastThreeObj.SetActive(show);
        }

        public void ShowLogo(bool show)
        {
            mLogoObj.SetActive(show);
        }

        public void ShowWinImg()
        {
            mWinImgObj.SetActive(true);
        }

        public void ShowFulWin()
        {
            mFulWinObj.SetActive(true);
        }

        private bool IsWinCard(int[] winCards, int card)
        {
            if (winCards == null)
                return true;
            for (int i = 0; i < winCards.Length; i++)
            {
                if (winCards[i] == card)
                    return true;
            }
            return false;
        }

        private void RefreshCards()
        {
            for (int i = 0; i < mCardImages.Length; i++)
            {
                bool shown = mCards != null && i < mShownCount && i < mCards.Length;
                mCardImages[i].gameObject.SetActive(shown);
                if (!shown)
                    continue;

                mCardImages[i].color = Color.white;
                if (mNumImages.Length > 0)
                {
                    Sprite man, num;
                    Color color;
                    UIGame6Root.GetInstance().GetSprotCountImage(mCards[i], out man, out num, out color);
                    mCardImages[i].sprite = man;
                    if (i < mNumImages.Length)
                    {
                        mNumImages[i].sprite = num;
                        mNumImages[i].color = color;
                    }
                }
                else
                {
                    mCardImages[i].sprite = UIGame6Root.GetCardSpriteWithIdx(mCards[i]);
                }
            }
        }
    }
}
