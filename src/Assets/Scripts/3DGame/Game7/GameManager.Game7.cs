/// <summary>
/// The game to come back to in the lobby, and which way the roulette table is turned.
/// </summary>
public partial class GameManager
{
    private bool mPosMode = true;

    /// <summary>The game whose lobby page to show on the way back.</summary>
    public string ReqGameID { get; set; }

    /// <summary>True: landscape (horizontal) layout; false: portrait.</summary>
    public bool GetPosMode()
    {
        return mPosMode;
    }

    public void SetPosMode(bool isHorizontal)
    {
        mPosMode = isHorizontal;
    }
}
