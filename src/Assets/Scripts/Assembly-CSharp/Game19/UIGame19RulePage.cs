/*
 * Fills the rule page's odds labels from the server's odds list and removes the page when the
 * close button is pressed. Labels and odds are paired by position, up to the shorter of the two
 * arrays. Closing goes through the game root when one exists; otherwise the page is removed from
 * the UI manager by name.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Game19
{
    // Game 19's rule page: the odds of each win type; the close button takes it away.
    internal sealed class UIGame19RulePage : MonoBehaviour
    {
        [SerializeField] private Text[] m_OddsText;
        [SerializeField] private Button m_CloseButton;

        private void Awake()
        {
            if (m_CloseButton != null)
            {
                // Wired once in Awake, so enabling the page again does not add a second listener.
                m_CloseButton.onClick.AddListener(OnClose);
            }
        }

        internal void SetGameOdds(SuperDragonProto.GameOddsUnit[] odds)
        {
            if (m_OddsText == null || odds == null)
            {
                return;
            }
            // The format text is looked up once and reused for every label.
            string format = LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_GAME20_RULE_ODDS);
            for (int i = 0; i < m_OddsText.Length && i < odds.Length; i++)
            {
                if (m_OddsText[i] != null)
                {
                    m_OddsText[i].text = string.Format(format, 3, odds[i].odds);
                }
            }
        }

        private void OnClose()
        {
            if (UIGame19Root.GetInstance() != null)
            {
                UIGame19Root.GetInstance().DeleteRuleView();
            }
            else
            {
                UIManager.RemovePageByName(UIManager.S_SUPER_DRAGON_RULE_VERTICAL);
            }
        }
    }
}
