/*
 * Start builds the item lists once by cloning the template items, one clone per row that
 * LobbyManager returns for GAME_ID. Each clone gets this page as mFather, so its click calls back
 * here. Emote clicks send type 1 with the sprite name, and short messages send type 0 with the
 * text. Both go through SendChat, which serializes CS_SUBS_CHAT and closes the page. The close
 * listener is added in OnEnable and removed in OnDisable, so it is attached once per activation.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Game5
{
    // The chat page of game 5: the emotes and short messages (an item each of the game's rows in ChatEmoj and ChatCommon)
    // send a chat (subcmd 17) that every player's bubble shows; the move history tab lists the table's moves
    // (moveHistory[0] holds the flag Done/UnDone: read or not).
    public class UIGame5ChatPage : MonoBehaviour
    {
        public enum SET_MOVEHIS_FLAG
        {
            UnDone = 0,
            Done = 1,
        }

        [SerializeField]
        private Button mCloseButton;
        [SerializeField]
        private Text mGameMoveText;
        [SerializeField]
        private UIGame5ChatShortMsgItem mShortMsgItem;
        [SerializeField]
        private UIGame5ChatEmotionItem mEmotionItem;
        [SerializeField]
        private Sprite[] mEmojiSprites;

        private void Start()
        {
            foreach (FenbeNex.ChatCommonItem item in LMMonoSingleton<LobbyManager>.GetInstance().GetChatCommonInfo(UIGame5Root.GAME_ID))
            {
                // Clones go under the template's parent; only the clones are activated here.
                UIGame5ChatShortMsgItem msgItem = Instantiate(mShortMsgItem, mShortMsgItem.transform.parent);
                msgItem.gameObject.SetActive(true);
                msgItem.mFather = this;
                msgItem.UpdateItems(item);
            }
            foreach (FenbeNex.ChatEmojItem item in LMMonoSingleton<LobbyManager>.GetInstance().GetChatEmojInfo(UIGame5Root.GAME_ID))
            {
                UIGame5ChatEmotionItem emotionItem = Instantiate(mEmotionItem, mEmotionItem.transform.parent);
                emotionItem.gameObject.SetActive(true);
                emotionItem.mFather = this;
                emotionItem.UpdateItems(item, mEmojiSprites);
            }
        }

        private void OnEnable()
        {
            mCloseButton.onClick.AddListener(Close);
        }

        private void OnDisable()
        {
            mCloseButton.onClick.RemoveListener(Close);
        }

        private void Close()
        {
            UIManager.RemovePageByName(UIManager.S_FIVEDRAGONS_CHAT);
        }

        public void SetMoveHistory(List<string> moveHistory)
        {
            System.Text.StringBuilder text = new System.Text.StringBuilder();
            // Starts at 1 because index 0 holds the read flag, not a move.
            for (int i = 1; i < moveHistory.Count; i++)
            {
                text.AppendLine(moveHistory[i]);
            }
            mGameMoveText.text = text.ToString();
            if (moveHistory.Count > 0)
            {
                // Writes into the caller's list, so the caller then sees the history as read.
                moveHistory[0] = SET_MOVEHIS_FLAG.Done.ToString();
            }
        }

        public void ButtonItemClicked(GameObject item, string spriteName)
        {
            SendChat(1, spriteName);
        }

        public void ShortMsgItemClicked(GameObject item, string text)
        {
            SendChat(0, text);
        }

        /// <summary>
        /// type tells the server whether content is text (0) or an emote sprite name (1).
        /// </summary>
        private void SendChat(int type, string content)
        {
            DominoProto.CS_SUBS_CHAT chat = new DominoProto.CS_SUBS_CHAT();
            chat.type = type;
            chat.content = content;
            UIManager.SendToServerCommonEvent(S2C_MSG_CMD.CMD_GAME_MESSAGE, UIGame5Root.GAME_ID, (int)DominoProto.SUB_CMD.CS_SUBS_CHAT, JsonUtility.ToJson(chat));
            Close();
        }
    }
}
