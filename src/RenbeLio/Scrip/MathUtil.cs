/// <summary>
/// Number texts: a count of chips or cash with a comma between each group of three digits (1,234,567).
/// </summary>
public static class MathUtil
{
    public static string GetNumberString(long count)
    {
        return count.ToString("#,0", System.Globalization.CultureInfo.InvariantCulture);
    }
}
