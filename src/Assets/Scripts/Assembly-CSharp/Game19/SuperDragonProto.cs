// Protocol of game 19 (Super Dragon slots).
using System;

namespace SuperDragonProto {
/// <summary>
/// An int array wrapped in a class, so that iLineBolck can hold an array of arrays, which
/// JsonUtility cannot map directly.
/// </summary>
[Serializable]
public class SymbolList {
    public int[] Symbol;
}

[Serializable]
public class GameOddsUnit {
    public int odds;
}

/// <summary>
/// The table as entered: bet choices in betArry with betCnt, the odds, the held reels, the player's
/// state as an int, and sceneInfo and lastSubMessage as strings.
/// </summary>
[Serializable]
public class TableInfo {
    public int logicSeq;
    public int roomType;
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

/// <summary>
/// A spin request: the bet, and whether it is an auto spin.
/// </summary>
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
    /// iLineBolck holds one SymbolList per entry; winType is a plain int.
    /// </summary>
    public SymbolList[] iLineBolck;
    public int[] winPayLineInfo;
    public int winType;
    public int autoTimes;
    public long periode;
}

/// <summary>
/// Like the roulette back-to-lobby reply, with bMustOut added.
/// </summary>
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

/// <summary>
/// The answer repeats bet, with logicSeq.
/// </summary>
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

/// <summary>
/// The reel is an int; the answer returns every held reel in haveHoldReel.
/// </summary>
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
public class RoomUnit {
    public int roomId;
    public string playerName;
    public bool bIsCanPlay;
}

[Serializable]
public class SC_SUBS_QUERY_ROOMLIST {
    public int roomType;
    public int[] roomTypeList;
    public RoomUnit[] roomList;
    public long showJetton;
    public string willShowMessage;
}

[Serializable]
public class GameRecord {
    public string be;
    public string pe;
    public int gi;
    public long we;
    public int tp;
}

[Serializable]
public class BaseGameRecord {
    public string[] lb;
    public int bet;
    public int te;
}

[Serializable]
public class CS_SUBS_QUERY_ROOM_HISTROY_DETAIL_body {
    public int roomId;
    public long periode;
}

/// <summary>
/// Unlike the other requests here, this one wraps its body with a cmd, while its answer has a body
/// but no cmd.
/// </summary>
[Serializable]
public class CS_SUBS_QUERY_ROOM_HISTROY_DETAIL {
    public int cmd;
    public CS_SUBS_QUERY_ROOM_HISTROY_DETAIL_body body;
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
