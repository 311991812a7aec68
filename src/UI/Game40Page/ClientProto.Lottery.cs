using System;
using System.Collections.Generic;

// Game 40 (4D lottery): the lobby's messages (winning numbers cmd 107, bet/transaction history, the lobby box text cmd 109).
namespace ClientProto
{
	// one draw: the winning numbers and which bet kinds the draw pays
	[Serializable]
	public class winNumber_Lottery
	{
		public int countryType;
		public string dateStr;
		public string number1st;
		public string number2st;
		public string number3st;
		public bool d4d3d2;
		public bool d3d3d2Specail;
		public bool jitu;
		public bool bebas;
		public bool bebas2d;
		public bool naga;
		public bool shio;
		public bool tepi;
		public bool dasar;
		public bool s5050;
		public bool silangHomo;
		public bool kembangKempis;
		public bool kombinasi;
		public int shioWinBetType;
	}

	// the answer of cmd 107: the last draws of a country, oldest first
	[Serializable]
	public class SC_WIN_NUMBER_LOTTERY
	{
		public int cmd;
		public int countryType;
		public winNumber_Lottery[] lists;
	}

	// one bet of the history: when, where, what and the outcome
	[Serializable]
	public class lotteryHistoryItem
	{
		public string dateStr;
		public string countryName;
		public string betNumber;
		public int betType;
		public long betJetton;
		public long winJetton;
		public string status;
	}

	// the answer of CS_SUBS_QUERY_LOTTERY_HISTORY: the player's bets (isBetList: the open bets only)
	[Serializable]
	public class SC_SUBS_QUERY_LOTTERY_HISTORY_RESPONSE
	{
		public int cmd;
		public int countryType;
		public bool isBetList;
		public List<lotteryHistoryItem> lotteryHistoryItems = new List<lotteryHistoryItem>();
	}

	// the answer of cmd 109 for game 40: the text of the lobby's box (empty: no box)
	[Serializable]
	public class SC_CMD_LOBBY_WORD_GAME_body
	{
		public string gameId;
		public string word;
	}

	[Serializable]
	public class SC_CMD_LOBBY_WORD_GAME
	{
		public int cmd;
		public SC_CMD_LOBBY_WORD_GAME_body body;
	}
}

namespace ClientProto
{
	// entering a game-40 room: the country's room (roomid = countryType) in play mode roomType (0: type A, 1: type B)
	[Serializable]
	public class CS_CMD_ROOM_ENTER_LOTTERY_body
	{
		public string gameid;
		public string roomid;
		public long takeCoin;
		public int roomType;
	}

	[Serializable]
	public class CS_CMD_ROOM_ENTER_LOTTERY
	{
		public int cmd;
		public CS_CMD_ROOM_ENTER_LOTTERY_body body;
	}
}
