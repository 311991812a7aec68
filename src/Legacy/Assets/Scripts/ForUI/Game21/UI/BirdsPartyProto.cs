// Protocol of game 21 (Birds Party slots).
using System;

namespace BirdsPartyProto {
public enum enSubGameCMD {
    SUBS_GAME_START = 1,
    SUBS_GAME_SMALLGAME_START = 2,
    SUBS_LEAVE = 8,
    SUBS_IS_ONLINE = 9,
    SUBS_BROAD_CHANGE_BET = 10,
    SUBS_SET_AUTO_TIMES = 15,
    SUBS_GM_MESSAGE = 16,
    SUBS_QUERY_ROOM_HISTROY_DETAIL = 17,
    SUBS_REFRESH_BALANCE = 18,
    SUBS_STOP_SHOWRESULT = 19,
}

public enum enGameState {
    enGameState_Init = 0,
    enGameState_In_CommonGame = 1,
    enGameState_In_SmallGame = 2,
}

public enum PlayerState {
    enPlayerState_Init = 1,
    enPlayerState_Sit = 2,
    enPlayerState_Playing_CommonGame_Show = 3,
    enPlayerState_Playing_Small_Game_Show = 4,
    enPlayerState_DeskAnimationOver = 5,
    enPlayerState_OffLine = 6,
}

/// <summary>
/// Marked [Serializable] like the classes around it, so Unity's serializers such as JsonUtility
/// handle its public fields by name; renaming a field changes its key.
/// </summary>
[Serializable]
public class GameProto {
    public int subcmd;
    /// <summary>
    /// Holds one slot for each payload kind, beside subcmd.
    /// </summary>
    public SC_SUBS_GAME_START gameStart;
    public SC_SUBS_GAME_SMALLGAME_START smallGameStart;
    public SC_SUBS_LEAVE knickLeave;
    public SC_SUBS_BROAD_CHANGE_BET changeBet;
    public SC_SUBS_REFRESH_BALANCE refreshBalance;
}

[Serializable]
public class SymbolInfo {
    /// <summary>
    /// UIGame21MidSprite.Explode reads posx as the column and posy as the row from the bottom, and
    /// skips points outside its grid.
    /// </summary>
    public int posx;
    public int posy;
    public int symbol;
}

[Serializable]
public class DelSymbolList {
    /// <summary>
    /// Explode clears every listed point that is in range. PlayContents passes winScore and the
    /// length of allPoint to onSpriteExplosion.
    /// </summary>
    public SymbolInfo[] allPoint;
    public long winScore;
}

[Serializable]
public class StageInfo {
    public int curStage;
    public int curStageSymbol;
    public int curStageSymbolCnt;
    public int curStageSymbolTotal;
}

[Serializable]
public class TableInfo {
    public int logicSeq;
    public int roomType;
    public int betCnt;
    public int[] betArry;
    public StageInfo stageInfo;
    /// <summary>
    /// JsonUtility writes an enum field as its integer value.
    /// </summary>
    public enGameState gameStatus;
    public long gameUniqueId;
    public int playerState;
    public string sceneInfo;
    public string lastSubMessage;
}

[Serializable]
public class FreeGame_Scene {
    public long totalWin;
    public int curFreeTimes;
    public int TotalFreeTimes;
}

[Serializable]
public class CS_SUBS_GAME_START {
    public int LineCount;
    public int iBet;
    public bool bIsAuto;
}

[Serializable]
public class SC_SUBS_GAME_START {
    public int logicSeq;
    public long curJetton;
    public int iBet;
    public long iTotalWinScore;
    public bool bHaveSmallGame;
    public int curStage;
    public int lastStage;
    public int curStageSymbol;
    public int curStageSymbolCnt;
    public int curStageSymbolTotal;
    public int freeGameOverride;
    public long periode;
    public SymbolInfo[] allSymbol;
    /// <summary>
    /// UIGame21MidSprite.BeginWithShowCurrentContents plays these entries one after another, in
    /// array order; each entry's positions refer to the grid as it stands after the earlier
    /// entries' drops.
    /// </summary>
    public DelSymbolList[] delInfo;
}

[Serializable]
public class SC_SUBS_GAME_SMALLGAME_START {
    public int logicSeq;
    public long curJetton;
    public int curTotalFreeTimes;
    public int curUseFreeTimes;
    public bool bAddSmallGame;
    public long iTotalWinScore;
    public int curStage;
    public int curStageSymbol;
    public int curStageSymbolCnt;
    public int curStageSymbolTotal;
    public int freeGameOverride;
    public SymbolInfo[] allSymbol;
    /// <summary>
    /// Same shape as the game start's delInfo, so the same grid routine can play it.
    /// </summary>
    public DelSymbolList[] delInfo;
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
public class SC_SUBS_REFRESH_BALANCE {
    public int logicSeq;
    public long allPacketJetton;
}

}
