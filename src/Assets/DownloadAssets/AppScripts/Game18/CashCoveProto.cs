// Protocol of game 18 (Cash Cove slots).
using System;

namespace CashCoveProto {
/// <summary>
/// A symbol and its grid position; used both in the board array iLineBolck and in each winPayLine's
/// symbolList.
/// </summary>
[Serializable]
public class SymbolInfo {
    public string Symbol;
    public int posX;
    public int posY;
}

/// <summary>
/// A paying line: its win and the symbols that form it.
/// </summary>
[Serializable]
public class winPayLine {
    public int winScore;
    public SymbolInfo[] symbolList;
}

/// <summary>
/// The public field names are the serialized keys, so renaming a field changes the message.
/// </summary>
[Serializable]
public class TableInfo {
    public int logicSeq;
    public int roomType;
    public int betCnt;
    /// <summary>
    /// betCnt is sent as its own field and is not derived here from the length of betArry.
    /// </summary>
    public int[] betArry;
    public long curTimestamp;
    public long curJetton;
    public long gameUniqueId;
    public int gameStatus;
    public int playerState;
    public string sceneInfo;
    public string lastSubMessage;
}

[Serializable]
public class CommonGame_Show_Scene {
    public int remaindAutoTimes;
}

[Serializable]
public class FreeGame_Scene {
    public long totalWin;
    public int curFreeTimes;
    public int TotalFreeTimes;
}

[Serializable]
public class CS_SUBS_GAME_START {
    public int iBet;
    public bool bIsAuto;
}

/// <summary>
/// Result of a spin: the new balance, the board, the paying lines, and whether a small game
/// follows.
/// </summary>
[Serializable]
public class SC_SUBS_GAME_START {
    public int logicSeq;
    public long curJetton;
    public long timestamp;
    public int iBet;
    public long iTotalWinScore;
    public SymbolInfo[] iLineBolck;
    public winPayLine[] winPayLineInfo;
    public bool bHaveSmallGame;
    public int autoTimes;
    public long periode;
}

/// <summary>
/// One free spin of the small game: the free spins granted and used, with the same board and line
/// data as a spin.
/// </summary>
[Serializable]
public class SC_SUBS_GAME_SMALLGAME_START {
    public int logicSeq;
    public long curJetton;
    public long timestamp;
    public int curTotalFreeTimes;
    public int curUseFreeTimes;
    public long iTotalWinScore;
    public SymbolInfo[] iLineBolck;
    public winPayLine[] winPayLineInfo;
    public int iTimes;
    public bool bAddSmallGame;
}

/// <summary>
/// bMustOut is a separate flag from result.
/// </summary>
[Serializable]
public class SC_SUBS_LEAVE {
    public string levelPlayerId;
    public bool result;
    public long jetton;
    public string reason;
    public bool bMustOut;
}

/// <summary>
/// The change-bet request carries the bet amount; the broadcast answer below repeats the amount and
/// adds logicSeq.
/// </summary>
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

}
