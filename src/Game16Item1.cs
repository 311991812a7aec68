/*
 * Keeps one choice among a row of four bet buttons and hands it to the game 40 root. A click
 * selects a button and a second click on it clears the choice. On each change the root's selection
 * and jetton views are updated. The chosen bet type and odds are read back through GetBetType and
 * GetLostOdds, and ClearSel drops the choice from outside.
 */
using System.Collections.Generic;
using LotteryProto;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 快速投注 50-50 的一行：小单、小双、大单、大双（betType 801 起，每行 4 个）
/// </summary>
public class Game16Item1 : MonoBehaviour, BetItemInter
	{
		[SerializeField]
		private Button[] toogleType;

		[SerializeField]
		private Text[] oddsT;

		private int curItemId;

		private GameObject curBtn;

		private int betType;

		private int itemId;

		private float odds;

		/// <summary>
		/// -1 means no button is chosen; LogicToggle compares it with the clicked index to tell
		/// select from deselect.
		/// </summary>
		private int typeLast = -1;

		public void SetOdds(List<roomOdds> roomOddsList, int id)
		{
			itemId = id;
			for (int i = 0; i < oddsT.Length; i++)
			{
				WriteAllCoinData.WriteNoColorMoney(oddsT[i], UIGame40Root.GetInstance().GetRoomInfoRateOdds(id * 4 + 801 + i, 10).odds);
			}
		}

		private void OnEnable()
		{
			for (int i = 0; i < toogleType.Length; i++)
			{
				int index = i;
				// Listeners are added on every enable and all removed on disable, so re-enabling
				// never stacks duplicate handlers.
				toogleType[i].onClick.AddListener(delegate
				{
					LogicToggle(index);
				});
			}
		}

		private void OnDisable()
		{
			for (int i = 0; i < toogleType.Length; i++)
			{
				toogleType[i].onClick.RemoveAllListeners();
			}
		}

		private void LogicToggle(int index)
		{
			for (int i = 0; i < toogleType.Length; i++)
			{
				if (index == i)
				{
					// A second click on the chosen button deselects it and resets the type and
					// odds to 0; every other button's image is turned off in the else branch.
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
						betType = itemId * 4 + (801 + typeLast);
						// The odds are parsed back from the label SetOdds wrote, so SetOdds must
						// have run before any click.
						odds = float.Parse(oddsT[index].text);
						UIGame40Root.GetInstance().ClearAllUsedBtn();
						// This passes curItemId, set through SetCurId, not the itemId that SetOdds
						// stores.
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

		public int GetBetType()
		{
			return betType;
		}

		public float GetLostOdds()
		{
			return odds;
		}

		/// <summary>
		/// Does the same reset as a deselect click, but hides only the last chosen button's image.
		/// </summary>
		public void ClearSel()
		{
			UIGame40Root.GetInstance().ClearGb();
			betType = 0;
			odds = 0f;
			typeLast = -1;
			if (curBtn != null)
			{
				curBtn.transform.Find("Image").gameObject.SetActive(false);
				curBtn = null;
			}
		}
	}
