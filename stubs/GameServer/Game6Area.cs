// Stands in for game 6 (the Seven Poker machine): one machine per room, played by the first player who
// calls in (the others in the room watch it). Credit bought from the wallet (call in/out); four bets deal 3, 4, 5
// and 6 cards, the seventh comes with the result: the card type of the best five pays by the machine's table; the
// bonuses (jackpot, murni, shadow) are drawn at random, FUL's for a full house of three FUL cards.
// Cards 1-13, 17-29, 33-45, 49-61. Game messages {"cmd":31,"gameid":"6","subcmd":N,"body":{"privatedata":"<json>"}}.
using System.Text.Json.Nodes;
using static GameServer.Server;
using static GameServer.Game6Hands;

namespace GameServer;

public static class Game6Area
{
    const string Id = "6";
    const int Blind = 10, CoinToCash = 100, CallInCoin = 100;
    // The paytable shown on the machine (bBet 10, mWinGet 11, murniWinGet per bet 10): multiples of the bet, by card
    // type 1 (ace pair) to 10 (royal flush), as the client reads them (its row = 10 - card type).
    static readonly int[] pays = { 2, 3, 4, 6, 10, 25, 50, 100, 250, 500 };

    class Machine
    {
        public string Room;
        public Player P;           // who plays it (null: nobody)
        public int Seq, UniqueId = 1, State, Ful = 1;
        public long Credit, Win;
        public List<int> Bets = new List<int>();
        public int[] Cards = new int[0];
        public object LastResult;
        public List<string> History = new List<string>();
    }

    static readonly Dictionary<string, Machine> machines = new Dictionary<string, Machine>();

    static Machine Get(string room)
    {
        if (!machines.TryGetValue(room ?? "", out Machine m)) machines[room ?? ""] = m = new Machine { Room = room ?? "" };
        return m;
    }

    public static void Register()
    {
        // Room enter: PveRoomPoker7Info {blind, coinToCash, callInCoin, gameStatus}.
        RoomPrivates[Id] = (s, room) => Json(new { blind = Blind, coinToCash = CoinToCash, callInCoin = CallInCoin, gameStatus = Status(Get(room)) });
        // Leaving (32): the credit, with a win not yet collected, goes back to the wallet; 13 {result, reason, levelPlayerId, jetton} to the room.
        RoomLefts[Id] = s =>
        {
            Machine m = Get(s.Player.RoomId);
            if (m.P == s.Player) { s.Player.Coin += (m.Credit + (m.State >= 10 ? m.Win : 0)) * CoinToCash; m.P = null; m.Credit = 0; m.State = 0; m.Bets.Clear(); m.Cards = new int[0]; }
            Send(m, 13, new { result = true, reason = "", levelPlayerId = s.Player.Id, jetton = s.Player.Coin }, false);
            SendCoin(s.Player);
        };

        // 1 call in / 2 call out {nowCoin, callCoinCount: call-in units of callInCoin credits / credits out} -> the same subcmd {nowCoin: credit, allPacketJetton: wallet};
        // a call in on a free machine starts a round (9 GAME_START).
        OnGame(Id, 1, (s, req) => Call(s, req, 1));
        OnGame(Id, 2, (s, req) => Call(s, req, 2));
        // 3 set FUL {card} -> 3 {card}.
        OnGame(Id, 3, (s, req) =>
        {
            Machine m = Mine(s);
            if (m == null) return;
            m.Ful = Math.Max(1, Int(PrivateData(req)["card"]));
            Send(m, 3, new { logicSeq = m.Seq + 1, card = m.Ful });
        });
        // 4 bet {betType: 5 bet, 1 fold} -> 4 {betType, betLists, totalJetton, allPacketJetton, mGameState, murniWinGet},
        // then 6 {cardList}; after the fourth bet 7 and 8 (SC_SUBS_COMP_CARDS_RES). A fold ends the round (9).
        OnGame(Id, 4, (s, req) =>
        {
            Machine m = Mine(s);
            if (m == null) return;
            int betType = Int(PrivateData(req)["betType"]);
            m.Seq++; // the client counts its own bet
            if (betType != 5 || m.Credit < Blind || m.State == 0 || m.Bets.Count >= 4)
            {
                Send(m, 4, new { logicSeq = m.Seq + 1, betType = 1, betLists = m.Bets.ToArray(), totalJetton = m.Credit, allPacketJetton = s.Player.Coin, mGameState = m.State, murniWinGet = Murni(m) });
                NewRound(m);
                return;
            }
            m.Credit -= Blind;
            m.Bets.Add(Blind);
            m.State = 2 * m.Bets.Count;
            if (m.Bets.Count == 1) m.Cards = Deal(7);
            Send(m, 4, new { logicSeq = m.Seq + 1, betType = 5, betLists = m.Bets.ToArray(), totalJetton = m.Credit, allPacketJetton = s.Player.Coin, mGameState = m.State, murniWinGet = Murni(m) });
            Send(m, 6, new { logicSeq = m.Seq + 1, cardList = m.Cards.Take(2 + m.Bets.Count).ToArray() });
            m.State++;
            if (m.Bets.Count == 4) After(3000, () => Result(m));
        });
        // 8 save (a win shown) -> 8 (SC_SUBS_COMP_CARDS_RES: the win counted in); 14 stop-win: the round's win goes to the credit, then 9 for a new round.
        OnGame(Id, 8, (s, req) => { Machine m = Mine(s); if (m != null && m.State == 10) End(m); });
        OnGame(Id, 14, (s, req) => Collect(s));
        // 15 refresh balance -> 15 {allPacketJetton}.
        OnGame(Id, 15, (s, req) =>
        {
            Machine m = Get(s.Player?.RoomId);
            s.Send(GameData(Id, 15, new { logicSeq = m.Seq, allPacketJetton = s.Player?.Coin ?? 0 }));
        });
        // cmd 94 {gameid, roomid} -> {"cmd":94,"DataList":["<GameHistory json>"...]} (top level).
        On(94, (s, req) =>
        {
            Machine m = Get(Str(req["roomid"]) ?? s.Player?.RoomId);
            s.Send(new { cmd = 94, DataList = m.History.ToArray() });
        });
    }

    // The machine the session's player plays (null when it only watches).
    static Machine Mine(Session s)
    {
        if (s.Player == null) return null;
        Machine m = Get(s.Player.RoomId);
        return m.P == s.Player ? m : null;
    }

    static int[] Deal(int n)
    {
        int[] deck = Enumerable.Range(0, 4).SelectMany(suit => Enumerable.Range(suit * 16 + 1, 13)).OrderBy(_ => Rng.Next()).ToArray();
        return deck.Take(n).ToArray();
    }

    static int[] Murni(Machine m) => pays.Select(x => x * Blind * Math.Max(1, m.Bets.Count)).ToArray();

    static void Send(Machine m, int subcmd, object body, bool count = true)
    {
        if (count) m.Seq++;
        foreach (Session x in InRoom(Id, m.Room)) x.Send(GameData(Id, subcmd, body));
    }

    static object NowPlayer(Machine m) => new
    {
        playerid = m.P?.Id,
        playerNickName = m.P?.Name ?? "",
        holeCards = m.Cards.Take(m.State == 0 ? 0 : Math.Min(7, 2 + m.Bets.Count)).ToArray(),
        totalJetton = m.Credit,
        allPacketJetton = m.P?.Coin ?? 0,
        fullSet = m.Ful,
        betLists = m.Bets.ToArray(),
        winJetton = 0L, jpWin = 0L, fullWin = 0L, murniWin = 0L, shadowWin = 0L,
    };

    static object Status(Machine m) => new
    {
        logicSeq = m.Seq,
        gameStatus = m.State,
        gameUniqueId = m.UniqueId,
        nowPlayer = NowPlayer(m),
        mWinGet = pays.Prepend(pays[9] * 4).ToArray(),
        bBet = pays.Select(x => x * Blind).ToArray(),
        fullSet = m.Ful,
        gameResult = m.LastResult ?? new { nowPlayer = NowPlayer(m), cardList = new int[0], ShowKeyCard = new int[0] },
    };

    static void Call(Session s, JsonObject req, int subcmd)
    {
        Player p = s.Player;
        if (p == null) return;
        Machine m = Get(p.RoomId);
        if (m.P != null && m.P != p) return;
        long count = Math.Max(1, Int(PrivateData(req)["callCoinCount"]));
        long credit = subcmd == 1 ? count * CallInCoin : count; // a call out counts credits
        if (subcmd == 1)
        {
            credit = Math.Min(credit, p.Coin / CoinToCash / CallInCoin * CallInCoin);
            m.P = p;
            m.Credit += credit;
            p.Coin -= credit * CoinToCash;
        }
        else
        {
            credit = Math.Min(credit, m.Bets.Count > 0 ? 0 : m.Credit);
            m.Credit -= credit;
            p.Coin += credit * CoinToCash;
        }
        Send(m, subcmd, new { logicSeq = m.Seq + 1, nowCoin = m.Credit, allPacketJetton = p.Coin });
        SendCoin(p);
        if (subcmd == 1 && m.State == 0 && m.Credit >= Blind) NewRound(m);
        if (subcmd == 2 && m.Credit == 0 && m.Bets.Count == 0) { m.State = 0; Send(m, 9, Start(m)); m.P = null; }
    }

    static object Start(Machine m) => new { logicSeq = m.Seq + 1, gameStatus = m.State, gameUniqueId = m.UniqueId, nowPlayer = NowPlayer(m), murniWinGet = Murni(m) };

    // 9 GAME_START: waiting for the first bet (1), or free (0) when the credit is under the blind.
    static void NewRound(Machine m)
    {
        m.Bets.Clear();
        m.Cards = new int[0];
        m.Win = 0;
        m.UniqueId++;
        m.State = m.Credit >= Blind ? 1 : 0;
        Send(m, 9, Start(m));
    }

    // 7, then 8 at once for a loss, on the save for a win: SC_SUBS_COMP_CARDS_RES {nowPlayer{winJetton, jpWin, fullWin, murniWin, shadowWin, totalJetton}, cardList, ShowKeyCard, cardType, jPCardType}.
    static void Result(Machine m)
    {
        if (m.P == null || m.Bets.Count < 4) return;
        long bet = m.Bets.Sum();
        int[] keyCards = BestFive(m.Cards);
        int cardType = CardType(keyCards);
        bool won = cardType > 0;
        long winJetton = won ? bet * pays[cardType - 1] : 0;
        long jpWin = won && cardType >= 8 && Rng.Next(4) == 0 ? bet * 50 : 0;
        long fullWin = won && cardType == 6 && keyCards.Count(c => c % 16 == m.Ful) == 3 ? bet * 5 : 0;
        long murniWin = won && Rng.Next(3) == 0 ? Murni(m)[cardType - 1] : 0;
        long shadowWin = won && Rng.Next(5) == 0 ? bet : 0;
        m.Win = winJetton + jpWin + fullWin + murniWin + shadowWin;
        m.State = 10;
        var result = new
        {
            logicSeq = 0,
            nowPlayer = new { playerid = m.P.Id, playerNickName = m.P.Name, holeCards = m.Cards, totalJetton = m.Credit, allPacketJetton = m.P.Coin, fullSet = m.Ful, betLists = m.Bets.ToArray(), winJetton, jpWin, fullWin, murniWin, shadowWin },
            cardList = m.Cards,
            ShowKeyCard = keyCards,
            cardType,
            jPCardType = jpWin > 0 ? cardType : 0,
        };
        m.LastResult = result;
        Send(m, 7, result with { logicSeq = m.Seq + 1 });
        m.History.Add(Json(new { roomId = int.TryParse(m.Room, out int r) ? r : 0, uniqueId = m.UniqueId, name = m.P.Name, tipe = m.Win > 0 ? "WIN" : "LOSE", bet, score = m.Win - bet, time = DateTimeOffset.Now.ToUnixTimeSeconds(), cardList = m.Cards, ShowKeyCard = result.ShowKeyCard }));
        if (m.Win == 0) After(3000, () => { if (m.State == 10) End(m); After(2000, () => Collect(m)); });
    }

    // The key cards: the best five of the seven, by type, then by their ranks (the ace high, the most of a rank first).
    static int[] BestFive(int[] seven) =>
        Enumerable.Range(0, 7).SelectMany(i => Enumerable.Range(i + 1, 6 - i).Select(j => seven.Where((_, k) => k != i && k != j).ToArray()))
            .MaxBy(five =>
            {
                int[] high = five.Select(c => c % 16 == 1 ? 14 : c % 16).ToArray();
                return high.OrderByDescending(r => high.Count(x => x == r)).ThenByDescending(r => r).Aggregate((long)CardType(five), (score, r) => score * 15 + r);
            });

    // 8: the round ends (a win waits for the player's save).
    static void End(Machine m)
    {
        m.State = 11;
        JsonNode result = System.Text.Json.JsonSerializer.SerializeToNode(m.LastResult);
        result["logicSeq"] = m.Seq + 1;
        Send(m, 8, result);
    }

    static void Collect(Session s)
    {
        Machine m = Mine(s);
        if (m != null && m.State >= 10) Collect(m);
    }

    static void Collect(Machine m)
    {
        if (m.State < 10) return;
        m.Credit += m.Win;
        m.LastResult = null;
        NewRound(m);
    }
}
