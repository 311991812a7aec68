// Shared messages the game-4 and game-5 tables read.
using System;

namespace ClientProto
{
	// The answer to a sit-down (cmd 29): who sits where now, and why a request failed.
	[Serializable]
	public class SC_CMD_ROOM_SITDOWN
	{
		public int cmd;
		public SC_CMD_ROOM_SITDOWN_body body;
	}
}
