// Protocol of game 17/17New (five dragons slots).
using System;

namespace Dragons5Proto {
/// <summary>
/// JsonUtility fills only the fields whose names match the JSON keys, so each incoming body sets
/// whichever of these its keys name.
/// </summary>
[Serializable]
public class fk {
    public int nc;
    public SC_SUBS_GAME_START nv;
    public SC_SUBS_GAME_SMALLGAME_START pc;
    public SC_SUBS_UPDATE_JACKPOT_POOL pd;
    public SC_SUBS_GAME_START_JACKPOT pe;
    public SC_SUBS_GAME_JACKPOT_TURNOVER_DRAGON pf;
    public SC_SUBS_GAME_SMALLGAME_SELECT_DRAGON pg;
    public SC_SUBS_LEAVE ot;
    public SC_SUBS_BROAD_CHANGE_BET ph;
    public SC_SUBS_GAMBLE_SELECT_START pi;
    public SC_SUBS_GAMBLE_SELECT pj;
    public SC_SUBS_SET_AUTO_TIMES pk;
    public SC_SUBS_REFRESH_BALANCE nt;

    /// <summary>
    /// Register and Unregister both loop over sub-commands 1 to 19 inclusive, with the same
    /// Receive, so every registration made has a matching removal.
    /// </summary>
    private const int SUBCMD_MAX = 19;

    // The game's messages come as this packet's JSON in privatedata: each is handed to the table as event 9.
    public static void Register(string gameId)
    {
        for (int i = 1; i <= SUBCMD_MAX; i++)
            Network.RegisterGameMsgReceiver(gameId, i, Receive);
    }

    public static void Unregister(string gameId)
    {
        for (int i = 1; i <= SUBCMD_MAX; i++)
            Network.UnregisterGameMsgReceiver(gameId, i, Receive);
    }

    /// <summary>
    /// Receive ignores which sub-command arrived. Every registered one ends in the same
    /// notification, which carries the whole deserialised object, and listeners work out the rest
    /// from its fields.
    /// </summary>
    static void Receive(SocketPackage package)
    {
        ClientProto.SC_CMD_GAME_MESSAGE msg = package.Parse<ClientProto.SC_CMD_GAME_MESSAGE>();
        // privatedata is the message body's JSON string, parsed straight into this class.
        fk data = UnityEngine.JsonUtility.FromJson<fk>(msg.body.privatedata);
        LMMonoSingleton<GlobalEventNotify>.GetInstance().NotifyEvent((int)GlobalEventNotify.enNotify.enGameNotify_GameMsg, data);
    }
}

/// <summary>
/// Symbol holds one row's symbol names as strings, and row is its index.
/// </summary>
[Serializable]
public class SymbolList {
    public string[] Symbol;
    public int row;
}

[Serializable]
public class winPayLine {
    public int iLineNum;
    public string WinSymbol;
    public int winScore;
    public int SelectMultiplier;
}

[Serializable]
public class TableInfo {
    public int logicSeq;
    public int roomType;
    public int lineCnt;
    public int betCnt;
    public int[] betArry;
    public bool bOpenGamble;
    public long curTimestamp;
    public long GrandScore;
    public long MajorScore;
    public long MinorScore;
    public long MiniScore;
    public long gameUniqueId;
    public int gameStatus;
    public int playerState;
    /// <summary>
    /// sceneInfo and lastSubMessage are plain strings, so any structure inside them has to be
    /// parsed a second time.
    /// </summary>
    public string sceneInfo;
    public string lastSubMessage;
}

/// <summary>
/// Has no fields, so deserialising into it reads nothing.
/// </summary>
[Serializable]
public class CommonGame_Show_Scene {
}

[Serializable]
public class FreeGame_Scene {
    public long totalWin;
    public int curFreeTimes;
    public int TotalFreeTimes;
    public int rmaindSelectDragonTimes;
    public string selectDragonName;
}

[Serializable]
public class TurnOverDragon {
    public int posX;
    public int Dragon;
}

[Serializable]
public class TurnOverDragon_Scene {
    public long totalWin;
    public TurnOverDragon[] haveTurnOver;
}

[Serializable]
public class Gamble_Scene {
    public long GambleAmount;
    public int[] cardHistory;
}

/// <summary>
/// None of the CS_ classes is a field of the packet class above, so Receive never fills them.
/// </summary>
[Serializable]
public class CS_SUBS_GAME_START {
    public int LineCount;
    public int iBet;
    public bool bIsAuto;
}

/// <summary>
/// Amounts and jackpot pools are long, and bet and line counts are int. JSON values must fit these
/// types to deserialise.
/// </summary>
[Serializable]
public class SC_SUBS_GAME_START {
    public int logicSeq;
    public long curJetton;
    public long timestamp;
    public int iBet;
    public int iLineCnt;
    public long iTotalWinScore;
    public long GrandScore;
    public long MajorScore;
    public long MinorScore;
    public long MiniScore;
    public SymbolList[] iLineBolck;
    public winPayLine[] winPayLineInfo;
    public bool bHaveJackPot;
    public bool bHaveSmallGame;
    public int autoTimes;
    public long periode;
    public bool bOpenGamble;
}

[Serializable]
public class SC_SUBS_GAME_SMALLGAME_START {
    public int logicSeq;
    public long curJetton;
    public long timestamp;
    public int curTotalFreeTimes;
    public int curUseFreeTimes;
    public long iTotalWinScore;
    public long GrandScore;
    public long MajorScore;
    public long MinorScore;
    public long MiniScore;
    public int PayLineNum;
    public int rmaindSelectDragonTimes;
    public int RedEnvelopeTimes;
    public SymbolList[] iLineBolck;
    public winPayLine[] winPayLineInfo;
    public bool bAddSmallGame;
    /// <summary>
    /// bHaveJackPot is an int here, while SC_SUBS_GAME_START declares it as a bool.
    /// </summary>
    public int bHaveJackPot;
    public bool bOpenGamble;
}

[Serializable]
public class SC_SUBS_UPDATE_JACKPOT_POOL {
    public int logicSeq;
    public long GrandScore;
    public long MajorScore;
    public long MinorScore;
    public long MiniScore;
}

[Serializable]
public class SC_SUBS_GAME_START_JACKPOT {
    public int logicSeq;
    public int[] showDragonSeq;
}

/// <summary>
/// posX, posY and dragonSeqIndex identify one tile. The matching SC_ reply echoes posX and
/// dragonSeqIndex with the dragon revealed.
/// </summary>
[Serializable]
public class CS_SUBS_GAME_JACKPOT_TURNOVER_DRAGON {
    public int dragonSeqIndex;
    public int posX;
    public int posY;
}

[Serializable]
public class SC_SUBS_GAME_JACKPOT_TURNOVER_DRAGON {
    public int logicSeq;
    public int posX;
    public int dragonSeqIndex;
    public int dragon;
    public long curJetton;
    public bool bAward;
    public int JackPotDragon;
    public long totalWin;
    public long jackPotScore;
    public bool bOpenGamble;
}

[Serializable]
public class CS_SUBS_GAME_SMALLGAME_SELECT_DRAGON {
    public string SelectWildName;
}

[Serializable]
public class SC_SUBS_GAME_SMALLGAME_SELECT_DRAGON {
    public int logicSeq;
    public string SelectWildName;
    public int PayLineNum;
    public int rmaindSelectDragonTimes;
    public int iBet;
    public long GrandScore;
    public long MajorScore;
    public long MinorScore;
    public long MiniScore;
    public int curFreeTimes;
    public int curTotalFreeTimes;
    public bool bOpenGamble;
}

[Serializable]
public class SC_SUBS_LEAVE {
    /// <summary>
    /// bMustOut and result come with the player's remaining jetton.
    /// </summary>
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
public class SC_SUBS_GAMBLE_SELECT_START {
    public int logicSeq;
    public long GambleAmount;
    public int[] cardHistory;
}

[Serializable]
public class CS_SUBS_GAMBLE_SELECT {
    public int selectNextCardSuit;
}

/// <summary>
/// Echoes the chosen suit with the drawn cardValue and the updated history and amount.
/// </summary>
[Serializable]
public class SC_SUBS_GAMBLE_SELECT {
    public int logicSeq;
    public int[] cardHistory;
    public int selectNextCardSuit;
    public int cardValue;
    public long GambleAmount;
}

[Serializable]
public class CS_SUBS_SET_AUTO_TIMES {
    public int autoTimes;
}

[Serializable]
public class SC_SUBS_SET_AUTO_TIMES {
    public int logicSeq;
    public int autoTimes;
}

[Serializable]
public class SC_SUBS_REFRESH_BALANCE {
    public long allPacketJetton;
}

}
