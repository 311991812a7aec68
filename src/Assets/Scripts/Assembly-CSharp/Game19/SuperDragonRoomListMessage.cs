// The answer to the Super Dragon room list request (cmd 109, CS_CMD_LOBBY_WORD_GAME): the rooms of a room type.
using System;

/// <summary>
/// Serializable so JsonUtility can fill cmd and body from the answer.
/// </summary>
[Serializable]
public class SuperDragonRoomListMessage {
    public int cmd;
    public SuperDragonProto.SC_SUBS_QUERY_ROOMLIST body;
}
