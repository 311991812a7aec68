/*
 * A Unity UI component for a rules page that has both a horizontal and a vertical layout. When the
 * page is enabled, both close buttons get a handler that plays a click sound and asks the
 * UIGame20Root singleton to clear the rule text. When it is disabled, every click listener is
 * stripped from both buttons. SetOdds and UpdateOdds fill the per-type odds labels from one
 * localized format string and mirror each label into its vertical twin. If anything fails during
 * that, every label in both arrays is set to "-1".
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Game20
{
	internal sealed class UIGame20RulePage : MonoBehaviour
	{
		[Header("Horizontal")]
		[SerializeField]
		private Button m_RuleCloseButton;

		/// <summary>
		/// Each odds unit's type is used directly as an index into this array and into m_OddsTextV,
		/// so both arrays must be at least as long as the largest type value plus one.
		/// </summary>
		[Tooltip("It's index must be same with enWinSuperDragonDeluxeType")]
		[SerializeField]
		private Text[] m_OddsText;

		[Header("Vertical")]
		[SerializeField]
		private Button m_RuleCloseButtonV;

		[Tooltip("It's index must be same with enWinSuperDragonDeluxeType")]
		[SerializeField]
		private Text[] m_OddsTextV;

		[Header("Special")]
		[SerializeField]
		private UIWhirlScp m_whirlScp;

		private void RemoveButtonListener()
		{
			if (this.m_RuleCloseButton != null)
			{
				this.m_RuleCloseButton.onClick.RemoveAllListeners();
			}
		}

		private void Click_CloseRule()
		{
			LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(EnumSoundType.SDDELUXE_CLICK);
			UIGame20Root.S()._ClearRuleText();
		}

		private void CloseRuleWithSound()
		{
			LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(EnumSoundType.SDDELUXE_CLICK);
			UIGame20Root.S()._ClearRuleText();
		}

		/// <summary>
		/// RemoveAllListeners clears every listener on each button, so the next OnEnable adds
		/// exactly one close handler again rather than stacking copies.
		/// </summary>
		private void OnDisable()
		{
			if (this.m_RuleCloseButton != null)
			{
				this.m_RuleCloseButton.onClick.RemoveAllListeners();
			}
			if (this.m_RuleCloseButtonV != null)
			{
				this.m_RuleCloseButtonV.onClick.RemoveAllListeners();
			}
		}

		private void AddButtonListener()
		{
			if (this.m_RuleCloseButton != null)
			{
				this.m_RuleCloseButton.onClick.AddListener(new UnityAction(this.Click_CloseRule));
			}
			if (this.m_RuleCloseButtonV != null)
			{
				this.m_RuleCloseButtonV.onClick.AddListener(new UnityAction(this.Click_CloseRule));
			}
			if (this.m_whirlScp != null)
			{
                this.m_whirlScp.AddModeListener(new UIWhirlScp.WhirlModeHandler(this.OnWhirlEvent));
			}
		}

		internal void SetOdds(SuperDragonDeluxeProto.GameOddsUnit[] oddsUnits)
		{
			try
			{
				string text = LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_GAME20_RULE_ODDS);
				for (int i = 0; i < oddsUnits.Length; i++)
				{
					// A null label slot is skipped here, but the vertical copy below still reads
					// this same slot.
					if (this.m_OddsText[oddsUnits[i].type] != null)
					{
						// The format string receives the constant 3 as argument {0} and this
						// unit's odds as {1}; for odds 50, the localized text is filled with 3 and
						// 50.
						this.m_OddsText[oddsUnits[i].type].text = string.Format(text, 3, oddsUnits[i].odds);
					}
					if (this.m_OddsTextV[oddsUnits[i].type] != null)
					{
						// The vertical label copies the horizontal text rather than reformatting
						// it, so the two layouts always show the same string.
						this.m_OddsTextV[oddsUnits[i].type].text = this.m_OddsText[oddsUnits[i].type].text;
					}
				}
			}
			catch
			{
				// Any exception lands here, whether from null oddsUnits, an out-of-range type or a
				// null horizontal label during the copy. This overwrites every label with "-1",
				// including ones already filled earlier in the loop.
				if (this.m_OddsText != null)
				{
					for (int j = 0; j < this.m_OddsText.Length; j++)
					{
						if (this.m_OddsText[j] != null)
						{
							this.m_OddsText[j].text = "-1";
						}
					}
				}
				if (this.m_OddsTextV != null)
				{
					for (int k = 0; k < this.m_OddsTextV.Length; k++)
					{
						if (this.m_OddsTextV[k] != null)
						{
							this.m_OddsTextV[k].text = "-1";
						}
					}
				}
			}
		}

		private void OnWhirlStateChanged(UIWhirlScp.WhirlMode whirlEvent)
		{
		}

        private void OnEnable()
		{
			if (this.m_RuleCloseButton != null)
			{
				// The same Click_CloseRule handler serves both layouts, so closing behaves
				// identically from either orientation.
				this.m_RuleCloseButton.onClick.AddListener(new UnityAction(this.Click_CloseRule));
			}
			if (this.m_RuleCloseButtonV != null)
			{
				this.m_RuleCloseButtonV.onClick.AddListener(new UnityAction(this.Click_CloseRule));
			}
			if (this.m_whirlScp != null)
			{
                this.m_whirlScp.AddModeListener(new UIWhirlScp.WhirlModeHandler(this.OnWhirlEvent));
			}
		}

        private void OnWhirlEvent(UIWhirlScp.WhirlMode whirlEvent)
		{
		}

		/// <summary>
		/// The body matches SetOdds line for line, so either entry point refreshes the labels and
		/// falls back to "-1" in the same way.
		/// </summary>
		internal void UpdateOdds(SuperDragonDeluxeProto.GameOddsUnit[] oddsUnits)
		{
			try
			{
				string text = LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_GAME20_RULE_ODDS);
				for (int i = 0; i < oddsUnits.Length; i++)
				{
					if (this.m_OddsText[oddsUnits[i].type] != null)
					{
						this.m_OddsText[oddsUnits[i].type].text = string.Format(text, 3, oddsUnits[i].odds);
					}
					if (this.m_OddsTextV[oddsUnits[i].type] != null)
					{
						this.m_OddsTextV[oddsUnits[i].type].text = this.m_OddsText[oddsUnits[i].type].text;
					}
				}
			}
			catch
			{
				if (this.m_OddsText != null)
				{
					for (int j = 0; j < this.m_OddsText.Length; j++)
					{
						if (this.m_OddsText[j] != null)
						{
							this.m_OddsText[j].text = "-1";
						}
					}
				}
				if (this.m_OddsTextV != null)
				{
					for (int k = 0; k < this.m_OddsTextV.Length; k++)
					{
						if (this.m_OddsTextV[k] != null)
						{
							this.m_OddsTextV[k].text = "-1";
						}
					}
				}
			}
		}
	}
}
