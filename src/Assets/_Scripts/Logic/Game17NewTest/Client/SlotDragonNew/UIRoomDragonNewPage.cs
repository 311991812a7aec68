using System;
using UnityEngine;

namespace Game17New
{
    // The five-dragon (new) room page: the data of its room rows (UIRoomDragonNewPageItem), one per machine of the room list.
    internal sealed class UIRoomDragonNewPage : MonoBehaviour
    {
        [Serializable]
        internal class RoomInfo
        {
            public int roomId;
            public string playerName;   // the player at the machine; empty: free
            public long MinorScore;
            public long MiniScore;
        }
    }
}
