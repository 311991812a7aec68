// Stands in for game 4 (Texas hold'em): one table per room, its stake, minimum and maximum the room's. A hand
// starts when a player sits (29) with the chips it takes in and goes on while one sits; a computer player fills the table
// to two. Cards 0..51 dealt at random, the betting rounds taken in seat order (each player acts once a round), a pot per
// level of the players' bets (side pots; an uncalled rest goes back), each pot's winner, hand types and jackpot drawn at random.
// Game messages {"cmd":31,"gameid":"4","subcmd":N,"body":{"privatedata":"<json>"}}, logicSeq +1 per message.
using System.Text.Json.Nodes;
using static GameServer.Server;

namespace GameServer;

public static class Game4Area
{
    const string Id = "4";
    const int TurnMs = 15000, BotMs = 1000, NextHandMs = 6000, Chairs = 5;

    class Hand
    {
        public int Chair;
        public Player P;        // null: a computer player
        public string PlayerId, Name;
        public long BotChips = 100000;
        public int[] Cards;
        public long RoundBet, Total;
        public bool Folded, Acted;
        // a player's chips at the table (taken in through 29); the coins follow them
        public long Chips { get => P != null ? P.Jetton : BotChips; set { if (P != null) { P.Coin += value - P.Jetton; P.Jetton = value; } else BotChips = value; } }
    }

    class Table
    {
        public string Room;
        public long Stake = 100;
        public int Seq, Banker = -1, Turn, Street, Token;
        public bool Playing, InHand;   // Playing: hands follow one another; InHand: a hand is being played
        public List<Hand> Hands = new List<Hand>();
        public List<int> Deck = new List<int>(), Board = new List<int>();
        public long Pot, RoundBet;
    }

    static readonly Dictionary<string, Table> tables = new Dictionary<string, Table>();
    // The players who took their seat through 29 (and have not stood up): the others watch.
    static readonly HashSet<Player> sat = new HashSet<Player>();

    static Table Get(string room)
    {
        if (!tables.TryGetValue(room ?? "", out Table t))
            tables[room ?? ""] = t = new Table { Room = room ?? "", Stake = RoomOf(room)?.Stake ?? 100 };
        return t;
    }

    public static void Register()
    {
        // Room enter: FixRoomTexasInfo {smallStake, minGold, maxGold, gameStatus{logicSeq, gamePlayingStatus, bankerChair, publicCards, potList}}.
        // A player enters watching: the seat the lobby gave is taken back unless taken through 29 before (a reconnect).
        RoomPrivates[Id] = (s, room) => { if (!sat.Contains(s.Player)) s.Player.Seat = -1; return RoomPrivate(room); };
        // A seat taken (29): a hand starts if none is on.
        RoomSats[Id] = (s, chair) =>
        {
            s.Player.Seat = chair;
            sat.Add(s.Player);
            Table t = Get(s.Player.RoomId);
            if (!t.Playing) { t.Playing = true; After(1000, () => Start(t)); }
        };
        // Leaving (32): the player's hand is folded.
        RoomLefts[Id] = s => StandUp(s, "");

        // subcmd 1 CS_SUBS_BET {betState 4 check, 5 call, 7 raise, 8 all-in, 9 fold; betJetton} -> 6 BET_RES to the table.
        OnGame(Id, 1, (s, req) =>
        {
            JsonNode data = PrivateData(req);
            Table t = Get(s.Player?.RoomId);
            Hand h = t.InHand && t.Turn < t.Hands.Count ? t.Hands[t.Turn] : null;
            if (h == null || h.P != s.Player || h.Acted) return;
            Act(t, h, Int(data["betState"]), Long(data["betJetton"]));
        });
        // subcmd 2 CS_SUBS_STANDUP {} -> 10 SC_SUBS_STANDUP {iChair, reason} to the table.
        OnGame(Id, 2, (s, req) => StandUp(s, ""));
    }

    static Room RoomOf(string room) => LobbyArea.Rooms.FirstOrDefault(r => r.GameId == Id && r.RoomId == room);

    public static string RoomPrivate(string room)
    {
        Table t = Get(room);
        return Json(new
        {
            smallStake = t.Stake,
            minGold = RoomOf(room)?.MinCoin ?? 0,
            maxGold = RoomOf(room)?.MaxCoin ?? 0,
            gameStatus = new { logicSeq = t.Seq, gamePlayingStatus = t.InHand ? 1 : 0, bankerChair = t.Banker, publicCards = t.Board.ToArray(), potList = PotList(t) },
        });
    }

    static void Send(Table t, int subcmd, Func<Session, object> body)
    {
        t.Seq++;
        foreach (Session x in InRoom(Id, t.Room)) x.Send(GameData(Id, subcmd, body(x)));
    }

    static void Send(Table t, int subcmd, object body) => Send(t, subcmd, x => body);

    static void Start(Table t)
    {
        var seated = InRoom(Id, t.Room).Select(x => x.Player).Where(p => p.Seat >= 0).Distinct().ToList();
        if (seated.Count == 0) { t.Playing = false; return; }
        t.Hands = seated.Select(p => new Hand { Chair = p.Seat, P = p, PlayerId = p.Id, Name = p.Name }).ToList();
        for (int c = 0; t.Hands.Count < 2 && c < Chairs; c++)
            if (!t.Hands.Any(h => h.Chair == c)) t.Hands.Add(new Hand { Chair = c, PlayerId = "bot" + c, Name = "Bot " + c });
        t.Hands = t.Hands.OrderBy(h => h.Chair).ToList();
        // the computer player shows at its seat: the seats to the table (29) with it
        var members = t.Hands.Select(h => new { id = h.PlayerId, name = h.Name, icon = "0", jetton = h.Chips, chair = h.Chair, bIsSet = true }).ToArray();
        if (t.Hands.Any(h => h.P == null)) foreach (Session x in InRoom(Id, t.Room)) x.Send(Msg(Cmd.CMD_ROOM_SITDOWN, new { reason = "", memberlist = members }));
        t.InHand = true;
        t.Deck = Enumerable.Range(0, 52).OrderBy(_ => Rng.Next()).ToList();
        t.Board.Clear();
        t.Pot = 0;
        t.Street = 0;
        int bankerIndex = (t.Hands.FindIndex(h => h.Chair > t.Banker) + t.Hands.Count) % t.Hands.Count;
        t.Banker = t.Hands[bankerIndex].Chair;
        foreach (Hand h in t.Hands) h.Cards = new[] { Draw(t), Draw(t) };
        // 3 GAME_START {bankerChair, playChairs}; the blinds (6 BET_RES, states 1 and 2); 4 SEND_HAND_CARD (each its own cards).
        Send(t, 3, new { logicSeq = t.Seq + 1, bankerChair = t.Banker, playChairs = t.Hands.Select(h => h.Chair).ToArray() });
        t.RoundBet = 0;
        foreach (Hand h in t.Hands) { h.RoundBet = 0; h.Total = 0; h.Folded = false; h.Acted = false; }
        for (int i = 1; i <= 2; i++)
        {
            Hand blind = t.Hands[(bankerIndex + i) % t.Hands.Count];
            long amount = Put(t, blind, t.Stake * i);
            Send(t, 6, new { logicSeq = t.Seq + 1, iChair = blind.Chair, betState = i, betJetton = amount, leftJetton = blind.Chips });
        }
        if (t.Hands.Any(h => h.P != null)) SendCoins(t);
        Send(t, 4, x => new { logicSeq = t.Seq, cardList = t.Hands.FirstOrDefault(h => h.P == x.Player)?.Cards ?? new int[0] });
        t.Turn = (bankerIndex + 3) % t.Hands.Count;
        Notice(t);
    }

    static int Draw(Table t) { int c = t.Deck[0]; t.Deck.RemoveAt(0); return c; }

    // The chips put in: the amount, or what the player has left.
    static long Put(Table t, Hand h, long amount)
    {
        amount = Math.Max(0, Math.Min(amount, h.Chips));
        h.Chips -= amount;
        h.RoundBet += amount;
        h.Total += amount;
        t.Pot += amount;
        t.RoundBet = Math.Max(t.RoundBet, h.RoundBet);
        return amount;
    }

    // The pots by the levels of the bets of the players who did not fold (the main pot first).
    static List<(long Amount, List<Hand> Players)> Pots(Table t) => Pot.ByLevel(t.Hands, t.Pot, h => h.Folded, h => h.Total);

    static long[] PotList(Table t) => Pots(t).Select(p => p.Amount).DefaultIfEmpty(t.Pot).ToArray();

    // The next player who has not acted this round gets its turn (5 NOTICE_BET); a round done goes on to the next street.
    static void Notice(Table t)
    {
        if (t.Hands.Count(h => !h.Folded) <= 1) { Finish(t); return; }
        for (int i = 0; i < t.Hands.Count; i++)
        {
            int index = (t.Turn + i) % t.Hands.Count;
            Hand h = t.Hands[index];
            if (h.Folded || h.Acted) continue;
            t.Turn = index;
            int token = ++t.Token;
            long call = t.RoundBet - h.RoundBet;
            Send(t, 5, new { logicSeq = t.Seq + 1, iCharId = h.Chair, iChair = h.Chair, remaindSec = TurnMs / 1000, bShowCheck = call == 0, callValue = Math.Min(call, h.Chips), minRaise = Math.Max(call * 2, t.Stake * 2), iAllInVal = h.Chips });
            if (h.P == null) After(BotMs, () => { if (t.Token == token) Act(t, h, call == 0 ? 4 : 5, call); });
            else After(TurnMs, () => { if (t.Token == token) Act(t, h, call == 0 ? 4 : 9, 0); });
            return;
        }
        NextStreet(t);
    }

    static void Act(Table t, Hand h, int state, long jetton)
    {
        t.Token++;
        long call = t.RoundBet - h.RoundBet;
        long amount = state switch { 5 => call, 7 => Math.Max(jetton, call), 8 => h.Chips, _ => 0 };
        if (state == 4 && call > 0) state = 9;
        if (state == 9) h.Folded = true;
        amount = Put(t, h, amount);
        bool raised = amount > call;
        h.Acted = true;
        if (raised) foreach (Hand o in t.Hands) if (o != h) o.Acted = false;
        Send(t, 6, new { logicSeq = t.Seq + 1, iChair = h.Chair, betState = state, betJetton = amount, leftJetton = h.Chips });
        if (h.P != null) SendCoin(h.P);
        t.Turn = (t.Turn + 1) % t.Hands.Count;
        Notice(t);
    }

    // The uncalled rest of the highest bet goes back to its player.
    static void ReturnRest(Table t)
    {
        Hand top = t.Hands.OrderByDescending(h => h.Total).First();
        long rest = top.Total - t.Hands.Where(h => h != top).Select(h => h.Total).DefaultIfEmpty(0).Max();
        if (rest > 0) { top.Total -= rest; top.Chips += rest; t.Pot -= rest; }
    }

    // 8 UPDATE_POTLIST, then 7 SEND_PUBLIC_CARD (3, 4, 5 cards), or the result after the fourth round.
    static void NextStreet(Table t)
    {
        ReturnRest(t);
        Send(t, 8, new { logicSeq = t.Seq + 1, potList = PotList(t) });
        t.Street++;
        if (t.Street == 4 || t.Hands.Count(h => !h.Folded && h.Chips > 0) <= 1) { Finish(t); return; }
        t.Board.AddRange(Enumerable.Range(0, t.Street == 1 ? 3 : 1).Select(_ => Draw(t)));
        Send(t, 7, new { logicSeq = t.Seq + 1, cardList = t.Board.ToArray() });
        t.RoundBet = 0;
        foreach (Hand h in t.Hands) { h.RoundBet = 0; h.Acted = h.Chips == 0; }
        t.Turn = (t.Hands.FindIndex(h => h.Chair == t.Banker) + 1) % t.Hands.Count;
        Notice(t);
    }

    // 9 COMP_CARDS_RES: the uncalled rest of the highest bet goes back; the hands that did not fold are ranked at random (hand types
    // to match) and each pot goes to the best hand among its players.
    static void Finish(Table t)
    {
        t.Token++;
        t.InHand = false;
        while (t.Board.Count < 5) t.Board.Add(Draw(t));
        ReturnRest(t);
        // The ranking is drawn at random in this stub: no hand is evaluated, unlike hold'em rules,
        // where each pot goes to the best five-card hand made from a player's two cards and the
        // five on the board.
        var live = t.Hands.Where(h => !h.Folded).OrderBy(_ => Rng.Next()).ToList();
        int[] types = Enumerable.Range(1, 10).OrderBy(_ => Rng.Next()).Take(live.Count).OrderByDescending(x => x).ToArray();
        var won = t.Hands.ToDictionary(h => h, h => 0L);
        var pots = Pots(t).Select(pot => (pot.Amount, pot.Players, Winner: pot.Players.OrderBy(live.IndexOf).First())).ToList();
        foreach (var pot in pots) { pot.Winner.Chips += pot.Amount; won[pot.Winner] += pot.Amount; }
        // the jackpot, drawn for the main pot's winner now and then (a hand in 5000), paid on top of the pot
        Hand winner = pots.Select(pot => pot.Winner).FirstOrDefault();
        long jackpot = winner != null && Rng.Next(5000) == 0 ? t.Stake * 1000L : 0;
        if (winner != null) winner.Chips += jackpot;
        // The five cards shown are picked at random from the player's seven here, not the best
        // five, so they need not match the cardType sent with them.
        object Cmp(Hand h) => new
        {
            CharId = h.Chair,
            playerid = h.PlayerId,
            holeCards = h.Cards,
            cardList = h.Cards.Concat(t.Board).OrderBy(_ => Rng.Next()).Take(5).ToArray(),
            cardType = types[live.IndexOf(h)],
            winJetton = won[h],
            totalJetton = h.Chips,
            feeJetton = 0L,
        };
        Send(t, 9, new
        {
            logicSeq = t.Seq + 1,
            AllPlayerCmpRes = live.Select(Cmp).ToArray(),
            GameResult = pots.Select(pot => new { CmpPlayerList = pot.Players.Select(Cmp).ToArray(), WinnerList = new[] { pot.Winner.Chair }, potJetton = pot.Amount, winNoticeType = 1 }).ToArray(),
            AllJackpotWinRes = jackpot > 0 ? new object[] { new { CharId = winner.Chair, winJetton = jackpot } } : new object[0],
        });
        SendCoins(t);
        t.Pot = 0;
        After(NextHandMs, () => Start(t));
    }

    static void SendCoins(Table t)
    {
        foreach (Hand h in t.Hands) if (h.P != null) SendCoin(h.P);
    }

    // The player stands up (or leaves): its hand folds, 10 STANDUP {iChair, reason} to the table.
    static void StandUp(Session s, string reason)
    {
        Player p = s.Player;
        if (p == null || p.Seat < 0) return;
        Table t = Get(p.RoomId);
        int chair = p.Seat;
        Send(t, 10, new { logicSeq = t.Seq + 1, iChair = chair, reason });
        p.Seat = -1;
        sat.Remove(p);
        Hand h = t.Hands.FirstOrDefault(x => x.P == p);
        if (h == null || !t.InHand || h.Folded) return;
        h.Folded = true;
        h.Acted = true;
        if (t.Hands.IndexOf(h) == t.Turn) { t.Token++; t.Turn = (t.Turn + 1) % t.Hands.Count; Notice(t); }
        else if (t.Hands.Count(x => !x.Folded) <= 1) Finish(t);
    }
}
