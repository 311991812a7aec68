// The lobby's page paths.
public partial class UIManager
{
    // the lobby root (UILobby): CStateHome opens it
    public static string S_LOBBY = "Prefabs/UI/LobbyPage";

    // the roulette (game 7) lobby with its T24/T36/T50 tables (UIRoomCasinoRoulettePage)
    public static string S_ROULETTE_LOBBY = "Prefabs/UI/RouletteLobbyPage";
}
