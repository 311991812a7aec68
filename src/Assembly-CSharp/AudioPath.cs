// Sounds of game 30 (Joker poker): SoundManager.PlayEffect(AudioPath) plays the clip mapped to the member's name.
public enum AudioPath
{
    FivePoker_BG,
    FivePoker_GAME_IN,
    FivePoker_GAME_START,
    FivePoker_GAME_BET,
    FivePoker_GAME_coinend,
    FivePoker_CLICK,
    FivePoker_Fulsh,
    FivePoker_Bouns,
}
