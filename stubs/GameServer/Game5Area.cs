// Stands in for gameid 5's server: Domino QiuQiu (UIGame5Root) and the Point game (RootForPointGame,
// the same game on the 3D table), both speaking DominoProto. One table per room, its room data (FixRoomTexasInfo);
// on a seven-seat table a player enters watching and sits through 29, on a five-seat
// table (the Point game's) it keeps the seat the lobby gave. A hand starts when a player sits and goes on while one
// sits; a computer player fills the table to two (it calls, and bets in the last round when nothing is bet before it;
// the seats go to the table (29) when they change: the client takes each 29 as a room entry). Each antes the small
// stake; three dominoes (up*10+down, 28 in the set) dealt at random, a betting round in seat order, the fourth domino,
// a second round; a pot per level of the bets (side pots; an uncalled rest goes back), each pot's winner and the hand
// types drawn at random; a jackpot bought costs its value from the table's chips. Game messages
// {"cmd":31,"gameid":"5","subcmd":N,"body":{"privatedata":"<json>"}}, a request and its answer sharing the subcmd;
// logicSeq +1 per message that carries it.
using System.Text.Json.Nodes;
using static GameServer.Server;

namespace GameServer;

public static class Game5Area
{
    const string Id = "5";
    const int TurnMs = 15000, BotMs = 1000, NextHandMs = 6000;
    const int Check = 3, Call = 4, Bet = 5, Raise = 6, AllIn = 7, Fold = 8;
    // The jackpot's three buy values by the room's level (its small stake).
    static readonly Dictionary<long, int[]> JackpotValues = new Dictionary<long, int[]>
    {
        [100] = new[] { 500, 1000, 2000 }, [1000] = new[] { 5000, 10000, 20000 }, [10000] = new[] { 10000, 20000, 50000 },
    };

    class Hand
    {
        public int Chair;
        public Player P;        // null: a computer player
        public string PlayerId, Name;
        public long BotChips = 100000;
        public List<int> Cards = new List<int>();
        public long RoundBet, Total;
        public bool Folded, Acted;
        // a player's chips at the table (taken in through 29); the coins follow them
        public long Chips { get => P != null ? P.Jetton : BotChips; set { if (P != null) { P.Coin += value - P.Jetton; P.Jetton = value; } else BotChips = value; } }
    }

    class Table
    {
        public string Room;
        public long Stake = 100;
        public int Seq, Banker = -1, Turn, Round, Token, Status;
        public bool Playing, InHand;   // Playing: hands follow one another; InHand: a hand is being played
        public List<Hand> Hands = new List<Hand>();
        public List<int> Deck = new List<int>();
        public long Pot, RoundBet;
        public object[] Report = new object[0];   // the last hand's players (hisMemberInfo), for the report (15)
        public string Seats = "";   // who sat where at the last hand
    }

    static readonly Dictionary<string, Table> tables = new Dictionary<string, Table>();
    // The players who took their seat through 29 (and have not stood up): the others watch.
    static readonly HashSet<Player> sat = new HashSet<Player>();
    // The jackpot value each player bought (6).
    static readonly Dictionary<Player, int> jackpots = new Dictionary<Player, int>();

    static Table Get(string room)
    {
        if (!tables.TryGetValue(room ?? "", out Table t))
        {
            Room r = LobbyArea.Rooms.FirstOrDefault(x => x.GameId == Id && x.RoomId == room);
            tables[room ?? ""] = t = new Table { Room = room ?? "", Stake = r?.Stake ?? 100 };
        }
        return t;
    }

    public static void Register()
    {
        // Room enter: FixRoomTexasInfo {smallStake, minGold, maxGold, buyjackpot1..3, gameStatus SC_SUBS_GAME_STATUS};
        // on a seven-seat table the seat the lobby gave is taken back unless taken through 29 before (a reconnect), on a
        // five-seat one it is kept, with the room's maximum at most, as one taken through 29.
        RoomPrivates[Id] = (s, roomid) =>
        {
            Room room = LobbyArea.Rooms.First(r => r.GameId == Id && r.RoomId == roomid);
            if (room.MaxMember == 7 && !sat.Contains(s.Player)) s.Player.Seat = -1;
            else if (s.Player.Seat >= 0)
            {
                s.Player.Jetton = Math.Min(s.Player.Jetton, room.MaxCoin);
                RoomSats[Id](s, s.Player.Seat);
            }
            Table t = Get(roomid);
            int[] jackpot = JackpotValues[room.Stake];
            return Json(new
            {
                smallStake = room.Stake, minGold = room.MinCoin, maxGold = room.MaxCoin, buyjackpot1 = jackpot[0], buyjackpot2 = jackpot[1], buyjackpot3 = jackpot[2],
                gameStatus = new
                {
                    logicSeq = t.Seq, gamePlayingStatus = t.InHand ? t.Status : 0, bankerChair = t.Banker, chairStatusList = t.InHand ? ChairStatus(t) : new object[0],
                    potShow = new[] { t.Pot }, potList = new[] { t.Pot },
                },
            });
        };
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

        // 1 CS_SUBS_BET {betState 3 check, 4 call, 6 raise, 7 all-in, 8 fold; betJetton} -> 1 (2 a check, 3 a fold) to the table.
        OnGame(Id, 1, (s, req) =>
        {
            JsonNode data = PrivateData(req);
            Table t = Get(s.Player?.RoomId);
            Hand h = t.InHand && t.Turn < t.Hands.Count ? t.Hands[t.Turn] : null;
            if (h == null || h.P != s.Player || h.Acted) return;
            Act(t, h, Int(data["betState"]), Long(data["betJetton"]));
        });
        // 6 CS_SUBS_BUY_JACKPOT {jackpotVal} -> {result, jackpotVal}: a seated player with the chips buys one of the room's
        // values (0: none), paid from its chips.
        OnGame(Id, 6, (s, req) =>
        {
            int value = Int(PrivateData(req)["jackpotVal"]);
            Room room = LobbyArea.RoomOf(s.Player);
            bool ok = room != null && s.Player.Seat >= 0 && s.Player.Jetton >= value && (value == 0 || Array.IndexOf(JackpotValues[room.Stake], value) >= 0);
            if (ok) { jackpots[s.Player] = value; s.Player.Jetton -= value; s.Player.Coin -= value; SendCoin(s.Player); }
            s.Send(GameData(Id, 6, new { result = ok, jackpotVal = value }));
        });
        // 9 CS_SUBS_PRE_SELECTION {preSelectIndex} -> the same, to the player.
        OnGame(Id, 9, (s, req) => s.Send(GameData(Id, 9, new { preSelectIndex = Int(PrivateData(req)["preSelectIndex"]) })));
        // 10 CS_SUBS_STANDUP {} -> 10 {logicSeq, chair, reason} to the table.
        OnGame(Id, 10, (s, req) => StandUp(s, ""));
        // 15 CS_SUBS_QUERY_REPORT {} -> {hisList[hisMemberInfo]}: the last hand's players.
        OnGame(Id, 15, (s, req) => s.Send(GameData(Id, 15, new { hisList = Get(s.Player?.RoomId).Report })));
        // 16 CS_SUBS_SHOW_LAST_CARD {} -> {logicSeq, iCharId, cardList} to the table: the player's four dominoes shown.
        OnGame(Id, 16, (s, req) =>
        {
            Table t = Get(s.Player?.RoomId);
            Hand h = t.Hands.FirstOrDefault(x => x.P == s.Player);
            if (h == null || !t.InHand || h.Cards.Count < 4) return;
            Send(t, 16, new { logicSeq = t.Seq + 1, iCharId = h.Chair, cardList = h.Cards.ToArray() });
        });
        // 17 CS_SUBS_CHAT {type, content} -> {iCharId, type, content} to the table.
        OnGame(Id, 17, (s, req) =>
        {
            JsonNode data = PrivateData(req);
            if (s.Player == null || s.Player.Seat < 0) return;
            foreach (Session x in InRoom(Id, s.Player.RoomId)) x.Send(GameData(Id, 17, new { iCharId = s.Player.Seat, type = Int(data["type"]), content = Str(data["content"]) ?? "" }));
        });
    }

    static object[] ChairStatus(Table t) => t.Hands.Select(h => (object)new
    {
        charId = h.Chair, bIsSet = true, isPlaying = true, betType = h.Folded ? Fold : 0, playerNickName = h.Name, totalJetton = h.Chips,
    }).ToArray();

    // A message with logicSeq to the table (the body made per receiver).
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
        // a computer player come to its seat shows there: the seats to the table (29) with it
        var members = t.Hands.Select(h => new { id = h.PlayerId, name = h.Name, icon = "0", jetton = h.Chips, chair = h.Chair, bIsSet = true, bReady = true }).ToArray();
        string seats = string.Join(",", t.Hands.Select(h => h.PlayerId + "@" + h.Chair));
        if (t.Hands.Any(h => h.P == null) && seats != t.Seats) foreach (Session x in InRoom(Id, t.Room)) x.Send(Msg(Cmd.CMD_ROOM_SITDOWN, new { reason = "", memberlist = members }));
        t.Seats = seats;
        t.InHand = true;
        t.Status = 2;
        t.Deck = Enumerable.Range(0, 7).SelectMany(up => Enumerable.Range(up, 7 - up).Select(down => up * 10 + down)).OrderBy(_ => Rng.Next()).ToList();
        t.Pot = 0;
        t.Round = 0;
        int bankerIndex = (t.Hands.FindIndex(h => h.Chair > t.Banker) + t.Hands.Count) % t.Hands.Count;
        t.Banker = t.Hands[bankerIndex].Chair;
        foreach (Hand h in t.Hands) { h.Cards = new List<int> { Draw(t), Draw(t), Draw(t) }; h.Folded = false; h.Total = 0; }
        // 7 GAME_START; the antes, 5 UPDATE_POTLIST; 14 SEND_HAND_CARD (each its own three dominoes).
        Send(t, 7, new { logicSeq = t.Seq + 1, bankerChair = t.Banker, chairStatusList = ChairStatus(t) });
        foreach (Hand h in t.Hands) Put(t, h, t.Stake);
        SendPots(t);
        SendCoins(t);
        Send(t, 14, x => new { logicSeq = t.Seq, isFirstTurn = true, cardList = t.Hands.FirstOrDefault(h => h.P == x.Player)?.Cards.ToArray() ?? new int[0] });
        NewRound(t);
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

    // The uncalled rest of the highest bet goes back to its player.
    static void ReturnRest(Table t)
    {
        Hand top = t.Hands.OrderByDescending(h => h.Total).First();
        long rest = top.Total - t.Hands.Where(h => h != top).Select(h => h.Total).DefaultIfEmpty(0).Max();
        if (rest > 0) { top.Total -= rest; top.Chips += rest; t.Pot -= rest; }
    }

    // The pots by the levels of the bets of the players who did not fold (the main pot first).
    static List<(long Amount, List<Hand> Players)> Pots(Table t) => Pot.ByLevel(t.Hands, t.Pot, h => h.Folded, h => h.Total);

    static void SendPots(Table t)
    {
        long[] pots = Pots(t).Select(p => p.Amount).DefaultIfEmpty(t.Pot).ToArray();
        Send(t, 5, new { logicSeq = t.Seq + 1, potShow = pots, potList = pots, posChip = t.Hands.Select(h => h.RoundBet).ToArray() });
    }

    // A betting round from the seat after the banker's; none when fewer than two have chips to bet.
    static void NewRound(Table t)
    {
        t.RoundBet = 0;
        bool betting = t.Hands.Count(h => !h.Folded && h.Chips > 0) > 1;
        foreach (Hand h in t.Hands) { h.RoundBet = 0; h.Acted = h.Folded || h.Chips == 0 || !betting; }
        t.Turn = (t.Hands.FindIndex(h => h.Chair == t.Banker) + 1) % t.Hands.Count;
        Notice(t);
    }

    // The next player who has not acted this round gets its turn (4 NOTICE_BET); a round done goes on.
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
            Send(t, 4, new { logicSeq = t.Seq + 1, iCharId = h.Chair, remaindSec = TurnMs / 1000, bShowCheck = call == 0, bShowBet = h.Chips > call, callValue = call, iAllInVal = h.Chips });
            // a computer player calls a bet, and bets the stake in the last round when nothing is bet before it
            if (h.P == null) After(BotMs, () => { if (t.Token == token) Act(t, h, call > 0 ? Call : t.Round == 1 ? Bet : Check, 0); });
            else After(TurnMs, () => { if (t.Token == token) Act(t, h, call == 0 ? Check : Fold, 0); });
            return;
        }
        NextRound(t);
    }

    static void Act(Table t, Hand h, int state, long jetton)
    {
        t.Token++;
        long call = t.RoundBet - h.RoundBet;
        if (state == Check && call > 0) state = Fold;
        long amount = state switch { Call => call, Bet or Raise => Math.Max(jetton, call + t.Stake), AllIn => h.Chips, _ => 0 };
        if (state == Fold) h.Folded = true;
        amount = Put(t, h, amount);
        bool raised = amount > call;
        h.Acted = true;
        if (raised) foreach (Hand o in t.Hands) if (o != h && !o.Folded) o.Acted = o.Chips == 0;
        Send(t, state == Check ? 2 : state == Fold ? 3 : 1, new { logicSeq = t.Seq + 1, iCharId = h.Chair, betState = state, betJetton = amount, totalJetton = h.Chips });
        if (h.P != null) SendCoin(h.P);
        t.Turn = (t.Turn + 1) % t.Hands.Count;
        Notice(t);
    }

    // 5 UPDATE_POTLIST, then 14 with the fourth domino (each its four) and the second round, or the result after it.
    static void NextRound(Table t)
    {
        ReturnRest(t);
        SendPots(t);
        t.Round++;
        if (t.Round == 2) { Finish(t); return; }
        t.Status = 4;
        foreach (Hand h in t.Hands) h.Cards.Add(Draw(t));
        Send(t, 14, x => new { logicSeq = t.Seq, isFirstTurn = false, cardList = t.Hands.FirstOrDefault(h => h.P == x.Player)?.Cards.ToArray() ?? new int[0] });
        NewRound(t);
    }

    // 12 COMP_CARDS_RES: the uncalled rest goes back; the hands that did not fold are ranked at random (hand types to
    // match), each pot goes to the best hand among its players; a player who bought the jackpot and wins may take it
    // (13 JACKPOT_WIN).
    static void Finish(Table t)
    {
        t.Token++;
        t.InHand = false;
        ReturnRest(t);
        // The order of the hands that did not fold is drawn at random in this stub, and the
        // dominoes are never compared. Under the game's rules the hands are compared to choose
        // each pot's winner.
        var live = t.Hands.Where(h => !h.Folded).OrderBy(_ => Rng.Next()).ToList();
        // Hand types are random values from 1 to 4, not worked out from the dominoes. They are
        // sorted from high to low so that the hand ranked first at random also gets the highest
        // type.
        int[] types = live.Select(_ => Rng.Next(1, 5)).OrderByDescending(x => x).ToArray();
        var won = t.Hands.ToDictionary(h => h, h => 0L);
        var pots = Pots(t).Select(pot => (pot.Amount, Winner: pot.Players.OrderBy(live.IndexOf).First())).ToList();
        foreach (var pot in pots) { pot.Winner.Chips += pot.Amount; won[pot.Winner] += pot.Amount; }
        Hand winner = pots.Select(pot => pot.Winner).FirstOrDefault() ?? t.Hands[0];
        foreach (Hand h in t.Hands) while (h.Cards.Count < 4) h.Cards.Add(Draw(t));
        var cmp = t.Hands.Select(h => new
        {
            CharId = h.Chair,
            playerid = h.PlayerId,
            holeCards = h.Cards.ToArray(),
            cardList = h.Cards.ToArray(),
            cardType = h.Folded ? 0 : types[live.IndexOf(h)],
            winJetton = won[h],
            totalJetton = h.Chips,
            feeJetton = 0L,
            allPacketJetton = h.P?.Coin ?? h.BotChips,
        }).ToArray();
        Send(t, 12, new
        {
            logicSeq = t.Seq + 1,
            AllPlayerCmpRes = cmp,
            GameResult = pots.Select(pot => new { CmpPlayerList = cmp, WinnerList = new[] { pot.Winner.Chair }, ShowKeyCard = pot.Winner.Cards.ToArray(), winNoticeType = 1, winnerid = pot.Winner.PlayerId }).ToArray(),
        });
        t.Report = t.Hands.Select(h => (object)new
        {
            iChairId = h.Chair, name = h.Name, icon = h.P?.Icon ?? "0", bIsSet = true, bIsPlay = true, betState = h.Folded ? Fold : 0,
            handCards = h.Cards.ToArray(), winJetton = won[h] - h.Total, feeJetton = 0L,
        }).ToArray();
        if (winner.P != null && jackpots.TryGetValue(winner.P, out int bought) && bought > 0 && Rng.Next(4) == 0)
        {
            long win = bought * 10L;
            winner.Chips += win;
            foreach (Session x in InRoom(Id, t.Room).Where(x => x.Player == winner.P)) x.Send(GameData(Id, 13, new { winJetton = win }));
        }
        SendCoins(t);
        t.Pot = 0;
        After(NextHandMs, () => Start(t));
    }

    static void SendCoins(Table t)
    {
        foreach (Hand h in t.Hands) if (h.P != null) SendCoin(h.P);
    }

    // The player stands up (or leaves): its hand folds, 10 STANDUP {logicSeq, chair, reason} to the table.
    static void StandUp(Session s, string reason)
    {
        Player p = s.Player;
        if (p == null || p.RoomGameId != Id) return;
        jackpots.Remove(p);
        if (p.Seat < 0) { sat.Remove(p); return; }
        Table t = Get(p.RoomId);
        int chair = p.Seat;
        Send(t, 10, new { logicSeq = t.Seq + 1, chair, reason });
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
