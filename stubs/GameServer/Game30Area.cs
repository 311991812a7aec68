// Stands in for game 30 (Joker poker): one hand per player. Five cards are dealt at random from 52 and a joker
// (card = suit * 16 + rank 1-13, the joker 0x42); the cards not held are drawn again; the hand's win is its type's odds
// times the bet and stays pending until it is exchanged into the coins (18) or put at stake in the gamble (12): the
// player's card against the dealer's (13), higher doubles the stake, lower loses it, until the player collects (14).
// The bets are the room's (its stake / 100 times 10 to 500); each room keeps its big wins for its row and its history.
// Every answer is a game message whose subcmd is the request's and whose privatedata is that sub's JSON.
using System.Text.Json.Nodes;
using static GameServer.Server;

namespace GameServer;

public static class Game30Area
{
    const string Id = "30";
    const int Joker = 0x42;
    static readonly int[] betList = { 10, 20, 50, 100, 200, 500 };
    // the odds of the hand types 1-12 (1 jacks or better ... 8 four of a kind, 9 straight flush, 10 five of a kind, 11 royal flush with the joker, 12 royal flush)
    static readonly int[] odds = { 1, 2, 3, 4, 5, 7, 0, 20, 50, 100, 250, 800 };
    static int commonJp = 100000, commonOnlineJp = 500000;

    class Hand
    {
        public int Seq, Status /* TableGameStatus: 0 free, 1 wait hold, 2 gamble */, Bet = 10, Periode, DealerCard;
        public int[] Cards;
        public long Win;
    }

    // (player, room id) -> the hand at that machine
    static readonly Dictionary<(Player, string), Hand> hands = new Dictionary<(Player, string), Hand>();
    // room id -> its big wins (full house and up), the latest first
    static readonly Dictionary<string, List<(int type, object win)>> bigWins = new Dictionary<string, List<(int, object)>>();

    static List<(int type, object win)> BigWins(string roomId)
    {
        if (!bigWins.TryGetValue(roomId ?? "", out var l)) bigWins[roomId ?? ""] = l = new List<(int, object)>();
        return l;
    }

    static int[] Bets(string roomId) => betList.Select(b => b * (int)(LobbyArea.Rooms.FirstOrDefault(r => r.GameId == Id && r.RoomId == roomId)?.Stake ?? 100) / 100).ToArray();

    // the card's rank for the gamble: the ace over the king, the joker over all
    static int Rank(int card) => card == Joker ? 15 : card % 16 == 1 ? 14 : card % 16;

    static Hand Get(Player p, string roomId = null)
    {
        if (!hands.TryGetValue((p, roomId ?? p.RoomId), out Hand h)) hands[(p, roomId ?? p.RoomId)] = h = new Hand();
        return h;
    }

    public static void Register()
    {
        // Room enter: TableInfo {gameStatus, sceneInfo (the gamble's stake), gameUniqueId, betList, oddsList, iBet, cardList, commonJp, commonOnlineJp}.
        RoomPrivates[Id] = (s, room) =>
        {
            Hand h = Get(s.Player, room);
            h.Seq = 0; // the client counts its sequence from the room enter
            return Json(new
            {
                gameStatus = h.Status, sceneInfo = h.Status == 2 ? Json(new { GambleAmount = h.Win }) : "", gameUniqueId = h.Periode,
                betList = Bets(room), oddsList = odds.Select(o => new { odds = o }).ToArray(), iBet = Bets(room).Contains(h.Bet) ? h.Bet : Bets(room)[0], cardList = h.Cards ?? new int[0], commonJp, commonOnlineJp,
            });
        };
        // 1 deal {iBet}: the bet is paid, five cards -> {logicSeq, iBet, allPacketJetton, cardList}.
        OnGame(Id, 1, (s, req) =>
        {
            Hand h = Get(s.Player);
            int bet = Int(PrivateData(req)["iBet"]);
            if (h.Status != 0 || !Bets(s.Player.RoomId).Contains(bet) || bet > s.Player.Coin) return;
            s.Player.Coin -= bet;
            commonJp += bet / 10; commonOnlineJp += bet / 5;
            h.Bet = bet;
            h.Win = 0;
            h.Periode++;
            h.Status = 1;
            h.Cards = Deal(5, new int[0]);
            s.Send(GameData(Id, 1, new { logicSeq = ++h.Seq, iBet = bet, allPacketJetton = s.Player.Coin, cardList = h.Cards }));
            SendCoin(s.Player);
        });
        // 2 draw {holdCardIndexList}: the cards not held are drawn again -> {logicSeq, allPacketJetton, clientHoldSeq, iBet, gambleButton, cardList, iWinScore, winCardType}.
        OnGame(Id, 2, (s, req) =>
        {
            Hand h = Get(s.Player);
            if (h.Status != 1) return;
            int[] hold = (PrivateData(req)["holdCardIndexList"]?.AsArray().Select(n => Int(n)) ?? new int[0]).Where(i => i >= 0 && i < 5).Distinct().ToArray();
            int[] drawn = Deal(5 - hold.Length, hold.Select(i => h.Cards[i]).ToArray());
            for (int i = 0, k = 0; i < 5; i++) if (!hold.Contains(i)) h.Cards[i] = drawn[k++];
            int type = Type(h.Cards);
            h.Win = type == 0 ? 0 : (long)odds[type - 1] * h.Bet;
            h.Status = 0;
            var wins = BigWins(s.Player.RoomId);
            if (type >= 6) { wins.Insert(0, (type, new { cardType = type, nickName = s.Player.Name, Bet = (long)h.Bet, score = h.Win, cardList = h.Cards, WinCardList = h.Cards, periode = h.Periode, timeStamp = (int)DateTimeOffset.Now.ToUnixTimeSeconds() })); if (wins.Count > 20) wins.RemoveAt(20); }
            s.Send(GameData(Id, 2, new { logicSeq = ++h.Seq, allPacketJetton = s.Player.Coin, clientHoldSeq = hold, iBet = h.Bet, gambleButton = new int[0], cardList = h.Cards, iWinScore = h.Win, winCardType = type }));
        });
        // 8 the jackpot values, asked every 10 s -> {commonJp, commonOnlineJp, jpType 0}.
        OnGame(Id, 8, (s, req) => s.Send(GameData(Id, 8, new { commonJp, commonOnlineJp, jpType = 0, addScore = 0L, mul = 0L, cardType = 0L })));
        // 12 gamble: the pending win is put at stake -> {logicSeq, dealerCard, gambleAmount}.
        OnGame(Id, 12, (s, req) =>
        {
            Hand h = Get(s.Player);
            if (h.Win <= 0) return;
            h.Status = 2;
            h.DealerCard = Deal(1, new int[0])[0];
            s.Send(GameData(Id, 12, new { logicSeq = ++h.Seq, dealerCard = h.DealerCard, gambleAmount = h.Win }));
        });
        // 13 the gamble's card against the dealer's -> {logicSeq, playerCard, isWin, gambleAmount, allPacketJetton}: higher doubles
        //   the stake and is the next round's dealer card, the same keeps it, lower loses it and ends the round.
        OnGame(Id, 13, (s, req) =>
        {
            Hand h = Get(s.Player);
            if (h.Status != 2) return;
            int card = Deal(1, new[] { h.DealerCard })[0];
            int order = Rank(card).CompareTo(Rank(h.DealerCard));
            h.Win = order > 0 ? h.Win * 2 : order == 0 ? h.Win : 0;
            if (h.Win == 0) h.Status = 0;
            else h.DealerCard = card;
            s.Send(GameData(Id, 13, new { logicSeq = ++h.Seq, playerCard = card, isWin = h.Win > 0, gambleAmount = h.Win, allPacketJetton = s.Player.Coin }));
        });
        // 14 the player leaves the gamble with the stake, pending as the hand's win -> {}.
        OnGame(Id, 14, (s, req) =>
        {
            Hand h = Get(s.Player);
            if (h.Status != 2) return;
            h.Status = 0;
            s.Send(GameData(Id, 14, new { }));
        });
        // 18 exchange: the pending win goes into the coins -> {logicSeq, exchangeJetton, allPacketJetton}; refused (19) when there is none.
        OnGame(Id, 18, (s, req) =>
        {
            Hand h = Get(s.Player);
            if (h.Win <= 0) { s.Send(GameData(Id, 19, new { reason = "Nothing to exchange" })); return; }
            long win = h.Win;
            s.Player.Coin += win;
            h.Win = 0;
            h.Status = 0;
            s.Send(GameData(Id, 18, new { logicSeq = ++h.Seq, exchangeJetton = win, allPacketJetton = s.Player.Coin }));
            SendCoin(s.Player);
        });
        // 211 {gameid 30}: a row per room -> {cmd, body {gameid, roomList [{roomId, ownerName, bet, victoryHis [{t 1 today, c card type}]}]}}.
        Handlers.TryGetValue(Cmd.CMD_QUERY_ROOMLIST, out Handler roomList);
        On(Cmd.CMD_QUERY_ROOMLIST, (s, req) =>
        {
            if (Str(req["body"]?["gameid"]) != Id) { roomList(s, req); return; }
            s.Send(Msg(Cmd.CMD_QUERY_ROOMLIST, new
            {
                gameid = Id,
                roomList = LobbyArea.Rooms.Where(r => r.GameId == Id).Select(r => new
                {
                    roomId = r.RoomId, ownerName = LobbyArea.Members(r).FirstOrDefault()?.Name ?? "", bet = Bets(r.RoomId)[0],
                    victoryHis = BigWins(r.RoomId).Select(w => new { t = 1, c = w.type }).ToArray(),
                }).ToArray(),
            }));
        });
        // 302 {gameId:"30", subMsgId:15, subMsg:{roomId}}: the room's big wins -> the same shape, subMsg {roomId, histroyList}.
        GlobalMsgs[Id] = (s, body) =>
        {
            if (Int(body?["subMsgId"]) != 15) return;
            int roomId = Int(JsonNode.Parse(Str(body["subMsg"]) ?? "{}")?["roomId"]);
            s.Send(Msg(Cmd.CMD_SINGLG_GAME_GLOBAL_MSG, new { gameId = Id, subMsgId = 15, subMsg = Json(new { roomId, histroyList = BigWins(roomId.ToString()).Select(w => w.win).ToArray() }) }));
        };
    }

    // count cards from the 53 not in kept
    static int[] Deal(int count, int[] kept)
    {
        var deck = Enumerable.Range(0, 4).SelectMany(suit => Enumerable.Range(1, 13).Select(rank => suit * 16 + rank)).Append(Joker).Except(kept);
        return deck.OrderBy(_ => Rng.Next()).Take(count).ToArray();
    }

    // the best hand type (0 none); the joker stands for the card that makes the best hand
    static int Type(int[] cards)
    {
        if (!cards.Contains(Joker)) return NaturalType(cards, false);
        int[] rest = cards.Where(c => c != Joker).ToArray();
        int best = 0;
        for (int suit = 0; suit < 4; suit++)
            for (int rank = 1; rank <= 13; rank++)
                if (!rest.Contains(suit * 16 + rank)) best = Math.Max(best, NaturalType(rest.Append(suit * 16 + rank).ToArray(), true));
        return rest.Select(c => c % 16).Distinct().Count() == 1 ? 10 : best;
    }

    static int NaturalType(int[] cards, bool joker)
    {
        int[] ranks = cards.Select(c => c % 16).OrderBy(r => r).ToArray();
        int[] counts = ranks.GroupBy(r => r).Select(g => g.Count()).OrderByDescending(n => n).ToArray();
        bool flush = cards.Select(c => c / 16).Distinct().Count() == 1;
        bool royal = ranks.SequenceEqual(new[] { 1, 10, 11, 12, 13 });
        bool straight = counts.Length == 5 && (ranks[4] - ranks[0] == 4 || royal);
        if (flush && royal) return joker ? 11 : 12;
        if (flush && straight) return 9;
        if (counts[0] == 4) return 8;
        if (counts[0] == 3 && counts[1] == 2) return 6;
        if (flush) return 5;
        if (straight) return 4;
        if (counts[0] == 3) return 3;
        if (counts[0] == 2 && counts[1] == 2) return 2;
        if (counts[0] == 2 && ranks.GroupBy(r => r).Any(g => g.Count() == 2 && (g.Key >= 11 || g.Key == 1))) return 1;
        return 0;
    }
}
