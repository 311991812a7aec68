using System.Collections.Generic;
using ClientProto;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The domino room list page: its store button shows while the store is open, its home button goes back to the lobby; a row per room of the list (cmd 211):
/// Texas's rows with their blinds, the domino's (game 5, the Point game) with their fee.
/// </summary>
public class UIRoomDuominoPage : MonoBehaviour
{
    [SerializeField]
    private Button mMallButton;
    [SerializeField]
    private Button mHomeButton;
    [SerializeField]
    private UIRoomPageItem mRoomItem;
    [SerializeField]
    private UIPointGameHallPageItem mPointRoomItem;

    private readonly List<GameObject> mRows = new List<GameObject>();

    void Start()
    {
        mMallButton.onClick.AddListener(OnMallClick);
        mHomeButton.onClick.AddListener(() => UILobby.GetInstance().OpenLobbyPage());
    }

    public void RefreshMallBtn(string gameId)
    {
        mMallButton.gameObject.SetActive(LMMonoSingleton<LoginManager>.GetInstance().IsOpenStore());
    }

    // the chips: the store page where the app sells them, else the bank (S_NEWTAKECOINPATH)
    void OnMallClick()
    {
        LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(SoundId.UI_NORMAL_BTN_CLICK);
        GameObject page = UIManager.OpenPage(UIManager.S_NEWTAKECOINPATH, false);
        if (page == null || LMMonoSingleton<LoginManager>.GetInstance().isNewTakeCoinPage())
        {
            return;
        }
        if (LoginManager.IsBankRequireRule)
        {
            page.GetComponent<UIBankPageForVertical>().OpenBankPage(false, true, string.Empty, false);
        }
        else
        {
            page.GetComponent<UIBankPage>().OpenBankPage(false, true, string.Empty);
        }
    }

    void OnEnable()
    {
        LMMonoSingleton<GlobalEventNotify>.GetInstance().AddEventListener((int)GlobalEventNotify.enNotify.enLobbyNotify_RoomList, OnEvent_HandleRoomList);
    }

    void OnDisable()
    {
        if (LMMonoSingleton<GlobalEventNotify>.GetInstanceWithoutCreate() != null)
        {
            LMMonoSingleton<GlobalEventNotify>.GetInstance().RemoveEventListener((int)GlobalEventNotify.enNotify.enLobbyNotify_RoomList, OnEvent_HandleRoomList);
        }
    }

    private void OnEvent_HandleRoomList(int id, object data)
    {
        SC_CMD_QUERY_ROOMLIST_body body = ((SocketPackage)data).Parse<SC_CMD_QUERY_ROOMLIST>()?.body;
        if (body == null || body.roomList == null)
        {
            return;
        }
        mRows.ForEach(Destroy);
        mRows.Clear();
        for (int i = 0; i < body.roomList.Length; i++)
        {
            FixRoomInfo room = body.roomList[i];
            Component template = body.gameid == "4" ? (Component)mRoomItem : mPointRoomItem;
            GameObject row = Instantiate(template.gameObject, template.transform.parent);
            mRows.Add(row);
            row.name = room.roomId;
            row.SetActive(true);
            if (body.gameid == "4")
            {
                row.GetComponent<UIRoomPageItem>().FloatInfo(body.gameid, room);
            }
            else
            {
                row.GetComponent<UIPointGameHallPageItem>().UpdateUI(body.gameid, room);
            }
        }
    }
}
