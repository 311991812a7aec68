using System;
using UnityEngine;

// The five-joker (game 30) room page: the data of its room rows (UIRoomFivePageItem), one per room of the room list.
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
}
