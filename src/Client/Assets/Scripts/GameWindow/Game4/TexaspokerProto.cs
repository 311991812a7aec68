// Protocol of game 4 (Texas hold'em).
using System;

namespace TexaspokerProto {
[Serializable]
public class FixRoomTexasInfo {
    public long minGold;
    public long maxGold;
}

[Serializable]
public class hisMemberInfo {
    public int[] handCards;
    public string icon;
    public long winJetton;
    public int iChairId;
    public bool bIsSet;
    public bool bIsPlay;
    public string name;
    public long feeJetton;
    public int betState;
}

[Serializable]
public class GameHistory {
    public int uniqueId;
    public int roomId;
    public int roomType;
    public int mxPlayer;
    public int smallBlindCount;
    public int bigBlindCount;
    public long JackPot;
    public int[] publicCardList;
    public int selfChair;
    public hisMemberInfo[] memList;
    public int Button;
    public int time;
}

[Serializable]
public class CmpPlayer {
    public int CharId;
    public long totalJetton;
    public int[] cardList;
    public int[] holeCards;
}

[Serializable]
public class PotCmpRes {
    public int winNoticeType;
}

[Serializable]
public class JackpotRes {
    public int CharId;
}

[Serializable]
public class SC_SUBS_COMP_CARDS_RES {
    public JackpotRes[] AllJackpotWinRes;
    public CmpPlayer[] AllPlayerCmpRes;
    public PotCmpRes[] GameResult;
}

}
