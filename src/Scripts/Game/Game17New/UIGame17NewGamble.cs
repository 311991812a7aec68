/*
 * Drives the gamble page. MyStart wires six choice buttons and a leave button; each plays the
 * click sound, then passes the choice or the collect to the root returned by
 * UIGame17NewRoot.bgtc(). The root pushes state back through the setters: the amount texts, the
 * player-only root, the history row and the card flip. PlayGambleCardAni and StopAllTween share
 * the single _tweener, so a new flip always kills the previous one first. MyStart must run before
 * any click, and running it twice adds duplicate listeners, so each click would reach the root
 * twice.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace Game17New
{
    // The gamble page of the new five-dragon root, shaped like UIGame17Gamble: red or black for x2, a suit for x4, or collect.
    internal sealed class UIGame17NewGamble : MonoBehaviour
    {
        [SerializeField] private GameObject m_OnlyPlayerHaveRoot;
        [SerializeField] private Button m_GambleRedButton;
        [SerializeField] private Button m_GambleBlackButton;
        [SerializeField] private Button m_GambleHongButton;
        [SerializeField] private Button m_GambleFangButton;
        [SerializeField] private Button m_GambleMeiButton;
        [SerializeField] private Button m_GambleHeiButton;
        [SerializeField] private Button m_GambleLeaveButton;
        [SerializeField] private Text m_GambleAmountText;
        [SerializeField] private Text m_GambleSuitToWinText;
        [SerializeField] private Text m_GambleColorToWinText;
        /// <summary>
        /// Slot i shows history[i] as an index into m_HistorySpt; slots with no valid entry are
        /// hidden.
        /// </summary>
        [SerializeField] private Image[] m_HistoryImg;
        [SerializeField] private Image m_CardImg;
        [SerializeField] private Sprite[] m_HistorySpt;
        /// <summary>
        /// Indexed directly by the card value in PlayGambleCardAni.
        /// </summary>
        [SerializeField] private Sprite[] m_CardSpt;

        /// <summary>
        /// The running card flip, or null when none runs.
        /// </summary>
        private Tweener _tweener;

        internal void MyStart()
        {
            // Each lambda captures its own constant choice, and nothing here disables the buttons
            // after a click, so repeated clicks each reach the root.
            m_GambleRedButton.onClick.AddListener(() => OnResultToSerClick(eCard.enCardSelect_RED));
            m_GambleBlackButton.onClick.AddListener(() => OnResultToSerClick(eCard.enCardSelect_BLACK));
            m_GambleHongButton.onClick.AddListener(() => OnResultToSerClick(eCard.enCardSelect_HONGXIN));
            m_GambleFangButton.onClick.AddListener(() => OnResultToSerClick(eCard.enCardSelect_FANGKUAI));
            m_GambleMeiButton.onClick.AddListener(() => OnResultToSerClick(eCard.enCardSelect_MEIHUA));
            m_GambleHeiButton.onClick.AddListener(() => OnResultToSerClick(eCard.enCardSelect_HEITAO));
            m_GambleLeaveButton.onClick.AddListener(OnLeaveButtonClick);
        }

        private void OnResultToSerClick(eCard card)
        {
            // The sound plays before the root call, so it is heard even if the root ignores the
            // choice.
            LMMonoSingleton<SoundManager>.GetInstance().PlayEffect<eAudioName>(eAudioName.FIVEDRAGON_CLICK);
            UIGame17NewRoot.bgtc().OnGamblePlayerChooseResult(card);
        }

        private void OnLeaveButtonClick()
        {
            LMMonoSingleton<SoundManager>.GetInstance().PlayEffect<eAudioName>(eAudioName.FIVEDRAGON_CLICK);
            UIGame17NewRoot.bgtc().OnCollectClick();
        }

        internal void ShowOnlyPlayerHaveRoot(bool show)
        {
            m_OnlyPlayerHaveRoot.SetActive(show);
        }

        internal void SetHaveAmount(long amount)
        {
            // Shown as plain ToString, with no grouping or currency format.
            m_GambleAmountText.text = amount.ToString();
        }

        internal void SetGambleColorToWin(long amount)
        {
            m_GambleColorToWinText.text = amount.ToString();
        }

        internal void SetGambleSuitToWin(long amount)
        {
            m_GambleSuitToWinText.text = amount.ToString();
        }

        // The last cards drawn (their suits), newest first.
        internal void UpdateHistoryGamble(int[] history)
        {
            // Any null array makes the call a no-op and leaves the row as it was.
            if (history == null || m_HistoryImg == null || m_HistorySpt == null)
            {
                return;
            }
            for (int i = 0; i < m_HistoryImg.Length; i++)
            {
                // Example with 4 slots, 3 sprites and history {2, -1}: slot 0 shows sprite 2, slot
                // 1 is hidden because -1 is negative, and slots 2 and 3 are hidden because they
                // are past the end; history entries beyond the slot count are ignored.
                bool has = i < history.Length && history[i] >= 0 && history[i] < m_HistorySpt.Length;
                m_HistoryImg[i].gameObject.SetActive(has);
                if (has)
                {
                    m_HistoryImg[i].sprite = m_HistorySpt[history[i]];
                }
            }
        }

        // The drawn card turns.
        internal void PlayGambleCardAni(eCard suit, int cardValue)
        {
            LMMonoSingleton<SoundManager>.GetInstance().PlayEffect<eAudioName>(eAudioName.FIVEDRAGON_GAMBLE_TURN);
            // An out-of-range value skips the sprite swap but still plays the sound and the flip,
            // so the previous face turns again.
            if (m_CardSpt != null && cardValue >= 0 && cardValue < m_CardSpt.Length)
            {
                m_CardImg.sprite = m_CardSpt[cardValue];
            }
            // The earlier flip is killed first, so it cannot keep writing the scale after the
            // reset below.
            StopAllTween();
            // A Y scale of 0 flattens the card to a line; DOScaleY grows it back to 1 over 0.3 s,
            // which gives the turn.
            m_CardImg.transform.localScale = new Vector3(1f, 0f, 1f);
            _tweener = m_CardImg.transform.DOScaleY(1f, 0.3f);
        }

        internal void StopAllTween()
        {
            if (_tweener != null)
            {
                // Kill stops the tween where it is without completing it, so the card can stay
                // part-scaled unless a new flip follows.
                _tweener.Kill();
                _tweener = null;
            }
        }
    }
}
