using UnityEngine;

// Playing-card faces. A card is 0..51: suit = card / 13 (D, C, H, S), value = card % 13 + 1 (1 = A ... 13 = K).
public static class CardSpriteManager
{
    private static readonly string[] SUITS = { "D", "C", "H", "S" };

    public static Sprite getSpriteByIndex(int card)
    {
        if (card < 0 || card > 51)
        {
            return Resources.Load("Poker/card_back", typeof(Sprite)) as Sprite;
        }
        return Resources.Load("Poker/" + (card % 13 + 1) + SUITS[card / 13], typeof(Sprite)) as Sprite;
    }
}
