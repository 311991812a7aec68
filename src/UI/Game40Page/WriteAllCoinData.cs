/*
 * Formats odds values and names the pools for the lottery screens.
 */
using UnityEngine.UI;

/// <summary>
/// 4D 彩票的数值显示：赔率（服务器给的万分比）和国家奖池名
/// </summary>
public static class WriteAllCoinData
{
    //赔率写入文本：odds / 10000，最多两位小数
    public static void WriteNoColorMoney(Text text, int odds)
    {
        // The invariant culture keeps the dot: 12345 gives 1.23, 95000 gives 9.5, and 0 gives 0.
        text.text = (odds / 10000f).ToString("0.##", System.Globalization.CultureInfo.InvariantCulture);
    }

    //countryType 对应的奖池名
    public static string GetPoolName(int countryType)
    {
        // Any countryType outside 1 to 6 gets the plain POOLS.
        switch (countryType)
        {
            case 1: return "SINGAPORE POOLS";
            case 2: return "HONGKONG POOLS";
            case 3: return "SYDNEY POOLS";
            case 4: return "CHINA POOLS";
            case 5: return "CHINA 4D POOLS";
            case 6: return "SINGAPORE 4D POOLS";
        }
        return "POOLS";
    }
}
