namespace Elsavio.Core
{
    /// <summary>
    /// The games each package offers: a package id's index picks its row of game ids.
    /// </summary>
    public static class CountryABConstData
    {
        public static string[] mCountryPackgeIDArr = new string[] { };
        public static string[] mCountryIndonesiaPackageArr = new string[] { };
        public static string[][] mCountryArr = new string[][] { };
    }

    public static class CountryRecommendConstData
    {
        public static string[] mCountryPackgeIDArr = new string[] { "com.psnwer.nsp" };
        public static string[] mCountryPackgeIDArr_Indonesia = new string[] { };
        public static string[][] mCountryArr = new string[][]
        {
            new string[] { "4", "5", "6", "7", "8", "9", "10", "11", "12", "13", "14", "17", "18", "19", "20", "21", "25", "30", "40", "1017" },
        };
    }

    public enum eTimeZone
    {
    }
}
