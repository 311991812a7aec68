using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The Big Two table (game 14): seats and their positions, card sprites, the players, the hand's selection,
/// coin roll-ups, tips, the chat bubbles, the home button and the logic sequence the heartbeat reports.
/// Cards are the server's numbers: suit * 16 + rank (1-13, 17-29, 33-45, 49-61); the sprite arrays are indexed by them.
/// </summary>
public class UIGame14Root : MonoBehaviour
{
    private static UIGame14Root sInstance;

    /// <summary>
    /// Seat number sprites (index = seat + 1).
    /// </summary>
    public Sprite[] SitNum;

    /// <summary>
    /// Win (0) and lose (1) arrows.
    /// </summary>
    public Sprite[] Arrows;

    public Game14.UIGame14Player[] mGame14PlayerArray;

    public SelectManager cardManager;

    /// <summary>
    /// My seat (-1 while watching).
    /// </summary>
    public int mCurSitNum = -1;

    /// <summary>
    /// Set when the buy-in was sent with enough coin; cleared when the sit-down is refused.
    /// </summary>
    public bool mIsSitDown;

    [SerializeField]
    private Transform[] mTablePos;

    [SerializeField]
    private Transform[] mTablePos2;

    [SerializeField]
    private Sprite[] mCardIcons;

    [SerializeField]
    private Sprite[] mLargerCards;

    [SerializeField]
    private Sprite[] mTableCards;

    [SerializeField]
    private Sprite[] mEmojSprites;

    [SerializeField]
    private Text mMyCoinText;

    [SerializeField]
    private CardDataManager mCardDataManager;

    [SerializeField]
    private Button mPlayBtn;

    [SerializeField]
    private Button mPassBtn;

    [SerializeField]
    private Button mChatBtn;

    [SerializeField]
    private Button mRuleBtn;

    [SerializeField]
    private Button mHomeBtn;

    private bool mIsChatTap;

    // The game moves the chat page lists: a play as its cards ("17?33?"), a pass as "PASS".
    private System.Collections.Generic.Queue<string> mGameMoveList = new System.Collections.Generic.Queue<string>();

    private const string GAME_ID = "14";

    // Game messages: 1 the deal, 2 a play or a pass, 4 the result.
    private static readonly int[] HANDLED_SUBCMDS = { 1, 2, 4 };

    // What my play must beat (none: I lead).
    private int[] mLastCards = new int[0];

    private cardType mLastType;

    private int mLogicSeq;

    public static UIGame14Root GetInstance()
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
        Network.RegisterMsgReceiver(S2C_MSG_CMD.CMD_ROOM_INTERACTIVE, OnInteractive);
        Network.RegisterMsgReceiver(S2C_MSG_CMD.CMD_ROOM_SITDOWN, OnSitDown);
        for (int i = 0; i < HANDLED_SUBCMDS.Length; i++)
        {
            Network.RegisterGameMsgReceiver(GAME_ID, HANDLED_SUBCMDS[i], OnGameMessage);
        }
        mPlayBtn.onClick.AddListener(PlayCards);
        mPassBtn.onClick.AddListener(PassCards);
        mChatBtn.onClick.AddListener(OpenChat);
        mRuleBtn.onClick.AddListener(OpenRule);
        mHomeBtn.onClick.AddListener(LMMonoSingleton<LobbyManager>.GetInstance().BackLobby);
    }

    private void Start()
    {
        // seat i is chair i of the table
        for (int i = 0; i < mGame14PlayerArray.Length; i++)
        {
            mGame14PlayerArray[i].SetPlayerSit(i);
        }
    }

    private void OnDestroy()
    {
        Network.UnregisterMsgReceiver(S2C_MSG_CMD.CMD_ROOM_INTERACTIVE, OnInteractive);
        Network.UnregisterMsgReceiver(S2C_MSG_CMD.CMD_ROOM_SITDOWN, OnSitDown);
        for (int i = 0; i < HANDLED_SUBCMDS.Length; i++)
        {
            Network.UnregisterGameMsgReceiver(GAME_ID, HANDLED_SUBCMDS[i], OnGameMessage);
        }
        if (sInstance == this)
        {
            sInstance = null;
        }
    }

    /// <summary>
    /// A sit-down at the table: each seated member's head, name and chips on his seat, the seats left empty cleared;
    /// the table as it is now is the room's member list. A refused sit-down (the seat taken meanwhile, the buy-in out of
    /// the limits) shows its reason.
    /// </summary>
    private void OnSitDown(SocketPackage msg)
    {
        ClientProto.SC_CMD_ROOM_SITDOWN data = msg.Parse<ClientProto.SC_CMD_ROOM_SITDOWN>();
        if (data == null || data.body == null || data.body.memberlist == null)
        {
            return;
        }
        if (!string.IsNullOrEmpty(data.body.reason))
        {
            mIsSitDown = false;
            ShowSystemTips(data.body.reason);
        }
        ClientProto.SC_CMD_ROOM_ENTER_body body = LMMonoSingleton<LobbyManager>.GetInstance().GetRoomEnterBody();
        if (body != null)
        {
            body.memberlist = data.body.memberlist;
        }
        for (int i = 0; i < mGame14PlayerArray.Length; i++)
        {
            ClientProto.RoomMember member = System.Array.Find(data.body.memberlist, m => m.chair == mGame14PlayerArray[i].selfSit);
            if (member != null)
            {
                mGame14PlayerArray[i].GetPlayerInfo(member, false);
            }
            else if (mGame14PlayerArray[i].isHavePop)
            {
                mGame14PlayerArray[i].ClearSeat();
            }
        }
    }

    /// <summary>
    /// The deal (my hand sorted into my seat), a chair's play or pass (mine leaves my hand), the result page.
    /// </summary>
    private void OnGameMessage(SocketPackage msg)
    {
        ClientProto.SC_CMD_GAME_MESSAGE head = msg.Parse<ClientProto.SC_CMD_GAME_MESSAGE>();
        string data = head.body != null ? head.body.privatedata : null;
        if (string.IsNullOrEmpty(data))
        {
            return;
        }
        switch (head.subcmd)
        {
            case 1:
                Big2Proto.SC_SUBS_SEND_CARD deal = JsonUtility.FromJson<Big2Proto.SC_SUBS_SEND_CARD>(data);
                mCurSitNum = deal.chair;
                mLastCards = new int[0];
                mLastType = cardType.zero;
                CardDataManager.Instance().ReceiveCard(new System.Collections.Generic.List<int>(deal.handCards));
                CardDataManager.Instance().ListSort();
                for (int i = 0; i < mGame14PlayerArray.Length; i++)
                {
                    mGame14PlayerArray[i].SetMyCardNum(deal.handCards.Length);
                }
                break;
            case 2:
                Big2Proto.SC_SUBS_PLAY_CARD play = JsonUtility.FromJson<Big2Proto.SC_SUBS_PLAY_CARD>(data);
                mLastCards = play.lastCards;
                mLastType = (cardType)play.lastType;
                mGameMoveList.Enqueue(play.status.playCardList.Length > 0 ? string.Join("", System.Array.ConvertAll(play.status.playCardList, c => c + "?")) : "PASS");
                if (play.chair == mCurSitNum && play.status.playCardList.Length > 0)
                {
                    CardDataManager.Instance().OutCard(play.status.playCardList);
                }
                for (int i = 0; i < mGame14PlayerArray.Length; i++)
                {
                    if (mGame14PlayerArray[i].selfSit == play.chair)
                    {
                        mGame14PlayerArray[i].SetChairStatus(play.status);
                    }
                }
                break;
            case 4:
                Big2Proto.SC_SUBS_GAME_RESULT result = JsonUtility.FromJson<Big2Proto.SC_SUBS_GAME_RESULT>(data);
                GameObject page = UIManager.OpenPage(UIManager.S_GAME14_RESULT, false);
                page.GetComponent<UIGame14Result>().init(result.playerList, LMMonoSingleton<LobbyManager>.GetInstance().GetRoomEnterBody(), result.lastRoundWinCharId, result.jackpotID);
                break;
        }
        // a pass is offered only where there is a play to beat: on my own lead I play
        mPassBtn.gameObject.SetActive(mLastCards.Length > 0);
    }

    /// <summary>
    /// The play button: the cards raised are sent when they beat the last play (CardDataManager's rules).
    /// </summary>
    public void PlayCards()
    {
        CardDataManager cards = CardDataManager.Instance();
        cards.CheckOutCard(mLastType, new System.Collections.Generic.List<int>(mLastCards));
        System.Collections.Generic.List<int> selected = cards.GetSelectCard();
        if (!cards.isOutOfLastCard || selected == null)
        {
            return;
        }
        Big2Proto.CS_SUBS_PLAY_CARD request = new Big2Proto.CS_SUBS_PLAY_CARD();
        request.cards = new int[selected.Count];
        for (int i = 0; i < selected.Count; i++)
        {
            // back to the server's number: suit 1, 3, 2, 4 of SwitchReceiveData is 0, 16, 32, 48
            request.cards[i] = selected[i] % 100 + new[] { 0, 0, 32, 16, 48 }[selected[i] / 100];
        }
        request.cardType = (int)cards.handCType;
        UIManager.SendToServerCommonEvent(S2C_MSG_CMD.CMD_GAME_MESSAGE, GAME_ID, 2, JsonUtility.ToJson(request));
    }

    /// <summary>
    /// The chat button: the chat page on the tab last chosen, with the game moves.
    /// </summary>
    private void OpenChat()
    {
        GameObject page = UIManager.OpenPage(UIManager.S_GAME14_CHAT, false);
        page.GetComponent<UIGame14ChatPage>().InitInfoUI(mGameMoveList, mIsChatTap);
    }

    /// <summary>
    /// The rules button.
    /// </summary>
    private void OpenRule()
    {
        UIManager.OpenPage(UIManager.S_GAME14_RULE, false);
    }

    /// <summary>
    /// The pass button.
    /// </summary>
    public void PassCards()
    {
        UIManager.SendToServerCommonEvent(S2C_MSG_CMD.CMD_GAME_MESSAGE, GAME_ID, 3, "{}");
    }

    /// <summary>
    /// A chat line or an emote of a seated player: shown in that player's bubble.
    /// </summary>
    private void OnInteractive(SocketPackage msg)
    {
        ClientProto.SC_CMD_ROOM_INTERACTIVE data = msg.Parse<ClientProto.SC_CMD_ROOM_INTERACTIVE>();
        if (data == null || data.body == null)
        {
            return;
        }
        for (int i = 0; i < mGame14PlayerArray.Length; i++)
        {
            if (mGame14PlayerArray[i].selfSit == data.body.chair)
            {
                mGame14PlayerArray[i].ShowTalk(true, data.body.content, data.body.isText ? null : mEmojSprites);
            }
        }
    }

    /// <summary>
    /// Where seat i sits on the horizontal table.
    /// </summary>
    public Transform GetTablePos(int seat)
    {
        return mTablePos[seat];
    }

    /// <summary>
    /// Where seat i sits on the vertical table.
    /// </summary>
    public Transform GetTablePos2(int seat)
    {
        return mTablePos2[seat];
    }

    /// <summary>
    /// The small sprite of a card (the cards others played).
    /// </summary>
    public Sprite GetCardIcon(int card)
    {
        return card >= 0 && card < mCardIcons.Length ? mCardIcons[card] : null;
    }

    /// <summary>
    /// The large sprite of a card (my hand).
    /// </summary>
    public Sprite GetLargerSprite(int card)
    {
        return card >= 0 && card < mLargerCards.Length ? mLargerCards[card] : null;
    }

    /// <summary>
    /// The sprite of a card in the game-move history and the hand history.
    /// </summary>
    public Sprite GetGameTable(int card)
    {
        return card >= 0 && card < mTableCards.Length ? mTableCards[card] : null;
    }

    /// <summary>
    /// Shows my coin once my head reached its seat.
    /// </summary>
    public void SetMoneytype(ClientProto.AccountBaseInfo baseInfo, Big2Proto.SC_SUBS_GAME_STATUS gameStatus)
    {
        if (baseInfo != null)
        {
            mMyCoinText.text = StringUtils.FormatBalanceStr(baseInfo.coin);
        }
    }

    /// <summary>
    /// A play's cards reached the table: my hand is laid out again.
    /// </summary>
    public void PlayCardEnd()
    {
        if (CardDataManager.Instance() != null)
        {
            CardDataManager.Instance().reSetCardPos(null);
        }
    }

    /// <summary>
    /// Rolls the number on text up to value after delay seconds, in duration seconds.
    /// </summary>
    public void ControllerCoin(long value, Text text, bool fromCurrent, bool formatted, TweenCallback onComplete, long delay, bool withSign, float duration)
    {
        long start = 0;
        DOTween.To(() => start, x =>
        {
            start = x;
            string number = formatted ? StringUtils.FormatBalanceStr(x) : x.ToString();
            text.text = withSign && x > 0 ? "+" + number : number;
        }, value, duration).SetDelay(delay).OnComplete(onComplete);
    }

    /// <summary>
    /// The chat page's tab: true for chat, false for the game moves; the page opens on it next time.
    /// </summary>
    public void ButtomTap(bool isChat)
    {
        mIsChatTap = isChat;
    }

    /// <summary>
    /// Shows a tip over the table.
    /// </summary>
    public void ShowSystemTips(string text)
    {
        GameObject page = UIManager.OpenPage(UIManager.S_BIRDS_PARTY_RULE, false);
        page.GetComponent<UITipsPage>().OpenTipsPage(text, 2f);
    }

    /// <summary>
    /// True when another player already sits on the chair; my own stale record there is dropped.
    /// </summary>
    public bool CheckOrRemoveMember(int chair)
    {
        ClientProto.SC_CMD_ROOM_ENTER_body body = LMMonoSingleton<LobbyManager>.GetInstance().GetRoomEnterBody();
        if (body == null || body.memberlist == null)
        {
            return false;
        }
        string myId = LMMonoSingleton<LoginManager>.GetInstance().GetAccountBaseInfo().id;
        for (int i = 0; i < body.memberlist.Length; i++)
        {
            ClientProto.RoomMember member = body.memberlist[i];
            if (member.chair != chair)
            {
                continue;
            }
            if (member.id != myId)
            {
                return true;
            }
            System.Collections.Generic.List<ClientProto.RoomMember> rest = new System.Collections.Generic.List<ClientProto.RoomMember>(body.memberlist);
            rest.RemoveAt(i);
            body.memberlist = rest.ToArray();
            return false;
        }
        return false;
    }
}
