/*
 * Runs the single-seat slot table screen. It builds local state from the room's table info at
 * start and on reconnect. It sends start, bet-change, auto-count, hold-reel and balance requests
 * to the server as JSON sub-commands, and applies the replies to the reel, button, text,
 * player-info and frame-animation components, most of which exist in a landscape and a portrait
 * copy. Start, bet-change and auto-count requests each raise a local logic sequence, and each
 * reply that carries a sequence is checked against it; a reply too far off triggers a game revert
 * instead of being applied. The reel component reports its status changes and each round's final
 * win through events hooked in MyStart and unhooked in OnDestroy. Those callbacks clear the
 * started flag and schedule the next automatic round, which Update sends only when no round runs
 * and no start reply is pending.
 */
using System.Text;
using UnityEngine;

namespace Game19
{
    /// <summary>
    /// 赌城夺宝 界面
    /// </summary>
    internal sealed class UIGame19Root : MonoBehaviour
    {
        /// <summary>
        /// Set in Awake and cleared in OnDestroy, so GetInstance returns null before this component
        /// wakes and after it is destroyed.
        /// </summary>
        static UIGame19Root _instance = null;

        /// <summary>
        /// Used only to hook OnWhirlModeChange in MyStart and unhook it in OnDestroy.
        /// </summary>
        [SerializeField]
        private UIWhirlScp m_WhrilScp;
        [Space(10)]
        [SerializeField]
        private UIGame19PlayerInfo m_PlayerInfoScp;
        /// <summary>
        /// Landscape button panel. Unlike its portrait copy, most methods call it without a null
        /// check, so it must be assigned in the scene.
        /// </summary>
        [SerializeField]
        private UIGame19Button m_GameButtonScp;
        /// <summary>
        /// Its ScrollStatus (Stop, Scrolling, ScrollEnd, Settlement) decides what spin and reel
        /// clicks do, and when bet changes, balance refreshes and server kicks may proceed. Several
        /// callers read it without a null check.
        /// </summary>
        [SerializeField]
        private UIGame19ScrollWhirlScp m_ScrollWhirlScp;
        [SerializeField]
        private UIGame19Text m_GameTextScp;
        /// <summary>
        /// A long press on this button keeps rounds starting even while auto is paused or off; see
        /// SetAutoNextMark and Update.
        /// </summary>
        [SerializeField]
        private UIGame19SpinButton m_SpinButton;

        // 竖屏使用
        [Space(5)]
        [SerializeField]
        private UIGame19Button m_GameButtonScpV;
        [SerializeField]
        private UIGame19SpinButton m_SpinButtonV;

        // 开发或者其他玩家游戏时候的根节点
        [Space(10)]
        [Header("Main Game")]
        [SerializeField]
        private GameObject m_MainGameRoot;
        // 竖屏使用
        [SerializeField]
        private GameObject m_MainGameRootV;

        // 玩家玩时候的根节点
        [Space(10)]
        [Header("Audience not have")]
        [SerializeField]
        private GameObject m_PlayerHaveMainGameBetRoot;
        [SerializeField]
        private GameObject m_PlayerHaveFreeGameRoot;
        [SerializeField]
        private GameObject m_ViewRootGo;

        // 竖屏使用
        [Space(5)]
        [SerializeField]
        private GameObject m_PlayerHaveMainGameBetRootV;
        [SerializeField]
        private GameObject m_PlayerHaveFreeGameRootV;
        [SerializeField]
        private GameObject m_ViewRootGoV;

        [Space(10)]
        [Header("Animation")]
        [SerializeField]
        private UIGame19FrameAnimation m_FrameAniScp;
        [SerializeField]
        private UIGame19FrameAnimation m_FrameAniScpV;

        /// <summary>
        /// InitRoomInfo sets it to true and clears it when the first room member is another
        /// account. Most send methods return early while it is false, which leaves the screen in
        /// viewer mode.
        /// </summary>
        private bool _bIsMyPlayNow;                          // 当前玩家游戏中

        /// <summary>
        /// Raised by one on each start, bet-change and auto-count request. NeedRevertForSeq
        /// replaces it with the server's value, or sets it to -1 once it has requested a revert.
        /// </summary>
        private int _iLogicSeq;                              // 当前游戏logic
        private string _sCurGameId;                          // 当前游戏id
        /// <summary>
        /// OnScrollStatusChange sets it for Scrolling and Settlement and clears it for Stop, and
        /// the round's win event also clears it. While it is set, a second start request is
        /// blocked.
        /// </summary>
        private bool _bIsStartGame;                          // 是否已开始游戏
        /// <summary>
        /// Updated only from live game-start replies, not from the last message replayed out of
        /// table info.
        /// </summary>
        private long _lLastServerTimestamp;                  // 上一局时间戳

        #region  GameData
        // 游戏数据
        private int _iLineCount = 1;                        // 投注线
        /// <summary>
        /// Bet in display units. Server bet values are divided by 10 on arrival and multiplied by
        /// 10 when sent, so a server value of 25 is held here as 2.5.
        /// </summary>
        private float _iBetCount = 0f;                      // 投注注单位
        private int _iAutoTimes = 0;                        // 自动剩余次数 
        private int _iFreeTimes = 0;                        // 免费游戏次数
        private bool _bIsAuto = false;                      // 是否自动
        private long _lCurTotalWin = 0;                     // 当前总获奖
        /// <summary>
        /// Selectable bets in server units (display bet times 10), taken from table info. The bet
        /// step method matches the current bet against these entries.
        /// </summary>
        private int[] _iBetAray;                            // 下拉注单选择数组
        /// <summary>
        /// Multiplies the round cost and divides displayed wins. A table info value of 0 is stored
        /// as 1.
        /// </summary>
        private float _roomType = 1;                        // 房间类型
        [Header("Auto time")]
        private float _fAutoNextTime = 0f;                  // 自动下一次时间
        private GameState _curGameStatus = GameState.enGameState_Init;             // 当前游戏状态
        private PlayerState _curPlayerStatus = PlayerState.enPlayerState_Init;     // 当前玩家状态
        /// <summary>
        /// Set by PasumeAuto. While it is set, SetAutoNextMark schedules nothing unless the spin
        /// button is long-pressed.
        /// </summary>
        private bool _bIsAutoPasume;                        // 自动是否暂停
        [Header("free game")]
        private bool _bIsFreeGameAdd = false;               // 是否获取新游戏
        private Coroutine _freeGameTriggerCor;              // 免费游戏链接关键奖协程
        private Coroutine _freeGameWinCor;                  // 免费游戏中奖弹框
        private long _lFreeGameTotalWin;                    // 免费游戏总获奖
        private int _iFreeGameAllowTimes;                   // 中奖后关键奖可弹框次数
        private Coroutine _freeGameShowLianhuaCor;          // 免费游戏关键奖展示协程
        [Header("Rule")]
        private GameObject m_RuleRoot;                      // 规则弹窗
        /// <summary>
        /// Odds list from table info. ProcessSC_SUBS_GAME_START indexes it with winType minus 1,
        /// and ShowRuleView passes it to the rule page.
        /// </summary>
        private SuperDragonProto.GameOddsUnit[] _oddsCache;                  // 规则奖励倍率缓存
        #endregion

        private float _fLocalResendOrRecetStartTime = -1;    // 本地重发协议时间 小于0 标示未开启，否则这表示开始转动时间

        /// <summary>
        /// Non-null while the leave confirmation box is open, which lets ShowLeaveMessageBox work
        /// as a toggle.
        /// </summary>
        private GameObject _gTuichuBox = null;   // 是否显示退出面板
        /// <summary>
        /// Set when this account's leave notice arrives during a spin, or arrives without bMustOut.
        /// OnScrollWinEvent then returns to home after the round's win is shown.
        /// </summary>
        private bool _bKnickFromServerForGetoutAfterScroll = false; // 服务器通知踢出游戏
        private string _sKnickReason = null;                        // 踢出原因

        private float tempScrollVal;
        private int tempIndex;
        private int colIndex;
        private int tempWinType = 1;
        private int lineNume = 1;

        /// <summary> 设置自动下一次 </summary>
        private void SetAutoNextMark(bool firstTimeAuto)
        {
            // A paused auto schedules nothing by default, but a long-pressed spin button overrides
            // the pause. For example, paused and long-pressed still sets a start time.
            bool bCanAuto = false;
            if (_bIsAutoPasume)
            {
                bCanAuto = false;
            }
            else
            {
                bCanAuto = true;
            }

            // 加入判断使用spin按键的状况  如果正在长按则继续自动
            if (m_SpinButton != null && m_SpinButton.GetPressStatus() == UIGame19SpinButton.PressStatus.LongStatus)
            {
                bCanAuto = true;
            }


            if (bCanAuto)
            {
                if (firstTimeAuto)
                {
                    _fAutoNextTime = Time.realtimeSinceStartup;
                }
                else
                {
                    // Later rounds wait ConstDefineSD.AutoWaitTimeForNextStart seconds of real
                    // time before Update sends the next start. With firstTimeAuto the start goes
                    // out on the next Update.
                    _fAutoNextTime = Time.realtimeSinceStartup + ConstDefineSD.AutoWaitTimeForNextStart;
                }
            }
            else
            {
                // -1 is the value Update tests for, so nothing starts automatically.
                _fAutoNextTime = -1f;
            }
        }

        /// <summary> 恢复自动 </summary>
        private void ResumeAuto(bool firstTimeAuto)
        {
            // The pause must be cleared first, because SetAutoNextMark reads _bIsAutoPasume and
            // would otherwise schedule nothing.
            _bIsAutoPasume = false;
            SetAutoNextMark(firstTimeAuto);
        }

        // 当前游戏logic
        private void SetLogicSeq(int seq)
        {
            _iLogicSeq = seq;
        }

        // 获得逻辑
        internal int GetLogicSeq()
        {
            return _iLogicSeq;
        }

        // 当前游戏id
        internal string GetCurGameId()
        {
            return _sCurGameId;
        }

        // 当前游戏id
        private void SetCurGameId(string id)
        {
            _sCurGameId = id;
        }

        internal bool IsStartGame()
        {
            return _bIsStartGame;
        }

        internal void SetStartGame(bool bIsStart)
        {
            _bIsStartGame = bIsStart;
        }

        // 判断是否有进来
        internal bool IsMyPlaying()
        {
            return _bIsMyPlayNow;
        }

        internal GameState GetStatus()
        {
            return _curGameStatus;
        }

        // 获得当前玩家状态
        internal PlayerState GetCurPlayerStatus()
        {
            return _curPlayerStatus;
        }

        /// <summary> 获得比倍房间类型 </summary>
        internal double GetRoomType()
        {
            // Widens the float field to double, so every cost product that uses it is a double
            // before Convert.ToInt64 rounds it.
            return _roomType;
        }

        // 获得行数
        internal int GetLineCount()
        {
            return _iLineCount;
        }

        // 获得当前投注额
        internal float GetBetCount()
        {
            return _iBetCount;
        }

        // 获得最后消息时间戳
        internal long GetLastServerTimestamp()
        {
            return _lLastServerTimestamp;
        }

        /// <summary> 获得游戏 实例 </summary>
        internal static UIGame19Root GetInstance()
        {
            return _instance;
        }

        /// <summary>
        /// 停止帧动画
        /// </summary>
        internal void StopZhuAni()
        {
            // Stops the animation on both orientation copies; a missing copy is skipped.
            if (m_FrameAniScp != null)
            {
                m_FrameAniScp.StopSuperDragonZhu();
            }
            if (m_FrameAniScpV != null)
            {
                m_FrameAniScpV.StopSuperDragonZhu();
            }
        }

        // 设置当前玩家状态
        private void SetPlayerStatus(PlayerState status, string sceneInfo)
        {
            // When the player info component is missing, the status is not stored either, so
            // GetCurPlayerStatus keeps the previous value.
            if (!m_PlayerInfoScp)
            {
                return;
            }
            _curPlayerStatus = status;
            // None, Init, Sit and the in-game show state all switch the game to CommonGame, which
            // also reactivates the main game roots. OffLine only resets the player display and
            // leaves the game state unchanged.
            switch (status)
            {
                case PlayerState.enPlayerState_None:
                case PlayerState.enPlayerState_Init:
                    {
                        m_PlayerInfoScp.ResetPlayerShow();
                        // 更新游戏状态
                        OnSetStatus(GameState.enGameState_In_CommonGame);
                    }
                    break;
                case PlayerState.enPlayerState_Sit:
                    {
                        m_PlayerInfoScp.SetPlayerShow(false);
                        // 更新游戏状态
                        OnSetStatus(GameState.enGameState_In_CommonGame);
                    }
                    break;

                case PlayerState.enPlayerState_Playing_CommonGame_Show:
                    {
                        m_PlayerInfoScp.SetPlayerShow(false);
                        // 更新游戏状态
                        OnSetStatus(GameState.enGameState_In_CommonGame);
                        // Only the in-game show state carries scene JSON, and the remaining auto
                        // count is restored from it.
                        ProcessShowScene(sceneInfo);
                    }
                    break;
                case PlayerState.enPlayerState_OffLine:
                    {
                        m_PlayerInfoScp.ResetPlayerShow();
                        break;
                    }
                default:
                    break;
            }
        }

        private void ProcessMsgMySelfImme(SuperDragonMessage msg, bool bIsImme)
        {
            // Dispatches by sub-command. Sub-commands 18 and 19 are the same numbers this class
            // uses when it sends refresh-balance and hold-reel requests, and any other value is
            // ignored. bIsImme is true only for the last message replayed from table info.
            switch (msg.subCmd)
            {
                case (int)SuperDragonSubCmd.SUBS_GAME_START:
                    ProcessSC_SUBS_GAME_START(msg.gameStart, bIsImme);
                    break;
                case (int)SuperDragonSubCmd.SUBS_LEAVE:
                    ProcessSC_SUBS_LEAVE(msg.leave);
                    break;
                case (int)SuperDragonSubCmd.SUBS_BROAD_CHANGE_BET:
                    ProcessSC_SUBS_BROAD_CHANGE_BET(msg.changeBet);
                    break;
                case (int)SuperDragonSubCmd.SUBS_SET_AUTO_TIMES:
                    ProcessSC_SUBS_SET_AUTO_TIMES(msg.setAutoTimes);
                    break;
                case 18:
                    ProcessSC_SUBS_REFRESH_BALANCE(msg.refreshBalance);
                    break;
                case 19:
                    ProcessSC_SUBS_HOLD_REEL(msg.holdReel);
                    break;
            }
        }


        /// <summary>
        /// 游戏开始带押注钱 网络请求
        /// </summary>
        /// <returns>可否开始 true = 能 false = 不能</returns>
        internal bool SendStartGame()
        {
            // Returns false while viewing another player's seat or while a round is already
            // running, so repeated clicks or long-press repeats send one request per round.
            if (!_bIsMyPlayNow)
                return false;

            Debug.Log("send game start + " + IsStartGame());
            if (IsStartGame())
            {
                return false;
            }
            // TryCost checks the full round cost: display bet times lines times room type. Bet 2.5
            // with one line in room type 2 gives 5.0, which converts to 5. Convert.ToInt64 rounds
            // halves to even, so 2.5 in room type 1 becomes 2.
            if (!m_PlayerInfoScp.TryCost(System.Convert.ToInt64(_iBetCount * _iLineCount * GetRoomType())))
            {
                // If coins run short during auto play, auto is stopped locally and on the server
                // instead of showing the tip.
                if (_bIsAuto)
                {
                    StopAutoGame();
                }
                else
                {
                    ShowLeftTipsText(LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_EVROLIA_TIPS_COIN_SHORTAGE));
                }
                return false;
            }

            SuperDragonProto.CS_SUBS_GAME_START startCmd = new SuperDragonProto.CS_SUBS_GAME_START();
            startCmd.bIsAuto = _bIsAuto;
            // The server works in tenths, so a display bet of 2.5 is sent as 25. Neither the room
            // type nor the line count is part of this value.
            startCmd.iBet = System.Convert.ToInt32(_iBetCount * 10f);
            string cmdjson = JsonUtility.ToJson(startCmd);
            int nSubCmd = (int)SuperDragonSubCmd.SUBS_GAME_START;

            UIManager.SendToServerCommonEvent(S2C_MSG_CMD.CMD_GAME_MESSAGE, GetCurGameId(),
                nSubCmd, cmdjson);

            // Raising the sequence here keeps the reply, which carries the server's sequence,
            // inside the range NeedRevertForSeq accepts.
            IncLogicSeq();
            // Auto rounds leave the button panels as they are; only a manual start marks the spin
            // as clicked.
            if (!_bIsAuto)
            {
                m_GameButtonScp.SetSpinClicked();
                if (m_GameButtonScpV != null)
                {
                    m_GameButtonScpV.SetSpinClicked();
                }
            }
            // 如果没有收到服务器响应，本地超时重发
            _fLocalResendOrRecetStartTime = Time.realtimeSinceStartup + ConstDefineSD.ResendTimeOut;
            // The resend deadline set above blocks Update's auto branch until a game-start reply
            // resets it to -1. Once the deadline passes, Update also cancels any scheduled auto
            // start.
            return true;
        }

        private void OnGameMessageEvent(int eventId, object data)
        {
            // Payloads of any other type are ignored.
            if (data.GetType() != typeof(SuperDragonMessage))
            {
                return;
            }
            SuperDragonMessage msg = (SuperDragonMessage)data;
            // A reply whose sequence is out of range triggers a revert and is not applied.
            if (ProcessNeedRevertGame(msg))
            {
                return;
            }
            ProcessMsgMySelfImme(msg, false);
        }

        /// <summary> 删除规则弹窗 </summary>
        internal void DeleteRuleView()
        {
            // Clearing the reference makes the next ShowRuleView open a fresh page instead of
            // reactivating the removed one.
            if (m_RuleRoot != null)
            {
                UIManager.RemovePageByName(UIManager.S_SUPER_DRAGON_RULE_VERTICAL);
                m_RuleRoot = null;
            }
        }

        /// <summary>关闭游戏完整请求</summary>
        private void CheckForGameOverSelfEvent()
        {
            // Acts only while the game state is current, so a second call after the switch to home
            // does nothing. The stored kick reason is converted to a title string for the lobby.
            if (CoreEntry.GetCurStateName() == "CStateGame")
            {
                CoreEntry.ChangeState("CStateHome", false);
                LMMonoSingleton<LobbyManager>.GetInstance().SetBackReason(GameManager.getTitleStr(_sKnickReason));
            }
        }

        /// <summary> 结束了自动停止 </summary>
        internal void SettlementEndForStopAuto()
        {
            // Refreshes both panels with the current auto count, then schedules the next auto
            // round after the usual delay if any rounds remain.
            m_GameButtonScp.SetSpinEnable(true);
            m_GameButtonScp.SetAutoStatus(_bIsAuto, _iAutoTimes, false);
            if (m_GameButtonScpV != null)
            {
                m_GameButtonScpV.SetSpinEnable(true);
                m_GameButtonScpV.SetAutoStatus(_bIsAuto, _iAutoTimes, false);
            }

            if (_iAutoTimes > 0)
            {
                ResumeAuto(false);
            }

            // A held spin button keeps starting rounds even when no auto count is left.
            if (m_SpinButton != null && m_SpinButton.GetPressStatus() == UIGame19SpinButton.PressStatus.LongStatus)
            {
                SetAutoNextMark(false);
            }
        }


        /// <summary> 有人加入或移除 </summary>
        internal void OnHaveMemberChangeEvent(bool bIsPlayGame)
        {
            // The bet and free-game roots show only for the playing seat, and the viewer roots
            // show only when not playing, so each pair is set to opposite values.
            _bIsMyPlayNow = bIsPlayGame;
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
            // Button control state is switched only when the landscape panel exists; the portrait
            // panel follows inside that check, but its looking status is set separately below.
            if (m_GameButtonScp != null)
            {
                if (bIsPlayGame)
                {
                    m_GameButtonScp.ChangeBtnControlStatus();
                    if (m_GameButtonScpV != null)
                    {
                        m_GameButtonScpV.ChangeBtnControlStatus();
                    }
                }
                else
                {
                    m_GameButtonScp.ResetBtnControlStatus();
                    if (m_GameButtonScpV != null)
                    {
                        m_GameButtonScpV.ResetBtnControlStatus();
                    }
                }
                m_GameButtonScp.SetLookingStatus(bIsPlayGame);             // 设置UI面板
            }

            if (m_GameButtonScpV != null)
            {
                m_GameButtonScpV.SetLookingStatus(bIsPlayGame);             // 设置UI面板
            }
        }

        /// <summary> 暂停自动 </summary>
        private void PasumeAuto()
        {
            // Only stops scheduling. The remaining count and _bIsAuto are kept, so ResumeAuto can
            // continue later.
            _bIsAutoPasume = true;
            _fAutoNextTime = -1f;
        }

        internal void OnClickStopAuto()
        {
            // The first press while auto is running pauses it and shows both panels as not auto,
            // keeping the count. A press when auto is already paused, or when no count is left,
            // disables spin instead.
            if (!_bIsAutoPasume && _iAutoTimes != 0)
            {
                PasumeAuto();
                m_GameButtonScp.SetAutoStatus(false, _iAutoTimes, false);
                if (m_GameButtonScpV != null)
                {
                    m_GameButtonScpV.SetAutoStatus(false, _iAutoTimes, false);
                }
            }
            else
            {
                m_GameButtonScp.SetSpinEnable(false);
                if (m_GameButtonScpV != null)
                {
                    m_GameButtonScpV.SetSpinEnable(false);
                }
            }
        }

        private bool ProcessNeedRevertGame(SuperDragonMessage msg)
        {
            bool bNeedRevertGame = false;

            // Only start, bet-change and hold-reel replies carry a logic sequence. Leave,
            // auto-count and refresh-balance replies always pass.
            switch (msg.subCmd)
            {
                case (int)SuperDragonSubCmd.SUBS_GAME_START:
                    bNeedRevertGame = NeedRevertForSeq(msg.gameStart.logicSeq);
                    break;
                case (int)SuperDragonSubCmd.SUBS_BROAD_CHANGE_BET:
                    bNeedRevertGame = NeedRevertForSeq(msg.changeBet.logicSeq);
                    break;
                case 18:
                    // SC_SUBS_REFRESH_BALANCE no logic seq
                    break;
                case 19:
                    bNeedRevertGame = NeedRevertForSeq(msg.holdReel.logicSeq);
                    break;
            }
            return bNeedRevertGame;
        }

        private string GetStringForWinPayLine(int[] cardTypes, int wintype)
        {
            // Appends the symbol names in order, then the win type. For example, Blue, Red, Blue
            // with a Blue win gives "Blue Red Blue ", a new line, then "WinType: Blue ". Unknown
            // codes add nothing.
            StringBuilder result = new StringBuilder();

            if (cardTypes != null)
            {
                for (int i = 0; i < cardTypes.Length; ++i)
                {
                    result.Append(GetCardTypeStr(cardTypes[i]));
                }
            }

            result.Append("\nWinType: ");
            result.Append(GetWinTypeStr(wintype));

            return result.ToString();
        }


        private void DeletePrevCache()
        {
            // Stops any running free-game coroutines and nulls their handles so later checks see
            // them as gone. It then clears the timer text, the reel win effects and the item
            // animations on both orientations.
            if (_freeGameTriggerCor != null)
                StopCoroutine(_freeGameTriggerCor);
            _freeGameTriggerCor = null;

            if (_freeGameShowLianhuaCor != null)
                StopCoroutine(_freeGameShowLianhuaCor);
            _freeGameShowLianhuaCor = null;
            if (_freeGameWinCor != null)
                StopCoroutine(_freeGameWinCor);
            _freeGameWinCor = null;

            if (m_GameTextScp != null)
            {
                m_GameTextScp.DestoryExpAddTimerObj();
            }
            if (m_ScrollWhirlScp != null)
            {
                m_ScrollWhirlScp.FullyStopWin();
            }
            if (m_FrameAniScp != null)
            {
                m_FrameAniScp.CloseWhileItemsAnimation();
            }
            if (m_FrameAniScpV != null)
            {
                m_FrameAniScpV.CloseWhileItemsAnimation();
            }
        }

        internal void ZhunbeiScrollAni()
        {
            if (m_FrameAniScp != null)
            {
                m_FrameAniScp.CheckPlaySuperDragonZhu();
            }
            if (m_FrameAniScpV != null)
            {
                m_FrameAniScpV.CheckPlaySuperDragonZhu();
            }
        }

        internal void GameIsStartAndDirectSettlementEvent()
        {
            // Raised by the reel component through onStopFrameAniEvent, hooked in MyStart.
            if (m_FrameAniScp != null)
            {
                m_FrameAniScp.CloseWhileItemsAnimation();
            }
            if (m_FrameAniScpV != null)
            {
                m_FrameAniScpV.CloseWhileItemsAnimation();
            }
        }

        private void OnScrollStatusChange(UIGame19ScrollWhirlScp.ScrollStatus status)
        {
            // The started flag follows the reels here: Stop clears it, while Scrolling and
            // Settlement set it, so start requests stay blocked through the whole settlement
            // display.
            if (status == UIGame19ScrollWhirlScp.ScrollStatus.Stop)
            {
                SetStartGame(false);
                if (m_SpinButton != null)
                {
                    m_SpinButton.SetStatus(UIGame19SpinButton.ButtonStatus.Defalut);
                }
                if (m_SpinButtonV != null)
                {
                    m_SpinButtonV.SetStatus(UIGame19SpinButton.ButtonStatus.Defalut);
                }
            }
            else if (status == UIGame19ScrollWhirlScp.ScrollStatus.Scrolling)
            {
                // 旋转中
                SetStartGame(true);
                if (m_SpinButton != null)
                {
                    m_SpinButton.SetStatus(UIGame19SpinButton.ButtonStatus.StopScroll);
                }
                if (m_SpinButtonV != null)
                {
                    m_SpinButtonV.SetStatus(UIGame19SpinButton.ButtonStatus.StopScroll);
                }
            }
            else if (status == UIGame19ScrollWhirlScp.ScrollStatus.Settlement)
            {
                // 结算中
                SetStartGame(true);
                if (m_SpinButton != null)
                {
                    m_SpinButton.SetStatus(UIGame19SpinButton.ButtonStatus.StopSettlement);
                }
                if (m_SpinButtonV != null)
                {
                    m_SpinButtonV.SetStatus(UIGame19SpinButton.ButtonStatus.StopSettlement);
                }
            }
        }


        internal void OnSpinStatus(UIGame19SpinButton.PressStatus status)
        {
            // Press changes matter only in the common game. A long press starts a round at once,
            // and Update keeps starting more rounds while the press lasts.
            if (_curGameStatus == GameState.enGameState_In_CommonGame)
            {
                if (m_SpinButton != null)
                {
                    m_SpinButton.SetSpinStatus(status);
                }
                if (m_SpinButtonV != null)
                {
                    m_SpinButtonV.SetSpinStatus(status);
                }
                if (status == UIGame19SpinButton.PressStatus.LongStatus)
                {
                    SendStartGame(); //  开始游戏 长按状态
                }
            }
        }

        private void ProcessSC_SUBS_BROAD_CHANGE_BET(SuperDragonProto.SC_SUBS_BROAD_CHANGE_BET changeBet)
        {
            LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(SoundEffectType.SUPERDRAGON_BETCHANGE);
            // The server bet is in tenths, so 50 becomes 5.0. The cost shown here leaves out the
            // room type, unlike the cost checked in SendStartGame.
            _iBetCount = changeBet.bet / 10f;
            m_GameTextScp.SetBetAndLine(_iBetCount, _iLineCount);
            m_GameTextScp.SetCostCoin(System.Convert.ToInt64(_iBetCount * _iLineCount));
            m_GameButtonScp.OnBetChange();
            if (m_GameButtonScpV != null)
            {
                m_GameButtonScpV.OnBetChange();
            }
        }

        private void ProcessSC_SUBS_SET_AUTO_TIMES(SuperDragonProto.SC_SUBS_SET_AUTO_TIMES autoTimes)
        {
            // A count of 0 or less turns auto off and a positive count turns it on.
            // ResumeAuto(true) then clears any pause and schedules an immediate start, which
            // Update sends only if auto is on or the button is held.
            OnSetAutoTimes(autoTimes.autoTimes);
            m_GameButtonScp.SetAutoStatus(_bIsAuto, autoTimes.autoTimes, false);
            m_GameButtonScp.SetSpinEnable(true);
            if (m_GameButtonScpV != null)
            {
                m_GameButtonScpV.SetAutoStatus(_bIsAuto, autoTimes.autoTimes, false);
                m_GameButtonScpV.SetSpinEnable(true);
            }
            // 继续自动旋转
            ResumeAuto(true);
        }

        private void ProcessSC_SUBS_LEAVE(SuperDragonProto.SC_SUBS_LEAVE leave)
        {
            // When another account leaves, the seat is free. The screen resets to the initial
            // player state with zero win and cost and switches to playing mode.
            if (leave.levelPlayerId.CompareTo(LMMonoSingleton<LoginManager>.GetInstance().GetAccountBaseInfo().id) != 0)
            {
                // other player
                SetPlayerStatus(PlayerState.enPlayerState_Init, string.Empty);
                m_GameTextScp.SetWinMoney(0L);
                m_GameTextScp.SetCostCoin(0L);
                OnHaveMemberChangeEvent(true);
                return;
            }

            // On this account's own leave, the confirmation box and the network wait page opened
            // by LogoutToHallForPlayer are closed before the result is handled.
            UIManager.RemovePageByName(UIManager.S_MESSAGEBOX);

            _gTuichuBox = null;

            UIManager.RemovePageByName(UIManager.S_NETTIPSPAGE_DUOMINO);

            if (leave.result)
            {
                // Only balances above -999999999 are written to the account.
                if (leave.jetton > -999999999L)
                {
                    LMMonoSingleton<LoginManager>.GetInstance().SetAllCoin(leave.jetton);
                }

                _sKnickReason = leave.reason;

                // When not playing, no round can be pending, so the return home happens at once.
                if (!IsMyPlaying())
                {
                    // 如果没有游戏直接踢
                    CheckForGameOverSelfEvent();
                }
                else
                {
                    // 如果中途收到退出服务器信息
                    // 如果停止则直接踢，否则等到停止直接踢
                    if (m_ScrollWhirlScp.GetStatus() != UIGame19ScrollWhirlScp.ScrollStatus.Stop && GetStatus() == GameState.enGameState_In_CommonGame)
                    {
                        // A round is still on the reels in the common game, so the return home
                        // waits for OnScrollWinEvent.
                        _bKnickFromServerForGetoutAfterScroll = true;
                    }
                    else
                    {
                        // With the reels stopped, bMustOut leaves at once; otherwise the flag
                        // defers the exit to the next win event.
                        if (leave.bMustOut)
                        {
                            CheckForGameOverSelfEvent();
                        }
                        else
                        {
                            _bKnickFromServerForGetoutAfterScroll = true;
                        }
                    }
                }
            }
            else
            {
                // A failed leave only shows the server's reason as a tip, and the player stays at
                // the table.
                GameManager.Show_Msg(leave.reason, GameManager.ENUM_SHOW_TYPE.enType_Tip, string.Empty);
            }
        }

        private void ProcessShowScene(string sceneInfo)
        {
            // Restores the remaining auto count from the scene JSON and resumes with the normal
            // delay, so a room rebuilt during auto play keeps going.
            SuperDragonProto.CommonGame_Show_Scene scene = JsonUtility.FromJson<SuperDragonProto.CommonGame_Show_Scene>(sceneInfo);
            OnSetAutoTimes(scene.remaindAutoTimes);
            ResumeAuto(false);
            m_GameButtonScp.SetAutoStatus(_bIsAuto, scene.remaindAutoTimes, false);
            if (m_GameButtonScpV != null)
            {
                m_GameButtonScpV.SetAutoStatus(_bIsAuto, scene.remaindAutoTimes, false);
            }
        }

        internal bool GetIsCanCallRuleExp()
        {
            // Returns true only when this client plays the seat, the game is in the initial or
            // common state, and the reels are stopped. The bet step method uses it to refuse
            // changes during a round.
            bool result = false;
            if (!IsMyPlaying())
            {
                return false;
            }

            if (GetStatus() == GameState.enGameState_Init || GetStatus() == GameState.enGameState_In_CommonGame)
            {
                if (m_ScrollWhirlScp.GetStatus() == UIGame19ScrollWhirlScp.ScrollStatus.Stop)
                {
                    result = true;
                }
            }
            return result;
        }

        internal void OnPlayScrollSoundEvent(SoundEffectType sound, bool bIsLoop)
        {
            // Looping sounds use the loop start call; stopping goes through StopSound for either
            // kind.
            if (bIsLoop)
            {
                LMMonoSingleton<SoundManager>.GetInstance().PlayEffectLoopStart(sound);
            }
            else
            {
                LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(sound);
            }
        }

        internal void OnStopScrollSoundEvent(SoundEffectType sound, bool bIsLoop)
        {
            LMMonoSingleton<SoundManager>.GetInstance().StopSound(sound);
        }

        /// <summary> 显示退出确认框 </summary>
        internal void ShowLeaveMessageBox()
        {
            // Works as a toggle, so a second call, for example a second Escape press, closes the
            // open box.
            if (_gTuichuBox != null)
            {
                UIManager.RemovePageByName(UIManager.S_MESSAGEBOX);
                _gTuichuBox = null;
            }
            else
            {
                _gTuichuBox = UIManager.OpenPage(UIManager.S_MESSAGEBOX, false);
                UIMessageBoxPage page = _gTuichuBox.GetComponent<UIMessageBoxPage>();
                if (page != null)
                {
                    // OK and Cancel both go to OnLeaveMessageBoxResult.
                    page.Init(MessageBoxType.enMessageBoxType_OK_CACNEL,
                        LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_NOTICE_TITLE),
                        LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_BACKPAGE_BACK_MAKESURE),
                        new MessageBoxCallback(OnLeaveMessageBoxResult));
                }
            }
        }

        private void ShowLeftTipsText(string tips)
        {
            // Opens the shared tips page and shows the text; InitRoomInfo uses the same page for
            // the room tip.
            GameObject obj = UIManager.OpenPage(UIManager.S_BIRDS_PARTY_RULE, false);
            if (obj != null)
            {
                UITipsPage page = obj.GetComponent<UITipsPage>();
                if (page != null)
                {
                    page.OpenTipsPage(tips, 1f);
                }
            }
        }


        internal bool NextBetCountForMyseflPlay(int value)
        {
            bool bIsSucc = false;
            if (!_bIsMyPlayNow)
            {
                return bIsSucc;
            }
            if (!GetIsCanCallRuleExp())
            {
                // 滚动中不能
                return bIsSucc;
            }
            // 从当前押注选着下一个押注  current index
            int iCurIndex = 0;
            // Finds the current bet by comparing it in server units, then adds the step. With the
            // array {10, 20, 50} and bet 2.0 (20), a step of +1 picks index 2 (50). If the bet is
            // not in the array, the index stays 0.
            for (int i = 0; i < _iBetAray.Length; ++i)
            {
                if (System.Convert.ToInt64(_iBetCount * 10f) == _iBetAray[i])
                {
                    iCurIndex = i + value;
                    break;
                }
            }
            // local
            if (iCurIndex < 0)
            {
                // Below 0 goes to the last entry, and past the end goes to 0. For example, +1 from
                // 50 gives index 0 (10), and a step of +5 from index 0 in a three-entry array also
                // lands on 0 rather than a modulo position.
                iCurIndex = _iBetAray.Length - 1;
            }
            if (iCurIndex >= _iBetAray.Length)
            {
                iCurIndex = 0;
            }

            // Only the request is sent here; _iBetCount changes when the broadcast reply arrives
            // in ProcessSC_SUBS_BROAD_CHANGE_BET.
            SuperDragonProto.CS_SUBS_BROAD_CHANGE_BET cmd = new SuperDragonProto.CS_SUBS_BROAD_CHANGE_BET();
            cmd.bet = _iBetAray[iCurIndex];

            string cmdjson = JsonUtility.ToJson(cmd);
            int nSubCmd = (int)SuperDragonSubCmd.SUBS_BROAD_CHANGE_BET;

            UIManager.SendToServerCommonEvent(S2C_MSG_CMD.CMD_GAME_MESSAGE, GetCurGameId(),
                nSubCmd, cmdjson);

            IncLogicSeq();
            bIsSucc = true;
            return bIsSucc;
        }

        internal void SetBetByIndex(int index)
        {
            if (!_bIsMyPlayNow)
            {
                return;
            }

            // The index must lie within the array. The entry is sent as-is and takes effect only
            // when the broadcast reply arrives.
            if (_iBetAray == null)
            {
                return;
            }

            SuperDragonProto.CS_SUBS_BROAD_CHANGE_BET cmd = new SuperDragonProto.CS_SUBS_BROAD_CHANGE_BET();
            cmd.bet = _iBetAray[index];

            string cmdjson = JsonUtility.ToJson(cmd);
            int nSubCmd = (int)SuperDragonSubCmd.SUBS_BROAD_CHANGE_BET;

            UIManager.SendToServerCommonEvent(S2C_MSG_CMD.CMD_GAME_MESSAGE, GetCurGameId(),
                nSubCmd, cmdjson);

            IncLogicSeq();
        }

        // 设置当前自动次数
        private void OnSetAutoTimes(int times)
        {
            // Zero and negative counts both mean auto off and are stored as 0.
            if (times <= 0)
            {
                _bIsAuto = false;
                _iAutoTimes = 0;
            }
            else
            {
                _bIsAuto = true;
                _iAutoTimes = times;
                Debug.Log(GameDefine.LogText(4, "change auto bool to true" + _iAutoTimes.ToString()));
            }
        }

        // 设置当前游戏状态
        private void OnSetStatus(GameState status)
        {
            // Both main roots and their parents are hidden first, so any state other than Init or
            // CommonGame leaves the main game hidden.
            if (m_MainGameRoot != null)
            {
                m_MainGameRoot.SetActive(false);
                m_MainGameRoot.transform.parent.gameObject.SetActive(false);
            }
            if (m_MainGameRootV != null)
            {
                m_MainGameRootV.SetActive(false);
                m_MainGameRootV.transform.parent.gameObject.SetActive(false);
            }
            _curGameStatus = status;
            switch (status)
            {
                case GameState.enGameState_Init:
                case GameState.enGameState_In_CommonGame:
                    {
                        // The landscape root, button panel and spin button are used here without
                        // null checks, so they must be assigned; only the portrait copies are
                        // checked.
                        m_MainGameRoot.SetActive(true);
                        m_MainGameRoot.transform.parent.gameObject.SetActive(true);
                        if (m_MainGameRootV != null)
                        {
                            m_MainGameRootV.SetActive(true);
                            m_MainGameRootV.transform.parent.gameObject.SetActive(true);
                        }
                        // 使用主游戏spin
                        m_GameButtonScp.CanActiveIt(true);
                        if (m_GameButtonScpV != null)
                        {
                            m_GameButtonScpV.CanActiveIt(true);
                        }
                        m_SpinButton.CanActiveIt();
                        if (m_SpinButtonV != null)
                        {
                            m_SpinButtonV.CanActiveIt();
                        }
                    }
                    break;
                default:
                    break;
            }
        }

        private void Awake()
        {
            // Awake runs before any Start, so other components can reach the instance from their
            // own Start.
            _instance = this;
        }
        /// <summary>
        /// Start only calls MyStart, which does the event wiring and room setup.
        /// </summary>
        private void Start() { MyStart(); }

        internal bool OnPlayScrollAniEvent(int index, UIGame19FrameAnimation.AnimType aniType)
        {
            // The result comes only from the landscape animator. When it is missing, nothing
            // plays, not even on the portrait copy, and false is returned.
            bool bIsPlay = false;
            if (m_FrameAniScp != null)
            {
                // Fire uses PlayFireAnimation; every other type uses PlayItemAnimation with the
                // same index on both copies.
                if (aniType != UIGame19FrameAnimation.AnimType.Fire)
                {
                    bIsPlay = m_FrameAniScp.PlayItemAnimation(index, aniType);
                    if (m_FrameAniScpV != null)
                    {
                        m_FrameAniScpV.PlayItemAnimation(index, aniType);
                    }
                }
                else
                {
                    bIsPlay = m_FrameAniScp.PlayFireAnimation(index);
                    if (m_FrameAniScpV != null)
                    {
                        m_FrameAniScpV.PlayFireAnimation(index);
                    }
                }
            }
            return bIsPlay;
        }

        internal void DisableSpin()
        {
            m_GameButtonScp.SetSpinEnable(false);
            if (m_GameButtonScpV != null)
            {
                m_GameButtonScpV.SetSpinEnable(false);
            }
        }

        internal bool OnClickReel(int reel)
        {
            bool bIsSucc = false;
            // A reel tap starts a round when the reels are stopped; otherwise it asks the server
            // to hold that reel, which SendHoldReel refuses when no round is started.
            if (m_ScrollWhirlScp.GetStatus() == UIGame19ScrollWhirlScp.ScrollStatus.Stop)
            {
                if (SendStartGame())
                {
                    bIsSucc = true;
                    if (m_SpinButton != null)
                    {
                        m_SpinButton.SetStatus(UIGame19SpinButton.ButtonStatus.CanNotClick);
                    }
                    if (m_SpinButtonV != null)
                    {
                        m_SpinButtonV.SetStatus(UIGame19SpinButton.ButtonStatus.CanNotClick);
                    }
                }
            }
            else
            {
                bIsSucc = SendHoldReel(reel, false);
            }
            return bIsSucc;
        }

        internal void OnClickSpin()
        {
            // The same button has three roles by reel status: start when stopped, hold all three
            // reels when scrolling, and skip the settlement display when settling. The CanNotClick
            // state set after a start blocks a second start before the reels report Scrolling.
            if (m_ScrollWhirlScp.GetStatus() == UIGame19ScrollWhirlScp.ScrollStatus.Stop
                && GetStatus() == GameState.enGameState_In_CommonGame
                && m_SpinButton.GetBtnStatus() != UIGame19SpinButton.ButtonStatus.CanNotClick)
            {
                if (SendStartGame())
                {
                    m_SpinButton.SetStatus(UIGame19SpinButton.ButtonStatus.CanNotClick);
                    if (m_SpinButtonV != null)
                    {
                        m_SpinButtonV.SetStatus(UIGame19SpinButton.ButtonStatus.CanNotClick);
                    }
                }
            }
            else if (m_ScrollWhirlScp.GetStatus() == UIGame19ScrollWhirlScp.ScrollStatus.Scrolling)
            {
                // Reels are numbered 0 to 2, and each hold is sent as its own request.
                SendHoldReel(0, false);
                SendHoldReel(1, false);
                SendHoldReel(2, false);
            }
            else if (m_ScrollWhirlScp.GetStatus() == UIGame19ScrollWhirlScp.ScrollStatus.Settlement)
            {
                if (m_FrameAniScp != null)
                {
                    m_FrameAniScp.CloseWhileItemsAnimation();
                }
                if (m_FrameAniScpV != null)
                {
                    m_FrameAniScpV.CloseWhileItemsAnimation();
                }
                if (m_ScrollWhirlScp != null)
                {
                    m_ScrollWhirlScp.SkipSettlement();
                }
            }
        }

        private string GetCardTypeStr(int colorType)
        {
            // Names end with a space so they can be appended one after another; unknown codes give
            // an empty string.
            string cardname = string.Empty;

            switch ((DragonSymbolType)colorType)
            {
                case DragonSymbolType.enDragon_EMPTY:
                    {
                        cardname = "None ";
                    }
                    break;
                case DragonSymbolType.enDragon_BLUE:
                    {
                        cardname = "Blue ";
                    }
                    break;
                case DragonSymbolType.enDragon_BLACK:
                    {
                        cardname = "Black ";
                    }
                    break;
                case DragonSymbolType.enDragon_RED:
                    {
                        cardname = "Red ";
                    }
                    break;
                default:
                    break;
            }

            return cardname;
        }

        private string GetWinTypeStr(int winType)
        {
            string winname = string.Empty;

            switch ((WinSuperDragonType)winType)
            {
                case WinSuperDragonType.enWinSuperDragonType_NONE:
                    winname = "None ";
                    break;
                case WinSuperDragonType.enWinSuperDragonType_BLUE:
                    winname = "Blue ";
                    break;
                case WinSuperDragonType.enWinSuperDragonType_BLACK:
                    winname = "Black ";
                    break;
                case WinSuperDragonType.enWinSuperDragonType_RED:
                    winname = "Red ";
                    break;
                case WinSuperDragonType.enWinSuperDragonType_ANY:
                    winname = "Any ";
                    break;
                default:
                    break;
            }

            return winname;
        }

        internal void StopBigWinAni()
        {
            // Called through the reel component's big-win events, hooked in MyStart, on both
            // orientation copies.
            if (m_FrameAniScp != null)
            {
                m_FrameAniScp.StopBigWin();
            }
            if (m_FrameAniScpV != null)
            {
                m_FrameAniScpV.StopBigWin();
            }
        }

        internal void PlayBigWinAni()
        {
            if (m_FrameAniScp != null)
            {
                m_FrameAniScp.PlayBigWin();
            }
            if (m_FrameAniScpV != null)
            {
                m_FrameAniScpV.PlayBigWin();
            }
        }

        internal void RequestRefreshBalance()
        {
            // Sent only while the reels are stopped. The reply comes back as sub-command 18 and
            // replaces the shown balance.
            if (m_ScrollWhirlScp.GetStatus() != UIGame19ScrollWhirlScp.ScrollStatus.Stop)
            {
                return;
            }

            // The request body is a new default instance of the reply type, serialised to JSON and
            // sent as sub-command 18.
            SuperDragonProto.SC_SUBS_REFRESH_BALANCE cmd = new SuperDragonProto.SC_SUBS_REFRESH_BALANCE();
            string cmdjson = JsonUtility.ToJson(cmd);
            int nSubCmd = 18;

            UIManager.SendToServerCommonEvent(S2C_MSG_CMD.CMD_GAME_MESSAGE, GetCurGameId(),
                nSubCmd, cmdjson);
        }

        internal void StopAutoGame()
        {
            // Turns auto off locally first, then sends a count of 0 to the server through
            // SendAutoTimes, which also raises the logic sequence.
            OnSetAutoTimes(0);
            m_GameButtonScp.SetSpinEnable(true);
            if (m_GameButtonScpV != null)
            {
                m_GameButtonScpV.SetSpinEnable(true);
            }
            SendAutoTimes(0);
        }

        private void OnWhirlModeChange(UIWhirlScp.WhirlMode mode)
        {
            // The rotate button shows only when orientation is not fixed, and only on the panel
            // for the new mode.
            if (mode == UIWhirlScp.WhirlMode.Horizontal)
            {
                if (m_GameButtonScp != null)
                {
                    m_GameButtonScp.SetRotateButtonShow(!ConstDefineSD.IsFixedOrientation());
                }
            }
            else if (mode == UIWhirlScp.WhirlMode.Vertical && m_GameButtonScpV != null)
            {
                m_GameButtonScpV.SetRotateButtonShow(!ConstDefineSD.IsFixedOrientation());
            }
        }

        internal void ResetToMainGame()
        {
            // Leftover coroutines and effects are cleared before the state switch, so nothing from
            // the previous round keeps running over the main game.
            DeletePrevCache();
            OnSetStatus(GameState.enGameState_In_CommonGame);
        }

        private void ProcessSC_SUBS_HOLD_REEL(SuperDragonProto.SC_SUBS_HOLD_REEL holdReel)
        {
            // Hold replies that arrive after the round has ended are ignored. Otherwise the held
            // reel list goes to the reels and both panels.
            if (!IsStartGame())
            {
                return;
            }
            if (m_ScrollWhirlScp != null)
            {
                m_ScrollWhirlScp.SetHoldReel(holdReel.haveHoldReel);
            }
            if (m_GameButtonScp != null)
            {
                m_GameButtonScp.SetHoldReel(holdReel.haveHoldReel);
            }
            if (m_GameButtonScpV != null)
            {
                m_GameButtonScpV.SetHoldReel(holdReel.haveHoldReel);
            }
        }

        internal void ShowRuleView()
        {
            // An existing page is only reactivated. Odds are passed only when the page is first
            // opened, so new odds reach it only after DeleteRuleView.
            if (m_RuleRoot != null)
            {
                m_RuleRoot.SetActive(true);
                return;
            }
            m_RuleRoot = UIManager.OpenPage(UIManager.S_SUPER_DRAGON_RULE_VERTICAL, false);
            if (m_RuleRoot != null)
            {
                UIGame19RulePage page = m_RuleRoot.GetComponent<UIGame19RulePage>();
                if (page != null)
                {
                    page.SetGameOdds(_oddsCache);
                }
            }
        }

        /// <summary> The record of the round shown </summary>
        internal void ShowRecordView()
        {
            // Opens the record page for the room id and period that the text component last
            // showed.
            GameObject page = UIManager.OpenPage(UIManager.S_SUPER_DRAGON_RECORD_VERTICAL, false);
            if (page != null)
            {
                page.GetComponent<UIGame19RecordPage>().InitRecordDetail(m_GameTextScp.RoomId, m_GameTextScp.Periode);
            }
        }

        internal bool SendHoldReel(int reel, bool bForce = false)
        {
            bool bIsSucc = false;
            // && binds tighter than ||, so this reads as (not started and not forced) or not
            // playing. A forced hold goes out even after the round ends, but never for a viewer.
            // Hold requests do not raise the logic sequence.
            if (!IsStartGame() && !bForce || !IsMyPlaying())
            {
                return bIsSucc;
            }

            SuperDragonProto.CS_SUBS_HOLD_REEL cmd = new SuperDragonProto.CS_SUBS_HOLD_REEL();
            cmd.reel = reel;
            string cmdjson = JsonUtility.ToJson(cmd);
            int nSubCmd = 19;

            UIManager.SendToServerCommonEvent(S2C_MSG_CMD.CMD_GAME_MESSAGE, GetCurGameId(),
                nSubCmd, cmdjson);

            bIsSucc = true;
            return bIsSucc;
        }

        // 处理自己开始游戏后开始
        private void ProcessSC_SUBS_GAME_START(SuperDragonProto.SC_SUBS_GAME_START msg, bool bIsImme)
        {
            // Applies a game-start reply. The balance is set first, and the resend deadline is
            // cleared so Update's auto branch can run again.
            m_PlayerInfoScp.SetHMoney(msg.curJetton);
            _lFreeGameTotalWin = 0;
            _fLocalResendOrRecetStartTime = -1f;
            // Replayed messages keep the timestamp taken from table info.
            if (!bIsImme)
            {
                _lLastServerTimestamp = msg.timestamp;
            }

            // The previous round's coroutines and effects are stopped before the new board is
            // loaded.
            DeletePrevCache();
            _iBetCount = msg.iBet / 10f;
            _iLineCount = 1;
            // The total win arrives in hundredths and is cut by integer division, so 1250 becomes
            // 12.
            _lCurTotalWin = msg.iTotalWinScore / 100L;
            m_GameTextScp.SetWinMoney(0L);
            OnSetStatus(GameState.enGameState_In_CommonGame);

            m_GameTextScp.SetCostCoin(System.Convert.ToInt64(_iBetCount * _iLineCount));

            m_PlayerInfoScp.SetCostCoin(System.Convert.ToInt64(_iBetCount * _iLineCount * GetRoomType()));
            // The server sends rows; PaserRectTypesInfo turns them into the per-column symbol
            // arrays the reels stop on.
            int[][] tempColunmLast = PaserRectTypesInfo(msg.iLineBolck);
            m_ScrollWhirlScp.SetColunmLast(tempColunmLast);
            m_ScrollWhirlScp.AddWinLineShowForStartGame(msg.winPayLineInfo, _lCurTotalWin, msg.winType);

            m_ScrollWhirlScp.SetShowDangerForTimeScroll(msg.timestamp);
            if (m_GameButtonScp != null)
            {
                m_GameButtonScp.SetHoldReel(null);
            }
            if (m_GameButtonScpV != null)
            {
                m_GameButtonScpV.SetHoldReel(null);
            }

            OnSetAutoTimes(msg.autoTimes);
            // The panels show auto only when it is on and not paused, while the count always comes
            // from the reply.
            m_GameButtonScp.SetAutoStatus(_bIsAuto && !_bIsAutoPasume, msg.autoTimes, true);
            if (m_GameButtonScpV != null)
            {
                m_GameButtonScpV.SetAutoStatus(_bIsAuto && !_bIsAutoPasume, msg.autoTimes, true);
            }

            m_GameTextScp.SetPeriode(msg.periode.ToString());
            if (msg.winPayLineInfo != null)
            {
                StringBuilder info = new StringBuilder();
                // Only winning rounds (winType above 0) write the intro text, and winType 1 reads
                // the first odds entry. A null win-line list, as in replayed messages, leaves the
                // intro text unchanged.
                if (msg.winType > 0)
                {
                    info.AppendFormat("Periode : {0} \n", msg.periode);

                    info.Append(GetStringForWinPayLine(msg.winPayLineInfo, msg.winType) + "\n");
                    info.AppendFormat("Bet amount: {0} \n", _iBetCount);
                    info.AppendFormat("Odds : {0} \n", _oddsCache[msg.winType - 1].odds);
                    // The win is shown per room type, so a total of 12 in a room type 2 room is
                    // passed as 6.
                    info.AppendFormat("Win total {0} \n", ConstDefineSD.ShowForCoinMoney(_lCurTotalWin / GetRoomType()));
                    info.Append("......................................\n");
                }
                m_GameTextScp.SetWinLinesIntro(info.ToString());
            }
        }

        /// <summary> 返回大厅 </summary>
        internal void LogoutToHallForPlayer()
        {
            // Shows the network wait page and sends the back-to-lobby command; the leave reply
            // closes the wait page again in ProcessSC_SUBS_LEAVE.
            LMMonoSingleton<GameManager>.GetInstance().SetLoadingPage(GameManager.EnumFunction.enFunc_SuperDragon);
            UIManager.OpenPage(UIManager.S_NETTIPSPAGE_DUOMINO, false);
            string cmdjson = JsonUtility.ToJson(new ClientProto.CS_CMD_ROOM_BACKLOBBY() { cmd = (int)S2C_MSG_CMD.CMD_ROOM_BACKLOBBY });
            Network.SendDataToNetwork(cmdjson, false);
        }

        private void ProcessSC_SUBS_REFRESH_BALANCE(SuperDragonProto.SC_SUBS_REFRESH_BALANCE msg)
        {
            // 刷新自己拥有金币
            m_PlayerInfoScp.SetHMoney(msg.allPacketJetton);
            // Sets the new balance, then calls ChangeCoin with false; after a winning round
            // OnScrollWinEvent calls it with true.
            m_PlayerInfoScp.ChangeCoin(false);
        }

        private void ProcessCurReceiveMessage(string msg)
        {
            // Replays the last sub-message stored in table info while the room is built. Null or
            // empty input does nothing, and a message for another game id is ignored.
            if (string.IsNullOrEmpty(msg))
            {
                return;
            }

            ClientProto.SC_CMD_GAME_MESSAGE obj = JsonUtility.FromJson<ClientProto.SC_CMD_GAME_MESSAGE>(msg);
            if (obj.gameid.CompareTo(GetCurGameId()) != 0)
            {
                return;
            }

            try
            {
                SuperDragonMessage m = new SuperDragonMessage();
                m.subCmd = obj.subcmd;
                bool bSupportProcessCurMesssage = true;

                // Only start, leave, bet-change and auto-count messages are replayed;
                // refresh-balance and hold-reel messages are skipped.
                SuperDragonSubCmd subCmd = (SuperDragonSubCmd)obj.subcmd;
                switch (subCmd)
                {
                    case SuperDragonSubCmd.SUBS_GAME_START:
                        m.gameStart = JsonUtility.FromJson<SuperDragonProto.SC_SUBS_GAME_START>(obj.body.privatedata);
                        // Dropping the win lines makes the replayed start skip the win intro text
                        // in ProcessSC_SUBS_GAME_START.
                        m.gameStart.winPayLineInfo = null;
                        // The cost uses the bet InitRoomInfo already set, because the replayed
                        // start updates the bet only afterwards.
                        m_PlayerInfoScp.CostCoin(System.Convert.ToInt64(_iBetCount * _iLineCount * GetRoomType()));
                        m_PlayerInfoScp.SetCostCoin(m.gameStart.iTotalWinScore);
                        m_PlayerInfoScp.SetHMoney(m.gameStart.curJetton);
                        break;
                    case SuperDragonSubCmd.SUBS_LEAVE:
                        m.leave = JsonUtility.FromJson<SuperDragonProto.SC_SUBS_LEAVE>(obj.body.privatedata);
                        break;
                    case SuperDragonSubCmd.SUBS_BROAD_CHANGE_BET:
                        m.changeBet = JsonUtility.FromJson<SuperDragonProto.SC_SUBS_BROAD_CHANGE_BET>(obj.body.privatedata);
                        break;
                    case SuperDragonSubCmd.SUBS_SET_AUTO_TIMES:
                        m.setAutoTimes = JsonUtility.FromJson<SuperDragonProto.SC_SUBS_SET_AUTO_TIMES>(obj.body.privatedata);
                        break;
                    default:
                        bSupportProcessCurMesssage = false;
                        break;
                }

                if (bSupportProcessCurMesssage)
                {
                    ProcessMsgMySelfImme(m, true);
                }

            }
            catch (System.Exception ex)
            {
                // A parse or processing failure is logged with the sub-command, and InitRoomInfo
                // carries on with the rest of the setup.
                Debug.LogError("reverce last command error! " + ex.Message + " " + obj.subcmd);
            }
        }

        internal void MyStart()
        {
            // Sub-components are started and the reel events hooked before InitRoomInfo runs,
            // because that call may replay a start message into the reels.
            LMMonoSingleton<SoundManager>.GetInstance().PlayBgm(SoundEffectType.SUPERDRAGON_BGINGAME);
            _bKnickFromServerForGetoutAfterScroll = false;
            m_GameButtonScp.MyStart();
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
                m_ScrollWhirlScp.onScrollStatusChangeEvent += new UIGame19ScrollWhirlScp.ScrollStatusChangeHandler(OnScrollStatusChange);
                m_ScrollWhirlScp.onScrollWinEvent += new UIGame19ScrollWhirlScp.ScrollWinHandler(OnScrollWinEvent);
                m_ScrollWhirlScp.onPlayScrollAniEvent += new UIGame19ScrollWhirlScp.ScrollAniHandler(OnPlayScrollAniEvent);
                m_ScrollWhirlScp.onPlaySound += new UIGame19ScrollWhirlScp.ScrollSoundHandler(OnPlayScrollSoundEvent);
                m_ScrollWhirlScp.onStopSound += new UIGame19ScrollWhirlScp.ScrollSoundHandler(OnStopScrollSoundEvent);
                m_ScrollWhirlScp.onStopFrameAniEvent += new System.Action(GameIsStartAndDirectSettlementEvent);
                m_ScrollWhirlScp.onBigWinAniPlay += new System.Action(PlayBigWinAni);
                m_ScrollWhirlScp.onBigWinAniStop += new System.Action(StopBigWinAni);
            }
            // The game id "19" filters replayed messages in ProcessCurReceiveMessage and is sent
            // with every request.
            SetCurGameId("19");
            LMMonoSingleton<LobbyManager>.GetInstance().GetInfoQueues().Clear();
            LMMonoSingleton<GlobalEventNotify>.GetInstance().AddEventListener((int)GlobalEventNotify.enNotify.enGameNotify_GameMsg, new GlobalEventCallback(OnGameMessageEvent));  // 游戏消息
            SlotGameMessage.Register();
            LMMonoSingleton<GlobalEventNotify>.GetInstance().AddEventListener((int)GlobalEventNotify.enNotify.enGameNotify_ReConnect, new GlobalEventCallback(OnReconnectHallEvent));
            // Any rule page left open before is removed, so ShowRuleView opens one with this
            // room's odds.
            DeleteRuleView();
            InitRoomInfo();
            m_GameTextScp.SetWinLinesIntro(string.Empty);
            if (m_WhrilScp != null)
            {
                m_WhrilScp.AddModeListener(new UIWhirlScp.WhirlModeHandler(OnWhirlModeChange));
            }
        }

        internal void OnScrollWinEvent(long winMoney, long totalWin)
        {
            // Runs when the reels finish a round. The forced holds for reels 0 to 2 are sent
            // before SetStartGame(false), and bForce lets them pass the started check in
            // SendHoldReel.
            m_GameTextScp.DestoryExpAddTimerObj();
            SendHoldReel(0, true);
            SendHoldReel(1, true);
            SendHoldReel(2, true);
            if (m_GameButtonScp != null)
            {
                m_GameButtonScp.SetHoldReel(null);
            }
            if (m_GameButtonScpV != null)
            {
                m_GameButtonScpV.SetHoldReel(null);
            }
            if (winMoney > 0L)
            {
                LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(SoundEffectType.SUPERDRAGON_WINCHANGE);
            }
            // The win is shown per room type, so winMoney 200 in a room type 2 room is passed as
            // 100.
            m_GameTextScp.ShowWinMoney(ConstDefineSD.ShowForCoinMoney(winMoney / GetRoomType()), 0f, false);
            SetStartGame(false);
            if (_curGameStatus == GameState.enGameState_In_CommonGame)
            {
                // Only the common game schedules the next auto round, after the usual delay.
                SetAutoNextMark(false);
                m_GameButtonScp.SetAutoStatus(_bIsAuto, _iAutoTimes, false);
                if (m_GameButtonScpV != null)
                {
                    m_GameButtonScpV.SetAutoStatus(_bIsAuto, _iAutoTimes, false);
                }
                if (m_PlayerInfoScp != null && winMoney > 0L)
                {
                    m_PlayerInfoScp.ChangeCoin(true);
                }
                // 结束滚动则等待踢出
                if (_bKnickFromServerForGetoutAfterScroll)
                {
                    // A kick received during the spin is carried out now that the round is over.
                    CheckForGameOverSelfEvent();
                }
            }
            else if (_bKnickFromServerForGetoutAfterScroll)
            {
                CheckForGameOverSelfEvent();
            }
        }

        internal void SendAutoTimes(int times)
        {
            // Viewers cannot change the count. The server answers with SUBS_SET_AUTO_TIMES, which
            // applies the count locally.
            if (!_bIsMyPlayNow)
            {
                return;
            }

            SuperDragonProto.CS_SUBS_SET_AUTO_TIMES cmd = new SuperDragonProto.CS_SUBS_SET_AUTO_TIMES();
            cmd.autoTimes = times;
            string cmdjson = JsonUtility.ToJson(cmd);
            int nSubCmd = (int)SuperDragonSubCmd.SUBS_SET_AUTO_TIMES;

            UIManager.SendToServerCommonEvent(S2C_MSG_CMD.CMD_GAME_MESSAGE, GetCurGameId(),
                nSubCmd, cmdjson);

            IncLogicSeq();
        }

        // 检查逻辑序号 不连续则重连
        private bool NeedRevertForSeq(int serverSeqIndex)
        {
            // Accepts a server sequence equal to the local one or up to two ahead, then adopts it.
            // With local 5, the values 5, 6 and 7 pass, while 8 or 4 reset the local sequence to
            // -1 and request a revert.
            Debug.LogError("ISEQ:" + serverSeqIndex + ":" + GetLogicSeq());
            if (GetLogicSeq() != serverSeqIndex && GetLogicSeq() != serverSeqIndex - 1 && GetLogicSeq() != serverSeqIndex - 2)
            {
                Debug.LogError("ProcessNeedRevertGame:" + serverSeqIndex + ":" + GetLogicSeq());
                SetLogicSeq(-1);
                // 客户端请求断线重连
                Network.NextHeartBeatTimeUpdate(Time.realtimeSinceStartup + 2f);
                // 清空消息队列
                Network.RequestRevertGame();
                // The caller drops the message after this.
                return true;
            }

            SetLogicSeq(serverSeqIndex);

            return false;
        }

        private void OnReconnectHallEvent(int eventId, object data)
        {
            // If the reconnect's table sequence is nonzero and equals the local one, the screen is
            // kept as it is; otherwise the room is rebuilt from the enter body.
            ClientProto.SC_CMD_ROOM_ENTER_body enterBody = LMMonoSingleton<LobbyManager>.GetInstance().GetRoomEnterBody();
            if (enterBody == null)
            {
                return;
            }
            if (enterBody.isReconnect)
            {
                ClientProto.FixRoomInfo roomInfo = enterBody.roomInfo;
                SuperDragonProto.TableInfo tableInfo = JsonUtility.FromJson<SuperDragonProto.TableInfo>(roomInfo.fixRoomPrivate);
                if (tableInfo.logicSeq != 0 && tableInfo.logicSeq == GetLogicSeq())
                {
                    return;
                }
            }
            InitRoomInfo();
        }

        // 初始化房间信息
        private void InitRoomInfo()
        {
            // Rebuilds all local state from the room enter body. It returns early on a missing
            // body, room info or private JSON, though the last two cases still clear the previous
            // round's effects first.
            ClientProto.SC_CMD_ROOM_ENTER_body enterBody = LMMonoSingleton<LobbyManager>.GetInstance().GetRoomEnterBody();
            if (enterBody == null)
            {
                return;
            }
            DeletePrevCache();
            ClientProto.FixRoomInfo roomInfo = enterBody.roomInfo;
            if (roomInfo == null)
            {
                Debug.LogError("RoomInfo is null !!");
                return;
            }
            string privateInfo = roomInfo.fixRoomPrivate;
            if (privateInfo == null)
            {
                Debug.LogError("fixRoomPrivate is null!!");
                return;
            }
            SuperDragonProto.TableInfo tableInfo = JsonUtility.FromJson<SuperDragonProto.TableInfo>(privateInfo);
            // The client counts as playing unless the first member turns out to be another
            // account.
            _bIsMyPlayNow = true;
            SetLogicSeq(tableInfo.logicSeq);
            // Room type 0 is stored as 1, so cost and win calculations never multiply or divide by
            // zero.
            _roomType = tableInfo.roomType == 0f ? 1f : tableInfo.roomType;
            _iLineCount = 1;
            // The table bet is in tenths, like every server bet.
            _iBetCount = tableInfo.betCnt / 10f;
            SetStartGame(false);
            _bIsAutoPasume = false;
            _lFreeGameTotalWin = 0L;
            _fLocalResendOrRecetStartTime = -1f;
            _iBetAray = tableInfo.betArry;
            _lLastServerTimestamp = tableInfo.curTimestamp;
            // An empty member list keeps this client playing and leaves the player info as it was.
            if (enterBody.memberlist.Length > 0)
            {
                m_PlayerInfoScp.SetPlayerInfo(enterBody.memberlist[0].icon, enterBody.memberlist[0].jetton, enterBody.memberlist[0].name);
                if (enterBody.memberlist[0].id.CompareTo(LMMonoSingleton<LoginManager>.GetInstance().GetAccountBaseInfo().id) != 0)
                {
                    _bIsMyPlayNow = false;
                }
            }
            OnHaveMemberChangeEvent(_bIsMyPlayNow);
            m_GameTextScp.SetPeriode(tableInfo.gameUniqueId.ToString());
            m_GameTextScp.SetRoomId(roomInfo.roomId);
            long lCostCoin = System.Convert.ToInt64(_iBetCount * _iLineCount);
            m_GameTextScp.SetCostCoin(lCostCoin);
            m_GameTextScp.SetWinMoney(0L);
            _oddsCache = tableInfo.gameOddsList;
            m_GameTextScp.SetGameOdds(tableInfo.gameOddsList);
            m_GameButtonScp.SetSpinEnable(true);
            m_GameButtonScp.SetAutoStatus(false, 0, false);
            m_GameButtonScp.OnBetChange();
            m_GameButtonScp.SetBetArray(tableInfo.betArry);
            m_GameButtonScp.SetHoldReel(tableInfo.haveHoldReelList);
            if (m_GameButtonScpV != null)
            {
                m_GameButtonScpV.SetSpinEnable(true);
                m_GameButtonScpV.SetAutoStatus(false, 0, false);
                m_GameButtonScpV.OnBetChange();
                m_GameButtonScpV.SetBetArray(tableInfo.betArry);
                m_GameButtonScpV.SetHoldReel(tableInfo.haveHoldReelList);
            }
            // Auto is reset to off here, and the player state below may then restore the count
            // from the scene JSON.
            OnSetAutoTimes(0);
            m_GameTextScp.SetLineCount(1);
            m_GameTextScp.SetBetAndLine(_iBetCount, _iLineCount);
            // The player state may switch the game state and restore auto, and the stored last
            // message is then replayed on top of that.
            SetPlayerStatus((PlayerState)tableInfo.playerState, tableInfo.sceneInfo);
            ProcessCurReceiveMessage(tableInfo.lastSubMessage);
            GameObject tipsObj = UIManager.OpenPage(UIManager.S_BIRDS_PARTY_RULE, false);
            if (tipsObj != null)
            {
                UITipsPage page = tipsObj.GetComponent<UITipsPage>();
                if (page != null)
                {
                    // The room tip receives 1 and the room type as format arguments.
                    string tips = string.Format(LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_EVROLIA_OPEN_ROOM_TIPS), 1, GetRoomType());
                    page.OpenTipsPage(tips, 2f);
                }
            }
        }

        internal void PlayWinBigSound(string index)
        {
            int iIndex = -1;
            // Plays only for indices 0 to 4 written as text; any other or unparsable value plays
            // nothing.
            if (int.TryParse(index, out iIndex) && 0 <= iIndex && iIndex <= 4)
            {
                LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(SoundEffectType.SUPERDRAGON_WINBIG);
            }
        }

        internal void OnClickStopScroll()
        {
            // Unlike OnClickSpin, stopping while scrolling holds all three reels locally without
            // sending hold requests. The ScrollEnd phase can also be skipped here.
            if (m_ScrollWhirlScp.GetStatus() == UIGame19ScrollWhirlScp.ScrollStatus.Scrolling)
            {
                if (m_ScrollWhirlScp != null)
                {
                    m_ScrollWhirlScp.SetHoldReel(new int[] { 0, 1, 2 });
                }
            }
            else if (m_ScrollWhirlScp.GetStatus() == UIGame19ScrollWhirlScp.ScrollStatus.ScrollEnd)
            {
                if (m_ScrollWhirlScp != null)
                {
                    m_ScrollWhirlScp.SkipScrollEnd();
                }
            }
            else if (m_ScrollWhirlScp.GetStatus() == UIGame19ScrollWhirlScp.ScrollStatus.Settlement)
            {
                if (m_FrameAniScp != null)
                {
                    m_FrameAniScp.CloseWhileItemsAnimation();
                }
                if (m_FrameAniScpV != null)
                {
                    m_FrameAniScpV.CloseWhileItemsAnimation();
                }
                if (m_ScrollWhirlScp != null)
                {
                    m_ScrollWhirlScp.SkipSettlement();
                }
            }
        }

        private void OnDestroy()
        {
            // A new delegate over the same instance and method compares equal, so these removals
            // undo the additions made in MyStart.
            if (m_WhrilScp != null)
            {
                m_WhrilScp.RemoveModeListener(new UIWhirlScp.WhirlModeHandler(OnWhirlModeChange));
            }
            // Global listeners are removed only when the notifier instance is available.
            if (LMMonoSingleton<GlobalEventNotify>.GetInstanceWithoutCreate())
            {
                LMMonoSingleton<GlobalEventNotify>.GetInstanceWithoutCreate().RemoveEventListener((int)GlobalEventNotify.enNotify.enGameNotify_GameMsg, new GlobalEventCallback(OnGameMessageEvent));  // 游戏消息
                LMMonoSingleton<GlobalEventNotify>.GetInstanceWithoutCreate().RemoveEventListener((int)GlobalEventNotify.enNotify.enGameNotify_ReConnect, new GlobalEventCallback(OnReconnectHallEvent));
            }
            _gTuichuBox = null;
            _instance = null;
            if (m_ScrollWhirlScp != null)
            {
                m_ScrollWhirlScp.onScrollStatusChangeEvent -= new UIGame19ScrollWhirlScp.ScrollStatusChangeHandler(OnScrollStatusChange);
                m_ScrollWhirlScp.onScrollWinEvent -= new UIGame19ScrollWhirlScp.ScrollWinHandler(OnScrollWinEvent);
                m_ScrollWhirlScp.onPlayScrollAniEvent -= new UIGame19ScrollWhirlScp.ScrollAniHandler(OnPlayScrollAniEvent);
                m_ScrollWhirlScp.onPlaySound -= new UIGame19ScrollWhirlScp.ScrollSoundHandler(OnPlayScrollSoundEvent);
                m_ScrollWhirlScp.onStopSound -= new UIGame19ScrollWhirlScp.ScrollSoundHandler(OnStopScrollSoundEvent);
                m_ScrollWhirlScp.onStopFrameAniEvent -= new System.Action(GameIsStartAndDirectSettlementEvent);
                m_ScrollWhirlScp.onBigWinAniPlay -= new System.Action(PlayBigWinAni);
                m_ScrollWhirlScp.onBigWinAniStop -= new System.Action(StopBigWinAni);
            }
            _sKnickReason = null;
        }

        // 退出确认框结果
        private void OnLeaveMessageBoxResult(MessageBoxResult result)
        {
            // OK leaves the box open while the lobby request runs, and the leave reply closes it.
            // Cancel closes it at once.
            if (result == MessageBoxResult.OK)
            {
                LogoutToHallForPlayer();
            }
            else
            {
                UIManager.RemovePageByName(UIManager.S_MESSAGEBOX);
                _gTuichuBox = null;
            }
        }

        private void Update()
        {
            // The auto branch runs once the scheduled time has passed, no round is started and no
            // start reply is pending. It clears the schedule before sending, so each schedule
            // produces one start, and the next one is set after the round's win event.
            if (_fAutoNextTime != -1f && _fAutoNextTime < Time.realtimeSinceStartup
                                        && !IsStartGame() && _fLocalResendOrRecetStartTime == -1f)
            {
                if (_curGameStatus == GameState.enGameState_In_CommonGame || _curGameStatus == GameState.enGameState_Init)
                {
                    if (_bIsAuto)
                    {
                        _fAutoNextTime = -1f;
                        // Recomputes the auto flag from the current count; the count itself is
                        // replaced by the next start reply.
                        OnSetAutoTimes(_iAutoTimes);
                        SendStartGame();
                    }
                    else
                    {
                        // With auto off, only a held spin button keeps rounds starting.
                        if (m_SpinButton != null && m_SpinButton.GetPressStatus() == UIGame19SpinButton.PressStatus.LongStatus)
                        {
                            _fAutoNextTime = -1f;
                            SendStartGame();
                        }
                    }
                }
            }
            // Once the start reply is overdue, any scheduled auto start is cancelled. The deadline
            // itself stays set, so the auto branch stays blocked until a start reply or a room
            // rebuild resets it.
            if (_fLocalResendOrRecetStartTime != -1f && _fLocalResendOrRecetStartTime < Time.realtimeSinceStartup)
            {
                if (_curGameStatus == GameState.enGameState_In_CommonGame || _curGameStatus == GameState.enGameState_Init)
                {
                    _fAutoNextTime = -1f;
                }
            }

            // Escape toggles the leave confirmation box.
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                ShowLeaveMessageBox();
            }
        }

        // 增加logic
        private void IncLogicSeq()
        {
            SetLogicSeq(GetLogicSeq() + 1);
        }

        /// <summary> 免费游戏 </summary>
        internal void SendFreeGame()
        {
            if (!_bIsMyPlayNow)
            {
                return;
            }

            Debug.Log("send free game + " + IsStartGame() + " " + _iFreeTimes);
            if (IsStartGame())
            {
                return;
            }
            if (_iFreeTimes <= 0)
            {
                return;
            }
        }

        private int[][] PaserRectTypesInfo(SuperDragonProto.SymbolList[] rects)
        {
            // Null input returns null, which is passed straight on to SetColunmLast.
            if (rects == null)
            {
                return null;
            }

            // The result is a fixed 3 by 3 matrix, so at most three rows of three symbols fit.
            int[][] parserMatrix = new int[][] {new int[3] { 0, 0, 0 },
                                                new int[3] { 0, 0, 0 },
                                                new int[3] { 0, 0, 0 }
                                                } ;

            for (int i = 0; i < rects.Length; ++i)
            {
                // Row i becomes position i in each column j, which transposes the input. Zeros
                // outside row 1 become a random symbol from 1 to 3, because Random.Range excludes
                // the upper int bound; zeros in row 1 stay. For example, row 0 {2, 0, 3} puts 2 in
                // column 0, a random 1 to 3 in column 1 and 3 in column 2.
                var curLine = rects[i].Symbol;
                for (int j = 0; j < curLine.Length; ++j)
                {
                    if (i != 1 && curLine[j] == 0)
                    {
                        parserMatrix[j][i] = UnityEngine.Random.Range(1, 4);
                    }
                    else
                    {
                        parserMatrix[j][i] = curLine[j];
                    }
                }
            }
            return parserMatrix;
        }
    }
}
