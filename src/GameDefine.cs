using System;

/// <summary>
/// The games by id, as the lobby and the page groups name them.
/// </summary>
public static class GameDefine
{
    public enum EnumGameId
    {
        SlotMachine = 17,
        CashCove = 18,
        SuperDragon = 19,
        SuperDragonDeluxe = 20,
        BirdsParty = 21,
        NostrumGems = 25,
        FiveDragonNew = 1017,
        CashCoveNew = 1018,
    }

    // the name in the server's game list (cmd 3), else the slot machine's, else the id
    public static string GetGameName(string gameid)
    {
        ClientProto.SC_CMD_GAMELIST_body list = LMMonoSingleton<LoginManager>.GetInstance().GetGamelistBody();
        ClientProto.GameDefineInfo game = list != null && list.gamelist != null ? Array.Find(list.gamelist, g => g.gameid == gameid) : null;
        if (game != null && !string.IsNullOrEmpty(game.name))
        {
            return game.name;
        }
        int id;
        return int.TryParse(gameid, out id) && Enum.IsDefined(typeof(EnumGameId), id) ? ((EnumGameId)id).ToString() : gameid;
    }

    public static string LogText(int level, string text)
    {
        return "[" + level + "] " + text;
    }

    public static string GetGameName(int gameid)
    {
        return GetGameName(gameid.ToString());
    }
}
