/// The clip names of the lobby's music, played by SoundManager.PlayBgm (the buttons play SoundId's clicks).
public static class LobbySound
{
    public const string LobbyBgm = "bgm_lobby";

    public const string SlotHallBgm = "bgm_slot_hall";
}
