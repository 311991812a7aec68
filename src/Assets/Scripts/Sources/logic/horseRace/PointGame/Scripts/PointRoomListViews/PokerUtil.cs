using UnityEngine;

namespace PointGame
{
    // The Point game's domino helpers: a domino is up * 10 + down pips.
    public static class PokerUtil
    {
        public static string GetCardText(int card)
        {
            return ((card / 10) % 10) + "|" + (card % 10);
        }

        // The domino's face sprite, from Resources "Domino/<card>".
        public static Sprite GetFlushSprite(int card)
        {
            return Resources.Load<Sprite>("Domino/" + card);
        }
    
        // The points of a hand: the first two dominoes' pips and the rest's, each mod 10 ("head/tail").
        public static string GetPointMeaning(int[] cards)
        {
            if (cards == null || cards.Length < 2)
            {
                return string.Empty;
            }
            int head = 0;
            int tail = 0;
            for (int i = 0; i < cards.Length; i++)
            {
                int pips = cards[i] / 10 % 10 + cards[i] % 10;
                if (i < 2) head += pips; else tail += pips;
            }
            return cards.Length > 2 ? (head % 10) + "/" + (tail % 10) : (head % 10).ToString();
        }
}
}
