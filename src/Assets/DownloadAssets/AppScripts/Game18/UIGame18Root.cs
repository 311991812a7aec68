/*
 * Drives the main screen of a slot-style game, shown in a horizontal layout and a vertical one. It
 * turns server sub-messages into reel scrolls, win displays, free-game transitions and auto-play,
 * and it turns button presses into requests to the server. MyStart subscribes to the scroll
 * controller's events and to the global game-message notifier, then InitRoom rebuilds state from
 * the cached room-entry data and replays the last stored sub-message. Live messages pass a
 * sequence check in CheckLogicSeq before DispatchSubMessage sends them to their handlers; a start
 * result gives the scroll controller its symbols and win data and starts it. The controller
 * reports back through OnScrollStatusChange and OnScrollWin, which either set _fAutoNextTime for
 * Update to poll or start the free-game intro or ending coroutine. LogicSeq goes up on each
 * checked request and is compared on each reply, and visual changes are repeated on the V-suffixed
 * counterparts when those are assigned.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using DG.Tweening;

namespace Game18
{
    /// <summary>
    /// 方板舞Game18主界面类
    /// </summary>
    sealed class UIGame18Root : MonoBehaviour
    {
        # region Public property
        /// <summary>
        /// Horizontal轮盘控制  Top
        /// </summary>
        [SerializeField]
        private UIWhirlScp m_WhrilScp;
        /// <summary>
        /// Horizontal滚动控制
        /// </summary>
        [SerializeField]
        private UIGame18ScrollWhirlScp m_ScrollWhirlScp;
        /// <summary>
        /// 玩家信息显示
        /// </summary>
        [Space(10)]
        [SerializeField]
        private UIGame18PlayerInfo m_PlayerInfoScp;
        /// <summary>
        /// 横向游戏按钮状态控制
        /// </summary>
        [SerializeField]
        private UIGame18Button m_GameButtonScp;
        /// <summary>
        /// 游戏界面文本控制
        /// </summary>
        [SerializeField]
        private UIGame18Text m_GameTextScp;
        /// <summary>
        /// Spin触发Button
        /// </summary>
        [SerializeField]
        private UIGame18SpinButton m_SpinButton;


        /// <summary>
        /// 横向游戏按钮状态控制
        /// </summary>
        [Space(5)]
        [SerializeField]
        private UIGame18Button m_GameButtonScpV;


        /// <summary>
        /// Spin触发Button
        /// </summary>
        [SerializeField]
        private UIGame18SpinButton m_SpinButtonV;
        /// <summary>
        /// Main游戏根节点
        /// </summary>
        [Space(10)]
        [Header("Main Game")]
        [SerializeField]
        private GameObject m_MainGameRoot;
        /// <summary>
        /// Main游戏Logo根节点
        /// </summary>
        [SerializeField]
        private GameObject m_MainGameLogo;

        /// <summary>
        /// Main游戏根节点
        /// </summary>
        [SerializeField]
        private GameObject m_MainGameRootV;
        /// <summary>
        /// Main游戏Logo根节点
        /// </summary>
        [SerializeField]
        private GameObject m_MainGameLogoV;
        /// <summary>
        /// main游戏背景
        /// </summary>
        [SerializeField]
        private Image m_MainGameBGImg;

        /// <summary>
        /// main游戏背景
        /// </summary>
        [SerializeField]
        private Image m_MainGameBGImgV;



        /// <summary>
        /// Free游戏根节点
        /// </summary>
        [Space(10)]
        [Header("Free Game")]
        [SerializeField]
        private GameObject m_FreeGameRoot;
        /// <summary>
        /// Free大奖根节点
        /// </summary>
        [SerializeField]
        private GameObject m_FreeWinRoot;
        /// <summary>
        /// Free Logo
        /// </summary>
        [SerializeField]
        private GameObject m_FreeGameLogo;
        /// <summary>
        /// Free游戏触发界面
        /// </summary>
        [SerializeField]
        private GameObject m_FreeGameTriggerRoot;
        /// <summary>
        /// FreeBg
        /// </summary>
        [SerializeField]
        private GameObject m_FreeGameTriggerSceneBGGo;

        /// <summary>
        /// Free Square
        /// </summary>
        [SerializeField]
        private GameObject m_FreeGamesquare;
        /// <summary>
        /// Free游戏黑色遮罩图片
        /// </summary>
        [SerializeField]
        private Image m_FreeGameTriggerSceneMaskImg;
        /// <summary>
        /// FreeGame纯白色
        /// </summary>
        [SerializeField]
        private Image m_FreeGameBGImg;

        /// <summary>
        /// FreeGame倍率显示
        /// </summary>
        [SerializeField]
        private UIGame18TextForMultiplier m_TextForMultiplierScp;








        /// <summary>
        /// Free游戏根节点
        /// </summary>
        [Space(5)]
        [SerializeField]
        private GameObject m_FreeGameRootV;
        /// <summary>
        /// Free大奖根节点
        /// </summary>
        [SerializeField]
        private GameObject m_FreeWinRootV;
        /// <summary>
        /// Free Logo
        /// </summary>
        [SerializeField]
        private GameObject m_FreeGameLogoV;

        /// <summary>
        /// Free Square
        /// </summary>
        [SerializeField]
        private GameObject m_FreeGamesquareV;
        /// <summary>
        /// Free游戏触发界面
        /// </summary>
        [SerializeField]
        private GameObject m_FreeGameTriggerRootV;
        /// <summary>
        /// Free游戏触发界面
        /// </summary>
        [SerializeField]
        private GameObject m_FreeGameTriggerSceneBGGoV;
        /// <summary>
        /// Free游戏黑色遮罩图片
        /// </summary>
        [SerializeField]
        private Image m_FreeGameTriggerSceneMaskImgV;
        /// <summary>
        /// FreeGame纯白色
        /// </summary>
        [SerializeField]
        private Image m_FreeGameBGImgV;

        /// <summary>
        /// FreeGame倍率显示
        /// </summary>
        [SerializeField]
        private UIGame18TextForMultiplier m_TextForMultiplierScpV;









        /// <summary>
        /// 没有玩家下累节点
        /// </summary>
        [Space(10)]
        [Header("Audience not have")]
        [SerializeField]
        private GameObject m_PlayerHaveMainGameBetRoot;
        /// <summary>
        /// 没有玩家下累节点
        /// </summary>
        [SerializeField]
        private GameObject m_PlayerHaveFreeGameRoot;
        /// <summary>
        /// 没有玩家下累节点
        /// </summary>
        [SerializeField]
        private GameObject m_ViewRootGo;

        /// <summary>
        /// 没有玩家下累节点
        /// </summary>
        [Space(5)]
        [SerializeField]
        private GameObject m_PlayerHaveMainGameBetRootV;
        /// <summary>
        /// 没有玩家下累节点
        /// </summary>
        [SerializeField]
        private GameObject m_PlayerHaveFreeGameRootV;
        /// <summary>
        /// 没有玩家下累节点
        /// </summary>
        [SerializeField]
        private GameObject m_ViewRootGoV;
        /// <summary>
        /// 帧动画Scp
        /// </summary>
        [Space(10)]
        [Header("Animation")]
        [SerializeField]
        private UIGame18FrameAnimation m_FrameAniScp;

        /// <summary>
        /// 帧动画Scp
        /// </summary>
        [SerializeField]
        private UIGame18FrameAnimation m_FrameAniScpV;


        # endregion
        #region Private property
        /// <summary>
        /// 是否是我的游戏
        /// </summary>
        private bool _bIsMyPlayNow = false;
        /// <summary>
        /// Square列数目
        /// </summary>
        private int _iLineCount = 30;

        /// <summary>
        /// cs2s发来的最后一次服务器时间
        /// </summary>
        private long _lLastServerTimestamp = 0;
        /// <summary>
        /// 当前赌注
        /// </summary>
        private float _iBetCount = 0;
        /// <summary>
        /// 这一轮自动要进行的次数
        /// </summary>
        private int _iAutoTimes = 0;
        /// <summary>
        /// 奖池类型 1:新手场，2：初级场，3：高级场，4：房卡场
        /// </summary>
        private float _roomType = 1;
        /// <summary>
        /// 剩余FreeGame次数
        /// </summary>
        private int _iFreeTimes = 0;
        /// <summary>
        /// 是否是自动
        /// </summary>
        private bool _bIsAuto = false;
        /// <summary>
        /// 当前总赢分
        /// </summary>
        private long _lCurTotalWin = 0;
        /// <summary>
        /// 当前游戏状态
        /// </summary>
        private CashCoveGameState _curGameStatus = CashCoveGameState.enGameState_Init;
        /// <summary>
        /// 当前玩家状态
        /// </summary>
        private CashCovePlayerState _curPlayerStatus = CashCovePlayerState.enPlayerState_Init;
        /// <summary>
        /// 本地开局和重进时候的时间差
        /// </summary>
        private float _fLocalResendOrRecetStartTime = -1;
        /// <summary>
        /// 按线数计算座位数
        /// </summary>
        private int lineNume = 1;
        /// <summary>
        /// 临时颜色
        /// </summary>
        private Color _showColor = Color.white;
        /// <summary>
        /// 临时颜色
        /// </summary>
        private Color _hideBlackColor = new Color(0, 0, 0, 0);

        /// <summary>
        /// 临时颜色
        /// </summary>
        private Color _hideWhiteColor = new Color(1, 1, 1, 0);

        /// <summary>
        /// 可选下注额列表
        /// </summary>
        private int[] _iBetAray = null;
        /// <summary>
        /// 结算等待提示结束后自动玩距离下次自动处理的时间 若为-1则不处理
        /// </summary>
        [Header("Auto time")]
        private float _fAutoNextTime = -1;
        /// <summary>
        /// 自动是否被暂停了
        /// </summary>
        private bool _bIsAutoPasume = false;
        /// <summary>
        /// 是否Free 中奖了
        /// </summary>
        [Header("free game")]
        private bool _bIsFreeGameWill = false;
        /// <summary>
        /// 补免费游戏
        /// </summary>
        private bool _bIsFreeGameAdd = false;

        /// <summary>
        ///FreeGame开始触发协程
        /// </summary>
        private Coroutine _freeGameTriggerCor;
        /// <summary>
        /// FreeGame大赢显示协程
        /// </summary>
        private Coroutine _freeGameWinCor;


        /// <summary>
        /// FreeGame 累计赢分
        /// </summary>
        private long _lFreeGameTotalWin = 0;


        /// <summary>
        /// FreeGame 服务器传值
        /// </summary>
        private int _iFreeGameAllowTimes = 0;

        /// <summary>
        /// FreeGame的tween动画缓冲
        /// </summary>        
        private List<Tweener> _freeGameLst;

        /// <summary>
        /// Rule 界面 规则界面 点击规则触发
        /// </summary>
        [Header("Rule")]
        private GameObject m_RuleRoot;


        /// <summary>
        /// 离开游戏提示框
        /// </summary>
        private GameObject _gTuichuBox = null;

        /// <summary>
        /// 滚动结束后本地处理帐号踢出操作标记位
        /// </summary>
        private bool _bKnickFromServerForGetoutAfterScroll = false;

        /// <summary>
        /// 帐号需要踢出时的提示文字
        /// </summary>
        private string _sKnickReason = null;

        /// <summary>
        /// 颜色选择临时变量
        /// </summary>
        private int colIndex = 0;

        /// <summary>
        /// Backs the static Instance accessor: Awake sets it and OnDestroy clears it, so Instance
        /// is null before this component wakes and after it is destroyed.
        /// </summary>
        static UIGame18Root _instance = null;
        #endregion

        #region Property
        /// <summary>
        /// 当前逻辑序列号
        /// </summary>
        internal int LogicSeq { get; private set; }
        /// <summary>
        /// 当前游戏id
        /// </summary>
        internal string GameId { get; private set; }
        /// <summary>
        /// 是否在滚动或结算中
        /// </summary>
        internal bool IsScrolling { get; set; }
        /// <summary>
        /// 是否是我的游戏
        /// </summary>
        internal bool IsMyPlayNow
        {
            get { return _bIsMyPlayNow; }
        }
        /// <summary>
        /// 当前游戏状态
        /// </summary>
        internal CashCoveGameState CurGameStatus
        {
            get { return _curGameStatus; }
        }
        /// <summary>
        /// 当前玩家状态
        /// </summary>
        internal CashCovePlayerState CurPlayerStatus
        {
            get { return _curPlayerStatus; }
        }
        /// <summary>
        /// 最后一次服务器时间
        /// </summary>
        internal long LastServerTimestamp
        {
            get { return _lLastServerTimestamp; }
        }
        /// <summary>
        /// 线数
        /// </summary>
        internal int LineCount
        {
            get { return _iLineCount; }
        }
        /// <summary>
        /// 房间倍率
        /// </summary>
        internal double RoomType
        {
            // Widens the float room multiplier to double; InitRoom stores 1 in place of a server
            // roomType of 0, so divisions by RoomType never divide by zero from that value.
            get { return _roomType; }
        }
        /// <summary>
        /// 当前赌注
        /// </summary>
        internal float BetCount
        {
            get { return _iBetCount; }
        }
        /// <summary>
        /// 剩余FreeGame次数
        /// </summary>
        internal int FreeTimes
        {
            get { return _iFreeTimes; }
        }
        internal static UIGame18Root Instance
        {
            get { return _instance; }
        }
        #endregion

        #region Mono_Function
        private void Awake()
        {
            // Registers this component as Instance when it wakes; for objects active at scene
            // load, Unity runs every Awake before any Start, so Instance is already set when other
            // scripts start.
            _instance = this;
        }
        /// <summary>
        /// All setup, including event subscription and building the room, runs from MyStart on the
        /// first frame.
        /// </summary>
        private void Start() { MyStart(); }
        /// <summary>
        /// Polls once per frame. The auto-play block fires only when a scheduled time has passed,
        /// no scroll or settlement is running and no start request is waiting for its reply. The
        /// timeout block then discards schedules once that wait deadline has passed, and Escape
        /// toggles the leave confirmation through OnBackButton.
        /// </summary>
        private void Update()
        {
            //自动玩处理
            if (_fAutoNextTime != -1 && _fAutoNextTime < Time.realtimeSinceStartup && !IsScrolling && _fLocalResendOrRecetStartTime == -1)
            {
                // In the init or common game state, a spin starts either because auto is on or
                // because the spin button is held. If neither applies, the scheduled time stays
                // set, so a long press that begins later still starts a spin on the next frame.
                if (_curGameStatus == CashCoveGameState.enGameState_In_CommonGame || _curGameStatus == CashCoveGameState.enGameState_Init)
                {
                    if (_bIsAuto)
                    {
                        // The schedule is cleared before spinning so the same deadline cannot fire
                        // twice. Passing the current count back to SetAutoTimes leaves both auto
                        // fields as they are, because _iAutoTimes is positive whenever _bIsAuto is
                        // true.
                        _fAutoNextTime = -1;
                        SetAutoTimes(_iAutoTimes);
                        StartSpin();
                    }
                    else if (m_SpinButton != null && m_SpinButton.GetPressStatus() == UIGame18SpinButton.PressStatus.LongStatus)
                    {
                        _fAutoNextTime = -1;
                        StartSpin();
                    }
                }
                else if (_curGameStatus == CashCoveGameState.enGameState_In_SmallGame && _iFreeTimes > 0)
                {
                    // Free spins need no auto flag: a remaining free spin is requested as soon as
                    // its schedule comes due.
                    _fAutoNextTime = -1;
                    StartFreeSpin();
                }
            }
            //请求超时后停止自动
            if (_fLocalResendOrRecetStartTime != -1 && _fLocalResendOrRecetStartTime < Time.realtimeSinceStartup)
            {
                // The wait deadline set by StartSpin or StartFreeSpin is cleared only by
                // OnGameStart, OnSmallGameStart or InitRoom. After it expires, this block keeps
                // discarding schedules each frame, and the auto block above stays blocked until a
                // start reply arrives.
                if (_curGameStatus == CashCoveGameState.enGameState_In_CommonGame || _curGameStatus == CashCoveGameState.enGameState_Init)
                {
                    _fAutoNextTime = -1;
                }
                else if (_curGameStatus == CashCoveGameState.enGameState_In_SmallGame && _iFreeTimes > 0)
                {
                    _fAutoNextTime = -1;
                }
            }
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                OnBackButton();
            }
        }
        /// <summary>
        /// Undoes the subscriptions made in MyStart: the whirl mode listener, both notifier
        /// listeners and the six scroll controller events. The notifier is touched only when
        /// GetInstanceWithoutCreate returns an instance.
        /// </summary>
        private void OnDestroy()
        {
            if (m_WhrilScp != null)
            {
                m_WhrilScp.RemoveModeListener(OnWhirlSpinSoundStatus);

            }
            if (LMMonoSingleton<GlobalEventNotify>.GetInstanceWithoutCreate())
            {
                LMMonoSingleton<GlobalEventNotify>.GetInstanceWithoutCreate().RemoveEventListener((int)GlobalEventNotify.enNotify.enGameNotify_GameMsg, OnSubGameMessage);
                LMMonoSingleton<GlobalEventNotify>.GetInstanceWithoutCreate().RemoveEventListener((int)GlobalEventNotify.enNotify.enGameNotify_ReConnect, OnReconnectGameServer);
            }
            _gTuichuBox = null;
            // Clearing the static reference makes Instance return null once this root is gone.
            _instance = null;
            if (m_ScrollWhirlScp != null)
            {
                m_ScrollWhirlScp.onScrollStatusChangeEvent -= OnScrollStatusChange;
                m_ScrollWhirlScp.onScrollWinEvent -= OnScrollWin;
                m_ScrollWhirlScp.onPlayScrollAniEvent -= PlayScrollAni;
                m_ScrollWhirlScp.onPlaySound -= PlaySound;
                m_ScrollWhirlScp.onStopSound -= StopSound;
                m_ScrollWhirlScp.onStopFrameAniEvent -= StopFrameAni;
            }
            _sKnickReason = null;
        }
        #endregion
        #region Event Handler
        /// <summary>
        /// 转盘滑动状态改变
        /// </summary>
        /// <param name="status">状态</param>
        private void OnScrollStatusChange(UIGame18ScrollWhirlScp.ScrollStatus status)
        {
            // Maps each scroll controller status onto IsScrolling and the look of both spin
            // buttons. Defalut frees spinning, Scrolling lets the button stop the reels, and
            // Settlement lets it skip the settlement. Any other status, such as ScrollEnd, leaves
            // IsScrolling and the buttons as they were.
            if (status == UIGame18ScrollWhirlScp.ScrollStatus.Defalut)//默认转盘状态 
            {
                IsScrolling = false;//设置滚动状态

                if (m_SpinButton != null)
                {
                    m_SpinButton.SetStatus(UIGame18SpinButton.ButtonStatus.Defalut);
                }
                if (m_SpinButtonV != null)
                {
                    m_SpinButtonV.SetStatus(UIGame18SpinButton.ButtonStatus.Defalut);
                }

            }
            else if (status == UIGame18ScrollWhirlScp.ScrollStatus.Scrolling)//滚动中
            {
                IsScrolling = true;//设置滚动状态

                if (m_SpinButton != null)
                {
                    m_SpinButton.SetStatus(UIGame18SpinButton.ButtonStatus.StopScroll);
                }
                if (m_SpinButtonV != null)
                {
                    m_SpinButtonV.SetStatus(UIGame18SpinButton.ButtonStatus.StopScroll);
                }
            }
            else if (status == UIGame18ScrollWhirlScp.ScrollStatus.Settlement)//结算中
            {
                IsScrolling = true;//设置滚动状态

                if (m_SpinButton != null)
                {
                    m_SpinButton.SetStatus(UIGame18SpinButton.ButtonStatus.StopSettlement);
                }
                if (m_SpinButtonV != null)
                {
                    m_SpinButtonV.SetStatus(UIGame18SpinButton.ButtonStatus.StopSettlement);
                }
            }
        }
        /// <summary>
        /// 处理最后一次消息
        /// </summary>
        /// <param name="json"></param>
        private void ProcessLastMessage(string json)
        {
            // Replays the last sub-message stored for the table; InitRoom calls it after entering
            // or reconnecting. Empty input does nothing, and a message for another game id is
            // ignored. GameId must already be set, because CompareTo against a null GameId returns
            // nonzero and the message is dropped.
            if (string.IsNullOrEmpty(json))
            {
                return;
            }
            ClientProto.SC_CMD_GAME_MESSAGE lastGMsg = JsonUtility.FromJson<ClientProto.SC_CMD_GAME_MESSAGE>(json);
            if (lastGMsg.gameid.CompareTo(GameId) != 0)//不是当前游戏的消息 则直接返回
            {
                return;
            }
            try
            {
                // Only the CashCoveMessage field that DispatchSubMessage reads for this
                // sub-command is filled; nc carries the sub-command itself.
                CashCoveMessage groupdata = new CashCoveMessage();
                groupdata.nc = lastGMsg.subcmd;
                bool bExcuete = true;

                switch ((CashCoveSubCmd)lastGMsg.subcmd)
                {
                    case CashCoveSubCmd.SUBS_GAME_START:
                        groupdata.nv =
                          JsonUtility.FromJson<CashCoveProto.SC_SUBS_GAME_START>(lastGMsg.body.privatedata);
                        // Win lines are dropped unless the spin also triggered the free game.
                        // Replaying an ordinary spin therefore draws no win lines, CalcWinScore
                        // returns 0 and OnGameStart skips the history text.
                        if (!groupdata.nv.bHaveSmallGame)
                        {
                            groupdata.nv.winPayLineInfo = null;
                        }
                        // _iLineCount is 1 here because InitRoom sets it before replaying. With a
                        // bet of 5 and RoomType 2, the cost passed is 5 × 1 × 2 = 10.
                        m_PlayerInfoScp.SetCost(System.Convert.ToInt64(_iBetCount * _iLineCount * RoomType));
                        m_PlayerInfoScp.SetPendingWin(groupdata.nv.iTotalWinScore);
                        m_PlayerInfoScp.SetJetton(groupdata.nv.curJetton);
                        break;
                    case CashCoveSubCmd.SUBS_GAME_SMALLGAME_START:
                        groupdata.pc =
                           JsonUtility.FromJson<CashCoveProto.SC_SUBS_GAME_SMALLGAME_START>(lastGMsg.body.privatedata);
                        // Free-spin replays never redraw win lines. When curUseFreeTimes equals
                        // curTotalFreeTimes, e.g. 12 of 12, every free spin is used, so the
                        // message is not dispatched and the screen returns to the common game.
                        groupdata.pc.winPayLineInfo = null;
                        m_GameTextScp.SetWinMoney(CashCoveConst.ShowForCoinMoney(groupdata.pc.iTotalWinScore / RoomType));
                        if (groupdata.pc.curUseFreeTimes - groupdata.pc.curTotalFreeTimes == 0)
                        {
                            groupdata.pc = null;
                            bExcuete = false;
                            SetGameStatus(CashCoveGameState.enGameState_In_CommonGame);
                        }
                        else
                        {
                            m_PlayerInfoScp.SetPendingWin(groupdata.pc.iTotalWinScore);
                        }
                        break;
                    case CashCoveSubCmd.SUBS_LEAVE:
                        groupdata.ot = JsonUtility.FromJson<CashCoveProto.SC_SUBS_LEAVE>(lastGMsg.body.privatedata);
                        break;
                    case CashCoveSubCmd.SUBS_BROAD_CHANGE_BET:
                        groupdata.ph = JsonUtility.FromJson<CashCoveProto.SC_SUBS_BROAD_CHANGE_BET>(lastGMsg.body.privatedata);
                        break;
                    case CashCoveSubCmd.SUBS_BROAD_CHANGE_LINE:
                        // A line change is not replayed; OnGameStart and InitRoom both fix the
                        // line count at 1.
                        bExcuete = false;
                        break;
                    case CashCoveSubCmd.SUBS_SET_AUTO_TIMES:
                        groupdata.pk =
                         JsonUtility.FromJson<CashCoveProto.SC_SUBS_SET_AUTO_TIMES>(lastGMsg.body.privatedata);
                        break;
                    default:
                        bExcuete = false;
                        break;
                }
                if (bExcuete)
                {
                    // Replays pass isLastMsg true. This keeps OnGameStart and OnSmallGameStart
                    // from overwriting the server timestamp that InitRoom took from the table
                    // info.
                    DispatchSubMessage(groupdata, true);
                }
            }
            catch (System.Exception te)
            {
                // A payload that fails to parse or dispatch is logged with its sub-command and
                // otherwise ignored, so the room still opens without the replayed state.
                Debug.LogError("reverce last command error! " + te.Message + " " + lastGMsg.subcmd);
            }
        }

        /// <summary>
        /// 处理服务器处理开局消息返回的数据
        /// </summary>
        /// <param name="msg">数据</param>
        /// <param name="isLastMsg">数据是否是从lastmsg来的</param>
        private void OnGameStart(CashCoveProto.SC_SUBS_GAME_START msg, bool isLastMsg)
        {
            //玩家资金状态显示
            m_PlayerInfoScp.SetJetton(msg.curJetton);

            // FreeGame 累计赢分
            _lFreeGameTotalWin = 0;

            // Handles a common-game spin result. Clearing the wait deadline ends the wait that
            // StartSpin began, which lets Update's auto-play block run again.
            _fLocalResendOrRecetStartTime = -1;

            // Only live messages update the server timestamp; replays keep the one taken from the
            // table info.
            if (!isLastMsg)
            {
                _lLastServerTimestamp = msg.timestamp;
            }

            //清空全部
            ClearAll();

            // iBet arrives as ten times the shown bet, the same scale StartSpin sends, so an iBet
            // of 50 gives a bet of 5.0. The line count is forced to 1, so the total bet set below
            // equals the bet.
            _iBetCount = msg.iBet / 10.0f;
            _iLineCount = 1;
            _lCurTotalWin = msg.iTotalWinScore;



            //清空赢分显示
            m_GameTextScp.SetWinMoney(0);

            //设置普通押注状态
            SetGameStatus(CashCoveGameState.enGameState_In_CommonGame);


            //刷新下注总额
            m_GameTextScp.SetTotalBet(System.Convert.ToInt64(_iBetCount * _iLineCount));


            // Pending win is set to the stake in room units: a bet of 5 on one line with RoomType
            // 2 gives 10.
            m_PlayerInfoScp.SetPendingWin(System.Convert.ToInt64(_iBetCount * _iLineCount * RoomType));



            //发送滚动信息
            string[,] blocks = null;
            // ParseSymbols turns the server list into a 5 × 3 grid indexed [column, row] for the
            // scroll controller; a null list gives a null grid.
            blocks = ParseSymbols(msg.iLineBolck);
            m_ScrollWhirlScp.SetSymbols(blocks);

            //设置中奖线
            long addScore = CalcWinScore(msg.winPayLineInfo, 1);
            //设置行动结果
            m_ScrollWhirlScp.SetWinAllData(msg.winPayLineInfo, _lCurTotalWin, addScore, 1);



            #region 以服务器时间为准
            // Scrolling is started with the server's timestamp rather than the local clock.
            m_ScrollWhirlScp.StartScroll(msg.timestamp);

            #endregion


            //满足条件触发FreeGame时暂停自动
            _bIsFreeGameWill = msg.bHaveSmallGame;

            // A spin that triggers the free game pauses auto before the auto count is applied. The
            // buttons therefore show auto as off (auto and not paused) even when autoTimes is
            // positive, and StartSpin refuses spins until the intro routine clears the flag.
            if (_bIsFreeGameWill)
            {
                PauseAuto();
            }


            //自动设置
            SetAutoTimes(msg.autoTimes);
            m_GameButtonScp.SetAutoStatus(_bIsAuto && !_bIsAutoPasume, msg.autoTimes, true);
            if (m_GameButtonScpV != null)
            {
                m_GameButtonScpV.SetAutoStatus(_bIsAuto && !_bIsAutoPasume, msg.autoTimes, true);
            }

            m_GameTextScp.SetPeriode(msg.periode.ToString());

            // One history block is built for each winning line. Total Win is winScore × BetCount ÷
            // 25, truncated to a whole number: winScore 100 at a bet of 5 gives 20.
            if (msg.winPayLineInfo != null)
            {
                string history = "";
                for (int i0 = 0; i0 < msg.winPayLineInfo.Length; i0++)
                {
                    history += "Periode : " + msg.periode.ToString() + "\n";
                    history += "combination : " + FormatSymbols(msg.winPayLineInfo[i0].symbolList) + "\n";
                    history += "Bet amount : " + BetCount.ToString() + "\n";
                    history += "Odds : " + msg.winPayLineInfo[i0].winScore.ToString() + "\n";
                    history += "Total Win : " + ((long)(msg.winPayLineInfo[i0].winScore * BetCount / 25.0f)).ToString() + "\n";
                    history += "......................................\n";
                }
                m_GameTextScp.SetHistory(history);
            }
        }
        /// <summary>
        /// 处理小游戏的协议数据
        /// </summary>
        /// <param name="msg"></param>
        /// <param name="isLastMsg"></param>
        private void OnSmallGameStart(CashCoveProto.SC_SUBS_GAME_SMALLGAME_START msg, bool isLastMsg)
        {
            // Handles each free-spin result. Like OnGameStart, it clears the previous spin and
            // ends the request wait, and it takes the server timestamp only for live messages.
            m_PlayerInfoScp.SetJetton(msg.curJetton);
            //清空全部
            ClearAll();

            //内部数据
            _fLocalResendOrRecetStartTime = -1;

            if (!isLastMsg)
            {
                _lLastServerTimestamp = msg.timestamp;
            }


            // Remaining free spins are total minus used: 12 in total with 3 used leaves 9. When
            // this reaches 0, OnScrollWin runs the free-game ending instead of scheduling another
            // spin.
            _iFreeTimes = msg.curTotalFreeTimes - msg.curUseFreeTimes;
            _lCurTotalWin = msg.iTotalWinScore;


            // SetGameStatus runs on every free spin. It re-shows the free-game panels,
            // re-initialises both multiplier displays and switches the background music.
            SetGameStatus(CashCoveGameState.enGameState_In_SmallGame);
            //刷新下注总额
            m_GameTextScp.SetTotalBet(System.Convert.ToInt64(_iBetCount * _iLineCount));

            m_GameTextScp.SetWinType(1);//当前开奖类型
            //剩余免费次数显示
            m_GameTextScp.SetFreeTimes(msg.curUseFreeTimes, msg.curTotalFreeTimes);

            //Free游戏补充次数
            _iFreeGameAllowTimes = 0;
            //发送滚动信息
            string[,] blocks = null;
            blocks = ParseSymbols(msg.iLineBolck);

            // The round multiplier iTimes scales the win: CalcWinScore multiplies the summed line
            // wins by it, and the same value goes to SetWinAllData.
            m_ScrollWhirlScp.SetSymbols(blocks);

            //设置中奖线
            long addScore = CalcWinScore(msg.winPayLineInfo, msg.iTimes);
            //设置行动结果
            m_ScrollWhirlScp.SetWinAllData(msg.winPayLineInfo, _lCurTotalWin, addScore, msg.iTimes);



            #region 以服务器时间为准
            m_ScrollWhirlScp.StartScroll(msg.timestamp);

            #endregion

            // _bIsFreeGameAdd records whether this spin added free spins; _lFreeGameTotalWin
            // follows the running free-game total sent by the server.
            _bIsFreeGameAdd = msg.bAddSmallGame;

            _lFreeGameTotalWin = msg.iTotalWinScore;

            //赋值倍率用
            if (m_TextForMultiplierScp != null)
            {
                // The multiplier displays receive iTimes − 1, so a 1× round passes 0 and a 3×
                // round passes 2.
                m_TextForMultiplierScp.SetMultiplier(msg.iTimes - 1);
            }
            if (m_TextForMultiplierScpV != null)
            {
                m_TextForMultiplierScpV.SetMultiplier(msg.iTimes - 1);
            }

            //设置历史记录
            if (msg.winPayLineInfo != null)
            {
                // Free-spin history has no period. Round Win is winScore × BetCount × iTimes ÷ 25,
                // so 100 at a bet of 5 and 3× gives 60, and Total Win is the running total divided
                // by RoomType.
                string history = "";
                for (int i0 = 0; i0 < msg.winPayLineInfo.Length; i0++)
                {
                    history += "Periode : - \n";
                    history += "combination : " + FormatSymbols(msg.winPayLineInfo[i0].symbolList) + "\n";
                    history += "Bet amount : " + BetCount.ToString() + "\n";
                    history += "Odds : " + msg.winPayLineInfo[i0].winScore.ToString() + "\n";
                    history += "Times : " + msg.iTimes.ToString() + "x\n";
                    history += "Round Win : " + ((long)(msg.winPayLineInfo[i0].winScore * BetCount * msg.iTimes / 25.0f)).ToString() + "\n";
                    history += "Total Win : " + CashCoveConst.ShowForCoinMoney(_lCurTotalWin / RoomType).ToString() + "\n";
                    history += "......................................\n";
                }
                m_GameTextScp.SetHistory(history);
            }
        }

        /// <summary>
        /// 设置自动次数处理
        /// </summary>
        /// <param name="msg">数据</param>
        private void OnSetAutoTimes(CashCoveProto.SC_SUBS_SET_AUTO_TIMES msg)
        {
            // Applies the auto count the server confirmed, re-enables the game buttons and clears
            // any pause. ResumeAuto(true) schedules at the current time, so Update can spin on the
            // next frame once the reels are idle. A confirmed count of 0 turns auto off, and the
            // schedule it leaves is used only by a held spin button.
            SetAutoTimes(msg.autoTimes);
            m_GameButtonScp.SetAutoStatus(_bIsAuto, msg.autoTimes, false);
            m_GameButtonScp.EnableGameButton(true);
            if (m_GameButtonScpV != null)
            {
                m_GameButtonScpV.SetAutoStatus(_bIsAuto, msg.autoTimes, false);
                m_GameButtonScpV.EnableGameButton(true);
            }





            ResumeAuto(true);
        }

        /// <summary>
        /// 用户退出处理
        /// </summary>
        /// <param name="msg"></param>
        private void OnLeave(CashCoveProto.SC_SUBS_LEAVE msg)
        {
            //有人退出游戏
            if (msg.levelPlayerId.CompareTo(LMMonoSingleton<LoginManager>.GetInstance().GetAccountBaseInfo().id) != 0)
            {
                // A leave message naming another account means the playing account left. The seat
                // is cleared, the win and total bet are zeroed, and this client becomes the
                // player, getting the player controls instead of the viewer ones.
                SetPlayerStatus(CashCovePlayerState.enPlayerState_Init, System.String.Empty);
                m_GameTextScp.SetWinMoney(0);
                m_GameTextScp.SetTotalBet(0);
                SetMyPlayNow(true);
                return;
            }


            // From here the message concerns the local account. The leave confirmation box and the
            // waiting page opened by BackToLobby are closed first.
            UIManager.RemovePageByName(UIManager.S_MESSAGEBOX);
            _gTuichuBox = null;

            UIManager.RemovePageByName(UIManager.S_WAITTIPSPAGE_DUOMINO);


            //退出成功后跳转至大厅
            if (msg.result)
            {
                // Coins are updated only when jetton is above -999999999.
                if (msg.jetton > -999999999L)
                {
                    LMMonoSingleton<LoginManager>.GetInstance().SetAllCoin(msg.jetton);
                }
                // The reason is kept for ReturnToHome, which passes it to the lobby.
                _sKnickReason = msg.reason;
                //滚动还在继续时需要等滚动停止后再进行跳转


                if (m_ScrollWhirlScp.GetStatus() != UIGame18ScrollWhirlScp.ScrollStatus.Defalut)
                {
                    // While the reels are still moving during a common or free game, the return is
                    // deferred; OnScrollWin and FreeGameOverRoutine read the flag and go home once
                    // the spin has finished. In other states, and when the reels are idle,
                    // bMustOut leaves at once. Otherwise the same flag is set, and it is read only
                    // at the end of a later scroll or free-game ending.
                    if (CurGameStatus == CashCoveGameState.enGameState_In_CommonGame || CurGameStatus == CashCoveGameState.enGameState_In_SmallGame)
                    {
                        _bKnickFromServerForGetoutAfterScroll = true;
                    }
                    else
                    {
                        if (msg.bMustOut)
                        {
                            //强制使回大厅
                            ReturnToHome();
                        }
                        else
                        {
                            _bKnickFromServerForGetoutAfterScroll = true;
                        }

                    }
                }
                else
                {
                    if (msg.bMustOut)
                    {
                        //强制使回大厅
                        ReturnToHome();
                    }
                    else
                    {
                        _bKnickFromServerForGetoutAfterScroll = true;
                    }
                }


            }
            else
            {
                // A failed leave only shows the server's reason as a tip, and play continues.
                GameManager.Show_Msg(msg.reason, GameManager.ENUM_SHOW_TYPE.enType_Tip, System.String.Empty);
            }

        }

        /// <summary>
        /// 变更下注回调
        /// </summary>
        /// <param name="msg"></param>
        private void OnChangeBet(CashCoveProto.SC_SUBS_BROAD_CHANGE_BET msg)
        {
            // The bet changes only when the server broadcasts it; ChangeBetStep and
            // ChangeBetByIndex just send the request. A broadcast bet of 20 becomes 2.0, and with
            // one line the total bet shown is 2.
            LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(CashCoveSoundType.CASHCOVE_BET_CHANGE);
            _iBetCount = msg.bet / 10.0f;
            m_GameTextScp.SetBetAndLine(_iBetCount, _iLineCount);
            m_GameTextScp.SetTotalBet(System.Convert.ToInt64(_iBetCount * _iLineCount));
            m_GameButtonScp.OnBetChange();
            if (m_GameButtonScpV != null)
            {
                m_GameButtonScpV.OnBetChange();
            }
        }

        /// <summary>
        /// 刷新个人资金回调
        /// </summary>
        /// <param name="msg"></param>
        private void OnRefreshBalance(CashCoveProto.SC_SUBS_REFRESH_BALANCE msg)
        {
            // Applies the balance that answers RequestRefreshBalance; both use sub-command 17,
            // which DispatchSubMessage routes here.
            m_PlayerInfoScp.SetJetton(msg.allPacketJetton);
            m_PlayerInfoScp.ChangeCoin(false);
        }

        /// <summary>
        /// 观战时同步房主的旋转操作
        /// </summary>
        private void OnRoomServerStatus()
        {
            // Viewers repeat the player's spin-button press locally. For a viewer StartSpin
            // refuses, so this only stops a running scroll, skips the scroll end or skips the
            // settlement. The stop is not sent to the server because SendStopScroll is used only
            // when IsMyPlayNow is true.
            if (IsMyPlayNow)
            {
                return;
            }
            OnSpinButtonClick();
        }

        /// <summary>
        /// 设置帧动画每一帧播放回调
        /// </summary>
        /// <param name="index"></param>
        /// <param name="aniType"></param>
        /// <returns></returns>
        internal bool PlayScrollAni(int index, UIGame18FrameAnimation.AnimType aniType)
        {
            // Plays the item animation on both layouts but returns only the horizontal result.
            // With no horizontal animator it returns false even if the vertical one played.
            bool ret = false;
            if (m_FrameAniScp != null)
            {
                ret = m_FrameAniScp.PlayItemAnimation(index, aniType);
            }
            if (m_FrameAniScpV != null)
            {
                m_FrameAniScpV.PlayItemAnimation(index, aniType);
            }

            return ret;
        }

        /// <summary>
        /// 竖屏帧动画播放
        /// </summary>
        /// <param name="index"></param>
        /// <param name="aniType"></param>
        /// <returns></returns>
        internal bool PlayScrollAniV(int index, UIGame18FrameAnimation.AnimType aniType)
        {
            // Vertical-only variant; returns false when no vertical animator is assigned.
            bool ret = false;
            if (m_FrameAniScpV != null)
            {
                ret = m_FrameAniScpV.PlayItemAnimation(index, aniType);
            }
            return ret;
        }




        /// <summary>
        /// 声音播放
        /// </summary>
        /// <param name="sound"></param>
        /// <param name="loop"></param>
        internal void PlaySound(CashCoveSoundType sound, bool loop)
        {
            // Reached through the scroll controller's onPlaySound event. Looping sounds use
            // SoundManager's loop-start call, and other sounds play as a single effect.
            if (loop)
            {
                LMMonoSingleton<SoundManager>.GetInstance().PlayEffectLoopStart(sound);
            }
            else
            {
                 LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(sound);
            }
        }


        /// <summary>
        /// 声音停止
        /// </summary>
        /// <param name="sound"></param>
        /// <param name="loop"></param>
        internal void StopSound(CashCoveSoundType sound, bool loop)
        {
            // Stops the sound the same way whether or not it was looping; the loop argument is not
            // read.
            LMMonoSingleton<SoundManager>.GetInstance().StopSound(sound);
        }


        /// <summary>
        /// 返回界面处理
        /// </summary>
        internal void OnBackButton()
        {
            // The player cannot leave during the free game and only gets a tip. Otherwise the
            // button toggles: a second press, including Escape from Update, closes the open
            // confirmation box instead of opening another.
            if (IsMyPlayNow && CurGameStatus == CashCoveGameState.enGameState_In_SmallGame)
            {
                ShowTips(LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_EVROLIA_FREEGAME_LEAVE_LIMIT));
            }
            else
            {
                if (_gTuichuBox != null)
                {
                    UIManager.RemovePageByName(UIManager.S_MESSAGEBOX);
                    _gTuichuBox = null;
                }
                else
                {
                    _gTuichuBox = UIManager.OpenPage(UIManager.S_MESSAGEBOX, false);
                    UIMessageBoxPage uimbp = _gTuichuBox.GetComponent<UIMessageBoxPage>();
                    if (uimbp != null)
                    {
                        // The box reports OK or Cancel to OnLeaveConfirm.
                        uimbp.Init(MessageBoxType.enMessageBoxType_OK_CACNEL,
                            LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_NOTICE_TITLE),
                            LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_BACKPAGE_BACK_MAKESURE),
                            OnLeaveConfirm);
                    }
                }
            }
        }

        /// <summary>
        /// 返回确认框回调
        /// </summary>
        /// <param name="result"></param>
        private void OnLeaveConfirm(MessageBoxResult result)
        {
            // OK sends the leave request through BackToLobby, and the box stays open until OnLeave
            // closes it on the server's reply. Cancel closes it and clears the handle, so the next
            // back press opens a new box.
            if (result == MessageBoxResult.OK)
            {
                BackToLobby();
            }
            else
            {
                UIManager.RemovePageByName(UIManager.S_MESSAGEBOX);
                _gTuichuBox = null;
            }
        }

        /// <summary>
        /// 轮盘声音状态改变
        /// </summary>
        /// <param name="mode"></param>
        private void OnWhirlSpinSoundStatus(UIWhirlScp.WhirlMode mode)
        {
            // When the layout mode changes, that layout's sound button is set from whether
            // background music is playing.
            if (mode == UIWhirlScp.WhirlMode.Horizontal)
            {
                if (m_GameButtonScp != null)
                {
                    m_GameButtonScp.SetSoundOff(!LMMonoSingleton<SoundManager>.GetInstance().IsPlayingBgm());
                }
            }
            else if (mode == UIWhirlScp.WhirlMode.Vertical && m_GameButtonScpV != null)
            {
                m_GameButtonScpV.SetSoundOff(!LMMonoSingleton<SoundManager>.GetInstance().IsPlayingBgm());
            }
        }

        /// <summary>
        /// 子游戏消息回调
        /// </summary>
        /// <param name="eventId"></param>
        /// <param name="data"></param>
        private void OnSubGameMessage(int eventId, object data)
        {
            // Live sub-messages arrive from the global notifier. Any data whose exact type is not
            // CashCoveMessage is ignored, and a message that fails the sequence check is dropped
            // after CheckLogicSeq has started a resync.
            if (data.GetType() != typeof(CashCoveMessage))
            {
                return;
            }
            CashCoveMessage groupdata = (CashCoveMessage)data;

            if (NeedRevertGame(groupdata))
            {
                return;
            }

            DispatchSubMessage(groupdata, false);
        }
        /// <summary>
        /// 重连游戏服务器后进入房间
        /// </summary>
        /// <param name="eventId"></param>
        /// <param name="data"></param>
        private void OnReconnectGameServer(int eventId, object data)
        {
            // After an enter event, the room is rebuilt with InitRoom unless it is a true
            // reconnect and the server's logicSeq is nonzero and equal to the local LogicSeq,
            // meaning the sequences still agree. A missing enter body does nothing.
            ClientProto.SC_CMD_ROOM_ENTER_body cMD_ROOM_ENTER_Body = LMMonoSingleton<LobbyManager>.GetInstance().GetRoomEnterBody();
            if (cMD_ROOM_ENTER_Body == null)
            {
                return;
            }
            //只有真正的重连接的时候，根据logicseq判断后进行刷新
            if (cMD_ROOM_ENTER_Body.isReconnect)
            {
                ClientProto.FixRoomInfo roominfo = cMD_ROOM_ENTER_Body.roomInfo;
                CashCoveProto.TableInfo tableInfo = JsonUtility.FromJson<CashCoveProto.TableInfo>(roominfo.fixRoomPrivate);

                if (tableInfo.logicSeq != 0 && tableInfo.logicSeq == LogicSeq)
                {
                    return;
                }
            }

            InitRoom();
        }
        /// <summary>
        /// 判断消息是否需要对房间重设
        /// </summary>
        /// <param name="packet"></param>
        /// <returns></returns>
        private bool NeedRevertGame(CashCoveMessage packet)
        {
            // Only spin results, free-spin results and bet changes carry a sequence number to
            // check. Leave, auto-times and the numbered 17 and 18 messages pass without a check.
            bool ret = false;
            switch (packet.nc)
            {
                case (int)CashCoveSubCmd.SUBS_GAME_START://普通正常游戏
                    ret = CheckLogicSeq(packet.nv.logicSeq);
                    break;
                case (int)CashCoveSubCmd.SUBS_GAME_SMALLGAME_START://进入小游戏
                    ret = CheckLogicSeq(packet.pc.logicSeq);
                    break;
                case (int)CashCoveSubCmd.SUBS_BROAD_CHANGE_BET://变更下注
                    ret = CheckLogicSeq(packet.ph.logicSeq);
                    break;
                default:
                    break;
            }
            return ret;
        }
        /// <summary>
        /// 检查序列号，不连续则重新走一次进入房间的流程
        /// </summary>
        /// <param name="seq"></param>
        /// <returns></returns>
        private bool CheckLogicSeq(int seq)
        {
            // Accepts a seq equal to LogicSeq or up to two above it, and stores it: with LogicSeq
            // 7, a seq of 7, 8 or 9 is accepted and becomes LogicSeq. Anything else, such as 6 or
            // 10, sets LogicSeq to -1, pushes the next heartbeat two seconds ahead and requests a
            // game revert. It then returns true so the message is dropped. Every check is logged
            // at error level.
            Debug.LogError("ISEQ:" + seq + ":" + LogicSeq);
            if ((LogicSeq != seq) && (LogicSeq != (seq - 1)) && (LogicSeq != (seq - 2)))
            {
                Debug.LogError("ProcessNeedRevertGame:" + seq + ":" + LogicSeq);
                LogicSeq = -1;
                //重新走一次进入房间的流程
                Network.NextHeartBeatTimeUpdate(Time.realtimeSinceStartup + 2.0f);
                Network.RequestRevertGame();
                return true;
            }
            LogicSeq = seq;
            return false;
        }
        /// <summary>
        /// 分发子命令处理
        /// </summary>
        /// <param name="packet">子命令数据</param>
        /// <param name="isLastMsg">数据是否是从lastmsg来的</param>
        private void DispatchSubMessage(CashCoveMessage packet, bool isLastMsg)
        {
            // Routes each sub-command to the handler that reads its payload field. The literal 17
            // and 18 reach the balance handler and the viewer spin sync, and unknown commands are
            // dropped.
            switch (packet.nc)
            {
                case (int)CashCoveSubCmd.SUBS_GAME_START://普通正常游戏
                    OnGameStart(packet.nv, isLastMsg);
                    break;
                case (int)CashCoveSubCmd.SUBS_GAME_SMALLGAME_START://进入小游戏
                    OnSmallGameStart(packet.pc, isLastMsg);
                    break;
                case (int)CashCoveSubCmd.SUBS_LEAVE://有玩家离开
                    OnLeave(packet.ot);
                    break;
                case (int)CashCoveSubCmd.SUBS_BROAD_CHANGE_BET://变更下注
                    OnChangeBet(packet.ph);
                    break;
                case (int)CashCoveSubCmd.SUBS_SET_AUTO_TIMES:
                    OnSetAutoTimes(packet.pk);
                    break;
                case 17://刷新余额
                    OnRefreshBalance(packet.nt);
                    break;
                case 18://房主操作同步
                    OnRoomServerStatus();
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// 滚动结束中奖处理
        /// </summary>
        /// <param name="oneWin"></param>
        /// <param name="totalWin"></param>
        internal void OnScrollWin(long oneWin, long totalWin)
        {
            // Called by the scroll controller once a spin's result is shown, with that spin's win
            // and the running total. It resets the multiplier displays and shows the win divided
            // by RoomType, then picks the next step from the game state.
            m_GameTextScp.HideOneWin();
            if (m_TextForMultiplierScp != null)
            {
                m_TextForMultiplierScp.ResetMultiplier();
            }
            if (m_TextForMultiplierScpV != null)
            {
                m_TextForMultiplierScpV.ResetMultiplier();
            }

            long iOneWin = oneWin;

            m_GameTextScp.ShowOneWin(CashCoveConst.ShowForCoinMoney(iOneWin / RoomType), 0, false);
            IsScrolling = false;

            if (_curGameStatus == CashCoveGameState.enGameState_In_CommonGame)
            {
                // A spin that triggered the free game shows its win and starts the intro routine
                // instead of scheduling another spin. Otherwise the next attempt is scheduled
                // after AutoWaitTimeForNextStart, the auto buttons are refreshed and a positive
                // win animates the coin counter.
                if (_bIsFreeGameWill)//中大奖之后不在进行任何游戏相关的操作
                {
                    if (m_PlayerInfoScp != null && iOneWin > 0)
                    {
                        m_PlayerInfoScp.ShowWinNow(iOneWin);
                    }
                    //播放FreeGame来临动画
                    StartFreeGameTrigger(true);
                }
                else
                {
                    //设置自动，押注横向按钮状态 
                    ScheduleNextAuto(false);

                    m_GameButtonScp.SetAutoStatus(_bIsAuto, _iAutoTimes, false);
                    if (m_GameButtonScpV != null)
                    {
                        m_GameButtonScpV.SetAutoStatus(_bIsAuto, _iAutoTimes, false);
                    }

                    if (m_PlayerInfoScp != null && iOneWin > 0)
                    {
                        //增加滚动筹码数
                        m_PlayerInfoScp.ChangeCoin(true);
                    }
                }

                // A leave deferred by OnLeave is carried out now that the spin's result has been
                // shown.
                if (_bKnickFromServerForGetoutAfterScroll)
                {
                    //强制使回大厅
                    ReturnToHome();
                }
            }
            else if (_curGameStatus == CashCoveGameState.enGameState_In_SmallGame)
            {
                // With no free spins left, the free win is shown and the ending routine starts;
                // that routine checks the leave flag itself. Otherwise the next free spin is
                // scheduled, since ScheduleNextAuto always schedules in the small game.
                if (_iFreeTimes <= 0)//免费游戏结束
                {
                    if (m_ScrollWhirlScp != null)
                    {
                        m_ScrollWhirlScp.ShowFreeWin(iOneWin);
                    }
                    StartFreeGameOver();
                }
                else
                {
                    //继续设置自动
                    ScheduleNextAuto(false);
                    if (_bKnickFromServerForGetoutAfterScroll)
                    {
                        //强制使回大厅
                        ReturnToHome();
                    }
                }
            }
            else
            {
                // In any other state, only a deferred leave is handled.
                if (_bKnickFromServerForGetoutAfterScroll)
                {
                    //强制使回大厅
                    ReturnToHome();
                }

            }
        }
        #endregion
        #region 协程处理
        /// <summary>
        ///  处理FreeGame开始触发的动画相关
        /// </summary>
        /// <returns></returns>
        IEnumerator FreeGameTriggerRoutine(bool bSetFreeTimes)
        {

            // Runs the free-game intro in timed stages: squares pop in, the trigger animation
            // plays, the screen fades to black, the free-game panels are swapped in behind the
            // mask, the screen fades back in, and then the first free spin is scheduled at once.
            // If the trigger root is not assigned, the routine ends immediately and none of these
            // steps run, including clearing _bIsFreeGameWill.
            if (m_FreeGameTriggerRoot != null)
            {
                LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(CashCoveSoundType.CASHCOVE_FREE_TRIGER);

                if (m_FreeGameTriggerRoot != null)
                {
                    m_FreeGameTriggerRoot.SetActive(true);
                }
                if (m_FreeGameTriggerRootV != null)
                {
                    m_FreeGameTriggerRootV.SetActive(true);
                }
                if (m_FreeGameTriggerSceneBGGo != null)
                {
                    m_FreeGameTriggerSceneBGGo.SetActive(true);
                }
                if (m_FreeGameTriggerSceneBGGoV != null)
                {
                    m_FreeGameTriggerSceneBGGoV.SetActive(true);
                }
                if (m_FreeGameTriggerSceneMaskImg != null)
                {
                    m_FreeGameTriggerSceneMaskImg.color = _hideBlackColor;
                }
                if (m_FreeGameTriggerSceneMaskImgV != null)
                {
                    m_FreeGameTriggerSceneMaskImgV.color = _hideBlackColor;
                }

                // Leftover tweens are killed and the list emptied at each stage, so an earlier
                // fade or scale stops driving the same objects.
                if (_freeGameLst == null)
                {
                    _freeGameLst = new List<Tweener>();
                }


                foreach (Tweener tw in _freeGameLst)
                {
                    TweenExtensions.Kill(tw);
                }

                _freeGameLst.Clear();

                // Both spin buttons stay locked for the whole intro; SetGameStatus later calls
                // CanActiveIt only when the common game is shown again.
                m_SpinButton.SetStatus(UIGame18SpinButton.ButtonStatus.CanNotClick);

                m_SpinButtonV.SetStatus(UIGame18SpinButton.ButtonStatus.CanNotClick);


                if (m_FreeGamesquare != null)
                {
                    // The squares start at zero scale and grow to full size with an overshooting
                    // OutBack ease over FreeGameSquareScaleTime, the same length as the wait
                    // below.
                    m_FreeGamesquare.transform.localScale = Vector3.zero;
                    _freeGameLst.Add(m_FreeGamesquare.transform.DOScale(1.0f, CashCoveConst.FreeGameSquareScaleTime).SetEase(Ease.OutBack));
                }

                if (m_FreeGamesquareV != null)
                {
                    m_FreeGamesquareV.transform.localScale = Vector3.zero;
                    _freeGameLst.Add(m_FreeGamesquareV.transform.DOScale(1.0f, CashCoveConst.FreeGameSquareScaleTime).SetEase(Ease.OutBack));
                }

                //等待缩放操作完毕
                yield return new WaitForSeconds(CashCoveConst.FreeGameSquareScaleTime);

                foreach (Tweener tw in _freeGameLst)
                {
                    TweenExtensions.Kill(tw);
                }
                _freeGameLst.Clear();


                //播放free来临动画
                if (m_FrameAniScp != null)
                {
                    m_FrameAniScp.PlayFreeTriggerAni();
                }
                if (m_FrameAniScpV != null)
                {
                    m_FrameAniScpV.PlayFreeTriggerAni();
                }


                //free 动画播放
                yield return new WaitForSeconds(CashCoveConst.FreeGameTriggerAniTime);
            }
            else
            {
                yield break;
            }

            if (m_FreeGameTriggerSceneMaskImg != null)
            {
                // The mask was made transparent black at the start and now fades to opaque black
                // over SceneFadeTime, so the panel swap below happens while the screen is covered.
                _freeGameLst.Add(m_FreeGameTriggerSceneMaskImg.DOColor(Color.black, CashCoveConst.SceneFadeTime));
            }
            if (m_FreeGameTriggerSceneMaskImgV != null)
            {
                _freeGameLst.Add(m_FreeGameTriggerSceneMaskImgV.DOColor(Color.black, CashCoveConst.SceneFadeTime));
            }
            yield return new WaitForSeconds(CashCoveConst.SceneFadeTime);


            //播放开一圈的动画
            if (m_FrameAniScp != null)
            {
                m_FrameAniScp.PlayFreeLapAni();
            }
            if (m_FrameAniScpV != null)
            {
                m_FrameAniScpV.PlayFreeLapAni();
            }


            foreach (Tweener tw in _freeGameLst)
            {
                TweenExtensions.Kill(tw);
            }
            _freeGameLst.Clear();

            // The switch to the small game happens under the black mask. SetGameStatus hides the
            // trigger root, so the next lines turn it back on while hiding its background and
            // squares.
            SetGameStatus(CashCoveGameState.enGameState_In_SmallGame);
            m_PlayerInfoScp.ChangeCoin(true);

            m_GameTextScp.ShowOneWin(0, 0, true);

            //触发画面上状态的初始化
            if (m_FreeGameTriggerRoot != null)
            {
                m_FreeGameTriggerRoot.SetActive(true);
            }
            if (m_FreeGameTriggerRootV != null)
            {
                m_FreeGameTriggerRootV.SetActive(true);
            }
            if (m_FreeGameTriggerSceneBGGo != null)
            {
                m_FreeGameTriggerSceneBGGo.SetActive(false);
            }
            if (m_FreeGameTriggerSceneBGGoV != null)
            {
                m_FreeGameTriggerSceneBGGoV.SetActive(false);
            }
            if (m_FreeGamesquare != null)
            {
                m_FreeGamesquare.transform.localScale = Vector3.zero;
            }
            if (m_FreeGamesquareV != null)
            {
                m_FreeGamesquareV.transform.localScale = Vector3.zero;
            }
            if (m_FreeGameTriggerSceneMaskImg != null)
            {
                // The mask fades back to transparent, revealing the free-game screen.
                _freeGameLst.Add(m_FreeGameTriggerSceneMaskImg.DOColor(_hideBlackColor, CashCoveConst.SceneFadeTime));//去掉背景			
            }
            if (m_FreeGameTriggerSceneMaskImgV != null)
            {
                _freeGameLst.Add(m_FreeGameTriggerSceneMaskImgV.DOColor(_hideBlackColor, CashCoveConst.SceneFadeTime));//去掉背景			
            }

            // The counter shows 1 of 12 here; OnSmallGameStart later sets it from the server's
            // used and total counts.
            m_GameTextScp.SetFreeTimes(1, 12);

            yield return new WaitForSeconds(CashCoveConst.SceneFadeTime);

            // ClearAll also stops _freeGameTriggerCor, which is this routine. No yield follows, so
            // the lines below still run in this same step. It also kills the fade tweens, which
            // have had SceneFadeTime to finish.
            ClearAll();

            // With bSetFreeTimes, one free spin is counted as available so Update's small-game
            // branch can request it; OnScrollWin always passes true.
            if (bSetFreeTimes)
            {
                ClearAll();
                SetGameStatus(CashCoveGameState.enGameState_In_SmallGame);
                //剩余免费数显示
                m_GameTextScp.SetFreeTimes(1, 12);
                _iFreeTimes = 1;
            }


            // Clearing the flag lets StartSpin work again, and the immediate schedule makes Update
            // call StartFreeSpin on the next frame.
            _bIsFreeGameWill = false;

            //重新设置为自动处理
            ScheduleNextAuto(true);
        }
        /// <summary>
        /// FreeGame结束动画处理
        /// </summary>
        /// <returns></returns>
        IEnumerator FreeGameOverRoutine()
        {
            // Plays the free-game ending. It waits FreeGameOverWaitTime with the free win on
            // screen, cross-fades the free background and logo out and the common ones in, and
            // then returns to the common game or stays in the free game. With no free-win root
            // assigned, it ends at once and the screen stays in the free game.
            if (m_FreeWinRoot)
            {
                yield return new WaitForSeconds(CashCoveConst.FreeGameOverWaitTime);
            }
            else
            {
                yield break;
            }

            if (m_ScrollWhirlScp != null)
            {
                m_ScrollWhirlScp.HideFreeWin();
            }


            LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(CashCoveSoundType.CASHCOVE_FREE_OVER);

            if (_freeGameLst == null)
            {
                _freeGameLst = new List<Tweener>();
            }


            foreach (Tweener tw in _freeGameLst)
            {
                TweenExtensions.Kill(tw);
            }

            _freeGameLst.Clear();



            if (m_FreeGameBGImg != null)
            {
                // The free background goes from white to transparent white while the main
                // background goes the other way, both over SceneFadeTime; below, the main logos
                // scale from 0 to 1 and the free logos from 1 to 0 over the same time.
                m_FreeGameBGImg.color = Color.white;
                _freeGameLst.Add(m_FreeGameBGImg.DOColor(_hideWhiteColor, CashCoveConst.SceneFadeTime));
            }
            if (m_FreeGameBGImgV != null)
            {
                m_FreeGameBGImgV.color = Color.white;
                _freeGameLst.Add(m_FreeGameBGImgV.DOColor(_hideWhiteColor, CashCoveConst.SceneFadeTime));
            }

            if (m_MainGameBGImg != null)
            {
                m_MainGameBGImg.color = _hideWhiteColor;
                _freeGameLst.Add(m_MainGameBGImg.DOColor(Color.white, CashCoveConst.SceneFadeTime));
            }
            if (m_MainGameBGImgV != null)
            {
                m_MainGameBGImgV.color = _hideWhiteColor;
                _freeGameLst.Add(m_MainGameBGImgV.DOColor(Color.white, CashCoveConst.SceneFadeTime));
            }
            if (m_MainGameLogo != null)
            {
                m_MainGameLogo.SetActive(true);
                m_MainGameLogo.transform.localScale = Vector3.zero;
                _freeGameLst.Add(m_MainGameLogo.transform.DOScale(1.0f, CashCoveConst.SceneFadeTime));
            }
            if (m_MainGameLogoV != null)
            {
                m_MainGameLogoV.SetActive(true);
                m_MainGameLogoV.transform.localScale = Vector3.zero;
                _freeGameLst.Add(m_MainGameLogoV.transform.DOScale(1.0f, CashCoveConst.SceneFadeTime));
            }
            if (m_FreeGameLogo != null)
            {
                m_FreeGameLogo.SetActive(true);
                m_FreeGameLogo.transform.localScale = Vector3.one;
                _freeGameLst.Add(m_FreeGameLogo.transform.DOScale(0, CashCoveConst.SceneFadeTime));
            }
            if (m_FreeGameLogoV != null)
            {
                m_FreeGameLogoV.SetActive(true);
                m_FreeGameLogoV.transform.localScale = Vector3.one;
                _freeGameLst.Add(m_FreeGameLogoV.transform.DOScale(0, CashCoveConst.SceneFadeTime));
            }



            yield return new WaitForSeconds(CashCoveConst.SceneFadeTime);



            foreach (Tweener tw in _freeGameLst)
            {
                TweenExtensions.Kill(tw);
            }
            _freeGameLst.Clear();

            if (m_FreeWinRoot != null)
            {
                m_FreeWinRoot.SetActive(false);
            }
            if (m_FreeWinRootV != null)
            {
                m_FreeWinRootV.SetActive(false);
            }

            // As in the intro routine, ClearAll stops this coroutine through _freeGameWinCor, but
            // with no further yield the rest of this step still runs.
            ClearAll();



            //显示面板(FreeGame满足条件则为S_FreeGame)
            if (_iFreeGameAllowTimes <= 0)
            {
                // With no extra free spins granted, the game returns to the common state. The
                // total win is shown in room units, the buttons and auto status are restored, and
                // RefreshGameButtons resumes auto after the usual wait when an auto count remains.
                m_PlayerInfoScp.ChangeCoin(true);
                //清空累计赢分
                _lFreeGameTotalWin = 0;

                // The total is converted to room units before display: _lCurTotalWin 300 with
                // RoomType 2 passes 150 to ShowForCoinMoney.
                m_GameTextScp.SetWinMoney(CashCoveConst.ShowForCoinMoney((_lCurTotalWin / RoomType)));

                SetGameStatus(CashCoveGameState.enGameState_In_CommonGame);
                RefreshGameButtons();


                if (m_ScrollWhirlScp != null)
                {
                    m_ScrollWhirlScp.BackToCommonGame();
                }

                m_GameButtonScp.SetAutoStatus(_bIsAuto, _iAutoTimes, false);
                if (m_GameButtonScpV != null)
                {
                    m_GameButtonScpV.SetAutoStatus(_bIsAuto, _iAutoTimes, false);
                }
            }
            else
            {
                // Otherwise the game stays in the free-game state with one spin counted as
                // remaining.
                SetGameStatus(CashCoveGameState.enGameState_In_SmallGame);
                //剩余免费数显示
                _iFreeTimes = 1;
            }

            // A leave deferred during the free game is carried out after the ending.
            if (_bKnickFromServerForGetoutAfterScroll)
            {
                //强制使回大厅
                ReturnToHome();
            }
        }
        #endregion
        #region Private Method
        /// <summary>
        /// 处理返回，退出
        /// </summary>
        internal void BackToLobby()
        {
            //退出场景
            LMMonoSingleton<GameManager>.GetInstance().SetLoadingPage(GameManager.EnumFunction.enFunc_CashCove);
            //退出到大厅
            UIManager.OpenPage(UIManager.S_WAITTIPSPAGE_DUOMINO, false);
            //发送退出请求包
            ClientProto.CS_CMD_ROOM_BACKLOBBY cs_backLobby = new ClientProto.CS_CMD_ROOM_BACKLOBBY()
            {
                cmd = (int)S2C_MSG_CMD.CMD_ROOM_BACKLOBBY
            };

            // Shows the loading and waiting pages and then sends CMD_ROOM_BACKLOBBY. The waiting
            // page stays until OnLeave handles the leave reply for this account and removes it.
            var data = JsonUtility.ToJson(cs_backLobby);
            //发送消息
            Network.SendDataToNetwork(data, false);
        }
        /// <summary>
        /// 设置下次自动处理的时间
        /// </summary>
        private void ScheduleNextAuto(bool immediate)
        {
            // Decides whether Update should try another spin, and when. The free game always
            // continues; in the common game a pause blocks it, but a held spin button overrides
            // the pause. _bIsAuto is not checked here; Update checks it, or a held button, before
            // spinning.
            bool autoNext = false;
            //判断当前状态自动状态判断
            if (_curGameStatus == CashCoveGameState.enGameState_In_SmallGame)
            {
                //小游戏，则必须自动
                autoNext = true;
            }
            else if (_bIsAutoPasume)
            {
                //自动被暂停，则不让自动
                autoNext = false;
            }
            else
            {
                autoNext = true;
            }


            if (m_SpinButton != null)
            {
                if (m_SpinButton.GetPressStatus() == UIGame18SpinButton.PressStatus.LongStatus)
                {
                    autoNext = true;
                }
            }


            if (autoNext)
            {
                if (immediate)
                {
                    // An immediate schedule falls due on the next frame; otherwise the time is
                    // realtimeSinceStartup plus AutoWaitTimeForNextStart, e.g. 100 s plus that
                    // wait. realtimeSinceStartup ignores Time.timeScale, so slowing game time does
                    // not delay the next spin.
                    _fAutoNextTime = Time.realtimeSinceStartup;
                }
                else
                {
                    _fAutoNextTime = Time.realtimeSinceStartup + CashCoveConst.AutoWaitTimeForNextStart;
                }
            }
            else
            {
                // -1 is the value Update treats as nothing scheduled.
                _fAutoNextTime = -1;
            }
        }

        /// <summary>
        /// 恢复自动
        /// </summary>
        /// <param name="immediate"></param>
        private void ResumeAuto(bool immediate)
        {
            // Clears the pause and schedules the next attempt either at once or after the normal
            // wait.
            _bIsAutoPasume = false;
            ScheduleNextAuto(immediate);
        }
        /// <summary>
        /// 暂停自动
        /// </summary>
        private void PauseAuto()
        {
            // Marks auto as paused and drops any pending schedule. The auto count is kept, so
            // ResumeAuto or RefreshGameButtons can continue it.
            _bIsAutoPasume = true;
            _fAutoNextTime = -1;
        }
        /// <summary>
        /// 设置玩家状态
        /// </summary>
        /// <param name="status"></param>
        /// <param name="sceneInfo"></param>
        private void SetPlayerStatus(CashCovePlayerState status, string sceneInfo)
        {
            // Without a player info view, the status is not even recorded.
            if (!m_PlayerInfoScp)
            {
                return;
            }
            _curPlayerStatus = status;
            switch (_curPlayerStatus)
            {
                // The init states and sitting show the common game, and the two playing states
                // also restore their saved scene from sceneInfo. OffLine only hides the player and
                // keeps the game state, and any other value changes nothing but the stored status.
                case CashCovePlayerState.enPlayerState_Init:
                case CashCovePlayerState.enPlayerState_Init2:
                    {
                        m_PlayerInfoScp.HidePlayer();
                        SetGameStatus(CashCoveGameState.enGameState_In_CommonGame);
                    }
                    break;
                case CashCovePlayerState.enPlayerState_Sit:
                    {
                        m_PlayerInfoScp.SetPlayerSit(false);
                        SetGameStatus(CashCoveGameState.enGameState_In_CommonGame);
                    }
                    break;
                case CashCovePlayerState.enPlayerState_Playing_CommonGame_Show:
                    {
                        m_PlayerInfoScp.SetPlayerSit(false);
                        SetGameStatus(CashCoveGameState.enGameState_In_CommonGame);
                        RestoreCommonGameScene(sceneInfo);//设置当前状态
                    }
                    break;
                case CashCovePlayerState.enPlayerState_Playing_Small_Game_Show:
                    {
                        m_PlayerInfoScp.SetPlayerSit(false);
                        SetGameStatus(CashCoveGameState.enGameState_In_SmallGame);
                        RestoreFreeGameScene(sceneInfo);//设置当前状态
                    }
                    break;
                case CashCovePlayerState.enPlayerState_OffLine:
                    {
                        m_PlayerInfoScp.HidePlayer();
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// 恢复普通游戏场景
        /// </summary>
        /// <param name="sceneInfo"></param>
        private void RestoreCommonGameScene(string sceneInfo)
        {
            // Restores the remaining auto count from the saved scene and resumes after the normal
            // wait; with 0 remaining, auto stays off.
            CashCoveProto.CommonGame_Show_Scene scene = JsonUtility.FromJson<CashCoveProto.CommonGame_Show_Scene>(sceneInfo);
            SetAutoTimes(scene.remaindAutoTimes);
            ResumeAuto(false);
            m_GameButtonScp.SetAutoStatus(_bIsAuto, scene.remaindAutoTimes, false);
            if (m_GameButtonScpV != null)
            {
                m_GameButtonScpV.SetAutoStatus(_bIsAuto, scene.remaindAutoTimes, false);
            }
        }

        /// <summary>
        /// 恢复免费游戏场景
        /// </summary>
        /// <param name="sceneInfo"></param>
        private void RestoreFreeGameScene(string sceneInfo)
        {
            // Restores the free-game totals. Remaining spins are total minus current, so 12 and 5
            // leave 7, and if none remain the screen goes back to the common game.
            CashCoveProto.FreeGame_Scene scene = JsonUtility.FromJson<CashCoveProto.FreeGame_Scene>(sceneInfo);
            _lCurTotalWin = scene.totalWin;
            _lFreeGameTotalWin = scene.totalWin;
            m_GameTextScp.SetFreeTimes(scene.curFreeTimes, scene.TotalFreeTimes);
            _iFreeTimes = scene.TotalFreeTimes - scene.curFreeTimes;
            _iFreeGameAllowTimes = 0;
            if (scene.TotalFreeTimes - scene.curFreeTimes <= 0)
            {
                SetGameStatus(CashCoveGameState.enGameState_In_CommonGame);
            }
        }
        /// <summary>
        /// 设置游戏状态
        /// </summary>
        /// <param name="status"></param>
        private void SetGameStatus(CashCoveGameState status)
        {
            // Hides every main and free-game panel on both layouts, including the parents of the
            // two game roots, and makes every background transparent before showing the set for
            // the new state. m_MainGameRoot, m_FreeGameRoot, m_GameButtonScp and m_SpinButton are
            // used here without null checks.
            m_MainGameRoot.SetActive(false);
            m_MainGameRoot.transform.parent.gameObject.SetActive(false);
            if (m_MainGameRootV != null)
            {
                m_MainGameRootV.SetActive(false);
                m_MainGameRootV.transform.parent.gameObject.SetActive(false);
            }
            if (m_MainGameLogo != null)
            {
                m_MainGameLogo.SetActive(false);
            }
            if (m_MainGameLogoV != null)
            {
                m_MainGameLogoV.SetActive(false);
            }
            if (m_FreeGameLogo != null)
            {
                m_FreeGameLogo.SetActive(false);
            }
            if (m_FreeGameLogoV != null)
            {
                m_FreeGameLogoV.SetActive(false);
            }
            if (m_FreeGameRoot != null)
            {
                m_FreeGameRoot.SetActive(false);
            }
            if (m_FreeGameRootV != null)
            {
                m_FreeGameRootV.SetActive(false);
            }
            if (m_FreeGameTriggerRoot != null)
            {
                m_FreeGameTriggerRoot.SetActive(false);
            }
            if (m_FreeGameTriggerRootV != null)
            {
                m_FreeGameTriggerRootV.SetActive(false);
            }
            if (m_FreeWinRoot != null)
            {
                m_FreeWinRoot.SetActive(false);
            }
            if (m_FreeWinRootV != null)
            {
                m_FreeWinRootV.SetActive(false);
            }
            if (m_MainGameBGImg != null)
            {
                m_MainGameBGImg.color = _hideBlackColor;
            }
            if (m_MainGameBGImgV != null)
            {
                m_MainGameBGImgV.color = _hideBlackColor;
            }
            if (m_FreeGameBGImg != null)
            {
                m_FreeGameBGImg.color = _hideBlackColor;
            }
            if (m_FreeGameBGImgV != null)
            {
                m_FreeGameBGImgV.color = _hideBlackColor;
            }
            _curGameStatus = status;
            switch (_curGameStatus)
            {
                // Init and the common game share the same screen and music. Any state other than
                // these and the small game leaves everything hidden.
                case CashCoveGameState.enGameState_Init:
                case CashCoveGameState.enGameState_In_CommonGame:
                    {
                        LMMonoSingleton<SoundManager>.GetInstance().ChangeBgm(CashCoveSoundType.CASHCOVE_BG_DRAGON);

                        m_MainGameRoot.SetActive(true);
                        m_MainGameRoot.transform.parent.gameObject.SetActive(true);
                        if (m_MainGameRootV != null)
                        {
                            m_MainGameRootV.SetActive(true);
                            m_MainGameRootV.transform.parent.gameObject.SetActive(true);
                        }
                        m_GameButtonScp.SetFreeGame(true);
                        if (m_GameButtonScpV != null)
                        {
                            m_GameButtonScpV.SetFreeGame(true);
                        }
                        m_SpinButton.CanActiveIt();
                        if (m_SpinButtonV != null)
                        {
                            m_SpinButtonV.CanActiveIt();
                        }
                        if (m_MainGameLogo != null)
                        {
                            m_MainGameLogo.SetActive(true);
                            m_MainGameLogo.transform.localScale = Vector3.one;
                        }

                        if (m_MainGameLogoV != null)
                        {
                            m_MainGameLogoV.SetActive(true);
                            m_MainGameLogoV.transform.localScale = Vector3.one;
                        }

                        if (m_MainGameBGImg != null)
                        {
                            m_MainGameBGImg.color = _showColor;
                        }
                        if (m_MainGameBGImgV != null)
                        {
                            m_MainGameBGImgV.color = _showColor;
                        }
                    }
                    break;
                case CashCoveGameState.enGameState_In_SmallGame:
                    {
                        // Entering the small game also re-initialises both multiplier displays and
                        // makes the free background fully visible.
                        LMMonoSingleton<SoundManager>.GetInstance().ChangeBgm(CashCoveSoundType.CASHCOVE_BG_FREEGAME);

                        m_FreeGameRoot.SetActive(true);
                        m_FreeGameRoot.transform.parent.gameObject.SetActive(true);
                        if (m_FreeGameRootV != null)
                        {
                            m_FreeGameRootV.SetActive(true);
                            m_FreeGameRootV.transform.parent.gameObject.SetActive(true);
                        }
                        m_GameButtonScp.SetFreeGame(false);
                        if (m_GameButtonScpV != null)
                        {
                            m_GameButtonScpV.SetFreeGame(false);
                        }
                        if (m_FreeGameLogo != null)
                        {
                            m_FreeGameLogo.SetActive(true);
                            m_FreeGameLogo.transform.localScale = Vector3.one;
                        }
                        if (m_FreeGameLogoV != null)
                        {
                            m_FreeGameLogoV.SetActive(true);
                            m_FreeGameLogoV.transform.localScale = Vector3.one;
                        }

                        if (m_TextForMultiplierScp != null)
                        {
                            m_TextForMultiplierScp.Init();
                        }
                        if (m_TextForMultiplierScpV != null)
                        {
                            m_TextForMultiplierScpV.Init();
                        }


                        if (m_FreeGameBGImg != null)
                        {
                            m_FreeGameBGImg.color = _showColor;
                        }
                        if (m_FreeGameBGImgV != null)
                        {
                            m_FreeGameBGImgV.color = _showColor;
                        }
                    }
                    break;

                default:
                    break;
            }
        }
        /// <summary>
        /// 请求房间数据处理！初始化房间信息
        /// </summary>
        private void InitRoom()
        {
            // Rebuilds the whole room from the cached room-enter body; MyStart and
            // OnReconnectGameServer call it. It resets the local spin state, decides whether this
            // client is the player and sets up texts and buttons. It then restores the saved
            // player scene and replays the last sub-message, in that order, so the replay lands on
            // top of the restored state.
            ClientProto.SC_CMD_ROOM_ENTER_body cMD_ROOM_ENTER_Body = LMMonoSingleton<LobbyManager>.GetInstance().GetRoomEnterBody();
            if (cMD_ROOM_ENTER_Body == null)
            {
                return;
            }
            //初始化房间信息

            ClearAll();

            ClientProto.FixRoomInfo roominfo = cMD_ROOM_ENTER_Body.roomInfo;
            if (roominfo == null)
            {
                Debug.LogError("RoomInfo is null !!");
            }

            string roomPrivate = roominfo.fixRoomPrivate;
            if (roomPrivate == null)
            {
                Debug.LogError("fixRoomPrivate is null!!");
            }


            CashCoveProto.TableInfo tableInfo = JsonUtility.FromJson<CashCoveProto.TableInfo>(roomPrivate);
            // The client counts as the player unless the first listed member is another account;
            // an empty member list leaves it as the player.
            _bIsMyPlayNow = true;
            LogicSeq = tableInfo.logicSeq;

            // A roomType of 0 is treated as 1 so room-unit divisions stay valid. betCnt is ten
            // times the bet, so 30 gives 3.0.
            _roomType = tableInfo.roomType == 0 ? 1 : tableInfo.roomType;
            _iLineCount = 1;
            _iBetCount = tableInfo.betCnt / 10.0f;
            IsScrolling = false;
            _bIsFreeGameWill = false;
            _bIsAutoPasume = false;
            _lFreeGameTotalWin = 0;
            _fLocalResendOrRecetStartTime = -1;
            _iBetAray = tableInfo.betArry;
            _lLastServerTimestamp = tableInfo.curTimestamp;

            //显示头像
            if (cMD_ROOM_ENTER_Body.memberlist.Length > 0)
            {
                m_PlayerInfoScp.SetPlayerInfo(cMD_ROOM_ENTER_Body.memberlist[0].icon, tableInfo.curJetton, cMD_ROOM_ENTER_Body.memberlist[0].name);
                if (cMD_ROOM_ENTER_Body.memberlist[0].id.CompareTo(LMMonoSingleton<LoginManager>.GetInstance().GetAccountBaseInfo().id) != 0)
                {
                    _bIsMyPlayNow = false;
                }
            }
            SetMyPlayNow(_bIsMyPlayNow);

            m_GameTextScp.SetPeriode(tableInfo.gameUniqueId.ToString());
            m_GameTextScp.SetRoomId(roominfo.roomId);
            long tscore = System.Convert.ToInt64(_iBetCount * _iLineCount);
            m_GameTextScp.SetTotalBet(tscore);
            m_GameTextScp.SetWinMoney(0);
            //当前滚动状态赋值
            SetGameStatus((CashCoveGameState)tableInfo.gameStatus);

            //设置自动，押注横向按钮状态 
            m_GameButtonScp.EnableGameButton(true);
            // The buttons start with auto off; SetAutoTimes(0) below matches this before
            // SetPlayerStatus can restore a saved count.
            m_GameButtonScp.SetAutoStatus(false, 0, false);
            m_GameButtonScp.OnBetChange();
            //设置下注额列表
            m_GameButtonScp.SetBetArray(tableInfo.betArry);
            if (m_GameButtonScpV != null)
            {
                m_GameButtonScpV.EnableGameButton(true);
                m_GameButtonScpV.SetAutoStatus(false, 0, false);
                m_GameButtonScpV.OnBetChange();

                //设置下注额列表
                m_GameButtonScpV.SetBetArray(tableInfo.betArry);
            }
            //设置自动次数设置
            SetAutoTimes(0);

            m_GameTextScp.SetWinType(1);
            m_GameTextScp.SetBetAndLine(_iBetCount, _iLineCount);

            //中途断开时的玩家状态
            SetPlayerStatus((CashCovePlayerState)tableInfo.playerState, tableInfo.sceneInfo);


            //中途断开后跟来的最后一条消息
            ProcessLastMessage(tableInfo.lastSubMessage);
            //设置房间提示
            GameObject page = UIManager.OpenPage(UIManager.S_BIRDS_PARTY_RULE, false);
            if (page != null)
            {
                UITipsPage tips = page.GetComponent<UITipsPage>();
                if (tips != null)
                {
                    // The localized room tip is formatted with 1 and RoomType as its arguments.
                    string tipsText = string.Format(LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_EVROLIA_OPEN_ROOM_TIPS), 1, RoomType);
                    tips.OpenTipsPage(tipsText, 2);
                }
            }
        }

        /// <summary>
        /// 返回大厅
        /// </summary>
        private void ReturnToHome()
        {
            // Leaves only while the current state is CStateGame, so calls after the first switch
            // do nothing. The stored kick reason goes to the lobby through getTitleStr.
            if (CoreEntry.GetCurStateName() == "CStateGame")
            {
                CoreEntry.ChangeState("CStateHome", false);
                LMMonoSingleton<LobbyManager>.GetInstance().SetBackReason(GameManager.getTitleStr(_sKnickReason));
            }
        }
        /// <summary>
        /// 发送协议后序列号递增
        /// </summary>
        private void IncreaseLogicSeq()
        {
            // Called after each request that is sequence-checked: spin, free spin, bet change and
            // auto times. Each such request moves LogicSeq up by one, e.g. 7 to 8, before
            // CheckLogicSeq compares the reply.
            LogicSeq = LogicSeq + 1;
        }
        /// <summary>
        /// 设置自动次数
        /// </summary>
        /// <param name="times"></param>
        private void SetAutoTimes(int times)
        {
            // A count of zero or less switches auto off and stores 0. Since only this method
            // writes these fields, _bIsAuto is true exactly when _iAutoTimes is positive.
            if (times <= 0)
            {
                _bIsAuto = false;
                _iAutoTimes = 0;
            }
            else
            {
                _bIsAuto = true;
                _iAutoTimes = times;
            }
        }

        /// <summary>
        /// 游戏开始按清空相关数量为0
        /// </summary>
        private void ClearAll()
        {
            // Stops both free-game coroutines, hides the last win, resets the reels, animations
            // and multipliers, and kills queued tweens. Counts and flags are left alone. It runs
            // at the start of each spin result and around the free-game transitions.
            if (_freeGameTriggerCor != null)
            {
                StopCoroutine(_freeGameTriggerCor);
            }
            _freeGameTriggerCor = null;
            if (_freeGameWinCor != null)
            {
                StopCoroutine(_freeGameWinCor);
            }
            _freeGameWinCor = null;
            if (m_GameTextScp != null)
            {
                m_GameTextScp.HideOneWin();
            }
            if (m_ScrollWhirlScp != null)
            {
                m_ScrollWhirlScp.ResetScroll();
            }
            if (m_FrameAniScp != null)
            {
                m_FrameAniScp.StopAllAni();
            }
            if (m_FrameAniScpV != null)
            {
                m_FrameAniScpV.StopAllAni();
            }
            if (m_TextForMultiplierScp != null)
            {
                m_TextForMultiplierScp.ResetMultiplier();
            }
            if (m_TextForMultiplierScpV != null)
            {
                m_TextForMultiplierScpV.ResetMultiplier();
            }

            if (_freeGameLst != null)
            {
                foreach (Tweener tw in _freeGameLst)
                {
                    TweenExtensions.Kill(tw);
                }
                _freeGameLst.Clear();
            }
        }

        /// <summary>
        /// FreeGame结束动画
        /// </summary>
        private void StartFreeGameOver()
        {
            // Clears the pending-trigger flag and restarts the ending routine, so only one ending
            // runs at a time.
            _bIsFreeGameWill = false;
            if (_freeGameWinCor != null)
            {
                StopCoroutine(_freeGameWinCor);
            }
            _freeGameWinCor = StartCoroutine(FreeGameOverRoutine());
        }

        /// <summary>
        /// FreeGame触发动画
        /// </summary>
        private void StartFreeGameTrigger(bool bSetFreeTimes)
        {
            // Restarts the intro routine so only one runs at a time; the stored handle lets
            // ClearAll stop it.
            if (_freeGameTriggerCor != null)
            {
                StopCoroutine(_freeGameTriggerCor);
            }
            _freeGameTriggerCor = StartCoroutine(FreeGameTriggerRoutine(bSetFreeTimes));
        }
        #endregion
        #region Other Method
        /// <summary>
        /// 资源加载完成 
        /// </summary>
        internal void MyStart()
        {
            // First-frame setup. The scroll controller's events are subscribed and GameId is set
            // before InitRoom, because InitRoom may replay a message that starts a scroll, and
            // ProcessLastMessage compares against GameId.
            LMMonoSingleton<SoundManager>.GetInstance().PlayBgm(CashCoveSoundType.CASHCOVE_BG_DRAGON);

            _bKnickFromServerForGetoutAfterScroll = false;

            if (m_GameButtonScp != null)
            {
                m_GameButtonScp.MyStart();
            }
            if (m_GameButtonScpV != null)
            {
                m_GameButtonScpV.MyStart();
            }
            if (m_ScrollWhirlScp != null)
            {
                m_ScrollWhirlScp.MyStart();
            }
            if (m_SpinButton != null)
            {
                m_SpinButton.Init(this);
            }

            if (m_SpinButtonV != null)
            {
                m_SpinButtonV.Init(this);
            }
            if (m_ScrollWhirlScp != null)
            {
                m_ScrollWhirlScp.onScrollStatusChangeEvent += OnScrollStatusChange;
                m_ScrollWhirlScp.onScrollWinEvent += OnScrollWin;
                m_ScrollWhirlScp.onPlayScrollAniEvent += PlayScrollAni;
                m_ScrollWhirlScp.onPlaySound += PlaySound;
                m_ScrollWhirlScp.onStopSound += StopSound;
                m_ScrollWhirlScp.onStopFrameAniEvent += StopFrameAni;
            }


            // GameId goes with every request and filters replayed messages.
            GameId = "18";


            // The lobby's info queue is emptied on entering the game.
            LMMonoSingleton<LobbyManager>.GetInstance().GetInfoQueues().Clear();


            //注册监听函数

            LMMonoSingleton<GlobalEventNotify>.GetInstance().AddEventListener((int)GlobalEventNotify.enNotify.enGameNotify_GameMsg, OnSubGameMessage);
            SlotGameMessage.Register();

            //进入房间协议返回监听
            LMMonoSingleton<GlobalEventNotify>.GetInstance().AddEventListener((int)GlobalEventNotify.enNotify.enGameNotify_ReConnect, OnReconnectGameServer);

            // m_RuleRoot is null on a fresh start, so this has no effect then.
            CloseRule();

            //请求进入房间
            InitRoom();




            //清空历史显示
            m_GameTextScp.SetHistory(string.Empty);
            if (m_WhrilScp != null)
            {
                m_WhrilScp.AddModeListener(OnWhirlSpinSoundStatus);

            }
        }
        /// <summary>
        /// 设置我的游戏
        /// </summary>
        /// <param name="isMyPlayNow"></param>
        internal void SetMyPlayNow(bool isMyPlayNow)
        {
            // Switches the UI between player and viewer. The bet and free-game panels show for the
            // player and the viewer panels for a viewer, and the game buttons become interactable
            // only for the player.
            _bIsMyPlayNow = isMyPlayNow;

            if (m_PlayerInfoScp != null)
            {
                m_PlayerInfoScp.SetMyPlayerFlag(_bIsMyPlayNow);
            }
            if (m_PlayerHaveMainGameBetRoot != null)
            {
                m_PlayerHaveMainGameBetRoot.SetActive(_bIsMyPlayNow);
            }
            if (m_PlayerHaveMainGameBetRootV != null)
            {
                m_PlayerHaveMainGameBetRootV.SetActive(_bIsMyPlayNow);
            }
            if (m_PlayerHaveFreeGameRoot != null)
            {
                m_PlayerHaveFreeGameRoot.SetActive(_bIsMyPlayNow);
            }
            if (m_PlayerHaveFreeGameRootV != null)
            {
                m_PlayerHaveFreeGameRootV.SetActive(_bIsMyPlayNow);
            }
            if (m_ViewRootGo != null)
            {
                m_ViewRootGo.SetActive(!_bIsMyPlayNow);
            }
            if (m_ViewRootGoV != null)
            {
                m_ViewRootGoV.SetActive(!_bIsMyPlayNow);
            }

            if (m_GameButtonScp != null)
            {
                if (isMyPlayNow)
                {
                    m_GameButtonScp.ShowPlayerButtons();
                    if (m_GameButtonScpV != null)
                    {
                        m_GameButtonScpV.ShowPlayerButtons();
                    }
                }
                else
                {
                    m_GameButtonScp.ShowViewerButtons();
                    if (m_GameButtonScpV != null)
                    {
                        m_GameButtonScpV.ShowViewerButtons();
                    }
                }
                m_GameButtonScp.SetButtonInteractable(isMyPlayNow);
            }
            if (m_GameButtonScpV != null)
            {
                m_GameButtonScpV.SetButtonInteractable(isMyPlayNow);
            }
        }
        /// <summary>
        /// 清空并回到普通游戏
        /// </summary>
        internal void ResetToCommonGame()
        {
            // Returns straight to the common game screen after clearing the reels, animations and
            // coroutines.
            ClearAll();
            SetGameStatus(CashCoveGameState.enGameState_In_CommonGame);
        }
        /// <summary>
        /// 下注额升降
        /// dir==-1降，dir==1升
        /// </summary>
        internal void ChangeBetStep(int rev)
        {
            // Moves the bet one step through the server's bet list and sends it; the local bet
            // changes only when OnChangeBet receives the broadcast. rev is the step: -1 goes down
            // and 1 goes up.
            if (!_bIsMyPlayNow)
            {
                return;
            }
            //当前小游戏状态不让改变下注
            if (_curGameStatus == CashCoveGameState.enGameState_In_SmallGame)
            {
                // In the free game nothing is sent; the buttons' OnBetChange is called so they
                // show the unchanged bet.
                m_GameButtonScp.OnBetChange();
                if (m_GameButtonScpV != null)
                {
                    m_GameButtonScpV.OnBetChange();
                }
                return;
            }
            // CanSpin also requires the player role, the init or common state and idle reels.
            if (!CanSpin())
            {
                return;
            }

            int iIndex = 0;
            // The current bet is found by comparing _iBetCount × 10 with the list: with [10,20,50]
            // and a bet of 2.0, index 1 matches and rev 1 picks 50. Steps past either end wrap, so
            // up from 50 gives 10 and down from 10 gives 50. A bet not in the list leaves the
            // index at 0 and sends the first entry.
            for (int i = 0; i < _iBetAray.Length; i++)
            {
                if (System.Convert.ToInt64(_iBetCount * 10) == _iBetAray[i])
                {
                    iIndex = i + rev;
                    break;
                }
            }
            if (iIndex < 0)
            {
                iIndex = _iBetAray.Length - 1;
            }
            if (iIndex >= _iBetAray.Length)
            {
                iIndex = 0;
            }

            CashCoveProto.CS_SUBS_BROAD_CHANGE_BET up = new CashCoveProto.CS_SUBS_BROAD_CHANGE_BET()
            {
                bet = _iBetAray[iIndex]
            };

            string data = JsonUtility.ToJson(up);
            UIManager.SendToServerCommonEvent(S2C_MSG_CMD.CMD_GAME_MESSAGE, GameId, (int)CashCoveSubCmd.SUBS_BROAD_CHANGE_BET, data);
            //发送协议增加序号检查机制
            IncreaseLogicSeq();
        }

        /// <summary>
        /// 按下标设置下注额
        /// </summary>
        /// <param name="index"></param>
        internal void ChangeBetByIndex(int index)
        {
            // Sends the bet at the given index of the server's list. Nothing is sent before
            // InitRoom has supplied the list or during the free game.
            if (!_bIsMyPlayNow)
            {
                return;
            }
            //如果之前没有收到进入房间的服务器数据，则不让操作
            if (_iBetAray == null)
            {
                return;
            }
            //当前小游戏状态不让改变下注
            if (_curGameStatus == CashCoveGameState.enGameState_In_SmallGame)
            {
                m_GameButtonScp.OnBetChange();
                if (m_GameButtonScpV != null)
                {
                    m_GameButtonScpV.OnBetChange();
                }
                return;
            }
            CashCoveProto.CS_SUBS_BROAD_CHANGE_BET up = new CashCoveProto.CS_SUBS_BROAD_CHANGE_BET()
            {
                bet = _iBetAray[index]
            };
            string data = JsonUtility.ToJson(up);
            UIManager.SendToServerCommonEvent(S2C_MSG_CMD.CMD_GAME_MESSAGE, GameId, (int)CashCoveSubCmd.SUBS_BROAD_CHANGE_BET, data);
            //发送协议增加序号检查机制
            IncreaseLogicSeq();
        }
        /// <summary>
        /// 设置自动游戏的次数
        /// </summary>
        /// <param name="times"></param>
        internal void SendAutoTimes(int times)
        {
            // Asks the server for an auto count; the local state changes only when OnSetAutoTimes
            // receives the confirmation. Viewers cannot send it.
            if (!_bIsMyPlayNow)
            {
                return;
            }
            CashCoveProto.CS_SUBS_SET_AUTO_TIMES up = new CashCoveProto.CS_SUBS_SET_AUTO_TIMES()
            {
                autoTimes = times
            };
            string data = JsonUtility.ToJson(up);
            UIManager.SendToServerCommonEvent(S2C_MSG_CMD.CMD_GAME_MESSAGE, GameId, (int)CashCoveSubCmd.SUBS_SET_AUTO_TIMES, data);
            //发送协议增加序号检查机制
            IncreaseLogicSeq();
        }
        /// <summary>
        /// 取消自动
        /// </summary>
        internal void CancelAuto()
        {
            // Turns auto off locally at once, so a spin already scheduled in Update no longer
            // counts as auto, then tells the server 0.
            SetAutoTimes(0);
            m_GameButtonScp.EnableGameButton(true);
            if (m_GameButtonScpV != null)
            {
                m_GameButtonScpV.EnableGameButton(true);
            }


            SendAutoTimes(0);
        }
        /// <summary>
        /// 横向按钮不可用
        /// </summary>
        internal void LockGameButtons()
        {
            // Disables both button rows; RefreshGameButtons or OnSetAutoTimes enables them again.
            m_GameButtonScp.EnableGameButton(false);
            if (m_GameButtonScpV != null)
            {
                m_GameButtonScpV.EnableGameButton(false);
            }
        }
        /// <summary>
        /// 设置自动，押注横向按钮状态 
        /// </summary>
        internal void RefreshGameButtons()
        {
            // Re-enables both button rows. When auto spins remain, it resumes auto after the
            // normal wait, and a held spin button also schedules the next spin.
            m_GameButtonScp.EnableGameButton(true);
            m_GameButtonScp.SetAutoStatus(_bIsAuto, _iAutoTimes, false);
            if (m_GameButtonScpV != null)
            {
                m_GameButtonScpV.EnableGameButton(true);
                m_GameButtonScpV.SetAutoStatus(_bIsAuto, _iAutoTimes, false);
            }
            if (_iAutoTimes > 0)
            {
                ResumeAuto(false);
            }

            if (m_SpinButton != null)
            {
                if (m_SpinButton.GetPressStatus() == UIGame18SpinButton.PressStatus.LongStatus)
                {
                    ScheduleNextAuto(false);
                }
            }


        }
        /// <summary>
        /// 用户暂停自动
        /// </summary>
        internal void PauseAutoPlay()
        {
            // While auto is running, this pauses it and shows auto as off while keeping the count.
            // With auto already paused or no count, it disables the buttons instead.
            if (!_bIsAutoPasume && _iAutoTimes != 0)
            {
                PauseAuto();
                m_GameButtonScp.SetAutoStatus(false, _iAutoTimes, false);
                if (m_GameButtonScpV != null)
                {
                    m_GameButtonScpV.SetAutoStatus(false, _iAutoTimes, false);
                }
            }
            else
            {
                m_GameButtonScp.EnableGameButton(false);
                if (m_GameButtonScpV != null)
                {
                    m_GameButtonScpV.EnableGameButton(false);
                }
            }
        }
        /// <summary>
        /// 处理某状态下是否允许滚动
        /// </summary>
        /// <returns></returns>
        internal bool CanSpin()
        {
            // True only for the player, in the init or common game state, with the reels in their
            // default status.
            bool ret = false;
            if (!IsMyPlayNow)
            {
                return false;
            }
            if (CurGameStatus == CashCoveGameState.enGameState_Init || CurGameStatus == CashCoveGameState.enGameState_In_CommonGame)
            {
                if (m_ScrollWhirlScp.GetStatus() == UIGame18ScrollWhirlScp.ScrollStatus.Defalut)
                {
                    ret = true;
                }
            }
            return ret;

        }
        /// <summary>
        /// 发送开始请求
        /// </summary>
        internal bool StartSpin()
        {
            // Sends a spin request and returns whether it was sent. It refuses for viewers, while
            // the reels are busy, and while a free-game trigger is pending.
            if (!_bIsMyPlayNow)
            {
                return false;
            }

            if (IsScrolling)
            {
                return false;
            }

            if (_bIsFreeGameWill)
            {
                return false;
            }


            //金币不足 警告
            if (!m_PlayerInfoScp.TryCost(System.Convert.ToInt64(_iBetCount * _iLineCount * RoomType)))
            {
                // TryCost is given bet × lines × RoomType, e.g. 5 × 1 × 2 = 10. If it fails during
                // auto, auto is cancelled with the server; a manual spin shows the coin-shortage
                // tip instead.
                if (_bIsAuto)//当前正在进行自动处理的
                {
                    CancelAuto();
                }
                else
                {
                    ShowTips(LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_EVROLIA_TIPS_COIN_SHORTAGE));
                }
                return false;
            }


            // The request carries the bet times ten, so 5.0 becomes 50, the scale OnGameStart
            // divides by.
            CashCoveProto.CS_SUBS_GAME_START up = new CashCoveProto.CS_SUBS_GAME_START()
            {
                iBet = System.Convert.ToInt32(_iBetCount * 10),
                bIsAuto = _bIsAuto
            };
            string data = JsonUtility.ToJson(up);
            UIManager.SendToServerCommonEvent(S2C_MSG_CMD.CMD_GAME_MESSAGE, GameId, (int)CashCoveSubCmd.SUBS_GAME_START, data);
            //发送协议增加序号检查机制
            IncreaseLogicSeq();

            if (!_bIsAuto)
            {
                m_GameButtonScp.SetSpinClicked();
                if (m_GameButtonScpV != null)
                {
                    m_GameButtonScpV.SetSpinClicked();
                }
            }
            // Starts the reply wait. Update blocks further auto attempts until a start reply
            // clears it, and discards schedules once ResendTimeOut has passed.
            _fLocalResendOrRecetStartTime = Time.realtimeSinceStartup + CashCoveConst.ResendTimeOut;
            return true;
        }
        /// <summary>
        /// 发送免费游戏开始请求
        /// </summary>
        internal void StartFreeSpin()
        {
            // Requests the next free spin with an empty start body under the small-game
            // sub-command. It needs the player role, idle reels and at least one remaining free
            // spin, and it starts the same reply wait as StartSpin.
            if (!_bIsMyPlayNow)
            {
                return;
            }
            if (IsScrolling)
            {
                return;
            }
            if (_iFreeTimes <= 0)
            {
                return;
            }
            CashCoveProto.CS_SUBS_GAME_START up = new CashCoveProto.CS_SUBS_GAME_START();
            string data = JsonUtility.ToJson(up);
            UIManager.SendToServerCommonEvent(S2C_MSG_CMD.CMD_GAME_MESSAGE, GameId, (int)CashCoveSubCmd.SUBS_GAME_SMALLGAME_START, data);
            //发送协议增加序号检查机制
            IncreaseLogicSeq();
            _fLocalResendOrRecetStartTime = Time.realtimeSinceStartup + CashCoveConst.ResendTimeOut;
        }
        /// <summary>
        /// 请求刷新余额
        /// </summary>
        internal void RequestRefreshBalance()
        {
            // Sends an empty balance body under sub-command 17; the reply reaches OnRefreshBalance
            // through the case of the same number.
            CashCoveProto.SC_SUBS_REFRESH_BALANCE up = new CashCoveProto.SC_SUBS_REFRESH_BALANCE();
            string data = JsonUtility.ToJson(up);
            int subCmd = 17;
            UIManager.SendToServerCommonEvent(S2C_MSG_CMD.CMD_GAME_MESSAGE, GameId, subCmd, data);
        }
        /// <summary>
        /// 通知服务器停止滚动
        /// </summary>
        internal void SendStopScroll()
        {
            // Sends sub-command 18 with an empty auto-times body; OnSpinButtonClick calls this
            // only for the player when the reels are stopped by hand.
            CashCoveProto.CS_SUBS_SET_AUTO_TIMES up = new CashCoveProto.CS_SUBS_SET_AUTO_TIMES();
            string data = JsonUtility.ToJson(up);
            int subCmd = 18;
            UIManager.SendToServerCommonEvent(S2C_MSG_CMD.CMD_GAME_MESSAGE, GameId, subCmd, data);
        }
        /// <summary>
        /// Spin按钮点击处理
        /// </summary>
        internal void OnSpinButtonClick()
        {
            // One button with four actions, chosen by the reel status. An idle reel in the common
            // game starts a spin and locks both buttons if the request was sent. Scrolling stops
            // the reels and, in the free game, resets the multipliers; ScrollEnd skips the end of
            // the scroll; Settlement stops the animations and skips the settlement. The
            // CanNotClick check applies only to starting a spin.
            if (m_ScrollWhirlScp.GetStatus() == UIGame18ScrollWhirlScp.ScrollStatus.Defalut && CurGameStatus == CashCoveGameState.enGameState_In_CommonGame && m_SpinButton.GetBtnStatus() != UIGame18SpinButton.ButtonStatus.CanNotClick)
            {
                if (StartSpin())
                {
                    m_SpinButton.SetStatus(UIGame18SpinButton.ButtonStatus.CanNotClick);
                    if (m_SpinButtonV != null)
                    {
                        m_SpinButtonV.SetStatus(UIGame18SpinButton.ButtonStatus.CanNotClick);
                    }
                }
            }
            else if (m_ScrollWhirlScp.GetStatus() == UIGame18ScrollWhirlScp.ScrollStatus.Scrolling)
            {
                if (m_ScrollWhirlScp != null)
                {
                    m_ScrollWhirlScp.StopScroll();
                }
                if (IsMyPlayNow)
                {
                    SendStopScroll();
                }
                if (CurGameStatus == CashCoveGameState.enGameState_In_SmallGame)
                {
                    if (m_TextForMultiplierScp != null)
                    {
                        m_TextForMultiplierScp.ResetMultiplier();
                    }
                    if (m_TextForMultiplierScpV != null)
                    {
                        m_TextForMultiplierScpV.ResetMultiplier();
                    }
                }
            }
            else if (m_ScrollWhirlScp.GetStatus() == UIGame18ScrollWhirlScp.ScrollStatus.ScrollEnd)
            {
                if (m_ScrollWhirlScp != null)
                {
                    m_ScrollWhirlScp.SkipScrollEnd();
                }
            }
            else if (m_ScrollWhirlScp.GetStatus() == UIGame18ScrollWhirlScp.ScrollStatus.Settlement)
            {
                if (m_FrameAniScp != null)
                {
                    m_FrameAniScp.StopAllAni();
                }
                if (m_FrameAniScpV != null)
                {
                    m_FrameAniScpV.StopAllAni();
                }
                if (m_ScrollWhirlScp != null)
                {
                    m_ScrollWhirlScp.SkipSettlement();
                }
            }
        }
        /// <summary>
        /// 触发Spin
        /// </summary>
        internal void TriggerSpin()
        {
            // Forwards to OnSpinButtonClick unchanged.
            OnSpinButtonClick();
        }
        /// <summary>
        /// Spin按钮长按状态改变
        /// </summary>
        /// <param name="status"></param>
        internal void OnSpinButtonStatusChange(UIGame18SpinButton.PressStatus status)
        {
            // Only the common game reacts. Both buttons show the new press status, and a long
            // press sends a spin at once; later spins while the button is held come from
            // ScheduleNextAuto and Update's long-press branch.
            if (_curGameStatus == CashCoveGameState.enGameState_In_CommonGame)
            {
                if (m_SpinButton != null)
                {
                    m_SpinButton.SetSpinStatus(status);
                }
                if (m_SpinButtonV != null)
                {
                    m_SpinButtonV.SetSpinStatus(status);
                }
                if (status == UIGame18SpinButton.PressStatus.LongStatus)
                {
                    StartSpin();
                }
            }
        }
        /// <summary>
        ///  打开规则界面
        /// </summary>
        internal void OpenRule()
        {
            // Reactivates the rule page if it was opened before; otherwise it opens the page and
            // keeps the handle for CloseRule.
            if (m_RuleRoot != null)
            {
                //已经存在了，只是不显示，则重新显示
                m_RuleRoot.SetActive(true);
                return;
            }

            m_RuleRoot = UIManager.OpenPage(UIManager.S_CASH_COVE_RULE_VERTICAL, false);
        }
        /// <summary>
        /// 关闭规则界面
        /// </summary>
        internal void CloseRule()
        {
            // Removes the page and forgets the handle, so the next OpenRule opens a new page.
            if (m_RuleRoot != null)
            {
                UIManager.RemovePageByName(UIManager.S_CASH_COVE_RULE_VERTICAL);
                m_RuleRoot = null;
            }
        }
        /// <summary>
        /// 播放大奖声音
        /// </summary>
        internal void PlayWinSound(string rfj)
        {
            // Plays the big-win sound only when the text parses as an integer from 0 to 4
            // inclusive: "3" plays, while "5" or non-numeric text does nothing.
            int ixIndex = -1;

            if (int.TryParse(rfj, out ixIndex) && 0 <= ixIndex && ixIndex <= 4)
            {
                LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(CashCoveSoundType.CASHCOVE_WIN_MASSIVE);
            }
        }
        /// <summary>
        /// 停止帧动画
        /// </summary>
        internal void StopFrameAni()
        {
            // Bound to the scroll controller's onStopFrameAniEvent in MyStart; it stops the
            // animations on both layouts.
            if (m_FrameAniScp != null)
            {
                m_FrameAniScp.StopAllAni();
            }
            if (m_FrameAniScpV != null)
            {
                m_FrameAniScpV.StopAllAni();
            }
        }
        /// <summary>
        /// 播放最终帧
        /// </summary>
        internal void PlayFrameAniEnd()
        {
            // Plays the big-win animation on each assigned layout.
            if (m_FrameAniScp != null)
            {
                m_FrameAniScp.PlayBigWin();
            }
            if (m_FrameAniScpV != null)
            {
                m_FrameAniScpV.PlayBigWin();
            }

        }
        /// <summary>
        /// 停止播放
        /// </summary>
        internal void StopFrameAniLoop()
        {
            // Stops only the looping animations on each assigned layout.
            if (m_FrameAniScp != null)
            {
                m_FrameAniScp.StopLoopAni();
            }
            if (m_FrameAniScpV != null)
            {
                m_FrameAniScpV.StopLoopAni();
            }

        }
        /// <summary>
        /// 显示提示
        /// </summary>
        /// <param name="text"></param>
        internal void ShowTips(string text)
        {
            // Uses the same tips page as the room tip in InitRoom, passing 1 where InitRoom passes
            // 2.
            GameObject page = UIManager.OpenPage(UIManager.S_BIRDS_PARTY_RULE, false);
            if (page != null)
            {
                UITipsPage tips = page.GetComponent<UITipsPage>();
                if (tips != null)
                {
                    tips.OpenTipsPage(text, 1);
                }
            }
        }
        #endregion
        #region tools
        /// <summary>
        /// 分解SymbolInfo[]
        /// </summary>
        /// <param name="symbols"></param>
        /// <returns></returns>
        private string[,] ParseSymbols(CashCoveProto.SymbolInfo[] symbols)
        {
            // Builds a 5 × 3 grid indexed [posX, posY], so a symbol at posX 2, posY 1 goes to
            // result[2,1]. Entries with a null symbol or an out-of-range position are skipped and
            // their cells stay null, and a later entry at the same position overwrites an earlier
            // one.
            if (symbols == null)
            {
                return null;
            }
            string[,] result = new string[5, 3];
            for (int i = 0; i < symbols.Length; ++i)
            {
                //0<=X<5;0<=Y<3,超出范围则不处理
                if (symbols[i].Symbol != null && (0 <= symbols[i].posX && symbols[i].posX < 5 && 0 <= symbols[i].posY && symbols[i].posY < 3))
                {
                    result[symbols[i].posX, symbols[i].posY] = symbols[i].Symbol;
                }
            }
            return result;
        }
        /// <summary>
        /// 把SymbolInfo[]转成文字
        /// </summary>
        /// <param name="symbols"></param>
        /// <returns></returns>
        private string FormatSymbols(CashCoveProto.SymbolInfo[] symbols)
        {
            // Writes the first entry's symbol once, followed by each entry's row in parentheses,
            // so three entries of symbol A on rows 0, 1 and 2 give "A(0)(1)(2)". A null array
            // gives an empty string.
            StringBuilder ret = new StringBuilder();
            if (symbols != null)
            {
                ret.Append(symbols[0].Symbol);
                for (int i = 0; i < symbols.Length; ++i)
                {
                    ret.Append(string.Format("({0})", symbols[i].posY));
                }
            }
            return ret.ToString();
        }
        /// <summary>
        /// 计算中奖线总赢分
        /// </summary>
        /// <param name="ret"></param>
        /// <param name="times"></param>
        /// <returns></returns>
        private long CalcWinScore(CashCoveProto.winPayLine[] ret, int times)
        {
            // Sums the line wins in room units, each converted by ShowForCoinMoney: winScore 100
            // at a bet of 5 with RoomType 2 passes 100 × 5 ÷ 25 ÷ 2 = 10. A null array gives a
            // total of 0.
            long total = 0;
            if (ret != null)
            {
                for (int i = 0; i < ret.Length; ++i)
                {
                    total += CashCoveConst.ShowForCoinMoney(ret[i].winScore * BetCount / 25.0f / RoomType);
                }
            }
            // The sum is scaled back up by times and RoomType: a total of 10 with times 3 and
            // RoomType 2 passes 60 to ShowForCoinMoney.
            return CashCoveConst.ShowForCoinMoney(total * times * RoomType);
        }
        #endregion
    }
}
