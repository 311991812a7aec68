// The five-dragon game's states, player states, sub-commands and gamble choices (game 17 and 17New).
namespace Game17New
{
    // The game's state (TableInfo.gameStatus).
    internal enum GameState
    {
        enGameState_Init = 0,
        enGameState_In_CommonGame = 1,
        enGameState_In_SmallGame = 2,
        enGameState_In_Select_Dragons = 3,
        enGameState_In_TURNOVER_DRAGON = 4,
        enGameState_In_GAMBLE = 5,
    }

    // The player's state (TableInfo.playerState); its sceneInfo is read by the state.
    internal enum PlayerState
    {
        enPlayerState_Init = 1,
        enPlayerState_Sit = 2,
        enPlayerState_Playing_CommonGame_Show = 3,
        enPlayerState_Playing_Small_Game_Show = 4,
        enPlayerState_TurnOver_Dragon = 5,
        enPlayerState_Gamble = 6,
        enPlayerState_OffLine = 7,
    }

    // The sub-commands of the game messages.
    internal enum FiveDragonSubCmd
    {
        CS_SUBS_SET_AUTO_TIMES = 15,
        SC_SUBS_REFRESH_BALANCE = 18,
    }

    // The gamble choice: a colour (x2) or a suit (x4).
    internal enum eCard
    {
        enCardSelect_RED = 1,
        enCardSelect_BLACK = 2,
        enCardSelect_MEIHUA = 3,
        enCardSelect_FANGKUAI = 4,
        enCardSelect_HEITAO = 5,
        enCardSelect_HONGXIN = 6,
    }
}
