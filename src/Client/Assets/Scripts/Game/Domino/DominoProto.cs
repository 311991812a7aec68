// Protocol of game 5 (Domino QiuQiu) and the Point game.
using System;

namespace DominoProto {
/// <summary>
/// Numbered from 0 in declaration order: Watch 0, Game 1, Default 2.
/// </summary>
public enum enPlayerMode {
    enPlayerMode_Watch,
    enPlayerMode_Game,
    enPlayerMode_Default,
}

/// <summary>
/// Numbered from 0 in declaration order: NONE 0, SMALLBLIND 1, BIGBLIND 2, CHECK 3, CALL 4, BET 5,
/// RAISE 6, ALLIN 7, FOLD 8.
/// </summary>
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

/// <summary>
/// One chair's entry in chairStatusList. Both SC_SUBS_GAME_STATUS and SC_SUBS_GAME_START carry
/// these.
/// </summary>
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
    public int bankerChair;
    public long[] potShow;
    public long[] potList;
}

/// <summary>
/// A room's settings with the game's current status nested in gameStatus.
/// </summary>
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

/// <summary>
/// One entry of SC_SUBS_COMP_CARDS_RES.GameResult. Its players use the same CmpPlayer shape as
/// AllPlayerCmpRes.
/// </summary>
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
    public int logicSeq;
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
    public int logicSeq;
    public int iCharId;
    public int remaindSec;
    public bool bShowCheck;
    public bool bShowBet;
    public long callValue;
    public long iAllInVal;
}

[Serializable]
public class SC_SUBS_UPDATE_POTLIST {
    public int logicSeq;
    public long[] potShow;
    public long[] potList;
    public long[] posChip;
}

[Serializable]
public class SC_SUBS_SEND_HAND_CARD {
    public int logicSeq;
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
    public int preSelectIndex;
}

/// <summary>
/// Has no fields, so the request is carried by its subcmd (16) alone.
/// </summary>
[Serializable]
public class CS_SUBS_SHOW_LAST_CARD {
}

/// <summary>
/// Sent under subcmd 6. The answer under the same subcmd repeats jackpotVal and adds the result
/// flag.
/// </summary>
[Serializable]
public class CS_SUBS_BUY_JACKPOT {
    public int jackpotVal;
}

[Serializable]
public class SC_SUBS_BUY_JACKPOT {
    public bool result;
    public int jackpotVal;
}

// The game messages' subcmds (cmd 31, gameid "5"): a request and its answer share the subcmd.
public enum SUB_CMD {
    /// <summary>
    /// Several names share a value, for example CS_SUBS_BET and SC_SUBS_CALL are both 1. Casting an
    /// int back to SUB_CMD yields only one of the paired names, and a C# switch can list only one
    /// name per value. No member has value 8.
    /// </summary>
    CS_SUBS_BET = 1,
    SC_SUBS_CALL = 1,
    SC_SUBS_CHECK = 2,
    SC_SUBS_FOLD = 3,
    SC_SUBS_NOTICE_BET = 4,
    SC_SUBS_UPDATE_POTLIST = 5,
    CS_SUBS_BUY_JACKPOT = 6,
    SC_SUBS_BUY_JACKPOT = 6,
    SC_SUBS_GAME_START = 7,
    CS_SUBS_PRE_SELECTION = 9,
    SC_SUBS_PRE_SELECTION = 9,
    CS_SUBS_STANDUP = 10,
    SC_SUBS_STANDUP = 10,
    SC_SUBS_ADD_CHIPS = 11,
    SC_SUBS_COMP_CARDS_RES = 12,
    SC_SUBS_JACKPOT_WIN = 13,
    SC_SUBS_SEND_HAND_CARD = 14,
    /// <summary>
    /// Subcmds 15 and 16 are listed by the enum, but the request for 15 has no class of its own
    /// here.
    /// </summary>
    CS_SUBS_QUERY_REPORT = 15,
    SC_SUBS_QUERY_REPORT = 15,
    CS_SUBS_SHOW_LAST_CARD = 16,
    SC_SUBS_SHOW_LAST_CARD = 16,
    CS_SUBS_CHAT = 17,
    SC_SUBS_CHAT = 17,
}

// A player's bet (call, raise, all-in: subcmd 1; check: 2; fold: 3).
[Serializable]
public class SC_SUBS_BET_RES {
    public int logicSeq;
    public int iCharId;
    public int betState;
    public long betJetton;
    public long totalJetton;
}

[Serializable]
public class CS_SUBS_BET {
    public int betState;
    public long betJetton;
}

[Serializable]
public class SC_SUBS_GAME_START {
    public int logicSeq;
    public int bankerChair;
    public ChairStatus[] chairStatusList;
}

/// <summary>
/// Answer to CS_SUBS_SHOW_LAST_CARD under subcmd 16, naming whose cards by iCharId.
/// </summary>
[Serializable]
public class SC_SUBS_SHOW_LAST_CARD {
    public int logicSeq;
    public int iCharId;
    public int[] cardList;
}

[Serializable]
public class SC_SUBS_STANDUP {
    public int logicSeq;
    public int chair;
    public string reason;
}

[Serializable]
public class CS_SUBS_PRE_SELECTION {
    public int preSelectIndex;
}

/// <summary>
/// Answer under subcmd 15, with one hisMemberInfo per entry.
/// </summary>
[Serializable]
public class SC_SUBS_QUERY_REPORT {
    public hisMemberInfo[] hisList;
}

// A chat: type 0 a short message, 1 an emote (its sprite name).
[Serializable]
public class CS_SUBS_CHAT {
    public int type;
    public string content;
}

/// <summary>
/// The chat request's two fields plus the iCharId the server adds.
/// </summary>
[Serializable]
public class SC_SUBS_CHAT {
    public int iCharId;
    public int type;
    public string content;
}

}
