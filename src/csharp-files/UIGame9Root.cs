using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The BandarQ table (game 9): the player's two cards (game message 1) to peek at, their faces, the home button
/// and the logic sequence the heartbeat reports.
/// </summary>
public class UIGame9Root : MonoBehaviour
{
    private static UIGame9Root sInstance;

    /// <summary>
    /// The card faces by card number.
    /// </summary>
    [SerializeField]
    private Sprite[] mCardSprites;

    [SerializeField]
    private UIGame9DragCards mDragCards;

    [SerializeField]
    private Button mHomeButton;

    private int mLogicSeq;

    public static UIGame9Root GetInst()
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
        // OnDestroy removes the same game, sub and handler, so a destroyed root stops receiving
        // deals.
        Network.RegisterGameMsgReceiver("9", 1, OnDeal);
        mHomeButton.onClick.AddListener(LMMonoSingleton<LobbyManager>.GetInstance().BackLobby);
    }

    private void OnDeal(SocketPackage msg)
    {
        ClientProto.SC_SUBS_BANDAR_SEND_CARD deal = JsonUtility.FromJson<ClientProto.SC_SUBS_BANDAR_SEND_CARD>(msg.Parse<ClientProto.SC_CMD_GAME_MESSAGE>().body.privatedata);
        mDragCards.ResetCard();
        mDragCards.SetCardNumbers(deal.cards);
    }

    private void OnDestroy()
    {
        Network.UnregisterGameMsgReceiver("9", 1, OnDeal);
        // Only the current instance clears the static. A newer root that took its place in Awake
        // stays reachable.
        if (sInstance == this)
        {
            sInstance = null;
        }
    }

    /// <summary>
    /// Shows the face of card number cardNum on the image.
    /// </summary>
    public void setAssignFlashFont(Image image, int cardNum)
    {
        // An out-of-range card number leaves the image's sprite unchanged.
        if (cardNum >= 0 && cardNum < mCardSprites.Length)
        {
            image.sprite = mCardSprites[cardNum];
        }
    }
}
