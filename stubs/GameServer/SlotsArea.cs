// Stands in for the slot games 18 (Cash Cove), 19 (Super Dragon), 20 (Super Dragon Deluxe) and 21 (Birds Party):
// one machine per player and game. The reels, the wins and the free games are drawn at random; the coins are the player's.
// Every answer is a game message whose subcmd is the sub and whose privatedata is the sub's own body (no packet around it);
// the records of 19 and 20 answer cmd 302 {gameId, subMsgId 17, subMsg}.
using System.Text.Json.Nodes;
using static GameServer.Server;

namespace GameServer;

public static class SlotsArea
{
    const int GlobalMsg = 302; // CMD_SINGLG_GAME_GLOBAL_MSG
    const int RoomListCmd = 109; // CMD_LOBBY_WORD_GAME
    static readonly int[] betArry = { 10, 20, 50, 100, 200, 500 };
    static readonly string[] symbols18 = { "WILD", "SCATTER", "PEARL", "SHELL", "FISH", "A", "K", "Q", "J" };
    static readonly int[] odds19 = { 10, 20, 50, 5 }, odds20 = { 10, 20, 50, 5, 100, 30 };

    class Machine
    {
        public int Seq, Bet = 10 /* tenths */, AutoTimes, FreeLeft, FreeTotal, Status = 1, Stage = 1, StageCnt;
        public long Periode = 1, FreeWin;
        public List<int> Hold = new List<int>();
        public int[][] Rows = { new int[3], new int[3], new int[3] };
        public readonly Dictionary<long, object> Records = new Dictionary<long, object>();
    }

    static readonly Dictionary<(Player, string), Machine> machines = new Dictionary<(Player, string), Machine>();

    static Machine Get(Session s, string id)
    {
        if (!machines.TryGetValue((s.Player, id), out Machine m)) machines[(s.Player, id)] = m = new Machine();
        return m;
    }

    // The machine of the room's player (a watcher sees the player's).
    static Machine Played(Session s, string room, string id)
    {
        Player p = Accounts.Values.FirstOrDefault(a => a.RoomGameId == id && a.RoomId == room && a.Seat >= 0) ?? s.Player;
        if (!machines.TryGetValue((p, id), out Machine m)) machines[(p, id)] = m = new Machine();
        return m;
    }

    public static void Register()
    {
        Register18();
        foreach (string id in new[] { "19", "20" }) RegisterDragon(id);
        Register21();
        // The Super Dragon room page (109) {gameId} -> {cmd 109, body {roomType, roomTypeList, roomList [{roomId, playerName, bIsCanPlay}], showJetton}}:
        // the game's rooms of the lowest type, each with the player in it (a room in play by another cannot be played).
        On(RoomListCmd, (s, req) =>
        {
            string gameId = Str(req["body"]?["gameId"]) ?? "19";
            var rooms = LobbyArea.Rooms.Where(r => r.GameId == gameId).ToList();
            int type = rooms.Count == 0 ? 0 : rooms.Min(r => r.Type);
            s.Send(Msg(RoomListCmd, new
            {
                roomType = type,
                roomTypeList = rooms.Select(r => r.Type).Distinct().OrderBy(t => t).ToArray(),
                roomList = rooms.Where(r => r.Type == type).Select(r =>
                {
                    Player p = LobbyArea.Members(r).FirstOrDefault();
                    return new { roomId = int.Parse(r.RoomId), playerName = p?.Name ?? "", bIsCanPlay = p == null || p == s.Player };
                }).ToArray(),
                showJetton = s.Player?.Coin ?? 0, willShowMessage = "",
            }));
        });
    }

    static long Now => DateTimeOffset.Now.ToUnixTimeMilliseconds();

    // Common answers: bet (10) {bet}, auto (15) {autoTimes}, refresh (refresh sub) and leaving (8).
    static void Common(string id, int refresh)
    {
        OnGame(id, 10, (s, req) =>
        {
            Machine m = Get(s, id);
            int bet = Int(PrivateData(req)["bet"]);
            if (Array.IndexOf(betArry, bet) >= 0) m.Bet = bet;
            Send(s, id, 10, new { logicSeq = ++m.Seq, bet = m.Bet });
        });
        OnGame(id, 15, (s, req) =>
        {
            Machine m = Get(s, id);
            m.AutoTimes = Math.Max(0, Int(PrivateData(req)["autoTimes"]));
            m.Seq++;   // the client counts its auto request in the logic sequence
            Send(s, id, 15, new { autoTimes = m.AutoTimes });
        });
        OnGame(id, refresh, (s, req) => Send(s, id, refresh, new { logicSeq = Get(s, id).Seq, allPacketJetton = s.Player.Coin }, false));
        RoomLefts[id] = s =>
        {
            Machine m = Get(s, id);
            bool free = m.Status == 2;
            Send(s, id, 8, new { levelPlayerId = s.Player.Id, result = !free, jetton = s.Player.Coin, reason = free ? "Free games in play" : "", bMustOut = !free });   // the player's own leave takes it out
        };
    }

    // The body to the player and those watching its room.
    static void Send(Session s, string id, int sub, object body, bool room = true)
    {
        var to = !room || s.Player?.RoomId == null ? new[] { s } : InRoom(id, s.Player.RoomId).Append(s).Distinct();
        foreach (Session x in to) x.Send(GameData(id, sub, body));
    }

    // The win goes to the coins; the room's member jetton (room enter) follows them.
    static void Win(Player p, long win)
    {
        p.Coin += win;
        p.Jetton = p.Coin;
    }

    // Takes the cost of a spin; false when the coins are short.
    static bool Pay(Session s, long cost)
    {
        if (cost > s.Player.Coin) return false;
        s.Player.Coin -= cost;
        return true;
    }

    // Game 18: 5 reels x 3 rows of named symbols; a win line's winScore is in 25ths of the bet; free games with a multiplier (iTimes).
    static void Register18()
    {
        const string id = "18";
        RoomPrivates[id] = (s, room) =>
        {
            Machine m = Played(s, room, id);
            return Json(new
            {
                logicSeq = m.Seq, roomType = 1, betCnt = m.Bet, betArry, curTimestamp = Now, curJetton = s.Player.Coin, gameUniqueId = m.Periode,
                gameStatus = m.Status == 2 ? 2 : 1, playerState = m.Status == 2 ? 4 : 2,
                sceneInfo = m.Status == 2 ? Json(new { totalWin = m.FreeWin, curFreeTimes = m.FreeTotal - m.FreeLeft, TotalFreeTimes = m.FreeTotal }) : "{}",
                lastSubMessage = "",
            });
        };
        Common(id, 17);
        // 1 spin {iBet, bIsAuto}: costs iBet / 10.
        OnGame(id, 1, (s, req) =>
        {
            Machine m = Get(s, id);
            int bet = Int(PrivateData(req)["iBet"]);
            if (Array.IndexOf(betArry, bet) >= 0) m.Bet = bet;
            if (m.Status != 1 || !Pay(s, m.Bet / 10)) { Send(s, id, 17, new { allPacketJetton = s.Player.Coin }, false); return; }
            var (block, lines, win) = Spin18(m, 1);
            bool small = Rng.Next(20) == 0;
            if (small) { m.Status = 2; m.FreeTotal = m.FreeLeft = 8; m.FreeWin = 0; }
            if (m.AutoTimes > 0 && m.AutoTimes < 999) m.AutoTimes--;
            Win(s.Player, win);
            Send(s, id, 1, new
            {
                logicSeq = ++m.Seq, curJetton = s.Player.Coin, timestamp = Now, iBet = m.Bet, iTotalWinScore = win, iLineBolck = block,
                winPayLineInfo = lines, bHaveSmallGame = small, autoTimes = m.AutoTimes, periode = m.Periode++,
            });
            SendCoin(s.Player);
        });
        // 2 free spin: the win times iTimes (1 to 5).
        OnGame(id, 2, (s, req) =>
        {
            Machine m = Get(s, id);
            if (m.Status != 2 || m.FreeLeft <= 0) return;
            int times = Rng.Next(1, 6);
            var (block, lines, win) = Spin18(m, times);
            m.FreeLeft--;
            m.FreeWin += win;
            Win(s.Player, win);
            bool more = Rng.Next(15) == 0;
            if (more) { m.FreeLeft += 8; m.FreeTotal += 8; }
            if (m.FreeLeft == 0) m.Status = 1;
            Send(s, id, 2, new
            {
                logicSeq = ++m.Seq, curJetton = s.Player.Coin, timestamp = Now, curTotalFreeTimes = m.FreeTotal, curUseFreeTimes = m.FreeTotal - m.FreeLeft,
                iTotalWinScore = m.FreeWin, iLineBolck = block, winPayLineInfo = lines, iTimes = times, bAddSmallGame = more,
            });
            SendCoin(s.Player);
        });
        // 18 stop the reels: the same sub to the others watching the room.
        OnGame(id, 18, (s, req) =>
        {
            foreach (Session x in InRoom(id, s.Player?.RoomId).Where(x => x != s)) x.Send(GameData(id, 18, new { }));
        });
    }

    static (object[] block, object[] lines, long win) Spin18(Machine m, int times)
    {
        var cells = new List<(string Symbol, int posX, int posY)>();
        for (int x = 0; x < 5; x++) for (int y = 0; y < 3; y++) cells.Add((symbols18[Rng.Next(2, symbols18.Length)], x, y));
        var lines = new List<object>();
        long win = 0;
        if (Rng.Next(3) == 0)
            for (int i = 0, n = Rng.Next(1, 3); i < n; i++)
            {
                int row = Rng.Next(3), len = Rng.Next(3, 6), score = 25 * Rng.Next(1, 10);
                lines.Add(new { winScore = score, symbolList = Enumerable.Range(0, len).Select(x => new { cells[x * 3 + row].Symbol, posX = x, posY = row }).ToArray() });
                win += (long)score * m.Bet / 10 / 25 * times;
            }
        return (cells.Select(c => (object)new { c.Symbol, c.posX, c.posY }).ToArray(), lines.ToArray(), win);
    }

    // Games 19 and 20: 3 reels x 3 rows of dragons (1 blue, 2 black, 3 red, 20 also 4 gold; 0 none); the middle row wins:
    // three alike its colour (gold: 5), three dragons of mixed colours "any" (4; 20 with gold among them: 6), at odds x bet / 10.
    // Holding a reel (19) stops it in the round's scroll: the held reels are listed (haveHoldReel) until the next spin.
    static void RegisterDragon(string id)
    {
        int[] odds = id == "19" ? odds19 : odds20;
        RoomPrivates[id] = (s, room) =>
        {
            Machine m = Played(s, room, id);
            return Json(new
            {
                logicSeq = m.Seq, roomType = 1, betCnt = m.Bet, betArry, curTimestamp = Now, gameUniqueId = m.Periode,
                gameOddsList = odds.Select((o, i) => new { type = i + 1, odds = o }).ToArray(), haveHoldReelList = m.Hold.ToArray(),
                playerState = 2, sceneInfo = "{}", lastSubMessage = "",
            });
        };
        Common(id, 18);
        OnGame(id, 1, (s, req) =>
        {
            Machine m = Get(s, id);
            int bet = Int(PrivateData(req)["iBet"]);
            if (Array.IndexOf(betArry, bet) >= 0) m.Bet = bet;
            if (!Pay(s, m.Bet / 10)) { Send(s, id, 18, new { allPacketJetton = s.Player.Coin }, false); return; }
            int top = id == "19" ? 4 : 5;
            for (int reel = 0; reel < 3; reel++)
                for (int row = 0; row < 3; row++) m.Rows[row][reel] = Rng.Next(0, top);
            int[] mid = m.Rows[1];
            int winType = mid.Contains(0) ? 0 : mid.Distinct().Count() == 1 ? (mid[0] == 4 ? 5 : mid[0]) : mid.Contains(4) ? 6 : 4;
            long win = winType == 0 ? 0 : (long)odds[winType - 1] * m.Bet / 10;
            Win(s.Player, win);
            m.Hold.Clear();
            if (m.AutoTimes > 0 && m.AutoTimes < 999) m.AutoTimes--;
            long periode = m.Periode++;
            // the record: be {lb rows "a-b-c", bet (tenths), te the win}, pe the player's name, gi the game, we the win, tp its time (s)
            m.Records[periode] = new { be = Json(new { lb = m.Rows.Select(r => string.Join("-", r)).ToArray(), bet = m.Bet, te = win }), pe = s.Player.Name, gi = int.Parse(id), we = win, tp = DateTimeOffset.Now.ToUnixTimeSeconds() };
            Send(s, id, 1, new
            {
                logicSeq = ++m.Seq, curJetton = s.Player.Coin, timestamp = Now, iBet = m.Bet, iTotalWinScore = win,
                iLineBolck = m.Rows.Select(r => new { Symbol = r }).ToArray(), winPayLineInfo = winType == 0 ? new int[0] : new[] { 1 },
                winType, autoTimes = m.AutoTimes, periode,
            });
            SendCoin(s.Player);
        });
        // 19 hold (stop) a reel {reel} (0..2).
        OnGame(id, 19, (s, req) =>
        {
            Machine m = Get(s, id);
            int reel = Int(PrivateData(req)["reel"]);
            if (reel < 0 || reel > 2) return;
            if (!m.Hold.Contains(reel)) m.Hold.Add(reel);
            Send(s, id, 19, new { logicSeq = ++m.Seq, haveHoldReel = m.Hold.ToArray() });
        });
        // Records: subMsg {roomId, periode} (or {body:{...}}) -> {body:{roomId, periode, recode}}.
        GlobalMsgs[id] = (s, body) =>
        {
            JsonNode q = JsonNode.Parse(Str(body["subMsg"]) ?? "{}");
            q = q["body"] ?? q;
            long periode = Long(q["periode"]);
            Get(s, id).Records.TryGetValue(periode, out object record);
            string sub = Json(new { body = new { roomId = Int(q["roomId"]), periode, recode = record } });
            s.Send(Msg(GlobalMsg, new { gameId = id, subMsgId = 17, subMsg = sub }));
        };
    }

    // Game 21: a (level + 2) square grid of birds (1..5); a bird in three or more cells of a column... drawn: the cells of one
    // symbol explode at random (delInfo) and count towards the level (four levels); at the top level free games begin.
    static void Register21()
    {
        const string id = "21";
        RoomPrivates[id] = (s, room) =>
        {
            Machine m = Played(s, room, id);
            return Json(new
            {
                logicSeq = m.Seq, roomType = 1, betCnt = m.Bet, betArry,
                stageInfo = new { curStage = m.Stage, curStageSymbol = m.Stage, curStageSymbolCnt = m.StageCnt, curStageSymbolTotal = 15 },
                gameStatus = m.Status == 2 ? 2 : 1, gameUniqueId = m.Periode, playerState = 2,
                sceneInfo = m.Status == 2 ? Json(new { totalWin = m.FreeWin, curFreeTimes = m.FreeTotal - m.FreeLeft, TotalFreeTimes = m.FreeTotal }) : "{}",
                lastSubMessage = "",
            });
        };
        Common(id, 18);
        OnGame(id, 1, (s, req) =>
        {
            Machine m = Get(s, id);
            int bet = Int(PrivateData(req)["iBet"]);
            if (Array.IndexOf(betArry, bet) >= 0) m.Bet = bet;
            if (m.Status != 1 || !Pay(s, m.Bet)) { Send(s, id, 18, new { logicSeq = m.Seq, allPacketJetton = s.Player.Coin }, false); return; }
            int last = m.Stage;
            var (all, del, win, count) = Spin21(m);
            m.StageCnt += count;
            if (m.StageCnt >= 15) { m.StageCnt = 0; m.Stage++; }
            bool small = m.Stage > 4;
            if (small) { m.Stage = 1; m.Status = 2; m.FreeTotal = m.FreeLeft = 5; m.FreeWin = 0; }
            Win(s.Player, win);
            Send(s, id, 1, new
            {
                logicSeq = ++m.Seq, curJetton = s.Player.Coin, iBet = m.Bet, iTotalWinScore = win, bHaveSmallGame = small, curStage = m.Stage, lastStage = last,
                curStageSymbol = m.Stage, curStageSymbolCnt = m.StageCnt, curStageSymbolTotal = 15, freeGameOverride = 0, periode = m.Periode++,
                allSymbol = all, delInfo = del,
            });
            SendCoin(s.Player);
        });
        OnGame(id, 2, (s, req) =>
        {
            Machine m = Get(s, id);
            if (m.Status != 2 || m.FreeLeft <= 0) return;
            var (all, del, win, count) = Spin21(m);
            int times = Rng.Next(1, 4);
            win *= times;
            m.FreeLeft--;
            m.FreeWin += win;
            Win(s.Player, win);
            if (m.FreeLeft == 0) m.Status = 1;
            Send(s, id, 2, new
            {
                logicSeq = ++m.Seq, curJetton = s.Player.Coin, curTotalFreeTimes = m.FreeTotal, curUseFreeTimes = m.FreeTotal - m.FreeLeft, bAddSmallGame = false,
                iTotalWinScore = m.FreeWin, curStage = m.Stage, curStageSymbol = m.Stage, curStageSymbolCnt = m.StageCnt, curStageSymbolTotal = 15, freeGameOverride = times,
                allSymbol = all, delInfo = del,
            });
            SendCoin(s.Player);
        });
    }

    static (object[] all, object[] del, long win, int count) Spin21(Machine m)
    {
        int size = Math.Min(m.Stage, 4) + 2;
        var cells = new List<(int posx, int posy, int symbol)>();
        for (int x = 0; x < size; x++) for (int y = 0; y < size; y++) cells.Add((x, y, Rng.Next(1, 6)));
        var del = new List<object>();
        long win = 0;
        int count = 0;
        if (Rng.Next(2) == 0)
        {
            int symbol = cells[Rng.Next(cells.Count)].symbol;
            var points = cells.Where(c => c.symbol == symbol).ToArray();
            if (points.Length >= 3)
            {
                long score = (long)points.Length * m.Bet / 10;
                del.Add(new { allPoint = points.Select(c => new { c.posx, c.posy, c.symbol }).ToArray(), winScore = score });
                win += score;
                count = points.Length;
            }
        }
        return (cells.Select(c => (object)new { c.posx, c.posy, c.symbol }).ToArray(), del.ToArray(), win, count);
    }
}
