// Stands in for the game server's store: the state kept per player (account, coins, room, seat, bets, mail).
namespace GameServer;

public class Player
{
    public string Id;
    public string Account;
    public string Password;
    public string Name = "";
    public string Icon = "0";
    public long Coin = 1000000;
    public string Token = Guid.NewGuid().ToString("N");
    public string Email = "";
    public string Phone = "";
    public string Language = "en";
    // A chips-package account goes from the login to the lobby; a formal-package one through the announcement.
    public bool IsChips = true;
    // The room the player sits in (null: none), its seat and its bets (area -> amount).
    public string RoomGameId;
    public string RoomId;
    public int Seat = -1;
    public Dictionary<string, long> Bets = new Dictionary<string, long>();
    // The chips the player took to the table (room enter, sit down, take-coin confirm), counted in Coin.
    public long Jetton;
    // The bank account the player registered (BankName null: none), its deposits and withdrawals, the store purchases credited.
    public string BankName;
    public string BankAccNumber;
    public string BankAccName;
    public List<BankTrans> BankTrans = new List<BankTrans>();
    public HashSet<string> Purchases = new HashSet<string>();
    public List<Mail> Mails = new List<Mail>();
    public List<Mail> SentMails = new List<Mail>();
}

// Named as the client's MailItem reads it.
public class Mail
{
    public string mailid;
    public string title;
    public string content;
    public string date;
    public bool isReaded;
}

// Named as the client's bankTransInfo reads it.
public class BankTrans
{
    public string time;
    public string ket;
    public string nominal;
    public string status;
}

// The pots of a hand (games 4 and 5) by the levels of the bets of the hands still in (the main pot first), each with the
// hands that put in that much; the last takes what is left of the whole pot.
public static class Pot
{
    public static List<(long Amount, List<T> Players)> ByLevel<T>(List<T> hands, long pot, Func<T, bool> folded, Func<T, long> total)
    {
        var pots = new List<(long, List<T>)>();
        long done = 0;
        var levels = hands.Where(h => !folded(h)).Select(total).Where(x => x > 0).Distinct().OrderBy(x => x).ToList();
        foreach (long level in levels)
        {
            long amount = level == levels[^1] ? pot - pots.Sum(p => p.Item1) : hands.Sum(h => Math.Max(0, Math.Min(total(h), level) - done));
            pots.Add((amount, hands.Where(h => !folded(h) && total(h) >= level).ToList()));
            done = level;
        }
        return pots;
    }
}
