/// <summary>
/// The lobby function to come back to after a game, and which way the roulette table is turned.
/// </summary>
public enum enFunc
{
    enFunc_NumbergamePage,
    enFunc_Lottery,
}

public partial class GameManager
{
    private enFunc mCurFunc = enFunc.enFunc_NumbergamePage;
    private bool mPosMode = true;

    /// <summary>The game whose lobby page to show on the way back.</summary>
    public string ReqGameID { get; set; }

    /// <summary>Sets the lobby function (page) to show on the way back to the lobby.</summary>
    public void ChangeFunction(enFunc func)
    {
        mCurFunc = func;
    }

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
