// Protocol of game 6 (Seven poker).
using System;

namespace Poker7Proto {
public enum Poker7GameState {
    enGameState_noStart,
    enGameState_free_0,
    enGameState_waitBet_1,
    enGameState_sendCard_1,
    enGameState_waitBet_2,
    enGameState_sendCard_2,
    enGameState_waitBet_3,
    enGameState_sendCard_3,
    enGameState_waitBet_4,
    enGameState_sendCard_4,
    enGameState_waitCompareCard,
    enGameState_CompareCard,
    enGameState_CompareCard_2,
}

[Serializable]
public class ChairStatus {
    public string playerid;
    public string playerNickName;
    public int[] holeCards;
    public long totalJetton;
    public long allPacketJetton;
    public int fullSet;
    public int[] betLists;
    public long jpWin;
    public long murniWin;
    public long winJetton;
    public long fullWin;
    public long shadowWin;
}

[Serializable]
public class SC_SUBS_COMP_CARDS_RES {
    public int logicSeq;
    public ChairStatus nowPlayer;
    public int cardType;
    public int jPCardType;
    public int[] cardList;
    public int[] ShowKeyCard;
}

[Serializable]
public class SC_SUBS_GAME_STATUS {
    public int logicSeq;
    public Poker7GameState gameStatus;
    public int gameUniqueId;
    public ChairStatus nowPlayer;
    public int[] mWinGet;
    public int[] bBet;
    public int fullSet;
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
public class SC_SUBS_GAME_START {
    public int logicSeq;
    public Poker7GameState gameStatus;
    public int gameUniqueId;
    public ChairStatus nowPlayer;
    public int[] murniWinGet;
}

[Serializable]
public class CS_SUBS_CALL_IN {
    public long nowCoin;
    public int callCoinCount;
}

[Serializable]
public class SC_SUBS_CALL_IN {
    public int logicSeq;
    public long nowCoin;
    public long allPacketJetton;
}

[Serializable]
public class CS_SUBS_SET_FULL {
    public int card;
}

[Serializable]
public class SC_SUBS_SET_FULL {
    public int logicSeq;
    public int card;
}

[Serializable]
public class CS_SUBS_SEND_BET {
    public int betType;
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
public class SC_SUBS_REFRESH_BALANCE {
    public int logicSeq;
    public long allPacketJetton;
}

[Serializable]
public class SC_SUBS_ROOM_BACKLOBBY {
    public bool result;
    public string reason;
    public string levelPlayerId;
    public long jetton;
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

[Serializable]
public class GameHistory {
    public int roomId;
    public int uniqueId;
    public string tipe;
    public string name;
    public long bet;
    public long score;
    public int[] cardList;
    public int[] ShowKeyCard;
    public int time;
}

}
