using DominoProto;

// A game-5 message as the table reads it: type is the subcmd, and the one field of that type holds the message.
public class PBEvent
{
    public int type;
    public SC_SUBS_BET_RES CallPlayerData;
    public SC_SUBS_BET_RES CheckPlayerData;
    public SC_SUBS_BET_RES FoldPlayerData;
    public SC_SUBS_NOTICE_BET GameTurnData;
    public SC_SUBS_UPDATE_POTLIST PotListData;
    public SC_SUBS_GAME_START StartCmdResultData;
    public SC_SUBS_COMP_CARDS_RES CompCardsResultData;
    public SC_SUBS_SEND_HAND_CARD LastHaichiData;
    public SC_SUBS_SHOW_LAST_CARD ShowCardsData;
}
