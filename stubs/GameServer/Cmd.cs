// Stands in for the game server's message ids: the "cmd" of each JSON message, named as the client's
// S2C_MSG_CMD names them. Numbers stated by the client's code; 3, 4, 5, 31 as the client's enum sets them;
// 38 and 39 (mail list, send mail) chosen here, the client's code not naming them.
namespace GameServer;

public static class Cmd
{
    public const int CMD_LOGIN = 1;
    public const int CMD_REGISTER = 2;
    public const int CMD_GAMELIST = 3;
    public const int CMD_SERVERLIST = 4;
    public const int CMD_ASSET_CHG = 5;
    public const int CMD_GAME_MESSAGE = 31;
    public const int CMD_QUERY_MAIL = 38;
    public const int CMD_SEND_MAIL = 39;
    public const int CMD_READ_MAIL = 40;
    public const int CMD_QUERY_CURRENTFIXROOM = 46;
    public const int CMD_HEARTBEAT = 50;
    public const int CMD_REVERT_GAME = 51;
    public const int CMD_RECONNECT_LOGIN = 52;
    public const int CMD_QUERY_RULES_NEWS = 66;
    public const int CMD_GET_URL_AD = 83;
    public const int CMD_CHANGE_NAME = 92;
    public const int CMD_LANGUAGE_CHOOSE = 102;
}
