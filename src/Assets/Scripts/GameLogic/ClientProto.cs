/*
 * Declares the serializable envelopes and bodies of the JSON protocol. It covers login,
 * registration, reconnection, heartbeat, room entry and seating, game relays, rules and news, bank
 * rules, mail reads, chip purchases and lottery queries. Most messages put their payload in a body
 * class next to the int cmd. Some, such as CS_HEARTBEAT, SC_GET_URL_AD and CS_OPEN_INPUT_MONEY,
 * put their fields straight on the envelope. Field names serve as JSON keys, so renaming one
 * breaks the match with the server.
 */
using System;

// The JSON messages between client and server: CS_* sent, SC_* received ({"cmd":N, ..., "body":{...}}).
namespace ClientProto
{
	[Serializable]
	public class CS_HEARTBEAT
	{
		public int cmd;
		public int logicSeq;
		/// <summary>
		/// isInRoom is an int here but a bool in the reconnect reply and the current-room reply.
		/// </summary>
		public int isInRoom;
	}

	[Serializable]
	public class CS_CMD_REVERT_GAME
	{
		public int cmd;
	}

	[Serializable]
	public class SC_CMD_RECONNECT_LOGIN
	{
		public int cmd;
		public SC_CMD_RECONNECT_LOGIN_body body;
	}

	[Serializable]
	public class SC_CMD_RECONNECT_LOGIN_body
	{
		public bool result;
		public string errmsg;
		public string gameid;
		public bool isInRoom;
	}

	[Serializable]
	public class CS_CMD_RECONNECT_LOGIN_body
	{
		public string gameid;
		public string playerId;
		public string token;
	}

	[Serializable]
	public class CS_CMD_RECONNECT_LOGIN
	{
		public int cmd;
		public CS_CMD_RECONNECT_LOGIN_body body;
	}

	[Serializable]
	public class CS_CMD_LOGIN_body
	{
		public string account;
		public string password;
		public int version;
		public bool isLoginTwice;
		public string deviceToken;
		public string appId;
		public bool website;
		public string media;
		public GameDataCenter.Language language;
	}

	[Serializable]
	public class CS_CMD_LOGIN
	{
		public int cmd;
		public CS_CMD_LOGIN_body body;
	}

	[Serializable]
	public class AccountBaseInfo
	{
		public string id;
		public string name;
		public string icon;
		public long coin;
		public string token;
	}

	// the coins changed (cmd 5): body {coin}
	[Serializable]
	public class SC_CMD_ASSET_CHG
	{
		public int cmd;
		public AccountBaseInfo body;
	}

	[Serializable]
	public class SC_CMD_LOGIN_body
	{
		public bool result;
		public string errmsg;
		public AccountBaseInfo data;
		public bool isShowCashier;
		public bool isShowChat;
		public bool isShowChat_game5;
		/// <summary>
		/// gameId, newIconGameId and centerGameId are ints, while most other messages carry game
		/// ids as strings, so comparing them needs a conversion.
		/// </summary>
		public int[] gameId;
		public bool isChips;
		public int[] newIconGameId;
		public int centerGameId;
		public string logoUrl;
		public string updateUrl;
		public string gameDownloadUrlBase;
	}

	[Serializable]
	public class SC_CMD_LOGIN
	{
		public int cmd;
		public SC_CMD_LOGIN_body body;
	}

	[Serializable]
	public class CS_CMD_REGISTER_body
	{
		public string account;
		public string password;
		public string email;
		public string phone;
		public bool website;
		public string appid;
		public int version;
		public string media;
		public GameDataCenter.Language language;
	}

	[Serializable]
	public class CS_CMD_REGISTER
	{
		public int cmd;
		public CS_CMD_REGISTER_body body;
	}

	[Serializable]
	public class SC_CMD_REGISTER_body
	{
		public bool result;
		public string errmsg;
	}

	[Serializable]
	public class SC_CMD_REGISTER
	{
		public int cmd;
		public SC_CMD_REGISTER_body body;
	}

	[Serializable]
	public class GameDefineInfo
	{
		public string gameid;
		public string name;
	}

	[Serializable]
	public class SC_CMD_GAMELIST_body
	{
		public GameDefineInfo[] gamelist;
	}

	[Serializable]
	public class SC_CMD_GAMELIST
	{
		public int cmd;
		public SC_CMD_GAMELIST_body body;
	}

	/// <summary>
	/// This body declares no fields, so nothing in it is kept after a parse.
	/// </summary>
	[Serializable]
	public class SC_CMD_SERVERLIST_body
	{
	}

	[Serializable]
	public class SC_CMD_SERVERLIST
	{
		public int cmd;
		public SC_CMD_SERVERLIST_body body;
	}

	[Serializable]
	public class CS_GET_URL_AD
	{
		public int cmd;
		public string appId;
	}

	[Serializable]
	public class SC_GET_URL_AD
	{
		public int cmd;
		public bool isShow;
		public string url;
	}

	[Serializable]
	public class CS_CMD_QUERY_CURRENTFIXROOM_body
	{
		public string gameid;
	}

	[Serializable]
	public class CS_CMD_QUERY_CURRENTFIXROOM
	{
		public int cmd;
		public CS_CMD_QUERY_CURRENTFIXROOM_body body;
	}

	[Serializable]
	public class SC_CMD_QUERY_CURRENTFIXROOM_body
	{
		public bool isInRoom;
		public string gameid;
		public string roomid;
	}

	[Serializable]
	public class SC_CMD_QUERY_CURRENTFIXROOM
	{
		public int cmd;
		public SC_CMD_QUERY_CURRENTFIXROOM_body body;
	}

	[Serializable]
	public class CS_LANGUAGE_CHOOSE
	{
		public int cmd;
		public GameDataCenter.Language language;
	}

	[Serializable]
	public class CS_CMD_GAME_MESSAGE_body
	{
		public string privatedata;
	}

	[Serializable]
	public class CS_CMD_GAME_MESSAGE
	{
		public int cmd;
		public string gameid;
		/// <summary>
		/// The game's own payload travels as the string privatedata beside gameid and subcmd, so
		/// any structured content in it needs a second parse.
		/// </summary>
		public int subcmd;
		public CS_CMD_GAME_MESSAGE_body body;
	}

	[Serializable]
	public class SC_CMD_GAME_MESSAGE_body
	{
		public string privatedata;
	}

	[Serializable]
	public class SC_CMD_GAME_MESSAGE
	{
		public int cmd;
		public string gameid;
		public int subcmd;
		public SC_CMD_GAME_MESSAGE_body body;
	}

	[Serializable]
	public class CS_CMD_SINGLG_GAME_GLOBAL_MSG_body
	{
		public string gameId;
		public int subMsgId;
		/// <summary>
		/// Like the game message, the payload here is the string subMsg, chosen by subMsgId.
		/// </summary>
		public string subMsg;
	}

	[Serializable]
	public class CS_CMD_SINGLG_GAME_GLOBAL_MSG
	{
		public int cmd;
		public CS_CMD_SINGLG_GAME_GLOBAL_MSG_body body;
	}

	[Serializable]
	public class CS_CMD_RULES_NEWS_body
	{
		public bool isRules;
	}

	[Serializable]
	public class CS_CMD_RULES_NEWS
	{
		public int cmd;
		public CS_CMD_RULES_NEWS_body body;
	}

	[Serializable]
	public class SC_CMD_RULES_NEWS_body
	{
		public bool result;
		/// <summary>
		/// The reply carries isRules too, so a handler can tell rules text from news without
		/// tracking the request.
		/// </summary>
		public bool isRules;
		public string content;
	}

	[Serializable]
	public class SC_CMD_RULES_NEWS
	{
		public int cmd;
		public SC_CMD_RULES_NEWS_body body;
	}

	[Serializable]
	public class CS_CMD_BANK_RULE_body
	{
		public int ruleType;
	}

	[Serializable]
	public class CS_CMD_BANK_RULE
	{
		public int cmd;
		public CS_CMD_BANK_RULE_body body;
	}

	[Serializable]
	public class CS_CMD_LOBBY_WORD_GAME_body
	{
		public string gameId;
	}

	[Serializable]
	public class CS_CMD_LOBBY_WORD_GAME
	{
		public int cmd;
		public CS_CMD_LOBBY_WORD_GAME_body body;
	}

	[Serializable]
	public class CS_CMD_QUERY_GAMEHISTORY
	{
		public int cmd;
		public string gameid;
	}

	[Serializable]
	public class CS_CMD_READ_MAIL_body
	{
		public string mailId;
		public bool isRead;
	}

	[Serializable]
	public class CS_CMD_READ_MAIL
	{
		public int cmd;
		public CS_CMD_READ_MAIL_body body;
	}

	[Serializable]
	public class CS_CMD_ROOM_BACKLOBBY
	{
		public int cmd;
	}

	[Serializable]
	public class CS_CMD_ROOM_SITDOWN_body
	{
		public int chair;
		public string roomid;
		public long takeInJetton;
	}

	[Serializable]
	public class CS_CMD_ROOM_SITDOWN
	{
		public int cmd;
		public CS_CMD_ROOM_SITDOWN_body body;
	}

	/// <summary>
	/// This body has no envelope class here; it holds a reason and the table's members after a
	/// sit-down.
	/// </summary>
	[Serializable]
	public class SC_CMD_ROOM_SITDOWN_body
	{
		public string reason;
		public RoomMember[] memberlist;
	}

	[Serializable]
	public class CS_OPEN_INPUT_MONEY
	{
		public int cmd;
		public string gameid;
		public int sitNum;
	}

	[Serializable]
	public class CS_SUBS_ADD_CHIPS
	{
		public int cmd;
		public string productId;
		public string receipt;
		public string transactionID;
	}

	[Serializable]
	public class CS_SUBS_LOBBY_WORD_7POKER
	{
		public int cmd;
	}

	[Serializable]
	public class CS_SUBS_QUERY_MAIL_ISREAD
	{
		public int cmd;
	}

	[Serializable]
	public class CS_SUBS_LEAVE_NUMBERGAME_LOBBY
	{
		public int cmd;
	}

	[Serializable]
	public class CS_WIN_NUMBER_LOTTERY
	{
		public int cmd;
		public int countryType;
	}

	[Serializable]
	public class CS_SUBS_QUERY_LOTTERY_HISTORY
	{
		public int cmd;
		public int countryType;
		public bool isBetList;
	}

	/// <summary>
	/// One class serves the room rows of every game and the entered room's info, so each game reads
	/// only the fields it fills. fixRoomPrivate holds a game's own room data as JSON, which the
	/// game 8 table parses as a roulette room info. roomtype and iRoomType are separate fields.
	/// </summary>
	[Serializable]
	public class FixRoomInfo
	{
		public string roomId;
		public int roomtype;
		public int maxmember;
		public string fixRoomPrivate;
		public long minCoin;
		public long maxCoin;
		/// <summary>
		/// IsFast starts with a capital, unlike its neighbours, and the JSON key must use the same
		/// case.
		/// </summary>
		public bool IsFast;
		public int iCurNumber;
		public int iMaxNumber;
		public int iRoomType;
		public long mFee;
		public long smallBlind;
		public long bigBlind;
		public long bounder;	// the Bandar games' bounder shown on their room rows
	}

	[Serializable]
	public class RoomMember
	{
		public string id;
		public string name;
		public string icon;
		public long jetton;
		public int chair;
		public bool bReady;
		public long winJetton;
		public long feeJetton;
		public int[] handCards;
		public int betState;
		/// <summary>
		/// chair and iChairId are two separate fields.
		/// </summary>
		public int iChairId;
		public bool bIsSet;
	}

	/// <summary>
	/// LobbyManager's GetRoomEnterBody hands this body to the game 8 table, which reads
	/// roomInfo.fixRoomPrivate for its video address.
	/// </summary>
	[Serializable]
	public class SC_CMD_ROOM_ENTER_body
	{
		public string gameid;
		public string roomid;
		public bool isReconnect;
		public bool isCountDownStart;
		public FixRoomInfo roomInfo;
		public RoomMember[] memberlist;
	}
}
