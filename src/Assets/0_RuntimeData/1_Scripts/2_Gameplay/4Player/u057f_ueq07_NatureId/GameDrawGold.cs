// Coin amounts as text (= MoneyString.ToString, Utility.FormatChipsShow, UnitUtils.FormatChip).
public static class GameDrawGold
{
    public static string NumToStrWithComma(long num)
    {
        return num.ToString("#,0", System.Globalization.CultureInfo.InvariantCulture);
    }
}
