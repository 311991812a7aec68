using UnityEngine;

// The Point game's jackpot pool query (= SendQryJackpotReq): asked every 10 s while at a Point table.
public partial class LobbyManager
{
    public void RequestJackpotValue()
    {
        ClientProto.CS_CMD_QUERY_JACKPOT req = new ClientProto.CS_CMD_QUERY_JACKPOT();
        req.cmd = (int)S2C_MSG_CMD.CMD_QUERY_JACKPOT;
        Network.SendDataToNetwork(JsonUtility.ToJson(req), false);
    }
}
