/*
 * Shows the odds for four bet buttons and tracks which one the player has chosen. The odds for
 * codes 701 to 704 come from the UIGame40Root singleton and are written into the oddsT labels. A
 * click parses the chosen label back into odds and sets betType to 700 plus a code. Buttons are
 * wired in OnEnable and unwired in OnDisable, so listeners do not pile up when the object is
 * re-enabled. Callers read the choice through the bet-type and odds getters, and reset it with
 * ClearSel, ClearData or ClearUI.
 */
using DG.Tweening;
using LotteryProto;
using UnityEngine;
using UnityEngine.UI;

public class Game16Item2 : MonoBehaviour, BetItemInter
	{
		[SerializeField]
		private Button[] toogleType;

		[SerializeField]
		private Text[] oddsT;

		/// <summary>
		/// Passed to the root's SureColBtn on each selection; SetCurId and SetCurRound both set it.
		/// </summary>
		private int curItemId;

		/// <summary>
		/// Button whose "Image" child is showing, so ClearUI knows which highlight to switch off.
		/// </summary>
		private GameObject curBtn;

		/// <summary>
		/// 0 means no selection, otherwise one of 701 to 704.
		/// </summary>
		private int betType;

		private float odds;

		/// <summary>
		/// Resets the root through ClearGb as well as this item, whereas ClearUI alone leaves the
		/// root untouched.
		/// </summary>
		public void ClearSel()
		{
			UIGame40Root.GetInstance().ClearGb();
			betType = 0;
			ClearUI();
		}

		public void SetCurRound(int id)
		{
			curItemId = id;
		}

		public float GetLostOdds()
		{
			return odds;
		}

		public void ClearData()
		{
			UIGame40Root.GetInstance().ClearGb();
			betType = 0;
			ClearUI();
		}

		public int GetBetType()
		{
			return betType;
		}

		/// <summary>
		/// Labels are not in code order: 703 goes to oddsT[0], 704 to [1], 701 to [2] and 702 to
		/// [3]. This matches the button-to-code map in LogicToggle, so each button parses its own
		/// odds.
		/// </summary>
		public void SetOdds(oneRoom room)
		{
			WriteAllCoinData.WriteNoColorMoney(oddsT[2], UIGame40Root.GetInstance().GetRoomInfoRateOdds(701, 9).odds);
			WriteAllCoinData.WriteNoColorMoney(oddsT[3], UIGame40Root.GetInstance().GetRoomInfoRateOdds(702, 9).odds);
			WriteAllCoinData.WriteNoColorMoney(oddsT[0], UIGame40Root.GetInstance().GetRoomInfoRateOdds(703, 9).odds);
			WriteAllCoinData.WriteNoColorMoney(oddsT[1], UIGame40Root.GetInstance().GetRoomInfoRateOdds(704, 9).odds);
		}

		private void Start()
		{
		}

		public float GetCurLostOdds()
		{
			return odds;
		}

		public void SetCurId(int id)
		{
			curItemId = id;
		}

		private void OnDisable()
		{
			for (int i = 0; i < toogleType.Length; i++)
			{
				toogleType[i].onClick.RemoveAllListeners();
			}
		}

		/// <summary>
		/// typeLast is reset only when a button is highlighted; if curBtn is already null, the
		/// previous code stays in typeLast.
		/// </summary>
		public void ClearUI()
		{
			betType = 0;
			if (curBtn != null)
			{
				curBtn.transform.Find("Image").gameObject.SetActive(false);
				curBtn = null;
				typeLast = -1;
			}
		}

		/// <summary>
		/// Uses the same label-to-code layout as SetOdds.
		/// </summary>
		public void UpdateOddsUI(oneRoom room)
		{
			WriteAllCoinData.WriteNoColorMoney(oddsT[2], UIGame40Root.GetInstance().GetRoomInfoRateOdds(701, 9).odds);
			WriteAllCoinData.WriteNoColorMoney(oddsT[3], UIGame40Root.GetInstance().GetRoomInfoRateOdds(702, 9).odds);
			WriteAllCoinData.WriteNoColorMoney(oddsT[0], UIGame40Root.GetInstance().GetRoomInfoRateOdds(703, 9).odds);
			WriteAllCoinData.WriteNoColorMoney(oddsT[1], UIGame40Root.GetInstance().GetRoomInfoRateOdds(704, 9).odds);
		}

		private void OnToggleChanged()
		{
			for (int i = 0; i < toogleType.Length; i++)
			{
				int index = i;
				toogleType[i].onClick.AddListener(delegate
				{
					LogicToggle(index);
				});
			}
		}

		/// <summary>
		/// Clicking an unselected button highlights it and hides every other highlight; clicking
		/// the selected one again turns it off. The loop always runs to 4, so toogleType and oddsT
		/// need at least four entries.
		/// </summary>
		private void LogicToggle(int index)
		{
			for (int i = 0; i < 4; i++)
			{
				if (index == i)
				{
					// typeLast holds the bet code (1 to 4), not the button index, so the button's
					// own code is looked up: index 0 maps to 3, 1 to 4, 2 to 1 and 3 to 2.
					if (typeLast == new int[] { 3, 4, 1, 2 }[index])
					{
						typeLast = -1;
						toogleType[index].transform.Find("Image").gameObject.SetActive(false);
						UIGame40Root.GetInstance().ClearGb();
						betType = 0;
						odds = 0f;
					}
					else
					{
						toogleType[index].transform.Find("Image").gameObject.SetActive(true);
						curBtn = toogleType[index].gameObject;
						// The substring is the whole label text, so the label must hold a number
						// that float.Parse accepts under the current culture, or the call throws.
						odds = float.Parse(oddsT[index].text.Substring(0, oddsT[index].text.Length));
						// The root's used buttons are cleared before this item's id is marked, and
						// then the jetton total is redrawn.
						UIGame40Root.GetInstance().ClearAllUsedBtn();
						UIGame40Root.GetInstance().SureColBtn(curItemId);
						UIGame40Root.GetInstance().ShowTotalJetton();
						switch (index)
						{
						case 0:
							typeLast = 3;
							break;
						case 1:
							typeLast = 4;
							break;
						case 2:
							typeLast = 1;
							break;
						case 3:
							typeLast = 2;
							break;
						}
						// Example: button 2 gives typeLast 1, so betType is 701, the code whose
						// odds SetOdds wrote to oddsT[2].
						betType = 700 + typeLast;
					}
				}
				else
				{
					toogleType[i].transform.Find("Image").gameObject.SetActive(false);
				}
			}
		}

		/// <summary>
		/// Each delegate captures its own copy, index; capturing the loop variable i would make
		/// every button report the value left after the loop.
		/// </summary>
		private void OnEnable()
		{
			for (int i = 0; i < toogleType.Length; i++)
			{
				int index = i;
				toogleType[i].onClick.AddListener(delegate
				{
					LogicToggle(index);
				});
			}
		}

		/// <summary>
		/// Performs the same reset as ClearUI.
		/// </summary>
		public void OnLoseToggle()
		{
			betType = 0;
			if (curBtn != null)
			{
				curBtn.transform.Find("Image").gameObject.SetActive(false);
				curBtn = null;
				typeLast = -1;
			}
		}

		private void OnToggleCkick(int index)
		{
			for (int i = 0; i < 4; i++)
			{
				if (index == i)
				{
					if (typeLast == index)
					{
						typeLast = -1;
						toogleType[index].transform.Find("Image").gameObject.SetActive(false);
						UIGame40Root.GetInstance().ClearGb();
						betType = 0;
						odds = 0f;
					}
					else
					{
						toogleType[index].transform.Find("Image").gameObject.SetActive(true);
						curBtn = toogleType[index].gameObject;
						odds = float.Parse(oddsT[index].text.Substring(0, oddsT[index].text.Length));
						UIGame40Root.GetInstance().ClearAllUsedBtn();
						UIGame40Root.GetInstance().SureColBtn(curItemId);
						UIGame40Root.GetInstance().ShowTotalJetton();
						switch (index)
						{
						case 0:
							typeLast = 3;
							break;
						case 1:
							typeLast = 4;
							break;
						case 2:
							typeLast = 1;
							break;
						case 3:
							typeLast = 2;
							break;
						}
						betType = 700 + typeLast;
					}
				}
				else
				{
					toogleType[i].transform.Find("Image").gameObject.SetActive(false);
				}
			}
		}

		private void ShutDownToggle()
		{
			for (int i = 0; i < toogleType.Length; i++)
			{
				toogleType[i].onClick.RemoveAllListeners();
			}
		}

		public int GetCurBetType()
		{
			return betType;
		}

		private void InitLotteryState()
		{
		}

		/// <summary>
		/// -1 means nothing is selected, otherwise a bet code from 1 to 4.
		/// </summary>
		private int typeLast = -1;
	}
