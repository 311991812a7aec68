// Sounds of game 40 (4D lottery): SoundManager.PlayEffect(SoundKey) plays the clip mapped to the member's name.
public enum SoundKey
{
    Lottery_CLICK,
    Lottery_LOST_BG,
    BANDERADuQ_UICLICK,
}
