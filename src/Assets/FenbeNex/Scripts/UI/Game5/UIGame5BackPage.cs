/*
 * Buttons are wired in Awake. DoBackProcess, called when the page is shown, enables stand-up only
 * while the local chair id is non-negative. Every path closes the page by name through UIManager.
 * The leave path only opens the message box, and the real work happens in OnBackConfirm.
 */
using ClientProto;
using UnityEngine;
using UnityEngine.UI;

namespace Game5
{
    // Game 5's back page: standing up (subcmd 10) while seated; leaving the table: the confirm box, whose OK sends
    // back-to-lobby (cmd 32) and goes to the lobby.
    public class UIGame5BackPage : MonoBehaviour
    {
        [SerializeField]
        private Button mStandupButton;
        [SerializeField]
        private Button mLeaveButton;
        [SerializeField]
        private Button mCloseButton;

        private void Awake()
        {
            mStandupButton.onClick.AddListener(OnStandup);
            mLeaveButton.onClick.AddListener(OnLeave);
            mCloseButton.onClick.AddListener(delegate { UIManager.RemovePageByName(UIManager.S_FIVEDRAGONS_BACK); });
        }

        public void DoBackProcess()
        {
            mStandupButton.interactable = LMMonoSingleton<LobbyManager>.GetInstance().GetLocalChairId() >= 0;
        }

        private void OnStandup()
        {
            UIManager.SendToServerCommonEvent(S2C_MSG_CMD.CMD_GAME_MESSAGE, UIGame5Root.GAME_ID, (int)DominoProto.SUB_CMD.CS_SUBS_STANDUP, "{}");
            UIManager.RemovePageByName(UIManager.S_FIVEDRAGONS_BACK);
        }

        private void OnLeave()
        {
            // If OpenPage returns null, nothing happens and the back page stays open.
            GameObject box = UIManager.OpenPage(UIManager.S_MESSAGEBOX, false);
            if (box == null)
            {
                return;
            }
            box.GetComponent<UIMessageBoxPage>().Init(MessageBoxType.enMessageBoxType_OK_CACNEL, string.Empty, LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_BACKPAGE_BACK_MAKESURE), OnBackConfirm);
        }

        private void OnBackConfirm(MessageBoxResult result)
        {
            // Both pages are removed before the result is checked, so Cancel also closes the back
            // page.
            UIManager.RemovePageByName(UIManager.S_MESSAGEBOX);
            UIManager.RemovePageByName(UIManager.S_FIVEDRAGONS_BACK);
            if (result != MessageBoxResult.OK)
            {
                return;
            }
            CS_CMD_ROOM_BACKLOBBY back = new CS_CMD_ROOM_BACKLOBBY();
            back.cmd = (int)S2C_MSG_CMD.CMD_ROOM_BACKLOBBY;
            // The back-to-lobby message is sent before the switch to CStateHome.
            Network.SendDataToNetwork(JsonUtility.ToJson(back), false);
            CoreEntry.ChangeState("CStateHome");
        }
    }
}
