/*
 * Wires game 18's buttons to UIGame18Root and decides when the bet and auto buttons may be
 * pressed. MyStart must run after UIGame18Root.Instance exists, and each click then calls into
 * that root. Three flags (_enabled, _freeGame, _isMine) are combined in IsBetEnabled, and every
 * setter reapplies the result to the bet step, bet item and auto-times buttons through
 * RefreshInteractable. The cancel, rule, back, refresh and sound buttons are never locked here.
 * Null buttons and arrays are skipped throughout.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Game18
{
    // Game 18's buttons: bet steps and the bet list, the auto times, rule, back, refresh and sound.
    internal sealed class UIGame18Button : MonoBehaviour
    {
        [SerializeField] private Button m_BetAddButton;
        [SerializeField] private Button m_BetSubButton;
        [SerializeField] private Button[] m_BetItemButtons;
        [SerializeField] private Text[] m_BetItemTexts;
        [SerializeField] private Button[] m_AutoTimesButtons;
        /// <summary>
        /// Paired by index with m_AutoTimesButtons; entries beyond the shorter of the two arrays
        /// get no handler.
        /// </summary>
        [SerializeField] private int[] m_AutoTimes = new int[] { 10, 20, 50, 100 };
        [SerializeField] private Button m_CancelAutoButton;
        [SerializeField] private Text m_AutoTimesText;
        [SerializeField] private Button m_RuleButton;
        [SerializeField] private Button m_BackButton;
        [SerializeField] private Button m_RefreshButton;
        [SerializeField] private Button m_SoundButton;
        [SerializeField] private GameObject m_SoundOffGo;
        [SerializeField] private GameObject m_PlayerButtonsRoot;
        [SerializeField] private GameObject m_ViewerButtonsRoot;

        private int[] _betArry;
        /// <summary>
        /// The bet buttons are usable only while _enabled is true, no free game runs, and the seat
        /// is the player's own.
        /// </summary>
        private bool _enabled = true;
        private bool _freeGame;
        private bool _isMine = true;

        internal bool IsBetEnabled
        {
            get { return _enabled && !_freeGame && _isMine; }
        }

        internal void MyStart()
        {
            // The root is read once, so every lambda calls the instance that existed when MyStart
            // ran.
            UIGame18Root root = UIGame18Root.Instance;
            AddClick(m_BetAddButton, () => root.ChangeBetStep(1));
            AddClick(m_BetSubButton, () => root.ChangeBetStep(-1));
            if (m_BetItemButtons != null)
            {
                for (int i = 0; i < m_BetItemButtons.Length; i++)
                {
                    // A per-iteration copy, so each lambda keeps its own index instead of sharing
                    // the loop variable's final value.
                    int index = i;
                    AddClick(m_BetItemButtons[i], () => root.ChangeBetByIndex(index));
                }
            }
            if (m_AutoTimesButtons != null)
            {
                // Stops at the shorter array; for example, 3 buttons with the default 4 times wire
                // 10, 20 and 50.
                for (int i = 0; i < m_AutoTimesButtons.Length && i < m_AutoTimes.Length; i++)
                {
                    int times = m_AutoTimes[i];
                    AddClick(m_AutoTimesButtons[i], () => root.SendAutoTimes(times));
                }
            }
            AddClick(m_CancelAutoButton, () => root.CancelAuto());
            AddClick(m_RuleButton, () => root.OpenRule());
            AddClick(m_BackButton, () => root.OnBackButton());
            AddClick(m_RefreshButton, () => root.RequestRefreshBalance());
            AddClick(m_SoundButton, OnSoundClick);
        }

        /// <summary>
        /// This only adds listeners, so a second MyStart call would add every handler a second
        /// time.
        /// </summary>
        private static void AddClick(Button button, UnityEngine.Events.UnityAction action)
        {
            if (button != null)
            {
                button.onClick.AddListener(action);
            }
        }

        private void OnSoundClick()
        {
            // Toggles the background music; the off icon then follows the real playing state after
            // the toggle, not the state before it.
            SoundManager sound = LMMonoSingleton<SoundManager>.GetInstance();
            if (sound.IsPlayingBgm())
            {
                sound.PauseBgm();
            }
            else
            {
                sound.ResumeBgm();
            }
            SetSoundOff(!sound.IsPlayingBgm());
        }

        // The bets the room offers.
        internal void SetBetArray(int[] betArry)
        {
            _betArry = betArry;
            // A null array still replaces _betArry, but the texts keep their old values.
            if (m_BetItemTexts == null || betArry == null)
            {
                return;
            }
            for (int i = 0; i < m_BetItemTexts.Length; i++)
            {
                if (m_BetItemTexts[i] != null)
                {
                    // Each bet is shown divided by 10; for example, 50 shows as "5", and text
                    // slots past the array's end are blanked.
                    m_BetItemTexts[i].text = i < betArry.Length ? (betArry[i] / 10.0f).ToString() : string.Empty;
                }
            }
        }

        // The player's buttons.
        internal void ShowPlayerButtons()
        {
            // Exactly one of the two roots is shown at a time.
            SetActive(m_PlayerButtonsRoot, true);
            SetActive(m_ViewerButtonsRoot, false);
        }

        // The viewer's buttons.
        internal void ShowViewerButtons()
        {
            SetActive(m_PlayerButtonsRoot, false);
            SetActive(m_ViewerButtonsRoot, true);
        }

        internal void SetButtonInteractable(bool isMine)
        {
            // False locks the bet buttons whatever the other flags say.
            _isMine = isMine;
            RefreshInteractable();
        }

        // The auto state: the times left; while it runs the bet can't change.
        internal void SetAutoStatus(bool isAuto, int autoTimes, bool running)
        {
            if (m_AutoTimesText != null)
            {
                // The count is blank whenever auto is off.
                m_AutoTimesText.text = isAuto ? autoTimes.ToString() : string.Empty;
            }
            // The cancel button shows only while auto runs.
            SetActive(m_CancelAutoButton != null ? m_CancelAutoButton.gameObject : null, isAuto);
            // Auto on, or a spin still running, locks the bets; only both false unlocks them.
            _enabled = !isAuto && !running;
            RefreshInteractable();
        }

        internal void EnableGameButton(bool enabled)
        {
            // Overwrites _enabled outright, undoing an earlier SetSpinClicked or SetAutoStatus.
            _enabled = enabled;
            RefreshInteractable();
        }

        // The bet shown again after a change.
        internal void OnBetChange()
        {
            // Reapplies the current flags only; no text changes.
            RefreshInteractable();
        }

        internal void SetSoundOff(bool soundOff)
        {
            SetActive(m_SoundOffGo, soundOff);
        }

        internal void SetFreeGame(bool freeGame)
        {
            _freeGame = freeGame;
            RefreshInteractable();
        }

        // A spin is out: the bet buttons lock.
        internal void SetSpinClicked()
        {
            // Stays locked until EnableGameButton(true) or SetAutoStatus with both isAuto and
            // running false.
            _enabled = false;
            RefreshInteractable();
        }

        private void RefreshInteractable()
        {
            // Computed once, and the same value is applied to every bet and auto button.
            bool on = IsBetEnabled;
            SetInteractable(m_BetAddButton, on);
            SetInteractable(m_BetSubButton, on);
            if (m_BetItemButtons != null)
            {
                foreach (Button b in m_BetItemButtons)
                {
                    SetInteractable(b, on);
                }
            }
            if (m_AutoTimesButtons != null)
            {
                foreach (Button b in m_AutoTimesButtons)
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
