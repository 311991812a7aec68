/// <summary>
/// The sound keys of Seven Poker (game 6): LocManager.GetSevenPokerClipString gives the clip name of each.
/// </summary>
public enum SevenPokerSound
{
    SevenPoker_BG,
    SevenPoker_GAME_IN,
    SevenPoker_GAME_OUT,
    SevenPoker_CLICK,
    SevenPoker_CLOSE,
    SevenPoker_GAME_BET,
    SevenPoker_GAME_FOLD,
    SevenPoker_CHIPS_REDEEM,
    SevenPoker_CHIPS_TAKEOUT,
    SevenPoker_CHIPS_MOVETO_TABLE,
    SevenPoker_FUL_GOLD,
    SevenPoker_CARDTYPE_ROYALFLUSH,
    SevenPoker_CARDTYPE_5OFKIND,
    SevenPoker_CARDTYPE_STRAIGHTFLUSH,
    SevenPoker_CARDTYPE_4OFKIND,
    SevenPoker_GAME_WIN,
    SevenPoker_GAME_WIN_BIG,
    SevenPoker_GAME_LOSE,
    SevenPoker_JIPPY_LOOP,
    SevenPoker_JIPPY_WIN,
    COMMON_CLICK,
}
