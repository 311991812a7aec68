// The PlayerPrefs keys of the login page.
public static class LocalStore
{
    public const string KEY_LANGUAGE = "KEY_LANGUAGE";
}
