// Stands in for the Point game (issue 14): the domino QiuQiu table of game 5 on the 3D table (its buy-jackpot panel
// listens on gameid "5"; the client's packages know no other id for it), DominoProto over game messages
// {"cmd":31,"gameid":"5","subcmd":N,"body":{"privatedata":"<json>"}}, logicSeq +1 per message. One table per room; a
// hand starts when a player sits (29) and goes on while one sits; a computer player fills the table to two. Dominoes
// up*10+down (up <= down) dealt at random, 3 then the 4th; a betting round after each, in seat order; the winner drawn
// at random among those who did not fold.
using System.Text.Json.Nodes;
using static GameServer.Server;

namespace GameServer;

public static class PointArea
{
    const string Id = "5";
    const int SmallStake = 100, TurnMs = 15000, BotMs = 800, NextHandMs = 6000;
    const int Check = 3, Call = 4, Bet = 5, Raise = 6, AllIn = 7, Fold = 8;
    static readonly int[] Dominoes = Enumerable.Range(0, 7).SelectMany(a => Enumerable.Range(a, 7 - a).Select(b => a * 10 + b)).ToArray();

    class Hand
    {
        public int Chair;
        public Player P;        // null: a computer player
        public string PlayerId, Name;
        public long BotChips = 100000;
        public List<int> Cards = new List<int>();
        public long RoundBet, Total;
        public bool Folded, Acted;
        public long Chips { get => P != null ? P.Jetton : BotChips; set { if (P != null) { P.Coin += value - P.Jetton; P.Jetton = value; } else BotChips = value; } }
    }

    class Table
    {
        public string Room;
        public int Seq, Banker = -1, Turn, Round, Token, Status;
        public bool Playing, InHand;
        public List<Hand> Hands = new List<Hand>();
        public List<int> Deck = new List<int>();
        public long Pot, RoundBet, Stake = SmallStake;
        public List<object> Report = new List<object>();
    }

    static readonly Dictionary<string, Table> tables = new Dictionary<string, Table>();

    static Table Get(string room)
    {
        if (!tables.TryGetValue(room ?? "", out Table t)) tables[room ?? ""] = t = new Table { Room = room ?? "" };
        return t;
    }

    public static void Register()
    {
        // Room enter: FixRoomTexasInfo {smallStake, minGold, maxGold (the lobby's room), buyjackpot1..3, gameStatus SC_SUBS_GAME_STATUS}.
        RoomPrivates[Id] = (s, room) => RoomPrivate(room);
        // A seat taken (29): a hand starts if none is on.
        RoomSats[Id] = (s, chair) =>
        {
            Table t = Get(s.Player.RoomId);
            if (!t.Playing) { t.Playing = true; After(1000, () => Start(t)); }
        };
        // Leaving (32): the player stands up first.
        RoomLefts[Id] = s => StandUp(s, "");

        // sub 1 CS_SUBS_BET {betState, betJetton} -> SC_SUBS_BET_RES on sub 1 (2 a check, 3 a fold) to the table.
        OnGame(Id, 1, (s, req) =>
        {
            JsonNode data = PrivateData(req);
            Table t = Get(s.Player?.RoomId);
            Hand h = t.InHand && t.Turn < t.Hands.Count ? t.Hands[t.Turn] : null;
            if (h == null || h.P != s.Player || h.Acted) return;
            Act(t, h, Int(data["betState"]), Long(data["betJetton"]));
        });
        // sub 6 CS_SUBS_BUY_JACKPOT {jackpotVal} -> {result, jackpotVal}: one of the room's three values, or 0 (none).
        OnGame(Id, 6, (s, req) =>
        {
            int val = Int(PrivateData(req)["jackpotVal"]);
            s.Send(GameData(Id, 6, new { result = val == 0 || Array.IndexOf(JackpotValues, val) >= 0, jackpotVal = val }));
        });
        // sub 9 CS_SUBS_PRE_SELECTION {preSelectIndex} -> the same back.
        OnGame(Id, 9, (s, req) => s.Send(GameData(Id, 9, new { preSelectIndex = Int(PrivateData(req)["preSelectIndex"]) })));
        // sub 10 stand up -> SC_SUBS_STANDUP {logicSeq, chair, reason} to the table.
        OnGame(Id, 10, (s, req) => StandUp(s, ""));
        // sub 15 report -> {hisList[hisMemberInfo]}: the last hand's players.
        OnGame(Id, 15, (s, req) => s.Send(GameData(Id, 15, new { hisList = Get(s.Player?.RoomId).Report.ToArray() })));
        // sub 16 show the last domino -> {logicSeq, iCharId, cardList} to the table.
        OnGame(Id, 16, (s, req) =>
        {
            Table t = Get(s.Player?.RoomId);
            Hand h = t.Hands.FirstOrDefault(x => x.P == s.Player);
            if (h == null || !t.InHand || h.Cards.Count < 4) return;
            Send(t, 16, new { logicSeq = t.Seq + 1, iCharId = h.Chair, cardList = h.Cards.ToArray() });
        });
        // sub 17 chat {type, content} -> {iCharId, type, content} to the table.
        OnGame(Id, 17, (s, req) =>
        {
            JsonNode data = PrivateData(req);
            Table t = Get(s.Player?.RoomId);
            var body = new { iCharId = s.Player?.Seat ?? -1, type = Int(data["type"]), content = Str(data["content"]) ?? "" };
            foreach (Session x in InRoom(Id, t.Room)) x.Send(GameData(Id, 17, body));
        });
    }

    static readonly int[] JackpotValues = { 500, 1000, 2000 };

    public static string RoomPrivate(string room)
    {
        Table t = Get(room);
        Room r = LobbyArea.Rooms.First(x => x.GameId == Id && x.RoomId == room);
        return Json(new
        {
            smallStake = r.Stake,
            minGold = r.MinCoin,
            maxGold = r.MaxCoin,
            buyjackpot1 = JackpotValues[0],
            buyjackpot2 = JackpotValues[1],
            buyjackpot3 = JackpotValues[2],
            gameStatus = new
            {
                logicSeq = t.Seq,
                gamePlayingStatus = t.InHand ? t.Status : 0,
                chairStatusList = t.InHand ? ChairStatus(t) : new object[0],
                bankerChair = t.Banker,
                potShow = new[] { t.Pot },
                potList = new[] { t.Pot },
            },
        });
    }

    static object[] ChairStatus(Table t) => t.Hands.Select(h => (object)new
    {
        charId = h.Chair, bIsSet = true, isPlaying = true, betType = h.Folded ? Fold : 0, playerNickName = h.Name, totalJetton = h.Chips,
    }).ToArray();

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
        int chairs = LobbyArea.RoomOf(seated[0])?.MaxMember ?? 5;
        for (int c = 0; t.Hands.Count < 2 && c < chairs; c++)
            if (!t.Hands.Any(h => h.Chair == c)) t.Hands.Add(new Hand { Chair = c, PlayerId = "bot" + c, Name = "Bot " + c });
        t.Hands = t.Hands.OrderBy(h => h.Chair).ToList();
        t.Stake = LobbyArea.RoomOf(seated[0])?.Stake ?? SmallStake;
        t.InHand = true;
        t.Status = 2;
        t.Deck = Dominoes.OrderBy(_ => Rng.Next()).ToList();
        t.Pot = 0;
        t.Round = 0;
        int bankerIndex = (t.Hands.FindIndex(h => h.Chair > t.Banker) + t.Hands.Count) % t.Hands.Count;
        t.Banker = t.Hands[bankerIndex].Chair;
        // 7 GAME_START {bankerChair, chairStatusList}; each puts the small stake in the pot; 14 the first three dominoes (each its own).
        foreach (Hand h in t.Hands) { h.RoundBet = 0; h.Total = 0; h.Folded = false; h.Acted = false; h.Cards.Clear(); Put(t, h, t.Stake); }
        Send(t, 7, new { logicSeq = t.Seq + 1, bankerChair = t.Banker, chairStatusList = ChairStatus(t) });
        foreach (Hand h in t.Hands) h.Cards.AddRange(new[] { Draw(t), Draw(t), Draw(t) });
        Send(t, 14, x => new { logicSeq = t.Seq, isFirstTurn = true, cardList = t.Hands.FirstOrDefault(h => h.P == x.Player)?.Cards.ToArray() ?? new int[0] });
        SendPots(t);
        NewRound(t);
    }

    static int Draw(Table t) { int c = t.Deck[0]; t.Deck.RemoveAt(0); return c; }

    static void Put(Table t, Hand h, long amount)
    {
        amount = Math.Max(0, Math.Min(amount, h.Chips));
        h.Chips -= amount;
        h.RoundBet += amount;
        h.Total += amount;
        t.Pot += amount;
        t.RoundBet = Math.Max(t.RoundBet, h.RoundBet);
    }

    static void SendPots(Table t) =>
        Send(t, 5, new { logicSeq = t.Seq + 1, potShow = new[] { t.Pot }, potList = new[] { t.Pot }, posChip = t.Hands.Select(h => h.RoundBet).ToArray() });

    static void NewRound(Table t)
    {
        t.RoundBet = 0;
        foreach (Hand h in t.Hands) { h.RoundBet = 0; h.Acted = h.Folded || h.Chips == 0; }
        t.Turn = (t.Hands.FindIndex(h => h.Chair == t.Banker) + 1) % t.Hands.Count;
        Notice(t);
    }

    // The next player who has not acted this round gets its turn (4 NOTICE_BET); a round done deals the 4th domino or ends the hand.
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
            long call = Math.Min(t.RoundBet - h.RoundBet, h.Chips);
            Send(t, 4, new { logicSeq = t.Seq + 1, iCharId = h.Chair, remaindSec = TurnMs / 1000, bShowCheck = call == 0, bShowBet = call == 0, callValue = call, iAllInVal = h.Chips });
            if (h.P == null) After(BotMs, () => { if (t.Token == token) Act(t, h, call == 0 ? Check : Call, call); });
            else After(TurnMs, () => { if (t.Token == token) Act(t, h, call == 0 ? Check : Fold, 0); });
            return;
        }
        SendPots(t);
        if (++t.Round == 2) { Finish(t); return; }
        // 14 the fourth domino: each its four
        t.Status = 4;
        foreach (Hand h in t.Hands) h.Cards.Add(Draw(t));
        Send(t, 14, x => new { logicSeq = t.Seq, isFirstTurn = false, cardList = t.Hands.FirstOrDefault(h => h.P == x.Player)?.Cards.ToArray() ?? new int[0] });
        NewRound(t);
    }

    static void Act(Table t, Hand h, int state, long jetton)
    {
        t.Token++;
        long call = t.RoundBet - h.RoundBet;
        if (state == Check && call > 0) state = Fold;
        long amount = state switch { Call => call, Bet or Raise => Math.Max(jetton, call), AllIn => h.Chips, _ => 0 };
        if (state == Fold) h.Folded = true;
        bool raised = amount > call;
        Put(t, h, amount);
        h.Acted = true;
        if (raised) foreach (Hand o in t.Hands) if (o != h && !o.Folded) o.Acted = o.Chips == 0;
        Send(t, state == Check ? 2 : state == Fold ? 3 : 1, new { logicSeq = t.Seq + 1, iCharId = h.Chair, betState = state, betJetton = amount, totalJetton = h.Chips });
        if (h.P != null) SendCoin(h.P);
        t.Turn = (t.Turn + 1) % t.Hands.Count;
        Notice(t);
    }

    // 12 COMP_CARDS_RES (each hand's four dominoes as holeCards and cardList): a winner drawn among those who did not fold takes the pot; hand types at random.
    static void Finish(Table t)
    {
        t.Token++;
        t.InHand = false;
        foreach (Hand h in t.Hands) while (h.Cards.Count < 4) h.Cards.Add(Draw(t));
        var live = t.Hands.Where(h => !h.Folded).ToList();
        if (live.Count == 0) live = t.Hands.ToList();
        Hand winner = live[Rng.Next(live.Count)];
        winner.Chips += t.Pot;
        var cmp = t.Hands.Select(h => new
        {
            CharId = h.Chair,
            playerid = h.PlayerId,
            holeCards = h.Cards.ToArray(),
            cardList = h.Cards.ToArray(),
            cardType = h.Folded ? 0 : Rng.Next(1, 5),
            winJetton = h == winner ? t.Pot : 0,
            totalJetton = h.Chips,
            feeJetton = 0L,
            allPacketJetton = h.P?.Coin ?? h.BotChips,
        }).ToArray();
        Send(t, 12, new
        {
            logicSeq = t.Seq + 1,
            AllPlayerCmpRes = cmp,
            GameResult = new[] { new { CmpPlayerList = cmp, WinnerList = new[] { winner.Chair }, ShowKeyCard = winner.Cards.ToArray(), winNoticeType = 1, winnerid = winner.PlayerId } },
        });
        t.Report = t.Hands.Select(h => (object)new
        {
            iChairId = h.Chair, name = h.Name, icon = h.P?.Icon ?? "0", bIsSet = true, bIsPlay = true, betState = h.Folded ? Fold : 0,
            handCards = h.Cards.ToArray(), winJetton = h == winner ? t.Pot - h.Total : -h.Total, feeJetton = 0L,
        }).ToList();
        foreach (Hand h in t.Hands) if (h.P != null) SendCoin(h.P);
        t.Pot = 0;
        After(NextHandMs, () => Start(t));
    }

    // The player stands up (or leaves): its hand folds, 10 STANDUP {logicSeq, chair, reason} to the table.
    static void StandUp(Session s, string reason)
    {
        Player p = s.Player;
        if (p == null || p.Seat < 0 || p.RoomGameId != Id) return;
        Table t = Get(p.RoomId);
        int chair = p.Seat;
        Send(t, 10, new { logicSeq = t.Seq + 1, chair, reason });
        p.Seat = -1;
        Hand h = t.Hands.FirstOrDefault(x => x.P == p);
        if (h == null || !t.InHand || h.Folded) return;
        h.Folded = true;
        h.Acted = true;
        if (t.Hands.IndexOf(h) == t.Turn) { t.Token++; t.Turn = (t.Turn + 1) % t.Hands.Count; Notice(t); }
        else if (t.Hands.Count(x => !x.Folded) <= 1) Finish(t);
    }
}
