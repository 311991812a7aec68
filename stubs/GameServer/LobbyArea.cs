// Stands in for the game server's lobby: a small fixed set of rooms per game id (three rooms per room
// type), room enter with each game's room info, room lists, quick seat, jackpot winners, slot-game info, the
// broadcast now and then, leaving, sitting down, the buy-in page and the table chat. The players of a room are
// the players whose state names it (Player.RoomGameId/RoomId); seats are given in order.
using System.Text.Json;
using System.Text.Json.Nodes;
using static GameServer.Server;

namespace GameServer;

public class Room
{
    public string GameId;
    public string RoomId;
    public int Type;
    public int MaxMember;
    public long Stake;
    public bool IsFast;
    public long MinCoin => Stake * 20;
    public long MaxCoin => Stake * 200;
}

public static class LobbyArea
{
    // The slot machines (one player per room, room types 0-2), the roulette (types 0-2: 24/36/50 balls);
    // the other games have the quick seat's room types 2-4.
    static readonly string[] slotGames = { "17", "18", "19", "20", "21", "1017" };
    public static readonly List<Room> Rooms = new List<Room>();
    static Timer broadcastTimer;

    public static void Register()
    {
        foreach (string gameid in StartArea.GameIds.Select(g => g.ToString()).Append("1017"))
            for (int k = 0; k < 3; k++)
                for (int n = 0; n < 3; n++)
                {
                    int type = slotGames.Contains(gameid) || gameid == "7" ? k : k + 2;
                    int max = slotGames.Contains(gameid) || gameid == "6" ? 1 : gameid == "14" ? 4
                        : new[] { "7", "12", "13", "30", "40" }.Contains(gameid) ? 50 : n == 1 ? 5 : gameid == "5" ? 7 : 9;
                    Rooms.Add(new Room { GameId = gameid, RoomId = (int.Parse(gameid) * 100 + type * 10 + n + 1).ToString(), Type = type, MaxMember = max, Stake = 100 * (long)Math.Pow(10, k), IsFast = n == 2 });
                }

        // {"cmd":210,"body":{"gameid","roomid","takeCoin"}} -> {"cmd":210,"reason","body":{"gameid","roomid","isReconnect","isCountDownStart",
        //   "roomInfo":{"roomId","roomtype","maxmember","fixRoomPrivate","minCoin","maxCoin","IsFast","iCurNumber","iMaxNumber","iRoomType","mFee"},
        //   "memberlist":[RoomMember]}}; reason non-empty when refused.
        On(Cmd.CMD_ROOM_ENTER, (s, req) =>
        {
            JsonNode body = req["body"];
            string gameid = Str(body?["gameid"]) ?? "", roomid = Str(body?["roomid"]) ?? "";
            Enter(s, Rooms.FirstOrDefault(r => r.GameId == gameid && r.RoomId == roomid), gameid, Long(body?["takeCoin"]));
        });

        // {"cmd":211,"body":{"gameid","roomType"}} (roomType < 0: all the game's rooms, answered as its first type) -> {"cmd":211,"body":{"gameid","roomType",
        //   "willShowMessage","roomTypeList":[],"showJetton","roomList":[room row]}}, a row carrying the fields the games' room pages read.
        On(Cmd.CMD_QUERY_ROOMLIST, (s, req) =>
        {
            string gameid = Str(req["body"]?["gameid"]) ?? "";
            int roomType = Int(req["body"]?["roomType"]);
            var rooms = Rooms.Where(r => r.GameId == gameid && (roomType < 0 || r.Type == roomType));
            s.Send(Msg(Cmd.CMD_QUERY_ROOMLIST, new
            {
                gameid,
                roomType = roomType < 0 ? Rooms.Where(r => r.GameId == gameid).Select(r => r.Type).DefaultIfEmpty(roomType).Min() : roomType,
                willShowMessage = "",
                roomTypeList = Rooms.Where(r => r.GameId == gameid).Select(r => r.Type).Distinct().ToArray(),
                showJetton = s.Player?.Coin ?? 0,
                roomList = rooms.Select(RoomRow).ToArray(),
            }));
        });

        // {"cmd":212,"body":{"gameid"}} -> {"cmd":212,"body":{"openThings":[{"roomType","maxPlayer","isFast"}]}}
        On(Cmd.CMD_QUICKSEAT_INFO, (s, req) =>
        {
            string gameid = Str(req["body"]?["gameid"]) ?? "";
            var open = Rooms.Where(r => r.GameId == gameid).Select(r => new { roomType = r.Type, maxPlayer = r.MaxMember, isFast = r.IsFast }).Distinct();
            s.Send(Msg(Cmd.CMD_QUICKSEAT_INFO, new { openThings = open.ToArray() }));
        });

        // {"cmd":213,"body":{"gameid","roomType","maxPlayer","speed"}} (-1: any) -> the room enter answer (cmd 210) of the fullest room
        // that fits and has a free seat.
        On(Cmd.CMD_QUICKSEAT, (s, req) =>
        {
            JsonNode body = req["body"];
            string gameid = Str(body?["gameid"]) ?? "";
            int roomType = Int(body?["roomType"]), maxPlayer = Int(body?["maxPlayer"]), speed = Int(body?["speed"]);
            Room room = Rooms.Where(r => r.GameId == gameid && (roomType < 0 || r.Type == roomType) && (maxPlayer <= 0 || r.MaxMember == maxPlayer)
                    && (speed < 0 || r.IsFast == (speed == 1)) && Members(r).Count(p => p.Seat >= 0) < r.MaxMember)
                .OrderByDescending(r => Members(r).Count()).FirstOrDefault();
            if (room == null) { s.Send(new { cmd = Cmd.CMD_ROOM_ENTER, reason = "No free seat", body = new { gameid = s.Player?.RoomGameId ?? "" } }); return; }
            Enter(s, room, gameid, -1);
        });

        // {"cmd":214,"body":{"gameid"}} -> {"cmd":214,"body":{"gameid","jackpotGroupList":[{"jackPotType":1-4,"nextSaveIndex","itemList":[{"date","name","roomId","win"}]}]}}
        On(Cmd.CMD_QUERY_JACKPOT_WINLIST, (s, req) =>
        {
            string gameid = Str(req["body"]?["gameid"]) ?? "";
            var rooms = Rooms.Where(r => r.GameId == gameid).ToList();
            var groups = Enumerable.Range(1, 4).Select(type =>
            {
                var items = Enumerable.Range(0, Rng.Next(1, 6)).Select(i => new
                {
                    date = DateTime.Now.AddHours(-Rng.Next(1, 72)).ToString("yyyy-MM-dd HH:mm"),
                    name = "player" + Rng.Next(100, 1000),
                    roomId = rooms.Count > 0 ? rooms[Rng.Next(rooms.Count)].RoomId : "",
                    win = (long)Rng.Next(1, 100) * 10000 * (5 - type),
                }).ToArray();
                return new { jackPotType = type, nextSaveIndex = items.Length, itemList = items };
            });
            s.Send(Msg(Cmd.CMD_QUERY_JACKPOT_WINLIST, new { gameid, jackpotGroupList = groups.ToArray() }));
        });

        // {"cmd":215} -> {"cmd":215,"solts":[{"gameId","playerCnt","privateData"}]} (flat, no body); privateData of "17": {"grandJackpot","majorJackPot"}.
        On(Cmd.CMD_SLOT_GAME_INFO, (s, req) =>
            s.Send(new
            {
                cmd = Cmd.CMD_SLOT_GAME_INFO,
                solts = slotGames.Select(g => new
                {
                    gameId = g,
                    playerCnt = Members(g).Count() + Rng.Next(5, 60),
                    privateData = g == "17" ? JsonSerializer.Serialize(new { grandJackpot = 800000000L + Rng.Next(100000000), majorJackPot = 50000000L + Rng.Next(10000000) }) : "{}",
                }).ToArray(),
            }));

        // {"cmd":60,"gameid":"4"} -> {"cmd":60,"body":{"gameid","histories":[GameHistory as JSON]}}: the player's last Texas hands (the
        // stand-in draws three, at rooms of the game: board, the player at its chair and one other).
        On(Cmd.CMD_QUERY_GAMEHISTORY, (s, req) =>
        {
            string gameid = Str(req["gameid"]) ?? "4";
            var rooms = Rooms.Where(r => r.GameId == gameid && r.MaxMember > 1).ToList();
            var histories = Enumerable.Range(0, 3).Select(i =>
            {
                Room r = rooms[Rng.Next(rooms.Count)];
                int[] cards = Enumerable.Range(0, 52).OrderBy(_ => Rng.Next()).Take(9).ToArray();
                int self = Rng.Next(r.MaxMember), other = (self + 1) % r.MaxMember;
                return JsonSerializer.Serialize(new
                {
                    uniqueId = 100000 + Rng.Next(900000), roomId = int.Parse(r.RoomId) % 100, roomType = r.Type, mxPlayer = r.MaxMember,
                    smallBlindCount = (int)r.Stake, bigBlindCount = (int)r.Stake * 2, JackPot = 0L, publicCardList = cards.Take(5).ToArray(), selfChair = self,
                    memList = new[] { (self, s.Player?.Name ?? "", cards.Skip(5).Take(2)), (other, "player" + Rng.Next(100, 1000), cards.Skip(7).Take(2)) }.Select(m => new
                    {
                        iChairId = m.Item1, name = m.Item2, icon = "0", bIsSet = true, bIsPlay = true, betState = 0, handCards = m.Item3.ToArray(),
                        winJetton = m.Item1 == self ? r.Stake * 4 : 0L, feeJetton = 0L,
                    }).ToArray(),
                    Button = self, time = (int)DateTimeOffset.UtcNow.AddHours(-i - 1).ToUnixTimeSeconds(),
                });
            });
            s.Send(Msg(Cmd.CMD_QUERY_GAMEHISTORY, new { gameid, histories = histories.ToArray() }));
        });

        // {"cmd":32} -> leaves the room: the others at the table get the sit-down answer (cmd 29) with the seats left; the game's own
        // leave message belongs to the game's area (a handler that area registered for cmd 32 before this one still runs first).
        Handlers.TryGetValue(Cmd.CMD_ROOM_BACKLOBBY, out Handler gameLeave);
        On(Cmd.CMD_ROOM_BACKLOBBY, (s, req) =>
        {
            gameLeave?.Invoke(s, req);
            RoomLeft(s, s.Player?.RoomGameId);
            Leave(s.Player);
        });

        // {"cmd":29,"body":{"chair","roomid","takeInJetton"}} -> to everyone at the table {"cmd":29,"body":{"reason","memberlist":[RoomMember]}};
        // the player alone gets the reason when the seat is taken, out of range or the chips are more than the coins.
        On(Cmd.CMD_ROOM_SITDOWN, (s, req) =>
        {
            Player p = s.Player;
            JsonNode body = req["body"];
            int chair = Int(body?["chair"]);
            long take = Long(body?["takeInJetton"]);
            Room room = RoomOf(p);
            string reason = room == null ? "Not in a room"
                : chair < 0 || chair >= room.MaxMember ? "No such seat"
                : Members(room).Any(o => o != p && o.Seat == chair) ? "Seat taken"
                : take > p.Coin || take < room.MinCoin ? "Take-in must be between the room's minimum and your coins" : null;
            if (reason != null) { s.Send(Msg(Cmd.CMD_ROOM_SITDOWN, new { reason, memberlist = MemberList(room) })); return; }
            p.Seat = chair;
            p.Jetton = take;
            ToTable(room, null, Msg(Cmd.CMD_ROOM_SITDOWN, new { reason = "", memberlist = MemberList(room) }));
            RoomSat(s, room.GameId, chair);
        });

        // {"cmd":87,"gameid","sitNum"} (the buy-in page opened for that seat) -> {"cmd":87,"body":{"result","gameid","sitNum","coin"}}
        // (the client waits for no answer; the sit-down follows).
        On(Cmd.CMD_OPEN_INPUT_MONEY, (s, req) =>
        {
            Room room = RoomOf(s.Player);
            int sitNum = Int(req["sitNum"]);
            bool free = room != null && sitNum >= 0 && sitNum < room.MaxMember && !Members(room).Any(o => o != s.Player && o.Seat == sitNum);
            s.Send(Msg(Cmd.CMD_OPEN_INPUT_MONEY, new { result = free, gameid = Str(req["gameid"]) ?? "", sitNum, coin = s.Player?.Coin ?? 0 }));
        });

        // {"cmd":140,"body":{"isText","content"}} -> to everyone at the table {"cmd":140,"body":{"playerid","chair","isText","content"}}
        On(Cmd.CMD_ROOM_INTERACTIVE, (s, req) =>
        {
            Player p = s.Player;
            Room room = RoomOf(p);
            if (room == null) return;
            ToTable(room, null, Msg(Cmd.CMD_ROOM_INTERACTIVE, new { playerid = p.Id, chair = p.Seat, isText = Bool(req["body"]?["isText"]), content = Str(req["body"]?["content"]) ?? "" }));
        });

        // {"cmd":91} (leaving the roulette lobby) -> {"cmd":91,"isOk","inRoomId","inGameId","roomType","blindMin","blindMax"}: refused, with the
        // room, while the player is still in a room (a roulette table by the lobby's room types 2-4: 24, 36, 50 balls).
        On(Cmd.CMD_LEAVE_NUMBERGAME_LOBBY, (s, req) =>
        {
            Room r = RoomOf(s.Player);
            s.Send(new { cmd = Cmd.CMD_LEAVE_NUMBERGAME_LOBBY, isOk = r == null, inRoomId = r == null ? 0 : int.Parse(r.RoomId), inGameId = r?.GameId ?? "",
                roomType = r == null ? 0 : r.GameId == "7" ? r.Type + 2 : r.Type, blindMin = r?.Stake ?? 0, blindMax = (r?.Stake ?? 0) * 5000 });
        });

        // {"cmd":216,"content":"<gameid><text>"}: the welcome line to a player who logs in, then one to every logged-in player each 45 s.
        Handlers.TryGetValue(Cmd.CMD_LOGIN, out Handler login);
        On(Cmd.CMD_LOGIN, (s, req) =>
        {
            login?.Invoke(s, req);
            if (s.Player != null) s.Send(new { cmd = Cmd.CMD_BROADCAST, content = Marquee(news[0], s.Player) });
        });
        broadcastTimer = new Timer(_ => Broadcast(), null, TimeSpan.FromSeconds(45), TimeSpan.FromSeconds(45));
    }

    static readonly string[] news = { "0Welcome to the casino! Good luck.", "4{0} won the royal flush jackpot at Texas Hold'em!", "7{0} hit the ball at Roulette!", "17{0} won the Grand jackpot at Five Dragons!", "0Maintenance every Monday 02:00-04:00." };

    static void Broadcast()
    {
        lock (Sync)
        {
            string content = string.Format(news[Rng.Next(news.Length)], "player" + Rng.Next(100, 1000));
            foreach (Session s in Sessions.ToArray())
                if (s.Player != null) s.Send(new { cmd = Cmd.CMD_BROADCAST, content = Marquee(content, s.Player) });
        }
    }

    // The marquee's form (UIBroadcastForVertical): the game's id, then the text; a text for all games ("0") starts with as many
    // '0's as the id of the game the player is in (one in the lobby); in roulette the tag of its tables ("00": all) follows.
    static string Marquee(string news, Player p)
    {
        string at = p.RoomGameId ?? "0", id = new string(news.TakeWhile(char.IsDigit).ToArray());
        return (id == "0" ? new string('0', at.Length) : id) + (at == "7" ? "00" : "") + news.Substring(id.Length);
    }

    // The players in a room (of a game).
    public static IEnumerable<Player> Members(Room room) =>
        room == null ? Enumerable.Empty<Player>() : Accounts.Values.Where(p => p.RoomGameId == room.GameId && p.RoomId == room.RoomId);

    static IEnumerable<Player> Members(string gameid) => Accounts.Values.Where(p => p.RoomGameId == gameid && p.RoomId != null);

    public static Room RoomOf(Player p) => p == null ? null : Rooms.FirstOrDefault(r => r.GameId == p.RoomGameId && r.RoomId == p.RoomId);

    // Sends a message to every session of the players at the room's table (but one).
    public static void ToTable(Room room, Player but, object message)
    {
        var players = Members(room).Where(p => p != but).ToList();
        foreach (Session s in Sessions.ToArray())
            if (s.Player != null && players.Contains(s.Player)) s.Send(message);
    }

    // RoomMember, named as the client reads it: the seated players.
    public static object[] MemberList(Room room) =>
        Members(room).Where(p => p.Seat >= 0).OrderBy(p => p.Seat).Select(p => (object)new
        {
            id = p.Id, name = p.Name, icon = p.Icon, jetton = p.Jetton, chair = p.Seat, bReady = false, winJetton = 0L, feeJetton = 0L,
            handCards = new int[0], betState = 0, iChairId = p.Seat, bIsSet = true,
        }).ToArray();

    // cmd: the room enter's (210), or the revert's (51), which answers with the data of the room the player is in
    public static void Enter(Session s, Room room, string gameid, long takeCoin, int cmd = Cmd.CMD_ROOM_ENTER)
    {
        Player p = s.Player;
        string reason = p == null ? "Not logged in"
            : p.RoomId != null && p.RoomGameId != gameid ? "You are still in another game"
            : room == null ? "The room does not exist"
            : p.Coin < room.MinCoin && p.RoomId != room.RoomId ? "Not enough coins for this room" : null;
        bool isReconnect = reason == null && p.RoomId == room.RoomId;
        if (reason == null && !isReconnect && Members(room).Count() >= room.MaxMember && room.MaxMember == 1 && !new[] { "6", "17", "18", "19", "20", "21", "1017" }.Contains(room.GameId)) reason = "The room is full"; // the seven-poker and slot machines take watchers
        if (reason != null)
        {
            s.Send(new { cmd, reason, body = new { gameid = p?.RoomGameId ?? "" } });
            return;
        }
        if (!isReconnect)
        {
            Leave(p);
            p.RoomGameId = room.GameId;
            p.RoomId = room.RoomId;
            p.Seat = Enumerable.Range(0, room.MaxMember).Where(c => !Members(room).Any(o => o.Seat == c)).DefaultIfEmpty(-1).First();
            p.Jetton = takeCoin > 0 ? Math.Min(takeCoin, p.Coin) : p.Coin;
            p.Bets.Clear();
            ToTable(room, p, Msg(Cmd.CMD_ROOM_SITDOWN, new { reason = "", memberlist = MemberList(room) }));
        }
        s.Send(new
        {
            cmd,
            reason = "",
            body = new
            {
                gameid = room.GameId,
                roomid = room.RoomId,
                isReconnect,
                isCountDownStart = false,
                roomInfo = new
                {
                    roomId = room.RoomId, roomtype = room.Type, maxmember = room.MaxMember, fixRoomPrivate = FixRoomPrivate(room, p, s),
                    minCoin = room.MinCoin, maxCoin = room.MaxCoin, IsFast = room.IsFast, iCurNumber = Members(room).Count(), iMaxNumber = room.MaxMember,
                    iRoomType = room.Type, mFee = room.Stake,
                },
                memberlist = MemberList(room),
            },
        });
    }

    // Takes the player out of its room; the others at the table get the seats left.
    public static void Leave(Player p)
    {
        Room room = RoomOf(p);
        if (p == null || p.RoomId == null) return;
        p.RoomGameId = null;
        p.RoomId = null;
        p.Seat = -1;
        p.Jetton = 0;
        p.Bets.Clear();
        if (room != null) ToTable(room, null, Msg(Cmd.CMD_ROOM_SITDOWN, new { reason = "", memberlist = MemberList(room) }));
    }

    // One room of a room list: the room's fields under the names the games' room pages read (a dictionary: "roomtype" and
    // "roomType" both stand in it).
    static Dictionary<string, object> RoomRow(Room r)
    {
        var members = Members(r).ToList();
        string first = members.Count > 0 ? members[0].Name : "";
        return new Dictionary<string, object>
        {
            ["roomId"] = r.RoomId, ["roomtype"] = r.Type, ["roomType"] = r.Type, ["maxmember"] = r.MaxMember, ["minCoin"] = r.MinCoin, ["maxCoin"] = r.MaxCoin,
            ["IsFast"] = r.IsFast, ["iCurNumber"] = members.Count, ["iMaxNumber"] = r.MaxMember, ["iRoomType"] = r.Type, ["mFee"] = r.Stake,
            ["smallBlind"] = r.Stake, ["bigBlind"] = r.Stake * 2, ["bounder"] = r.Stake * 100,
            ["blindMin"] = r.Stake, ["blindMax"] = r.Stake * 5000, ["playerCount"] = members.Count, ["balls"] = new int[0],
            ["playerName"] = first, ["bIsCanPlay"] = members.Count < r.MaxMember, ["MinorScore"] = Game17Area.minor, ["MiniScore"] = Game17Area.mini,
            ["Blind"] = r.Stake, ["isFast"] = r.IsFast, ["ChairCount"] = members.Count(m => m.Seat >= 0),
            ["chairGender"] = Enumerable.Range(0, r.MaxMember).Select(c => members.FirstOrDefault(m => m.Seat == c) is Player m ? (int.TryParse(m.Icon, out int i) ? i : 0) : -1).ToArray(),
            ["chairName"] = Enumerable.Range(0, r.MaxMember).Select(c => members.FirstOrDefault(m => m.Seat == c)?.Name ?? "").ToArray(),
            ["nowName"] = first, ["royal"] = 0.0, ["k5"] = 0.0, ["str"] = 0.0, ["k4"] = 0.0, ["hisToday"] = new int[0], ["hisYesterday"] = new int[0],
        };
    }

    // The room's fixRoomPrivate (a JSON text) as each game's room entry reads it; a game without
    // notes gets "{}" (roomInfo fields only).
    static string FixRoomPrivate(Room r, Player p, Session s)
    {
        if (RoomPrivates.ContainsKey(r.GameId)) return RoomPrivate(s, r.GameId, r.RoomId);
        object info;
        switch (r.GameId)
        {
            case "5":
                info = new { smallStake = r.Stake, minGold = r.MinCoin, maxGold = r.MaxCoin, gameStatus = new { logicSeq = 0, gamePlayingStatus = 0, bankerChair = -1, publicCards = new int[0], potList = new long[0] } };
                break;
            default:
                info = new { };
                break;
        }
        return JsonSerializer.Serialize(info);
    }
}
