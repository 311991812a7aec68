/*
 * Classifies a QiuQiu hand by summing both halves of every card and counting doubles and halves
 * showing six. The checks run in order: all doubles, then every card holding a six, then a total
 * of at least 38, then a total of at most 9. The first match names the hand, otherwise the result
 * is empty. A null array or one with fewer than four cards gives empty, and longer arrays are
 * counted whole.
 */
namespace Game5
{
    // Domino QiuQiu's special hands, from the four dominoes (each card is up * 10 + down pips).
    public static class Logic
    {
        public static string GetSpecialWinText(int[] cards)
        {
            if (cards == null || cards.Length < 4)
            {
                return string.Empty;
            }
            int total = 0;
            int doubles = 0;
            int withSix = 0;
            for (int i = 0; i < cards.Length; i++)
            {
                int up = (cards[i] / 10) % 10;
                int down = cards[i] % 10;
                total += up + down;
                if (up == down)
                {
                    doubles++;
                }
                if (up == 6 || down == 6)
                {
                    withSix++;
                }
            }
            if (doubles == cards.Length)
            {
                return "BALAK";
            }
            if (withSix == cards.Length)
            {
                return "SIX GOD";
            }
            // Example: 66, 66, 56 and 65 total 46 but every card holds a six, so the result is SIX
            // GOD rather than PURE BIG.
            if (total >= 38)
            {
                return "PURE BIG";
            }
            if (total <= 9)
            {
                return "PURE SMALL";
            }
            return string.Empty;
        }
    }
}
