using ClientProto;
using UnityEngine;
using UnityEngine.UI;

namespace Game5
{
    // Leaving game 5's table: the confirm box; OK sends back-to-lobby (cmd 32) and goes to the lobby.
    public class UIGame5BackPage : MonoBehaviour
    {
        public void DoBackProcess()
        {
            GameObject box = UIManager.OpenPage(UIManager.S_MESSAGEBOX, false);
            if (box == null)
            {
                return;
            }
            box.GetComponent<UIMessageBoxPage>().Init(MessageBoxType.enMessageBoxType_OK_CACNEL, string.Empty, LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_BACKPAGE_BACK_MAKESURE), OnBackConfirm);
        }

        private void OnBackConfirm(MessageBoxResult result)
        {
            UIManager.RemovePageByName(UIManager.S_MESSAGEBOX);
            UIManager.RemovePageByName(UIManager.S_FIVEDRAGONS_BACK);
            if (result != MessageBoxResult.OK)
            {
                return;
            }
            CS_CMD_ROOM_BACKLOBBY back = new CS_CMD_ROOM_BACKLOBBY();
            back.cmd = (int)S2C_MSG_CMD.CMD_ROOM_BACKLOBBY;
            Network.SendDataToNetwork(JsonUtility.ToJson(back), false);
            CoreEntry.ChangeState("CStateHome");
        }
    }
}
