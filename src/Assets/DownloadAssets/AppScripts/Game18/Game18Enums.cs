// Game 18 (Cash Cove): sub-commands, game and player states, sounds and timings.

// The sub-commands of game 18's messages.
internal enum CashCoveSubCmd
{
    /// <summary>
    /// The values match the server's numbering. The gaps are not used here, so entries must not be
    /// renumbered.
    /// </summary>
    SUBS_GAME_START = 1,
    SUBS_GAME_SMALLGAME_START = 2,
    SUBS_LEAVE = 8,
    SUBS_BROAD_CHANGE_BET = 10,
    SUBS_BROAD_CHANGE_LINE = 11,
    SUBS_SET_AUTO_TIMES = 15,
}

// The game's state (TableInfo.gameStatus).
internal enum CashCoveGameState
{
    enGameState_Init = 0,
    enGameState_In_CommonGame = 1,
    enGameState_In_SmallGame = 2,
}

// The player's state (TableInfo.playerState); its sceneInfo is read by the state.
internal enum CashCovePlayerState
{
    enPlayerState_Init = 0,
    enPlayerState_Init2 = 1,
    enPlayerState_Sit = 2,
    enPlayerState_Playing_CommonGame_Show = 3,
    enPlayerState_Playing_Small_Game_Show = 4,
    /// <summary>
    /// The values 5 and 6 are skipped; this one must match the server's value.
    /// </summary>
    enPlayerState_OffLine = 7,
}

// Game 18's sounds, played by name.
internal enum CashCoveSoundType
{
    /// <summary>
    /// Sounds are played by name, so renaming an entry changes which sound plays.
    /// </summary>
    CASHCOVE_BG_DRAGON,
    CASHCOVE_BG_FREEGAME,
    CASHCOVE_BET_CHANGE,
    CASHCOVE_CLICK,
    CASHCOVE_SCROLL,
    CASHCOVE_SCROLL_STOP,
    CASHCOVE_WIN_LINE,
    CASHCOVE_WIN_MASSIVE,
    CASHCOVE_FREE_TRIGER,
    CASHCOVE_FREE_OVER,
}

// Game 18's timings and amounts.
internal static class CashCoveConst
{
    // Seconds to wait for the server's answer before the spin may be sent again.
    internal const float ResendTimeOut = 5f;
    // Seconds between two auto spins.
    internal const float AutoWaitTimeForNextStart = 1f;
    // Free game over: wait before the total is shown.
    internal const float FreeGameOverWaitTime = 1f;
    // Free game trigger: the square grows.
    internal const float FreeGameSquareScaleTime = 0.3f;
    // Free game trigger: the animation plays.
    internal const float FreeGameTriggerAniTime = 1.5f;
    // Scene fades.
    internal const float SceneFadeTime = 0.5f;

    // An amount rounded to whole coins.
    internal static long ShowForCoinMoney(double amount)
    {
        // Math.Round rounds halves to even. For example, 2.5 becomes 2 and 3.5 becomes 4.
        return (long)System.Math.Round(amount);
    }
}
