// Protocol of game 6 (Seven Poker machine): the room info, the game's SC_SUBS_* bodies (privatedata of a game
// message) and the CS_SUBS_* requests that the game 6 files read and send.
using System;

namespace Poker7Proto {
// The stage of a seven poker round (= enGameState of UIGame6Chips).
public enum Poker7GameState {
    /// <summary>
    /// -1 means no round yet. Values 1 to 8 alternate a bet wait and a deal for four rounds, and 9
    /// to 11 are the compare stages.
    /// </summary>
    enGameState_noStart = -1,
    enGameState_free_0 = 0,
    enGameState_waitBet_1 = 1,
    enGameState_sendCard_1 = 2,
    enGameState_waitBet_2 = 3,
    enGameState_sendCard_2 = 4,
    enGameState_waitBet_3 = 5,
    enGameState_sendCard_3 = 6,
    enGameState_waitBet_4 = 7,
    enGameState_sendCard_4 = 8,
    enGameState_waitCompareCard = 9,
    enGameState_CompareCard = 10,
    enGameState_CompareCard_2 = 11,
}

/// <summary>
/// Every class here is read and written by JsonUtility through its public fields, so a field name
/// is its JSON key, and renaming one changes the wire format.
/// </summary>
[Serializable]
public class ChairStatus {
    public string playerid;
    public string playerNickName;
    public int[] holeCards;
    public long totalJetton;
    public long allPacketJetton;
    public int fullSet;
    public int[] betLists;
    public long winJetton;
    public long jpWin;
    public long fullWin;
    public long murniWin;
    public long shadowWin;
}

/// <summary>
/// Body of subcmds 7 and 8.
/// </summary>
[Serializable]
public class SC_SUBS_COMP_CARDS_RES {
    public int logicSeq;
    public ChairStatus nowPlayer;
    public int[] cardList;
    public int[] ShowKeyCard;
    public int cardType;
    public int jPCardType;
}

/// <summary>
/// Body of subcmd 10; it also appears nested in the room info.
/// </summary>
[Serializable]
public class SC_SUBS_GAME_STATUS {
    public int logicSeq;
    /// <summary>
    /// JsonUtility reads and writes the enum as its integer value.
    /// </summary>
    public Poker7GameState gameStatus;
    public int gameUniqueId;
    public ChairStatus nowPlayer;
    public int[] mWinGet;
    public int[] bBet;
    public int fullSet;
    /// <summary>
    /// A nested compare result carried with the status.
    /// </summary>
    public SC_SUBS_COMP_CARDS_RES gameResult;
}

[Serializable]
public class PveRoomPoker7Info {
    public int blind;
    public int coinToCash;
    public int callInCoin;
    public SC_SUBS_GAME_STATUS gameStatus;
}

[Serializable]
public class SC_SUBS_CALL_IN {
    public int logicSeq;
    public long nowCoin;
    public long allPacketJetton;
}

[Serializable]
public class SC_SUBS_SET_FULL {
    public int logicSeq;
    public int card;
}

[Serializable]
public class SC_SUBS_SEND_BET {
    public int logicSeq;
    public int betType;
    public int[] betLists;
    public long totalJetton;
    public long allPacketJetton;
    public int mGameState;
    public int[] murniWinGet;
}

[Serializable]
public class SC_SUBS_SEND_HAND_CARD {
    public int logicSeq;
    public int[] cardList;
}

[Serializable]
public class SC_SUBS_GAME_START {
    public int logicSeq;
    public Poker7GameState gameStatus;
    public int gameUniqueId;
    public ChairStatus nowPlayer;
    public int[] murniWinGet;
}

[Serializable]
public class SC_SUBS_ROOM_BACKLOBBY {
    public bool result;
    public string reason;
    public string levelPlayerId;
    public long jetton;
}

[Serializable]
public class SC_SUBS_REFRESH_BALANCE {
    public int logicSeq;
    public long allPacketJetton;
}

[Serializable]
public class CS_SUBS_CALL_IN {
    public long nowCoin;
    public int callCoinCount;
}

[Serializable]
public class CS_SUBS_SET_FULL {
    public int card;
}

[Serializable]
public class CS_SUBS_SEND_BET {
    public int betType;
}

// One round of the history (a JSON string of the history reply's list).
[Serializable]
public class GameHistory {
    public int roomId;
    public int uniqueId;
    public string name;
    public string tipe;
    public long bet;
    public long score;
    public long time;
    public int[] cardList;
    public int[] ShowKeyCard;
}

[Serializable]
public class RoomInfo {
    public int roomId;
    public string nowName;
    public double royal;
    public double k5;
    public double str;
    public double k4;
    public int[] hisToday;
    public int[] hisYesterday;
}

[Serializable]
public class SC_SUBS_QUERY_ROOMLIST {
    public string willShowMessage;
    public int roomType;
    public int[] roomTypeList;
    public RoomInfo[] roomList;
}

[Serializable]
public class CS_CMD_QUERY_GAMEHISTORY_POKER7 {
    public int cmd;
    public string gameid;
    public int roomid;
}
}
