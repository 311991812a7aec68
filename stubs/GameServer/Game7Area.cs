// Stands in for game 7 (roulette 24/36/50) and game 12 (roulette 0-36): one table per room
// running rounds on a timer while anyone is in it: 7 start (bets open), 8 stop, 9 dealing, 10 result (the ball
// drawn at random, each player's bets paid). Bets are kept per player: unconfirmed until confirmed (subcmd 2),
// when the coins are taken. Game messages {"cmd":31,"gameid":"7","subcmd":N,"body":{"privatedata":"<json>"}}.
using System.Text.Json.Nodes;
using static GameServer.Server;

namespace GameServer;

public static class Game7Area
{
    const int BetMs = 20000, StopMs = 3000, DealMs = 5000, ResultMs = 6000;
    // Per room type (0 T24, 1 T36, 2 T50): the odds by enOdds (straight, red/black, small/big, even/odd, dozen,
    // 2 to 1, head, big even/odd, small even/odd); 0 where the table has no such spot.
    static readonly float[][] odds =
    {
        new float[] { 22, 1, 1, 1, 0, 2, 0, 3, 3 },
        new float[] { 35, 1, 1, 1, 2, 2, 0, 0, 0 },
        new float[] { 48, 0, 1, 1, 0, 0, 4, 3, 3 },
    };
    static readonly long[] blindShow = { 1, 5, 10, 50, 100 };   // the chips, in the room's stake
    static readonly int[] red24 = { 1, 3, 5, 7, 9, 12, 14, 16, 18, 19, 21, 23 };
    static readonly int[] red36 = { 1, 3, 5, 7, 9, 12, 14, 16, 18, 19, 21, 23, 25, 27, 30, 32, 34, 36 };
    static readonly int[] red50 = { 1, 3, 5, 7, 9, 10, 12, 14, 16, 18, 21, 23, 25, 27, 29, 30, 32, 34, 36, 38, 41, 43, 45, 47, 49 };

    class Bet { public int betType; public int betStart; public long betCount; public long winJetton; }

    class Seat
    {
        public List<Bet> NotSure = new List<Bet>(), Confirmed = new List<Bet>(), Last = new List<Bet>();
        public List<Bet> Added = new List<Bet>();   // the unconfirmed bets in the order placed (undo takes the last)
    }

    class Record { public long periode; public string type; public long amount; public long finalJetton; public int historyUniqueId; public string gameId; public int roomType; public int ball; public Bet[] bets; }

    class Table
    {
        public string Game, Room;
        public int Type, Seq, Status, Round, Ball;
        public long Stake;          // the room's: the chips and the limits follow it
        public long UniqueId = DateTime.Now.Ticks / 10000000 % 100000000;
        public bool Running;
        public DateTime PhaseEnd;
        public int PhaseMs;
        public Dictionary<Player, Seat> Seats = new Dictionary<Player, Seat>();
        public List<int> Balls = new List<int>();
        public Dictionary<Player, object> LastResults = new Dictionary<Player, object>();
    }

    static readonly Dictionary<string, Table> tables = new Dictionary<string, Table>();
    static readonly Dictionary<Player, List<Record>> history = new Dictionary<Player, List<Record>>();
    static int nextRecord = 1;

    // The room type of a game-7 room (0 24 balls, 1 36, 2 50): the lobby's room type (game 12: 36).
    public static int RoomType(string gameid, string roomid) =>
        gameid == "12" ? 1 : LobbyArea.Rooms.FirstOrDefault(r => r.GameId == gameid && r.RoomId == roomid)?.Type ?? 0;

    static Table Get(string game, string room)
    {
        string key = game + "/" + room;
        if (!tables.TryGetValue(key, out Table t)) tables[key] = t = new Table { Game = game, Room = room ?? "", Type = RoomType(game, room),
            Stake = LobbyArea.Rooms.FirstOrDefault(r => r.GameId == game && r.RoomId == room)?.Stake ?? 100 };
        return t;
    }

    public static void Register()
    {
        foreach (string id in new[] { "7", "12" }) Register(id);
    }

    static void Register(string id)
    {
        // Room enter: PveRoomRouletteInfo; the table's rounds start with the first player in.
        RoomPrivates[id] = (s, room) =>
        {
            Table t = Get(id, room);
            if (!t.Running) { t.Running = true; After(500, () => Phase(t, 1)); }   // after the enter answer
            return RoomPrivate(t, s.Player);
        };
        // Leaving (32): the unconfirmed bets drop; 12 {levelPlayerId, result, jetton, reason} to the player.
        RoomLefts[id] = s =>
        {
            Table t = Get(id, s.Player.RoomId);
            if (t.Seats.TryGetValue(s.Player, out Seat seat)) { seat.NotSure.Clear(); seat.Added.Clear(); }
            s.Send(GameData(id, 12, new { levelPlayerId = s.Player.Id, result = true, jetton = s.Player.Coin, reason = "0" }));
        };

        // 1 {betType, betStart, betCount} -> 1 {logicSeq, playerid, bet, totalJetton} or 13 {logicSeq, errorMsg}.
        OnGame(id, 1, (s, req) =>
        {
            if (!Find(s, id, out Table t, out Seat seat)) return;
            JsonNode data = PrivateData(req);
            var bet = new Bet { betType = Int(data["betType"]), betStart = Int(data["betStart"]), betCount = Long(data["betCount"]) };
            long spot = seat.NotSure.Concat(seat.Confirmed).Where(b => b.betType == bet.betType && b.betStart == bet.betStart).Sum(b => b.betCount) + bet.betCount;
            string error = t.Status != 1 ? "No more bets"
                : bet.betCount <= 0 || bet.betType < 0 || bet.betType > 8 || odds[t.Type][bet.betType] == 0 ? "Bet not allowed"
                : spot < MinOf(t, bet.betType) || spot > MaxOf(t, bet.betType) ? $"Bet {MinOf(t, bet.betType)} - {MaxOf(t, bet.betType)}"
                : seat.NotSure.Sum(b => b.betCount) + bet.betCount > s.Player.Coin ? "Not enough coins" : null;
            if (error != null) { s.Send(GameData(id, 13, new { logicSeq = t.Seq, errorMsg = error })); return; }
            Add(seat.NotSure, bet);
            seat.Added.Add(bet);
            s.Send(GameData(id, 1, new { logicSeq = t.Seq, playerid = s.Player.Id, bet, totalJetton = s.Player.Coin }));
        });
        // 2 confirm -> 2 {logicSeq, playerid, betConfirm} to everyone at the table; the coins are taken now.
        OnGame(id, 2, (s, req) =>
        {
            if (!Find(s, id, out Table t, out Seat seat) || t.Status != 1) return;
            long sum = seat.NotSure.Sum(b => b.betCount);
            if (sum > s.Player.Coin) { s.Send(GameData(id, 13, new { logicSeq = t.Seq, errorMsg = "Not enough coins" })); return; }
            Bet[] confirm = seat.NotSure.ToArray();
            s.Player.Coin -= sum;
            foreach (Bet b in confirm) Add(seat.Confirmed, b);
            seat.NotSure.Clear();
            seat.Added.Clear();
            foreach (Session x in InRoom(id, t.Room)) x.Send(GameData(id, 2, new { logicSeq = t.Seq, playerid = s.Player.Id, betConfirm = confirm }));
            SendCoin(s.Player);
        });
        // 3 undo -> 3 {logicSeq, playerid, newBetLists: the unconfirmed bets left}.
        OnGame(id, 3, (s, req) =>
        {
            if (!Find(s, id, out Table t, out Seat seat)) return;
            if (seat.Added.Count > 0)
            {
                Bet last = seat.Added[^1];
                seat.Added.RemoveAt(seat.Added.Count - 1);
                Bet spot = seat.NotSure.First(b => b.betType == last.betType && b.betStart == last.betStart);
                spot.betCount -= last.betCount;
                if (spot.betCount <= 0) seat.NotSure.Remove(spot);
            }
            s.Send(GameData(id, 3, new { logicSeq = t.Seq, playerid = s.Player.Id, newBetLists = seat.NotSure.ToArray() }));
        });
        // 4 clear -> 4 {logicSeq, playerid}.
        OnGame(id, 4, (s, req) =>
        {
            if (!Find(s, id, out Table t, out Seat seat)) return;
            seat.NotSure.Clear();
            seat.Added.Clear();
            s.Send(GameData(id, 4, new { logicSeq = t.Seq, playerid = s.Player.Id }));
        });
        // 5 repeat last round's confirmed bets / 6 double the unconfirmed bets -> {logicSeq, playerid, errorMsg, newBetLists}.
        OnGame(id, 5, (s, req) => Replace(s, id, 5, seat => seat.Last.Select(b => new Bet { betType = b.betType, betStart = b.betStart, betCount = b.betCount })));
        OnGame(id, 6, (s, req) => Replace(s, id, 6, seat => seat.NotSure.Select(b => new Bet { betType = b.betType, betStart = b.betStart, betCount = b.betCount * 2 })));
        // 14 the player's record -> 14 {his:[{periode, type "BET"/"WIN", amount, finalJetton, historyUniqueId, gameId, roomType}]}.
        OnGame(id, 14, (s, req) =>
        {
            var his = s.Player == null || !history.TryGetValue(s.Player, out var list) ? new List<Record>() : list;
            s.Send(GameData(id, 14, new { his = his.TakeLast(50).Select(r => new { r.periode, r.type, r.amount, r.finalJetton, r.historyUniqueId, r.gameId, r.roomType }).ToArray() }));
        });
        // 15 {historyUniqueId} -> 15 {gameId, ball, betLists}.
        OnGame(id, 15, (s, req) =>
        {
            int wanted = Int(PrivateData(req)["historyUniqueId"]);
            Record r = s.Player != null && history.TryGetValue(s.Player, out var list) ? list.FirstOrDefault(x => x.historyUniqueId == wanted) : null;
            s.Send(GameData(id, 15, new { gameId = r?.gameId ?? id, ball = r?.ball ?? 0, betLists = r?.bets ?? new Bet[0] }));
        });
    }

    static long MinOf(Table t, int betType) => (betType == 0 ? 1 : 5) * t.Stake;
    static long MaxOf(Table t, int betType) => (betType == 0 ? 500 : 5000) * t.Stake;

    static bool Find(Session s, string id, out Table t, out Seat seat)
    {
        t = null;
        seat = null;
        if (s.Player == null || s.Player.RoomGameId != id) return false;
        t = Get(id, s.Player.RoomId);
        if (!t.Seats.TryGetValue(s.Player, out seat)) t.Seats[s.Player] = seat = new Seat();
        return true;
    }

    static void Add(List<Bet> bets, Bet bet)
    {
        Bet same = bets.FirstOrDefault(b => b.betType == bet.betType && b.betStart == bet.betStart);
        if (same != null) same.betCount += bet.betCount;
        else bets.Add(new Bet { betType = bet.betType, betStart = bet.betStart, betCount = bet.betCount });
    }

    static void Replace(Session s, string id, int subcmd, Func<Seat, IEnumerable<Bet>> make)
    {
        if (!Find(s, id, out Table t, out Seat seat)) return;
        var bets = make(seat).ToList();
        string error = t.Status != 1 ? "No more bets"
            : bets.Sum(b => b.betCount) > s.Player.Coin ? "Not enough coins"
            : bets.Any(b => b.betCount > MaxOf(t, b.betType)) ? "Over the limit" : "";
        if (error == "")
        {
            seat.NotSure = bets;
            seat.Added = bets.ToList();
        }
        s.Send(GameData(id, subcmd, new { logicSeq = t.Seq, playerid = s.Player.Id, errorMsg = error, newBetLists = error == "" ? bets.ToArray() : new Bet[0] }));
    }

    static string RoomPrivate(Table t, Player p)
    {
        Seat seat = p != null && t.Seats.TryGetValue(p, out Seat x) ? x : new Seat();
        int remain = Math.Max(0, (int)(t.PhaseEnd - DateTime.Now).TotalMilliseconds);
        object last = p != null && t.LastResults.TryGetValue(p, out object r) ? r : null;
        return Json(new
        {
            blindMin = MinOf(t, 0),
            blindMax = MaxOf(t, 1),
            blindShow = blindShow.Select(b => b * t.Stake).ToArray(),
            blindMinLists = Enumerable.Range(0, 9).Select(i => MinOf(t, i)).ToArray(),
            blindMaxLists = Enumerable.Range(0, 9).Select(i => MaxOf(t, i)).ToArray(),
            odds = odds[t.Type],
            gameStatus = new
            {
                gameStatus = t.Status,
                logicSeq = t.Seq,
                gameUniqueId = t.UniqueId.ToString(),
                nowPlayer = new { playerid = p?.Id ?? "", playerNickName = p?.Name ?? "", jetton = p?.Coin ?? 0, notSureBetList = seat.NotSure.ToArray(), confirmBetLists = seat.Confirmed.ToArray() },
                allConfirmBetLists = t.Seats.Values.SelectMany(v => v.Confirmed).ToArray(),
                bigBallList = BallList(t),
                lastResult = t.Status == 4 ? last : null,
                curOpAllSce = t.PhaseMs,
                curOpRemainSec = remain,
                vedioAddress = Video(t),
            },
        });
    }

    static string Video(Table t) => $"http://127.0.0.1:{Port}/live/{t.Game}-{t.Room}";

    static object BallList(Table t) => new
    {
        balls = t.Balls.TakeLast(100).ToArray(),
        evenLists = new[] { t.Balls.Count(b => b % 2 == 0), t.Balls.Count(b => b % 2 == 1) },
        bigLists = new[] { t.Balls.Count(b => b % 50 <= Mid(t)), t.Balls.Count(b => b % 50 > Mid(t)) },   // the 50-ball table's 50 is its 0
    };

    static int Mid(Table t) => t.Type == 0 ? 12 : t.Type == 1 ? 18 : 25;

    static void Broadcast(Table t, int subcmd, object body)
    {
        foreach (Session x in InRoom(t.Game, t.Room)) x.Send(GameData(t.Game, subcmd, body));
    }

    // The round's phases: 1 bets open (7), 2 stop (8), 3 dealing (9), 4 result (10); then again while anyone is in the room.
    static void Phase(Table t, int status)
    {
        int round = ++t.Round;
        t.Status = status;
        t.PhaseMs = status switch { 1 => BetMs, 2 => StopMs, 3 => DealMs, _ => ResultMs };
        t.PhaseEnd = DateTime.Now.AddMilliseconds(t.PhaseMs);
        t.Seq++;
        if (status == 1)
        {
            if (InRoom(t.Game, t.Room).Length == 0) { t.Running = false; t.Status = 0; return; }
            t.UniqueId++;
            foreach (Seat seat in t.Seats.Values) { seat.Confirmed.Clear(); seat.NotSure.Clear(); seat.Added.Clear(); }
            t.LastResults.Clear();
            Broadcast(t, 7, new { logicSeq = t.Seq, gameUniqueId = t.UniqueId.ToString(), waitTime = BetMs, vedioAddress = Video(t) });
        }
        else if (status == 2 || status == 3)
        {
            foreach (Seat seat in t.Seats.Values) { seat.NotSure.Clear(); seat.Added.Clear(); }
            Broadcast(t, status == 2 ? 8 : 9, new { logicSeq = t.Seq, gameStatus = status, gameUniqueId = t.UniqueId.ToString() });
        }
        else Result(t);
        After(t.PhaseMs, () => { if (t.Round == round) Phase(t, status % 4 + 1); });
    }

    // 10 {logicSeq, ball, nowPlayer{playerid, nickName, confirmBet, bet, totalJetton (before the wins), winLose}, winBet[], bigBallList} to each player.
    static void Result(Table t)
    {
        int max = t.Type == 0 ? 24 : t.Type == 1 ? 36 : 50;
        t.Ball = t.Game == "12" ? Rng.Next(0, 37) : Rng.Next(1, max + 1);
        t.Balls.Add(t.Ball);
        var players = InRoom(t.Game, t.Room).Select(x => x.Player).Distinct();
        foreach (Player p in players)
        {
            if (!t.Seats.TryGetValue(p, out Seat seat)) seat = t.Seats[p] = new Seat();
            long confirmed = seat.Confirmed.Sum(b => b.betCount);
            var paid = seat.Confirmed.Select(b => new Bet { betType = b.betType, betStart = b.betStart, betCount = b.betCount, winJetton = Wins(t, b) ? b.betCount + (long)(b.betCount * odds[t.Type][b.betType]) : 0 }).ToArray();
            var wins = paid.Where(b => b.winJetton > 0).ToArray();
            long won = wins.Sum(b => b.winJetton);
            long before = p.Coin;
            p.Coin += won;
            if (confirmed > 0)
            {
                seat.Last = seat.Confirmed.ToList();
                if (!history.ContainsKey(p)) history[p] = new List<Record>();
                history[p].Add(new Record { periode = t.UniqueId, type = "BET", amount = confirmed, finalJetton = before, historyUniqueId = nextRecord++, gameId = t.Game, roomType = t.Type, ball = t.Ball, bets = paid });
                if (won > 0) history[p].Add(new Record { periode = t.UniqueId, type = "WIN", amount = won, finalJetton = p.Coin, historyUniqueId = nextRecord++, gameId = t.Game, roomType = t.Type, ball = t.Ball, bets = wins });
            }
            var result = new
            {
                logicSeq = t.Seq,
                ball = t.Ball,
                nowPlayer = new { playerid = p.Id, nickName = p.Name, confirmBet = confirmed, bet = confirmed, totalJetton = before, winLose = won - confirmed },
                winBet = wins,
                bigBallList = BallList(t),
            };
            t.LastResults[p] = result;
            foreach (Session x in InRoom(t.Game, t.Room).Where(x => x.Player == p)) x.Send(GameData(t.Game, 10, result));
            if (won > 0) SendCoin(p);
        }
    }

    // A bet wins when the ball falls in the same class as its betStart (one number of the class, as the client's
    // UIGame7Config places the numbers); game 12 sends the class itself (dozen 0-2, odd 1/even 0, red 0/black 1, small 0/big 1).
    // The 50-ball table's 50 is its 0 (the client shows it so, small, even and of the first head).
    static bool Wins(Table t, Bet b)
    {
        int ball = t.Ball % 50, n = b.betStart, mid = Mid(t);
        if (b.betType == 0) return n == ball || (t.Type == 2 && n % 50 == ball);
        if (t.Ball == 0) return false;
        if (t.Game == "12")
        {
            return b.betType switch
            {
                1 => (Red(t, ball) ? 0 : 1) == n,
                2 => (ball > mid ? 1 : 0) == n,
                3 => ball % 2 == n,
                4 => (ball - 1) / 12 == n,
                _ => false,
            };
        }
        return b.betType switch
        {
            1 => Red(t, ball) == Red(t, n) && Color(t, ball) != 0,
            2 => (ball <= mid) == (n <= mid),
            3 => ball % 2 == n % 2,
            4 => t.Type == 1 && (ball - 1) / 12 == (n - 1) / 12,
            5 => t.Type != 2 && ball % 3 == n % 3,
            6 => t.Type == 2 && Head(ball) == Head(n),
            7 => ball > mid && n > mid && ball % 2 == n % 2,
            8 => ball <= mid && n <= mid && ball % 2 == n % 2,
            _ => false,
        };
    }

    static int Head(int n) => n == 50 ? 0 : n / 10;

    static bool Red(Table t, int n) => (t.Type == 0 ? red24 : t.Type == 1 ? red36 : red50).Contains(n);

    // 1 red, 2 black/blue, 0 neither.
    static int Color(Table t, int n) => Red(t, n) ? 1 : t.Type == 2 || n <= (t.Type == 0 ? 24 : 36) ? 2 : 0;
}
