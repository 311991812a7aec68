using UnityEngine;

/// <summary>
/// The Bandar Sakong table (game 11): the logic sequence the heartbeat reports.
/// </summary>
public class UIGame11Root : MonoBehaviour
{
    private static UIGame11Root sInstance;

    private int mLogicSeq;

    public static UIGame11Root dxb()
    {
        return sInstance;
    }

    public int dyw()
    {
        return mLogicSeq;
    }

    private void Awake()
    {
        sInstance = this;
    }

    private void OnDestroy()
    {
        if (sInstance == this)
        {
            sInstance = null;
        }
    }
}
