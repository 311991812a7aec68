/// <summary>
/// Where the logo page takes the config from: the config server in a build, else the config under Resources.
/// </summary>
public static class HotScriptOption
{
    public static bool BUILD_MODE = false;
    public static string URL_CONFIG = string.Empty;
    public static string LOCAL_CONFIG = "Config/config";
}
