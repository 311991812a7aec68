using System.Collections.Generic;
using FenbeNex;
using UnityEngine;

/// <summary>
/// The table chat of games 8 to 14: the emotes and ready-made lines of a game (Resources/ChatEmoj and
/// Resources/ChatCommon, tab-separated like the language table) and sending a line or an emote to the table;
/// leaving their tables.
/// </summary>
public partial class LobbyManager
{
    private ChatEmoj mChatEmoj;

    private ChatCommon mChatCommon;

    public List<ChatEmojItem> GetChatEmojInfo(string gameId)
    {
        if (mChatEmoj == null)
        {
            mChatEmoj = new ChatEmoj();
            foreach (string[] values in ReadChatTable("ChatEmoj"))
            {
                mChatEmoj.mSzDataList.Add(new ChatEmojItem { mID = int.Parse(values[0]), mGameID = int.Parse(values[1]), mEmojName = values[2], mSoundID = int.Parse(values[3]) });
            }
        }
        int id = int.Parse(gameId);
        return mChatEmoj.mSzDataList.FindAll(item => item.mGameID == id);
    }

    public List<ChatCommonItem> GetChatCommonInfo(string gameId)
    {
        if (mChatCommon == null)
        {
            mChatCommon = new ChatCommon();
            foreach (string[] values in ReadChatTable("ChatCommon"))
            {
                mChatCommon.mSzDataList.Add(new ChatCommonItem { mID = int.Parse(values[0]), mGameID = int.Parse(values[1]), mLocID = int.Parse(values[2]), mSoundID = int.Parse(values[3]) });
            }
        }
        int id = int.Parse(gameId);
        return mChatCommon.mSzDataList.FindAll(item => item.mGameID == id);
    }

    private static List<string[]> ReadChatTable(string path)
    {
        List<string[]> rows = new List<string[]>();
        string[] lines = Resources.Load<TextAsset>(path).text.Split('\n');
        for (int i = 1; i < lines.Length; i++)
        {
            string[] values = lines[i].TrimEnd('\r').Split('\t');
            if (values.Length >= 4)
            {
                rows.Add(values);
            }
        }
        return rows;
    }

    /// <summary>
    /// Sends a chat line (isText) or an emote name to the table.
    /// </summary>
    public void Req_SendInteractive(bool isText, string content)
    {
        ClientProto.CS_CMD_ROOM_INTERACTIVE request = new ClientProto.CS_CMD_ROOM_INTERACTIVE();
        request.cmd = (int)S2C_MSG_CMD.CMD_ROOM_INTERACTIVE;
        request.body = new ClientProto.CS_CMD_ROOM_INTERACTIVE_body { isText = isText, content = content };
        Network.SendDataToNetwork(JsonUtility.ToJson(request), false);
    }

    /// <summary>
    /// Leaves the table (cmd 32) for the lobby.
    /// </summary>
    public void BackLobby()
    {
        Network.SendDataToNetwork(JsonUtility.ToJson(new ClientProto.CS_CMD_ROOM_BACKLOBBY { cmd = (int)S2C_MSG_CMD.CMD_ROOM_BACKLOBBY }), false);
        CoreEntry.ChangeState("CStateHome");
    }
}
