/// <summary>
/// The clip names of the common UI sounds.
/// </summary>
public static class sound_path
{
    public const string COMMON_BTN = "common_btn";
    public const string COMMON_CLOSE = "common_close";
    public const string LOGIN_BGM = "login_bgm";
}
