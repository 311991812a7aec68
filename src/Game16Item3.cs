/*
 * Shows odds for a pair of bet buttons and records which of the two the player picks. The odds are
 * for codes 601 and 602, read from UIGame40Root with table 8. A click runs LogicToggle, which
 * parses the clicked label into odds and sets betType to 601 plus the button index; clicking the
 * same button again clears the choice. Listeners are added in OnEnable and removed in OnDisable.
 * Callers read the choice through the getters and reset it with ClearSel, ClearAll, ClearData or
 * ClearUI.
 */
using DG.Tweening;
using LotteryProto;
using UnityEngine;
using UnityEngine.UI;

public class Game16Item3 : MonoBehaviour, BetItemInter
	{
		[SerializeField]
		private Button[] toogleType;

		[SerializeField]
		private Text[] oddsT;

		/// <summary>
		/// Id handed to the root's SureColBtn when a button is selected; set by SetCurId or
		/// SetCurRound.
		/// </summary>
		private int curItemId;

		private GameObject curBtn;

		/// <summary>
		/// 0 when nothing is chosen, otherwise 601 or 602.
		/// </summary>
		private int betType;

		private float odds;

		public float GetCurLostOdds()
		{
			return odds;
		}

		private void Start()
		{
		}

		public void UpdateOddsUI(oneRoom room)
		{
			// This local int hides the float field odds, so the method changes only the labels.
			int odds = UIGame40Root.GetInstance().GetRoomInfoRateOdds(601, 8).odds;
			WriteAllCoinData.WriteNoColorMoney(oddsT[0], odds);
			odds = (UIGame40Root.GetInstance().GetRoomInfoRateOdds(602, 8).odds);
			WriteAllCoinData.WriteNoColorMoney(oddsT[1], odds);
		}

		/// <summary>
		/// Here typeLast stores the button index itself (0 or 1), so the repeat-click test compares
		/// it directly. Only indices 0 and 1 are visited, so both arrays need at least two entries.
		/// </summary>
		private void LogicToggle(int index)
		{
			for (int i = 0; i < 2; i++)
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
						typeLast = index;
						toogleType[index].transform.Find("Image").gameObject.SetActive(true);
						curBtn = toogleType[index].gameObject;
						// Example: index 1 gives betType 602, the code whose odds were written to
						// oddsT[1].
						betType = 601 + typeLast;
						// The whole label text is parsed, so a label that is not numeric makes
						// float.Parse throw.
						odds = float.Parse(oddsT[index].text.Substring(0, oddsT[index].text.Length));
						// Clears the root's used buttons, marks curItemId, then refreshes the
						// total, in that order.
						UIGame40Root.GetInstance().ClearAllUsedBtn();
						UIGame40Root.GetInstance().SureColBtn(curItemId);
						UIGame40Root.GetInstance().ShowTotalJetton();
					}
				}
				else
				{
					toogleType[i].transform.Find("Image").gameObject.SetActive(false);
				}
			}
		}

		private void InitLotteryState()
		{
		}

		private void ShutDownToggle()
		{
			for (int i = 0; i < toogleType.Length; i++)
			{
				toogleType[i].onClick.RemoveAllListeners();
			}
		}

		private void OnEnable()
		{
			for (int i = 0; i < toogleType.Length; i++)
			{
				// A fresh copy per pass, so each delegate keeps its own button number.
				int index = i;
				toogleType[i].onClick.AddListener(delegate
				{
					LogicToggle(index);
				});
			}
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

		public int GetCurBetType()
		{
			return betType;
		}

		public float GetLostOdds()
		{
			return odds;
		}

		public void SetCurRound(int id)
		{
			curItemId = id;
		}

		/// <summary>
		/// Removing the runtime listeners here lets OnEnable add new ones without doubling each
		/// click.
		/// </summary>
		private void OnDisable()
		{
			for (int i = 0; i < toogleType.Length; i++)
			{
				toogleType[i].onClick.RemoveAllListeners();
			}
		}

		public void SetOdds(oneRoom room)
		{
			int odds = UIGame40Root.GetInstance().GetRoomInfoRateOdds(601, 8).odds;
			WriteAllCoinData.WriteNoColorMoney(oddsT[0], odds);
			odds = (UIGame40Root.GetInstance().GetRoomInfoRateOdds(602, 8).odds);
			WriteAllCoinData.WriteNoColorMoney(oddsT[1], odds);
		}

		public void ClearSel()
		{
			UIGame40Root.GetInstance().ClearGb();
			betType = 0;
			ClearUI();
		}

		/// <summary>
		/// Leaves the root alone, unlike ClearSel; typeLast is reset even when no button is
		/// highlighted.
		/// </summary>
		public void ClearData()
		{
			betType = 0;
			typeLast = -1;
			if (curBtn != null)
			{
				curBtn.transform.Find("Image").gameObject.SetActive(false);
				curBtn = null;
			}
		}

		public void SetCurId(int id)
		{
			curItemId = id;
		}

		private void OnToggleCkick(int index)
		{
			for (int i = 0; i < 2; i++)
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
						typeLast = index;
						toogleType[index].transform.Find("Image").gameObject.SetActive(true);
						curBtn = toogleType[index].gameObject;
						betType = 601 + typeLast;
						odds = float.Parse(oddsT[index].text.Substring(0, oddsT[index].text.Length));
						UIGame40Root.GetInstance().ClearAllUsedBtn();
						UIGame40Root.GetInstance().SureColBtn(curItemId);
						UIGame40Root.GetInstance().ShowTotalJetton();
					}
				}
				else
				{
					toogleType[i].transform.Find("Image").gameObject.SetActive(false);
				}
			}
		}

		public int GetBetType()
		{
			return betType;
		}

		public void ClearUI()
		{
			betType = 0;
			typeLast = -1;
			if (curBtn != null)
			{
				curBtn.transform.Find("Image").gameObject.SetActive(false);
				curBtn = null;
			}
		}

		/// <summary>
		/// -1 when nothing is selected, otherwise the chosen button index.
		/// </summary>
		private int typeLast = -1;

		/// <summary>
		/// Performs the same steps as ClearSel.
		/// </summary>
		public void ClearAll()
		{
			UIGame40Root.GetInstance().ClearGb();
			betType = 0;
			ClearUI();
		}
	}
