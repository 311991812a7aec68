/*
 * Back menu of the Point table. Awake wires four buttons: stand-up sends the stand-up sub-command
 * as a game message, rules opens the rules prefab, and leave asks for confirmation in a message
 * box before it tells the server and switches to the home state. Every action, close included,
 * removes this page by its S_POINT_BACK name.
 */
using ClientProto;
using UnityEngine;
using UnityEngine.UI;

namespace PointGame
{
	/// <summary>
	/// 返回菜单：站起（sub 10）、规则页、回大厅（确认框，cmd 32）
	/// </summary>
	public class UIPointBackPage : MonoBehaviour
	{
		[SerializeField]
		private Button mStandupButton;

		[SerializeField]
		private Button mLeaveButton;

		[SerializeField]
		private Button mCloseButton;

		[SerializeField]
		private Button mRuleButton;

		private void Awake()
		{
			mStandupButton.onClick.AddListener(OnStandup);
			mLeaveButton.onClick.AddListener(OnLeave);
			mCloseButton.onClick.AddListener(Close);
			mRuleButton.onClick.AddListener(OnRule);
		}

		public void ShowPage()
		{
			// Call after opening the page: stand-up is enabled only when GetLocalChairId returns 0
			// or more.
			mStandupButton.interactable = LMMonoSingleton<LobbyManager>.GetInstance().GetLocalChairId() >= 0;
		}

		private void OnStandup()
		{
			UIManager.SendToServerCommonEvent(S2C_MSG_CMD.CMD_GAME_MESSAGE, RootForPointGame.GetInstance().mGameID, (int)DominoProto.SUB_CMD.CS_SUBS_STANDUP, "{}");
			Close();
		}

		private void OnRule()
		{
			Close();
			UGUIHelper.ShowPrefab(UGUIHelper.GetInstance().GetRulesPagePrefab());
		}

		private void OnLeave()
		{
			// If the message box page or its component is missing, no box appears and the player
			// stays at the table.
			Close();
			GameObject page = UIManager.OpenPage(UIManager.S_MESSAGEBOX, false);
			UIMessageBoxPage box = page != null ? page.GetComponent<UIMessageBoxPage>() : null;
			if (box != null)
			{
				box.Init(MessageBoxType.enMessageBoxType_OK_CACNEL, string.Empty, LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_BACKPAGE_BACK_MAKESURE), OnLeaveResult);
			}
		}

		private void OnLeaveResult(MessageBoxResult result)
		{
			// The box is removed for both answers. Only OK sends the back-to-lobby command, and it
			// goes out before the state change.
			UIManager.RemovePageByName(UIManager.S_MESSAGEBOX);
			if (result == MessageBoxResult.OK)
			{
				Network.SendDataToNetwork(JsonUtility.ToJson(new CS_CMD_ROOM_BACKLOBBY { cmd = (int)S2C_MSG_CMD.CMD_ROOM_BACKLOBBY }), false);
				CoreEntry.ChangeState("CStateHome", false);
			}
		}

		private void Close()
		{
			UIManager.RemovePageByName(UIManager.S_POINT_BACK);
		}
	}
}
