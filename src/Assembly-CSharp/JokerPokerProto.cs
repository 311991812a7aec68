// Protocol of game 30 (Joker poker).
using System;

namespace JokerPokerProto {
[Serializable]
public class TableInfo {
    public TableGameStatus gameStatus;
    public string sceneInfo;
    public int gameUniqueId;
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
    public long allPacketJetton;
    public int[] clientHoldSeq;
    public int iBet;
    public int[] gambleButton;
    public int[] cardList;
    public long iWinScore;
    public int winCardType;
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
