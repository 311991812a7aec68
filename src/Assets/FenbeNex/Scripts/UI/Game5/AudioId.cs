// Sounds of the Domino QiuQiu table (= enAudio, BGM, SfxType): names SoundManager.PlayEffect maps to clips.
public enum AudioId
{
    DOMINO_CLICK,
    DOMINO_ADD_CHIPS,
    DOMINO_JACKPOT,
    DOMINO_SEND_CARD,
    DOMINO_THROW_CARD,
    DOMINO_PEEP_CARD,
    DOMINO_TIME_OUT,
    DOMINO_CLOSE,
    DOMINO_TRUN_ON,
    DOMINO_GET_CHIPS,
}
