/// The clip names of the common UI sounds, played by SoundManager.PlayEffect.
public static class SoundId
{
    public const string UI_NORMAL_BTN_CLICK = "ui_btn_click";

    public const string UI_NORMAL_BTN_CLOSE = "ui_btn_close";

    public const string LOGIN_BGM = "login_bgm";
}
