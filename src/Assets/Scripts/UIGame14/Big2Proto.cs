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

[Serializable]
public class CmpPlayer {
    public int CharId;
    public string playerid;
    public string nickName;
    public long winJetton;
}

}
