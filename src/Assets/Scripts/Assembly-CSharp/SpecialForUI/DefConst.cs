// The chip skin setting (PlayerPrefs): CHIP_OPEN_CLOSE holds CHIP_ORIGIN for the original chips, else the new skin.
public static class DefConst
{
    public const string CHIP_OPEN_CLOSE = "CHIP_OPEN_CLOSE";
    public const int CHIP_ORIGIN = 0;
    public const int CHIP_NEW = 1;
}
