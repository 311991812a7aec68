using System;

namespace ClientProto
{
	// The jackpot pool query (cmd CMD_QUERY_JACKPOT) of the Point game.
	[Serializable]
	public class CS_CMD_QUERY_JACKPOT
	{
		public int cmd;
	}

	// A table chat notified to the Point root (event 10): who said it, text (type 0) or emote (type 3, its sprite name).
	[Serializable]
	public class SC_CMD_CHAT
	{
		public int cmd;
		public SC_CMD_CHAT_body body;
	}

	[Serializable]
	public class SC_CMD_CHAT_body
	{
		public string playerId;
		public SC_CMD_CHAT_content content;
	}

	[Serializable]
	public class SC_CMD_CHAT_content
	{
		public int type;
		public string tent;
	}
}
