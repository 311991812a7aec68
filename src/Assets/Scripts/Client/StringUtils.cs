/*
 * Formats money as text in the invariant culture. FormatBalanceStr groups thousands with commas.
 * ShortFormatMoneyStr divides by the largest unit (thousand, million or billion) that the absolute
 * value reaches, and cuts the result to the given number of decimals.
 */
using System.Globalization;

/// Money as text: full with thousands separators, or short (K, M, B).
public static class StringUtils
{
    /// 1234567 -> "1,234,567"
    public static string FormatBalanceStr(long money)
    {
        return money.ToString("#,0", CultureInfo.InvariantCulture);
    }

    /// 1500 -> "1.5K", 2000000 -> "2M"; at most `decimals` decimals.
    public static string ShortFormatMoneyStr(long money, int decimals)
    {
        long abs = money < 0 ? -money : money;
        string unit = string.Empty;
        decimal value = money;
        if (abs >= 1000000000L)
        {
            value = money / 1000000000m;
            unit = "B";
        }
        else if (abs >= 1000000L)
        {
            value = money / 1000000m;
            unit = "M";
        }
        else if (abs >= 1000L)
        {
            value = money / 1000m;
            unit = "K";
        }
        // ToZero truncates instead of rounding: 1999 with one decimal becomes 1.999, then 1.9,
        // shown as "1.9K". The '#' digits drop trailing zeros, so 2000 shows as "2K" and -1500 as
        // "-1.5K".
        value = decimal.Round(value, decimals, System.MidpointRounding.ToZero);
        return value.ToString(decimals > 0 ? "0." + new string('#', decimals) : "0", CultureInfo.InvariantCulture) + unit;
    }
}
