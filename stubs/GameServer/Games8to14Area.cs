// Stands in for games 8 to 14 (issue 10): the Bandar games 8-11 and Sic Bo 13 (their roots read no game
// message), Big Two 14 (the room's stakes; its table chat is the lobby's); roulette 12's bets and rounds are Game7Area's.
using static GameServer.Server;

namespace GameServer;

public static class Games8to14Area
{
    // Game 14's small stake; its buy-in (29's takeInJetton) is at least 37 times it.
    public const int SmallStake = 100, MinTakeInStakes = 37;

    public static void Register()
    {
        // Room enter: the Bandar games and Sic Bo {smallStake, gameStatus}; game 14 Big2Proto.FixRoomBig2Info {smallStake, gameStatus}.
        foreach (string id in new[] { "8", "9", "10", "11", "13", "14" })
            RoomPrivates[id] = (s, room) => Json(new { smallStake = SmallStake, gameStatus = new { logicSeq = 0 } });
    }
}
