// Stands in for games 8 to 14 (issue 10): the Bandar games 8-11 and Sic Bo 13 (their roots read no game
// message; DaDu's table has a live video, Sic Bo's its road maps; the table sizes the quick seat pages ask for), Big Two 14 (the room's
// stakes; its table chat is the lobby's); roulette 12's bets and rounds are Game7Area's.
using static GameServer.Server;

namespace GameServer;

public static class Games8to14Area
{
    // Game 14's small stake; its buy-in (29's takeInJetton) is at least 37 times it.
    public const int SmallStake = 100, MinTakeInStakes = 37;

    public static void Register()
    {
        // Room enter: the Bandar games and Sic Bo {smallStake, gameStatus}; game 14 Big2Proto.FixRoomBig2Info {smallStake, gameStatus}.
        // Bandar DaDu (8) also names its table's live video: gameStatus.vedioAddress.
        foreach (string id in new[] { "8", "9", "10", "11", "13", "14" })
            RoomPrivates[id] = (s, room) => Json(new
            {
                smallStake = SmallStake,
                gameStatus = new { logicSeq = 0, vedioAddress = id == "8" ? $"http://127.0.0.1:{Port}/live/8-{room}" : null },
                bow = id == "13" ? RoadMap(b => b % 2) : null,
                box = id == "13" ? RoadMap(b => b < 11 ? 0 : 1) : null,
            });
        // The quick seat pages ask for tables of 5 or 8 players (DaDu, 8) and of 6 (Sakong, 11).
        foreach (Room r in LobbyArea.Rooms)
            if (r.GameId == "8") r.MaxMember = r.MaxMember == 5 ? 5 : 8;
            else if (r.GameId == "11") r.MaxMember = 6;
    }

    // Sic Bo's road map of the table's last 20 totals (3-18, drawn at random): a column per run of the same kind (odd/even or
    // small/big), six rows deep; each ball {ball, row, column}.
    static readonly List<int> totals = Enumerable.Range(0, 20).Select(i => Rng.Next(1, 7) + Rng.Next(1, 7) + Rng.Next(1, 7)).ToList();

    static object[] RoadMap(Func<int, int> kind)
    {
        var balls = new List<object>();
        int row = 0, column = -1;
        for (int i = 0; i < totals.Count && column < 16; i++)
        {
            if (i == 0 || kind(totals[i]) != kind(totals[i - 1]) || row == 5) { column++; row = 0; }
            else row++;
            if (column < 16) balls.Add(new { ball = totals[i], row, column });
        }
        return balls.ToArray();
    }
}
