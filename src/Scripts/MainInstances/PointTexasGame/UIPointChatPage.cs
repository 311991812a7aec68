/*
 * Chat page of the Point table. Start clones the quick-message template once per ChatCommon row
 * and the emote template once per ChatEmoj row of the current game id, under each template's
 * parent. A click sends the chat sub-command as a game message, type 0 with the text or type 1
 * with the emote name, then closes the page. SetMoveHistory instead switches the page between the
 * chat and move-history views and marks the history read.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace PointGame
{
	/// <summary>
	/// 聊天页（快捷语、表情：sub 17，按 ChatCommon/ChatEmoj 中本游戏的行各生成一项）与走势记录
	/// </summary>
	public class UIPointChatPage : MonoBehaviour
	{
		/// <summary>
		/// 走势记录第0条：是否已读
		/// </summary>
		public enum eMoveHistoryType
		{
			/// <summary>
			/// Written into entry 0 of the history list when the list is shown.
			/// </summary>
			Done,
			UnDone,
		}

		[SerializeField]
		private Text mHistoryText;

		[SerializeField]
		private GameObject mChatRoot;

		[SerializeField]
		private GameObject mHistoryRoot;

		[SerializeField]
		private Button mShortMsgItem;

		[SerializeField]
		private Button mEmojItem;

		[SerializeField]
		private Button mCloseButton;

		private void Awake()
		{
			mCloseButton.onClick.AddListener(Close);
		}

		private void Start()
		{
			string gameId = RootForPointGame.GetInstance().mGameID;
			foreach (FenbeNex.ChatCommonItem item in LMMonoSingleton<LobbyManager>.GetInstance().GetChatCommonInfo(gameId))
			{
				// text is a new local each iteration, so each button's lambda sends its own
				// message.
				string text = LMMonoSingleton<LocManager>.GetInstance().GetText((LocKey)item.mLocID);
				Button button = Instantiate(mShortMsgItem, mShortMsgItem.transform.parent);
				// Clones are activated explicitly, whatever state the template is in.
				button.gameObject.SetActive(true);
				button.GetComponentInChildren<Text>().text = text;
				button.onClick.AddListener(() => ShortMsgItemClicked(text));
			}
			foreach (FenbeNex.ChatEmojItem item in LMMonoSingleton<LobbyManager>.GetInstance().GetChatEmojInfo(gameId))
			{
				Button button = Instantiate(mEmojItem, mEmojItem.transform.parent);
				button.gameObject.SetActive(true);
				// The button name matches the emote name that its click sends.
				button.name = item.mEmojName;
				button.onClick.AddListener(() => EmojItemClicked(item.mEmojName));
			}
		}

		public void SetMoveHistory(List<string> moveHistory, bool isChat)
		{
			mChatRoot.SetActive(isChat);
			mHistoryRoot.SetActive(!isChat);
			// The list needs at least one entry. Entry 0 is a read flag, overwritten in the
			// caller's own list, and the rest are joined one per line: ["UnDone","A","B"] becomes
			// ["Done","A","B"] with text "A\nB". An empty list throws.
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
			Close();
		}

		private void Close()
		{
			UIManager.RemovePageByName(UIManager.S_POINT_CHAT);
		}
	}
}
