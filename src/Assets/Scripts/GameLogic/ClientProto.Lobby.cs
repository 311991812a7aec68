using System;

// The lobby's messages: enter a room, room lists, quick seat, jackpot winners, slot-game info, broadcasts.
namespace ClientProto
{
	[Serializable]
	public class CS_CMD_ROOM_ENTER_body
	{
		public string gameid;
		public string roomid;
		public long takeCoin;
	}

	[Serializable]
	public class CS_CMD_ROOM_ENTER
	{
		public int cmd;
		public CS_CMD_ROOM_ENTER_body body;
	}

	[Serializable]
	public class SC_CMD_ROOM_ENTER
	{
		public int cmd;
		public string reason;
		public SC_CMD_ROOM_ENTER_body body;
	}

	[Serializable]
	public class CS_CMD_QUERY_ROOMLIST_body
	{
		public string gameid;
		public int roomType;
	}

	[Serializable]
	public class CS_CMD_QUERY_ROOMLIST
	{
		public int cmd;
		public CS_CMD_QUERY_ROOMLIST_body body;
	}

	[Serializable]
	public class SC_CMD_QUERY_ROOMLIST_body
	{
		public string gameid;
		public int roomType;
		public string willShowMessage;
		public FixRoomInfo[] roomList;
	}

	[Serializable]
	public class SC_CMD_QUERY_ROOMLIST
	{
		public int cmd;
		public SC_CMD_QUERY_ROOMLIST_body body;
	}

	[Serializable]
	public class CS_CMD_QUICKSEAT_INFO_body
	{
		public string gameid;
	}

	[Serializable]
	public class CS_CMD_QUICKSEAT_INFO
	{
		public int cmd;
		public CS_CMD_QUICKSEAT_INFO_body body;
	}

	[Serializable]
	public class QuickSeatOpenThing
	{
		public int roomType;
		public int maxPlayer;
		public bool isFast;
	}

	[Serializable]
	public class SC_CMD_QUICKSEAT_INFO_body
	{
		public QuickSeatOpenThing[] openThings;
	}

	[Serializable]
	public class SC_CMD_QUICKSEAT_INFO
	{
		public int cmd;
		public SC_CMD_QUICKSEAT_INFO_body body;
	}

	[Serializable]
	public class CS_CMD_QUICKSEAT_body
	{
		public string gameid;
		public int roomType;
		public int maxPlayer;
		public int speed;
	}

	[Serializable]
	public class CS_CMD_QUICKSEAT
	{
		public int cmd;
		public CS_CMD_QUICKSEAT_body body;
	}

	[Serializable]
	public class CS_CMD_QUERY_JACKPOT_WINLIST_body
	{
		public string gameid;
	}

	[Serializable]
	public class CS_CMD_QUERY_JACKPOT_WINLIST
	{
		public int cmd;
		public CS_CMD_QUERY_JACKPOT_WINLIST_body body;
	}

	[Serializable]
	public class JackPotItem
	{
		public string date;
		public string name;
		public string roomId;
		public long win;
	}

	[Serializable]
	public class JackPotGroup
	{
		public int jackPotType;
		public int nextSaveIndex;
		public JackPotItem[] itemList;
	}

	[Serializable]
	public class SC_CMD_QUERY_JACKPOT_WINLIST_body
	{
		public string gameid;
		public JackPotGroup[] jackpotGroupList;
	}

	[Serializable]
	public class SC_CMD_QUERY_JACKPOT_WINLIST
	{
		public int cmd;
		public SC_CMD_QUERY_JACKPOT_WINLIST_body body;
	}

	[Serializable]
	public class CS_CMD_SLOT_GAME_INFO
	{
		public int cmd;
	}

	[Serializable]
	public class SoltUnitInfo
	{
		public string gameId;
		public int playerCnt;
		public string privateData;
	}

	// the five-dragon slot's privateData in a SoltUnitInfo: its two top jackpots
	[Serializable]
	public class Dragon5SoltInfo
	{
		public long grandJackpot;
		public long majorJackPot;
	}

	[Serializable]
	public class TGetSoltGamesRsp
	{
		public int cmd;
		public SoltUnitInfo[] solts;
	}

	[Serializable]
	public class SC_CMD_BROADCAST
	{
		public int cmd;
		public string content;
	}

	// the answer of cmd 91 (leave the number-game lobby): isOk, or the room the player is still in
	[Serializable]
	public class SC_SUBS_LEAVE_NUMBERGAME_LOBBY
	{
		public int cmd;
		public bool isOk;
		public int inRoomId;
		public string inGameId;
		public int roomType;
		public long blindMin;
		public long blindMax;
	}

	// the room list of the roulette (game 7), as CMD_QUERY_ROOMLIST answers it
	[Serializable]
	public class SC_ROULETTE_QUERY_ROOMLIST
	{
		public int cmd;
		public RouletteProto.SC_SUBS_QUERY_ROOMLIST body;
	}

	// the room list of the seven poker (game 6), as CMD_QUERY_ROOMLIST answers it
	[Serializable]
	public class SC_7POKER_QUERY_ROOMLIST
	{
		public int cmd;
		public Poker7Proto.SC_SUBS_QUERY_ROOMLIST body;
	}

	// the answer of cmd 93: the text about the other room types (none: empty)
	[Serializable]
	public class SC_SUBS_LOBBY_WORD_7POKER
	{
		public int cmd;
		public string content;
	}

	// the answer of CS_CMD_QUERY_GAMEHISTORY: the player's last hands, each a GameHistory as JSON
	[Serializable]
	public class SC_CMD_QUERY_GAMEHISTORY_body
	{
		public string gameid;
		public string[] histories;
	}

	[Serializable]
	public class SC_CMD_QUERY_GAMEHISTORY
	{
		public int cmd;
		public SC_CMD_QUERY_GAMEHISTORY_body body;
	}
}
