using UnityEngine;

// Card texts and suit pictures of the game-4 hand-type tips (cards as in CardSpriteManager).
public static class UIHelper
{
    private static readonly string[] NUMBERS = { "A", "2", "3", "4", "5", "6", "7", "8", "9", "10", "J", "Q", "K" };
    private static readonly string[] SUITS = { "D", "C", "H", "S" };

    public static string GetGame4Number(int card)
    {
        return card < 0 ? string.Empty : NUMBERS[card % 13];
    }

    public static Sprite GetGame4FlashSprite(int card)
    {
        return Resources.Load("Poker/flush_" + SUITS[(card < 0 ? 0 : card / 13) % 4], typeof(Sprite)) as Sprite;
    }
}
