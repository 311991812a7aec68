// Protocol of game 4 (Texas hold'em): the classes the game-4 files read and send.
using System;

namespace TexaspokerProto {
/// <summary>
/// These type names repeat those of DominoProto. Each file has its own namespace, so they don't
/// clash, but code using both must qualify them.
/// </summary>
public enum enPlayerMode {
    enPlayerMode_Watch,
    enPlayerMode_Game,
}

// A player's action in a betting round (= E_Note_State, PokerBetState).
public enum enTPBetState {
    /// <summary>
    /// BIGBLIND_NEWPLAYER sits at 3, so CHECK is 4 and FOLD is 9, one above DominoProto.enBetState.
    /// A betState int must therefore be read with this game's enum.
    /// </summary>
    enTPBetState_NONE,
    enTPBetState_SMALLBLIND,
    enTPBetState_BIGBLIND,
    enTPBetState_BIGBLIND_NEWPLAYER,
    enTPBetState_CHECK,
    enTPBetState_CALL,
    enTPBetState_BET,
    enTPBetState_RAISE,
    enTPBetState_ALLIN,
    enTPBetState_FOLD,
}

// Game subcommands: client requests 1-2, server pushes from 3.
public enum SUB_CMD {
    /// <summary>
    /// Unlike DominoProto, every value here is distinct, and a request never shares a number with
    /// an answer.
    /// </summary>
    CS_SUBS_BET = 1,
    CS_SUBS_STANDUP = 2,
    SC_SUBS_GAME_START = 3,
    SC_SUBS_SEND_HAND_CARD = 4,
    SC_SUBS_NOTICE_BET = 5,
    SC_SUBS_BET_RES = 6,
    SC_SUBS_SEND_PUBLIC_CARD = 7,
    SC_SUBS_UPDATE_POTLIST = 8,
    SC_SUBS_COMP_CARDS_RES = 9,
    SC_SUBS_STANDUP = 10,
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
public class SC_SUBS_GAME_STATUS {
    public int logicSeq;
    public int gamePlayingStatus;
    /// <summary>
    /// An instance built by new starts at -1 rather than 0, so chair 0 stays distinct from an unset
    /// banker.
    /// </summary>
    public int bankerChair = -1;
    public int[] publicCards;
    public long[] potList;
}

[Serializable]
public class FixRoomTexasInfo {
    public int smallStake;
    public long minGold;
    public long maxGold;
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
}

[Serializable]
public class PotCmpRes {
    public CmpPlayer[] CmpPlayerList;
    public int[] WinnerList;
    public long potJetton;
    public int winNoticeType;
}

/// <summary>
/// Unlike the Domino JackpotRes, this one carries the CharId it belongs to.
/// </summary>
[Serializable]
public class JackpotRes {
    public int CharId;
    public int winJetton;
}

/// <summary>
/// Holds all players' results, one PotCmpRes per GameResult entry, and any jackpot wins in
/// AllJackpotWinRes.
/// </summary>
[Serializable]
public class SC_SUBS_COMP_CARDS_RES {
    public int logicSeq;
    public CmpPlayer[] AllPlayerCmpRes;
    public PotCmpRes[] GameResult;
    public JackpotRes[] AllJackpotWinRes;
}

[Serializable]
public class SC_SUBS_GAME_START {
    public int logicSeq;
    public int bankerChair;
    public int[] playChairs;
}

[Serializable]
public class SC_SUBS_SEND_HAND_CARD {
    public int logicSeq;
    public int[] cardList;
}

[Serializable]
public class SC_SUBS_NOTICE_BET {
    public int logicSeq;
    public int iCharId;
    public int iChair;
    public int remaindSec;
    public bool bShowCheck;
    public long callValue;
    public long minRaise;
    public long iAllInVal;
}

/// <summary>
/// Pushed under subcmd 6. It names the player by iChair, not by iCharId as the Domino bet answer
/// does.
/// </summary>
[Serializable]
public class SC_SUBS_BET_RES {
    public int logicSeq;
    public int iChair;
    public int betState;
    public long betJetton;
    public long leftJetton;
}

[Serializable]
public class SC_SUBS_SEND_PUBLIC_CARD {
    public int logicSeq;
    public int[] cardList;
}

[Serializable]
public class SC_SUBS_UPDATE_POTLIST {
    public int logicSeq;
    public long[] potList;
}

[Serializable]
public class SC_SUBS_STANDUP {
    public int logicSeq;
    public int iChair;
    public string reason;
}

/// <summary>
/// Sent under subcmd 1, with betState read against enTPBetState.
/// </summary>
[Serializable]
public class CS_SUBS_BET {
    public int betState;
    public long betJetton;
}

/// <summary>
/// One past hand. memList holds a hisMemberInfo per entry, and publicCardList holds the public
/// cards.
/// </summary>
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
}
