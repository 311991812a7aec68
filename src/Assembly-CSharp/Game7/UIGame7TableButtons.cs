/*
 * Wires the table's buttons to UIGame7Root.Instance and keeps their visible state in step with the
 * bet phase. MyStart must run first: it adds every click listener, and each listener plays the
 * click sound before forwarding to the root. It also sets up the keyed-in chip panel and clears
 * the data tab marks. Init then fills the chip buttons from the room's amounts. The chosen chip,
 * from a button or from the input panel, goes to SetOneChips and is marked by moving the single
 * mChipSelectImg under that button. The Set...BetButtonShow methods gate the buttons by phase, and
 * ShowButtons and HideButtons slide the button root with one tween at a time.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Game7
{
    /// <summary>
    /// The buttons around the table: the chips of the room (or an amount keyed in), confirm, undo, clear, repeat,
    /// double, the data page tabs (history, statistics, payout, limits) and leave.
    /// </summary>
    public class UIGame7TableButtons : MonoBehaviour
    {
        /// <summary>
        /// Moved on local Y by MoveButtons: 0 when shown and UIGame7Config.MoveBtnBetYH when
        /// hidden.
        /// </summary>
        [SerializeField]
        private RectTransform mBetButtonsRoot;
        /// <summary>
        /// Paired by index with mChips; Init hides the buttons that have no chip.
        /// </summary>
        [SerializeField]
        private Button[] mChipButtons;
        /// <summary>
        /// A single marker that is reparented under the chosen chip button or the input button, so
        /// only one selection shows at a time.
        /// </summary>
        [SerializeField]
        private GameObject mChipSelectImg;
        [SerializeField]
        private Button mInputChipsButton;
        /// <summary>
        /// Panel for a typed amount; MyStart sets its onInputOk to HandleInputChips.
        /// </summary>
        [SerializeField]
        private UIGame7TableInputChips mInputChips;
        [SerializeField]
        private Button mConfirmButton;
        [SerializeField]
        private Button mUndoButton;
        [SerializeField]
        private Button mClearButton;
        [SerializeField]
        private Button mRepeatButton;
        [SerializeField]
        private Button mDoubleButton;
        [SerializeField]
        private Button mHistoryButton;
        [SerializeField]
        private Button mStatisticButton;
        [SerializeField]
        private Button mPayoutButton;
        [SerializeField]
        private Button mLimitButton;
        [SerializeField]
        private GameObject mHistoryClickImg;
        [SerializeField]
        private GameObject mStatisticClickImg;
        [SerializeField]
        private GameObject mPayoutClickImg;
        [SerializeField]
        private GameObject mLimitClickImg;
        [SerializeField]
        private Button mLeaveButton;

        /// <summary>
        /// Empty until Init, so SelectChip ignores every index before then.
        /// </summary>
        private long[] mChips = new long[0];
        /// <summary>
        /// The running slide, kept so that a new move or OnDestroy can kill it; null when no slide
        /// is running.
        /// </summary>
        private Tweener mButtonsTweener;

        public void MyStart()
        {
            // Listeners are added here and never removed, so calling MyStart twice would make each
            // click fire twice.
            mConfirmButton.onClick.AddListener(() => { PlayClick(); UIGame7Root.Instance.SendConfirmBet(); });
            mUndoButton.onClick.AddListener(() => { PlayClick(); UIGame7Root.Instance.SendUndoBet(); });
            mClearButton.onClick.AddListener(() => { PlayClick(); UIGame7Root.Instance.SendClearBet(); });
            mRepeatButton.onClick.AddListener(() => { PlayClick(); UIGame7Root.Instance.SendSameBet(); });
            mDoubleButton.onClick.AddListener(() => { PlayClick(); UIGame7Root.Instance.Send2XBet(); });
            // History and statistics are requested from the server by key, while payout and limit
            // go to root handlers.
            mHistoryButton.onClick.AddListener(() => { PlayClick(); UIGame7Root.Instance.SendDataRequest("历史"); });
            mStatisticButton.onClick.AddListener(() => { PlayClick(); UIGame7Root.Instance.SendDataRequest("统计"); });
            mPayoutButton.onClick.AddListener(() => { PlayClick(); UIGame7Root.Instance.HandlePayoutClick(); });
            mLimitButton.onClick.AddListener(() => { PlayClick(); UIGame7Root.Instance.HandleLimitClick(); });
            mLeaveButton.onClick.AddListener(() => { PlayClick(); UIGame7Root.Instance.SendLeaveRequest(); });
            mInputChipsButton.onClick.AddListener(() =>
            {
                PlayClick();
                mInputChips.gameObject.SetActive(true);
                mInputChips.OpenPage();
            });
            for (int i = 0; i < mChipButtons.Length; i++)
            {
                // Copies the loop variable so each lambda captures its own index rather than the
                // final value of i.
                int index = i;
                mChipButtons[i].onClick.AddListener(() => { PlayClick(); SelectChip(index); });
            }
            // The panel is initialised, given its callback, then hidden until the input button
            // opens it.
            mInputChips.Init();
            mInputChips.onInputOk = HandleInputChips;
            mInputChips.gameObject.SetActive(false);
            ShowDataClickImg(string.Empty);
        }

        /// <summary>The chips of the room: one per chip button; the first is chosen.</summary>
        public void Init(long[] blindShow)
        {
            // Null becomes an empty array, which hides every chip button and selects nothing.
            mChips = blindShow ?? new long[0];
            for (int i = 0; i < mChipButtons.Length; i++)
            {
                // Example: with 3 amounts and 5 buttons, buttons 0 to 2 are shown and buttons 3
                // and 4 are hidden.
                bool has = i < mChips.Length;
                mChipButtons[i].gameObject.SetActive(has);
                // The label is written only when the button has a Text child.
                Text label = mChipButtons[i].GetComponentInChildren<Text>();
                if (has && label != null)
                {
                    label.text = UIGame7Config.GetKg(mChips[i]);
                }
            }
            if (mChips.Length > 0)
            {
                // A non-empty Init always hands the root an amount by selecting the first chip.
                SelectChip(0);
            }
        }

        private void SelectChip(int index)
        {
            // Ignores clicks on buttons that have no chip, for example before Init has run.
            if (index >= mChips.Length)
            {
                return;
            }
            UIGame7Root.Instance.SetOneChips(mChips[index]);
            if (index < mChipButtons.Length)
            {
                // Passing false keeps the marker's local offset, so it sits in the same place on
                // each button.
                mChipSelectImg.transform.SetParent(mChipButtons[index].transform, false);
                mChipSelectImg.SetActive(true);
            }
        }

        private void HandleInputChips(long num)
        {
            UIGame7Root.Instance.SetOneChips(num);
            // A keyed-in amount matches no chip button, so the marker moves to the input button.
            mChipSelectImg.transform.SetParent(mInputChipsButton.transform, false);
            mChipSelectImg.SetActive(true);
        }

        /// <summary>No bet yet: only repeat.</summary>
        public void SetStartBetButtonShow()
        {
            SetBetButtons(false, true);
        }

        /// <summary>Bets not confirmed yet: confirm, undo, clear and double.</summary>
        public void SetMidBetButtonShow()
        {
            SetBetButtons(true, false);
        }

        /// <summary>Bets confirmed or betting closed: none.</summary>
        public void SetEndBetButtonShow()
        {
            SetBetButtons(false, false);
        }

        /// <summary>
        /// Confirm, undo, clear and double share one flag; repeat has its own flag and is on only
        /// in the start phase.
        /// </summary>
        private void SetBetButtons(bool hasUnconfirmed, bool canRepeat)
        {
            mConfirmButton.interactable = hasUnconfirmed;
            mUndoButton.interactable = hasUnconfirmed;
            mClearButton.interactable = hasUnconfirmed;
            mDoubleButton.interactable = hasUnconfirmed;
            mRepeatButton.interactable = canRepeat;
        }

        public void ShowButtons(bool hasAnim)
        {
            MoveButtons(true, hasAnim);
        }

        public void HideButtons(bool hasAnim)
        {
            // Closes the input panel so it is not left open once the buttons slide away.
            if (mInputChips.gameObject.activeSelf)
            {
                mInputChips.gameObject.SetActive(false);
            }
            MoveButtons(false, hasAnim);
        }

        private void MoveButtons(bool show, bool hasAnim)
        {
            // Kills a running slide first, so its OnComplete cannot toggle the root's active state
            // after this call.
            if (mButtonsTweener != null)
            {
                mButtonsTweener.Kill();
                mButtonsTweener = null;
            }
            float y = show ? 0f : UIGame7Config.MoveBtnBetYH;
            // The root is activated even when hiding, so the slide out can be seen; it is switched
            // off only when the move ends.
            mBetButtonsRoot.gameObject.SetActive(true);
            if (hasAnim)
            {
                mButtonsTweener = mBetButtonsRoot.DOLocalMoveY(y, UIGame7Config.TweenTime).OnComplete(() =>
                {
                    // A hide ends with the root inactive and a show ends with it active.
                    mBetButtonsRoot.gameObject.SetActive(show);
                    mButtonsTweener = null;
                });
            }
            else
            {
                // Without animation only Y changes; X and Z keep their values.
                mBetButtonsRoot.localPosition = new Vector3(mBetButtonsRoot.localPosition.x, y, mBetButtonsRoot.localPosition.z);
                mBetButtonsRoot.gameObject.SetActive(show);
            }
        }

        /// <summary>Marks the tab of the open data page ("历史", "统计", "赔率", "限制"; empty: none).</summary>
        public void ShowDataClickImg(string type)
        {
            mHistoryClickImg.SetActive(type == "历史");
            mStatisticClickImg.SetActive(type == "统计");
            mPayoutClickImg.SetActive(type == "赔率");
            mLimitClickImg.SetActive(type == "限制");
        }

        private void PlayClick()
        {
            LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(LocalSound.ROULETTE_CLICK2);
        }

        /// <summary>
        /// Kills a running slide so its callback cannot touch this object after it is destroyed.
        /// </summary>
        private void OnDestroy()
        {
            if (mButtonsTweener != null)
            {
                mButtonsTweener.Kill();
            }
            mButtonsTweener = null;
        }
    }
}
