// Stands in for the game server's bank and store: the bank pages' queries, the bank names, registering an
// account, deposit and withdraw (they move the player's coins; a withdrawal above the balance is refused), the bank
// rule, the store's purchase, a day's detail record and the take-coin confirm.
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using static GameServer.Server;

namespace GameServer;

public static class BankArea
{
    // The banks a player can register, with the length of their account numbers; the casino's own account.
    static readonly (string name, int length)[] banks = { ("BCA", 10), ("BNI", 10), ("BRI", 15), ("MANDIRI", 13) };
    static readonly object casinoBank = new { bankName = "BCA", accNumber = "8880012345", accName = "Casino Payment" };
    // The bank's rules, announced to each player once.
    public const string Rules = "Transfer the amount to the casino's account, then submit the deposit with the transfer's date.";
    static readonly HashSet<Player> ruleAnnounced = new HashSet<Player>();

    public static void Register()
    {
        // {"cmd":150,"body":{"type","isLobby","tbcode"}}: no account registered -> {"cmd":150,"body":{"result","errmsg","isShowInsertBank":true}};
        // type 1 -> {"cmd":151,"body":{"yourBank":{"bankName","accNumber","accName"},"transToBan":{…},"date":"yyyy-MM-dd","depositAmount"}},
        // type 2 -> {"cmd":152,"body":{"bank":{…},"balance"}}, type 3 -> {"cmd":153,"body":{"trans":[{"time","ket","nominal","status"}]}},
        // type 4 -> {"cmd":154,"body":{"bonus":[{"time","amount","bonus"}]}}.
        On(Cmd.CMD_QUERY_BANK, (s, req) =>
        {
            Player p = s.Player;
            int type = Int(req["body"]?["type"]);
            if (p == null) { s.Send(Msg(Cmd.CMD_QUERY_BANK, new { result = false, errmsg = "Not logged in", isShowInsertBank = false })); return; }
            if (p.BankName == null) { s.Send(Msg(Cmd.CMD_QUERY_BANK, new { result = true, errmsg = "", isShowInsertBank = true })); return; }
            var yourBank = new { bankName = p.BankName, accNumber = p.BankAccNumber, accName = p.BankAccName };
            switch (type)
            {
                case 1:
                    s.Send(Msg(Cmd.CMD_QUERY_BANK_DEPOSIT, new { yourBank, transToBan = casinoBank, date = DateTime.Now.ToString("yyyy-MM-dd"), depositAmount = 0L }));
                    break;
                case 2:
                    s.Send(Msg(Cmd.CMD_QUERY_BANK_WITHDRAW, new { bank = yourBank, balance = p.Coin }));
                    break;
                case 3:
                    s.Send(Msg(Cmd.CMD_QUERY_BANK_STATUS, new { trans = Enumerable.Reverse(p.BankTrans).ToArray() }));
                    break;
                case 4:
                    var deposits = p.BankTrans.Where(t => t.ket == "Deposit").Reverse();
                    s.Send(Msg(Cmd.CMD_QUERY_BANK_BONUS, new { bonus = deposits.Select(t => new { t.time, amount = long.Parse(t.nominal), bonus = 0L }).ToArray() }));
                    break;
                default:
                    s.Send(Msg(Cmd.CMD_QUERY_BANK, new { result = false, errmsg = "Unknown bank page", isShowInsertBank = false }));
                    break;
            }
        });

        // {"cmd":155} -> {"cmd":155,"body":{"result","errmsg","bank":[{"bankName","accNumberLength"}]}}
        On(Cmd.CMD_QUERY_BANK_NAME_LENGTH, (s, req) =>
            s.Send(Msg(Cmd.CMD_QUERY_BANK_NAME_LENGTH, new { result = true, errmsg = "", bank = banks.Select(b => new { bankName = b.name, accNumberLength = b.length }).ToArray() })));

        // {"cmd":156,"body":{"bankName","accNumber","accName"}} -> {"cmd":156,"body":{"result","errmsg"}}
        On(Cmd.CMD_INSERT_BANK, (s, req) =>
        {
            Player p = s.Player;
            JsonNode body = req["body"];
            string name = Str(body?["bankName"]) ?? "", number = (Str(body?["accNumber"]) ?? "").Trim(), accName = (Str(body?["accName"]) ?? "").Trim();
            var bank = banks.FirstOrDefault(b => b.name == name);
            string error = p == null ? "Not logged in"
                : bank.name == null ? "Unknown bank"
                : number.Length != bank.length || !number.All(char.IsDigit) ? $"The account number of {name} has {bank.length} digits"
                : accName == "" ? "Account name empty" : null;
            if (error == null) { p.BankName = name; p.BankAccNumber = number; p.BankAccName = accName; }
            s.Send(Msg(Cmd.CMD_INSERT_BANK, new { result = error == null, errmsg = error ?? "" }));
        });

        // {"cmd":157,"body":{"amount","date"}} -> {"cmd":157,"body":{"result","errmsg"}}; the coins are credited (cmd 5).
        On(Cmd.CMD_DOING_DEPOSIT, (s, req) =>
        {
            Player p = s.Player;
            long amount = Long(req["body"]?["amount"]);
            string error = p == null ? "Not logged in" : p.BankName == null ? "Register a bank account first" : amount <= 0 ? "Enter an amount" : null;
            if (error == null) Move(p, amount, "Deposit");
            s.Send(Msg(Cmd.CMD_DOING_DEPOSIT, new { result = error == null, errmsg = error ?? "" }));
        });

        // {"cmd":158,"body":{"amount"}} -> {"cmd":158,"body":{"result","errmsg"}}; above the balance refused, else the coins are taken (cmd 5).
        On(Cmd.CMD_DOING_WITHDRAW, (s, req) =>
        {
            Player p = s.Player;
            long amount = Long(req["body"]?["amount"]);
            string error = p == null ? "Not logged in" : p.BankName == null ? "Register a bank account first" : amount <= 0 ? "Enter an amount"
                : amount > p.Coin ? "Insufficient balance" : null;
            if (error == null) Move(p, -amount, "Withdraw");
            s.Send(Msg(Cmd.CMD_DOING_WITHDRAW, new { result = error == null, errmsg = error ?? "" }));
        });

        // {"cmd":98,"body":{"ruleType"}} -> {"cmd":98,"body":{"result","content","errmsg"}}: the rules the first time a player
        // opens the bank; after that empty content, and the bank page goes straight on.
        On(Cmd.CMD_BANK_RULE, (s, req) =>
        {
            bool firstTime;
            lock (ruleAnnounced) firstTime = s.Player != null && ruleAnnounced.Add(s.Player);
            s.Send(Msg(Cmd.CMD_BANK_RULE, new { result = s.Player != null, content = firstTime ? Rules : "", errmsg = s.Player != null ? "" : "Not logged in" }));
        });

        // {"cmd":120,"productId":"….<N>gold","receipt","transactionID"} -> {"cmd":120,"GoldNum","addCoin"} (flat); each transactionID credited once.
        On(Cmd.UnityBuyCoinReq, (s, req) =>
        {
            Player p = s.Player;
            if (p == null) return;
            Match m = Regex.Match(Str(req["productId"]) ?? "", @"(\d+)gold$");
            long add = m.Success && p.Purchases.Add(Str(req["transactionID"]) ?? "") ? long.Parse(m.Groups[1].Value) : 0;
            p.Coin += add;
            s.Send(new { cmd = Cmd.UnityBuyCoinReq, GoldNum = p.Coin, addCoin = add });
        });

        // {"cmd":159,"body":{"actionId","date","page"}} -> {"cmd":159,"body":{"actionId","date","page","trans":[…]}}: that day's records, 10 a page.
        On(Cmd.CMD_QUERY_DETAIL_RECORD, (s, req) =>
        {
            JsonNode body = req["body"];
            string date = Str(body?["date"]) ?? "";
            int page = Int(body?["page"]);
            var trans = (s.Player?.BankTrans ?? new List<BankTrans>()).Where(t => t.time.StartsWith(date)).Skip(Math.Max(page - 1, 0) * 10).Take(10);
            s.Send(Msg(Cmd.CMD_QUERY_DETAIL_RECORD, new { actionId = Int(body?["actionId"]), date, page, trans = trans.ToArray() }));
        });

        // {"cmd":160,"gameid","takeInJetton"} -> the chips at the table grow to takeInJetton (the take-coin page offers from
        // the chips at the table up to the room's maximum; at most the coins); an asset change {"cmd":5,"body":{"coin"}}.
        On(Cmd.CMD_TAKE_COIN_CONFIRM, (s, req) =>
        {
            Player p = s.Player;
            if (p == null) return;
            p.Jetton = Math.Min(p.Coin, Math.Max(p.Jetton, Long(req["takeInJetton"])));
            SendCoin(p);
            // a domino table (gameid 5) shows the seat's new chips: SC_SUBS_ADD_CHIPS (sub 11) {iCharId, addToJetton, allPacketJetton}
            if (p.RoomGameId == "5" && p.Seat >= 0)
                foreach (Session x in InRoom("5", p.RoomId)) x.Send(GameData("5", 11, new { iCharId = p.Seat, addToJetton = p.Jetton, allPacketJetton = p.Coin }));
        });
    }

    // Adds (or takes) coins, records it and tells the player's sessions.
    static void Move(Player p, long amount, string ket)
    {
        p.Coin += amount;
        p.Jetton = Math.Min(p.Jetton, p.Coin);
        p.BankTrans.Add(new BankTrans { time = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), ket = ket, nominal = Math.Abs(amount).ToString(), status = "Success" });
        SendCoin(p);
    }
}
