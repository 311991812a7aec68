/*
 * Wires game 20's buttons and reel hold toggles to UIGame20Root in MyStart, which must run once
 * UIGame20Root.S() returns the root, since every handler captures it. The bet, bet-item and
 * auto-times buttons get their interactable state from a single Refresh. Refresh reads four flags
 * that the root's calls set: enabled, mine, auto and auto allowed. Each such setter stores its
 * flag and then calls Refresh. Rule, record, back, refresh and stop-auto are not touched by
 * Refresh.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Game20
{
    // Game 20's buttons: bet steps and list, the hold toggles of the reels, auto, rule, record, back, refresh.
    internal sealed class UIGame20Button : MonoBehaviour
    {
        [SerializeField] private Button m_BetAddButton;
        [SerializeField] private Button m_BetSubButton;
        [SerializeField] private Button[] m_BetItemButtons;
        [SerializeField] private Text[] m_BetItemTexts;
        [SerializeField] private Text m_BetText;
        [SerializeField] private Toggle[] m_HoldToggles;
        [SerializeField] private Button[] m_AutoTimesButtons;
        /// <summary>
        /// Paired by index with m_AutoTimesButtons. If the lengths differ, the extra entries on
        /// either side get no handler.
        /// </summary>
        [SerializeField] private int[] m_AutoTimes = new int[] { 10, 20, 50, 100 };
        [SerializeField] private Button m_StopAutoButton;
        [SerializeField] private Text m_AutoTimesText;
        [SerializeField] private Button m_RuleButton;
        [SerializeField] private Button m_RecordButton;
        [SerializeField] private Button m_BackButton;
        [SerializeField] private Button m_RefreshButton;
        [SerializeField] private GameObject m_PlayerButtonsRoot;
        [SerializeField] private GameObject m_ViewerButtonsRoot;

        private bool _enabled = true;
        private bool _isMine = true;
        private bool _auto;
        private bool _autoOn = true;
        private bool _touchInput = true;
        /// <summary>
        /// True only while ResetToggle writes isOn. Each write raises onValueChanged, and this flag
        /// keeps those writes from reaching the root.
        /// </summary>
        private bool _settingToggles;

        internal bool IsBetEnabled
        {
            // Every condition must hold. For example, after MaxBtnSwitch sets _enabled false, or
            // while auto runs, this is false whatever the other flags are.
            get { return _enabled && _isMine && !_auto; }
        }

        internal void MyStart()
        {
            UIGame20Root root = UIGame20Root.S();
            AddClick(m_BetAddButton, () => root.TestSendGameBroadChangBetNeighbor(1));
            AddClick(m_BetSubButton, () => root.TestSendGameBroadChangBetNeighbor(-1));
            if (m_BetItemButtons != null)
            {
                for (int i = 0; i < m_BetItemButtons.Length; i++)
                {
                    // The loop variable is copied because lambdas in a for loop capture the
                    // variable itself. Without the copy, every handler would see the final i,
                    // which equals the array length.
                    int index = i;
                    AddClick(m_BetItemButtons[i], () => root._SendGameBroadChangBetNtf(index));
                }
            }
            if (m_HoldToggles != null)
            {
                for (int i = 0; i < m_HoldToggles.Length; i++)
                {
                    int reel = i;
                    if (m_HoldToggles[i] != null)
                    {
                        m_HoldToggles[i].onValueChanged.AddListener(on => OnHoldToggle(reel, on));
                    }
                }
            }
            if (m_AutoTimesButtons != null)
            {
                // Stops at the shorter of the two arrays, so no index runs past either one.
                for (int i = 0; i < m_AutoTimesButtons.Length && i < m_AutoTimes.Length; i++)
                {
                    int times = m_AutoTimes[i];
                    AddClick(m_AutoTimesButtons[i], () => root._SendGameAutoTimesNtf(times));
                }
            }
            AddClick(m_StopAutoButton, () => root.SetAutoStop());
            AddClick(m_RuleButton, () => root.ShowRulePage());
            AddClick(m_RecordButton, () => root.ShowRecordPage());
            AddClick(m_BackButton, () => root._DoQuitButtonEvent());
            AddClick(m_RefreshButton, () => root._SendRefreshBalance());
        }

        private void OnHoldToggle(int reel, bool on)
        {
            // Only turning a toggle on is forwarded. Turning it off, changes made by ResetToggle,
            // and changes while touch input is off are all ignored.
            if (!_settingToggles && on && _touchInput)
            {
                UIGame20Root.S().CanDoToggleChange(reel);
            }
        }

        private static void AddClick(Button button, UnityEngine.Events.UnityAction action)
        {
            if (button != null)
            {
                button.onClick.AddListener(action);
            }
        }

        // The bets the room offers.
        internal void UpdateToggleSwitch(int[] betArry)
        {
            if (m_BetItemTexts == null || betArry == null)
            {
                return;
            }
            for (int i = 0; i < m_BetItemTexts.Length; i++)
            {
                if (m_BetItemTexts[i] != null)
                {
                    // The shown value is the bet divided by 10, so 25 shows 2.5. Rows beyond
                    // betArry's length get empty text.
                    m_BetItemTexts[i].text = i < betArry.Length ? (betArry[i] / 10.0f).ToString() : string.Empty;
                }
            }
        }

        // The held reels' toggles are on (null: none).
        internal void ResetToggle(int[] heldReels)
        {
            if (m_HoldToggles == null)
            {
                return;
            }
            _settingToggles = true;
            for (int i = 0; i < m_HoldToggles.Length; i++)
            {
                if (m_HoldToggles[i] != null)
                {
                    // With held reels {0, 2} and three toggles, the toggles end up on, off, on. A
                    // null array leaves all of them off.
                    m_HoldToggles[i].isOn = heldReels != null && System.Array.IndexOf(heldReels, i) >= 0;
                }
            }
            _settingToggles = false;
        }

        internal void UpdateAllBetText()
        {
            if (m_BetText != null && UIGame20Root.S() != null)
            {
                m_BetText.text = UIGame20Root.S().GetBetCount().ToString();
            }
            // Refresh runs even when the text can't be set, so button states still follow the
            // flags.
            Refresh();
        }

        internal void SetAutoButtonState(bool isAuto, int autoTimes, bool running)
        {
            _auto = isAuto;
            if (m_AutoTimesText != null)
            {
                // The count is shown only while auto is on, and the stop button is visible only
                // then.
                m_AutoTimesText.text = isAuto ? autoTimes.ToString() : string.Empty;
            }
            if (m_StopAutoButton != null)
            {
                m_StopAutoButton.gameObject.SetActive(isAuto);
            }
            Refresh();
        }

        // Auto spin can be chosen or not.
        internal void SetAutoTurnOnOff(bool on)
        {
            _autoOn = on;
            Refresh();
        }

        internal void EnableGameButton(bool enable)
        {
            _enabled = enable;
            Refresh();
        }

        // The spin is out: the bet can't change until it ends.
        internal void MaxBtnSwitch()
        {
            // Only EnableGameButton(true) sets _enabled back and reopens the bet buttons.
            _enabled = false;
            Refresh();
        }

        internal void SetButtonInteractable(bool isMine)
        {
            _isMine = isMine;
            Refresh();
        }

        internal void SetInputEvent(bool buttonsTakeInput)
        {
            // Only OnHoldToggle reads this flag. Buttons keep answering clicks whatever it is.
            _touchInput = buttonsTakeInput;
        }

        internal void ShowPlayerButtons()
        {
            SetActive(m_PlayerButtonsRoot, true);
            SetActive(m_ViewerButtonsRoot, false);
        }

        internal void ShowViewerButtons()
        {
            SetActive(m_PlayerButtonsRoot, false);
            SetActive(m_ViewerButtonsRoot, true);
        }

        private void Refresh()
        {
            bool on = IsBetEnabled;
            SetInteractable(m_BetAddButton, on);
            SetInteractable(m_BetSubButton, on);
            SetAll(m_BetItemButtons, on);
            // The auto-times buttons also need auto to be allowed, so SetAutoTurnOnOff(false)
            // closes them while the bet buttons stay open.
            SetAll(m_AutoTimesButtons, on && _autoOn);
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

        private static void SetActive(GameObject go, bool active)
        {
            if (go != null)
            {
                go.SetActive(active);
            }
        }
    }
}
