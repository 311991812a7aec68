/*
 * Drives one row of three bet buttons whose bet codes depend on a row number. SetOdds and InitOdds
 * store that number in itemId and write the odds for codes itemId*3+1001 to itemId*3+1003 (table
 * 12) into the three labels. LogicToggle rebuilds the chosen code from itemId, so one of those
 * methods must run first. Buttons are wired in OnEnable and unwired in OnDisable. UpdateOddsUI and
 * RefreshOddsUI have empty bodies, so the labels are set only when SetOdds or InitOdds runs.
 */
using System.Collections.Generic;
using DG.Tweening;
using LotteryProto;
using UnityEngine;
using UnityEngine.UI;

public class Game16Item5 : MonoBehaviour, BetItemInter
	{
		[SerializeField]
		private Button[] toogleType;

		[SerializeField]
		private Text[] oddsT;

		/// <summary>
		/// Id passed to SureColBtn on selection, set through SetCurId or SetCurRound.
		/// </summary>
		private int curItemId;

		private GameObject curBtn;

		private int betType;

		/// <summary>
		/// Row number; with the default 0, the codes are 1001 to 1003.
		/// </summary>
		private int itemId;

		private float odds;

		public void RefreshOddsUI(oneRoom room)
		{
		}

		private void OnEnable()
		{
			for (int i = 0; i < toogleType.Length; i++)
			{
				// The per-pass copy gives every delegate its own index.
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

		public void SetCurRound(int id)
		{
			curItemId = id;
		}

		/// <summary>
		/// betType always becomes 0, but the highlight and typeLast are cleared only when a button
		/// is highlighted.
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

		private void InitLotteryState()
		{
		}

		private void Start()
		{
		}

		public int GetBetType()
		{
			return betType;
		}

		public void ClearData()
		{
			UIGame40Root.GetInstance().ClearGb();
			betType = 0;
			ClearUI();
		}

		/// <summary>
		/// -1 means no pick, otherwise the index 0, 1 or 2.
		/// </summary>
		private int typeLast = -1;

		private void ShutDownToggle()
		{
			for (int i = 0; i < toogleType.Length; i++)
			{
				toogleType[i].onClick.RemoveAllListeners();
			}
		}

		/// <summary>
		/// Clicking the selected button again clears it; clicking another button selects it and
		/// hides the other two highlights. The loop visits three indices, so both arrays need at
		/// least three entries.
		/// </summary>
		private void LogicToggle(int index)
		{
			for (int i = 0; i < 3; i++)
			{
				if (index == i)
				{
					if (typeLast == index)
					{
						typeLast = -1;
						toogleType[index].transform.Find("Image").gameObject.SetActive(false);
						betType = 0;
						odds = 0f;
						UIGame40Root.GetInstance().ClearGb();
					}
					else
					{
						typeLast = index;
						toogleType[index].transform.Find("Image").gameObject.SetActive(true);
						curBtn = toogleType[index].gameObject;
						// Example: row 2 with index 2 gives 2*3+1001+2 = 1009. Row 2 spans 1007 to
						// 1009 and row 3 starts at 1010, so rows never share a code.
						betType = itemId * 3 + (1001 + typeLast);
						// float.Parse reads the full label text and throws if it is not a number.
						odds = float.Parse(oddsT[index].text.Substring(0, oddsT[index].text.Length));
						// Clears the root's used buttons, marks curItemId, and then redraws the
						// total.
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

		public void SetCurId(int id)
		{
			curItemId = id;
		}

		private void OnToggleCkick(int index)
		{
			for (int i = 0; i < 3; i++)
			{
				if (index == i)
				{
					if (typeLast == index)
					{
						typeLast = -1;
						toogleType[index].transform.Find("Image").gameObject.SetActive(false);
						betType = 0;
						odds = 0f;
						UIGame40Root.GetInstance().ClearGb();
					}
					else
					{
						typeLast = index;
						toogleType[index].transform.Find("Image").gameObject.SetActive(true);
						curBtn = toogleType[index].gameObject;
						betType = itemId * 3 + (1001 + typeLast);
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

		public float GetLostOdds()
		{
			return odds;
		}

		public void SetOdds(List<roomOdds> roomOddsList, int id)
		{
			itemId = id;
			// Each label's code is built with the same formula LogicToggle uses, so the parsed
			// odds belong to the selected code.
			int odds = UIGame40Root.GetInstance().GetRoomInfoRateOdds(id * 3 + 1001, 12).odds;
			WriteAllCoinData.WriteNoColorMoney(oddsT[0], odds);
			odds = (UIGame40Root.GetInstance().GetRoomInfoRateOdds(id * 3 + 1002, 12).odds);
			WriteAllCoinData.WriteNoColorMoney(oddsT[1], odds);
			odds = (UIGame40Root.GetInstance().GetRoomInfoRateOdds(id * 3 + 1003, 12).odds);
			WriteAllCoinData.WriteNoColorMoney(oddsT[2], odds);
		}

		public void UpdateOddsUI(oneRoom room)
		{
		}

		/// <summary>
		/// Clears the root's state through ClearGb, then this item's state through ClearUI.
		/// </summary>
		public void ClearSel()
		{
			UIGame40Root.GetInstance().ClearGb();
			betType = 0;
			ClearUI();
		}

		public void InitOdds(List<roomOdds> roomOddsList, int id)
		{
			itemId = id;
			int odds = UIGame40Root.GetInstance().GetRoomInfoRateOdds(id * 3 + 1001, 12).odds;
			WriteAllCoinData.WriteNoColorMoney(oddsT[0], odds);
			odds = (UIGame40Root.GetInstance().GetRoomInfoRateOdds(id * 3 + 1002, 12).odds);
			WriteAllCoinData.WriteNoColorMoney(oddsT[1], odds);
			odds = (UIGame40Root.GetInstance().GetRoomInfoRateOdds(id * 3 + 1003, 12).odds);
			WriteAllCoinData.WriteNoColorMoney(oddsT[2], odds);
		}

		public float GetCurLostOdds()
		{
			return odds;
		}

		/// <summary>
		/// typeLast returns to -1 only if curBtn was set.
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
		/// Removes all runtime listeners so the next OnEnable starts clean.
		/// </summary>
		private void OnDisable()
		{
			for (int i = 0; i < toogleType.Length; i++)
			{
				toogleType[i].onClick.RemoveAllListeners();
			}
		}
	}
