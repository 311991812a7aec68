/*
 * Shows one row per machine in the five-dragon new rooms. Start subscribes to the lobby's
 * room-list notification, asks the lobby for game FiveDragonNew's rooms, and makes the close
 * button reopen the slot hall's page. The answer arrives in OnRoomList as a SocketPackage.
 * OnDestroy removes the listener.
 */
using System;
using UnityEngine;

namespace Game17New
{
    // The five-dragon (new) room page: asks the game's rooms (cmd 211) and shows one room row (UIRoomDragonNewPageItem) per machine; its close button goes back to the slot hall's games.
    internal sealed class UIRoomDragonNewPage : MonoBehaviour
    {
        /// <summary>
        /// One machine's row data. SocketPackage.Parse fills it through the nesting
        /// RoomList.body.roomList, so these field names and that shape must match the answer's.
        /// </summary>
        [Serializable]
        internal class RoomInfo
        {
            public int roomId;
            public string playerName;   // the player at the machine; empty: free
            public long MinorScore;
            public long MiniScore;
        }

        [Serializable]
        class RoomList
        {
            public RoomListBody body;
        }

        [Serializable]
        class RoomListBody
        {
            public RoomInfo[] roomList;
        }

        [SerializeField]
        UIRoomDragonNewPageItem[] m_Items;
        [SerializeField]
        UnityEngine.UI.Button m_CloseButton;

        void Start()
        {
            // The listener goes on before EnterRoom sends the request, so the room list the
            // request brings back has a handler waiting.
            LMMonoSingleton<GlobalEventNotify>.GetInstance().AddEventListener((int)GlobalEventNotify.enNotify.enLobbyNotify_RoomList, OnRoomList);
            LMMonoSingleton<LobbyManager>.GetInstance().EnterRoom(((int)GameDefine.EnumGameId.FiveDragonNew).ToString(), -1);
            m_CloseButton.onClick.AddListener(() => UIRoomSlotMachine.GetInstance().OpenPage());
        }

        void OnDestroy()
        {
            // The listener is removed only when a notifier still exists; the lookup used here is
            // not the creating one.
            if (LMMonoSingleton<GlobalEventNotify>.GetInstanceWithoutCreate() != null)
            {
                LMMonoSingleton<GlobalEventNotify>.GetInstanceWithoutCreate().RemoveEventListener((int)GlobalEventNotify.enNotify.enLobbyNotify_RoomList, OnRoomList);
            }
        }

        void OnRoomList(int id, object data)
        {
            RoomInfo[] rooms = ((SocketPackage)data).Parse<RoomList>().body.roomList;
            // Rows fill by index. With 5 rows and 3 rooms, rows 0 to 2 get rooms 0 to 2 and rows 3
            // and 4 are hidden. Rooms past the last row are not shown at all.
            for (int i = 0; i < m_Items.Length; i++)
            {
                if (i < rooms.Length)
                {
                    m_Items[i].SetData(i, rooms[i]);
                }
                else
                {
                    m_Items[i].gameObject.SetActive(false);
                }
            }
        }
    }
}
