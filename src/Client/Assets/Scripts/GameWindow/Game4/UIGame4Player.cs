/*
 * Drives one seat's UI at a poker table. It keeps the seat's chair, room, player identity, bet
 * state and a running chip total for the turn. Nearly every call goes to one of two poker display
 * components: the game one in game mode and the watch one in watch mode. SetPlayerMode picks the
 * mode and clears the identity and chip data, and SetPlayerInfo then fills or empties the seat,
 * showing either the poker root or the invite or sit-down root. Many public methods are plain
 * aliases that pass their arguments on to another method in this class.
 */
using ClientProto;
using DG.Tweening;
using TexaspokerProto;
using UnityEngine;
using UnityEngine.UI;

public class UIGame4Player : MonoBehaviour
{
    /// <summary>
    /// 游戏模式下的牌
    /// </summary>
    [SerializeField]
    private UIGame4PlayerPoker mUIGame4PlayerPokerGame;

    /// <summary>
    /// 观战模式下的牌
    /// </summary>
    [SerializeField]
    private UIGame4PlayerPoker mUIGame4PlayerPokerWatch;

    /// <summary>
    /// SetPlayerInfo and ShowHandCards show this root for an occupied seat, hiding the invite and
    /// sit-down roots at the same time. They hide it for an empty seat, and GameStart also hides
    /// it.
    /// </summary>
    [SerializeField]
    private GameObject mPokerRootObj;

    /// <summary>
    /// Shown for an empty seat in game mode; hidden whenever a member occupies the seat or the mode
    /// is watch.
    /// </summary>
    [SerializeField]
    private GameObject mInviteRootObj;

    /// <summary>
    /// Shown for an empty seat in watch mode, always through ShowSitDownButton so that its jiantou
    /// child is updated from the coin check as well.
    /// </summary>
    [SerializeField]
    private GameObject mSitdownRootObj;

    [SerializeField]
    private Button mInviteButton;

    [SerializeField]
    private Button mSitdownButton;

    [SerializeField]
    private UIGame4Talk mTalk;

    /// <summary>
    /// Shows a chip amount outside the poker display: the turn jetton at game start, or a bet made
    /// while no poker component is active. ResetUI re-initialises it and OnTurn stops its movement.
    /// </summary>
    [SerializeField]
    private UIGame4PlayerChip mPlayerStartUpChip;

    /// <summary>
    /// Stays -1 until SetPlayerInfo assigns it. ResetData does not touch it, so the chair survives
    /// a new round and is passed to the take-coin page on sit-down.
    /// </summary>
    private int mChairID = -1;

    /// <summary>
    /// Filled from RoomMember.id in SetPlayerInfo and cleared by ResetData, which GameStart and
    /// SetPlayerMode both run.
    /// </summary>
    private string mID = string.Empty;

    private string mName = string.Empty;

    /// <summary>
    /// Chooses which poker component receives forwarded calls. If it is neither Game nor Watch, the
    /// forwarding methods do nothing and the getters return null or 0.
    /// </summary>
    private enPlayerMode mMode;

    private string mRoomID;

    /// <summary>
    /// Local chip count for the turn: SetBetState adds to it, SetTurnChip overwrites it, and
    /// ClearTurnChip and ResetData zero it. GetTurnChip does not read this; it asks the poker
    /// component for its sum.
    /// </summary>
    private long mTurnAllChip = 0;

    /// <summary>
    /// Holds an enTPBetState cast to int, or a raw int from the int setters. ResetBetState and
    /// ClearBetState set it to 0, but ResetData leaves it as is.
    /// </summary>
    private int mBetState = 0;

    /// <summary>
    /// Set through SetPlayMe or SetIsPlaying and cleared by GameStart and ResetData. IsPlaying
    /// reads it, and SetRank passes it on to the rank display.
    /// </summary>
    private bool mIsPlaying = false;

    /// <summary>
    /// 游戏开始
    /// </summary>
    /// <param name="iTurnJetton"></param>
    public void GameStart(long iTurnJetton)
    {
        // Every round starts with the seat marked not playing; only a later SetIsPlaying or
        // SetPlayMe call marks it as playing.
        mIsPlaying = false;
        if (mPokerRootObj != null)
        {
            mPokerRootObj.gameObject.SetActive(false);
        }

        // An empty game-mode seat offers the invite root. In watch mode ShowSitDownButton shows
        // the sit-down root and also refreshes its jiantou child.
        if (mMode == enPlayerMode.enPlayerMode_Game)
        {
            if (mInviteRootObj != null)
            {
                mInviteRootObj.gameObject.SetActive(true);
            }

            if (mSitdownRootObj != null)
            {
                mSitdownRootObj.gameObject.SetActive(false);
            }
        }
        else if (mMode == enPlayerMode.enPlayerMode_Watch)
        {
            if (mInviteRootObj != null)
            {
                mInviteRootObj.gameObject.SetActive(false);
            }

            if (mSitdownRootObj != null)
            {
                ShowSitDownButton();
            }
        }

        // ClearHandCard resets both poker components. ResetData then wipes the ID, name, turn chip
        // and playing flag, but keeps the chair, room, mode and bet state.
        ClearHandCard();

        ResetData();

        Debug.LogError("iTurnJetton:" + iTurnJetton);
        // Only a positive jetton is shown on the start-up chip. For example, 0 shows nothing,
        // while 500 shows a chip of 500 with the flag set to true.
        if (iTurnJetton > 0)
        {
            mPlayerStartUpChip.SetChip(Op.FOLD, iTurnJetton, true);
        }

        if (mUIGame4PlayerPokerWatch != null)
        {
            mUIGame4PlayerPokerWatch.HideBestPokerCards();
        }

        // When one component serves both modes, the two references are equal and the call above
        // already hid its best cards, so this skips a second call.
        if (mUIGame4PlayerPokerGame != mUIGame4PlayerPokerWatch)
        {
            mUIGame4PlayerPokerGame.HideBestPokerCards();
        }

        if (mUIGame4PlayerPokerWatch != null)
        {
            // The watch component always ends this method hidden, whatever the mode.
            mUIGame4PlayerPokerWatch.gameObject.SetActive(false);
        }
    }

    public void StartNewRound(long iTurnJetton)
    {
        GameStart(iTurnJetton);
    }

    /// <summary>
    /// A two-argument call, such as the one in ShowMyHandCards, binds to this overload rather than
    /// the three-parameter one below, because C# prefers the candidate that needs no default
    /// values. It logs for main-player seats and sends the cards to the mode's component with no
    /// delay.
    /// </summary>
    public void AddUserCards(int[] iCards, bool bShow)
    {
        #region [特殊ID的打印处理]
        if (IsMainPlayer())
        {
            Debug.LogError("该Player是0的玩家:" + mChairID + ":" + mID + ":");
        }
        #endregion

        if (mMode == enPlayerMode.enPlayerMode_Game)
        {
            if (mUIGame4PlayerPokerGame != null)
            {
                mUIGame4PlayerPokerGame.UpdateSendCardAnimation(iCards, bShow);
            }
        }
        else if (mMode == enPlayerMode.enPlayerMode_Watch)
        {
            if (mUIGame4PlayerPokerWatch != null)
            {
                mUIGame4PlayerPokerWatch.UpdateSendCardAnimation(iCards, bShow);
            }
        }
    }

    public int GetBetState()
    {
        return mBetState;
    }

    public int GetPlayerBetState()
    {
        return mBetState;
    }

    /// <summary>
    /// The rank display also receives mIsPlaying, so the same rank can show differently depending
    /// on whether the seat was marked as playing.
    /// </summary>
    public void SetRank(long nRank)
    {
        if (mMode == enPlayerMode.enPlayerMode_Game)
        {
            if (mUIGame4PlayerPokerGame != null)
            {
                mUIGame4PlayerPokerGame.UpdatePokerTypeName(nRank, mIsPlaying);
            }
        }
        else if (mMode == enPlayerMode.enPlayerMode_Watch)
        {
            if (mUIGame4PlayerPokerWatch != null)
            {
                mUIGame4PlayerPokerWatch.UpdatePokerTypeName(nRank, mIsPlaying);
            }
        }
    }

    public void UpdateRank(long nRank)
    {
        SetRank(nRank);
    }

    /// <summary>
    /// 到轮到你动作
    /// </summary>
    public void OnTurn()
    {
        // Exact float comparison: the start-up chip's movement is stopped only when its y scale is
        // exactly 1. Any other scale, such as 0.5, leaves it running.
        if (mPlayerStartUpChip.transform.localScale.y == 1)
        {
            mPlayerStartUpChip.StopMove();
        }

        if (mMode == enPlayerMode.enPlayerMode_Game)
        {
            if (mUIGame4PlayerPokerGame != null)
            {
                mUIGame4PlayerPokerGame.AddTurnCardEfect();
            }
        }
        else if (mMode == enPlayerMode.enPlayerMode_Watch)
        {
            if (mUIGame4PlayerPokerWatch != null)
            {
                mUIGame4PlayerPokerWatch.AddTurnCardEfect();
            }
        }
    }

    /// <summary>
    /// Paired with OnDisable. SetPlayerMode toggles the object's active state, so listeners are
    /// added on each enable and removed on each disable, and a click never fires a handler twice.
    /// </summary>
    private void OnEnable()
    {
        if (mInviteButton != null)
        {
            mInviteButton.onClick.AddListener(OnInviteButtonCliked);
        }

        if (mSitdownButton != null)
        {
            mSitdownButton.onClick.AddListener(OnSitdownButtonCliked);
        }
    }

    public string GetID()
    {
        return mID;
    }

    /// <summary>
    /// The sit-down button is enabled in both branches; only the jiantou child changes. The root
    /// needs a direct child named jiantou, because Transform.Find returns null when it is missing.
    /// </summary>
    public void ShowSitDownButton()
    {
        if (mSitdownRootObj != null)
        {
            mSitdownRootObj.gameObject.SetActive(true);

            // The player's coin balance is compared with twice the table's take coin. With a take
            // coin of 1000, a balance of 1500 is below 2000 and hides jiantou, while a balance of
            // 2500 shows it.
            if (LMMonoSingleton<LoginManager>.GetInstance().GetAccountBaseInfo().coin < UIGame4Root.GetInstance().GetPlayerTakeCoin() * 2)
            {
                mSitdownButton.enabled = true;
                mSitdownRootObj.transform.Find("jiantou").gameObject.SetActive(false);
            }
            else
            {
                mSitdownButton.enabled = true;
                mSitdownRootObj.transform.Find("jiantou").gameObject.SetActive(true);
            }
        }
    }

    public void ShowSitDownRoot()
    {
        ShowSitDownButton();
    }

    /// <summary>
    /// 获取玩家ID
    /// </summary>
    /// <returns></returns>
    public string GetPlayerId()
    {
        return mID;
    }

    /// <summary>
    /// 玩家是否存在游戏过程中
    /// 
    /// 在游戏中，不管弃牌不弃牌 都算是在游戏中的玩家
    /// </summary>
    public bool IsPlaying()
    {
        // A seat counts as playing only if its GameObject is active and mIsPlaying is set. An
        // inactive seat returns false even when the flag is set.
        bool bShow = false;

        if (gameObject.activeSelf)
        {
            if (mIsPlaying)
                bShow = true;
        }

        return bShow;
    }

    public bool IsInGame()
    {
        return IsPlaying();
    }

    /// <summary>
    /// 游戏托管中？
    /// </summary>
    /// <returns></returns>
    public bool IsOfflineCtrl()
    {
        return false;
    }

    public bool IsAutoPlaying()
    {
        return false;
    }

    public void SetBetState(enTPBetState eState, long iChips)
    {
        // The start-up chip shows this bet only when neither poker component's object is active.
        // Otherwise the amount is left to ShowPlayerBetAnim below.
        bool bShow = true;
        if (mUIGame4PlayerPokerGame != null && mUIGame4PlayerPokerGame.gameObject.activeSelf)
        {
            bShow = false;
        }
        if (mUIGame4PlayerPokerWatch != null && mUIGame4PlayerPokerWatch.gameObject.activeSelf)
        {
            bShow = false;
        }

        if (bShow && iChips > 0)
        {
            mPlayerStartUpChip.SetChip(Op.FOLD, iChips, false);
        }

        Debug.LogError("AddTurnChip：" + iChips);
        // Bets add up over the turn. For example, calls with 100 and then 200 leave 300, and the
        // total of 300, not the latest 200, goes to ShowPlayerBetAnim.
        mTurnAllChip = mTurnAllChip + iChips;

        // Stored as an int so that this setter and SetBetState(int) share the value GetBetState
        // returns.
        mBetState = (int)eState;

        if (mMode == enPlayerMode.enPlayerMode_Game)
        {
            if (mUIGame4PlayerPokerGame != null)
            {
                mUIGame4PlayerPokerGame.ShowPlayerBetAnim(eState, mTurnAllChip);
            }
        }
        else if (mMode == enPlayerMode.enPlayerMode_Watch)
        {
            if (mUIGame4PlayerPokerWatch != null)
            {
                mUIGame4PlayerPokerWatch.ShowPlayerBetAnim(eState, mTurnAllChip);
            }
        }
    }

    /// <summary>
    /// Invite only plays the button sound and writes a log entry.
    /// </summary>
    private void OnInviteButtonCliked()
    {
        LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(SFX.BTN_PRESS);

        Debug.Log("邀请好友");
    }

    /// <summary>
    /// Sitting down first checks the balance against the room minimum, then opens the take-coin
    /// page so the player can choose an amount within the room's limits.
    /// </summary>
    private void OnSitdownButtonCliked()
    {
        ClientProto.SC_CMD_ROOM_ENTER_body pMsg = LMMonoSingleton<LobbyManager>.GetInstance().GetRoomEnterBody();
        // The room limits come from the fixRoomPrivate JSON string of the current room-enter
        // message, which Unity's JsonUtility parses into FixRoomTexasInfo.
        FixRoomTexasInfo iRoomData = JsonUtility.FromJson<FixRoomTexasInfo>(pMsg.roomInfo.fixRoomPrivate);

        // For example, with minGold 2000 and a balance of 1500, the not-enough-money tip is shown
        // and the method returns before any sound plays or any page opens.
        if (LMMonoSingleton<LoginManager>.GetInstance().GetAccountBaseInfo().coin < iRoomData.minGold)
        {
            UIGame4Root.GetInstance().ShowTip(LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_GAME4_SITDOWN_MONEY_NOT_ENOUGH));
            return;
        }

        Debug.Log("坐下:" + mChairID);

        LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(SFX.BTN_PRESS);

        long iLeftNum = LMMonoSingleton<LoginManager>.GetInstance().GetAccountBaseInfo().coin;

        // If the page cannot be opened or has no UITakeCoinPage component, the click has no
        // further effect.
        GameObject nObj = UIManager.OpenPage(UIManager.S_TAKE_COIN, false);
        if (nObj != null)
        {
            UITakeCoinPage tPage = nObj.GetComponent<UITakeCoinPage>();
            if (tPage != null)
            {
                // Passes the coin balance, the room's min and max gold, the game id, this seat's
                // room ID and its chair.
                tPage.InitTakeCoinPage(iLeftNum, iRoomData.minGold, iRoomData.maxGold, pMsg.gameid, mRoomID, 1, mChairID, true, 0L);
            }
        }
    }

    public void ChipsGotoMe()
    {

        if (mMode == enPlayerMode.enPlayerMode_Game)
        {
            if (mUIGame4PlayerPokerGame != null)
            {
                mUIGame4PlayerPokerGame.ChipsFly();
            }
        }
        else if (mMode == enPlayerMode.enPlayerMode_Watch)
        {
            if (mUIGame4PlayerPokerWatch != null)
            {
                mUIGame4PlayerPokerWatch.ChipsFly();
            }
        }
    }

    public void FlyChipsToMe()
    {
        ChipsGotoMe();
    }

    public void ShowBestCards(int iType, int nCardWidth)
    {
        if (mMode == enPlayerMode.enPlayerMode_Game)
        {
            if (mUIGame4PlayerPokerGame != null)
            {
                mUIGame4PlayerPokerGame.ShowBestCards(iType, nCardWidth);
            }
        }
        else if (mMode == enPlayerMode.enPlayerMode_Watch)
        {
            if (mUIGame4PlayerPokerWatch != null)
            {
                mUIGame4PlayerPokerWatch.ShowBestCards(iType, nCardWidth);
            }
        }
    }

    public void ShowWinCards(int iType, int nCardWidth)
    {
        ShowBestCards(iType, nCardWidth);
    }

    /// <summary>
    /// IsMainPlayer这个函数为了特殊ID的打印
    /// 不加上这个条件也行 不过AddUserCards应该作用在玩家自己上
    /// </summary>
    /// <param name="iCards"></param>
    /// <param name="bShow"></param>
    /// <param name="iDelaytime"></param>
    public void AddUserCards(int[] iCards, bool bShow = false, float iDelaytime = 0f)
    {
        if (IsMainPlayer() == false)
        {
            Debug.LogError("该Player不是0的玩家:" + mChairID + ":" + mID + ":");
        }

        if (mMode == enPlayerMode.enPlayerMode_Game)
        {
            mUIGame4PlayerPokerGame.UpdateSendCardAnimation(iCards, bShow, iDelaytime);
        }
        else if (mMode == enPlayerMode.enPlayerMode_Watch)
        {
            mUIGame4PlayerPokerWatch.UpdateSendCardAnimation(iCards, bShow, iDelaytime);
        }
    }

    /// <summary>
    /// True only when the watch and game fields reference different components. A seat set up with
    /// one shared component for both modes counts as non-main.
    /// </summary>
    public bool IsMainPlayer()
    {
        if (mUIGame4PlayerPokerWatch != mUIGame4PlayerPokerGame)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Speech is shown only for main-player seats in game mode; any other call is ignored. Chat
    /// emojis go through mTalk in ShowChatInfo instead.
    /// </summary>
    public void PlayTalk(string strWord, float iShowTime)
    {
        if (mUIGame4PlayerPokerGame != mUIGame4PlayerPokerWatch)
        {
            if (mMode == enPlayerMode.enPlayerMode_Game)
            {
                mUIGame4PlayerPokerGame.ShowTalk(strWord, iShowTime);
            }
        }
    }

    public void ShowTalk(string strWord, float iShowTime)
    {
        PlayTalk(strWord, iShowTime);
    }

    /// <summary>
    /// Returns null when the mode's component is missing or the mode is neither value;
    /// SendUserCardType checks for that.
    /// </summary>
    public UIGame4SendCardAnimation GetSendCardAnimation()
    {
        if (mMode == enPlayerMode.enPlayerMode_Game)
        {
            if (mUIGame4PlayerPokerGame != null)
            {
                return mUIGame4PlayerPokerGame.GetSendCardAnimation();
            }
        }
        else if (mMode == enPlayerMode.enPlayerMode_Watch)
        {
            if (mUIGame4PlayerPokerWatch != null)
            {
                return mUIGame4PlayerPokerWatch.GetSendCardAnimation();
            }
        }

        return null;
    }

    public UIGame4SendCardAnimation GetCardAnimation()
    {
        return GetSendCardAnimation();
    }

    /// <summary>
    /// Used by GameOver and SetPlayerInfo as the end-of-hand reset. It resets the start-up chip,
    /// hides best cards once per distinct component, then clears both hands.
    /// </summary>
    public void ShowWinTitle()
    {
        ResetUI();
        if (mUIGame4PlayerPokerGame != null)
        {
            mUIGame4PlayerPokerGame.HideBestPokerCards();
        }

        if (mUIGame4PlayerPokerWatch != mUIGame4PlayerPokerGame && mUIGame4PlayerPokerWatch != null)
        {
            mUIGame4PlayerPokerWatch.HideBestPokerCards();
        }

        ClearHandCard();
    }

    public void StopTimer()
    {
        if (mMode == enPlayerMode.enPlayerMode_Game)
        {
            if (mUIGame4PlayerPokerGame != null)
            {
                mUIGame4PlayerPokerGame.StopCutDownTime();
            }
        }
        else if (mMode == enPlayerMode.enPlayerMode_Watch)
        {
            if (mUIGame4PlayerPokerWatch != null)
            {
                mUIGame4PlayerPokerWatch.StopCutDownTime();
            }
        }
    }

    public void RemoveTurnEffect()
    {
        StopTimer();
    }

    /// <summary>
    /// Zeroes only the local counter; the poker component's own sum, which GetTurnChip returns, is
    /// not touched.
    /// </summary>
    public void ClearTurnChip()
    {
        Debug.LogError("clearTurnChip");
        mTurnAllChip = 0;
    }

    /// <summary>
    /// Reads the poker component's chip sum, not mTurnAllChip. GetTotalBetChip and GetTurnJetton
    /// return the local counter instead.
    /// </summary>
    public long GetTurnChip()
    {
        if (mMode == enPlayerMode.enPlayerMode_Game)
        {
            if (mUIGame4PlayerPokerGame != null)
            {
                return mUIGame4PlayerPokerGame.GetSumChip();
            }
        }
        else if (mMode == enPlayerMode.enPlayerMode_Watch)
        {
            if (mUIGame4PlayerPokerWatch != null)
            {
                return mUIGame4PlayerPokerWatch.GetSumChip();
            }
        }

        return 0;
    }

    public void GameOver()
    {
        ShowWinTitle();
    }

    public void SetPalyerBetState(int iBetState)
    {
        mBetState = iBetState;
    }

    public long GetTotalBetChip()
    {
        return mTurnAllChip;
    }

    /// <summary>
    /// Clears the hand cards of the mode's component only, unlike ClearHandCard, which resets both
    /// components.
    /// </summary>
    public void ShowWatchPoker()
    {
        if (mMode == enPlayerMode.enPlayerMode_Game)
        {
            if (mUIGame4PlayerPokerGame != null)
            {
                mUIGame4PlayerPokerGame.ClearHandPoker();
            }
        }
        else if (mMode == enPlayerMode.enPlayerMode_Watch)
        {
            if (mUIGame4PlayerPokerWatch != null)
            {
                mUIGame4PlayerPokerWatch.ClearHandPoker();
            }
        }
    }

    /// <summary>
    /// Sets the displayed chip count on the mode's component; mTurnAllChip is not changed.
    /// </summary>
    public void SetChips(long iChip)
    {
        Debug.LogError("SetChips:" + GetSeatID() + ":" + iChip);


        if (mMode == enPlayerMode.enPlayerMode_Game)
        {
            if (mUIGame4PlayerPokerGame != null)
            {
                mUIGame4PlayerPokerGame.SetChips(iChip);
            }
        }
        else if (mMode == enPlayerMode.enPlayerMode_Watch)
        {
            if (mUIGame4PlayerPokerWatch != null)
            {
                mUIGame4PlayerPokerWatch.SetChips(iChip);
            }
        }
    }

    public void SetPlayerChips(long iChip)
    {
        SetChips(iChip);
    }

    public int GetSeatID()
    {
        return mChairID;
    }

    public int GetChairID()
    {
        return mChairID;
    }

    private void Start()
    {

    }

    /// <summary>
    /// 自己玩家
    /// </summary>
    /// <param name="pPlayerInfo"></param>
    /// <param name="iChairID"></param>
    public void SetPlayerInfo(ClientProto.RoomMember pPlayerInfo, int iChairID, string roomID)
    {
        // Chair and room are stored before GameOver runs, and GameOver clears leftover cards and
        // chips from the previous occupant.
        mChairID = iChairID;
        mRoomID = roomID;
        GameOver();
        if (pPlayerInfo != null)
        {
            // Identity is only taken from a non-null member. The empty-seat branch below does not
            // clear mID or mName itself.
            mID = pPlayerInfo.id;
            mName = pPlayerInfo.name;

            if (mPokerRootObj != null)
            {
                mPokerRootObj.gameObject.SetActive(true);
            }
            if (mInviteRootObj != null)
            {
                mInviteRootObj.gameObject.SetActive(false);
            }

            if (mSitdownRootObj != null)
            {
                mSitdownRootObj.gameObject.SetActive(false);
            }


            // Each mode first deactivates the other component and then activates its own. When
            // both fields share one component, it therefore ends active and receives
            // UpdateRoomMemberInfo.
            if (mMode == enPlayerMode.enPlayerMode_Game)
            {
                if (mUIGame4PlayerPokerWatch != null)
                {
                    mUIGame4PlayerPokerWatch.gameObject.SetActive(false);
                }

                if (mUIGame4PlayerPokerGame != null)
                {
                    mUIGame4PlayerPokerGame.gameObject.SetActive(true);
                    mUIGame4PlayerPokerGame.UpdateRoomMemberInfo(pPlayerInfo);
                }
            }
            else if (mMode == enPlayerMode.enPlayerMode_Watch)
            {
                if (mUIGame4PlayerPokerGame != null)
                {
                    mUIGame4PlayerPokerGame.gameObject.SetActive(false);
                }

                if (mUIGame4PlayerPokerWatch != null)
                {
                    mUIGame4PlayerPokerWatch.gameObject.SetActive(true);
                    mUIGame4PlayerPokerWatch.UpdateRoomMemberInfo(pPlayerInfo);
                }
            }
        }
        else
        {
            // For an empty seat, the game component is activated and the watch one deactivated. If
            // the two are the same component, it ends inactive because the watch call runs last.
            if (mPokerRootObj != null)
            {
                mPokerRootObj.gameObject.SetActive(false);
            }
            if (mUIGame4PlayerPokerGame != null)
            {
                mUIGame4PlayerPokerGame.gameObject.SetActive(true);
            }
            if (mUIGame4PlayerPokerWatch != null)
            {
                mUIGame4PlayerPokerWatch.gameObject.SetActive(false);
            }

            if (mMode == enPlayerMode.enPlayerMode_Game)
            {
                if (mInviteRootObj != null)
                {
                    mInviteRootObj.gameObject.SetActive(true);
                }

                if (mSitdownRootObj != null)
                {
                    mSitdownRootObj.gameObject.SetActive(false);
                }
            }
            else if (mMode == enPlayerMode.enPlayerMode_Watch)
            {
                if (mInviteRootObj != null)
                {
                    mInviteRootObj.gameObject.SetActive(false);
                }

                if (mSitdownRootObj != null)
                {
                    ShowSitDownButton();
                }
            }
        }
    }

    public void SetSeatPlayerInfo(ClientProto.RoomMember pPlayerInfo, int iChairID, string roomID)
    {
        SetPlayerInfo(pPlayerInfo, iChairID, roomID);
    }

    /// <summary>
    /// Stores a raw bet state without touching chips, unlike SetBetState(enTPBetState, long).
    /// </summary>
    public void SetBetState(int iBetState)
    {
        mBetState = iBetState;
    }

    /// <summary>
    /// Sends the comparison player and cards to UpdateCardChange on the mode's component.
    /// </summary>
    public void SetCompareCards(CmpPlayer cmpPlayer, int[] iCards)
    {
        if (mMode == enPlayerMode.enPlayerMode_Game)
        {
            if (mUIGame4PlayerPokerGame != null)
            {
                mUIGame4PlayerPokerGame.UpdateCardChange(cmpPlayer, iCards);
            }
        }
        else if (mMode == enPlayerMode.enPlayerMode_Watch)
        {
            if (mUIGame4PlayerPokerWatch != null)
            {
                mUIGame4PlayerPokerWatch.UpdateCardChange(cmpPlayer, iCards);
            }
        }
    }

    public void ShowCompareCards(CmpPlayer cmpPlayer, int[] iCards)
    {
        SetCompareCards(cmpPlayer, iCards);
    }

    public void SetPlayMe(bool bPlayMe)
    {
        mIsPlaying = bPlayMe;
    }

    /// <summary>
    /// Data is reset before the mode changes, so identity and chips never carry across modes. The
    /// SetActive call fires OnEnable or OnDisable, which adds or removes the button listeners.
    /// </summary>
    public void SetPlayerMode(enPlayerMode eMode, bool bActive)
    {
        ResetData();
        mMode = eMode;
        gameObject.SetActive(bActive);
    }

    public void SetMode(enPlayerMode eMode, bool bActive)
    {
        SetPlayerMode(eMode, bActive);
    }

    /// <summary>
    /// Drops the serialized references on destruction; mTalk and mPlayerStartUpChip are kept.
    /// </summary>
    private void OnDestroy()
    {
        mUIGame4PlayerPokerGame = null;
        mUIGame4PlayerPokerWatch = null;

        mPokerRootObj = null;

        mInviteRootObj = null;

        mSitdownRootObj = null;

        mInviteButton = null;

        mSitdownButton = null;
    }

    /// <summary>
    /// 获得玩家昵称
    /// </summary>
    /// <returns></returns>
    public string GetPlayerNickname()
    {
        return mName;
    }

    /// <summary>
    /// 添加玩家手牌
    /// </summary>
    /// <param name="iCards"></param>
    /// <param name="bShow"></param>
    /// <param name="iDelaytime"></param>
    public void AddPlayCards(int[] iCards, bool bShow = false, float iDelaytime = 0f)
    {
        AddUserCards(iCards, bShow, iDelaytime);
    }

    /// <summary>
    /// Overwrites rather than adds. For example, after bets totalling 300, SetTurnChip(100) leaves
    /// 100, while SetBetState with 100 would give 400.
    /// </summary>
    public void SetTurnChip(long iTurnJetton)
    {
        Debug.LogError("SetTurnChip：" + iTurnJetton);
        mTurnAllChip = iTurnJetton;
    }

    public void SetTurnJetton(long iTurnJetton)
    {
        SetTurnChip(iTurnJetton);
    }

    public long GetTurnJetton()
    {
        return mTurnAllChip;
    }

    /// <summary>
    /// Same result as IsMainPlayer: true when the game and watch components differ.
    /// </summary>
    public bool IsWatchingPlayer()
    {
        return IsMainPlayer();
    }

    /// <summary>
    /// Resets only the start-up chip through its Init method.
    /// </summary>
    public void ResetUI()
    {
        mPlayerStartUpChip.Init();
    }

    public void InitStartUpChip()
    {
        ResetUI();
    }

    /// <summary>
    /// Sends a pot comparison result to the mode's component.
    /// </summary>
    public void SetCompareState(TexaspokerProto.PotCmpRes pCmpResult)
    {
        if (mMode == enPlayerMode.enPlayerMode_Game)
        {
            if (mUIGame4PlayerPokerGame != null)
            {
                mUIGame4PlayerPokerGame.UpdateCardCompareResult(pCmpResult);
            }
        }
        else if (mMode == enPlayerMode.enPlayerMode_Watch)
        {
            if (mUIGame4PlayerPokerWatch != null)
            {
                mUIGame4PlayerPokerWatch.UpdateCardCompareResult(pCmpResult);
            }
        }
    }

    /// <summary>
    /// Runs OnTurn: stops the start-up chip if its scale is exactly 1 and adds the turn card
    /// effect.
    /// </summary>
    public void ClearTurnChipEffect()
    {
        OnTurn();
    }

    public void ResetBetState()
    {
        mBetState = 0;
    }

    public void ClearBetState()
    {
        mBetState = 0;
    }

    /// <summary>
    /// The total, rank and enough values reach ShowGetChip unchanged.
    /// </summary>
    public void SetEnoughChips(long iTotol, long iRank, long iEnough)
    {
        if (mMode == enPlayerMode.enPlayerMode_Game)
        {
            if (mUIGame4PlayerPokerGame != null)
            {
                mUIGame4PlayerPokerGame.ShowGetChip(iTotol, iRank, iEnough);
            }
        }
        else if (mMode == enPlayerMode.enPlayerMode_Watch)
        {
            if (mUIGame4PlayerPokerWatch != null)
            {
                mUIGame4PlayerPokerWatch.ShowGetChip(iTotol, iRank, iEnough);
            }
        }
    }

    public void UpdateTotalChips(long iTotol, long iRank, long iEnough)
    {
        SetEnoughChips(iTotol, iRank, iEnough);
    }

    public void SetIsPlaying(bool bIsPlaying)
    {
        mIsPlaying = bIsPlaying;
    }

    public bool IsPlayMe()
    {
        return mIsPlaying;
    }

    public bool GetIsPlaying()
    {
        return mIsPlaying;
    }

    /// <summary>
    /// Clears identity, the turn-chip counter and the playing flag. Chair, room, mode and bet state
    /// are kept, so callers that need those reset must do it separately.
    /// </summary>
    private void ResetData()
    {
        mID = string.Empty;
        mName = string.Empty;

        mTurnAllChip = 0;
        mIsPlaying = false;
    }

    public void ShowMyHandCards(int[] iCards, bool bShow)
    {
        AddUserCards(iCards, bShow);
    }

    /// <summary>
    /// Runs PreInit on both components regardless of mode. When both fields point to the same
    /// component, it runs twice on that component.
    /// </summary>
    public void ClearHandCard()
    {
        if (mUIGame4PlayerPokerGame != null)
        {
            mUIGame4PlayerPokerGame.PreInit();
        }

        if (mUIGame4PlayerPokerWatch != null)
        {
            mUIGame4PlayerPokerWatch.PreInit();
        }
    }

    /// <summary>
    /// Switches the turn timer on the mode's component on or off.
    /// </summary>
    public void EnableMyTurnMove(bool bEnable)
    {
        if (mMode == enPlayerMode.enPlayerMode_Game)
        {
            if (mUIGame4PlayerPokerGame != null)
            {
                mUIGame4PlayerPokerGame.ShowTurnTimer(bEnable);
            }

        }
        else if (mMode == enPlayerMode.enPlayerMode_Watch)
        {
            if (mUIGame4PlayerPokerWatch != null)
            {
                mUIGame4PlayerPokerWatch.ShowTurnTimer(bEnable);
            }
        }
    }

    public void ShowTurnTimer(bool bEnable)
    {
        EnableMyTurnMove(bEnable);
    }

    /// <summary>
    /// Forwards to TestChip on the mode's component.
    /// </summary>
    public void ShowBestPokerCard()
    {
        if (mMode == enPlayerMode.enPlayerMode_Game)
        {
            if (mUIGame4PlayerPokerGame != null)
            {
                mUIGame4PlayerPokerGame.TestChip();
            }
        }
        else if (mMode == enPlayerMode.enPlayerMode_Watch)
        {
            if (mUIGame4PlayerPokerWatch != null)
            {
                mUIGame4PlayerPokerWatch.TestChip();
            }
        }
    }

    public void ShowBestPokerCards()
    {
        ShowBestPokerCard();
    }

    public void ResetPlayerTotalBetChips()
    {
        ClearTurnChip();
    }

    /// <summary>
    /// Returns the mode's win-chip transform, or null when the component is missing or the mode is
    /// neither value.
    /// </summary>
    public Transform GetChipRootForWin()
    {
        if (mMode == enPlayerMode.enPlayerMode_Game)
        {
            if (mUIGame4PlayerPokerGame != null)
            {
                return mUIGame4PlayerPokerGame.GetWinChip();
            }
        }
        else if (mMode == enPlayerMode.enPlayerMode_Watch)
        {
            if (mUIGame4PlayerPokerWatch != null)
            {
                return mUIGame4PlayerPokerWatch.GetWinChip();
            }
        }

        return null;
    }

    public Transform GetWinChipRoot()
    {
        return GetChipRootForWin();
    }

    /// <summary>
    /// Removes exactly the handlers that OnEnable added.
    /// </summary>
    private void OnDisable()
    {
        if (mInviteButton != null)
        {
            mInviteButton.onClick.RemoveListener(OnInviteButtonCliked);
        }

        if (mSitdownButton != null)
        {
            mSitdownButton.onClick.RemoveListener(OnSitdownButtonCliked);
        }
    }

    /// <summary>
    /// Roots are swapped only when the one being replaced is visible. For example, isShow true with
    /// the invite root already hidden changes nothing.
    /// </summary>
    public void ShowSitDown(bool isShow)
    {
        if (isShow)
        {
            if (mInviteRootObj != null && mInviteRootObj.gameObject.activeSelf == true)
            {
                mInviteRootObj.gameObject.SetActive(false);
                if (mSitdownRootObj != null)
                    ShowSitDownButton();
            }
        }
        else
        {
            if (mSitdownRootObj != null && mSitdownRootObj.gameObject.activeSelf == true)
            {
                mSitdownRootObj.gameObject.SetActive(false);
                if (mInviteRootObj != null)
                {
                    mInviteRootObj.gameObject.SetActive(true);
                }
            }
        }
    }

    public void SetSitDownVisible(bool isShow)
    {
        ShowSitDown(isShow);
    }

    /// <summary>
    /// Shows a hand from history. It always uses the game component, whatever mMode is, and hides
    /// the watch component, so mUIGame4PlayerPokerGame must be assigned.
    /// </summary>
    public void ShowHandCards(hisMemberInfo playpokerinfo, bool isWatchPoker)
    {
        if (mUIGame4PlayerPokerWatch != null)
        {
            mUIGame4PlayerPokerWatch.gameObject.SetActive(false);
        }

        if (mUIGame4PlayerPokerGame != null)
        {
            mUIGame4PlayerPokerGame.gameObject.SetActive(true);
        }

        // bIsSet chooses the occupied layout with the member's cards. Otherwise the seat is laid
        // out as empty with the invite root, and its cards are cleared through PreInit.
        if (playpokerinfo.bIsSet == true)
        {
            if (mPokerRootObj != null)
            {
                mPokerRootObj.gameObject.SetActive(true);
            }
            if (mInviteRootObj != null)
            {
                mInviteRootObj.gameObject.SetActive(false);
            }

            if (mSitdownRootObj != null)
            {
                mSitdownRootObj.gameObject.SetActive(false);
            }

            mUIGame4PlayerPokerGame.SetHisMemberInfo(playpokerinfo, isWatchPoker);
        }
        else
        {
            if (mPokerRootObj != null)
            {
                mPokerRootObj.gameObject.SetActive(false);
            }
            if (mInviteRootObj != null)
            {
                mInviteRootObj.gameObject.SetActive(true);
            }

            if (mSitdownRootObj != null)
            {
                mSitdownRootObj.gameObject.SetActive(false);
            }

            mUIGame4PlayerPokerGame.PreInit();
        }
    }

    public void ShowPlayerHandCards(hisMemberInfo playpokerinfo, bool isWatchPoker)
    {
        ShowHandCards(playpokerinfo, isWatchPoker);
    }

    public void SetPalyerStateBetRank(TexaspokerProto.PotCmpRes pCmpResult)
    {
        SetCompareState(pCmpResult);
    }

    /// <summary>
    /// When showing, returns the mode's banker-animation tween so the caller can control it. When
    /// hiding, stops the animation on both components and returns null.
    /// </summary>
    public DG.Tweening.Tween ShowAvatorLight(bool bShow, Transform target, bool isloop = false)
    {
        if (bShow)
        {
            if (mMode == enPlayerMode.enPlayerMode_Game)
            {
                if (mUIGame4PlayerPokerGame != null)
                {
                    return mUIGame4PlayerPokerGame.PlayBankerAnimation(true, target, isloop);
                }
            }
            else if (mMode == enPlayerMode.enPlayerMode_Watch)
            {
                if (mUIGame4PlayerPokerWatch != null)
                {
                    return mUIGame4PlayerPokerWatch.PlayBankerAnimation(true, target, isloop);
                }
            }
        }
        else
        {
            if (mUIGame4PlayerPokerGame != null)
            {
                mUIGame4PlayerPokerGame.PlayBankerAnimation(false, null, false);
            }
            if (mUIGame4PlayerPokerWatch != null)
            {
                mUIGame4PlayerPokerWatch.PlayBankerAnimation(false, null, false);
            }
        }
        return null;
    }

    public DG.Tweening.Tween ShowHeadLight(bool bShow, Transform target, bool isloop = false)
    {
        return ShowAvatorLight(bShow, target, isloop);
    }

    public string GetPlayerNickName()
    {
        return mName;
    }

    public void AddTurnChip(enTPBetState eState, long iChips)
    {
        SetBetState(eState, iChips);
    }

    /// <summary>
    /// Finishes the deal animation through PlayOver, if one exists for the current mode.
    /// </summary>
    public void SendUserCardType()
    {
        UIGame4SendCardAnimation pSendCard = GetSendCardAnimation();
        if (pSendCard != null)
        {
            pSendCard.PlayOver();
        }
    }

    public void SendCardComplete()
    {
        SendUserCardType();
    }

    public void ShowMyPokerFirst()
    {
        ShowWatchPoker();
    }

    /// <summary>
    /// Chat goes through mTalk in either mode, without the main-player check PlayTalk applies.
    /// </summary>
    public void ShowChatInfo(bool isShow, string iconName, Sprite[] emojiIconList)
    {
        mTalk.StartChatAnimation(isShow, iconName, emojiIconList);
    }

    public void PlayChatAnimation(bool isShow, string iconName, Sprite[] emojiIconList)
    {
        ShowChatInfo(isShow, iconName, emojiIconList);
    }

    /// <summary>
    /// Plays the get-chip effect on the mode's component, always with true.
    /// </summary>
    public void PlayGetChipEffect()
    {
        if (mMode == enPlayerMode.enPlayerMode_Game)
        {
            if (mUIGame4PlayerPokerGame != null)
            {
                mUIGame4PlayerPokerGame.GetChipEffect(true);
            }
        }
        else if (mMode == enPlayerMode.enPlayerMode_Watch)
        {
            if (mUIGame4PlayerPokerWatch != null)
            {
                mUIGame4PlayerPokerWatch.GetChipEffect(true);
            }
        }
    }

    public void ShowGetChipEffect()
    {
        PlayGetChipEffect();
    }

    public void ResetWatchPointerState()
    {
        ClearHandCard();
    }

    /// <summary>
    /// Calls the mode's component directly with the delay; that component must be assigned.
    /// </summary>
    public void SetTakeCoinStorePointerParent(float fDelay = 0f)
    {
        if (mMode == enPlayerMode.enPlayerMode_Game)
        {
            mUIGame4PlayerPokerGame.SetTakeCoinStorePointerParent(fDelay);
        }
        else if (mMode == enPlayerMode.enPlayerMode_Watch)
        {
            mUIGame4PlayerPokerWatch.SetTakeCoinStorePointerParent(fDelay);
        }
    }

    public void UpdateTakeCoinStorePointer(float fDelay = 0f)
    {
        SetTakeCoinStorePointerParent(fDelay);
    }

    /// <summary>
    /// Returns the poker component's chip sum through GetTurnChip, not the local mTurnAllChip.
    /// </summary>
    public long GetPlayerTurnChip()
    {
        return GetTurnChip();
    }
}
