// Stands in for games 8 to 14: the Bandar games 8-11 (DaDu's table has a live video, BandarQ and AduQ deal the player two
// cards to peek at; the table sizes the quick seat pages ask for), Sic Bo 13 (its road maps), Big Two 14 (a hand against
// three computers who sit at the table, below; its table chat is the lobby's); roulette 12's bets and rounds are Game7Area's.
using static GameServer.Server;

namespace GameServer;

public static class Games8to14Area
{
    public static void Register()
    {
        // Room enter: the Bandar games and Sic Bo {smallStake, gameStatus}; game 14 Big2Proto.FixRoomBig2Info {smallStake, gameStatus};
        // the small stake is the room's. Bandar DaDu (8) also names its table's live video: gameStatus.vedioAddress.
        // BandarQ (9) and Bandar AduQ (10) deal the player two cards (0-51) a second after he enters: 1 {cards}.
        foreach (string id in new[] { "8", "9", "10", "11", "13", "14" })
            RoomPrivates[id] = (s, room) =>
            {
                if (id == "9" || id == "10")
                    After(1000, () => { if (s.Player.RoomGameId == id) s.Send(GameData(id, 1, new { cards = Enumerable.Range(0, 52).OrderBy(_ => Rng.Next()).Take(2).ToArray() })); });
                return Json(new
                {
                    smallStake = LobbyArea.Rooms.First(r => r.GameId == id && r.RoomId == room).Stake,
                    gameStatus = new { logicSeq = 0, vedioAddress = id == "8" ? $"http://127.0.0.1:{Port}/live/8-{room}" : null },
                    bow = id == "13" ? RoadMap(b => b % 2) : null,
                    box = id == "13" ? RoadMap(b => b < 11 ? 0 : 1) : null,
                });
            };
        // Big Two (14): sitting down brings three computers to the free chairs (room members: the table's sit-down answer
        // 29 names them) and deals 13 cards to each of the four chairs -> 1 {chair, handCards}; the player leads.
        // 2 play {cards, cardType} (cards from his hand) / 3 pass (not on a lead)
        // -> 2 {chair, status: ChairStatus {isPlaying, playerAction 1 play 2 pass, playCardList, cardCount}, lastCards, lastType}
        // for his move, then for each computer's (the lowest single that beats a single, else a pass); a hand emptied
        // -> 4 {playerList: CmpPlayer[], lastRoundWinCharId, jackpotID: the player's cards left}, each loser paying the room's stake a card.
        // Leaving (32) takes the computers from the table.
        RoomSats["14"] = (s, chair) =>
        {
            Room room = LobbyArea.RoomOf(s.Player);
            for (int c = 0; c < 4; c++)
                if (!LobbyArea.Members(room).Any(p => p.Seat == c))
                {
                    string account = "cpu" + room.RoomId + "-" + c;
                    Player cpu = Accounts.TryGetValue(account, out Player known) ? known : NewPlayer(account, Guid.NewGuid().ToString(), "CPU " + (c + 1));
                    (cpu.RoomGameId, cpu.RoomId, cpu.Seat, cpu.Jetton) = (room.GameId, room.RoomId, c, room.Stake * 100);
                }
            LobbyArea.ToTable(room, null, Msg(Cmd.CMD_ROOM_SITDOWN, new { reason = "", memberlist = LobbyArea.MemberList(room) }));
            List<int> deck = Enumerable.Range(0, 4).SelectMany(suit => Enumerable.Range(1, 13).Select(r => suit * 16 + r)).OrderBy(_ => Rng.Next()).ToList();
            var t = new Big2 { Me = chair, Room = room };
            for (int i = 0; i < 4; i++) t.Hands[i] = deck.Skip(13 * i).Take(13).ToList();
            big2[s.Player] = t;
            s.Send(GameData("14", 1, new { chair, handCards = t.Hands[chair] }));
        };
        OnGame("14", 2, (s, req) =>
        {
            int[] cards = PrivateData(req)?["cards"]?.AsArray().Select(c => Int(c)).ToArray() ?? new int[0];
            if (!big2.TryGetValue(s.Player, out Big2 t) || cards.Length == 0 || cards.Except(t.Hands[t.Me]).Any()) return;
            if (Move(s, t, t.Me, cards, Int(PrivateData(req)["cardType"]))) Computers(s, t);
        });
        OnGame("14", 3, (s, req) =>
        {
            if (!big2.TryGetValue(s.Player, out Big2 t) || t.Last.Length == 0) return;
            if (Move(s, t, t.Me, new int[0], 0)) Computers(s, t);
        });
        RoomLefts["14"] = s =>
        {
            big2.Remove(s.Player);
            foreach (Player cpu in LobbyArea.Members(LobbyArea.RoomOf(s.Player)).Where(p => p.Account.StartsWith("cpu")).ToList()) LobbyArea.Leave(cpu);
        };
        // The quick seat pages ask for tables of 5 or 8 players (DaDu, 8) and of 6 (Sakong, 11).
        foreach (Room r in LobbyArea.Rooms)
            if (r.GameId == "8") r.MaxMember = r.MaxMember == 5 ? 5 : 8;
            else if (r.GameId == "11") r.MaxMember = 6;
    }

    class Big2
    {
        public int Me, LastType, LastChair;
        public Room Room;
        public List<int>[] Hands = new List<int>[4];
        public int[] Last = new int[0];
    }

    static readonly Dictionary<Player, Big2> big2 = new Dictionary<Player, Big2>();

    // A card's order: 3 lowest, then to K, A, 2; suits as the client ranks them (0, 32, 16, 48).
    static int Order(int card) => (card % 16 + 10) % 13 * 4 + new[] { 0, 2, 1, 3 }[card / 16];

    // A chair's play or pass (no cards): sent; false when it emptied a hand and the result went out.
    static bool Move(Session s, Big2 t, int chair, int[] cards, int type)
    {
        foreach (int c in cards) t.Hands[chair].Remove(c);
        if (cards.Length > 0) { t.Last = cards; t.LastType = type; t.LastChair = chair; }
        if ((chair + 1) % 4 == t.LastChair) { t.Last = new int[0]; t.LastType = 0; }
        var status = new { isPlaying = true, playerAction = cards.Length > 0 ? 1 : 2, playCardList = cards, cardCount = t.Hands[chair].Count };
        s.Send(GameData("14", 2, new { chair, status, lastCards = t.Last, lastType = t.LastType }));
        if (t.Hands[chair].Count > 0) return true;
        long[] win = Enumerable.Range(0, 4).Select(c => -t.Hands[c].Count * t.Room.Stake).ToArray();
        win[chair] = -win.Sum();
        s.Player.Coin += win[t.Me];
        s.Send(GameData("14", 4, new
        {
            playerList = LobbyArea.Members(t.Room).Where(p => p.Seat >= 0 && p.Seat < 4).Select(p => new { CharId = p.Seat, playerid = p.Id, nickName = p.Name, winJetton = win[p.Seat] }).ToArray(),
            lastRoundWinCharId = chair,
            jackpotID = t.Hands[t.Me].Count,
        }));
        SendCoin(s.Player);
        big2.Remove(s.Player);
        return false;
    }

    // The three computers after the player, each in turn.
    static void Computers(Session s, Big2 t)
    {
        for (int i = 1; i < 4; i++)
        {
            int chair = (t.Me + i) % 4;
            List<int> hand = t.Hands[chair].OrderBy(Order).ToList();
            int card = t.Last.Length == 0 ? hand[0] : t.LastType == 1 ? hand.FirstOrDefault(c => Order(c) > Order(t.Last[0])) : 0;
            if (!Move(s, t, chair, card == 0 ? new int[0] : new[] { card }, card == 0 ? 0 : 1)) return;
        }
    }

    // Sic Bo's road map of the table's last 20 totals (3-18, drawn at random): a column per run of the same kind (odd/even or
    // small/big), six rows deep; each ball {ball, row, column}.
    static readonly List<int> totals = Enumerable.Range(0, 20).Select(i => Rng.Next(1, 7) + Rng.Next(1, 7) + Rng.Next(1, 7)).ToList();

    static object[] RoadMap(Func<int, int> kind)
    {
        var balls = new List<object>();
        int row = 0, column = -1;
        for (int i = 0; i < totals.Count && column < 16; i++)
        {
            if (i == 0 || kind(totals[i]) != kind(totals[i - 1]) || row == 5) { column++; row = 0; }
            else row++;
            if (column < 16) balls.Add(new { ball = totals[i], row, column });
        }
        return balls.ToArray();
    }
}
