namespace FenbeNex
{
    // One language the player can pick: its code (the saved choice) and the name shown in the dropdown.
    public class LocalizationItem
    {
        public string mLanguage;
        public string mLanguageDes;
    }
}
