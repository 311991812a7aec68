/*
 * Runs the table screen of a one-seat seven-card game. It builds the chip, card and user-bar
 * widgets from the room snapshot that the lobby holds, then applies server game messages that
 * arrive through the global event bus. Each message's logic sequence number is checked against the
 * stored one, and a gap makes the screen ask the server for a game revert; the next room-data or
 * reconnect event then rebuilds everything through InitPanelByGameInfo. Card animations and win
 * sequences run as coroutines, and their handles are kept so ResetState can stop them before a new
 * stage is drawn. Player actions are serialized to JSON and sent with the game id and a message
 * code. A bet also advances the local sequence number so the server's reply passes the check.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

using Poker7Proto;
using Game6;

/// <summary>
/// One live instance is exposed through GetInstance. Two card views, mCardPoker and mSprotPoker,
/// get every card update in parallel, and only one of their roots is active at a time.
/// </summary>
public class UIGame6Root : MonoBehaviour
{
    [SerializeField]
    private Button mRulerButton;

    [SerializeField]
    private Button mExitButton;

    /// <summary>
    /// Toggles between the two card views through switch_cuo_cal. The sprite of the second Image
    /// found on it shows which view a click will switch to.
    /// </summary>
    [SerializeField]
    private Button mSprotButton;
    
    [SerializeField]
    private Button mWinEffectButton;

    [SerializeField]
    private Button mCashierButton;

    /// <summary>
    /// Activated only for a seated player when a round's comparison ends. Its click sends the
    /// stop-win message, and only while IsCountWin is true.
    /// </summary>
    [SerializeField]
    private Button mStopWinButoon;

    [SerializeField]
    private Text mRoomIdText;

    [SerializeField]
    private Text mPlayerNameText;

    [SerializeField]
    private Text mUniqueIdText;

    [SerializeField]
    private Text mTishiText;

    [SerializeField]
    private Text mViewModeText;

    [SerializeField]
    private Animator mExitAni;

    [SerializeField]
    private UIGame6Poker mCardPoker;

    [SerializeField]
    private UIGame6Poker mSprotPoker;

    [SerializeField]
    private GameObject mCardPokerRoot;

    [SerializeField]
    private GameObject mSprotPokerRoot;

    [SerializeField]
    private UIGame6Chips mGameChips;

    [SerializeField]
    private UIGame6UserBar mUserBar;

    [SerializeField]
    private UIGame6ResultControl mGameResulet;

    /// <summary>
    /// Read by GetSprotCountImage, which bounds-checks the index from UIGame6Config first, so a
    /// short array gives a null sprite rather than an exception.
    /// </summary>
    [SerializeField]
    private Sprite[] mLYMNumAry;

    [SerializeField]
    private Sprite[] mLYMManAry;

    [SerializeField]
    private Sprite mLYMBtnCardSpt;

    [SerializeField]
    private Sprite mLYMBtnManSpt;

    /// <summary>
    /// Dedicated source for the jackpot clips. Each frame, updateSound keeps the background music
    /// paused while this source plays, unless the player has muted it.
    /// </summary>
    [SerializeField]
    private AudioSource mEffectAudioSource;

    [SerializeField]
    private AudioClip m4kAudioClip;

    [SerializeField]
    private AudioClip m5kAudioClip;

    [SerializeField]
    private AudioClip mRoyalFlushAudioClip;

    [SerializeField]
    private AudioClip mStrFlushAudioClip;

    [SerializeField]
    private Sprite mWinEffectBGPlaySprite;

    [SerializeField]
    private Sprite mWinEffectBGMuteSprite;

    /// <summary>
    /// Exposed read-only through AllCardsSprite for other components.
    /// </summary>
    [SerializeField]
    private Sprite[] mAllCardsSpt;

    #region token  && bonus
    private long mCurBonusCount = 0;
    #endregion

    /// <summary>
    /// Global event ids registered in MyStart and removed in OnDestroy with the same handlers. Both
    /// sides must use the same ids or a destroyed screen keeps receiving events.
    /// </summary>
    const int EVENT_UPDATE_ROOM_DATA = 6;
    const int EVENT_GAME_MESSAGE = 9;
    const int EVENT_RECONNECT = 14;

    /// <summary>
    /// Message codes passed as the third argument of UIManager.SendToServerCommonEvent, next to the
    /// game id and the JSON body.
    /// </summary>
    const int MSG_CALL_IN = 1;
    const int MSG_CALL_OUT = 2;
    const int MSG_SET_FULL = 3;
    const int MSG_SEND_BET = 4;
    const int MSG_SAVE = 8;
    /// <summary>
    /// The stop-win request reuses the CS_SUBS_SET_FULL body type and is told apart only by this
    /// code.
    /// </summary>
    const int MSG_STOP_WIN = 14;
    const int MSG_REFRESH_BALANCE = 15;

    /// <summary>
    /// Last full value shown. setFulShow turns 0 into 1, so it never holds 0. OpenEditFulPage
    /// passes it as the page's starting value.
    /// </summary>
    int CurFulVal = 1;

    /// <summary>
    /// True while a round is live for betting. SC_SUBS_CALL_IN shows the bet/fold button after a
    /// non-zero call-in only while this is true.
    /// </summary>
    bool IsStart = true;

    /// <summary>
    /// Player's choice for win-effect sound, flipped by OnWinEffectButtonClick. PlayWinEffect and
    /// updateSound read it to decide whether the background music is paused.
    /// </summary>
    bool IsPlayBGEffectSound = true;

    /// <summary>
    /// NoPlayer when the room snapshot has no player id. Player when the seat's id equals the
    /// logged-in account id. Watcher for any other id.
    /// </summary>
    public enum enGameState
    {
        NoPlayer = 0,

        Player = 1,

        Watcher = 2
    }

    public enGameState mCurGameState = enGameState.Player;

    private int mCurState = 0;
    /// <summary>
    /// Latest card list for the seat. The comparison handlers reuse it to re-init both card views
    /// after ResetState.
    /// </summary>
    public int[] CurCard;

    /// <summary>
    /// Coroutine handles kept only so ResetState and removeAniListener can stop them. Each is
    /// nulled after stopping so a second stop is skipped.
    /// </summary>
    Coroutine WaitAniCor;

    Coroutine ShowCardCor;

    Coroutine ShowCardCor2;

    Coroutine SelecCardCor;

    Coroutine SelecCardCor2;

    Coroutine EndWinCor;

    /// <summary>
    /// Seconds between steps of ShowCardDely, and also its first delay.
    /// </summary>
    float waitTime = 1f;

    /// <summary>
    /// ShowCardDely cycles through these counts. It shows the first 1, 2, … 7 cards, then 0 cards,
    /// then starts again at 1.
    /// </summary>
    int[] tempIndex = new int[] { 1, 2, 3, 4, 5, 6, 7, 0 };

    /// <summary>
    /// Set when a round's win has been counted. OnStopWinButoon only sends while this is true.
    /// </summary>
    bool IsCountWin = false;

    /// <summary>
    /// Placeholders in the localized scale text, replaced in MyStart by CashScore and "1".
    /// </summary>
    readonly string INFO_CASH = "{CASH}";
    readonly string INFO_CHIPS = "{CHIPS}";

    #region  Cur Data

    /// <summary>
    /// Wallet balance outside the table. CallCoinButton uses it as the limit for every type except
    /// 2.
    /// </summary>
    public long PlayerCash { get; set; }

    /// <summary>
    /// Credit on the table. ClickBetButton refuses to bet when this is below Blind, and
    /// call-in/call-out requests send it as nowCoin.
    /// </summary>
    public long PlayerTokenScore { get; set; }

    public int Blind { get; private set; }

    public int CashScore { get; private set; }

    public int CallInCoin { get; private set; }

    /// <summary>
    /// Last accepted server sequence number. It is -1 after a rejected message until
    /// InitPanelByGameInfo reloads it from room data, and AfterSendBet increments it ahead of the
    /// server.
    /// </summary>
    public int GameLogicSeq { get; private set; }

    public int UniqueId { get; private set; }

    /// <summary>
    /// Copy of the room's mWinGet values, passed to the chips widget by InitGameUI.
    /// </summary>
    public int[] JippyWinArray { get; private set; }

    /// <summary>
    /// Latest bet list, replaced by SC_SUBS_SEND_BET and by InitPanelByGameInfo when the snapshot
    /// has one. SC_SUBS_COMP_CARDS_END uses it to redraw the chip counts.
    /// </summary>
    public int[] GameBetChipsArray { get; private set; }

    public int[] FulCoinArray { get; private set; }

    public string GameId { get; private set; }

    public string RoomIdStr { get; private set; }

    public Sprite[] AllCardsSprite
    {
        get { return mAllCardsSpt; }
    }

    #endregion

    /// <summary>
    /// Seat data from the latest snapshot or game start. Its playerid decides Player, Watcher or
    /// NoPlayer, and its holeCards seed the card views.
    /// </summary>
    Poker7Proto.ChairStatus CurPlayerInfo;

    /// <summary>
    /// Assigned in Awake, so GetInstance returns null before this component has woken.
    /// </summary>
    private static UIGame6Root _instance;

    public static UIGame6Root GetInstance()
    {
        return _instance;
    }

    /// <summary>
    /// Publishes the instance before any Start runs, so other components can reach it through
    /// GetInstance, then sets the screen orientation.
    /// </summary>
    private void Awake()
    {

        _instance = this;
        if (Input.deviceOrientation != DeviceOrientation.Portrait || Input.deviceOrientation != DeviceOrientation.PortraitUpsideDown)
        {
            Screen.orientation = ScreenOrientation.LandscapeLeft;
        }
        else
        {
            Screen.orientation = ScreenOrientation.AutoRotation;
            Screen.autorotateToPortrait = false;
            Screen.autorotateToLandscapeLeft = true;
            Screen.autorotateToLandscapeRight = true;
            Screen.autorotateToPortraitUpsideDown = false;
        }
    }

    internal enum enGameType
    {
        CARD,
        SPROT,
    }

    enGameType CurGameType;

    private void Start()
    {
        MyStart();
    }

    /// <summary>
    /// Order matters here. Event listeners are registered before InitPanelByGameInfo, and
    /// Game6MessageData.Register is last because GameId is only assigned inside
    /// InitPanelByGameInfo. If the lobby has no room-enter body, GameId stays null.
    /// </summary>
    public void MyStart()
    {
        IsPlayBGEffectSound = true;
        Screen.orientation = ScreenOrientation.AutoRotation;
        Screen.autorotateToPortrait = false;
        Screen.autorotateToLandscapeLeft = true;
        Screen.autorotateToLandscapeRight = true;
        Screen.autorotateToPortraitUpsideDown = false;

        LMMonoSingleton<SoundManager>.GetInstance().PlayBgm(LMMonoSingleton<LocManager>.GetInstance().GetSevenPokerClipString(SevenPokerSound.SevenPoker_BG), true);
        LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(LMMonoSingleton<LocManager>.GetInstance().GetSevenPokerClipString(SevenPokerSound.SevenPoker_GAME_IN));

        LMMonoSingleton<GlobalEventNotify>.GetInstance().AddEventListener(EVENT_UPDATE_ROOM_DATA, HandleUpdateRoomDataEvent);
        LMMonoSingleton<GlobalEventNotify>.GetInstance().AddEventListener(EVENT_GAME_MESSAGE, HandleGameMessageEvent);
        LMMonoSingleton<GlobalEventNotify>.GetInstance().AddEventListener(EVENT_RECONNECT, HandleReconnectEvent);

        addTextListener();

        // The result controller calls back into these methods while it plays a round result.
        // ShowResultCard is the card-display step.
        mGameResulet.mMurniWin = PlayMurinWin;
        mGameResulet.mJpWin = PlayJappyWin;
        mGameResulet.mFullWin = PlayFullWin;
        mGameResulet.mOnlyWin = PlayOnlyWin;
        mGameResulet.OnShowCard = ShowResultCard;
        mGameResulet.mShadowWin = PlayShadowWin;

        mCashierButton.gameObject.SetActive(LMMonoSingleton<LoginManager>.GetInstance().IsOpenStore());

        if (LMMonoSingleton<LoginManager>.GetInstance().IsOpenStore() == false)
            mCashierButton.gameObject.SetActive(false);

        InitPanelByGameInfo();

        // Cached game messages are dropped, because the snapshot just loaded already reflects
        // them.
        LMMonoSingleton<LobbyManager>.GetInstance().GetGameMessageCache().Clear();
        // Example: with CashScore 100, "{CASH}" becomes "100" and "{CHIPS}" becomes "1" in the
        // localized text.
        string typeStr = LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_GAME6_INFO_SCALE).Replace(INFO_CASH, CashScore.ToString()).Replace(INFO_CHIPS, "1");
        SetTipsImageStr(typeStr);

        // Seeding SPROT and then toggling leaves the card view active and CurGameType set to CARD.
        CurGameType = enGameType.SPROT;
        switch_cuo_cal();

        Game6MessageData.Register(GameId);
    }

    /// <summary>
    /// Mirrors MyStart. GetInstanceWithoutCreate stops teardown from creating new sound or event
    /// singletons just to release them. Unregister uses the same GameId that Register received.
    /// </summary>
    private void OnDestroy()
    {
        if (LMMonoSingleton<SoundManager>.GetInstanceWithoutCreate() != null)
            LMMonoSingleton<SoundManager>.GetInstance().ResumeBgm();

        if (LMMonoSingleton<GlobalEventNotify>.GetInstanceWithoutCreate() != null)
        {
            LMMonoSingleton<GlobalEventNotify>.GetInstance().RemoveEventListener(EVENT_UPDATE_ROOM_DATA, HandleUpdateRoomDataEvent);
            LMMonoSingleton<GlobalEventNotify>.GetInstance().RemoveEventListener(EVENT_GAME_MESSAGE, HandleGameMessageEvent);
            LMMonoSingleton<GlobalEventNotify>.GetInstance().RemoveEventListener(EVENT_RECONNECT, HandleReconnectEvent);
        }

        removeTextListener();
        removeTextString();
        removeAniListener();

        Game6MessageData.Unregister(GameId);
    }

    void Update()
    {
        // Escape goes through the same confirmation dialog as the exit button.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            OnExitButtonClick();
        }

        // Skipped on the Windows player and editor. A tilt of 0.8 or more either way on x asks for
        // the vertical layout, and on y for the horizontal one. When both axes pass, both calls
        // run in the same frame, with the horizontal one second.
        if (Application.platform != RuntimePlatform.WindowsPlayer && Application.platform != RuntimePlatform.WindowsEditor)
        {
            if (Input.acceleration.x >= 0.8f || Input.acceleration.x <= -0.8f)
            {
                LMMonoSingleton<UIGame6PositionChange>.GetInstance().UIPositionChange(UIGame6PositionChange.enPositionType.VerticalScreen);
            }
            if (Input.acceleration.y >= 0.8f || Input.acceleration.y <= -0.8f)
            {
                LMMonoSingleton<UIGame6PositionChange>.GetInstance().UIPositionChange(UIGame6PositionChange.enPositionType.HorizontalScreen);
            }
        }
        updateSound();
    }

    /// <summary>
    /// Get the current logic.
    /// </summary>
    /// <returns>The current logic.</returns>
    public int GetCurrentLogic()
    {
        return GameLogicSeq;
    }

    /// <summary>
    /// With no arguments, a fixed seven-card list is used. ShowCardDely copies up to seven entries,
    /// so any list passed in needs at least seven cards.
    /// </summary>
    void ShowCard(params int[] cardShow)
    {
        if (cardShow.Length == 0)
            cardShow = new int[] { 66, 1, 65, 2, 13, 61, 45 };
        WaitAniCor = StartCoroutine(ShowCardDely(cardShow));
    }

    /// <summary>
    /// Loops until stopped through WaitAniCor. com walks tempIndex and wraps with a modulo, so the
    /// shown prefix grows from 1 to 7 cards and then drops to 0. Both views get the same prefix
    /// every waitTime seconds.
    /// </summary>
    IEnumerator ShowCardDely(int[] cards)
    {
        int[] newCards = null;
        int com = 0;
        yield return new WaitForSeconds(waitTime);
        while (true)
        {
            int index = tempIndex[com++];
            com = com % tempIndex.Length;
            newCards = new int[index];
            System.Array.Copy(cards, newCards, index);

            mCardPoker.ShowPokerAni(newCards);
            mSprotPoker.ShowPokerAni(newCards);
            yield return new WaitForSeconds(waitTime);
        }
    }

    /// <summary>
    /// Stops any earlier deal on either view before starting a new one, so two deals never animate
    /// over each other. The waitTime parameter is passed to the views and hides the waitTime field
    /// inside this method.
    /// </summary>
    public void ServerShowCard(float waitTime, params int[] cardShow)
    {
        CurCard = cardShow;
        if (ShowCardCor != null)
            StopCoroutine(ShowCardCor);
        ShowCardCor = null;

        if (ShowCardCor2 != null)
            StopCoroutine(ShowCardCor2);
        ShowCardCor2 = null;

        // Any count other than seven means dealing is still in progress, so the bet/fold buttons
        // are offered right away.
        if (cardShow.Length != 7)
            mUserBar.ShowBetFoldButtonAfterSendCard();

        // The completion callbacks act only for a full seven-card hand: they fix the hand on the
        // view and reveal the last three cards.
        ShowCardCor = StartCoroutine(mCardPoker.ShowCardAni2(cardShow, waitTime, () =>
        {

            if (cardShow.Length != 7)
                return;

            mCardPoker.SetHandCard(cardShow);

            mCardPoker.ShowLastThreeCard(true);

        }));

        ShowCardCor2 = StartCoroutine(mSprotPoker.ShowCardAni2(cardShow, waitTime, () =>
        {

            if (cardShow.Length != 7)
                return;

            mSprotPoker.SetHandCard(cardShow);

            mSprotPoker.ShowLastThreeCard(true);

        }));

    }

    /// <summary>
    /// Both views highlight the same key cards. The handles are kept so ResetState can stop the
    /// highlighting.
    /// </summary>
    void ServerSelectCard(params int[] cards)
    {
        SelecCardCor = StartCoroutine(mCardPoker.SelectWinCard(cards));
        SelecCardCor2 = StartCoroutine(mSprotPoker.SelectWinCard(cards));
    }

    /// <summary>
    /// Resets everything, including the result controller, before loading the server cards into
    /// both views and showing the bet/fold set without the full button.
    /// </summary>
    void ServerSendNewCard(params int[] cardList)
    {
        ResetState(true);

        mCardPoker.GetPokerFromServer(cardList, true);
        mSprotPoker.GetPokerFromServer(cardList, true);

        mUserBar.ShowBetFoldButton(false, true, true, true);
        mUserBar.ShowFulButton(false);
    }

    void ShowAllBetFoldButton()
    {
        mUserBar.ShowBetFoldButton(false, true, true, true);
    }

    /// <summary>
    /// Plays each SevenPokerSound value in enum order, starting at GAME_IN, five seconds apart. It
    /// stops after JIPPY_LOOP, so it depends on JIPPY_LOOP following GAME_IN in the enum.
    /// </summary>
    IEnumerator PlayMsgBySth()
    {
        SevenPokerSound music = SevenPokerSound.SevenPoker_GAME_IN;
        while (true)
        {
            string _GAME_WIN = LMMonoSingleton<LocManager>.GetInstance().GetSevenPokerClipString(music);
            LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(_GAME_WIN);
            print("cur sound is " + _GAME_WIN);
            yield return new WaitForSeconds(5f);
            if (music == SevenPokerSound.SevenPoker_JIPPY_LOOP)
                break;
            music++;
        }
        Debug.LogError("sound end");
    }

    /// <summary>
    /// Works in two passes. The first checks the sequence number of every type that carries one;
    /// the second dispatches. Types 2, 5 and 13 skip the check.
    /// </summary>
    private void HandleGameMessageEvent(int eventId, object data)
    {
        Game6MessageData msg = (Game6MessageData)data;
        bool needRevert = false;
        switch (msg.msgType)
        {
            case 1:
                needRevert = CheckGameLogicSeq(msg.callIn.logicSeq);
                break;
            case 3:
                needRevert = CheckGameLogicSeq(msg.setFull.logicSeq);
                break;
            case 4:
                needRevert = CheckGameLogicSeq(msg.sendBet.logicSeq);
                break;
            case 6:
                needRevert = CheckGameLogicSeq(msg.handCard.logicSeq);
                break;
            case 7:
                needRevert = CheckGameLogicSeq(msg.compCards.logicSeq);
                break;
            case 9:
                needRevert = CheckGameLogicSeq(msg.gameStart.logicSeq);
                break;
            case 10:
                needRevert = CheckGameLogicSeq(msg.stageInfo.logicSeq);
                break;
            case 8:
                needRevert = CheckGameLogicSeq(msg.compCardsEnd.logicSeq);
                break;
            case 15:
                needRevert = CheckGameLogicSeq(msg.refreshBalance.logicSeq);
                break;
        }

        // A rejected message is dropped, because a revert has already been requested and the
        // following reload redraws the table.
        if (needRevert)
            return;

        switch (msg.msgType)
        {
            case 1:
                SC_SUBS_CALL_IN(msg.callIn);
                break;
            // Type 2 carries the same call-in body as type 1, so both use one handler.
            case 2:
                SC_SUBS_CALL_IN(msg.callIn);
                break;
            case 3:
                SC_SUBS_SET_FULL(msg.setFull);
                break;
            case 4:
                SC_SUBS_SEND_BET(msg.sendBet);
                break;
            // Type 5 reuses the send-bet body and handler of type 4.
            case 5:
                SC_SUBS_SEND_BET(msg.sendBet);
                break;
            case 6:
                SC_SUBS_SEND_HAND_CARD(msg.handCard);
                break;
            case 7:
                SC_SUBS_COMP_CARDS_RES(msg.compCards, false);
                break;
            case 9:
                SC_SUBS_GAME_START(msg.gameStart);
                break;
            case 13:
                SC_SUBS_ROOM_BACKLOBBY(msg.backLobby);
                break;
            case 8:
                SC_SUBS_COMP_CARDS_END(msg.compCardsEnd);
                break;
            case 15:
                SC_SUBS_REFRESH_BALANCE(msg.refreshBalance);
                break;
        }
    }

    /// <summary>
    /// 刷新用户金币
    /// </summary>
    /// <param name="body"></param>
    void SC_SUBS_REFRESH_BALANCE(SC_SUBS_REFRESH_BALANCE body)
    {
        UIManager.RemovePageByName(UIManager.S_NETTIPSPAGE_DUOMINO);
        PlayerCash = body.allPacketJetton;
        mGameChips.SetCash(body.allPacketJetton, false);
    }

    /// <summary>
    /// On failure, closes the waiting page opened by OnExitGame and shows the server's reason. On
    /// success, it acts only when the leaving player id is the logged-in account.
    /// </summary>
    void SC_SUBS_ROOM_BACKLOBBY(SC_SUBS_ROOM_BACKLOBBY body)
    {
        if (!body.result)
        {
            UIManager.RemovePageByName(UIManager.S_NETTIPSPAGE_DUOMINO);
            GameManager.Show_Msg(body.reason, GameManager.ENUM_SHOW_TYPE.enType_Tip, string.Empty);
        }
        else if (LMMonoSingleton<LoginManager>.GetInstance().mAccountBaseInfo.id.CompareTo(body.levelPlayerId) == 0)
        {
            // Only jetton values above this bound update the account's coin total. Other values
            // leave it unchanged.
            if (body.jetton > -999999999)
            {
                LMMonoSingleton<LoginManager>.GetInstance().SetAllCoin(body.jetton);
            }
            // Switches to the home state only while the game state is current. The back reason is
            // cleared and then set from the server's reason text.
            if (CoreEntry.GetCurStateName() == "CStateGame")
            {
                CoreEntry.ChangeState("CStateHome", false);
                LMMonoSingleton<LobbyManager>.GetInstance().SetBackReason(string.Empty);
                LMMonoSingleton<LobbyManager>.GetInstance().SetBackReason(GameManager.getTitleStr(body.reason));
                Debug.LogError("backReason444:" + LMMonoSingleton<LobbyManager>.GetInstance().GetBackReason() + ":");
                if (LoginManager.IsVerticalMode)
                {
                    if (LMMonoSingleton<UIGame6PositionChange>.GetInstance().CurPositionType == UIGame6PositionChange.enPositionType.HorizontalScreen)
                    {
                        if (Input.deviceOrientation != DeviceOrientation.Portrait || Input.deviceOrientation != DeviceOrientation.PortraitUpsideDown)
                            Screen.orientation = ScreenOrientation.LandscapeLeft;
                    }
                    else
                        Screen.orientation = ScreenOrientation.Portrait;
                }
            }

            // The leave sound plays on success whether or not the state changed.
            LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(LMMonoSingleton<LocManager>.GetInstance().GetSevenPokerClipString(SevenPokerSound.SevenPoker_GAME_OUT));
        }
    }

    /// <summary>
    /// 加注
    /// </summary>
    /// <param name="body"></param>
    void SC_SUBS_CALL_IN(SC_SUBS_CALL_IN body)
    {
        if (body.nowCoin == 0)
            LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(LMMonoSingleton<LocManager>.GetInstance().GetSevenPokerClipString(SevenPokerSound.SevenPoker_CHIPS_TAKEOUT));
        else
        {
            if (IsStart)
                mUserBar.ShowBFButton();
        }
        UIManager.RemovePageByName(UIManager.S_NETTIPSPAGE_DUOMINO);
        PlayerTokenScore = body.nowCoin;
        PlayerCash = body.allPacketJetton;
        mGameChips.SetTFCrditValue(body.nowCoin, true, true, false, 0f, -1f, false);
        mGameChips.SetCash(body.allPacketJetton, true);
    }

    /// <summary>
    /// Closes the waiting page and the edit page opened by OpenEditFulPage before showing the value
    /// the server accepted.
    /// </summary>
    void SC_SUBS_SET_FULL(SC_SUBS_SET_FULL body)
    {
        UIManager.RemovePageByName(UIManager.S_NETTIPSPAGE_DUOMINO);
        UIManager.RemovePageByName(UIGame6Config.S_GAME6_EDITFULPAGE);

        setFulShow(body.card);
    }

    /// <summary>
    /// Example: a server value of 0 is stored and shown as 1, and 5 stays 5.
    /// </summary>
    void setFulShow(int val)
    {
        val = val == 0 ? 1 : val;
        CurFulVal = val;
        mGameChips.SetFulShow(val);
    }

    /// <summary>
    /// Draws a finished round. mReconnect is true when InitPanelByGameInfo replays a stored result
    /// after a reload. The result controller then plays the win steps through the callbacks wired
    /// in MyStart.
    /// </summary>
    void SC_SUBS_COMP_CARDS_RES(SC_SUBS_COMP_CARDS_RES body, bool mReconnect = false)
    {
        ResetState(true);
        CloseGamePages();

        mUserBar.ShowFulButton(false);

        IsStart = false;

        // Example: jpWin 0, murniWin 200, winJetton 300, fullWin 0 and shadowWin 0 give tWin 500.
        // A total of 0 or less marks the win as counted at once, since nothing is left to present.
        long tWin = body.nowPlayer.jpWin + body.nowPlayer.murniWin + body.nowPlayer.winJetton + body.nowPlayer.fullWin + body.nowPlayer.shadowWin;
        PlayerTokenScore = body.nowPlayer.totalJetton;
        IsCountWin = false;

        mCardPoker.Init(CurCard, false);
        mSprotPoker.Init(CurCard, false);

        mGameChips.Init(false);
        mUserBar.ShowBetFoldButton(false, false, false, false);

        if (tWin <= 0)
        {
            IsCountWin = true;
            mUserBar.ShowBetFoldButton(false, false, false, false);
        }

        mGameResulet.SetResultData(body, this, mReconnect);
    }

    /// <summary>
    /// Maps a hand label to one of the four jackpot clips through ShowJapp. Each hand accepts its
    /// plain label, an "f" suffix and, for every hand but "5K", an "m" prefix. Null, empty or
    /// unknown labels do nothing.
    /// </summary>
    internal void SetHightLightFactName(string mHightLightFact)
    {
        if (string.IsNullOrEmpty(mHightLightFact))
        {
            return;
        }
        if (mHightLightFact.CompareTo("mROYAL") == 0 || mHightLightFact.CompareTo("mROYALf") == 0
            || mHightLightFact.CompareTo("ROYAL") == 0 || mHightLightFact.CompareTo("ROYALf") == 0)
        {
            ShowJapp(UIGame6Chips.enJoppyType.RoyalFlush);
        }
        else if (mHightLightFact.CompareTo("5K") == 0 || mHightLightFact.CompareTo("5Kf") == 0)
        {
            ShowJapp(UIGame6Chips.enJoppyType.FiveOfKind);
        }
        else if (mHightLightFact.CompareTo("mSTR") == 0 || mHightLightFact.CompareTo("mSTRf") == 0
            || mHightLightFact.CompareTo("STR") == 0 || mHightLightFact.CompareTo("STRf") == 0)
        {
            ShowJapp(UIGame6Chips.enJoppyType.StraightFlush);
        }
        else if (mHightLightFact.CompareTo("m4K") == 0 || mHightLightFact.CompareTo("m4Kf") == 0
            || mHightLightFact.CompareTo("4K") == 0 || mHightLightFact.CompareTo("4Kf") == 0)
        {
            ShowJapp(UIGame6Chips.enJoppyType.FourOfKind);
        }
    }

    /// <summary>
    /// The bet list is copied before the reset, so later comparison redraws can use it. Every bet
    /// message stops card animation and clears the chips, but only betType 5 carries balances and
    /// chip counts to apply.
    /// </summary>
    void SC_SUBS_SEND_BET(SC_SUBS_SEND_BET body)
    {
        GameBetChipsArray = new int[body.betLists.Length];
        for (int i = 0; i < GameBetChipsArray.Length; i++)
            GameBetChipsArray[i] = body.betLists[i];

        ResetState(true);
        mCardPoker.StopCardAnimator();
        mSprotPoker.StopCardAnimator();
        mGameChips.Init(false);
        IsStart = false;
        UIManager.RemovePageByName(UIManager.S_NETTIPSPAGE_DUOMINO);
        if (body.betType == 5)
        {
            PlayerTokenScore = body.totalJetton;
            PlayerCash = body.allPacketJetton;
            mGameChips.SetTFCrditValue(body.totalJetton, true, true, false, 0f, -1f, false);
            mGameChips.SetCash(body.allPacketJetton, false);
            mGameChips.SetChipsCount((Poker7GameState)body.mGameState, true, body.betLists);
            mGameChips.SetChipsPrize(body.murniWinGet);
        }
    }

    /// <summary>
    /// Flips between the two views by activating one root and hiding the other. Example: from CARD,
    /// the sprot root is shown, the button gets the card sprite, and the type becomes SPROT.
    /// </summary>
    private void switch_cuo_cal()
    {
        if (CurGameType == enGameType.CARD)
        {
            mSprotPokerRoot.SetActive(true);
            mCardPokerRoot.SetActive(false);
            // Index 1 is the second Image among the button and its children, so the button must
            // keep at least two Images.
            mSprotButton.transform.GetComponentsInChildren<Image>()[1].sprite = mLYMBtnCardSpt;
            CurGameType = enGameType.SPROT;
        }
        else if (CurGameType == enGameType.SPROT)
        {
            mSprotPokerRoot.SetActive(false);
            mCardPokerRoot.SetActive(true);
            mSprotButton.transform.GetComponentsInChildren<Image>()[1].sprite = mLYMBtnManSpt;
            CurGameType = enGameType.CARD;
        }
    }

    /// <summary>
    /// Example: with GameLogicSeq 5, messages with 5, 6 or 7 are accepted and stored; 8 or 4 is
    /// rejected. A rejection returns true, delays the next heartbeat by two seconds and asks for a
    /// revert.
    /// </summary>
    private bool CheckGameLogicSeq(int check_logicSeq)
    {
        Debug.LogError("ISEQ:" + check_logicSeq + ":" + GameLogicSeq);

        // 正常当前游戏逻辑序号应与check_logicSeq一致 但前一局还未结束的情况下可能会比check_logicSeq小1或2
        if (GameLogicSeq != check_logicSeq && GameLogicSeq != check_logicSeq - 1 && GameLogicSeq != check_logicSeq - 2)
        {
            Debug.LogError("ProcessNeedRevertGame:" + check_logicSeq + ":" + GameLogicSeq);
            // -1 marks the state as unsynced until a room-data reload stores a fresh sequence
            // number.
            GameLogicSeq = -1;
            Network.NextHeartBeatTimeUpdate(Time.realtimeSinceStartup + 2f);
            Network.RequestRevertGame();
            return true;
        }

        GameLogicSeq = check_logicSeq;
        return false;
    }

    /// <summary>
    /// Starts a new deal. Earlier animations and pages are cleared, the seat's role is worked out
    /// again, and the cards are dealt over 6.5 seconds through ServerShowCard.
    /// </summary>
    void SC_SUBS_SEND_HAND_CARD(SC_SUBS_SEND_HAND_CARD body)
    {
        ResetState(true);

        mCardPoker.StopCardAnimator();
        mSprotPoker.StopCardAnimator();

        CloseGamePages();
        IsCountWin = false;

        mTishiText.gameObject.SetActive(false);

        CurCard = body.cardList;
        // CurPlayerInfo must already be set by a game start or snapshot, because its playerid is
        // read here.
        if (CurPlayerInfo.playerid.CompareTo(LMMonoSingleton<LoginManager>.GetInstance().mAccountBaseInfo.id) == 0)
        {
            mCurGameState = enGameState.Player;
        }
        else
        {
            mCurGameState = enGameState.Watcher;
        }

        IsStart = true;

        ServerShowCard(6.5f, body.cardList);

        mUserBar.ShowFulButton(false);
    }

    /// <summary>
    /// Called by the result controller while it runs, so ResetState(false) leaves that controller
    /// playing. The cards are loaded without animation, the last three are shown, and the key cards
    /// are highlighted.
    /// </summary>
    void ShowResultCard(int[] cardList, int[] keyCards)
    {
        ResetState(false);

        mCardPoker.GetPokerFromServer(cardList, false);
        mSprotPoker.GetPokerFromServer(cardList, false);

        mCardPoker.ShowLastThreeCard(true);
        mSprotPoker.ShowLastThreeCard(true);

        ServerSelectCard(keyCards);
    }

    #region HandleEvents
    /// <summary>
    /// Picks the stage from gameStatus. Free resets the table for an idle round with zero credit;
    /// waiting-for-bet opens a round; any other status reloads the whole table from the room
    /// snapshot.
    /// </summary>
    void SC_SUBS_GAME_START(SC_SUBS_GAME_START body)
    {
        CurPlayerInfo = body.nowPlayer;
        PlayerTokenScore = body.nowPlayer.totalJetton;
        UniqueId = body.gameUniqueId;
        mGameChips.SetChipsPrize(body.murniWinGet);
        if (body.gameStatus == Poker7GameState.enGameState_free_0)
        {
            ResetUIForFreeGame();
            mGameChips.SetTFCrditValue(0, false, true, false, 0f, -1f, false);
        }
        else if (body.gameStatus == Poker7GameState.enGameState_waitBet_1)
        {
            IsStart = true;
            ResetUIAfterStart();
        }
        else
        {
            IsStart = true;
            CurPlayerInfo = body.nowPlayer;
            ReloadGame();
        }
    }

    #endregion

    /// <summary>
    /// Takes the same body type as the comparison result. Unlike SC_SUBS_COMP_CARDS_RES, it adds
    /// tWin to the local credit instead of taking totalJetton, and it plays the win steps here
    /// through ShowWinningSound.
    /// </summary>
    void SC_SUBS_COMP_CARDS_END(SC_SUBS_COMP_CARDS_RES body)
    {
        if (mCurGameState == enGameState.Player)
        {
            mStopWinButoon.gameObject.SetActive(true);
        }

        ResetState(true);
        CloseGamePages();
        LMMonoSingleton<SoundManager>.GetInstance().StopSoundLoopEffect();

        mUserBar.ShowFulButton(false);

        IsStart = false;

        long tWin = body.nowPlayer.jpWin + body.nowPlayer.murniWin + body.nowPlayer.winJetton + body.nowPlayer.fullWin + body.nowPlayer.shadowWin;
        // Example: with credit 1,000 and tWin 500, the shown credit becomes 1,500 before the win
        // animations run.
        PlayerTokenScore = PlayerTokenScore + tWin;
        IsCountWin = true;

        mGameChips.Init(false);

        mGameChips.SetChipsCount(Poker7GameState.enGameState_sendCard_4, false, GameBetChipsArray);
        mUserBar.Init(enGameState.Watcher, false);
        mCardPoker.StopCardAnimator();
        mSprotPoker.StopCardAnimator();

        mCardPoker.ShowLastThreeCard(false);
        mSprotPoker.ShowLastThreeCard(false);

        ServerSelectCard(body.ShowKeyCard);

        mUserBar.ShowBetFoldButton(false, false, false, false);

        if (body.nowPlayer.jpWin > 0)
        {
            // The chip widgets take 10 - cardType as the hand index. The same conversion is used
            // by ShowWinningSound and PlayOnlyWin.
            mGameChips.SetJappyValue(10 - body.cardType);
        }
        if (body.nowPlayer.shadowWin > 0)
        {
            mGameChips.SetShadowBonusValue(body.nowPlayer.shadowWin);
        }

        if (body.nowPlayer.murniWin > 0)
        {
            mGameChips.SetMurinWin(body.nowPlayer.murniWin, body.cardType, body.nowPlayer.winJetton);
        }

        if (body.nowPlayer.winJetton > 0)
        {
            mGameChips.SetValueRed(10 - body.cardType, body.nowPlayer.winJetton);
        }

        LMMonoSingleton<SoundManager>.GetInstance().StopSoundLoopEffect();

        // Example: tWin 150,000 plays the big-win clip; 100,000 exactly plays the normal one.
        LineWinPrizeVoice(tWin);
        EndWinCor = StartCoroutine(ShowWinningSound(body));
    }

    /// <summary>
    /// 显示获胜啊声音
    /// </summary>
    /// <returns></returns>
    private IEnumerator ShowWinningSound(SC_SUBS_COMP_CARDS_RES body)
    {
        if (body.nowPlayer.jpWin > 0)
        {
            print("jppy win");
            // A cardType of 0 is treated as 1, so the enum value 10 - cardType is at most 9.
            body.cardType = body.cardType == 0 ? 1 : body.cardType;
            UIGame6Chips.enJoppyType mSt = (UIGame6Chips.enJoppyType)(10 - body.cardType);
            UIGame6Chips.enJoppyType mTt = (UIGame6Chips.enJoppyType)(10 - body.jPCardType);
            float waitTime = mGameChips.EndJappyWin(mSt, mTt, body.nowPlayer.jpWin + body.nowPlayer.winJetton);
            // The jackpot stage already counts winJetton in its total, so it is cleared here and
            // the final plain-win stage is skipped.
            body.nowPlayer.winJetton = 0;
            yield return new WaitForSeconds(waitTime);

        }

        if (body.nowPlayer.fullWin > 0)
        {
            mCardPoker.ShowFulWin();
            mSprotPoker.ShowFulWin();
            float waitTime = mGameChips.EndFullWIn(body.nowPlayer.fullWin);
            yield return new WaitForSeconds(waitTime);

        }

        if (body.nowPlayer.murniWin > 0)
        {
            mCardPoker.ShowWinImg();
            mSprotPoker.ShowWinImg();
            float waitTime = mGameChips.EndMurinWin(body.nowPlayer.murniWin, body.cardType, body.nowPlayer.winJetton);
            yield return new WaitForSeconds(waitTime);

        }

        if (body.nowPlayer.shadowWin > 0)
        {
            float waitTime = mGameChips.EndShadowWin(body.nowPlayer.shadowWin);
            yield return new WaitForSeconds(waitTime);

        }

        if (body.nowPlayer.winJetton > 0)
        {
            float waitTime = mGameChips.EndOnlyWin(body.nowPlayer.winJetton, body.cardType);
            yield return new WaitForSeconds(waitTime);

        }

        yield return null;
    }

    /// <summary>
    /// Stops every stored coroutine and clears the shadow bonus. Passing false keeps the result
    /// controller running, as ShowResultCard needs when that controller calls it. The null checks
    /// let it run even when components are missing.
    /// </summary>
    void ResetState(bool isHandCard = true)
    {
        if (mGameResulet != null && isHandCard)
            mGameResulet.Stop();

        if (WaitAniCor != null)
        {
            StopCoroutine(WaitAniCor);
            WaitAniCor = null;
        }

        if (ShowCardCor != null)
        {
            StopCoroutine(ShowCardCor);
            ShowCardCor = null;
        }

        if (ShowCardCor2 != null)
        {
            StopCoroutine(ShowCardCor2);
            ShowCardCor2 = null;
        }

        if (SelecCardCor != null)
        {
            StopCoroutine(SelecCardCor);
            SelecCardCor = null;
        }

        if (SelecCardCor2 != null)
        {
            StopCoroutine(SelecCardCor2);
            SelecCardCor2 = null;
        }

        if (EndWinCor != null)
        {
            StopCoroutine(EndWinCor);
            EndWinCor = null;
        }

        if (mGameChips != null)
        {
            mGameChips.SetShadowBonusValue(0);
        }
    }

    /// <summary>
    /// Closes the tips, edit, chips and network-waiting pages, so a new stage never starts under a
    /// leftover dialog.
    /// </summary>
    void CloseGamePages()
    {
        UIManager.RemovePageByName(UIGame6Config.S_GAME6_TIPSPAGE);
        UIManager.RemovePageByName(UIGame6Config.S_GAME6_EDITFULPAGE);
        UIManager.RemovePageByName(UIGame6Config.S_GAME6_CHIPSPAGE);
        UIManager.RemovePageByName(UIManager.S_NETTIPSPAGE_DUOMINO);
    }

    /// <summary>
    /// Redraws the table from CurPlayerInfo and the stored jackpot values. Callers must have set
    /// CurPlayerInfo and UniqueId first, as SC_SUBS_GAME_START does.
    /// </summary>
    void InitGameUI()
    {
        ResetState(true);
        CloseGamePages();

        mStopWinButoon.gameObject.SetActive(false);
        IsCountWin = false;
        mTishiText.gameObject.SetActive(false);

        CurCard = CurPlayerInfo.holeCards;
        mRoomIdText.text = LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_GAME6_INFO_ROOM) + " " + RoomIdStr;
        mPlayerNameText.text = CurPlayerInfo.playerNickName;
        mUniqueIdText.text = UIGame6Config.GetPeriodeStr(UniqueId);
        if (CurPlayerInfo.playerid.CompareTo(LMMonoSingleton<LoginManager>.GetInstance().mAccountBaseInfo.id) == 0)
        {
            mCurGameState = enGameState.Player;
            mViewModeText.gameObject.SetActive(false);
        }
        else
        {
            mCurGameState = enGameState.Watcher;
            mViewModeText.gameObject.SetActive(true);
        }

        mGameChips.SetJappyValue(JippyWinArray);
        mCardPoker.Init(CurPlayerInfo.holeCards, false);
        mSprotPoker.Init(CurPlayerInfo.holeCards, false);
        mGameChips.Init(true);
        mUserBar.Init(mCurGameState, true);
        setFulShow(CurPlayerInfo.fullSet);
    }

    /// <summary>
    /// Opens a betting round. The local credit is shown, and the coin, bet/fold and full buttons
    /// are enabled while both views show their logos.
    /// </summary>
    void ResetUIAfterStart()
    {
        LMMonoSingleton<SoundManager>.GetInstance().StopSoundLoopEffect();

        InitGameUI();

        mGameChips.SetTFCrditValue(PlayerTokenScore, false, true, false, 0f, -1f, false);

        mUserBar.SetGameStart();
        mUserBar.ShowCoinButton(false, true, 2);
        mUserBar.ShowBetFoldButton(false, true, true, false);
        mUserBar.ShowFulButton(true);

        mCardPoker.ShowLogo(true);
        mSprotPoker.ShowLogo(true);

        mGameChips.SetShadowBonusValue(0);
    }

    /// <summary>
    /// Idle round: the looping card preview starts through ShowCard, and only the first bet/fold
    /// button is offered.
    /// </summary>
    void ResetUIForFreeGame()
    {
        LMMonoSingleton<SoundManager>.GetInstance().StopSoundLoopEffect();

        InitGameUI();

        ShowCard();

        mUserBar.ShowCoinButton(false, false, 1);
        mUserBar.ShowBetFoldButton(true, false, false, false);
        mUserBar.ShowFulButton(false);
    }

    public void ShowSaveButton()
    {
        mUserBar.ShowSaveButton();
    }

    /// <summary>
    /// The round's win is shown: the player may save it.
    /// </summary>
    public void ShowWinGirlFlower()
    {
        if (mCurGameState == enGameState.Player)
            ShowSaveButton();
    }

    /// <summary>
    /// Hook for the jackpot animation. After it ends, a seated player gets the save button.
    /// </summary>
    public void OnJappyAnimationEnd()
    {
        ShowWinGirlFlower();
    }

    public void ShowEditFulPage()
    {
        OpenEditFulPage();
    }

    /// <summary>
    /// The page opens with CurFulVal. Its choice reaches the server through SendFulSet, and
    /// SC_SUBS_SET_FULL closes the page once the server replies.
    /// </summary>
    void OpenEditFulPage()
    {
        GameObject obj = UIManager.OpenPage(UIGame6Config.S_GAME6_EDITFULPAGE, false);
        if (obj != null)
        {
            UIGame6EditFULPage page = obj.GetComponent<UIGame6EditFULPage>();
            if (page != null)
            {
                page.OpenEidtFULPage(CurFulVal);
            }
        }
    }

    /// <summary>
    /// Removing the page first makes each call open a fresh tips page instead of reusing one
    /// already shown.
    /// </summary>
    public void SetTipsImageStr(string tips)
    {
        UIManager.RemovePageByName(UIGame6Config.S_GAME6_TIPSPAGE);
        GameObject obj = UIManager.OpenPage(UIGame6Config.S_GAME6_TIPSPAGE, false);
        if (obj != null)
        {
            UIGame6TipsPage page = obj.GetComponent<UIGame6TipsPage>();
            if (page != null)
            {
                page.OpenTipsPage(tips);
            }
        }
    }

    #region GameStageRevert

    private void HandleUpdateRoomDataEvent(int eventId, object data)
    {
        Debug.Log("==========HandleUpdateRoomDataEvent=========");
        ReloadGame();
    }

    /// <summary>
    /// Full rebuild used after room data updates, reconnects and unknown game stages. It stops all
    /// effects and pages, then reloads from the lobby's room-enter body.
    /// </summary>
    void ReloadGame()
    {
        ResetState(true);
        CloseGamePages();
        InitPanelByGameInfo();
    }

    /// <summary>
    /// On a reconnect whose snapshot carries the same non-zero sequence number as the screen,
    /// nothing has changed, so the reload is skipped. All other cases, including a non-reconnect
    /// event, reload.
    /// </summary>
    private void HandleReconnectEvent(int eventId, object data)
    {
        ClientProto.SC_CMD_ROOM_ENTER_body body = LMMonoSingleton<LobbyManager>.GetInstance().GetRoomEnterBody();
        if (body == null)
            return;

        if (body.isReconnect)
        {
            ClientProto.FixRoomInfo room = body.roomInfo;

            PveRoomPoker7Info normal_7_info = JsonUtility.FromJson<PveRoomPoker7Info>(room.fixRoomPrivate);
            if (normal_7_info.gameStatus.logicSeq != 0 && normal_7_info.gameStatus.logicSeq == GameLogicSeq)
            {
                return;
            }
        }
        ReloadGame();
    }
    #endregion

    #region Update Data
    /// <summary>
    /// Main sync point. It parses the room's private JSON into PveRoomPoker7Info, stores the room
    /// and seat data, redraws every widget, then branches on the game stage. It does nothing when
    /// the lobby has no room-enter body.
    /// </summary>
    private void InitPanelByGameInfo()
    {
        ClientProto.SC_CMD_ROOM_ENTER_body body = LMMonoSingleton<LobbyManager>.GetInstance().GetRoomEnterBody();
        if (body == null)
            return;

        ClientProto.FixRoomInfo room = body.roomInfo;
        if (room == null)
        {
            Debug.LogError("RoomInfo is null !!");
        }

        string datapokerString = room.fixRoomPrivate;
        if (datapokerString == null)
        {
            Debug.LogError("fixRoomPrivate is null !!");
        }
        PveRoomPoker7Info normal_7_info = JsonUtility.FromJson<PveRoomPoker7Info>(datapokerString);

        Blind = normal_7_info.blind;
        CashScore = normal_7_info.coinToCash;
        CallInCoin = normal_7_info.callInCoin;

        GameLogicSeq = normal_7_info.gameStatus.logicSeq;
        CurPlayerInfo = normal_7_info.gameStatus.nowPlayer;
        UniqueId = normal_7_info.gameStatus.gameUniqueId;

        GameId = body.gameid;
        RoomIdStr = body.roomid;

        CurCard = CurPlayerInfo.holeCards;
        PlayerTokenScore = CurPlayerInfo.totalJetton;
        // A seat balance of 0 falls back to the account's coin total.
        if (CurPlayerInfo.allPacketJetton == 0)
            PlayerCash = LMMonoSingleton<LoginManager>.GetInstance().mAccountBaseInfo.coin;
        else
            PlayerCash = CurPlayerInfo.allPacketJetton;
        JippyWinArray = new int[normal_7_info.gameStatus.mWinGet.Length];
        for (int i = 0; i < normal_7_info.gameStatus.mWinGet.Length; i++)
            JippyWinArray[i] = normal_7_info.gameStatus.mWinGet[i];

        // When the snapshot has no bet list, the previous GameBetChipsArray is kept.
        if (normal_7_info.gameStatus.nowPlayer.betLists != null)
        {
            GameBetChipsArray = new int[normal_7_info.gameStatus.nowPlayer.betLists.Length];
            for (int i = 0; i < GameBetChipsArray.Length; i++)
                GameBetChipsArray[i] = normal_7_info.gameStatus.nowPlayer.betLists[i];
        }

        mStopWinButoon.gameObject.SetActive(false);
        mTishiText.gameObject.SetActive(false);
        mViewModeText.gameObject.SetActive(false);
        mRoomIdText.text = LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_GAME6_INFO_ROOM) + " " + RoomIdStr;
        mPlayerNameText.text = CurPlayerInfo.playerNickName;
        mUniqueIdText.text = UIGame6Config.GetPeriodeStr(UniqueId);
        // A null player id means an empty seat: the hint text shows and the cash is hidden. Any
        // other id that is not the logged-in account means watching.
        if (CurPlayerInfo.playerid != null && CurPlayerInfo.playerid.CompareTo(LMMonoSingleton<LoginManager>.GetInstance().mAccountBaseInfo.id) == 0)
        {
            mCurGameState = enGameState.Player;
            mGameChips.ShowCash();
        }
        else if (CurPlayerInfo.playerid == null)
        {
            mCurGameState = enGameState.NoPlayer;
            mTishiText.gameObject.SetActive(true);
            mGameChips.HideCash();
        }
        else
        {
            mGameChips.HideCash();
            mCurGameState = enGameState.Watcher;
            mViewModeText.gameObject.SetActive(true);

            SetTipsImageStr(LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_GAME6_INFO_PALYING));
        }

        mCardPoker.Init(CurPlayerInfo.holeCards, false);
        mSprotPoker.Init(CurPlayerInfo.holeCards, false);

        mGameChips.Init(true);
        mGameChips.SetChipsInfo(normal_7_info.gameStatus);
        mGameChips.SetTFBetValue(CashScore.ToString());

        mUserBar.Init(mCurGameState, true);

        // Free restarts the looping preview. Waiting-for-bet opens betting. The two compare stages
        // replay the stored result. Any other stage re-enables bet/fold without the full button.
        if (normal_7_info.gameStatus.gameStatus == Poker7GameState.enGameState_free_0)
        {
            IsStart = false;
            ShowCard();
            mGameChips.HideCash();
            mUserBar.ShowCoinButton(false, false, 1);
            mUserBar.ShowBetFoldButton(true, false, false, false);
            mUserBar.ShowFulButton(false);
        }
        else if (normal_7_info.gameStatus.gameStatus == Poker7GameState.enGameState_waitBet_1)
        {
            IsStart = true;
            mUserBar.ShowCoinButton(false, true, 2);
            mUserBar.ShowBetFoldButton(false, true, true, false);
            mUserBar.ShowFulButton(true);

            mCardPoker.ShowLogo(true);
            mSprotPoker.ShowLogo(true);
        }
        else if (normal_7_info.gameStatus.gameStatus == Poker7GameState.enGameState_CompareCard)
        {
            CurCard = normal_7_info.gameStatus.gameResult.cardList;
            PlayerTokenScore = normal_7_info.gameStatus.gameResult.nowPlayer.totalJetton;
            mUserBar.ShowCoinButton(false, false, 3);
            SC_SUBS_GAME_STATUS SC_Status = normal_7_info.gameStatus;
            mGameChips.SetChipsCount(Poker7GameState.enGameState_waitBet_3, false, SC_Status.nowPlayer.betLists);
            mGameChips.SetTFCrditValue(SC_Status.gameResult.nowPlayer.totalJetton, false, true, false, 0f, -1f, false);
            SC_SUBS_COMP_CARDS_RES(SC_Status.gameResult, true);
        }
        else if (normal_7_info.gameStatus.gameStatus == Poker7GameState.enGameState_CompareCard_2)
        {
            CurCard = normal_7_info.gameStatus.gameResult.cardList;
            PlayerTokenScore = normal_7_info.gameStatus.gameResult.nowPlayer.totalJetton;
            mUserBar.ShowCoinButton(false, false, 3);
            SC_SUBS_GAME_STATUS SC_Status = normal_7_info.gameStatus;
            mGameChips.SetChipsCount(Poker7GameState.enGameState_waitBet_3, false, SC_Status.nowPlayer.betLists);
            mGameChips.SetTFCrditValue(SC_Status.gameResult.nowPlayer.totalJetton, false, true, false, 0f, -1f, false);
            SC_SUBS_COMP_CARDS_END(SC_Status.gameResult);
        }
        else
        {
            IsStart = true;
            mUserBar.ShowCoinButton(false, false, 3);

            mUserBar.ShowBFButton();
            mUserBar.ShowFulButton(false);
        }
        // The flag is cleared on the shared body, so a later reload does not show the
        // revert-finished tip again.
        if (body.isReconnect)
        {
            SetTipsImageStr(LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_GAME6_REVERT_OVER));
            body.isReconnect = false;
        }

        // An empty seat takes the room-level full value, and a filled seat takes its own.
        if (CurPlayerInfo.playerid == null)
            setFulShow(normal_7_info.gameStatus.fullSet);
        else
            setFulShow(CurPlayerInfo.fullSet);
    }

    /// <summary>
    /// The background music is paused only when win-effect sound is on. The clip plays either way,
    /// and updateSound keeps the two in step while it plays.
    /// </summary>
    void PlayWinEffect(AudioClip clip)
    {
        if (IsPlayBGEffectSound)
        {
            LMMonoSingleton<SoundManager>.GetInstance().PauseBgm();
        }
        mEffectAudioSource.clip = clip;
        mEffectAudioSource.Play();
    }

    /// <summary>
    /// Resumes the background music and clears the clip, so updateSound no longer sees the effect
    /// source playing.
    /// </summary>
    void StopWinEffect()
    {
        LMMonoSingleton<SoundManager>.GetInstance().ResumeBgm();
        mEffectAudioSource.Stop();
        mEffectAudioSource.clip = null;
    }

    /// <summary>
    /// Per-frame check. While the effect source plays and effects are on, the background music is
    /// kept paused. Otherwise the music is resumed whenever it stops.
    /// </summary>
    void updateSound()
    {
        if (mEffectAudioSource == null)
            return;

        if (IsPlayBGEffectSound)
        {
            if (mEffectAudioSource.isPlaying)
            {
                if (LMMonoSingleton<SoundManager>.GetInstance().IsPlayingBgm())
                    LMMonoSingleton<SoundManager>.GetInstance().PauseBgm();
            }
            else if (!LMMonoSingleton<SoundManager>.GetInstance().IsPlayingBgm())
            {
                LMMonoSingleton<SoundManager>.GetInstance().ResumeBgm();
            }
        }
        else if (!LMMonoSingleton<SoundManager>.GetInstance().IsPlayingBgm())
        {
            LMMonoSingleton<SoundManager>.GetInstance().ResumeBgm();
        }
    }

    /// <summary>
    /// Only the four jackpot hands have clips. Any other type plays nothing.
    /// </summary>
    void ShowJapp(UIGame6Chips.enJoppyType type)
    {
        if (type == UIGame6Chips.enJoppyType.RoyalFlush)
        {
            PlayWinEffect(mRoyalFlushAudioClip);
        }
        else if (type == UIGame6Chips.enJoppyType.FiveOfKind)
        {
            PlayWinEffect(m5kAudioClip);
        }
        else if (type == UIGame6Chips.enJoppyType.StraightFlush)
        {
            PlayWinEffect(mStrFlushAudioClip);
        }
        else if (type == UIGame6Chips.enJoppyType.FourOfKind)
        {
            PlayWinEffect(m4kAudioClip);
        }
    }

    void PlayMurinWin(long win, int cardType, long winJetton)
    {
        mCardPoker.ShowWinImg();
        mSprotPoker.ShowWinImg();
        mGameChips.SetMurinWin(win, cardType, winJetton);
    }

    /// <summary>
    /// Converts both card types with 10 - type, and cardType 0 is first treated as 1. The jackpot
    /// clip for the end type plays only when the chips widget calls back at the end of its bonus
    /// animation.
    /// </summary>
    void PlayJappyWin(int cardType, int endType, long win)
    {
        mCardPoker.ShowWinImg();
        mSprotPoker.ShowWinImg();
        print("jppy win");
        cardType = cardType == 0 ? 1 : cardType;
        UIGame6Chips.enJoppyType startJoppy = (UIGame6Chips.enJoppyType)(10 - cardType);
        UIGame6Chips.enJoppyType endJoppy = (UIGame6Chips.enJoppyType)(10 - endType);
        mGameChips.PlayJappyBonus(startJoppy, endJoppy, win, () => ShowJapp(endJoppy));
    }

    void PlayFullWin(long win)
    {
        LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(LMMonoSingleton<LocManager>.GetInstance().GetSevenPokerClipString(SevenPokerSound.SevenPoker_FUL_GOLD));
        mCardPoker.ShowFulWin();
        mSprotPoker.ShowFulWin();
        mGameChips.SetFullWin(win);
    }

    /// <summary>
    /// Example: cardType 8 gives 2, so the straight-flush hand sound plays and ShowJapp gets type
    /// value 2. Results above 3 play no hand sound here.
    /// </summary>
    void PlayOnlyWin(long win, int cardType)
    {
        if (10 - cardType == 0)
        {
            LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(LMMonoSingleton<LocManager>.GetInstance().GetSevenPokerClipString(SevenPokerSound.SevenPoker_CARDTYPE_ROYALFLUSH));
        }
        else if (10 - cardType == 1)
        {
            LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(LMMonoSingleton<LocManager>.GetInstance().GetSevenPokerClipString(SevenPokerSound.SevenPoker_CARDTYPE_5OFKIND));
        }
        else if (10 - cardType == 2)
        {
            LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(LMMonoSingleton<LocManager>.GetInstance().GetSevenPokerClipString(SevenPokerSound.SevenPoker_CARDTYPE_STRAIGHTFLUSH));
        }
        else if (10 - cardType == 3)
        {
            LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(LMMonoSingleton<LocManager>.GetInstance().GetSevenPokerClipString(SevenPokerSound.SevenPoker_CARDTYPE_4OFKIND));
        }
        ShowJapp((UIGame6Chips.enJoppyType)(10 - cardType));
        mGameChips.SetOnlyWin(win, cardType);
    }

    void PlayShadowWin(long win)
    {
        mGameChips.SetShadowWin(win);
    }

    /// <summary>
    /// Button wiring paired with removeTextListener in OnDestroy. Each handler must be the same
    /// method group in both places for removal to work.
    /// </summary>
    void addTextListener()
    {
        mRulerButton.onClick.AddListener(OnRulerButtonClick);
        mSprotButton.onClick.AddListener(switch_cuo_cal);
        mWinEffectButton.onClick.AddListener(OnWinEffectButtonClick);
        mExitButton.onClick.AddListener(OnExitButtonClick);
        mCashierButton.onClick.AddListener(OnCashierClick);
        mStopWinButoon.onClick.AddListener(OnStopWinButoon);
    }

    /// <summary>
    /// After removing each listener, the reference is also dropped. Nothing may use these buttons
    /// once OnDestroy has run.
    /// </summary>
    void removeTextListener()
    {
        mRulerButton.onClick.RemoveListener(OnRulerButtonClick);
        mRulerButton = null;

        mSprotButton.onClick.RemoveListener(switch_cuo_cal);
        mSprotButton = null;

        mWinEffectButton.onClick.RemoveListener(OnWinEffectButtonClick);
        mWinEffectButton = null;

        mExitButton.onClick.RemoveListener(OnExitButtonClick);
        mExitButton = null;

        mCashierButton.onClick.RemoveListener(OnCashierClick);
        mCashierButton = null;

        mStopWinButoon.onClick.RemoveListener(OnStopWinButoon);
        mStopWinButoon = null;

    }

    void removeTextString()
    {
        mRoomIdText = null;

        mPlayerNameText = null;

        mUniqueIdText = null;

    }

    /// <summary>
    /// Teardown counterpart of ResetState. It stops every stored coroutine without touching the
    /// result controller or the chips widget.
    /// </summary>
    void removeAniListener()
    {
        mExitAni = null;

        if (WaitAniCor != null)
        {
            StopCoroutine(WaitAniCor);
        }
        WaitAniCor = null;

        if (ShowCardCor != null)
        {
            StopCoroutine(ShowCardCor);
        }
        ShowCardCor = null;

        if (ShowCardCor2 != null)
        {
            StopCoroutine(ShowCardCor2);
        }
        ShowCardCor2 = null;

        if (SelecCardCor != null)
        {
            StopCoroutine(SelecCardCor);
        }
        SelecCardCor = null;

        if (SelecCardCor2 != null)
        {
            StopCoroutine(SelecCardCor2);
        }
        SelecCardCor2 = null;

        if (EndWinCor != null)
        {
            StopCoroutine(EndWinCor);
        }
        EndWinCor = null;

    }

    void RemoveTabListener()
    {
        mCardPoker = null;

        mSprotPoker = null;

        mGameChips = null;
    }

    void OnRulerButtonClick()
    {
        UIManager.OpenPage(UIGame6Config.S_GAME6_RULERPAGE, false);
    }

    /// <summary>
    /// The loading page and game id are set before the dialog opens. They are set again in
    /// OnExitGame if the player confirms.
    /// </summary>
    void OnExitButtonClick()
    {
        LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(LMMonoSingleton<LocManager>.GetInstance().GetSevenPokerClipString(SevenPokerSound.SevenPoker_CLICK));

        LMMonoSingleton<GameManager>.GetInstance().SetLoadingPage(GameManager.EnumFunction.enFunc_SevenPage);
        LMMonoSingleton<GameManager>.GetInstance().SetCurGameId(GameId);

        CommonMessageBox(MessageBoxType.enMessageBoxType_OK_CACNEL,
                         LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_NOTICE_TITLE),
                         LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_ESCAPE_TABLE),
                         OnExitGame);
    }

    /// <summary>
    /// Toggles win-effect sound. Muting resumes the background music if an effect is playing, and
    /// unmuting pauses it again. The button's second Image shows the current state.
    /// </summary>
    void OnWinEffectButtonClick()
    {
        if (IsPlayBGEffectSound)
        {
            IsPlayBGEffectSound = false;
            mWinEffectButton.GetComponentsInChildren<Image>()[1].sprite = mWinEffectBGMuteSprite;
            mEffectAudioSource.mute = true;
            if (mEffectAudioSource.isPlaying)
            {
                LMMonoSingleton<SoundManager>.GetInstance().ResumeBgm();
            }
        }
        else
        {
            IsPlayBGEffectSound = true;
            mWinEffectButton.GetComponentsInChildren<Image>()[1].sprite = mWinEffectBGPlaySprite;
            mEffectAudioSource.mute = false;
            if (mEffectAudioSource.isPlaying)
            {
                LMMonoSingleton<SoundManager>.GetInstance().PauseBgm();
            }
        }
    }

    void OnCashierClick()
    {
        LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(LMMonoSingleton<LocManager>.GetInstance().GetSevenPokerClipString(SevenPokerSound.SevenPoker_CLICK));
        print("cashier button click");

        // Builds other than the live app id, and the Windows player, open the take-coin page,
        // whose variant depends on the bank rule. The live build on other platforms opens the bank
        // page. All variants get the room id.
        if (Application.identifier != LoginManager.NORMAL_APP_LIVE_ID || Application.platform == RuntimePlatform.WindowsPlayer)
        {
            GameObject obj = UIManager.OpenPage(UIManager.S_NEWTAKECOINPATH, false);
            if (obj != null)
            {
                if (LoginManager.IsBankRequireRule)
                {
                    UIBankPageForVertical mUIBankPage = obj.GetComponent<UIBankPageForVertical>();

                    if (mUIBankPage != null)
                    {
                        mUIBankPage.OpenBankPage(true, false, RoomIdStr, false);
                    }
                }
                else
                {
                    UIBankPage mUIBankPage = obj.GetComponent<UIBankPage>();

                    if (mUIBankPage != null)
                    {
                        mUIBankPage.OpenBankPage(true, false, RoomIdStr);
                    }
                }
            }
        }
        else
        {
            GameObject obj = UIManager.OpenPage(UIManager.S_BANK, false);
            if (obj != null)
            {
                UIBankGartaroPage mUIBankGartaroPage = obj.GetComponent<UIBankGartaroPage>();

                if (mUIBankGartaroPage != null)
                {
                    mUIBankGartaroPage.OpenBankPage(true, false, RoomIdStr);
                }
            }
        }
    }

    /// <summary>
    /// Sends only after the round's win is counted, and only for the seated player. The body is an
    /// empty CS_SUBS_SET_FULL, and MSG_STOP_WIN tells the server what it is.
    /// </summary>
    void OnStopWinButoon()
    {
        if (IsCountWin && mCurGameState == enGameState.Player)
        {
            Poker7Proto.CS_SUBS_SET_FULL token = new Poker7Proto.CS_SUBS_SET_FULL();
            string json = JsonUtility.ToJson(token);
            UIManager.SendToServerCommonEvent(S2C_MSG_CMD.CMD_GAME_MESSAGE, GameId, MSG_STOP_WIN, json);
        }
    }

    /// <summary>
    /// Dialog callback: confirming sends a call-out of one unit.
    /// </summary>
    void ShowTishimessage(MessageBoxResult index)
    {
        UIManager.RemovePageByName(UIGame6Config.S_GAME6_TISHIPAGE);
        if (index == MessageBoxResult.OK)
        {
            ClickCallOut(1);
        }
    }

    /// <summary>
    /// Confirming shows the network-waiting page and sends the leave request.
    /// SC_SUBS_ROOM_BACKLOBBY closes that page on failure or changes state on success.
    /// </summary>
    void OnExitGame(MessageBoxResult index)
    {
        UIManager.RemovePageByName(UIGame6Config.S_GAME6_TISHIPAGE);
        if (index == MessageBoxResult.OK)
        {
            LMMonoSingleton<GameManager>.GetInstance().SetLoadingPage(GameManager.EnumFunction.enFunc_SevenPage);
            LMMonoSingleton<GameManager>.GetInstance().SetCurGameId(GameId);
            UIManager.OpenPage(UIManager.S_NETTIPSPAGE_DUOMINO, false);
            string json = JsonUtility.ToJson(new ClientProto.CS_CMD_ROOM_BACKLOBBY { cmd = 32 });
            Network.SendDataToNetwork(json, false);
        }
    }

    /// <summary>
    /// Opens the shared prompt page and hands it the callback. The callback receives the button
    /// result and must close the page itself, as OnExitGame and ShowTishimessage do.
    /// </summary>
    private void CommonMessageBox(MessageBoxType type, string title, string message, MessageBoxCallback callback)
    {
        GameObject prefab = UIManager.OpenPage(UIGame6Config.S_GAME6_TISHIPAGE, false);
        UIGame6TishiPage tish = prefab.GetComponent<UIGame6TishiPage>();
        if (tish != null)
        {
            tish.OpenMessageBox(type, title, message, callback);
        }
    }

    /// <summary>
    /// Maps a card index to a resource name. 1–13, 17–29, 33–45 and 49–61 map to ranks 1–13 with
    /// the letters D, H, C and S. Example: 20 gives rank 4 and "H", so "Poker/4H" is loaded.
    /// Indices outside these ranges return null.
    /// </summary>
    public static Sprite GetCardSpriteWithIdx(int cardIdx)
    {
        Sprite mSprite = null;
        int num = 0;
        string mString = string.Empty;
        if (cardIdx >= 1 && cardIdx <= 13)
        {
            num = cardIdx;
            mString = "D";
        }
        else if (cardIdx >= 17 && cardIdx <= 29)
        {
            num = cardIdx - 16;
            mString = "H";
        }
        else if (cardIdx >= 33 && cardIdx <= 45)
        {
            num = cardIdx - 32;
            mString = "C";
        }
        else if (cardIdx >= 49 && cardIdx <= 61)
        {
            num = cardIdx - 48;
            mString = "S";
        }

        if (num == 0 || mString.Length == 0)
            return null;

        mSprite = Resources.Load("Poker/" + num + mString, typeof(Sprite)) as Sprite;
        return mSprite;
    }

    /// <summary>
    /// UIGame6Config turns the number into array indices and a colour. An index outside its array
    /// leaves that sprite null rather than throwing.
    /// </summary>
    public void GetSprotCountImage(int number, out Sprite man, out Sprite num, out Color color)
    {
        man = null;
        num = null;
        int numIdx, manIdx;
        UIGame6Config.GetSportModeImage(number, out numIdx, out manIdx, out color);

        if (numIdx >= 0 && numIdx < mLYMNumAry.Length)
            num = mLYMNumAry[numIdx];

        if (manIdx >= 0 && manIdx < mLYMManAry.Length)
            man = mLYMManAry[manIdx];
    }

    void LineWinPrizeVoice(long LineWinPrize)
    {
        bool bigWinPrize = LineWinPrize > 100000;
        if (bigWinPrize)
        {
            LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(LMMonoSingleton<LocManager>.GetInstance().GetSevenPokerClipString(SevenPokerSound.SevenPoker_GAME_WIN_BIG));
        }
        else
        {
            LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(LMMonoSingleton<LocManager>.GetInstance().GetSevenPokerClipString(SevenPokerSound.SevenPoker_GAME_WIN));
        }
    }

    #endregion

    /// <summary>
    /// Shows the network-waiting page until SC_SUBS_REFRESH_BALANCE closes it. The request body is
    /// an empty refresh-balance message.
    /// </summary>
    public void RefreshBalanceReq()
    {
        UIManager.OpenPage(UIManager.S_NETTIPSPAGE_DUOMINO, false);
        Poker7Proto.SC_SUBS_REFRESH_BALANCE token = new Poker7Proto.SC_SUBS_REFRESH_BALANCE();
        string json = JsonUtility.ToJson(token);
        UIManager.SendToServerCommonEvent(S2C_MSG_CMD.CMD_GAME_MESSAGE, GameId, MSG_REFRESH_BALANCE, json);
    }

    /// <summary>
    /// The save request is an empty send-bet body. The server tells it apart only by the MSG_SAVE
    /// code.
    /// </summary>
    public void BtnSave()
    {
        print("----------------------------send save-----------------------------");
        Poker7Proto.CS_SUBS_SEND_BET token = new Poker7Proto.CS_SUBS_SEND_BET();
        string json = JsonUtility.ToJson(token);
        UIManager.SendToServerCommonEvent(S2C_MSG_CMD.CMD_GAME_MESSAGE, GameId, MSG_SAVE, json);
    }

    /// <summary>
    /// Sends the chosen full value. SC_SUBS_SET_FULL applies the server's answer and closes the
    /// edit page.
    /// </summary>
    public void SendFulSet(int card)
    {
        Poker7Proto.CS_SUBS_SET_FULL token = new Poker7Proto.CS_SUBS_SET_FULL()
        {
            card = card
        };
        string json = JsonUtility.ToJson(token);
        UIManager.SendToServerCommonEvent(S2C_MSG_CMD.CMD_GAME_MESSAGE, GameId, MSG_SET_FULL, json);
    }

    #region 玩家直接操作 下分 加分 ，跟注，投注

    /// <summary>
    /// Type 2 uses the table credit as the limit, and every other type uses the wallet balance.
    /// </summary>
    public void CallCoinButton(int type)
    {
        if (type == 2)
            CallCoin(CashScore, CallInCoin, PlayerTokenScore, type);
        else
            CallCoin(CashScore, CallInCoin, PlayerCash, type);
    }

    /// <summary>
    /// When the chips page can be opened, the amount is chosen there. Otherwise it falls back to
    /// one unit: call-out for type 2, call-in for the rest.
    /// </summary>
    void CallCoin(int cashScore, int callInCoin, long score, int type)
    {
        GameObject obj = UIManager.OpenPage(UIGame6Config.S_GAME6_CHIPSPAGE, false);
        UIGame6ButChipsPage page = obj != null ? obj.GetComponent<UIGame6ButChipsPage>() : null;
        if (page != null)
        {
            page.OpenBuyChipPage(cashScore, callInCoin, score, type);
            return;
        }
        if (type == 2)
            ClickCallOut(1);
        else
            ClickCallIn(1);
    }

    /// <summary>
    /// Sends the current credit with the count. The balances change only when SC_SUBS_CALL_IN
    /// arrives.
    /// </summary>
    public void ClickCallIn(int count)
    {
        Poker7Proto.CS_SUBS_CALL_IN token = new Poker7Proto.CS_SUBS_CALL_IN()
        {
            nowCoin = PlayerTokenScore,
            callCoinCount = count
        };
        string json = JsonUtility.ToJson(token);
        UIManager.SendToServerCommonEvent(S2C_MSG_CMD.CMD_GAME_MESSAGE, GameId, MSG_CALL_IN, json);
        print("call in + " + json);
    }

    /// <summary>
    /// Same body as ClickCallIn. Only the MSG_CALL_OUT code sets it apart.
    /// </summary>
    public void ClickCallOut(int count)
    {
        Poker7Proto.CS_SUBS_CALL_IN token = new Poker7Proto.CS_SUBS_CALL_IN()
        {
            nowCoin = PlayerTokenScore,
            callCoinCount = count
        };
        string json = JsonUtility.ToJson(token);
        UIManager.SendToServerCommonEvent(S2C_MSG_CMD.CMD_GAME_MESSAGE, GameId, MSG_CALL_OUT, json);
        print("call out + " + json);
    }

    /// <summary>
    /// Returns false without sending when the credit is below Blind. Otherwise it sends the bet and
    /// advances the local sequence.
    /// </summary>
    public bool ClickBetButton(int type)
    {
        if (PlayerTokenScore < Blind)
        {
            return false;
        }
        print(System.DateTime.Now.Second + ":" + System.DateTime.Now.Millisecond + ":-----------------------send bet----------------------------------");
        Poker7Proto.CS_SUBS_SEND_BET token = new Poker7Proto.CS_SUBS_SEND_BET()
        {
            betType = type
        };
        string json = JsonUtility.ToJson(token);
        UIManager.SendToServerCommonEvent(S2C_MSG_CMD.CMD_GAME_MESSAGE, GameId, MSG_SEND_BET, json);
        AfterSendBet();

        return true;
    }

    /// <summary>
    /// Same request as ClickBetButton without the Blind check, and it always returns true.
    /// </summary>
    public bool ButBetReq(int type)
    {
        Poker7Proto.CS_SUBS_SEND_BET token = new Poker7Proto.CS_SUBS_SEND_BET()
        {
            betType = type
        };
        string json = JsonUtility.ToJson(token);
        UIManager.SendToServerCommonEvent(S2C_MSG_CMD.CMD_GAME_MESSAGE, GameId, MSG_SEND_BET, json);
        AfterSendBet();
        return true;
    }

    /// <summary>
    /// The bet/fold button is hidden so a bet cannot be sent twice. The sequence is advanced by
    /// one, matching the number the server will attach to its reply. The next heartbeat is
    /// rescheduled to the current time.
    /// </summary>
    void AfterSendBet()
    {
        mUserBar.HideBFButton();
        GameLogicSeq = GameLogicSeq + 1;
        Network.NextHeartBeatTimeUpdate(Time.realtimeSinceStartup);
    }
    #endregion
}
