// The PlayerPrefs keys of the login page.
public static class LocalStore
{
    public const string KEY_LANGUAGE = "KEY_LANGUAGE";

    // the account and password remembered (the login page fills its fields with them; register stores the new ones)
    public const string STR_ACCOUNT_ID = "STR_ACCOUNT_ID";
    public const string STR_ACCOUNT_PASSWORD = "STR_ACCOUNT_PASSWORD";

    // the logo address the login answer gives, and which kind of package it is for
    public const string STR_LOGINURL = "STR_LOGINURL";
    public const string STR_LOGINURL_TYPE = "STR_LOGINURL_TYPE";
    public const int STR_LOGINURL_FORMALPACK = 0;
    public const int STR_LOGINURL_HUANPI = 1;
}
