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
    // The lobby's and the bank's and store's.
    public const int CMD_ROOM_SITDOWN = 29;
    public const int CMD_ROOM_BACKLOBBY = 32;
    public const int CMD_QUERY_GAMEHISTORY = 60;
    public const int CMD_OPEN_INPUT_MONEY = 87;
    public const int CMD_LEAVE_NUMBERGAME_LOBBY = 91;
    public const int CMD_BANK_RULE = 98;
    public const int UnityBuyCoinReq = 120;
    public const int CMD_ROOM_INTERACTIVE = 140;
    public const int CMD_QUERY_BANK = 150;
    public const int CMD_QUERY_BANK_DEPOSIT = 151;
    public const int CMD_QUERY_BANK_WITHDRAW = 152;
    public const int CMD_QUERY_BANK_STATUS = 153;
    public const int CMD_QUERY_BANK_BONUS = 154;
    public const int CMD_QUERY_BANK_NAME_LENGTH = 155;
    public const int CMD_INSERT_BANK = 156;
    public const int CMD_DOING_DEPOSIT = 157;
    public const int CMD_DOING_WITHDRAW = 158;
    public const int CMD_QUERY_DETAIL_RECORD = 159;
    public const int CMD_TAKE_COIN_CONFIRM = 160;
    // game 40's lobby messages: winning numbers (the client's 107), the player's bets (108, chosen by the client's enum)
    public const int CMD_WIN_NUMBER_LOTTERY = 107;
    public const int CS_SUBS_QUERY_LOTTERY_HISTORY = 108;
    public const int CMD_ROOM_ENTER = 210;
    public const int CMD_QUERY_ROOMLIST = 211;
    public const int CMD_QUICKSEAT_INFO = 212;
    public const int CMD_QUICKSEAT = 213;
    public const int CMD_QUERY_JACKPOT_WINLIST = 214;
    public const int CMD_SLOT_GAME_INFO = 215;
    public const int CMD_BROADCAST = 216;
    public const int CMD_SINGLG_GAME_GLOBAL_MSG = 302;
}
