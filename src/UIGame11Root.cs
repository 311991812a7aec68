using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The Bandar Sakong table (game 11): the rules and home buttons and the logic sequence the heartbeat reports.
/// </summary>
public class UIGame11Root : MonoBehaviour
{
    /// <summary>
    /// Holds the single live instance. OnDestroy clears it only if it still points here, so a newer
    /// instance set in Awake survives.
    /// </summary>
    private static UIGame11Root sInstance;

    [SerializeField]
    private Button mRuleButton;

    [SerializeField]
    private Button mHomeButton;

    private int mLogicSeq;

    public static UIGame11Root GetInstance()
    {
        return sInstance;
    }

    public int GetLogicSeq()
    {
        return mLogicSeq;
    }

    private void Awake()
    {
        sInstance = this;
        mRuleButton.onClick.AddListener(() => UIManager.OpenPage(UIManager.S_SAKONG_RULES, false));
        // Binds BackLobby on the LobbyManager instance that exists at Awake time.
        mHomeButton.onClick.AddListener(LMMonoSingleton<LobbyManager>.GetInstance().BackLobby);
    }

    private void OnDestroy()
    {
        if (sInstance == this)
        {
            sInstance = null;
        }
    }
}
