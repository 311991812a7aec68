using UnityEngine;
using UnityEngine.UI;

// The chat page of game 4 (S_SETTING_CHAT): a quick message and an emote button each of the game's rows in ChatCommon
// and ChatEmoj; a click sends it to the table (cmd 140), whose bubbles show it, and closes the page.
public class UIGame4ChatPage : MonoBehaviour
{
    [SerializeField]
    private Button mCloseButton;
    [SerializeField]
    private Button mShortMsgItem;
    [SerializeField]
    private Button mEmojItem;

    private void Start()
    {
        mCloseButton.onClick.AddListener(Close);
        foreach (FenbeNex.ChatCommonItem item in LMMonoSingleton<LobbyManager>.GetInstance().GetChatCommonInfo(UIGame4Root.GAME_ID))
        {
            string text = LMMonoSingleton<LocManager>.GetInstance().GetText((LocKey)item.mLocID);
            AddItem(mShortMsgItem, true, text).GetComponentInChildren<Text>().text = text;
        }
        foreach (FenbeNex.ChatEmojItem item in LMMonoSingleton<LobbyManager>.GetInstance().GetChatEmojInfo(UIGame4Root.GAME_ID))
        {
            AddItem(mEmojItem, false, item.mEmojName).name = item.mEmojName;
        }
    }

    private Button AddItem(Button prefab, bool isText, string content)
    {
        Button button = Instantiate(prefab, prefab.transform.parent);
        button.gameObject.SetActive(true);
        button.onClick.AddListener(() =>
        {
            LMMonoSingleton<LobbyManager>.GetInstance().Req_SendInteractive(isText, content);
            Close();
        });
        return button;
    }

    private void Close()
    {
        UIManager.RemovePageByName(UIManager.S_SETTING_CHAT);
    }
}
