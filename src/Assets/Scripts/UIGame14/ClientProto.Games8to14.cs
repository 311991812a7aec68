// Shared messages that games 8 to 14 send and read.
using System;

namespace ClientProto
{
	[Serializable]
	public class CS_CMD_ROOM_INTERACTIVE_body
	{
		public bool isText;
		public string content;
	}

	// A chat line (isText) or an emote name sent to the table.
	[Serializable]
	public class CS_CMD_ROOM_INTERACTIVE
	{
		public int cmd;
		public CS_CMD_ROOM_INTERACTIVE_body body;
	}

	[Serializable]
	public class SC_CMD_ROOM_INTERACTIVE_body
	{
		public string playerid;
		public int chair;
		public bool isText;
		public string content;
	}

	// The server passes a chat line or emote on to everyone at the table.
	[Serializable]
	public class SC_CMD_ROOM_INTERACTIVE
	{
		public int cmd;
		public SC_CMD_ROOM_INTERACTIVE_body body;
	}

	// Games 9 and 10 (BandarQ, Bandar AduQ), game message 1: the player's two cards (0-51, the roots' card faces).
	[Serializable]
	public class SC_SUBS_BANDAR_SEND_CARD
	{
		public int[] cards;
	}
}
