// Protocol of game 30 (Joker poker).
using System;

namespace JokerPokerProto {
[Serializable]
public class TableInfo {
    public TableGameStatus gameStatus;
    public string sceneInfo;
    public int gameUniqueId;
    public int[] betList;
    public GameOddsUnit[] oddsList;
    public int iBet;
    public int[] cardList;
    public int commonJp;
    public int commonOnlineJp;
}

[Serializable]
public class Gamble_Scene {
    public long GambleAmount;
}

[Serializable]
public class GameOddsUnit {
    public int odds;
}

[Serializable]
public class CS_SUBS_GAME_START {
    public int iBet;
}

[Serializable]
public class CS_SUBS_HOLD_CARD {
    public int[] holdCardIndexList;
}

[Serializable]
public class SC_SUBS_HOLD_CARD {
    public int logicSeq;
    public long allPacketJetton;
    public int[] clientHoldSeq;
    public int iBet;
    public int[] gambleButton;
    public int[] cardList;
    public long iWinScore;
    public int winCardType;
}

// sub 1: the five cards dealt for the bet
[Serializable]
public class SC_SUBS_GAME_START {
    public int logicSeq;
    public int iBet;
    public long allPacketJetton;
    public int[] cardList;
}

// sub 8: the jackpot values (asked every 10 s); jpType 1 or 2 when the player's last hand won a jackpot
[Serializable]
public class SC_SUBS_FLUSH_RESULT {
    public int commonJp;
    public int commonOnlineJp;
    public int jpType;
    public long addScore;
    public long mul;
    public long cardType;
}

// sub 12: the gamble starts: the dealer's card and the amount at stake
[Serializable]
public class SC_SUBS_DEALER_SEND_CARD {
    public int logicSeq;
    public int dealerCard;
    public long gambleAmount;
}

// sub 13: the gamble's result: the player's card, won or lost, the new stake and balance
[Serializable]
public class SC_SUBS_GAMBLE_RESULT {
    public int logicSeq;
    public int playerCard;
    public bool isWin;
    public long gambleAmount;
    public long allPacketJetton;
}

// sub 16: the exchange (win to balance) starts
[Serializable]
public class SC_SUBS_START_SWAP {
    public long swapAmount;
}

// sub 18: the exchange is done: the new balance
[Serializable]
public class SC_SUBS_EXCHANGE {
    public int logicSeq;
    public long exchangeJetton;
    public long allPacketJetton;
}

// sub 19: the exchange was refused
[Serializable]
public class SC_SUBS_CANCEL_EXCHANGE {
    public string reason;
}

[Serializable]
public class CS_SUBS_QUERY_ROOM_HISTROY_DETAIL {
    public int roomId;
}

[Serializable]
public class HistroyInfo {
    public int cardType;
    public string nickName;
    public long Bet;
    public long score;
    public int[] cardList;
    public int[] WinCardList;
    public int periode;
    public int timeStamp;
}

[Serializable]
public class SC_SUBS_QUERY_ROOM_HISTROY_DETAIL {
    public int roomId;
    public HistroyInfo[] histroyList;
}

}
