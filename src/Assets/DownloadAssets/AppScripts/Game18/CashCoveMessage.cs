// Game message packet of game 18 (Cash Cove slots): sub command and its body.
using System;

[Serializable]
public class CashCoveMessage {
    /// <summary>
    /// nc holds the sub command; each other field is the body for one sub command.
    /// </summary>
    public int nc;
    public CashCoveProto.SC_SUBS_GAME_START nv;
    public CashCoveProto.SC_SUBS_GAME_SMALLGAME_START pc;
    public CashCoveProto.SC_SUBS_LEAVE ot;
    public CashCoveProto.SC_SUBS_BROAD_CHANGE_BET ph;
    public CashCoveProto.SC_SUBS_SET_AUTO_TIMES pk;
    public CashCoveProto.SC_SUBS_REFRESH_BALANCE nt;
}
