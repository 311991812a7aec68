// Protocol of game 14 (Big Two).
using System;

namespace Big2Proto {
public enum PlayerAction {
    None,
}

[Serializable]
public class ChairStatus {
    public bool isPlaying;
    public PlayerAction playerAction;
    public int[] playCardList;
    public int cardCount;
}

[Serializable]
public class SC_SUBS_GAME_STATUS {
}

[Serializable]
public class FixRoomBig2Info {
    public int smallStake;
    public SC_SUBS_GAME_STATUS gameStatus;
}

// 1: my hand dealt and my chair.
[Serializable]
public class SC_SUBS_SEND_CARD {
    public int chair;
    public int[] handCards;
}

// 2: a chair played (status.playCardList) or passed (empty); lastCards/lastType: what the next play must beat (empty: a lead).
[Serializable]
public class SC_SUBS_PLAY_CARD {
    public int chair;
    public ChairStatus status;
    public int[] lastCards;
    public int lastType;
}

// 4: the hand's end.
[Serializable]
public class SC_SUBS_GAME_RESULT {
    public CmpPlayer[] playerList;
    public int lastRoundWinCharId;
    public int jackpotID;
}

// 2 sent: my play (3 sent: a pass, empty).
[Serializable]
public class CS_SUBS_PLAY_CARD {
    public int[] cards;
    public int cardType;
}

[Serializable]
public class CmpPlayer {
    public int CharId;
    public string playerid;
    public string nickName;
    public long winJetton;
}

}
