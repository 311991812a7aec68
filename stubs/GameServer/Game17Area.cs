// Stands in for game 17 (five dragons slots; "17" the old root, "1017" the new): one machine per player.
// The reels, the win lines, the free games and the jackpot are drawn at random; the coins are the player's.
// Every answer is a game message whose subcmd is the sub and whose privatedata is the packet fk {"nc":sub,"<field>":{...}}.
using System.Text.Json.Nodes;
using static GameServer.Server;

namespace GameServer;

public static class Game17Area
{
    const int Lines = 25, FreeGames = 8;
    static readonly int[] betArry = { 10, 20, 50, 100, 200, 500 };
    static readonly string[] symbols = { "WILD", "SCATTER", "DRAGON", "PHOENIX", "TORTOISE", "TIGER", "A", "K", "Q", "J" };
    internal static long grand = 5000000, major = 500000, minor = 50000, mini = 5000;

    class Machine
    {
        public int Seq, Bet = 10 /* tenths, as the client reads iBet, betCnt and bet */, Lines = Game17Area.Lines, AutoTimes, FreeLeft, FreeTotal, Status = 1, State = 2;
        public long Periode = 1, Win, Gamble, FreeWin;
        public bool Jackpot;
        public int[] Dragons = new int[12];
        public List<int> Turned = new List<int>(), Cards = new List<int>();
        public string Dragon = "";
        public string Last = "";
    }

    static readonly Dictionary<Player, Machine> machines = new Dictionary<Player, Machine>();

    static Machine Get(Player p)
    {
        if (!machines.TryGetValue(p, out Machine m)) machines[p] = m = new Machine();
        return m;
    }

    public static void Register()
    {
        foreach (string id in new[] { "17", "1017" }) Register(id);
    }

    static void Register(string id)
    {
        // Room enter: TableInfo {logicSeq, roomType, lineCnt, betCnt, betArry, bOpenGamble, the four pools, gameUniqueId, gameStatus, playerState, sceneInfo, lastSubMessage}
        // of the machine's player (a watcher sees the player's).
        RoomPrivates[id] = (s, room) =>
        {
            Machine m = Get(Accounts.Values.FirstOrDefault(a => a.RoomGameId == id && a.RoomId == room && a.Seat >= 0) ?? s.Player);
            return Json(new
            {
                logicSeq = m.Seq, roomType = 1, lineCnt = m.Lines, betCnt = m.Bet, betArry, bOpenGamble = true,
                curTimestamp = DateTimeOffset.Now.ToUnixTimeMilliseconds(),
                GrandScore = grand, MajorScore = major, MinorScore = minor, MiniScore = mini,
                gameUniqueId = m.Periode, gameStatus = m.Status, playerState = m.State,
                sceneInfo = m.Status == 2 || m.Status == 3 ? Json(new { totalWin = m.FreeWin, curFreeTimes = m.FreeTotal - m.FreeLeft, TotalFreeTimes = m.FreeTotal, rmaindSelectDragonTimes = m.Status == 3 ? 1 : 0, selectDragonName = m.Dragon })
                    : m.Status == 4 ? Json(new { totalWin = 0, haveTurnOver = m.Turned.Select(x => new { posX = x, Dragon = m.Dragons[x] }).ToArray() })
                    : m.Status == 5 ? Json(new { GambleAmount = m.Gamble, cardHistory = m.Cards.ToArray() }) : "{}",
                lastSubMessage = m.Status == 1 ? "" : m.Last,   // a round left unfinished is replayed; a finished spin is not spun again
            });
        };
        // Leaving (32): nc 8 ot {levelPlayerId, result, jetton, reason, bMustOut}; blocked during the free games.
        RoomLefts[id] = s =>
        {
            Machine m = Get(s.Player);
            bool free = m.Status == 2 || m.Status == 3;
            Send(s, id, m, 8, "ot", new { levelPlayerId = s.Player.Id, result = !free, jetton = s.Player.Coin, reason = free ? "Free games in play" : "", bMustOut = !free }, false);
        };

        // 1 spin {LineCount, iBet (tenths per line), bIsAuto} -> nv; costs iBet / 10 x LineCount.
        OnGame(id, 1, (s, req) =>
        {
            Machine m = Get(s.Player);
            JsonNode data = PrivateData(req);
            m.Lines = Math.Clamp(Int(data["LineCount"]), 1, Lines);
            m.Bet = Math.Max(1, Int(data["iBet"]));
            long cost = (long)m.Bet * m.Lines / 10;
            if (cost > s.Player.Coin || m.Status != 1) { Send(s, id, m, 18, "nt", new { allPacketJetton = s.Player.Coin }, false); return; }
            s.Player.Coin -= cost;
            grand += cost / 100; major += cost / 200; minor += cost / 500; mini += cost / 1000;
            var (block, lines, win) = Spin(m);
            m.Periode++;
            m.Win = win;
            s.Player.Coin += win;
            bool small = Rng.Next(20) == 0, jackpot = !small && Rng.Next(40) == 0;
            if (small) { m.Status = 3; m.State = 4; m.FreeTotal = FreeGames; m.FreeLeft = FreeGames; m.FreeWin = 0; }
            m.Jackpot = jackpot;
            if (m.AutoTimes > 0 && m.AutoTimes < 999) m.AutoTimes--;
            Send(s, id, m, 1, "nv", new
            {
                logicSeq = m.Seq + 1, curJetton = s.Player.Coin, timestamp = DateTimeOffset.Now.ToUnixTimeMilliseconds(), iBet = m.Bet, iLineCnt = m.Lines,
                iTotalWinScore = win, GrandScore = grand, MajorScore = major, MinorScore = minor, MiniScore = mini,
                iLineBolck = block, winPayLineInfo = lines, bHaveJackPot = jackpot, bHaveSmallGame = small,
                autoTimes = m.AutoTimes, periode = m.Periode, bOpenGamble = win > 0,
            });
            SendCoin(s.Player);
        });
        // 2 free spin -> pc.
        OnGame(id, 2, (s, req) =>
        {
            Machine m = Get(s.Player);
            if (m.Status != 2 || m.FreeLeft <= 0) return;
            var (block, lines, win) = Spin(m);
            win *= 2;
            m.FreeLeft--;
            m.FreeWin += win;
            s.Player.Coin += win;
            bool more = Rng.Next(50) == 0;   // seldom: each adds eight spins more
            if (more) { m.FreeLeft += FreeGames; m.FreeTotal += FreeGames; }
            if (m.FreeLeft == 0) { m.Status = 1; m.State = 2; }
            Send(s, id, m, 2, "pc", new
            {
                logicSeq = m.Seq + 1, curJetton = s.Player.Coin, timestamp = DateTimeOffset.Now.ToUnixTimeMilliseconds(),
                curTotalFreeTimes = m.FreeTotal, curUseFreeTimes = m.FreeTotal - m.FreeLeft, iTotalWinScore = m.FreeWin,
                GrandScore = grand, MajorScore = major, MinorScore = minor, MiniScore = mini, PayLineNum = m.Lines,
                rmaindSelectDragonTimes = 0, RedEnvelopeTimes = 2, iLineBolck = block, winPayLineInfo = lines,
                bAddSmallGame = more, bHaveJackPot = 0, bOpenGamble = false,
            });
            SendCoin(s.Player);
        });
        // 3 the pools -> pd (the old root counts neither the request nor the answer in its logic sequence).
        OnGame(id, 3, (s, req) => Send(s, id, Get(s.Player), 3, "pd", new { logicSeq = Get(s.Player).Seq + 1, GrandScore = grand, MajorScore = major, MinorScore = minor, MiniScore = mini }, id != "17"));
        // 4 jackpot start -> pe {showDragonSeq[12]}: each dragon (1 Grand .. 4 Mini; 0 is a card not turned) three times among the twelve cards.
        OnGame(id, 4, (s, req) =>
        {
            Machine m = Get(s.Player);
            if (!m.Jackpot && m.Status != 4) return;
            m.Jackpot = false;
            if (m.Status != 4)
            {
                m.Dragons = Enumerable.Range(0, 12).Select(i => 1 + i / 3).OrderBy(_ => Rng.Next()).ToArray();
                m.Turned.Clear();
                m.Status = 4; m.State = 5;
            }
            Send(s, id, m, 4, "pe", new { logicSeq = m.Seq + 1, showDragonSeq = m.Dragons });
        });
        // 5 turn a card {dragonSeqIndex, posX} -> pf {bAward, JackPotDragon, totalWin, jackPotScore}; the third of a dragon wins its pool.
        OnGame(id, 5, (s, req) =>
        {
            Machine m = Get(s.Player);
            JsonNode data = PrivateData(req);
            int pos = Math.Clamp(Int(data["posX"]), 0, 11);
            if (m.Status != 4 || m.Turned.Contains(pos)) return;
            m.Turned.Add(pos);
            int dragon = m.Dragons[pos];
            bool award = m.Turned.Count(x => m.Dragons[x] == dragon) == 3;
            long score = 0;
            if (award)
            {
                score = dragon switch { 1 => grand, 2 => major, 3 => minor, _ => mini };
                if (dragon == 1) grand = 5000000; else if (dragon == 2) major = 500000; else if (dragon == 3) minor = 50000; else mini = 5000;
                s.Player.Coin += score;
                m.Status = 1; m.State = 2;
            }
            Send(s, id, m, 5, "pf", new { logicSeq = m.Seq + 1, posX = pos, dragonSeqIndex = Int(data["dragonSeqIndex"]), dragon, curJetton = s.Player.Coin, bAward = award, JackPotDragon = dragon, totalWin = score, jackPotScore = score, bOpenGamble = false });
            if (award) SendCoin(s.Player);
        });
        // 6 choose the dragon {SelectWildName} -> pg; the free games begin.
        OnGame(id, 6, (s, req) =>
        {
            Machine m = Get(s.Player);
            if (m.Status != 3) return;
            m.Dragon = Str(PrivateData(req)["SelectWildName"]) ?? "";
            m.Status = 2;
            Send(s, id, m, 6, "pg", new
            {
                logicSeq = m.Seq + 1, SelectWildName = m.Dragon, PayLineNum = m.Lines, rmaindSelectDragonTimes = 0, iBet = m.Bet,
                GrandScore = grand, MajorScore = major, MinorScore = minor, MiniScore = mini,
                curFreeTimes = m.FreeTotal - m.FreeLeft, curTotalFreeTimes = m.FreeTotal, bOpenGamble = false,
            });
        });
        // 10 bet {bet (tenths)} -> ph {bet}.
        OnGame(id, 10, (s, req) =>
        {
            Machine m = Get(s.Player);
            m.Bet = Math.Max(1, Int(PrivateData(req)["bet"]));
            Send(s, id, m, 10, "ph", new { logicSeq = m.Seq + 1, bet = m.Bet });
        });
        // 12 gamble start -> pi {GambleAmount, cardHistory}: the last win is at stake (taken back from the coins).
        OnGame(id, 12, (s, req) =>
        {
            Machine m = Get(s.Player);
            if (m.Status != 5)
            {
                if (m.Win <= 0) return;
                m.Gamble = Math.Min(m.Win, s.Player.Coin);
                s.Player.Coin -= m.Gamble;
                m.Win = 0;
                m.Status = 5; m.State = 6;
            }
            Send(s, id, m, 12, "pi", new { logicSeq = m.Seq + 1, GambleAmount = m.Gamble, cardHistory = m.Cards.TakeLast(6).ToArray() });
            SendCoin(s.Player);
        });
        // 13 pick {selectNextCardSuit: 1 red, 2 black, 3 club, 4 diamond, 5 spade, 6 heart} -> pj; x2 for a colour, x4 for a suit, 0 when lost.
        OnGame(id, 13, (s, req) =>
        {
            Machine m = Get(s.Player);
            if (m.Status != 5 || m.Gamble <= 0) return;
            int pick = Int(PrivateData(req)["selectNextCardSuit"]);
            int card = Rng.Next(1, 53), suit = 3 + (card - 1) / 13;
            bool red = suit == 4 || suit == 6;
            bool won = pick == 1 ? red : pick == 2 ? !red : pick == suit;
            m.Gamble = won ? m.Gamble * (pick <= 2 ? 2 : 4) : 0;
            m.Cards.Add(card);
            if (!won) { m.Status = 1; m.State = 2; }
            Send(s, id, m, 13, "pj", new { logicSeq = m.Seq + 1, cardHistory = m.Cards.TakeLast(6).ToArray(), selectNextCardSuit = pick, cardValue = card, GambleAmount = m.Gamble });
        });
        // 14 collect -> nc 14 (no body): the amount at stake goes to the coins.
        OnGame(id, 14, (s, req) =>
        {
            Machine m = Get(s.Player);
            if (m.Status == 5) { s.Player.Coin += m.Gamble; m.Gamble = 0; m.Status = 1; m.State = 2; }
            Send(s, id, m, 14, null, null, false);
            SendCoin(s.Player);
        });
        // 15 auto spins {autoTimes} -> pk.
        OnGame(id, 15, (s, req) =>
        {
            Machine m = Get(s.Player);
            m.AutoTimes = Math.Max(0, Int(PrivateData(req)["autoTimes"]));
            Send(s, id, m, 15, "pk", new { logicSeq = m.Seq + 1, autoTimes = m.AutoTimes });
        });
        // 18 refresh -> nt {allPacketJetton}.
        OnGame(id, 18, (s, req) => Send(s, id, Get(s.Player), 18, "nt", new { allPacketJetton = s.Player.Coin }, false));
        // 19 stop the reels: no answer; the same nc 19 to the others watching the room.
        OnGame(id, 19, (s, req) =>
        {
            foreach (Session x in InRoom(id, s.Player?.RoomId).Where(x => x != s)) x.Send(GameData(id, 19, new { nc = 19 }));
        });

        // The logic sequence: the root counts each of these requests as it sends it and takes the number of each answer it checks;
        // the machine counts the same requests as they come and its answers once more, so an answer that crosses the root's next
        // request (the pool's poll every 5 s) is still within the root's reach (up to 2 ahead), and one not answered leaves both even.
        foreach (int sub in id == "17" ? new[] { 1, 2, 4, 5, 6, 12, 13, 14, 15 } : new[] { 1, 2, 3, 4, 5, 6, 10, 12, 13 })
        {
            Handler answer = GameHandlers[id][sub];
            GameHandlers[id][sub] = (s, req) => { Get(s.Player).Seq++; answer(s, req); };
        }
    }

    // {"nc":sub,"<field>":body} to the player's sessions and those watching its room; kept as lastSubMessage.
    static void Send(Session s, string id, Machine m, int nc, string field, object body, bool count = true)
    {
        if (count) m.Seq++;
        var packet = new Dictionary<string, object> { ["nc"] = nc };
        if (field != null) packet[field] = body;
        string json = Json(packet);
        if (nc != 3 && nc != 8 && nc != 18) m.Last = json;
        var to = s.Player?.RoomId == null ? new[] { s } : InRoom(id, s.Player.RoomId).Append(s).Distinct();
        foreach (Session x in to) x.Send(GameMsg(id, nc, new { privatedata = json }));
    }

    // Three rows of five symbols; each line wins at random (about one spin in three has wins).
    static (object[] block, object[] lines, long win) Spin(Machine m)
    {
        var block = Enumerable.Range(0, 3).Select(row => new { Symbol = Enumerable.Range(0, 5).Select(_ => symbols[Rng.Next(2, symbols.Length)]).ToArray(), row }).ToArray();
        var lines = new List<object>();
        long win = 0;
        if (Rng.Next(3) == 0)
            for (int i = 0, n = Rng.Next(1, 4); i < n; i++)
            {
                int line = Rng.Next(1, m.Lines + 1), score = Math.Max(1, m.Bet / 10) * Rng.Next(2, 20);
                lines.Add(new { iLineNum = line, WinSymbol = block[Rng.Next(3)].Symbol[0], winScore = score, SelectMultiplier = 1 });
                win += score;
            }
        return (block, lines.ToArray(), win);
    }
}
