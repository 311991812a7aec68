using System;
using System.Collections.Generic;
using UnityEngine;

// The five-joker (game 30) room page: a row (UIRoomFivePageItem) per room of the room list (cmd 211) of game 30; the home button goes back to the lobby.
public class UIRoomFivePage : MonoBehaviour
{
    [Serializable]
    public class SingleRoomData
    {
        public int roomId;
        public string ownerName;    // the player at the machine; empty: free
        public long bet;
        public VictoryHis[] victoryHis;
    }

    // a big win of the room: c its card type (6-12: FUL, FUL, 4K, STR, 5K, ROYAL, HROYAL), t its side (1 red, 2 not shown, else black)
    [Serializable]
    public class VictoryHis
    {
        public int t;
        public int c;
    }

    // the room list as CMD_QUERY_ROOMLIST answers it for game 30
    [Serializable]
    public class RoomList
    {
        public int cmd;
        public RoomListBody body;
    }

    [Serializable]
    public class RoomListBody
    {
        public string gameid;
        public SingleRoomData[] roomList;
    }

    // the row the rooms are copied from, and where they stand
    [SerializeField]
    private UIRoomFivePageItem mRoomItem;
    [SerializeField]
    private Transform mContent;
    [SerializeField]
    private UnityEngine.UI.Button mHomeButton;

    private List<UIRoomFivePageItem> mItems = new List<UIRoomFivePageItem>();

    void Awake()
    {
        mHomeButton.onClick.AddListener(() => UILobby.GetInstance().OpenLobbyPage());
    }

    void OnEnable()
    {
        // the rows' history button asks the room's big wins (cmd 302), read by the game's protocol
        CommonProtocol.Register();
        // Added here and removed in OnDisable, so a hidden page gets no lists and a re-shown one
        // holds a single listener.
        LMMonoSingleton<GlobalEventNotify>.GetInstance().AddEventListener((int)GlobalEventNotify.enNotify.enLobbyNotify_RoomList, OnRoomList);
    }

    void OnDisable()
    {
        // The notifier is looked up without creating it, so teardown does not bring up a new one.
        if (LMMonoSingleton<GlobalEventNotify>.GetInstanceWithoutCreate() != null)
        {
            LMMonoSingleton<GlobalEventNotify>.GetInstance().RemoveEventListener((int)GlobalEventNotify.enNotify.enLobbyNotify_RoomList, OnRoomList);
        }
    }

    private void OnRoomList(int id, object data)
    {
        RoomList list = ((SocketPackage)data).Parse<RoomList>();
        // A list for another game, or one with no body or room list, leaves the rows as they
        // stand.
        if (list == null || list.body == null || list.body.gameid != "30" || list.body.roomList == null)
        {
            return;
        }
        for (int i = 0; i < list.body.roomList.Length; i++)
        {
            // Rows are reused across lists, and a new one is cloned only when this list is longer
            // than any before it. With 5 rows and 7 rooms, 2 are cloned.
            if (i == mItems.Count)
            {
                mItems.Add(Instantiate(mRoomItem, mContent));
            }
            mItems[i].gameObject.SetActive(true);
            mItems[i].SetSingleRoomData(30, list.body.roomList[i]);
        }
        // Surplus rows are hidden, not destroyed, so a later longer list reuses them. With 7 rows
        // and 4 rooms, rows 4 to 6 are hidden.
        for (int i = list.body.roomList.Length; i < mItems.Count; i++)
        {
            mItems[i].gameObject.SetActive(false);
        }
    }
}
