/*
 * Connects the five-dragon room's buttons to UIGame17Root's handlers and keeps the auto-spin
 * marker and count on screen. MyStart has to run before any press does anything, because it adds
 * the listeners and sets the auto display to off. The auto button works as a toggle, and the shown
 * marker decides what it sends. A single root holds the player's buttons, so a watcher's view
 * hides them all together.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Evrolia
{
    // The buttons of the five-dragon root (game 17): leave, rule, refresh, auto (with its count), and the watcher's lock.
    internal sealed class UIGame17Button : MonoBehaviour
    {
        [SerializeField] private Button m_LeaveButton;
        [SerializeField] private Button m_RuleButton;
        [SerializeField] private Button m_RefreshButton;
        [SerializeField] private Button m_AutoButton;
        [SerializeField] private Button m_GambleButton;
        [SerializeField] private Text m_AutoTimesText;
        [SerializeField] private GameObject m_AutoOnGo;
        [SerializeField] private GameObject m_PlayerButtonsRoot;

        internal void MyStart()
        {
            m_LeaveButton.onClick.AddListener(() => UIGame17Root.idm().OnBackButton());
            m_RuleButton.onClick.AddListener(() => UIManager.OpenPage(UIManager.S_FIVE_DRAGON_RULE_VERTICAL, false));
            m_RefreshButton.onClick.AddListener(() => UIGame17Root.idm().RequestRefreshBalance());
            m_AutoButton.onClick.AddListener(OnAutoClick);
            // Starts with the marker hidden and the count empty; isStart has no effect on what is
            // shown.
            SetAutoStatus(false, 0, true);
            // A press does something only while the gamble is open; at any other time it does
            // nothing.
            m_GambleButton.onClick.AddListener(() => { if (UIGame17Root.idm().IsGambleOpen()) UIGame17Root.idm().RequestNextRound(); });
        }

        private void OnAutoClick()
        {
            LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(LMMonoSingleton<LocManager>.GetInstance().GetAudioPath(eAudioName.FIVEDRAGON_CLICK));
            // The active marker means auto is on, so a press sends 0 to stop it; otherwise it
            // sends 999 spins. This method does not change the marker or the count itself.
            UIGame17Root.idm().SendAutoTimes(m_AutoOnGo.activeSelf ? 0 : 999);
        }

        // The auto state and the spins left.
        internal void SetAutoStatus(bool isAuto, int autoTimes, bool isStart)
        {
            m_AutoOnGo.SetActive(isAuto);
            // The count shows only while auto is on, e.g. (true, 12) shows "12" and (false, 12)
            // shows nothing.
            m_AutoTimesText.text = isAuto ? autoTimes.ToString() : string.Empty;
        }

        // The auto button can be pressed.
        internal void SetAutoEnable(bool enable)
        {
            m_AutoButton.interactable = enable;
        }

        // The player's buttons shown (the player plays).
        internal void ShowPlayerButtons()
        {
            m_PlayerButtonsRoot.SetActive(true);
        }

        // Hidden (a watcher).
        internal void HidePlayerButtons()
        {
            m_PlayerButtonsRoot.SetActive(false);
        }

        internal void SetButtonsEnable(bool enable)
        {
            // Sets refresh and auto together, leaving leave, rule and gamble as they are;
            // SetAutoEnable changes auto alone.
            m_RefreshButton.interactable = enable;
            m_AutoButton.interactable = enable;
        }
    }
}
