// Game message packet of game 19 (Super Dragon slots): sub command and its body.
using System;

/// <summary>
/// Only the field for subCmd is set. Sub 17's record detail is filled from the global message, not
/// a game message.
/// </summary>
[Serializable]
public class SuperDragonMessage {
    public int subCmd;
    public SuperDragonProto.SC_SUBS_GAME_START gameStart;
    public SuperDragonProto.SC_SUBS_LEAVE leave;
    public SuperDragonProto.SC_SUBS_BROAD_CHANGE_BET changeBet;
    public SuperDragonProto.SC_SUBS_SET_AUTO_TIMES setAutoTimes;
    public SuperDragonProto.SC_SUBS_REFRESH_BALANCE refreshBalance;
    public SuperDragonProto.SC_SUBS_HOLD_REEL holdReel;
    public SuperDragonProto.SC_SUBS_QUERY_ROOM_HISTROY_DETAIL queryRoomHistroyDetail;
}
