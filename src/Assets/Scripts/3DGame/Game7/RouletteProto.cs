// Protocol of games 7 and 12 (roulette).
using System;

namespace RouletteProto {
/// <summary>
/// Each sub-command number is set explicitly, so adding a member does not move the others.
/// </summary>
public enum SUB_CMD {
    CMD_SUBS_SEND_BET = 1,
    CMD_SUBS_SEND_BET_CONFIRM = 2,
    CMD_SUBS_SEND_BET_UNDO = 3,
    CMD_SUBS_SEND_BET_CLEAR = 4,
    CMD_SUBS_SEND_SAME_GAME = 5,
    CMD_SUBS_SEND_BET_2X = 6,
    CMD_SUBS_GAME_START = 7,
    CMD_SUBS_GAME_STOP = 8,
    CMD_SUBS_GAME_DEALING = 9,
    CMD_SUBS_GAME_RESULET = 10,
    CMD_SUBS_QUERY_HISTORY = 11,
    CMD_SUBS_ROOM_BACKLOBBY = 12,
    CMD_BET_ERROR = 13,
    CMD_SUBS_QUERY_ROW_HISTORY = 14,
    CMD_SUBS_QUERY_HISTORY_DETAIL = 15,
}

/// <summary>
/// The implicit values 0, 1 and 2 line up with Game7.enTableType's T24, T36 and T50; adding a
/// member in front would put the two out of step.
/// </summary>
public enum enRoomType {
    enRoomType_24ball,
    enRoomType_36ball,
    enRoomType_50ball,
}

/// <summary>
/// The implicit values 0 to 4 follow the round's order, from not started through betting, waiting,
/// dealing and result. JsonUtility writes an enum as its number, so reordering changes what is
/// sent.
/// </summary>
public enum enGameStatus {
    enGameState_noStart,
    enGameState_bet,
    enGameState_waitDealing,
    enGameState_dealing,
    enGameState_result,
}

/// <summary>
/// Explicit values 0 to 8; a oneBet carries one of these as betType.
/// </summary>
public enum enOdds {
    enOdds_straightSingle = 0,
    enOdds_redBlack = 1,
    enOdds_smallBig = 2,
    enOdds_evenOdd = 3,
    enOdds_dozen = 4,
    enOdds_2to1 = 5,
    enOdds_head = 6,
    enOdds_bigEvenOdd = 7,
    enOdds_smallEvenOdd = 8,
}

/// <summary>
/// One bet: betType, betStart and the amount betCount, with winJetton for what it won.
/// CS_SUBS_SEND_BET sends the first three alone.
/// </summary>
[Serializable]
public class oneBet {
    public enOdds betType;
    public int betStart;
    public long betCount;
    public long winJetton;
}

[Serializable]
public class historyBallLists {
    public int[] balls;
    public int[] evenLists;
    public int[] bigLists;
}

[Serializable]
public class ChairStatus {
    public string playerid;
    public string playerNickName;
    public long jetton;
    public oneBet[] notSureBetList;
    public oneBet[] confirmBetLists;
}

[Serializable]
public class SC_SUBS_GAME_RESULET_nowPlayer {
    public string playerid;
    public string nickName;
    public long confirmBet;
    public long bet;
    public long totalJetton;
    public long winLose;
}

/// <summary>
/// The round result: the ball, the current player's totals, the winning bets and the updated ball
/// history. SC_SUBS_GAME_STATUS also embeds one as lastResult.
/// </summary>
[Serializable]
public class SC_SUBS_GAME_RESULET {
    public int logicSeq;
    public int ball;
    public SC_SUBS_GAME_RESULET_nowPlayer nowPlayer;
    public oneBet[] winBet;
    public historyBallLists bigBallList;
}

/// <summary>
/// A full snapshot of the table: state, round id, player, all confirmed bets, history, the last
/// result, and curOpAllSce with curOpRemainSec.
/// </summary>
[Serializable]
public class SC_SUBS_GAME_STATUS {
    public enGameStatus gameStatus;
    public int logicSeq;
    public string gameUniqueId;
    public ChairStatus nowPlayer;
    public oneBet[] allConfirmBetLists;
    public historyBallLists bigBallList;
    public SC_SUBS_GAME_RESULET lastResult;
    public int curOpAllSce;
    public int curOpRemainSec;
    /// <summary>
    /// Under JsonUtility a field's name is its JSON key, so names such as vedioAddress and
    /// curOpAllSce must keep their spelling.
    /// </summary>
    public string vedioAddress;
}

/// <summary>
/// The room's limits and odds, with the current status embedded; odds are floats while stakes are
/// longs.
/// </summary>
[Serializable]
public class PveRoomRouletteInfo {
    public long blindMin;
    public long blindMax;
    public long[] blindShow;
    public long[] blindMinLists;
    public long[] blindMaxLists;
    public float[] odds;
    public SC_SUBS_GAME_STATUS gameStatus;
}

[Serializable]
public class CS_SUBS_SEND_BET {
    public enOdds betType;
    public int betStart;
    public long betCount;
}

[Serializable]
public class SC_SUBS_SEND_BET {
    public int logicSeq;
    public string playerid;
    public oneBet bet;
    public long totalJetton;
}

[Serializable]
public class SC_SUBS_SEND_BET_CONFIRM {
    public int logicSeq;
    public string playerid;
    public oneBet[] betConfirm;
}

/// <summary>
/// Undo answers with the whole new list in newBetLists rather than with the bet removed, while
/// clear carries no list at all.
/// </summary>
[Serializable]
public class SC_SUBS_SEND_BET_UNDO {
    public int logicSeq;
    public string playerid;
    public oneBet[] newBetLists;
}

[Serializable]
public class SC_SUBS_SEND_BET_CLEAR {
    public int logicSeq;
    public string playerid;
}

/// <summary>
/// This has the same fields as SC_SUBS_SEND_BET_2X: errorMsg beside the replacement newBetLists.
/// </summary>
[Serializable]
public class SC_SUBS_SEND_SAME_GAME {
    public int logicSeq;
    public string playerid;
    public string errorMsg;
    public oneBet[] newBetLists;
}

[Serializable]
public class SC_SUBS_SEND_BET_2X {
    public int logicSeq;
    public string playerid;
    public string errorMsg;
    public oneBet[] newBetLists;
}

[Serializable]
public class SC_SUBS_BET_ERROR {
    public int logicSeq;
    public string errorMsg;
}

[Serializable]
public class SC_SUBS_GAME_START {
    public int logicSeq;
    public string gameUniqueId;
    public int waitTime;
    public string vedioAddress;
}

[Serializable]
public class SC_SUBS_GAME_STOP_BET {
    public int logicSeq;
    public enGameStatus gameStatus;
    public string gameUniqueId;
}

[Serializable]
public class SC_SUBS_GAME_DEALING {
    public int logicSeq;
    public enGameStatus gameStatus;
    public string gameUniqueId;
}

[Serializable]
public class SC_SUBS_QUERY_HISTORY {
    public historyBallLists bigBallList;
}

/// <summary>
/// One row of the history list. Its historyUniqueId has the same name and type as the field
/// CS_SUBS_QUERY_HISTORY_DETAIL sends, and roomType is a plain int rather than enRoomType.
/// </summary>
[Serializable]
public class SC_SUBS_QUERY_ROW_HISTORY_his {
    public long periode;
    public string type;
    public long amount;
    public long finalJetton;
    public int historyUniqueId;
    public string gameId;
    public int roomType;
}

[Serializable]
public class SC_SUBS_QUERY_ROW_HISTORY {
    public SC_SUBS_QUERY_ROW_HISTORY_his[] his;
}

[Serializable]
public class CS_SUBS_QUERY_HISTORY_DETAIL {
    public int historyUniqueId;
}

/// <summary>
/// The detail of one round: its ball and the bets, as oneBet entries with winJetton.
/// </summary>
[Serializable]
public class SC_SUBS_QUERY_HISTORY_Detail {
    public string gameId;
    public int ball;
    public oneBet[] betLists;
}

/// <summary>
/// The reply to going back to the lobby: result and reason, beside jetton.
/// </summary>
[Serializable]
public class SC_SUBS_ROOM_BACKLOBBY {
    public string levelPlayerId;
    public bool result;
    public long jetton;
    public string reason;
}

[Serializable]
public class SC_SUBS_QUERY_ROOMLIST_roomList {
    public int roomId;
    public int roomType;
    public long blindMin;
    public long blindMax;
    public int playerCount;
    public int[] balls;
}

[Serializable]
public class SC_SUBS_QUERY_ROOMLIST {
    public string willShowMessage;
    public SC_SUBS_QUERY_ROOMLIST_roomList[] roomList;
}

}
