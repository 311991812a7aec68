// Game 19 (Super Dragon): sub-commands, states, symbols, win types, sounds and timings.
namespace Game19
{
    // The sub-commands of game 19's messages (18: refresh the balance, 19: hold a reel).
    internal enum SuperDragonSubCmd
    {
        SUBS_GAME_START = 1,
        SUBS_LEAVE = 8,
        SUBS_BROAD_CHANGE_BET = 10,
        SUBS_SET_AUTO_TIMES = 15,
    }

    // The game's state.
    internal enum GameState
    {
        enGameState_Init = 0,
        enGameState_In_CommonGame = 1,
    }

    // The player's state (TableInfo.playerState).
    internal enum PlayerState
    {
        enPlayerState_None = 0,
        enPlayerState_Init = 1,
        enPlayerState_Sit = 2,
        enPlayerState_Playing_CommonGame_Show = 3,
        enPlayerState_OffLine = 4,
    }

    // A cell's dragon.
    internal enum DragonSymbolType
    {
        enDragon_EMPTY = 0,
        enDragon_BLUE = 1,
        enDragon_BLACK = 2,
        enDragon_RED = 3,
    }

    // The spin's win type (SC_SUBS_GAME_START.winType).
    internal enum WinSuperDragonType
    {
        enWinSuperDragonType_NONE = 0,
        enWinSuperDragonType_BLUE = 1,
        enWinSuperDragonType_BLACK = 2,
        enWinSuperDragonType_RED = 3,
        enWinSuperDragonType_ANY = 4,
    }

    // Game 19's sounds, played by name.
    internal enum SoundEffectType
    {
        SUPERDRAGON_BGINGAME,
        SUPERDRAGON_BETCHANGE,
        SUPERDRAGON_CLICK,
        SUPERDRAGON_SCROLL,
        SUPERDRAGON_SCROLL_STOP,
        SUPERDRAGON_WINCHANGE,
        SUPERDRAGON_WINBIG,
    }

    // Game 19's timings and amounts.
    internal static class ConstDefineSD
    {
        internal const float AutoWaitTimeForNextStart = 1f;
        internal const float ResendTimeOut = 5f;

        // The page turns with the device unless the build fixes the orientation.
        internal static bool IsFixedOrientation()
        {
            return LoginManager.IsVerticalMode;
        }

        // An amount rounded to whole coins.
        internal static long ShowForCoinMoney(double amount)
        {
            return (long)System.Math.Round(amount);
        }
    }
}

