// Protocol of game 5 (Domino QiuQiu) and the Point game.
using System;

namespace DominoProto {
public enum enPlayerMode {
    enPlayerMode_Watch,
    enPlayerMode_Game,
}

public enum enBetState {
    enTPBetState_NONE,
    enTPBetState_SMALLBLIND,
    enTPBetState_BIGBLIND,
    enTPBetState_CHECK,
    enTPBetState_CALL,
    enTPBetState_BET,
    enTPBetState_RAISE,
    enTPBetState_ALLIN,
    enTPBetState_FOLD,
}

[Serializable]
public class ChairStatus {
    public int charId;
    public bool bIsSet;
    public bool isPlaying;
    public int betType;
    public string playerNickName;
    public long totalJetton;
}

[Serializable]
public class SC_SUBS_GAME_STATUS {
    public int logicSeq;
    public int gamePlayingStatus;
    public ChairStatus[] chairStatusList;
}

[Serializable]
public class FixRoomTexasInfo {
    public int smallStake;
    public long minGold;
    public long maxGold;
    public int buyjackpot1;
    public int buyjackpot2;
    public int buyjackpot3;
    public SC_SUBS_GAME_STATUS gameStatus;
}

[Serializable]
public class CmpPlayer {
    public int CharId;
    public string playerid;
    public int[] holeCards;
    public int[] cardList;
    public int cardType;
    public long winJetton;
    public long totalJetton;
    public long feeJetton;
    public long allPacketJetton;
    public bool directOver;
}

[Serializable]
public class PotCmpRes {
    public CmpPlayer[] CmpPlayerList;
    public int[] WinnerList;
    public int[] ShowKeyCard;
    public int winNoticeType;
    public string winnerid;
}

[Serializable]
public class SC_SUBS_COMP_CARDS_RES {
    public CmpPlayer[] AllPlayerCmpRes;
    public PotCmpRes[] GameResult;
}

[Serializable]
public class hisMemberInfo {
    public int iChairId;
    public string name;
    public string icon;
    public bool bIsSet;
    public bool bIsPlay;
    public int betState;
    public int[] handCards;
    public long winJetton;
    public long feeJetton;
}

[Serializable]
public class JackpotRes {
    public int winJetton;
}

[Serializable]
public class SC_SUBS_NOTICE_BET {
    public int iCharId;
    public int remaindSec;
    public bool bShowCheck;
    public bool bShowBet;
    public long callValue;
    public long iAllInVal;
}

[Serializable]
public class SC_SUBS_UPDATE_POTLIST {
    public long[] potShow;
    public long[] potList;
    public long[] posChip;
}

[Serializable]
public class SC_SUBS_SEND_HAND_CARD {
    public bool isFirstTurn;
    public int[] cardList;
}

[Serializable]
public class SC_SUBS_ADD_CHIPS {
    public int iCharId;
    public long addToJetton;
    public long allPacketJetton;
}

[Serializable]
public class SC_SUBS_PRE_SELECTION {
}

[Serializable]
public class CS_SUBS_SHOW_LAST_CARD {
}

[Serializable]
public class CS_SUBS_BUY_JACKPOT {
    public int jackpotVal;
}

[Serializable]
public class SC_SUBS_BUY_JACKPOT {
    public bool result;
    public int jackpotVal;
}

}
