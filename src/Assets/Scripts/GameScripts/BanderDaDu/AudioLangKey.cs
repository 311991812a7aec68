// The sound keys of games 8 to 14 (Bandar DaDu, BandarQ, Bandar AduQ, Bandar Sakong, Sic Bo, Big Two).
// SoundManager.PlayEffect(key) plays the clip that the sound map gives for the key's name.
public enum AudioLangKey
{
    BANDERDADU_UICLICK,
    BANDERDADU_UICLOSE,
    DOMINO_PEEP_CARD,
    BANDERADuQ_SEE,
    BANDERSK_UICLICK,
    BANDERSK_UICLOSE,
    SICBO_CLICK,
    BigTwo_Click,
    BigTwo_Close,
    BigTwo_Group,
    BigTwo_UnGroup,
    CHIP_BET,
}
