/// <summary>
/// Whether a player is logged in (guests watching a table are not: the Big Two chat tab hides).
/// </summary>
public sealed partial class LoginManager
{
    public bool IsLogined()
    {
        return mAccountBaseInfo != null;
    }
}
