/*
 * Runs the dragon-choice step. Open shows the choices left and binds each button to a dragon name.
 * A click forwards that name once through the root's SelectDragon. ShowResult shows the server's
 * answer and runs a callback after SHORT_SHOW_TIME. _bSelected blocks further clicks until Open or
 * CancelShow clears it, and _onEnd is held only between ShowResult and the delayed end.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Game17New
{
    // The choose-dragon page of the free games: five dragons, each a number of free spins and a multiplier (subcmd 6).
    internal sealed class UIGame17NewChoiceDragonPage : MonoBehaviour
    {
        internal static readonly string[] DRAGON_NAMES = { "White", "Red", "Black", "Blue", "Yellow" };

        [SerializeField] private Button[] m_DragonButtons;
        [SerializeField] private Text m_TimesText;
        [SerializeField] private GameObject m_ResultRoot;
        [SerializeField] private Text m_ResultText;

        private Action _onEnd;
        private bool _bSelected;

        // Open with the selections left.
        internal void Open(int allowTimes)
        {
            m_TimesText.text = allowTimes.ToString();
            m_ResultRoot.SetActive(false);
            _bSelected = false;
            if (m_DragonButtons == null)
            {
                return;
            }
            // Buttons past the five names stay unbound.
            for (int i = 0; i < m_DragonButtons.Length && i < DRAGON_NAMES.Length; i++)
            {
                // Copied into a per-iteration local so each lambda captures its own name, not the
                // shared loop counter.
                string name = DRAGON_NAMES[i];
                // Clears earlier handlers so reopening the page does not stack several clicks on
                // one button.
                m_DragonButtons[i].onClick.RemoveAllListeners();
                m_DragonButtons[i].onClick.AddListener(() => OnDragonClick(name));
            }
        }

        internal void OnDragonClick(string dragonName)
        {
            if (_bSelected)
            {
                return;
            }
            _bSelected = true;
            LMMonoSingleton<SoundManager>.GetInstance().PlayEffect<eAudioName>(eAudioName.FIVEDRAGON_CLICK);
            UIGame17NewRoot.bgtc().SelectDragon(dragonName);
        }

        // The server's choice: shown, then the free games start.
        internal void ShowResult(string dragonName, Action onEnd)
        {
            _onEnd = onEnd;
            m_ResultRoot.SetActive(true);
            m_ResultText.text = dragonName;
            // Invoke looks the method up by name, so renaming EndShow would quietly stop the
            // callback.
            Invoke("EndShow", Game17NewUIUtil.SHORT_SHOW_TIME);
        }

        private void EndShow()
        {
            // Cleared before the call, so the callback runs at most once even if it opens a new
            // result.
            Action onEnd = _onEnd;
            _onEnd = null;
            if (onEnd != null)
            {
                onEnd();
            }
        }

        // Closed without an end.
        internal void CancelShow()
        {
            // Stops any pending EndShow, so a cancelled result never fires its callback later.
            CancelInvoke("EndShow");
            _onEnd = null;
            _bSelected = false;
        }
    }
}
