// Part of the game-server stand-in (game 6): the card type of five cards, which its machine pays by; the tests rank
// the dealt cards by the same file.
using System.Linq;

namespace GameServer;

public static class Game6Hands
{
    // The card type of five cards as the client numbers it (its paytable row is 10 - type): 10 royal flush, 9 five of a
    // kind (none without jokers), 8 straight flush, 7 four of a kind, 6 full house, 5 flush, 4 straight, 3 three of a
    // kind, 2 two pair, 1 a pair of aces, 0 none paid. A card's rank is card % 16 (1 the ace), its suit card / 16.
    public static int CardType(int[] five)
    {
        int[] ranks = five.Select(c => c % 16).OrderBy(r => r).ToArray();
        int[] counts = ranks.GroupBy(r => r).Select(g => g.Count()).OrderByDescending(n => n).ToArray();
        bool flush = five.All(c => c / 16 == five[0] / 16), royal = ranks.SequenceEqual(new[] { 1, 10, 11, 12, 13 });
        bool straight = counts.Length == 5 && (ranks[4] - ranks[0] == 4 || royal);
        return flush && royal ? 10 : flush && straight ? 8 : counts[0] == 4 ? 7 : counts[0] == 3 && counts[1] == 2 ? 6 : flush ? 5
            : straight ? 4 : counts[0] == 3 ? 3 : counts[1] == 2 ? 2 : ranks.Count(r => r == 1) == 2 ? 1 : 0;
    }
}
