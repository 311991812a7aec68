/*
 * Declares serializable data classes and integer-backed enums with no behaviour of their own. Each
 * class holds only public fields. Classes prefixed CS_ and SC_ come in matching pairs, such as a
 * bet, auto-times count or reel index on one side and a logic sequence plus updated state on the
 * other. DataPackOneNtf bundles an integer tag with one field per SC_ type, and the history-detail
 * reply body nests a GameRecord.
 */
using System;

namespace SuperDragonDeluxeProto {
[Serializable]
public class GameRecord {
    public int rt;
    public int res;
    public string be;
    public string me;
    public string pe;
    public int gi;
    public int st;
    /// <summary>
    /// periode is a long here and in both history-detail bodies, so a value taken from a record can
    /// go into a query without narrowing.
    /// </summary>
    public long periode;
    public long we;
    public int rn;
    public int tp;
}

[Serializable]
public class CS_SUBS_QUERY_ROOM_HISTROY_DETAIL_body {
    public int roomId;
    public long periode;
}

[Serializable]
public class CS_SUBS_QUERY_ROOM_HISTROY_DETAIL {
    /// <summary>
    /// cmd is a plain int, not typed as EnSuperDragonDeluxeSubs, so any integer serializes.
    /// </summary>
    public int cmd;
    public CS_SUBS_QUERY_ROOM_HISTROY_DETAIL_body body;
}

[Serializable]
public class BaseGameRecord {
    public int st;
    public string[] lb;
    public int bet;
    public int te;
}

/// <summary>
/// The values are sparse (1, 8, 10, 15, 18, 19), so code converting from an int cannot assume a
/// contiguous range. Casting an unlisted number such as 2 still yields a value that has no named
/// member.
/// </summary>
public enum EnSuperDragonDeluxeSubs {
    SUBS_GAME_START = 1,
    SUBS_LEAVE = 8,
    SUBS_BROAD_CHANGE_BET = 10,
    SUBS_SET_AUTO_TIMES = 15,
    SUBS_REFRESH_BALANCE = 18,
    SUBS_HOLD_REEL = 19,
}

public enum EnGameState {
    enGameState_Init = 0,
    enGameState_In_CommonGame = 1,
}

/// <summary>
/// Members start at 1, so TableInfo.playerState, an int that defaults to 0, names no member until
/// it is set.
/// </summary>
public enum EnPlayerState {
    enPlayerState_Init = 1,
    enPlayerState_Sit = 2,
    enPlayerState_Playing_CommonGame_Show = 3,
    enPlayerState_OffLine = 4,
    enPlayerState_Quit = 5,
}

public enum EnDragonType {
    enDragon_EMPTY = 0,
    enDragon_BLUE = 1,
    enDragon_BLACK = 2,
    enDragon_RED = 3,
    enDragon_GOLD = 4,
}

/// <summary>
/// GOLD is 4 in EnDragonType but 5 here, with ANY taking 4, so the two enums cannot be converted
/// into each other by number.
/// </summary>
public enum EnWinSuperDragonDeluxeType {
    enWinSuperDragonDeluxeType_NONE = 0,
    enWinSuperDragonDeluxeType_BLUE = 1,
    enWinSuperDragonDeluxeType_BLACK = 2,
    enWinSuperDragonDeluxeType_RED = 3,
    enWinSuperDragonDeluxeType_ANY = 4,
    enWinSuperDragonDeluxeType_GOLD = 5,
    enWinSuperDragonDeluxeType_GOLD1_ANY = 6,
}

[Serializable]
public class DataPackOneNtf {
    /// <summary>
    /// Every reference field defaults to null, so a reader should null-check the field it needs.
    /// </summary>
    public int enMT;
    public SC_SUBS_GAME_START _t_S_Start;
    public SC_SUBS_LEAVE _t_S_Quit;
    public SC_SUBS_BROAD_CHANGE_BET _t_S_ChangeBroadBet;
    public SC_SUBS_SET_AUTO_TIMES _t_S_SetAutoTimes;
    public SC_SUBS_REFRESH_BALANCE _t_S_RefreshBalance;
    public SC_SUBS_HOLD_REEL _t_S_HoldReel;
    public SC_SUBS_QUERY_ROOM_HISTROY_DETAIL s_cs;
}

[Serializable]
public class SymbolList {
    public int[] Symbol;
}

[Serializable]
public class GameOddsUnit {
    public int type;
    public int odds;
}

[Serializable]
public class TableInfo {
    public int logicSeq;
    public int roomType;
    /// <summary>
    /// betCnt and betArry are separate fields, and nothing here keeps betCnt equal to
    /// betArry.Length.
    /// </summary>
    public int betCnt;
    public int[] betArry;
    public long curTimestamp;
    public long gameUniqueId;
    public GameOddsUnit[] gameOddsList;
    public int[] haveHoldReelList;
    public int playerState;
    public string sceneInfo;
    public string lastSubMessage;
}

[Serializable]
public class CommonGame_Show_Scene {
    public int remaindAutoTimes;
}

[Serializable]
public class CS_SUBS_GAME_START {
    public int iBet;
    public bool bIsAuto;
}

[Serializable]
public class SC_SUBS_GAME_START {
    public int logicSeq;
    public long curJetton;
    public long timestamp;
    public int iBet;
    public long iTotalWinScore;
    /// <summary>
    /// Each SymbolList carries its own int array, so the rows form a jagged array and may differ in
    /// length.
    /// </summary>
    public SymbolList[] iLineBolck;
    public int[] winPayLineInfo;
    public int winType;
    public int autoTimes;
    public long periode;
}

[Serializable]
public class SC_SUBS_LEAVE {
    public string levelPlayerId;
    public bool result;
    public long jetton;
    public string reason;
    public bool bMustOut;
}

[Serializable]
public class CS_SUBS_BROAD_CHANGE_BET {
    public int bet;
}

[Serializable]
public class SC_SUBS_BROAD_CHANGE_BET {
    public int logicSeq;
    public int bet;
}

[Serializable]
public class CS_SUBS_SET_AUTO_TIMES {
    public int autoTimes;
}

[Serializable]
public class SC_SUBS_SET_AUTO_TIMES {
    public int autoTimes;
}

[Serializable]
public class SC_SUBS_REFRESH_BALANCE {
    public long allPacketJetton;
}

[Serializable]
public class CS_SUBS_HOLD_REEL {
    public int reel;
}

[Serializable]
public class SC_SUBS_HOLD_REEL {
    public int logicSeq;
    public int[] haveHoldReel;
}

[Serializable]
public class SC_SUBS_QUERY_ROOM_HISTROY_DETAIL_body {
    public int roomId;
    public long periode;
    public GameRecord recode;
}

[Serializable]
public class SC_SUBS_QUERY_ROOM_HISTROY_DETAIL {
    public SC_SUBS_QUERY_ROOM_HISTROY_DETAIL_body body;
}

}
