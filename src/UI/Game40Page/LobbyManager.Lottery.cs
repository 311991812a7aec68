using ClientProto;
using UnityEngine;

/// <summary>
/// Game 40 (4D lottery): entering the room of a country in a play mode; the answer is the usual room enter (CMD_ROOM_ENTER).
/// </summary>
public partial class LobbyManager
{
    public void EnterRoom(string gameId, string countryId, int roomType)
    {
        UIManager.OpenPage(UIManager.S_NETTIPSPAGE_DUOMINO, false);
        CS_CMD_ROOM_ENTER_LOTTERY req = new CS_CMD_ROOM_ENTER_LOTTERY();
        req.cmd = (int)S2C_MSG_CMD.CMD_ROOM_ENTER;
        req.body = new CS_CMD_ROOM_ENTER_LOTTERY_body();
        req.body.gameid = gameId;
        req.body.roomid = countryId;
        req.body.takeCoin = -1;
        req.body.roomType = roomType;
        Network.SendDataToNetwork(JsonUtility.ToJson(req), false);
    }
}
