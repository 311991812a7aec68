using System;

// The sound maps: each game's sound names, played by PlayEffect<E> and PlayBgm<E>; a sound's clip is named as the sound.
public partial class SoundManager
{
    private void LoadSoundMap(Type soundType)
    {
        foreach (string soundName in Enum.GetNames(soundType))
        {
            _soundToClipName[soundName] = soundName;
        }
    }

    private void LoadSoundMap1()
    {
        LoadSoundMap(typeof(SFX));
    }

    private void LoadSoundMap2()
    {
        LoadSoundMap(typeof(AudioId));
    }

    private void LoadSoundMap3()
    {
        LoadSoundMap(typeof(SevenPokerSound));
    }

    private void LoadSoundMap4()
    {
        LoadSoundMap(typeof(Game7.LocalSound));
    }

    private void LoadSoundMap5()
    {
        LoadSoundMap(typeof(AudioLangKey));
    }

    private void LoadSoundMap6()
    {
        LoadSoundMap(typeof(eAudioName));
    }

    private void LoadSoundMap7()
    {
    }

    private void LoadSoundMap8()
    {
        LoadSoundMap(typeof(SoundKey));
    }
}
