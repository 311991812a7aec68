// Sounds of the Texas table (= SoundConst.iCLICK_EFFECT, LobbyAudioConfig.CLICK_EFFECT): names SoundManager.PlayEffect maps to clips.
public enum SFX
{
    BTN_PRESS,
}
