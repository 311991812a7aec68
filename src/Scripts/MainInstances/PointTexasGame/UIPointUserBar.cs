/*
 * Pre-select bar shown while another player acts. Toggle i stands for index i+1 and a toggle
 * turned off for 0. A change is sent to the server unless it equals the index the root already
 * holds. Server replies come in through SetPreSelectIndex, which stores the index in the root
 * before setting the toggles, so the toggle it turns on raises an event that matches and is not
 * sent back.
 */
using DominoProto;
using UnityEngine;
using UnityEngine.UI;

namespace PointGame
{
	/// <summary>
	/// 没轮到自己时的预选（自动弃牌、自动看牌、跟任何注）：sub 9
	/// </summary>
	public class UIPointUserBar : MonoBehaviour
	{
		[SerializeField]
		private Toggle[] mPreSelectToggles;

		private void Awake()
		{
			for (int i = 0; i < mPreSelectToggles.Length; i++)
			{
				// Copied per iteration so each lambda keeps its own index; toggle 0 sends 1.
				int index = i + 1;
				mPreSelectToggles[i].onValueChanged.AddListener(isOn => SendPreSelect(isOn ? index : 0));
			}
		}

		public void HideBar()
		{
			gameObject.SetActive(false);
		}

		/// <summary>
		/// 新一轮：清掉预选
		/// </summary>
		public void OnUserNextRound()
		{
			for (int i = 0; i < mPreSelectToggles.Length; i++)
			{
				mPreSelectToggles[i].isOn = false;
			}
			// The root's stored index is reset only after the toggles are cleared.
			RootForPointGame.GetInstance().SC_SetPreSelectIndex(0);
		}

		public void SetPreSelectIndex(SC_SUBS_PRE_SELECTION preSelection)
		{
			gameObject.SetActive(true);
			RootForPointGame.GetInstance().SC_SetPreSelectIndex(preSelection.preSelectIndex);
			for (int i = 0; i < mPreSelectToggles.Length; i++)
			{
				mPreSelectToggles[i].isOn = preSelection.preSelectIndex == i + 1;
			}
		}

		private void SendPreSelect(int index)
		{
			// Skips sending an index the root already holds.
			if (index == RootForPointGame.GetInstance().GetPreSelectIndex())
			{
				return;
			}
			string json = JsonUtility.ToJson(new CS_SUBS_PRE_SELECTION { preSelectIndex = index });
			UIManager.SendToServerCommonEvent(S2C_MSG_CMD.CMD_GAME_MESSAGE, RootForPointGame.GetInstance().mGameID, (int)SUB_CMD.CS_SUBS_PRE_SELECTION, json);
		}
	}
}
