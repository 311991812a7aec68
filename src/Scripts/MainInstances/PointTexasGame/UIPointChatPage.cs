using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace PointGame
{
	/// <summary>
	/// 聊天页（快捷语、表情：sub 17）与走势记录
	/// </summary>
	public class UIPointChatPage : MonoBehaviour
	{
		/// <summary>
		/// 走势记录第0条：是否已读
		/// </summary>
		public enum eMoveHistoryType
		{
			Done,
			UnDone,
		}

		[SerializeField]
		private Text mHistoryText;

		[SerializeField]
		private GameObject mChatRoot;

		[SerializeField]
		private GameObject mHistoryRoot;

		public void SetMoveHistory(List<string> moveHistory, bool isChat)
		{
			mChatRoot.SetActive(isChat);
			mHistoryRoot.SetActive(!isChat);
			moveHistory[0] = eMoveHistoryType.Done.ToString();
			mHistoryText.text = string.Join("\n", moveHistory.GetRange(1, moveHistory.Count - 1).ToArray());
		}

		public void ShortMsgItemClicked(string text)
		{
			SendChat(0, text);
		}

		public void EmojItemClicked(string spriteName)
		{
			SendChat(1, spriteName);
		}

		private void SendChat(int type, string content)
		{
			string json = JsonUtility.ToJson(new DominoProto.CS_SUBS_CHAT { type = type, content = content });
			UIManager.SendToServerCommonEvent(S2C_MSG_CMD.CMD_GAME_MESSAGE, RootForPointGame.GetInstance().mGameID, (int)DominoProto.SUB_CMD.CS_SUBS_CHAT, json);
			UIManager.RemovePageByName(UIManager.S_POINT_CHAT);
		}
	}
}
