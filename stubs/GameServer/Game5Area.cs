// Stands in for game 5 (Domino QiuQiu, issue 7): the room data of a table (FixRoomTexasInfo, /work/notes/server/game5.md);
// a player enters watching and sits through 29. The hands (subcmds 1-17) are not played yet.
using static GameServer.Server;

namespace GameServer;

public static class Game5Area
{
    const string Id = "5";
    // The players who took their seat through 29: the others watch.
    static readonly HashSet<Player> sat = new HashSet<Player>();

    public static void Register()
    {
        // Room enter: FixRoomTexasInfo {smallStake, minGold, maxGold, buyjackpot1..3, gameStatus{logicSeq, gamePlayingStatus, bankerChair, potShow, potList}};
        // the seat the lobby gave is taken back unless taken through 29 before (a reconnect).
        RoomPrivates[Id] = (s, roomid) =>
        {
            if (!sat.Contains(s.Player)) s.Player.Seat = -1;
            Room room = LobbyArea.Rooms.First(r => r.GameId == Id && r.RoomId == roomid);
            return Json(new
            {
                smallStake = room.Stake, minGold = room.MinCoin, maxGold = room.MaxCoin, buyjackpot1 = room.Stake, buyjackpot2 = room.Stake * 2, buyjackpot3 = room.Stake * 5,
                gameStatus = new { logicSeq = 0, gamePlayingStatus = 0, bankerChair = -1, chairStatusList = new object[0], potShow = new long[0], potList = new long[0] },
            });
        };
        RoomSats[Id] = (s, chair) => sat.Add(s.Player);
        RoomLefts[Id] = s => sat.Remove(s.Player);
    }
}
