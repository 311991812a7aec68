using UnityEngine;

/// <summary>
/// The Bandar DaDu table (game 8): its live video, the home button and the logic sequence the heartbeat reports.
/// </summary>
public class UIGame8Root : MonoBehaviour
{
    private static UIGame8Root sInstance;

    [SerializeField]
    private UIBandarLiveStream mLiveStream;

    [SerializeField]
    private UnityEngine.UI.Button mHomeButton;

    private int mLogicSeq;

    public static UIGame8Root GetUIGame8()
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
    }

    private void Start()
    {
        mLiveStream.MyStart();
        mHomeButton.onClick.AddListener(LMMonoSingleton<LobbyManager>.GetInstance().BackLobby);
        // the table's live video, named in the room's status as on the live roulette table
        ClientProto.SC_CMD_ROOM_ENTER_body body = LMMonoSingleton<LobbyManager>.GetInstance().GetRoomEnterBody();
        RouletteProto.PveRoomRouletteInfo info = body != null && body.roomInfo != null && !string.IsNullOrEmpty(body.roomInfo.fixRoomPrivate) ? JsonUtility.FromJson<RouletteProto.PveRoomRouletteInfo>(body.roomInfo.fixRoomPrivate) : null;
        if (info != null && info.gameStatus != null && !string.IsNullOrEmpty(info.gameStatus.vedioAddress))
        {
            mLiveStream.PlayVedio(info.gameStatus.vedioAddress, true);
        }
    }

    private void OnDestroy()
    {
        if (sInstance == this)
        {
            sInstance = null;
        }
    }

    /// <summary>
    /// The stream went off: the video panel hides.
    /// </summary>
    public void ClickHideVedioUi()
    {
        mLiveStream.gameObject.SetActive(false);
    }
}
