// The shared messages that the slot games 19 and 20 read.
using System;

namespace ClientProto
{
	// The answer to a single-game global message (cmd 302): the game, the sub message id and its JSON.
	[Serializable]
	public class SC_CMD_SINGLG_GAME_GLOBAL_MSG
	{
		public int cmd;
		public CS_CMD_SINGLG_GAME_GLOBAL_MSG_body body;
	}
}
