/*
 * Runs a rule page that has a horizontal and a vertical layout, each with its own close button and
 * paged view. On enable it wires both close buttons to one handler, starts both views on page
 * zero, and listens for layout-mode changes to keep the two views on the same page; on disable it
 * clears the button listeners.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace Game21
{
  /**
	 *@brief -rule component
	 */
  internal sealed class UIGame21RulePage : MonoBehaviour
  {

    [SerializeField] private Button m_RuleCloseButton;

    [SerializeField] private Evrolia.ViewForDragons m_ViewForDragon;

    [SerializeField] private Button m_RuleCloseButtonV;

    [SerializeField] private Evrolia.ViewForDragons m_ViewForDragonV;

    /// <summary>
    ///  滚动条组件
    /// </summary>
    [SerializeField] private UIWhirlScp m_whirlScp;

    void OnDisable()
    {
      // Listeners are cleared here because OnEnable adds them again, so re-enabling the page does
      // not stack duplicate click handlers.
      if (m_RuleCloseButton != null)
      {
        m_RuleCloseButton.onClick.RemoveAllListeners();
      }
      if (m_RuleCloseButtonV != null)
      {
        m_RuleCloseButtonV.onClick.RemoveAllListeners();
      }
    }

    void OnClickRuleCloseButton()
    {
      LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(AudioBundleName.BIRDSPARTY_BUTTON_CLICL);
      // Either button removes the page registered under the vertical rule name.
      UIManager.RemovePageByName(UIManager.S_BIRDS_PARTY_RULE_VERTICAL);
    }

    void OnWhirlScrollChange(UIWhirlScp.WhirlMode direction)
    {
      // The view for the new mode takes the other view's current index, so switching from vertical
      // on page 2 shows horizontal page 2.
      if (UIWhirlScp.WhirlMode.Horizontal == direction)
      {
        m_ViewForDragon.JumpToPage(m_ViewForDragonV.GetCurIndex());
      }
      else if(UIWhirlScp.WhirlMode.Vertical == direction)
      {
        m_ViewForDragonV.JumpToPage(m_ViewForDragon.GetCurIndex());
      }
    }

    void OnEnable()
    {
      if (m_RuleCloseButton != null)
      {
        m_RuleCloseButton.onClick.AddListener(OnClickRuleCloseButton);
      }
      if (m_RuleCloseButtonV != null)
      {
        m_RuleCloseButtonV.onClick.AddListener(OnClickRuleCloseButton);
      }
      if (m_ViewForDragon != null)
      {
        // Each enable restarts the view and then returns it to the first page.
        m_ViewForDragon.MyStart();
        m_ViewForDragon.JumpToPage(0);
      }
      if (m_ViewForDragonV != null)
      {
        m_ViewForDragonV.MyStart();
        m_ViewForDragonV.JumpToPage(0);
      }
      if (m_whirlScp!=null)
      {
        m_whirlScp.AddModeListener(OnWhirlScrollChange);
      }
    }
  }
}
