/*
 * Maps integer card values to card art and labels. Each function accepts four ranges of thirteen
 * values: 1–13, 17–29, 33–45 and 49–61. The rank is the value minus 0, 16, 32 or 48. The range
 * picks either a file suffix ("_square", "_red", "_blossom", "_black") or, for the type sprites, a
 * name under "Color/". Outside those ranges, the texture and card sprite loaders return null and
 * GetPokerStr returns an empty string. Every call goes to Resources.Load.
 */
using UnityEngine;

/// <summary>
/// 自定义UGUI的扩员类
/// </summary>
public class UIExtand
{
    /// <summary>
    /// 获取扑克牌对应的texture 大图
    /// </summary>
    public static Texture GetPokerBigTexture(int pokeValue)
    {
        Texture pokeTxture = null;
        int num = 0;
        string pre = string.Empty;

        // Example: pokeValue 20 falls in 17–29, giving num 4 and pre "_red", so the path is
        // "PokerBig/4_red".
        if (pokeValue >= 1 && pokeValue <= 13)
        {
            num = pokeValue;
            pre = "_square";
        }
        else if (pokeValue >= 17 && pokeValue <= 29)
        {
            num = pokeValue - 16;
            pre = "_red";
        }
        else if (pokeValue >= 33 && pokeValue <= 45)
        {
            num = pokeValue - 32;
            pre = "_blossom";
        }
        else if (pokeValue >= 49 && pokeValue <= 61)
        {
            num = pokeValue - 48;
            pre = "_black";
        }

        // num stays 0 only when no range matched, so Resources is never queried for such a value.
        if (num == 0 || pre.Length == 0)
        {
            return null;
        }

        // The as cast also yields null when the resource is missing or is not a Texture.
        pokeTxture = Resources.Load("PokerBig/" + num + pre, typeof(Texture)) as Texture;

        return pokeTxture;
    }

    /// <summary>
    /// 获取扑克牌对应的tecture
    /// </summary>
    public static Texture GetPokerTexture(int pokeValue)
    {
        // Same mapping as GetPokerBigTexture, but loads from "Poker/"; for example, 33 gives
        // "Poker/1_blossom".
        Texture pokeTxture = null;
        int num = 0;
        string pre = string.Empty;

        if (pokeValue >= 1 && pokeValue <= 13)
        {
            num = pokeValue;
            pre = "_square";
        }
        else if (pokeValue >= 17 && pokeValue <= 29)
        {
            num = pokeValue - 16;
            pre = "_red";
        }
        else if (pokeValue >= 33 && pokeValue <= 45)
        {
            num = pokeValue - 32;
            pre = "_blossom";
        }
        else if (pokeValue >= 49 && pokeValue <= 61)
        {
            num = pokeValue - 48;
            pre = "_black";
        }

        if (num == 0 || pre.Length == 0)
        {
            return null;
        }

        pokeTxture = Resources.Load("Poker/" + num + pre, typeof(Texture)) as Texture;

        return pokeTxture;
    }

    /// <summary>
    /// 获取扑克牌所正式的数字或者文字表示
    /// </summary>
    public static string GetPokerStr(int pokeValue)
    {
        string num = string.Empty;
        int tempValue = 0;

        // tempValue becomes the rank 1–13, or stays 0 for a value outside every range.
        if (pokeValue >= 1 && pokeValue <= 13)
        {
            tempValue = pokeValue;
        }
        else if (pokeValue >= 17 && pokeValue <= 29)
        {
            tempValue = pokeValue - 16;
        }
        else if (pokeValue >= 33 && pokeValue <= 45)
        {
            tempValue = pokeValue - 32;
        }
        else if (pokeValue >= 49 && pokeValue <= 61)
        {
            tempValue = pokeValue - 48;
        }

        // Rank 1 gives "A", 2–10 their digits, and 11, 12, 13 give "J", "Q", "K". For example, 59
        // − 48 = 11 gives "J". A tempValue of 0 matches no branch and leaves the string empty.
        if (tempValue == 1)
        {
            num = "A";
        }
        else if (tempValue <= 10 && tempValue > 1)
        {
            num = tempValue.ToString();
        }
        else if (tempValue == 11)
        {
            num = "J";
        }
        else if (tempValue == 12)
        {
            num = "Q";
        }
        else if (tempValue == 13)
        {
            num = "K";
        }

        return num;
    }

    /// <summary>
    /// Alias of GetPokerStr.
    /// </summary>
    public static string GetPokerNumStr(int pokeValue)
    {
        return GetPokerStr(pokeValue);
    }

    /// <summary>
    /// Alias of GetPokerBigTexture.
    /// </summary>
    public static Texture LoadPokerBigTexture(int pokeValue)
    {
        return GetPokerBigTexture(pokeValue);
    }

    /// <summary>
    /// Alias of GetPokerTexture.
    /// </summary>
    public static Texture LoadPokerTexture(int pokeValue)
    {
        return GetPokerTexture(pokeValue);
    }

    /// <summary>
    /// 获取扑克牌对应的sprite
    /// </summary>
    public static Sprite GetPokerBigSprite(int pokeValue)
    {
        // Loaded as a Sprite from "Poker/", the same path GetPokerSprite uses, not from
        // "PokerBig/".
        Sprite pokeTxture = null;
        int num = 0;
        string pre = string.Empty;

        if (pokeValue >= 1 && pokeValue <= 13)
        {
            num = pokeValue;
            pre = "_square";
        }
        else if (pokeValue >= 17 && pokeValue <= 29)
        {
            num = pokeValue - 16;
            pre = "_red";
        }
        else if (pokeValue >= 33 && pokeValue <= 45)
        {
            num = pokeValue - 32;
            pre = "_blossom";
        }
        else if (pokeValue >= 49 && pokeValue <= 61)
        {
            num = pokeValue - 48;
            pre = "_black";
        }

        if (num == 0 || pre.Length == 0)
        {
            return null;
        }

        pokeTxture =(Resources.Load("Poker/" + num + pre, typeof(Sprite)) as Sprite);

        return pokeTxture;
    }


    /// <summary>
    /// Picks by range only, ignoring rank: 1–13 gives "tips_sign_flush3", 17–29 "tips_sign_flush",
    /// 33–45 "tips_sign_flush4" and 49–61 "tips_sign_flush2". For any other value the name stays
    /// empty and the path is just "Color/".
    /// </summary>
    public static Sprite GetPokerTypeTexture(int pokeValue)
    {
        string pokeTxture = string.Empty;

        if (pokeValue >= 1 && pokeValue <= 13)
        {
            pokeTxture = "tips_sign_flush3";
        }
        else if (pokeValue >= 17 && pokeValue <= 29)
        {
            pokeTxture = "tips_sign_flush";
        }
        else if (pokeValue >= 33 && pokeValue <= 45)
        {
            pokeTxture = "tips_sign_flush4";
        }
        else if (pokeValue >= 49 && pokeValue <= 61)
        {
            pokeTxture = "tips_sign_flush2";
        }

        return Resources.Load("Color/"+ pokeTxture, typeof(Sprite)) as Sprite;
    }

    /// <summary>
    /// Same ranges, names and path as GetPokerTypeTexture.
    /// </summary>
    public static Sprite GetPokerTypeTexture_kh(int pokeValue)
    {
        string pokeTxture = string.Empty;

        if (pokeValue >= 1 && pokeValue <= 13)
        {

            pokeTxture = "tips_sign_flush3";
        }
        else if (pokeValue >= 17 && pokeValue <= 29)
        {
            pokeTxture = "tips_sign_flush";
        }
        else if (pokeValue >= 33 && pokeValue <= 45)
        {
            pokeTxture = "tips_sign_flush4";
        }
        else if (pokeValue >= 49 && pokeValue <= 61)
        {
            pokeTxture = "tips_sign_flush2";
        }
        return Resources.Load("Color/" + pokeTxture, typeof(Sprite)) as Sprite;
    }

    /// <summary>
    /// 获取扑克牌对应的sprite
    /// </summary>
    public static Sprite GetPokerSprite(int pokeValue)
    {
        // Same mapping as GetPokerTexture, returned as a Sprite; for example, 13 gives
        // "Poker/13_square".
        Sprite pokeTxture = null;
        int num = 0;
        string pre = string.Empty;

        if (pokeValue >= 1 && pokeValue <= 13)
        {
            num = pokeValue;
            pre = "_square";
        }
        else if (pokeValue >= 17 && pokeValue <= 29)
        {
            num = pokeValue - 16;
            pre = "_red";
        }
        else if (pokeValue >= 33 && pokeValue <= 45)
        {
            num = pokeValue - 32;
            pre = "_blossom";
        }
        else if (pokeValue >= 49 && pokeValue <= 61)
        {
            num = pokeValue - 48;
            pre = "_black";
        }

        if (num == 0 || pre.Length == 0)
        {
            return null;
        }

        pokeTxture = (Resources.Load("Poker/" + num + pre, typeof(Sprite)) as Sprite);

        return pokeTxture;
    }
}
