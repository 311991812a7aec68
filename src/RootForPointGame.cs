/*
 * Drives the point-game table scene by holding the scene's UI and 3D references, attaching button
 * handlers while enabled, and routing server events for seating, dealing, card comparison and chip
 * adding to the Point3DController and the per-seat UIPointPlayer list. InitRoomParam must run
 * first, because it stores mMaxPlayer, which InitPlayers, GetFreeChair and Test5MList use as a row
 * of mSetOpenSet and as a loop bound. Test5MList rebuilds mGamePlayerList from the cached
 * room-enter data, and later handlers index that list by chair number. Move-history strings go
 * into a capped list whose slot 0 is an unread flag.
 */
using System;
using System.Collections.Generic;
using DominoProto;
using System.Collections;
using ClientProto;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using PointGame;

/// <summary>
/// 点数游戏场景的主入口，有些公共部分也在这里处理
/// </summary>
public partial class RootForPointGame : MonoBehaviour
{
    /// <summary>
    /// Receives seat rotation, dealing, hand-card, chip and table-reset calls. InitRoomParam checks
    /// it for null, but the other methods call it directly.
    /// </summary>
    [SerializeField]
    Point3DController m_3DController;

    [SerializeField]
    List<Text> mCenterText;
    [SerializeField]
    List<Text> mOtherText;

    public long mCurJumpValue;

    public long mToJumpValue;

    int mJumpSpeed;

    Coroutine mJumpCor;

    /// <summary>
    /// 动态字段名，用于表述当前收入或支出的金币数，占位用
    /// 查看走势记录用
    /// </summary>
    public const string MOVEHIS_KEY_MONEY = "{MONEY}";

    /// <summary>
    /// 动态字段名，用于表述当前玩家名字
    /// 查看走势记录用
    /// </summary>
    public const string MOVEHIS_KEY_NAME = "{NAME}";

    /// <summary>
    /// 动态字段名，用于表述当前几副手牌及牌型
    /// 查看走势记录用
    /// </summary>
    public const string MOVEHIS_KEY_CARDTYPE = "{CARDTYPE}";

    /// <summary>
    /// 动态字段名
    /// 查看走势记录用
    /// </summary>
    public const string MOVEHIS_KEY_CARD = "{CARD}";

    /// <summary>
    /// 动态字段名
    /// 查看走势记录用
    /// </summary>
    public const string MOVEHIS_KEY_GAMENUM = "{GAMENUM}";

    /// <summary>
    /// 动态字段名, 查看走势记录用
    /// </summary>
    public const string MOVEHIS_KEY_FEE = "{FEE}";

    /// <summary>
    /// 动态字段名，当前时间
    /// 查牌限时显示用
    /// </summary>
    public const string CHECK_CARD_KEY_TIME = "{TIME}";

    //走势记录走览类中只存这么多条
    public const int MAX_HISTOYR_STR_COUNT = 190;

    /// <summary>
    /// Set in UserBeamOnHandle to whether the local user is not a spectator after a successful
    /// sit-down reply.
    /// </summary>
    bool mIsSitDown = false;

    Text[,] mJackPotTexts;

    List<Tween> mTextJumpTweenLst;

    /// <summary>
    /// 场景中备用的玩家节点——5人制，默认隐藏
    /// </summary>
    [SerializeField]
    GameObject[] mPlayerFivePtn;

    /// <summary>
    /// 场景中备用的玩家节点——7人制，默认隐藏
    /// </summary>
    [SerializeField]
    GameObject[] mPlayerSevenPtn;

    /// <summary>
    /// 奖池
    /// </summary>
    [SerializeField]
    GameObject mAllJackpotRoot;
    /// <summary>
    /// 上局购买奖池的投注额
    /// </summary>
    [SerializeField]
    Text mLastTurnBuyJackPotValue;
    /// <summary>
    /// 购买奖池返还投注额
    /// </summary>
    [SerializeField]
    Text mJackPotAllValue;
    /// <summary>
    /// 底牌类型
    /// </summary>
    [SerializeField]
    Text mTypeText;
    /// <summary>
    /// 牌桌筹码
    /// </summary>
    [SerializeField]
    Text mChipsText;
    /// <summary>
    /// 房间号
    /// </summary>
    [SerializeField]
    Text mRoomUniqueId;
    /// <summary>
    /// 查牌倒计时
    /// </summary>
    [SerializeField]
    TextMesh mCheckCardTimeText;

    //------ 按钮
    /// <summary>
    /// 返回按钮
    /// </summary>
    [SerializeField]
    Button mBackButton;
    /// <summary>
    /// 聊天按钮
    /// </summary>
    [SerializeField]
    Button mChatButton;
    /// <summary>
    /// 奖池详情按钮
    /// </summary>
    [SerializeField]
    Button mJackpotButton;
    /// <summary>
    /// 加筹码详情按钮
    /// </summary>
    [SerializeField]
    Button mAddChipsButton;
    //------ 动画类
    /// <summary>
    /// 侧滑动画（类似抽屉）——返回
    /// </summary>
    [SerializeField]
    Animator mBackAnimator;
    /// <summary>
    /// 侧滑动画——聊天
    /// </summary>
    [SerializeField]
    Animator mChatAnimator;
    /// <summary>
    /// 侧滑动画——奖池详情
    /// </summary>
    [SerializeField]
    Animator mJackpotAnimator;
    /// <summary>
    /// 走势记录动画
    /// </summary>
    [SerializeField]
    Animator mHisdtoryAnimator;
    //------
    /// <summary>
    /// 牌桌上筹码总额的背景框
    /// </summary>
    [SerializeField]
    GameObject mTableChipsRootObj;
    /// <summary>
    /// 牌桌上筹码总额
    /// </summary>
    [SerializeField]
    Text mTableChipsText;

    /// <summary>
    /// 手牌+游戏倒计时场景物体
    /// </summary>
    [SerializeField]
    UIPointPlayer[] mGame4PlayerArray;

    /// <summary>
    /// 游戏倒计时
    /// </summary>
    [SerializeField]
    GameObject mGame4CutdownRoot;

    /// <summary>
    /// 桌面的筹码
    /// </summary>
    [SerializeField]
    GameObject mGame4ChipsRoot;

    /// <summary>
    /// 桌面的筹码的数值
    /// </summary>
    [SerializeField]
    Text mGame4ChipsText;

    /// <summary>
    /// 桌面上方的所有下注框
    /// </summary>
    [SerializeField]
    GameObject[] mGame5AllinChipsRoot;
    /// <summary>
    /// 桌面上方的所有下注框的金额显示
    /// </summary>
    [SerializeField]
    Text[] mGame5AllinChipsText;

    /// <summary>
    /// 桌面的回合计时条
    /// </summary>
    [SerializeField]
    UIPointTurnBar mTurnBar;
    /// <summary>
    /// 玩家的次级界面，碰牌，叫分，菜单
    /// </summary>
    [SerializeField]
    UIPointUserBar mUserBar;

    [SerializeField]
    Button mHistoryButton;

    /// <summary>
    /// 跑马灯
    /// </summary>
    [SerializeField]
    UIBroadcastForVertical mBroadcast;

    /// <summary>
    /// 购买第一回合的检查结束后弹出游标框
    /// </summary>
    [SerializeField]
    UIGamePointBuyJackpot mGame4BuyJackpot;
    /// <summary>
    /// 对牌阶段结果处理界面，管理筹码如何放大如何飞
    /// 赢了左滑，输了掉落
    /// </summary>
    [SerializeField]
    UIPointResultControl mGameResultControl;
    /// <summary>
    /// 筹码所属的canvas
    /// </summary>
    [SerializeField]
    RectTransform mChipAniFather;

    /// <summary>
    /// 存储表情图片资源
    /// </summary>
    [SerializeField]
    Sprite[] mEmojAllSpriteLists;
    /// <summary>
    /// 所有人共享的底牌
    /// </summary>
    [SerializeField]
    TextMesh[] mTableNum;

    /// <summary>
    /// 本地的牌正面
    /// </summary>
    [SerializeField]
    Sprite[] cardFornt;
    /// <summary>
    /// Indexed directly by card value in GetTexture.
    /// </summary>
    [SerializeField]
    Texture[] cardForntTexture;
    public Texture GetTexture(int card)
    {
        // The ?? fallback only replaces a null slot; a card value outside the array's range throws
        // instead of falling back to slot 0.
        return cardForntTexture[card] ?? cardForntTexture[0];
    }


    /// <summary>
    /// 查牌结束时间戳
    /// </summary>
    float mCheckCardEndTime;

    /// <summary>
    /// 查牌总时间
    /// </summary>
    float mCountAllTime;

    /// <summary>
    /// 查牌剩余时间
    /// </summary>
    float mCountSubTime;
    Coroutine mCheckCardCor;


    private FixRoomTexasInfo mFixRoomTexasInfoCache;

    /// <summary>
    /// 下次查询奖池时间戳
    /// </summary>
    private float mNextQueryJeackPotTime;

    /// <summary>
    /// 点击了几次历史记录按钮
    /// </summary>
    private int mOpenHistoryPageTimes;

    /// <summary>
    /// Detaches the same five handlers that OnEnable attaches. OnDisable repeats this list inline,
    /// so any handler added to OnEnable needs a matching removal in both places.
    /// </summary>
    void RemoveButtonListener()
    {
        // 返回
        mBackButton.onClick.RemoveListener(HandleBackButtonClick);
        // 聊天
        mChatButton.onClick.RemoveListener(HandleChatButtonClick);
        // 奖池
        mJackpotButton.onClick.RemoveListener(HandleJackpotButtonClick);
        // 走势历史
        mHistoryButton.onClick.RemoveListener(HandleHistoryButtonClick);
        // 加码
        mAddChipsButton.onClick.RemoveListener(__AddChips);
    }

    /// <summary>
    /// Returns the 5- or 7-seat layout size chosen in InitRoomParam, not the room's player count
    /// held in mMaxPlayer.
    /// </summary>
    public int MaxTableCapatily
    {
        get { return mMaxTableCapatily; }
    }

    /// <summary>
    /// Returns the same field as MaxTableCapatily.
    /// </summary>
    public int TableCapatily
    {
        get { return mMaxTableCapatily; }
    }

    public Sprite GetChipsSprite(int index)
    {
        // Clamps only from above. With the minus one below, inputs 1 to 5 map to slots 0 to 4, so
        // 8 becomes 5 and picks slot 4, while 0 or a negative index reads slot -1 and throws.
        index = index > 5 ? 5 : index;
        return mChipsImage[index - 1] ?? mChipsImage[0];
    }

    /// <summary>
    /// 本次游戏标识符
    /// [HideInInspector]
    /// </summary>
    [HideInInspector]
    public string mGameID;

    /// <summary>
    /// 房间号，客户端显示用
    /// </summary>
    private string mRoomID;

    /// <summary>
    /// RoomID and CurRoomID both return mRoomID.
    /// </summary>
    internal string RoomID
    {
        get { return mRoomID; }
    }

    internal string CurRoomID
    {
        get { return mRoomID; }
    }

    /// <summary>
    /// 当前房间规定的最大玩家数
    /// </summary>
    private int mMaxPlayer;

    /// <summary>
    /// 用于标记是否开始对牌阶段
    /// </summary>
    private bool mIsStartPlayResult = false;

    /// <summary>
    /// 桌上筹码总数
    /// </summary>
    [SerializeField]
    private long mAllGameChip;
    private bool mIsGameStart = false;

    private int mLogicSeq;

    private GameObject mEscapeMessageBox;

    /// <summary>
    /// Slot 0 is the sprite that bet boxes are reset to in Pot and GetAllinChipsText.
    /// </summary>
    [SerializeField]
    Sprite[] mChipsImage;
    /// <summary>
    /// 总额显示文字
    /// </summary>
    [SerializeField]
    Text mTableJackPotText;

    /// <summary>
    /// 洗牌动画
    /// </summary>
    [SerializeField]
    Animation mXipaiAnimation;

    [SerializeField]
    GameObject mTable;
    [SerializeField]
    GameObject[] mTableNumGo;
    [SerializeField]
    Transform[] numFiveTrans;
    [SerializeField]
    Transform[] numSevenTrans;

    Tweener mTablePotChange;

    Coroutine chipsCoroutine;

    [SerializeField]
    Animator mChipsAnimator;

    /// <summary>
    /// Reset to 0 in both OnEnable and InitRoomParam.
    /// </summary>
    int curChipsLevel = 0;

    Coroutine mChipTextChangeCor;

    /// <summary>
    /// Incremented each time GetAllinChipsText activates a new bet box.
    /// </summary>
    int mCurChipsCount = 0;
    /// <summary>
    /// RefreshAddChipsButton shows the add-chips button while the local player's table coin is
    /// below this value.
    /// </summary>
    long mMaxGold;

    [SerializeField]
    GameObject mTablePKGo;

    [SerializeField]
    GameObject mTablePkTxt;

    [SerializeField]
    Transform[] mPkGoTf;

    [SerializeField]
    Transform[] mPkTxtTf;

    Tweener mPkGoTweener;
    Tweener mPkTxtTweener;

    Coroutine pkCoroutine;

    [SerializeField]
    UIPointJackpotWin m5JackpotWin;

    Coroutine xipaiCoroutine;

    int textNum;

    [HeaderAttribute("Player head texture")]
    [SerializeField]
    Texture[] m_HeadTextureAry;
    /// <summary>
    /// Static handle returned by GetInstance.
    /// </summary>
    private static RootForPointGame _instance;

    int mSmallBlind;

    SC_SUBS_SEND_HAND_CARD mSendHandCard;

    /// <summary>
    /// Unity calls this every time the object is activated, so the matching removals in OnDisable
    /// keep repeated enable and disable cycles from stacking duplicate listeners.
    /// </summary>
    void OnEnable()
    {
        mBackButton.onClick.AddListener(HandleBackButtonClick);
        mChatButton.onClick.AddListener(HandleChatButtonClick);
        mJackpotButton.onClick.AddListener(HandleJackpotButtonClick);
        mHistoryButton.onClick.AddListener(HandleHistoryButtonClick);
        mAddChipsButton.onClick.AddListener(__AddChips);
        mGame4ChipsText.text = "0";
        curChipsLevel = 0;
    }

    void OnDisable()
    {
        mBackButton.onClick.RemoveListener(HandleBackButtonClick);
        mChatButton.onClick.RemoveListener(HandleChatButtonClick);
        mJackpotButton.onClick.RemoveListener(HandleJackpotButtonClick);
        mHistoryButton.onClick.RemoveListener(HandleHistoryButtonClick);
        mAddChipsButton.onClick.RemoveListener(__AddChips);
    }

    public static RootForPointGame GetInstance()
    {
        return _instance;
    }

    /// <summary>
    /// 初始化参数设置
    /// </summary>
    /// <param name="vTableInfo"></param>
    void InitRoomParam(int vTableInfo)
    {
        // The raw count is kept because it selects the row of mSetOpenSet and bounds the chair
        // loops in Test5MList.
        mMaxPlayer = vTableInfo;

        // Counts 1 to 5 use the 5-seat layout and 6 or 7 use the 7-seat layout, so 6 players give
        // 7. Any other count only logs an error and keeps the previous capacity, which starts at
        // 5.
        switch (vTableInfo)
        {
            case 1:
            case 2:
            case 3:
            case 4:
            case 5:
                mMaxTableCapatily = 5;
                break;
            case 6:
            case 7:
                mMaxTableCapatily = 7;
                break;
            default:
                Debug.LogError("error player count form server : " + vTableInfo);
                break;
        }

        mGame4ChipsText.text = "0";
        curChipsLevel = 0;
        if (m_3DController != null)
        {
            m_3DController.Init(mMaxTableCapatily);
        }
    }

    void Test4MList(int a, int b)
    {
    }

    void Chips4PreDeal(int a, int b)
    {
    }

    /// <summary>
    /// 自己UI排位的显示玩家列表
    /// </summary>
    void Test5MList()
    {
        // The local chair becomes a base index i, and the 3D seats rotate by i. A spectator's
        // negative chair gives 0, so nothing rotates.
        int vMyChair = LMMonoSingleton<LobbyManager>.GetInstance().GetLocalChairId();
        int i = GetMaxTablePostion(vMyChair);
        m_3DController.RotateChairMap(i);

        InitPlayers();
        // Cleared after InitPlayers has switched the seat nodes for this player count.
        mGamePlayerList.Clear();

        // Fills the list starting from i and wrapping around. With mMaxPlayer 5 and i 2, chairs
        // are requested in the order 2, 3, 4, 0, 1.
        for (int j = i; j < mMaxPlayer; j++)
        {
            mGamePlayerList.Add(GetBaseShowPlayer(j));
        }
        for (int j = 0; j < i; j++)
        {
            mGamePlayerList.Add(GetBaseShowPlayer(j));
        }

        // Every slot is emptied first, so a chair vacated since the last rebuild shows as empty
        // before the current members are placed.
        for (int j = 0; j < mGamePlayerList.Count; j++)
        {
            m_3DController.ClearSeat(j);
            mGamePlayerList[j].SetMember(null, j, mRoomID);
        }
        SC_CMD_ROOM_ENTER_body vEnterData = LMMonoSingleton<LobbyManager>.GetInstance().GetRoomEnterBody();

        RoomMember[] vGroup = vEnterData.memberlist;
        for (int j = 0; j < vGroup.Length; j++)
        {
            // Uses each member's chair number as the list index, so every chair must be below
            // mGamePlayerList.Count.
            mGamePlayerList[vGroup[j].chair].SetMember(vGroup[j], vGroup[j].chair, mRoomID);
            m_3DController.SetRoomMember(vGroup[j]);
        }
    }

    /// <summary>
    /// 按当前人数开关玩家节点
    /// </summary>
    void InitPlayers()
    {
        for (int i = 0; i < mGame4PlayerArray.Length; i++)
        {
            // Reads row mMaxPlayer of the seat table. For 3 players the row is {1,0,0,1,1,0,0}, so
            // slots 0, 3 and 4 stay visible. mMaxPlayer must be 0 to 7 and the array can hold at
            // most 7 entries, or the lookup goes out of range.
            if (mSetOpenSet[mMaxPlayer, i] == 0)
            {
                mGame4PlayerArray[i].gameObject.SetActive(false);
            }
            else
            {
                mGame4PlayerArray[i].gameObject.SetActive(true);
            }
        }
    }

    void HideAllPlayers()
    {
        for (int i = 0; i < mGame4PlayerArray.Length; i++)
        {
            // The player's own node switches to game mode and every other node to watch mode, both
            // with the flag false.
            mGame4PlayerArray[i].SetMode(mGame4PlayerArray[i].IsSelf ? enPlayerMode.enPlayerMode_Game : enPlayerMode.enPlayerMode_Watch, false);
        }
    }

    /// <summary>
    /// 看底牌加，下注的时候加
    /// </summary>
    void Chips4Look(int[] a, int b, bool c)
    {
        // Integer division, so b = 1000 gives 4 and b = 249 gives 0.
        int vmoney = b / 250;
        List<int> vtvalue = new List<int>();
        // Collects in-game, non-folded chairs starting just after the dealer and wrapping round to
        // end with the dealer. With no dealer (-1), the first loop starts at 0 and the second loop
        // never runs.
        for (int i = mZhuangJiaChair + 1; i < mGamePlayerList.Count; i++)
        {
            if (mGamePlayerList[i].IsInGame() && !mGamePlayerList[i].IsPlayerFold)
            {
                vtvalue.Add(mGamePlayerList[i].ChairID);
            }
        }
        for (int i = 0; i < mZhuangJiaChair + 1; i++)
        {
            if (mGamePlayerList[i].IsInGame() && !mGamePlayerList[i].IsPlayerFold)
            {
                vtvalue.Add(mGamePlayerList[i].ChairID);
            }
        }
        int moveTime;
        int value;
        int space;
        // When c is false, moveTime equals the player count and the check-card countdown spans
        // mCountTableTime. When c is true, moveTime is three times the count and both countdown
        // totals are zero.
        if (c == false)
        {
            moveTime = vtvalue.Count;
            value = 3;
            space = 1;
            mCountAllTime = mCountTableTime;
            mCountSubTime = 0;
        }
        else
        {
            moveTime = vtvalue.Count * 3;
            value = 0;
            space = 3;
            mCountAllTime = 0;
            mCountSubTime = 0;
        }
        // Absolute realtime deadline. For b = 1000 and a table time of 5, it lands 1 + 0.5 + 5 =
        // 6.5 seconds from now. A value of -1 when c is true marks that no deadline applies.
        mCheckCardEndTime = (vmoney / 4f) + 0.5f + mCountTableTime + Time.realtimeSinceStartup;
        if (c)
            mCheckCardEndTime = -1f;
        // For 4 players with c false and b = 1000, the result is 4 - 4 = 0. Larger bets make it
        // negative.
        int waitTime = moveTime - vmoney;
        m_3DController.DealCards(vtvalue.ToArray(), a, value, space, waitTime, c);
    }

    /// <summary>
    /// 各人数下的座位开放表
    /// </summary>
    public static int[,] mSetOpenSet = new int[,]{{ 0, 0, 0, 0, 0, 0, 0 }, { 1, 0, 0, 0, 0, 0, 0 },
                                                  { 1, 0, 0, 1, 0, 0, 0 }, { 1, 0, 0, 1, 1, 0, 0 },
                                                  { 1, 0, 0, 1, 1, 1, 0 }, { 1, 1, 0, 1, 1, 0, 1 },
                                                  { 1, 1, 1, 1, 1, 1, 0 }, { 1, 1, 1, 1, 1, 1, 1 }};

    /// <summary>
    /// 找到第一个空着的座位
    /// </summary>
    int GetFreeChair()
    {
        // Returns 0 when there is no enter data, and also when every open slot is taken.
        int vFreeChair = 0;
        SC_CMD_ROOM_ENTER_body vEnterData = LMMonoSingleton<LobbyManager>.GetInstance().GetRoomEnterBody();
        if (vEnterData != null)
        {
            int vMemberCount = vEnterData.memberlist.Length;
            int vChair = 0;
            // vChair counts only open slots, so the result is the ordinal among open slots, not
            // the slot index. In row 3 with members on chairs 0 and 1, slot 0 gives 0 (taken),
            // slot 3 gives 1 (taken) and slot 4 gives 2, which is returned.
            for (int i = 0; i < mSetOpenSet.GetLength(1); i++)
            {
                if (mSetOpenSet[mMaxPlayer, i] == 1)
                {
                    bool vTaken = false;
                    for (int j = 0; j < vMemberCount; j++)
                    {
                        RoomMember vMember = vEnterData.memberlist[j];
                        if (vChair == vMember.chair)
                        {
                            vTaken = true;
                            break;
                        }
                    }
                    if (!vTaken)
                    {
                        vFreeChair = vChair;
                        break;
                    }
                    vChair++;
                }
            }
        }
        return vFreeChair;
    }

    public bool IsZhuangJia(int chair)
    {
        // The guard stops a -1 chair from matching the unset dealer value of -1.
        if (chair < 0)
        {
            return false;
        }
        if (chair == mZhuangJiaChair)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 第一次处理对牌阶段协议
    /// </summary>
    /// <param name="a"></param>
    public void Receive26(SC_SUBS_COMP_CARDS_RES res)
    {
        // Clears every seat's poker state, then passes hole cards to the 3D controller for every
        // entry whose CharId differs from the local chair id, with the final flag true.
        CmpPlayer[] tmpPlayerList = res.AllPlayerCmpRes;
        int vUserAccountId = LMMonoSingleton<LobbyManager>.GetInstance().GetLocalChairId();

        for (int i = 0; i < mGamePlayerList.Count; i++)
        {
            mGamePlayerList[i].ClearPokerState();
        }
        for (int i = 0; i < tmpPlayerList.Length; i++)
        {
            if (vUserAccountId != tmpPlayerList[i].CharId)
            {
                m_3DController.SetHandCards(tmpPlayerList[i].CharId, tmpPlayerList[i].holeCards, true);

            }
        }
    }

    private static void NullFunc()
    {

    }

    void AddMoveHistory(string move)
    {
        MoveHistoryAdd(move);
    }

    /// <summary>
    /// Slot 0 is the read flag and slots 1 to 190 hold messages. Strings are appended until the
    /// list reaches 191 entries. After that, each new string overwrites the slot at
    /// curHistoryStrHeadIndex, and the index then advances and wraps from past 190 back to 1.
    /// </summary>
    void MoveHistoryAdd(string move)
    {
        if (moveHistory.Count >= MAX_HISTOYR_STR_COUNT + 1)
        {

            moveHistory[curHistoryStrHeadIndex] = move;
            curHistoryStrHeadIndex = (++curHistoryStrHeadIndex) > MAX_HISTOYR_STR_COUNT ? 1 : curHistoryStrHeadIndex;

            if (moveHistory.Count == MAX_HISTOYR_STR_COUNT)
            {
                moveHistory.Add(curHistoryStrHeadIndex.ToString());
            }
            else
            {
                moveHistory[MAX_HISTOYR_STR_COUNT] = curHistoryStrHeadIndex.ToString();
            }

            // Every add marks the history as unread in slot 0.
            moveHistory[0] = UIPointChatPage.eMoveHistoryType.UnDone.ToString();
        }
        else
        {

            moveHistory.Add(move);
            moveHistory[0] = UIPointChatPage.eMoveHistoryType.UnDone.ToString();
        }
    }

    /// <summary>
    /// 加码的走势记录
    /// </summary>
    void AddChipsMoveHistory(string vName, long vMoney)
    {
        // Fills the {NAME} and {MONEY} placeholders in the localized template before storing it.
        string vHistory = LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_GAME5_MOVEHISTORY_ADDCHIPS);
        vHistory = vHistory.Replace(MOVEHIS_KEY_NAME, vName);
        vHistory = vHistory.Replace(MOVEHIS_KEY_MONEY, vMoney.ToString());
        MoveHistoryAdd(vHistory);
    }

    /// <summary>
    /// 获取相应的头像模型 
    /// </summary>
    public GameObject GetUIPlayerSevenPtn(int seat)
    {
        // Any seat outside 0 to 6 falls back to node 0.
        seat = seat >= 0 && seat <= 6 ? seat : 0;
        return mPlayerSevenPtn[seat];
    }

    // 每次对牌的展示流程
    void Pot(PotCmpRes potRes, float vWaitEndBankerBrokeTime, bool isLastPot)
    {
        if (potRes == null)
        {
            Debug.LogError("3.后台数据错误！！！");
        }
        CmpPlayer[] cmpPlayerList = potRes.CmpPlayerList;
        if (cmpPlayerList == null)
        {
            UnityEngine.Debug.LogError("4.后台数据错误！！！");
        }

        UnityEngine.Debug.LogError("cmpPlayerList:" + cmpPlayerList.Length + ":" + potRes.winNoticeType + ":" + potRes.WinnerList.Length);

        for (int i = 0; i < cmpPlayerList.Length; i++)
        {
            UnityEngine.Debug.LogError("cmp:" + i + ":" + cmpPlayerList[i].CharId + ":" + cmpPlayerList[i].winJetton + ":" + cmpPlayerList[i].cardList.Length + ":" + potRes.ShowKeyCard.Length);
            for (int j = 0; j < cmpPlayerList[i].cardList.Length; j++)
            {
                UnityEngine.Debug.LogError("cmpIn:" + i + ":" + j + ":" + cmpPlayerList[i].cardList[j] + ":" + cmpPlayerList[i].cardType);
            }
        }
        for (int i = 0; i < potRes.ShowKeyCard.Length; i++)
        {
            UnityEngine.Debug.LogError("keyCard:" + i + ":" + potRes.ShowKeyCard[i]);
        }



        // Every seat first pulls its cards to the middle and resets its pokers, so that each pot
        // starts from a clean table.
        for (int i = 0; i < mGamePlayerList.Count; i++)
        {
            //集体摘牌  重置
            m_3DController.MoveCardToMid(i);
            mGamePlayerList[i].ResetPokers();

        }

        UIPointPlayer vMyPlayer = null;
        // For each compared player found on the table, the win is subtracted from the table total,
        // clamped at 0, and animated over 0.5 seconds. For example, a total of 1000 with a win of
        // 300 shows 700. A sound then plays and the 3D chips move to that seat.
        for (int j = 0; j < cmpPlayerList.Length; j++)
        {
            vMyPlayer = GetPointPlayerByPlayerId(cmpPlayerList[j].playerid);
            if (vMyPlayer != null)
            {
                vMyPlayer.ShowPotResult(potRes);
                long gold = cmpPlayerList[j].winJetton;
                long total = cmpPlayerList[j].totalJetton;

                mAllGameChip -= gold;

                if (mAllGameChip < 0)
                    mAllGameChip = 0;
                StartTextFloatAni(mAllGameChip, mTableJackPotText, true, false, null, 0.5f);

                //胜利金币增加音效
                LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(AudioId.DOMINO_GET_CHIPS);
                m_3DController.WinChips(vMyPlayer.ChairID, gold, total, cmpPlayerList[j].feeJetton, true);
            }
        }


        // Only after the last pot, every active bet box is reset to the base chip sprite, its
        // eight chip stacks are hidden, the box itself is hidden, and every bet text is set to
        // "0".
        if (isLastPot && mGame5AllinChipsRoot != null)
        {
            for (int i = 0; i < mGame5AllinChipsRoot.Length; i++)
            {
                if (mGame5AllinChipsRoot[i] != null && mGame5AllinChipsRoot[i].activeSelf)
                {
                    var tempImage = mGame5AllinChipsRoot[i].transform.Find("Chips").GetComponent<Image>();
                    tempImage.sprite = mChipsImage[0];
                    mGame5AllinChipsRoot[i].transform.Find("Chips").gameObject.SetActive(false);
                    mGame5AllinChipsRoot[i].transform.Find("Chips (1)").gameObject.SetActive(false);
                    mGame5AllinChipsRoot[i].transform.Find("Chips (2)").gameObject.SetActive(false);
                    mGame5AllinChipsRoot[i].transform.Find("Chips (3)").gameObject.SetActive(false);
                    mGame5AllinChipsRoot[i].transform.Find("Chips (4)").gameObject.SetActive(false);
                    mGame5AllinChipsRoot[i].transform.Find("Chips (5)").gameObject.SetActive(false);
                    mGame5AllinChipsRoot[i].transform.Find("Chips (6)").gameObject.SetActive(false);
                    mGame5AllinChipsRoot[i].transform.Find("Chips (7)").gameObject.SetActive(false);

                    mGame5AllinChipsRoot[i].SetActive(false);
                }
                if (mGame5AllinChipsText[i] != null)
                {
                    mGame5AllinChipsText[i].text = "0";
                }

            }
        }

        // A single player flagged directOver wins without a showdown, so no comparison cards are
        // shown.
        if (cmpPlayerList.Length == 1 && cmpPlayerList[0].directOver)
            return;

        int[] vAllKeyCard = potRes.ShowKeyCard;

        // Clears every seat's poker flag before showing each compared hand against the pot's key
        // cards.
        for (int i = 0; i < mGamePlayerList.Count; i++)
        {
            mGamePlayerList[i].SetPokerFlag(false);
        }
        for (int i = 0; i < cmpPlayerList.Length; i++)
        {
            vMyPlayer = GetPointPlayerByPlayerId(cmpPlayerList[i].playerid);
            if (vMyPlayer != null)
            {
                vMyPlayer.ShowCompare(cmpPlayerList[i], vAllKeyCard);
            }
        }
    }

    /// <summary>
    /// 中止对牌阶段的表现
    /// </summary>
    public void StopPlayResult()
    {
        // Does nothing unless the result phase was started. The order is: stop the result
        // animation, clean the table result, turn off the 3D result effect, then reset the table.
        if (mIsStartPlayResult)
        {
            mGameResultControl.Stop();
            CleanUpTableResult();
            m_3DController.Check_ShowResultEffect(false);
            m_3DController.ResetTable(true);
        }
    }

    /// <summary>
    /// 有玩家加了筹码
    /// </summary>
    void OnAddChips(SC_SUBS_ADD_CHIPS vAddChips)
    {
        // The server's iCharId is used directly as the index into mGamePlayerList.
        int vChair = vAddChips.iCharId;
        int vMyId = LMMonoSingleton<LobbyManager>.GetInstance().GetLocalChairId();
        AddChipsMoveHistory(mGamePlayerList[vChair].GetName(), vAddChips.addToJetton);
        // Runs before SetCoin below, so the button visibility is computed from the coin value held
        // before this add.
        RefreshAddChipsButton(false);
        m_3DController.MoveCardToMid(vChair);
        if (vMyId == vChair)
        {
            FixRoomTexasInfo vRoomInfo = JsonUtility.FromJson<FixRoomTexasInfo>(LMMonoSingleton<LobbyManager>.GetInstance().GetRoomEnterBody().roomInfo.fixRoomPrivate);
            // Once the new table chips reach the room's maxGold from the room JSON, the local
            // player can add no more, so the button is hidden and any open take-coin page is
            // closed.
            if (vRoomInfo.maxGold <= vAddChips.addToJetton)
            {
                SetActiveSafe(mAddChipsButton, false);
                UIManager.RemovePageByName(UIManager.S_TAKE_COIN);
            }
            LMMonoSingleton<LoginManager>.GetInstance().SetAllCoin(vAddChips.allPacketJetton);
        }
        mGamePlayerList[vChair].SetCoin(vAddChips.addToJetton, false);
        m_3DController.SetPlayerTableChip(vChair, vAddChips.addToJetton);
    }

    /// <summary>
    /// 取桌面上方的下注框，a为true时启用一个新的
    /// </summary>
    public Text GetAllinChipsText(bool addNew = false)
    {
        // Looks for the first inactive box. With boxes 0 and 1 active, addNew false returns text 1
        // and addNew true activates box 2. If none are active, addNew false returns text 0. If all
        // are active, both modes return null.
        for (int i = 0; i < mGame5AllinChipsRoot.Length; i++)
        {
            if (!mGame5AllinChipsRoot[i].activeSelf)
            {
                if (!addNew)
                {
                    if (i == 0)
                    {
                        i++;
                    }
                    return mGame5AllinChipsText[i - 1];
                }
                mCurChipsCount++;
                mGame5AllinChipsRoot[i].SetActive(true);
                Transform vRoot = mGame5AllinChipsRoot[i].transform;
                vRoot.Find("Chips").GetComponent<Image>().sprite = mChipsImage[0];
                vRoot.Find("Chips").gameObject.SetActive(false);
                for (int k = 1; k <= 7; k++)
                {
                    vRoot.Find("Chips (" + k + ")").gameObject.SetActive(false);
                }
                // A new box starts with zero height on the y scale.
                mGame5AllinChipsRoot[i].GetComponent<RectTransform>().localScale = new Vector3(1f, 0f, 1f);
                return mGame5AllinChipsText[i];
            }
        }
        return null;
    }

    public Text GetNextAllinChipsText(bool vNew = false)
    {
        return GetAllinChipsText(vNew);
    }

    void UserBeamOnHandle(SocketPackage msg)
    {
        // Closes the take-coin page before parsing, so it closes even if the reply is rejected.
        UIManager.RemovePageByName(UIManager.S_TAKE_COIN);
        SC_CMD_ROOM_SITDOWN vSitDown = msg.Parse<SC_CMD_ROOM_SITDOWN>();
        if (vSitDown == null || vSitDown.body == null)
        {
            return;
        }
        // A non-empty reason other than "0" is shown as a tip and stops the update.
        if (!string.IsNullOrEmpty(vSitDown.body.reason) && vSitDown.body.reason != "0")
        {
            GameManager.Show_Msg(vSitDown.body.reason, GameManager.ENUM_SHOW_TYPE.enType_Tip);
            return;
        }
        SC_CMD_ROOM_ENTER_body vEnterData = LMMonoSingleton<LobbyManager>.GetInstance().GetRoomEnterBody();
        if (vEnterData != null)
        {
            // Replaces the cached member list with the sit-down list. ProcessRoomEnter and then
            // Test5MList rebuild the seats from the new list.
            vEnterData.memberlist = vSitDown.body.memberlist;
            mIsSitDown = !IsSpectator();
            ProcessRoomEnter();
            Test5MList();
            RefreshAddChipsButton(false);
        }
    }

    /// <summary>
    /// 加码按钮
    /// </summary>
    void __AddChips()
    {
        LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(AudioId.DOMINO_CLICK);
        long vCoin = LMMonoSingleton<LoginManager>.GetInstance().GetAccountBaseInfo().coin;
        SC_CMD_ROOM_ENTER_body vEnterData = LMMonoSingleton<LobbyManager>.GetInstance().GetRoomEnterBody();
        // Room min and max gold come from the JSON in fixRoomPrivate, which is parsed before the
        // seat check.
        FixRoomTexasInfo vRoomInfo = JsonUtility.FromJson<FixRoomTexasInfo>(vEnterData.roomInfo.fixRoomPrivate);
        int vMyId = LMMonoSingleton<LobbyManager>.GetInstance().GetLocalChairId();
        // A spectator has a negative chair and gets no take-coin page.
        if (vMyId < 0)
        {
            return;
        }
        long vJetton = mGamePlayerList[vMyId].GetCoin();
        GameObject vPage = UIManager.OpenPage(UIManager.S_TAKE_COIN, false);
        if (vPage != null)
        {
            UITakeCoinPage vTakeCoin = vPage.GetComponent<UITakeCoinPage>();
            if (vTakeCoin != null)
            {
                // Passes the wallet coin, the room limits, the game and room ids, and the current
                // table chips to the take-coin page.
                vTakeCoin.InitTakeCoinPage(vCoin, vRoomInfo.minGold, vRoomInfo.maxGold, vEnterData.gameid, mRoomID, 2, -1, false, vJetton);
            }
        }
    }

    public int GetLogicSeq()
    {
        return mLogicSeq;
    }

    internal Texture GetHeadTexture(string icon)
    {
        int vIndex = 0;
        if (!string.IsNullOrEmpty(icon))
        {
            // TryParse leaves vIndex at 0 on failure, so an empty or non-numeric icon selects
            // texture 0, while "3" selects slot 3.
            int.TryParse(icon, out vIndex);
        }
        if (m_HeadTextureAry == null)
        {
            return null;
        }
        // Out-of-range indexes return null instead of throwing.
        if (vIndex < 0 || m_HeadTextureAry.Length <= vIndex)
        {
            return null;
        }
        return m_HeadTextureAry[vIndex];
    }

    public int GetPreSelectIndex()
    {
        return mPreSelectIndex;
    }

    /// <summary>
    /// 按座位号排好的玩家
    /// </summary>
    List<UIPointPlayer> mGamePlayerList = new List<UIPointPlayer>();

    /// <summary>
    /// 庄家座位号
    /// </summary>
    int mZhuangJiaChair = -1;

    /// <summary>
    /// Default that InitRoomParam keeps when it gets an unexpected player count.
    /// </summary>
    int mMaxTableCapatily = 5;

    /// <summary>
    /// 查牌时长（秒）
    /// </summary>
    float mCountTableTime = 5f;

    int mPreSelectIndex;

    /// <summary>
    /// 走势记录，第0条为是否已读的标记
    /// </summary>
    List<string> moveHistory = new List<string> { UIPointChatPage.eMoveHistoryType.Done.ToString() };

    /// <summary>
    /// Next slot to overwrite once the history is full, always from 1 to 190.
    /// </summary>
    int curHistoryStrHeadIndex = 1;

    bool mChatPageIsChat;

    /// <summary>
    /// 点了坐下的座位号
    /// </summary>
    public int mCurSitNum = -1;

    float mJumpTime = 0.3f;

    List<Tween> mJumpTweenerLst = new List<Tween>();

    List<int> mPublicPokerList = new List<int>();

    string PlayerWinHisStr;

    int GetMaxTablePostion(int vChair)
    {
        // Chairs outside 0 to mMaxPlayer - 1, including a spectator's -1, map to base position 0.
        return vChair < 0 || vChair >= mMaxPlayer ? 0 : ConvertChairIdToBaseIndex(vChair);
    }

    void RefreshAddChipsButton(bool vShow)
    {
        int vMyId = LMMonoSingleton<LobbyManager>.GetInstance().GetLocalChairId();
        // The button shows when vShow is true, or when the local player is seated with table chips
        // below mMaxGold. Spectators see it only through vShow.
        SetActiveSafe(mAddChipsButton, vShow || (vMyId >= 0 && vMyId < mGamePlayerList.Count && mGamePlayerList[vMyId].GetCoin() < mMaxGold));
    }

    void SetActiveSafe(Button vButton, bool vActive)
    {
        // Null-checked so that an unassigned button reference does not throw.
        if (vButton != null)
        {
            vButton.gameObject.SetActive(vActive);
        }
    }
}
