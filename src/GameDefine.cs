using System;

/// <summary>
/// The games by id, as the lobby and the page groups name them.
/// </summary>
public static class GameDefine
{
    public enum EnumGameId
    {
        CashCove = 18,
        SuperDragon = 19,
        SuperDragonDeluxe = 20,
        BirdsParty = 21,
        NostrumGems = 25,
        FiveDragonNew = 1017,
    }

    public static string GetGameName(string gameid)
    {
        int id;
        return int.TryParse(gameid, out id) ? GetGameName(id) : gameid;
    }

    public static string LogText(int level, string text)
    {
        return "[" + level + "] " + text;
    }

    public static string GetGameName(int gameid)
    {
        return Enum.IsDefined(typeof(EnumGameId), gameid) ? ((EnumGameId)gameid).ToString() : gameid.ToString();
    }
}
