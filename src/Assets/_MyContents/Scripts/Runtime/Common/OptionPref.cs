// The PlayerPrefs keys of the music and sound switches (1 = off).
public static class OptionPref
{
    public const string S_Bgm = "S_Bgm";
    public const string S_Effect = "S_Effect";

    public enum SoundType
    {
    }
}
