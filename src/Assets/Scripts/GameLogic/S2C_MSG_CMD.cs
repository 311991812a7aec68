// The message ids: the `cmd` of every JSON message between client and server.
// Stated by the code or the issues: login 1, register 2, sit down 29, back to lobby 32, read mail 40,
// query current fixed room 46, heartbeat 50, revert game 51, reconnect login 52, rules/news 66, URL ad 83,
// open input money 87, home 91, nickname 92, seven-poker rooms 93, bank rules 98, language 102,
// lottery numbers 107, super dragon rooms 109, single-game global message 302.
public enum S2C_MSG_CMD
{
	CMD_LOGIN = 1,
	CMD_REGISTER = 2,
	CMD_GAMELIST = 3,
	CMD_SERVERLIST = 4,
	CMD_ASSET_CHG = 5,
	CMD_GAME_MESSAGE = 31,
	CMD_QUERY_CURRENTFIXROOM = 46,
	CMD_HEARTBEAT = 50,
	CMD_REVERT_GAME = 51,
	CMD_RECONNECT_LOGIN = 52,
	CS_CMD_QUERY_GAMEHISTORY = 60,
	CMD_QUERY_RULES_NEWS = 66,
	CMD_GET_URL_AD = 83,
	UnityBuyCoinReq = 120,
	CMD_LOBBY_WORD_GAME = 109,
	CMD_SINGLG_GAME_GLOBAL_MSG = 302,
}
