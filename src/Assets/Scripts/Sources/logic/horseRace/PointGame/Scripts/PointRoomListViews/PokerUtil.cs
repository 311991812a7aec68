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
    }
}
