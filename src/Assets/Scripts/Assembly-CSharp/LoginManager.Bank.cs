/// What the take-coin page and the store ask of the login: the connection, the account, the app's pay code.
public sealed partial class LoginManager
{
    private static bool isGSC = false;

    /// The game socket is connected.
    public bool IsWsConnected()
    {
        return Network.GetConnectState() == enConnectStatus.enConnectStatus_Connected;
    }

    /// No account has come from the server yet (the client runs on what it keeps).
    public bool IsInCache()
    {
        return mAccountBaseInfo == null;
    }

    /// A reskinned app (huanpi) counts its store coins in hundredths.
    public bool IsNeedProtocol()
    {
        return IsHuanpi;
    }

    /// The GSC skin.
    public static bool IsGSC()
    {
        return isGSC;
    }

    /// The prefix of the store's product ids: the reskinned app's name; none for the normal app.
    public string GetPayCode()
    {
        return IsHuanpi ? HuanpiName : string.Empty;
    }
}
