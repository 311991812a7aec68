// Stands in for game 40 (4D lottery): the markets (countries) with their draws, one room per country (room id =
// countryType) entered in play mode A (roomType 0: 4D/3D/2D) or B (1: 4D/3D/2D special); each bet list is paid from the
// coins and kept for the history; the winning numbers are drawn at random (four digits, three prizes a draw), the open
// markets' at their close (18:00, or GAME40_CLOSE_IN seconds after the start; the countdown's end), which settles their
// waiting bets on the first prize (Wins) at the room's odds; a win of the 0.95 kinds pays back what the bet cost besides,
// as the quick bets' pay-out shows; a player online gets the new coins (cmd 5).
// Game messages: subcmd 1 bet, 11 the market list (the answer to the room list, cmd 211, of game 40), 12 back to the lobby
// (the answer to cmd 32), 14 the balance; the lobby's cmd 107 (winning numbers) and 108 (the player's bets).
using System.Text.Json.Nodes;
using static GameServer.Server;

namespace GameServer;

public static class Game40Area
{
    const string Id = "40";
    // countryType -> its name, its room types (1 type A, 2 type B, 3-13 the other bets) and whether its bets are open
    static readonly (int type, string name, int[] rooms, bool open)[] countries =
    {
        (1, "SINGAPORE", new[] { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13 }, true),
        (2, "HONGKONG", new[] { 1, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13 }, true),
        (3, "SYDNEY", new[] { 2, 3, 4 }, false),
    };
    // countryType -> its draws, oldest first
    static readonly Dictionary<int, List<object>> draws = new Dictionary<int, List<object>>();

    class Table
    {
        public int Seq, Mode;
        public List<(int country, Bet item)> Bets = new List<(int, Bet)>();
    }

    // lotteryHistoryItem
    class Bet
    {
        public string dateStr, countryName, betNumber, status = "Waiting";
        public int betType;
        public long betJetton, winJetton;
        internal long paid;   // what it cost: its amount less the discount
    }

    static readonly Dictionary<Player, Table> tables = new Dictionary<Player, Table>();

    static Table Get(Player p)
    {
        if (!tables.TryGetValue(p, out Table t)) tables[p] = t = new Table();
        return t;
    }

    static string Number() => Rng.Next(10000).ToString("D4");

    static object Draw(int country, DateTime day) => new
    {
        countryType = country, dateStr = day.ToString("yyyy-MM-dd"), number1st = Number(), number2st = Number(), number3st = Number(),
        d4d3d2 = true, d3d3d2Specail = true, jitu = true, bebas = true, bebas2d = true, naga = true, shio = true, tepi = true, dasar = true,
        s5050 = true, silangHomo = true, kembangKempis = true, kombinasi = true, shioWinBetType = Rng.Next(1, 13),
    };

    static DateTime close = int.TryParse(Environment.GetEnvironmentVariable("GAME40_CLOSE_IN"), out int closeIn) ? DateTime.Now.AddSeconds(closeIn) : DateTime.Today.AddHours(18);

    // the next close: the open markets draw, their waiting bets are settled
    static void DrawAtClose()
    {
        if (close <= DateTime.Now) close = close.AddDays(1);
        After((int)(close - DateTime.Now).TotalMilliseconds + 1, () =>
        {
            foreach (var c in countries.Where(c => c.open))
            {
                object draw = Draw(c.type, DateTime.Today);
                draws[c.type].Add(draw);
                string first = (string)draw.GetType().GetProperty("number1st").GetValue(draw);
                foreach (var (p, t) in tables)
                {
                    long coin = p.Coin;
                    foreach (var (country, bet) in t.Bets.Where(b => b.country == c.type && b.item.status == "Waiting"))
                    {
                        int kind = bet.betType % 20;
                        int odds = bet.betType > 25 ? 9500 : kind == 1 ? 30000000 : kind == 2 ? 4000000 : 700000;
                        bet.winJetton = Wins(bet, first) ? bet.betJetton * odds / 10000 + (bet.betType > 25 ? bet.paid : 0) : 0;
                        bet.status = bet.winJetton > 0 ? "Win" : "Lose";
                        p.Coin += bet.winJetton;
                    }
                    if (p.Coin != coin) SendCoin(p);
                }
            }
            DrawAtClose();
        });
    }

    public static void Register()
    {
        foreach (var c in countries)
        {
            LobbyArea.Rooms.Add(new Room { GameId = Id, RoomId = c.type.ToString(), Type = 0, MaxMember = 1000, Stake = 0 });
            draws[c.type] = Enumerable.Range(0, 7).Select(d => Draw(c.type, DateTime.Today.AddDays(d - 7))).ToList();
        }
        DrawAtClose();
        // Room enter {gameid 40, roomid countryType, roomType 0|1}: the mode is kept for the room's status.
        Handlers.TryGetValue(Cmd.CMD_ROOM_ENTER, out Handler enter);
        On(Cmd.CMD_ROOM_ENTER, (s, req) =>
        {
            if (Str(req["body"]?["gameid"]) == Id && s.Player != null) Get(s.Player).Mode = Int(req["body"]?["roomType"]);
            enter(s, req);
        });
        // fixRoomPrivate: SC_SUBS_GAME_STATUS {logicSeq, countryType, gameUniqueId, dateStr, isPlayModeA, roomLists[oneRoom]}.
        RoomPrivates[Id] = (s, roomid) =>
        {
            Table t = Get(s.Player);
            int country = int.TryParse(roomid, out int c) && c < 100 ? c : 1;
            var rooms = countries.First(x => x.type == country).rooms.Where(r => r > 2 || r == t.Mode + 1);
            return Json(new
            {
                logicSeq = t.Seq, countryType = country, gameUniqueId = "P" + (draws[country].Count + 1), dateStr = DateTime.Today.ToString("yyyy-MM-dd"),
                isPlayModeA = t.Mode == 0, roomLists = rooms.Select(Room).ToArray(),
            });
        };
        // 211 {gameid 40}: the markets -> sub 11 SC_SUBS_QUERY_COUNTRYLIST {result, reason, haveCountryTypes, countryList[oneCountry], vidioShow[]}.
        Handlers.TryGetValue(Cmd.CMD_QUERY_ROOMLIST, out Handler roomList);
        On(Cmd.CMD_QUERY_ROOMLIST, (s, req) =>
        {
            if (Str(req["body"]?["gameid"]) != Id) { roomList(s, req); return; }
            int left = (int)(close - DateTime.Now).TotalSeconds;
            s.Send(GameData(Id, 11, new
            {
                result = true, reason = "", haveCountryTypes = countries.Select(c => c.type).ToArray(),
                countryList = countries.Select(c => new
                {
                    countryType = c.type, showName = c.name, betIsOpen = c.open, openLeftSecond = c.open ? (left > 0 ? left : left + 86400) : 0,
                    openShowStr = c.open ? "CLOSE IN" : "", notOpenShowStr = c.open ? "" : "CLOSED", notOpenShowDate = c.open ? "" : DateTime.Today.AddDays(1).ToString("yyyy-MM-dd"),
                    roomTypeList = c.rooms,
                }).ToArray(),
                // the live draws: Singapore's on video, Sydney's draw times as a picture
                vidioShow = new object[]
                {
                    new { countryType = 1, countryName = "SINGAPORE", videoStatus = 1, timeVedioAddress = "rtmp://127.0.0.1/live/1", timeVedioTime = new string[0] },
                    new { countryType = 3, countryName = "SYDNEY", videoStatus = 2, timeVedioAddress = "", timeVedioTime = new[] { "13:50" } },
                },
            }));
        });
        // 1 bet {betLists[oneBet]}: the actual amounts are paid (a bet without one: its amount less the room's discount for its kind)
        //   -> {logicSeq, playerid, isOk, error, totalJetton}; refused when short of coins.
        OnGame(Id, 1, (s, req) =>
        {
            Table t = Get(s.Player);
            var bets = PrivateData(req)["betLists"]?.AsArray() ?? new JsonArray();
            long Paid(JsonNode b) => Long(b?["betActualJetton"]) > 0 ? Long(b?["betActualJetton"]) : Long(b?["betJetton"]) * (10000 - Discount(Int(b?["betType"]))) / 10000;
            long pay = bets.Sum(Paid);
            string error = bets.Count == 0 ? "No bet" : pay > s.Player.Coin ? "Not enough coins" : "";
            if (error == "")
            {
                s.Player.Coin -= pay;
                foreach (var b in bets)
                    t.Bets.Insert(0, (Int(b?["countryType"]), new Bet
                    {
                        dateStr = DateTime.Now.ToString("yyyy-MM-dd HH:mm"), countryName = countries.FirstOrDefault(c => c.type == Int(b?["countryType"])).name ?? "",
                        betNumber = Str(b?["betNumber"]) ?? "", betType = Int(b?["betType"]), betJetton = Long(b?["betJetton"]), paid = Paid(b),
                    }));
            }
            s.Send(GameData(Id, 1, new { logicSeq = ++t.Seq, playerid = s.Player.Id, isOk = error == "", error, totalJetton = s.Player.Coin }));
            if (error == "") SendCoin(s.Player);
        });
        // 14 the balance -> {logicSeq, allPacketJetton}.
        OnGame(Id, 14, (s, req) => s.Send(GameData(Id, 14, new { logicSeq = Get(s.Player).Seq, allPacketJetton = s.Player.Coin })));
        // 32 leaving -> sub 12 {result, reason, levelPlayerId, jetton}.
        RoomLefts[Id] = s => s.Send(GameData(Id, 12, new { result = true, reason = "", levelPlayerId = s.Player.Id, jetton = s.Player.Coin }));
        // 107 {countryType} -> {cmd, countryType, lists[winNumber_Lottery]}.
        On(Cmd.CMD_WIN_NUMBER_LOTTERY, (s, req) =>
        {
            int country = Int(req["countryType"]);
            s.Send(new { cmd = Cmd.CMD_WIN_NUMBER_LOTTERY, countryType = country, lists = draws.TryGetValue(country, out var l) ? l.ToArray() : new object[0] });
        });
        // 108 {countryType (0: all), isBetList} -> {cmd, countryType, isBetList, lotteryHistoryItems[]}: the player's bets, waiting or settled.
        On(Cmd.CS_SUBS_QUERY_LOTTERY_HISTORY, (s, req) =>
        {
            if (s.Player == null) return;
            int country = Int(req["countryType"]);
            s.Send(new { cmd = Cmd.CS_SUBS_QUERY_LOTTERY_HISTORY, countryType = country, isBetList = Bool(req["isBetList"]),
                lotteryHistoryItems = Get(s.Player).Bets.Where(b => country == 0 || b.country == country).Select(b => b.item).ToArray() });
        });
    }

    // whether a bet wins on the first prize's digits d: 1-5/21-25 its number (4D, the last three, the front, middle or rear two);
    // 601-602 Tengah (the rear 2D 25-74) or Tepi; 701-704 Dasar: the rear 2D's digit sum (summed again past 9) odd, even,
    // big (5-9), small; 801-816 50-50: digit (betType - 801) / 4 odd, even, big, small; 901-906 Silang (one digit odd, one
    // even) or Homo, 1001-1009 Kembang (rising), Kempis (falling) or Kembar, of the front, middle, rear 2D by turns.
    static bool Wins(Bet bet, string first)
    {
        int[] d = first.Select(c => c - '0').ToArray();
        int kind = bet.betType % 20, k = (bet.betType - 1) % 100, sum = d[2] + d[3];
        bool OddEvenBigSmall(int x, int choice) => new[] { x % 2 == 1, x % 2 == 0, x >= 5, x < 5 }[choice];
        return (bet.betType / 100) switch
        {
            0 => bet.betType <= 25 && kind >= 1 && kind <= 5 && bet.betNumber == (kind == 1 ? first : kind == 2 ? first.Substring(1) : first.Substring(kind - 3, 2)),
            6 => k < 2 && (d[2] * 10 + d[3] >= 25 && d[2] * 10 + d[3] <= 74) == (k == 0),
            7 => k < 4 && OddEvenBigSmall(sum / 10 + sum % 10, k),
            8 => k < 16 && OddEvenBigSmall(d[k / 4], k % 4),
            9 => k < 6 && (d[k / 2] % 2 == d[k / 2 + 1] % 2) == (k % 2 == 1),
            10 => k < 9 && new[] { d[k / 3] < d[k / 3 + 1], d[k / 3] > d[k / 3 + 1], d[k / 3] == d[k / 3 + 1] }[k % 3],
            _ => false,
        };
    }

    // the room's discount (1/10000) of a bet kind: 1/21 4D, 2/22 3D, 3-5/23-25 2D, the others normal
    static int Discount(int betType) => (betType > 100 ? 0 : betType % 20) switch { 1 => 6600, 2 => 5900, 3 or 4 or 5 => 2900, _ => 1000 };

    // oneRoom: a bet of 1 counts multiple coins; 4D pays 3000x, 3D 400x, 2D 70x, the others 2x, the quick bets 0.95x (odds in 1/10000;
    // their bet types: 601-602 Tengah-Tepi, 701-704 Dasar, 801-816 50-50, 901-906 Silang-Homo, 1001-1009 Kembang-Kempis); discounts in 1/10000.
    static object Room(int type) => new
    {
        roomType = type, minBet = 2000, maxBet = 100000, multiple = 1000,
        disc = new { disc_normal = Discount(0), disc_4d = Discount(1), disc_3d = Discount(2), disc_2d = Discount(3) },
        odds = new[] { (1, 30000000), (2, 4000000), (3, 700000), (4, 700000), (5, 700000), (21, 30000000), (22, 4000000), (23, 700000), (24, 700000), (25, 700000), (type, 20000) }
            .Concat(type >= 8 && type <= 12 ? Enumerable.Range(1, new[] { 2, 4, 16, 6, 9 }[type - 8]).Select(i => ((type - 2) * 100 + i, 9500)) : new (int, int)[0])
            .Select(o => new { betType = o.Item1, odds = o.Item2, odds_1 = o.Item2, odds_2 = o.Item2 }).ToArray(),
        specailOdds = new object[0],
    };
}
