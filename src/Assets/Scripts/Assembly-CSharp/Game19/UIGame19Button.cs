/*
 * Wires game 19's control buttons to UIGame19Root and decides when the bet controls can be
 * pressed. MyStart adds one click listener per button, and each listener calls a method on the
 * root instance. The internal setters change four flags, and every change ends in Refresh. Refresh
 * makes the bet step, bet item and auto-times buttons interactable only while IsBetEnabled holds.
 * No other button is made non-interactable here; bet texts and reel hold flags are drawn from
 * arrays passed in.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Game19
{
    // Game 19's buttons: bet steps and list, hold a reel, auto times, rule, record, back, refresh, rotate.
    internal sealed class UIGame19Button : MonoBehaviour
    {
        [SerializeField] private Button m_BetAddButton;
        [SerializeField] private Button m_BetSubButton;
        [SerializeField] private Button[] m_BetItemButtons;
        [SerializeField] private Text[] m_BetItemTexts;
        [SerializeField] private Button[] m_ReelButtons;
        [SerializeField] private GameObject[] m_ReelHoldFlags;
        [SerializeField] private Button[] m_AutoTimesButtons;
        /// <summary>
        /// Paired with m_AutoTimesButtons by index; the inspector can override these defaults, and
        /// whichever array is longer has its extra entries ignored.
        /// </summary>
        [SerializeField] private int[] m_AutoTimes = new int[] { 10, 20, 50, 100 };
        [SerializeField] private Button m_StopAutoButton;
        [SerializeField] private Text m_AutoTimesText;
        [SerializeField] private Button m_RuleButton;
        [SerializeField] private Button m_RecordButton;
        [SerializeField] private Button m_BackButton;
        [SerializeField] private Button m_RefreshButton;
        [SerializeField] private Button m_RotateButton;
        [SerializeField] private GameObject m_PlayerButtonsRoot;
        [SerializeField] private GameObject m_LookingRoot;

        /// <summary>
        /// Set by both ChangeBtnControlStatus and SetSpinClicked, and cleared only by
        /// ResetBtnControlStatus.
        /// </summary>
        private bool _controlLocked;
        private bool _spinEnabled = true;
        private bool _isPlayer = true;
        private bool _auto;

        internal bool IsBetEnabled
        {
            // All four must agree: an auto run still disables betting even when every other flag
            // is fine.
            get { return !_controlLocked && _spinEnabled && _isPlayer && !_auto; }
        }

        /// <summary>
        /// Call once; each call adds another listener, so a second call would make every click run
        /// twice.
        /// </summary>
        internal void MyStart()
        {
            // Fetched once and captured by every lambda, so the root instance must exist before
            // this runs.
            UIGame19Root root = UIGame19Root.GetInstance();
            AddClick(m_BetAddButton, () => root.NextBetCountForMyseflPlay(1));
            AddClick(m_BetSubButton, () => root.NextBetCountForMyseflPlay(-1));
            if (m_BetItemButtons != null)
            {
                for (int i = 0; i < m_BetItemButtons.Length; i++)
                {
                    // A fresh copy for each pass; capturing i itself would give every button the
                    // value at loop exit, for example 5 with five buttons.
                    int index = i;
                    AddClick(m_BetItemButtons[i], () => root.SetBetByIndex(index));
                }
            }
            if (m_ReelButtons != null)
            {
                for (int i = 0; i < m_ReelButtons.Length; i++)
                {
                    int reel = i;
                    AddClick(m_ReelButtons[i], () => root.OnClickReel(reel));
                }
            }
            if (m_AutoTimesButtons != null)
            {
                for (int i = 0; i < m_AutoTimesButtons.Length && i < m_AutoTimes.Length; i++)
                {
                    int times = m_AutoTimes[i];
                    AddClick(m_AutoTimesButtons[i], () => root.SendAutoTimes(times));
                }
            }
            AddClick(m_StopAutoButton, () => root.OnClickStopAuto());
            AddClick(m_RuleButton, () => root.ShowRuleView());
            AddClick(m_RecordButton, () => root.ShowRecordView());
            AddClick(m_BackButton, () => root.ShowLeaveMessageBox());
            AddClick(m_RefreshButton, () => root.RequestRefreshBalance());
        }

        /// <summary>
        /// Missing buttons are skipped, so unset inspector slots do not throw.
        /// </summary>
        private static void AddClick(Button button, UnityEngine.Events.UnityAction action)
        {
            if (button != null)
            {
                button.onClick.AddListener(action);
            }
        }

        internal void SetBetArray(int[] betArry)
        {
            if (m_BetItemTexts == null || betArry == null)
            {
                return;
            }
            for (int i = 0; i < m_BetItemTexts.Length; i++)
            {
                if (m_BetItemTexts[i] != null)
                {
                    // Amounts are stored in tenths: 25 shows "2.5" and 100 shows "10". Texts past
                    // the end of betArry are blanked.
                    m_BetItemTexts[i].text = i < betArry.Length ? (betArry[i] / 10.0f).ToString() : string.Empty;
                }
            }
        }

        // The held reels show their flag (null: none held).
        internal void SetHoldReel(int[] heldReels)
        {
            if (m_ReelHoldFlags == null)
            {
                return;
            }
            for (int i = 0; i < m_ReelHoldFlags.Length; i++)
            {
                if (m_ReelHoldFlags[i] != null)
                {
                    // A flag is on when its own index appears among the held reels, so {0, 2}
                    // lights the first and third flags.
                    m_ReelHoldFlags[i].SetActive(heldReels != null && System.Array.IndexOf(heldReels, i) >= 0);
                }
            }
        }

        internal void SetAutoStatus(bool isAuto, int autoTimes, bool running)
        {
            // Auto mode alone locks the bet controls through IsBetEnabled.
            _auto = isAuto;
            if (m_AutoTimesText != null)
            {
                m_AutoTimesText.text = isAuto ? autoTimes.ToString() : string.Empty;
            }
            if (m_StopAutoButton != null)
            {
                m_StopAutoButton.gameObject.SetActive(isAuto);
            }
            Refresh();
        }

        internal void CanActiveIt(bool active)
        {
            _spinEnabled = active;
            Refresh();
        }

        // The controls lock while a spin runs.
        internal void ChangeBtnControlStatus()
        {
            _controlLocked = true;
            Refresh();
        }

        internal void ResetBtnControlStatus()
        {
            _controlLocked = false;
            Refresh();
        }

        internal void OnBetChange()
        {
            Refresh();
        }

        // A player plays; a viewer only looks.
        internal void SetLookingStatus(bool isPlayer)
        {
            // A viewer gets the looking root instead of the player buttons, and betting is
            // disabled.
            _isPlayer = isPlayer;
            if (m_PlayerButtonsRoot != null)
            {
                m_PlayerButtonsRoot.SetActive(isPlayer);
            }
            if (m_LookingRoot != null)
            {
                m_LookingRoot.SetActive(!isPlayer);
            }
            Refresh();
        }

        internal void SetRotateButtonShow(bool show)
        {
            if (m_RotateButton != null)
            {
                m_RotateButton.gameObject.SetActive(show);
            }
        }

        // The spin is out: the bet can't change until it ends.
        internal void SetSpinClicked()
        {
            _controlLocked = true;
            Refresh();
        }

        internal void SetSpinEnable(bool enable)
        {
            _spinEnabled = enable;
            Refresh();
        }

        /// <summary>
        /// Only these four groups follow the flags; the reel, stop, rule, record, back and refresh
        /// buttons keep their state.
        /// </summary>
        private void Refresh()
        {
            bool on = IsBetEnabled;
            SetInteractable(m_BetAddButton, on);
            SetInteractable(m_BetSubButton, on);
            SetAll(m_BetItemButtons, on);
            SetAll(m_AutoTimesButtons, on);
        }

        private static void SetAll(Button[] buttons, bool on)
        {
            if (buttons != null)
            {
                foreach (Button b in buttons)
                {
                    SetInteractable(b, on);
                }
            }
        }

        private static void SetInteractable(Button button, bool on)
        {
            if (button != null)
            {
                button.interactable = on;
            }
        }
    }
}
