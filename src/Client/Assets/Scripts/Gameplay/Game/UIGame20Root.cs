/*
 * Runs the screen for one reel game: it turns server notifications into updates of the reels,
 * texts, buttons and balance, and sends the player's actions to the server as JSON sub-messages.
 * Incoming messages arrive through GlobalEventNotify. Start, bet-change and hold-reel messages are
 * first checked against a local logic sequence, then passed to ProcessGameMessageNtfCommand, which
 * routes each sub-message to its handler. The reel component reports its status back through
 * events, and these set the peek flag that decides whether a tap starts a spin or holds a reel.
 * Update runs the auto-spin timer. Awake must set the singleton before Start calls MyStart, which
 * hooks every listener and then builds the scene from the room-enter body.
 */
using UnityEngine;
using System; 
using System.Collections.Generic;
using DG.Tweening;
using SuperDragonDeluxeProto;
using ClientProto;
using System.Text;
using System.Collections;

namespace Game20{
    /// <summary>
    /// Other UIGame20 components reach this object through S(). Each horizontal widget has an
    /// optional vertical (V) twin, and the two are updated together.
    /// </summary>
    internal sealed class UIGame20Root : MonoBehaviour
    {
        /// <summary>
        /// Assigned in Awake and cleared in OnDestroy, so S() returns null before Awake and after
        /// this object is destroyed.
        /// </summary>
        private static UIGame20Root _instance = null;

        /// <summary>
        /// Reports switches between horizontal and vertical mode. MyStart registers
        /// OnToggleButtonClickedEvent on it and OnDestroy removes it.
        /// </summary>
        [SerializeField] UIWhirlScp m_WhrilScp;

        [Space(10)]
        [SerializeField] UIGame20PlayerInfo m_PlayerInfoScp;
        [SerializeField] UIGame20Button m_GameButtonScp;
        [SerializeField] UIGame20ScrollWhirlScp m_ScrollWhirlScp;
        [SerializeField] UIGame20Text m_GameTextScp;
        [SerializeField] UIGame20SpinButton m_SpinButton;

        [Space(5)]
        [SerializeField] UIGame20Button m_GameButtonScpV;
        [SerializeField] UIGame20SpinButton m_SpinButtonV;

        [Space(10)]
        [Header("Main Game")]
        [SerializeField] GameObject m_MainGameRoot;
        [SerializeField] GameObject m_MainGameRootV;

        [Space(10)]
        [Header("Audience not have")]
        [SerializeField] GameObject m_PlayerHaveMainGameBetRoot;
        [SerializeField] GameObject m_PlayerHaveFreeGameRoot;
        [SerializeField] GameObject m_ViewRootGo;

        [Space(5)]
        [SerializeField] GameObject m_PlayerHaveMainGameBetRootV;
        [SerializeField] GameObject m_PlayerHaveFreeGameRootV;
        [SerializeField] GameObject m_ViewRootGoV;
        
        [Space(10)]
        [Header("Animation")]
        [SerializeField] UIGame20FrameAnimation m_FrameAniScp;
        [SerializeField] UIGame20FrameAnimation m_FrameAniScpV;


        /// <summary>
        /// Taken from the table on scene init and from each live start message. Start messages
        /// replayed after a reconnect leave it unchanged.
        /// </summary>
        long _lLastServerTimestamp;
        /// <summary>
        /// Starts true on scene init and becomes false when the first listed member is another
        /// account. Most outgoing requests return early while it is false.
        /// </summary>
        bool _bIsMyPlayNow = false; 
        /// <summary>
        /// Bet in display units: the server's integer bet divided by 10, so 25 becomes 2.5.
        /// Outgoing messages multiply it by 10 again.
        /// </summary>
        float _iBetCount;
        /// <summary>
        /// Every assignment in this class sets it to 1, so the bet × lines products reduce to the
        /// bet.
        /// </summary>
        int _iLineCount = 1; 
        /// <summary>
        /// Room multiplier used for the balance check and for scaling displayed wins. A roomType of
        /// 0 from the server is stored as 1.
        /// </summary>
        float _roomType = 1f;
        /// <summary>
        /// Kept in step with _bIsAuto by _SetRestAutoTime: a positive count turns auto on, and zero
        /// or less turns it off.
        /// </summary>
        int _iAutoTimes = 0;
        int _iFreeTimes = 0;
        bool _bIsAuto = false;
        long _lCurTotalWin = 0; 
        /// <summary>
        /// Allowed bets in server units, ten times _iBetCount. Bet-change requests always send one
        /// element of this array.
        /// </summary>
        int[] _iBetAray = null;
        /// <summary>
        /// Client copy of the server's logic sequence. It rises by one on each start, bet-change or
        /// auto-times request, and incoming start, bet-change and hold-reel messages are compared
        /// with it.
        /// </summary>
        int _iLogicSeq;
        string _sgameIdOrSceneid;
        /// <summary>
        /// Mirrors the reel status: true during Scrolling and Settlement, false at Init and after a
        /// win event. While true, a new start is refused and hold-reel requests are allowed.
        /// </summary>
        bool _bServerInPeek;
        EnGameState _curGameStatus = EnGameState.enGameState_Init;
        EnPlayerState _curPlayerStatus = EnPlayerState.enPlayerState_Init;
        /// <summary>
        /// Deadline set when a start is sent (now + TimerResent), or -1 when no start reply is
        /// pending. While it is set, Update does no auto start; after it passes, Update cancels the
        /// auto timer. A start reply or a scene init resets it to -1.
        /// </summary>
        float _fLocalResendOrRecetStartTime = -1f;


        [Header("Auto time")]
        float _fAutoNextTime = 0;
        /// <summary>
        /// Manual pause of auto play. While true, _SetAutoTimeTick leaves the timer off unless the
        /// spin button is in its long-press state.
        /// </summary>
        bool _bIsAutoPasume = false;

        [Header("free game")] 
        bool _bIsFreeGameAdd = false;
        Coroutine _freeGameTriggerCor = null;
        Coroutine _freeGameWinCor = null;
        long _lFreeGameTotalWin = 0;
        int _iFreeGameAllowTimes = 0;
        Coroutine _freeGameShowLianhuaCor = null;

        [Header("Rule")]
        GameObject m_RuleRoot = null;//规则根节点
        /// <summary>
        /// Odds list from the table. A result with winType n reads entry n - 1, and the rule page
        /// receives the whole list.
        /// </summary>
        GameOddsUnit[] _oddsCache = null;

        /// <summary>
        /// The open quit-confirmation page, or null. Escape and the quit button toggle it.
        /// </summary>
        GameObject _gTuichuBox = null;//退出
        /// <summary>
        /// Set when a leave notice must wait for the running spin to finish. OnWinJettonEvent then
        /// calls _OverOneRound, which uses _sKnickReason as the back reason.
        /// </summary>
        bool _bKnickFromServerForGetoutAfterScroll = false;
        string _sKnickReason;

        /// <summary>
        /// Accepts a server sequence when the local value equals it or lags it by one or two, and
        /// then adopts the server value. Example: local 5 with incoming 7 is accepted and local
        /// becomes 7. Incoming 8, or incoming 4, fails the test. On failure the local sequence
        /// becomes -1, the next heartbeat is pushed two seconds out, a revert is requested, and
        /// true tells the caller to drop the message.
        /// </summary>
        private bool ProcessNeedRevertGame(int _logicSeq) {
            string _sNetComeToGame = "ISEQ:" + _logicSeq + ":" + GetLogSeq();
            Debug.LogError(_sNetComeToGame);
            if (GetLogSeq() != _logicSeq && GetLogSeq() != _logicSeq - 1 && GetLogSeq() != _logicSeq - 2) {
                string _sLogicSeqError = "ProcessNeedRevertGame:" + _logicSeq + ":" + GetLogSeq();
                Debug.LogError(_sLogicSeqError);
                SetLogSeq(-1);
                Network.NextHeartBeatTimeUpdate(Time.realtimeSinceStartup + 2f);
                Network.RequestRevertGame();
                return true;
            } else {
                SetLogSeq(_logicSeq);
                return false;
            }
        }

        /// <summary>
        /// Only start, bet-change and hold-reel messages carry a sequence to check. Any other
        /// sub-message returns false and is processed without a check.
        /// </summary>
        private bool _CheckNeedRevertGame(DataPackOneNtf dataPack) {
            bool bNeedRevert = false;
            switch ((EnSuperDragonDeluxeSubs)dataPack.enMT) {
                case EnSuperDragonDeluxeSubs.SUBS_GAME_START:
                    bNeedRevert = ProcessNeedRevertGame(dataPack._t_S_Start.logicSeq);
                    break;
                case EnSuperDragonDeluxeSubs.SUBS_BROAD_CHANGE_BET:
                    bNeedRevert = ProcessNeedRevertGame(dataPack._t_S_ChangeBroadBet.logicSeq);
                    break;
                case EnSuperDragonDeluxeSubs.SUBS_HOLD_REEL:
                    bNeedRevert = ProcessNeedRevertGame(dataPack._t_S_HoldReel.logicSeq);
                    break;
            }
            return bNeedRevert;
        }

        #region 这个游戏的通知事件
        /// <summary>
        /// Ignores payloads that are not DataPackOneNtf and drops any message that triggered a
        /// revert. Everything else is dispatched as a live, non-reconnect message.
        /// </summary>
        void OnGameMessageNtf(int count, object obj) {
            if (obj.GetType() != typeof(DataPackOneNtf)) {
                return;
            }

            DataPackOneNtf dataPack = (DataPackOneNtf)obj;
            if (_CheckNeedRevertGame(dataPack)) {
                return;
            }
            ProcessGameMessageNtfCommand(dataPack, false);
        }
        /// <summary>
        /// On a reconnect, a non-zero table sequence equal to the local one means the client is
        /// already in step, so the scene is left as it is. In every other case the whole scene is
        /// rebuilt from the room-enter body.
        /// </summary>
        void OnEnterNoticeMessage(int count, object obj0) {
            ClientProto.SC_CMD_ROOM_ENTER_body enterInfo = LobbyManager.GetInstance().GetRoomEnterBody();
            if (enterInfo == null) {
                return;
            }
            if (enterInfo.isReconnect) {
                ClientProto.FixRoomInfo room = enterInfo.roomInfo;
                TableInfo table = JsonUtility.FromJson<TableInfo>(room.fixRoomPrivate);
                if (table.logicSeq != 0 && table.logicSeq == GetLogSeq()) { 
                    return;
                }
            }

            _GameScenceInit();
        }
        #endregion

        #region Code code protocol processing start!!!!
        /// <summary>
        /// Called from Start. It resets the deferred-leave flag, initialises the child widgets, and
        /// subscribes to the reel events before setting the game ID and adding the server
        /// listeners. The scene is built last, from the cached room-enter body.
        /// </summary>
        internal void MyStart() {
            LMMonoSingleton<SoundManager>.GetInstance().PlayBgm(EnumSoundType.SDDELUXE_BG_GAME);
            _bKnickFromServerForGetoutAfterScroll = false;//服务器踢人出局的话，需要等滚动动画完事儿，获取金钱动画播放完毕才能出局
            m_GameButtonScp.MyStart();
            if (m_GameButtonScpV != null) {
                m_GameButtonScpV.MyStart();
            }
            if (m_ScrollWhirlScp != null) {
                m_ScrollWhirlScp.MyStart();
            }
            if (m_SpinButton != null) {
                m_SpinButton.Init(this);
            }
            if (m_SpinButtonV != null) {
                m_SpinButtonV.Init(this);
            }
            if (m_ScrollWhirlScp != null) {
                m_ScrollWhirlScp.onScrollStatusChangeEvent += OnScrollStatusChangeEvent;
                m_ScrollWhirlScp.onScrollWinEvent += OnWinJettonEvent;
                m_ScrollWhirlScp.onPlayScrollAniEvent += OnPlayScrollAniEvent;
                m_ScrollWhirlScp.onPlaySound += OnPlaySoundEvent;
                m_ScrollWhirlScp.onStopSound += onStopSoundEvent;
                m_ScrollWhirlScp.onStopFrameAniEvent += _onStopFrameAniEvent;
                m_ScrollWhirlScp.onBigWinAniPlay += onBigWinAniPlayEvent;
                m_ScrollWhirlScp.onBigWinAniStop += onBigWinAniStopEvent;
            }

            SetGameID("20");


            // The lobby's game-message cache is emptied before the game-message listener is
            // registered.
            LMMonoSingleton<LobbyManager>.GetInstance().GetGameMessageCache().Clear();

            //监听服务器消息
            LMMonoSingleton<GlobalEventNotify>.GetInstance().AddEventListener((int)GlobalEventNotify.enNotify.enGameNotify_GameMsg, OnGameMessageNtf);
            SlotGameMessage.Register();
            LMMonoSingleton<GlobalEventNotify>.GetInstance().AddEventListener((int)GlobalEventNotify.enNotify.enGameNotify_ReConnect, OnEnterNoticeMessage);

            _ClearRuleText();

            _GameScenceInit();

            m_GameTextScp.SetFreeGameAddText(string.Empty);

            if (m_WhrilScp != null) {
                m_WhrilScp.AddModeListener(OnToggleButtonClickedEvent);
            }
        }

        /// <summary>
        /// Closing a big-win animation resumes the frame animations that onBigWinAniPlayEvent
        /// paused.
        /// </summary>
        void onBigWinAniStopEvent() {
            if (m_FrameAniScp != null) {
                m_FrameAniScp.ResumeFrameAni();
            }
            if (m_FrameAniScpV != null) {
                m_FrameAniScpV.ResumeFrameAni();
            }
        }

        void onBigWinAniPlayEvent() {
            if (m_FrameAniScp != null) {
                m_FrameAniScp.PauseFrameAni();
            }
            if (m_FrameAniScpV != null) {
                m_FrameAniScpV.PauseFrameAni();
            }
        }
        /// <summary>
        /// Stops the frame animations outright, unlike the pause and resume used around a big win.
        /// </summary>
        void _onStopFrameAniEvent() {
            if (m_FrameAniScp != null) {
                m_FrameAniScp.StopFrameAni();
            }
            if (m_FrameAniScpV != null) {
                m_FrameAniScpV.StopFrameAni();
            }
        }

        internal void PlayAllFrameAni() {
            if (m_FrameAniScp != null) {
                m_FrameAniScp.PlayAllFrameAni();
            }
            if (m_FrameAniScpV != null) {
                m_FrameAniScpV.PlayAllFrameAni();
            }
        }

        internal void ShowFrameAni() {
            if (m_FrameAniScp != null) {
                m_FrameAniScp.ShowFrameAni();
            }
            if (m_FrameAniScpV != null) {
                m_FrameAniScpV.ShowFrameAni();
            }
        }
        #endregion

        #region Other constants and methods
        internal EnGameState GetGameState() {
            return _curGameStatus;
        }

        internal EnPlayerState GetPlayerStatus() {
            return _curPlayerStatus;
        }

        private void Awake() {
            _instance = this;
        }
        private void Start() { MyStart(); }


        internal static UIGame20Root S() {
            return _instance;
        }

        /// <summary>
        /// What gets stopped depends on the reel status: while Scrolling, the coin animation of
        /// reels 0, 1 and 2; at ScrollEnd, the coin animation with no reel list; in Settlement, the
        /// frame animations plus the coroutines tied to the big-win animation.
        /// </summary>
        internal void _StopFrameAnimation() {
            if (m_ScrollWhirlScp.GetScrollStatus() == UIGame20ScrollWhirlScp.ScrollStatus.Scrolling) {//这个情况关闭动画
                if (m_ScrollWhirlScp != null) {
                    m_ScrollWhirlScp.StopGetJettonAni(new int[] { 0, 1, 2 });
                }
            } else if (m_ScrollWhirlScp.GetScrollStatus() == UIGame20ScrollWhirlScp.ScrollStatus.ScrollEnd) {
                if (m_ScrollWhirlScp != null) {
                    m_ScrollWhirlScp.StopGetJettonAni();
                }
            } else if (m_ScrollWhirlScp.GetScrollStatus() == UIGame20ScrollWhirlScp.ScrollStatus.Settlement) {
                if (m_FrameAniScp != null) {
                    m_FrameAniScp.StopFrameAni();
                }
                if (m_FrameAniScpV != null) {
                    m_FrameAniScpV.StopFrameAni();
                }
                //结算中
                if (m_ScrollWhirlScp != null) {
                    m_ScrollWhirlScp.ReadyToStopRuningCoroutineForBigWinAni();
                }
            }
        }

        /// <summary>
        /// True only for the seated player, while the game state is Init or CommonGame and the
        /// reels are idle at Init.
        /// </summary>
        internal bool CanSendToggleMessage() {
            bool bCanSend = false;
            if (!IsMyPlay()) {
                return false;
            }
            if (GetGameState() == EnGameState.enGameState_Init || GetGameState() == EnGameState.enGameState_In_CommonGame) {
                if (m_ScrollWhirlScp.GetScrollStatus() == UIGame20ScrollWhirlScp.ScrollStatus.Init) {
                    bCanSend = true;
                }
            }
            return bCanSend;
        }

        /// <summary>
        /// Refuses to start when this client is not the seated player, when the peek flag is set,
        /// or when the balance cannot cover bet × lines × room rate. A shortfall stops auto play,
        /// or shows the coin-shortage tip in manual play. Example: a bet of 2.5 in a room of rate 2
        /// needs 5, and the request carries iBet 25.
        /// </summary>
        internal bool _SendGameStartNtf() {
            if (!_bIsMyPlayNow) {
                return false;
            }
            Debug.Log("send game start + " + IsServerInPeek());
            if (IsServerInPeek()) {
                return false;
            }
            // Convert.ToInt64 on a double rounds half to even, so a requirement of 2.5 is checked
            // as 2.
            if (!m_PlayerInfoScp.HaveBalance(System.Convert.ToInt64(_iBetCount * _iLineCount * GetRoomRate()))) {
                if (_bIsAuto) {
                    SetAutoStop();
                } else {
                    GameAlert(LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_EVROLIA_TIPS_COIN_SHORTAGE));
                }
                return false;
            }

            var subData = new CS_SUBS_GAME_START();
            subData.iBet = System.Convert.ToInt32(_iBetCount * 10);
            subData.bIsAuto = _bIsAuto;

            string privateData = JsonUtility.ToJson(subData);
            int enSubs = (int)EnSuperDragonDeluxeSubs.SUBS_GAME_START;
            UIManager.SendToServerCommonEvent(S2C_MSG_CMD.CMD_GAME_MESSAGE, GetGameID(), enSubs, privateData);

            // The sequence is raised only after a successful send, so the server's reply is
            // expected to carry the new value.
            _AddLogSeq();
            if (!_bIsAuto) {
                m_GameButtonScp.MaxBtnSwitch();
                if (m_GameButtonScpV != null) {
                    m_GameButtonScpV.MaxBtnSwitch();
                }
            }
            // Arms the pending-start deadline that Update uses to hold back auto spins until the
            // reply arrives.
            _fLocalResendOrRecetStartTime = Time.realtimeSinceStartup + JaltaRoToolBase.TimerResent;
            return true;
        }

        /// <summary>
        /// Normally allowed only while the peek flag is set, meaning the reels are moving.
        /// ignoreServerStatus skips that check but still requires the seated player. Unlike starts,
        /// hold requests do not raise the logic sequence.
        /// </summary>
        internal bool _SendGameHoldReelNtf(int reel, bool ignoreServerStatus = false) {
            bool bCanSend = false;
            if ((!IsServerInPeek() && !ignoreServerStatus) || !IsMyPlay()) {
                 return bCanSend;
            }

            var subData = new CS_SUBS_HOLD_REEL();
            subData.reel = reel;

            string privateData = JsonUtility.ToJson(subData);
            int enSubs = (int)EnSuperDragonDeluxeSubs.SUBS_HOLD_REEL;
            UIManager.SendToServerCommonEvent(S2C_MSG_CMD.CMD_GAME_MESSAGE, GetGameID(), enSubs, privateData);

            bCanSend = true;
            return bCanSend;
        }

        ///<summary>
        /// 替换比倍
        /// </summary>
        internal void _SendGameBroadChangBetNtf(int index) {
            if (!_bIsMyPlayNow) {
                return;
            }
            if (_iBetAray == null) {
                return;
            }

            var subData = new CS_SUBS_BROAD_CHANGE_BET();
            subData.bet = _iBetAray[index];

            string privateData = JsonUtility.ToJson(subData);
            int enSubs = (int)EnSuperDragonDeluxeSubs.SUBS_BROAD_CHANGE_BET;
            UIManager.SendToServerCommonEvent(S2C_MSG_CMD.CMD_GAME_MESSAGE, GetGameID(), enSubs, privateData);

            _AddLogSeq();
        }

        /// <summary>
        /// Steps dir places from the current bet and wraps at both ends. Example: bets {10, 20,
        /// 50}, current bet 5.0 (50) and dir +1 give index 3, which wraps to 0 and sends 10. If the
        /// current bet is not in the array, index 0 is sent whatever dir is.
        /// </summary>
        internal bool TestSendGameBroadChangBetNeighbor(int dir) {
            bool bResult = false;
            if (!_bIsMyPlayNow) {
                return bResult;
            }
            if (!CanSendToggleMessage()) {
                return bResult;
            }
            int iTempIndex = 0;
            // The comparison uses _iBetCount × 10 rounded to an integer, which is the server units
            // the array holds.
            for (int i = 0; i < _iBetAray.Length; i++) {
                if (System.Convert.ToInt64(_iBetCount * 10) == _iBetAray[i]) {
                    iTempIndex = i + dir;
                    break;
                }
            }
            if (iTempIndex < 0) {
                iTempIndex = _iBetAray.Length - 1;
            }
            if (iTempIndex >= _iBetAray.Length) {
                iTempIndex = 0;
            }

            var subData = new CS_SUBS_BROAD_CHANGE_BET();
            subData.bet = _iBetAray[iTempIndex];

            string privateData = JsonUtility.ToJson(subData);
            int enSubs = (int)EnSuperDragonDeluxeSubs.SUBS_BROAD_CHANGE_BET;
            UIManager.SendToServerCommonEvent(S2C_MSG_CMD.CMD_GAME_MESSAGE, GetGameID(), enSubs, privateData);

            _AddLogSeq();
            bResult = true;
            return bResult;
        }
        ////////////////////////////////////////////////////////////////////////
        /////////// 手动取消自动
        ////////////////////////////////////////////////////////////////////////
        private void _SetAutoPasume() {
            _bIsAutoPasume = true;
            _fAutoNextTime = -1;
        }

        /// <summary>
        /// Clears the pause before re-arming, so _SetAutoTimeTick always sets a time here. _bToAuto
        /// true fires on the next frame, and false waits AUTO_PLAY_INTER_TIME.
        /// </summary>
        private void _ResumeAutoTick(bool _bToAuto) {
            _bIsAutoPasume = false;
            _SetAutoTimeTick(_bToAuto);
        }
        ////////////////////////////////////////////////////////////////////////
        /////////// 设置自动次数
        ////////////////////////////////////////////////////////////////////////        
        internal void _SendGameAutoTimesNtf(int at) {
            if (!_bIsMyPlayNow) {
                return;
            }

            var subData = new CS_SUBS_SET_AUTO_TIMES();
            subData.autoTimes = at;

            string privateData = JsonUtility.ToJson(subData);
            int enSubs = (int)EnSuperDragonDeluxeSubs.SUBS_SET_AUTO_TIMES;
            UIManager.SendToServerCommonEvent(S2C_MSG_CMD.CMD_GAME_MESSAGE, GetGameID(), enSubs, privateData);

            _AddLogSeq();
        }

        /// <summary>
        /// Only sent while the reels are idle. It does not raise the logic sequence, and the reply
        /// is handled by OnRefreshBalance.
        /// </summary>
        internal void _SendRefreshBalance() {
            if (m_ScrollWhirlScp.GetScrollStatus() != UIGame20ScrollWhirlScp.ScrollStatus.Init) {
                return;
            }

            var subData = new SC_SUBS_REFRESH_BALANCE();

            string privateData = JsonUtility.ToJson(subData);
            int enSubs = (int)EnSuperDragonDeluxeSubs.SUBS_REFRESH_BALANCE;
            UIManager.SendToServerCommonEvent(S2C_MSG_CMD.CMD_GAME_MESSAGE, GetGameID(), enSubs, privateData);
        }

        /// <summary>
        /// Clears auto play locally at once and then tells the server to set zero remaining spins.
        /// </summary>
        internal void SetAutoStop() {
            _SetRestAutoTime(0);
            m_GameButtonScp.SetAutoTurnOnOff(true);
            if (m_GameButtonScpV != null) {
                m_GameButtonScpV.SetAutoTurnOnOff(true);
            }
            _SendGameAutoTimesNtf(0);
        }

        internal void DisableAutoButton() {
            m_GameButtonScp.SetAutoTurnOnOff(false);
            if (m_GameButtonScpV != null) {
                m_GameButtonScpV.SetAutoTurnOnOff(false);
            }
        }

        /// <summary>
        /// While auto spins remain and play is not already paused, this pauses the timer and shows
        /// the auto button off with the remaining count. Otherwise it only calls
        /// SetAutoTurnOnOff(false).
        /// </summary>
        internal void OnAutoButtonPause() {
            if (!_bIsAutoPasume && _iAutoTimes != 0) {
                _SetAutoPasume();
                m_GameButtonScp.SetAutoButtonState(false, _iAutoTimes, false);
                if (m_GameButtonScpV != null) {
                    m_GameButtonScpV.SetAutoButtonState(false, _iAutoTimes, false);
                }
            } else {
                m_GameButtonScp.SetAutoTurnOnOff(false);
                if (m_GameButtonScpV != null) {
                    m_GameButtonScpV.SetAutoTurnOnOff(false);
                }
            }
        }

        /// <summary>
        /// Restores the auto button. The timer restarts with the normal interval when spins remain,
        /// or when the spin button is held down.
        /// </summary>
        internal void OnAutoButtonResume() {
            m_GameButtonScp.SetAutoTurnOnOff(true);
            m_GameButtonScp.SetAutoButtonState(_bIsAuto, _iAutoTimes, false);
            if (m_GameButtonScpV != null) {
                m_GameButtonScpV.SetAutoTurnOnOff(true);
                m_GameButtonScpV.SetAutoButtonState(_bIsAuto, _iAutoTimes, false);
            }
            if (_iAutoTimes > 0) {
                _ResumeAutoTick(false);
            }
            if (m_SpinButton != null && m_SpinButton.GetSpinButtonMouseStatus() == UIGame20SpinButton.SpinButtonMouseStatus.LongStatus) {
                _SetAutoTimeTick(false);
            }
        }

        /// <summary>
        /// A tap at idle reels sends a start and locks both spin buttons, but only when the start
        /// was actually sent. At any other reel status the tap asks to hold reel index.
        /// </summary>
        internal bool CanDoToggleChange(int index) {
            bool bResult = false;
            if (m_ScrollWhirlScp.GetScrollStatus() == UIGame20ScrollWhirlScp.ScrollStatus.Init) {
                if (_SendGameStartNtf()) {
                    bResult = true;
                    if (m_SpinButton != null) {
                        m_SpinButton.SetSpinButtonStatus(UIGame20SpinButton.SpinButtonStatus.CanNotClick);
                    }
                    if (m_SpinButtonV != null) {
                        m_SpinButtonV.SetSpinButtonStatus(UIGame20SpinButton.SpinButtonStatus.CanNotClick);
                    }
                }
            } else {
                bResult = _SendGameHoldReelNtf(index, false);
            }
            return bResult;
        }

        /// <summary>
        /// The spin button acts by reel status. At idle in CommonGame with a clickable button it
        /// starts a spin. While scrolling it asks to hold all three reels. During settlement it
        /// cuts the frame and big-win animations short.
        /// </summary>
        internal void CanDoStart() {
            if (m_ScrollWhirlScp.GetScrollStatus() == UIGame20ScrollWhirlScp.ScrollStatus.Init && GetGameState() == EnGameState.enGameState_In_CommonGame && m_SpinButton.GetSpinButtonStatus() != UIGame20SpinButton.SpinButtonStatus.CanNotClick) {
                if (_SendGameStartNtf()) {
                    m_SpinButton.SetSpinButtonStatus(UIGame20SpinButton.SpinButtonStatus.CanNotClick);
                    if (m_SpinButtonV != null) {
                        m_SpinButtonV.SetSpinButtonStatus(UIGame20SpinButton.SpinButtonStatus.CanNotClick);
                    }
                }
            } else if (m_ScrollWhirlScp.GetScrollStatus() == UIGame20ScrollWhirlScp.ScrollStatus.Scrolling) {
                _SendGameHoldReelNtf(0, false);
                _SendGameHoldReelNtf(1, false);
                _SendGameHoldReelNtf(2, false);
            } else if (m_ScrollWhirlScp.GetScrollStatus() == UIGame20ScrollWhirlScp.ScrollStatus.Settlement) {
                if (m_FrameAniScp != null) {
                    m_FrameAniScp.StopFrameAni();
                }
                if (m_FrameAniScpV != null) {
                    m_FrameAniScpV.StopFrameAni();
                }
                //结算中
                if (m_ScrollWhirlScp != null) {
                    m_ScrollWhirlScp.ReadyToStopRuningCoroutineForBigWinAni();
                }
            }
        }
        #endregion

        #region Helper
        /// <summary>
        /// Debug label for one symbol value. Values outside the listed cases give an empty string.
        /// </summary>
        private string PrintNumber(int _iAppleType) {
            string _sResult = string.Empty;
            switch ((EnDragonType)_iAppleType) {
                case EnDragonType.enDragon_EMPTY:
                    _sResult = "None ";
                    break;
                case EnDragonType.enDragon_BLUE:
                    _sResult = "Blue ";
                    break;
                case EnDragonType.enDragon_BLACK:
                    _sResult = "Black ";
                    break;
                case EnDragonType.enDragon_RED:
                    _sResult = "Red ";
                    break;
                case EnDragonType.enDragon_GOLD:
                    _sResult = "Gold ";
                    break;
            }
            return _sResult;
        }

        internal bool IsMyPlay() {
            return _bIsMyPlayNow;
        }

        /// <summary>
        /// Turns the per-column server lists into a row-major 3×3 grid, so _result[row][column]. In
        /// columns 0 and 2, a zero becomes a random 1 to 3, because Random.Range with ints excludes
        /// the upper bound. Column 1 keeps its zeros. Example: column 0 {0,2,0} puts 2 in row 1 and
        /// random values in rows 0 and 2.
        /// </summary>
        private int[][] GetSymbolNums(SymbolList[] _symbols) {
            if (_symbols == null) {
                return null;
            }


            int[][] _result = new int[][] { new int[3], new int[3], new int[3] };

            for (int i = 0; i < _symbols.Length; i++) {
                for (int j = 0; j < _symbols[i].Symbol.Length; j++) {
                    if (i != 1 && _symbols[i].Symbol[j] == 0) {
                        _result[j][i] = UnityEngine.Random.Range(1, 4);
                    } else {
                        _result[j][i] = _symbols[i].Symbol[j];
                    }
                }
            }
            return _result;
        }

        internal int GetLogSeq() {
            return _iLogicSeq;
        }
        /// <summary>
        /// Called with no argument it sets 0. ProcessNeedRevertGame sets -1 to force the next check
        /// to fail.
        /// </summary>
        private void SetLogSeq(int logicSeq = 0) {
            _iLogicSeq = logicSeq;
        }
        private void _AddLogSeq() {
            SetLogSeq(GetLogSeq() + 1);
        }

        internal bool IsServerInPeek() {
            return _bServerInPeek;
        }
        internal void SetServerInPeek(bool bInPeek) {
            _bServerInPeek = bInPeek;
        }

        internal float GetBetCount() {
            return _iBetCount;
        }

        internal int GetLineCount() {
            return _iLineCount;
        }

        internal long GetLastServerTimestamp() {
            return _lLastServerTimestamp;
        }

        //获取游戏房间倍率
        internal double GetRoomRate() {
            return _roomType;
        }

        //获取游戏唯一ID
        internal string GetGameID() {
            return _sgameIdOrSceneid;
        }

        //设置游戏唯一ID
        void SetGameID(string sgameIdOrSceneid) {
            _sgameIdOrSceneid = sgameIdOrSceneid;
        }

        /// <summary>
        /// Reuses the tips page opened by the S_BIRDS_PARTY_RULE name and passes the message with
        /// 1f.
        /// </summary>
        internal void GameAlert(string _sMsg) {
            GameObject _gTipsBox = UIManager.OpenPage(UIManager.S_BIRDS_PARTY_RULE, false);
            if (_gTipsBox != null) {
                UITipsPage _tips = _gTipsBox.GetComponent<UITipsPage>();
                if (_tips != null) {
                    _tips.OpenTipsPage(_sMsg, 1f);
                }
            }
        }
        #endregion

        #region 各个game msg.
        /// <summary>
        /// Rebuilds the whole screen from the room-enter body. It clears running animations,
        /// restores sequence, room rate, bet and bet list, decides whether this client is the
        /// seated player, resets the texts and both button sets, and clears auto play. It then
        /// applies the saved player state and replays the server's last sub-message on top of it.
        /// </summary>
        private void _GameScenceInit() {
            SC_CMD_ROOM_ENTER_body enterInfo = LobbyManager.GetInstance().GetRoomEnterBody();
            if (enterInfo == null) {
                return;
            }

            _ClearMain();
            ClientProto.FixRoomInfo room = enterInfo.roomInfo;
            if (room == null) {
                Debug.LogError("RoomInfo is null !!");
            }
            string _sGameScenceInfo = room.fixRoomPrivate;
            if (_sGameScenceInfo == null) {
                Debug.LogError("fixRoomPrivate is null!!");
            }
            TableInfo _gameScence = JsonUtility.FromJson<TableInfo>(_sGameScenceInfo);
            _bIsMyPlayNow = true;
            SetLogSeq(_gameScence.logicSeq);
            // Example: roomType 0 is stored as 1, and roomType 2 makes every balance check and
            // displayed win use a factor of 2.
            _roomType = (_gameScence.roomType == 0) ? 1 : _gameScence.roomType;
            _iLineCount = 1;
            _iBetCount = (_gameScence.betCnt / 10f);
            SetServerInPeek(false);
            _bIsAutoPasume = false;
            _lFreeGameTotalWin = 0;
            _fLocalResendOrRecetStartTime = -1;

            _iBetAray = _gameScence.betArry;
            _lLastServerTimestamp = _gameScence.curTimestamp;

            // The first member is taken as the seated player. If it is another account this client
            // becomes a spectator, and with an empty list it stays the player.
            if (enterInfo.memberlist.Length > 0) {
                m_PlayerInfoScp.ShowUserInfo(enterInfo.memberlist[0].icon, enterInfo.memberlist[0].jetton, enterInfo.memberlist[0].name);
                if (enterInfo.memberlist[0].id.CompareTo(LoginManager.GetInstance().GetAccountBaseInfo().id) != 0) {
                    _bIsMyPlayNow = false;
                }
            }
            _UpdateUIGameButtonState(_bIsMyPlayNow);
            
            string _sGameUniqueID = _gameScence.gameUniqueId.ToString();
            m_GameTextScp.SetGameUniqueID(_sGameUniqueID);
            m_GameTextScp.SetRoomID(room.roomId);
            // The total-bet label is rounded half to even, so a bet of 2.5 shows as 2.
            long _iTotalWin = System.Convert.ToInt64(_iBetCount * _iLineCount);
            m_GameTextScp.SetTotalBetValue(_iTotalWin);
            m_GameTextScp.SetWonValue(0);
            _oddsCache = _gameScence.gameOddsList;
            m_GameTextScp.SetGameRule(_gameScence.gameOddsList);

            m_GameButtonScp.SetAutoTurnOnOff(true);
            m_GameButtonScp.SetAutoButtonState(false, 0, false);
            m_GameButtonScp.UpdateAllBetText();
            m_GameButtonScp.UpdateToggleSwitch(_gameScence.betArry);
            m_GameButtonScp.ResetToggle(_gameScence.haveHoldReelList);

            if (m_GameButtonScpV != null) {
                m_GameButtonScpV.SetAutoTurnOnOff(true);
                m_GameButtonScpV.SetAutoButtonState(false, 0, false);
                m_GameButtonScpV.UpdateAllBetText();
                m_GameButtonScpV.UpdateToggleSwitch(_gameScence.betArry);
                m_GameButtonScpV.ResetToggle(_gameScence.haveHoldReelList);
            }
            _SetRestAutoTime(0);
            m_GameTextScp.SetLineNumbers(1);
            m_GameTextScp.SetBetAndLinesText(_iBetCount, _iLineCount);
            // The player state is restored before the replay so that a replayed start message
            // lands on the common-game layout.
            _GameStatusChange((EnPlayerState)_gameScence.playerState, _gameScence.sceneInfo);

            _LastReconnect(_gameScence.lastSubMessage);

            // The room-opening tip is formatted with 1 and the room rate.
            GameObject _gTipsBox = UIManager.OpenPage(UIManager.S_BIRDS_PARTY_RULE, false);
            if (_gTipsBox != null) {
                UITipsPage _tips = _gTipsBox.GetComponent<UITipsPage>();
                if (_tips != null) {
                    var str = string.Format(LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_EVROLIA_OPEN_ROOM_TIPS), 1, GetRoomRate());
                    _tips.OpenTipsPage(str, 2f);
                }
            }
        }

        ///<summary>@brief replay the last command after reconnecting</summary>
        private void _LastReconnect(string commandStr) {
            if (string.IsNullOrEmpty(commandStr)) {
                return;
            }
            ClientProto.SC_CMD_GAME_MESSAGE cmdBody = JsonUtility.FromJson<ClientProto.SC_CMD_GAME_MESSAGE>(commandStr);
            if (cmdBody.gameid.CompareTo(GetGameID()) != 0) {
                return;
            }

            try {
                DataPackOneNtf dataPack = new DataPackOneNtf();
                dataPack.enMT = cmdBody.subcmd;
                bool haveData = true;
                switch ((EnSuperDragonDeluxeSubs)cmdBody.subcmd) {
                    case EnSuperDragonDeluxeSubs.SUBS_GAME_START:
                        dataPack._t_S_Start = JsonUtility.FromJson<SC_SUBS_GAME_START>(cmdBody.body.privatedata);
                        // Clearing the win line makes _OnSubsStart skip the result text. The bet
                        // is then taken off the shown balance before curJetton overwrites it.
                        dataPack._t_S_Start.winPayLineInfo = null;
                        m_PlayerInfoScp.SubBalanceValue(System.Convert.ToInt64(_iBetCount * _iLineCount * GetRoomRate()));
                        m_PlayerInfoScp.SetWonValue(dataPack._t_S_Start.iTotalWinScore);
                        m_PlayerInfoScp.ShowBalance(dataPack._t_S_Start.curJetton);
                        break;
                    case EnSuperDragonDeluxeSubs.SUBS_LEAVE:
                        dataPack._t_S_Quit = JsonUtility.FromJson<SC_SUBS_LEAVE>(cmdBody.body.privatedata);
                        break;
                    case EnSuperDragonDeluxeSubs.SUBS_BROAD_CHANGE_BET:
                        dataPack._t_S_ChangeBroadBet = JsonUtility.FromJson<SC_SUBS_BROAD_CHANGE_BET>(cmdBody.body.privatedata);
                        break;
                    case EnSuperDragonDeluxeSubs.SUBS_SET_AUTO_TIMES:
                        dataPack._t_S_SetAutoTimes = JsonUtility.FromJson<SC_SUBS_SET_AUTO_TIMES>(cmdBody.body.privatedata);
                        break;
                    default:
                        haveData = false;
                        break;
                }
                if (haveData) {
                    ProcessGameMessageNtfCommand(dataPack, true);
                }
            } catch (Exception e) {
                Debug.LogError("reverce last command error! " + e.Message + " " + cmdBody.subcmd);
            }
        }

        /// <summary>
        /// isReconnect reaches only the start handler, where it keeps the live timestamp. Unknown
        /// sub-types are ignored.
        /// </summary>
        void ProcessGameMessageNtfCommand(DataPackOneNtf dataPack, bool isReconnect) {
            switch ((EnSuperDragonDeluxeSubs)dataPack.enMT) {
                case EnSuperDragonDeluxeSubs.SUBS_GAME_START: {
                        _OnSubsStart(dataPack._t_S_Start, isReconnect);
                        break;
                    }
                case EnSuperDragonDeluxeSubs.SUBS_LEAVE: {
                        OnSubsQuit(dataPack._t_S_Quit);
                        break;
                    }
                case EnSuperDragonDeluxeSubs.SUBS_BROAD_CHANGE_BET: {
                        OnChangeBroadBet(dataPack._t_S_ChangeBroadBet);
                        break;
                    }
                case EnSuperDragonDeluxeSubs.SUBS_SET_AUTO_TIMES: {
                        OnSetAutoTimes(dataPack._t_S_SetAutoTimes);
                        break;
                    }
                case EnSuperDragonDeluxeSubs.SUBS_REFRESH_BALANCE: {
                        OnRefreshBalance(dataPack._t_S_RefreshBalance);
                        break;
                    }
                case EnSuperDragonDeluxeSubs.SUBS_HOLD_REEL: {
                        _OnHoldReel(dataPack._t_S_HoldReel);
                        break;
                    }
            }
        }

        /// <summary>
        /// GetInstanceWithoutCreate is used so that teardown does not create the notifier just to
        /// unregister. Every reel event hooked in MyStart is unhooked here.
        /// </summary>
        private void OnDestroy() {
            if (m_WhrilScp != null) {
                m_WhrilScp.RemoveModeListener(OnToggleButtonClickedEvent);
            }
            if (LMMonoSingleton<GlobalEventNotify>.GetInstanceWithoutCreate()) {
                LMMonoSingleton<GlobalEventNotify>.GetInstanceWithoutCreate().RemoveEventListener((int)GlobalEventNotify.enNotify.enGameNotify_GameMsg, OnGameMessageNtf);
                LMMonoSingleton<GlobalEventNotify>.GetInstanceWithoutCreate().RemoveEventListener((int)GlobalEventNotify.enNotify.enGameNotify_ReConnect, OnEnterNoticeMessage);
            }
            _gTuichuBox = null;
            _instance = null;


            if (m_ScrollWhirlScp != null) {
                m_ScrollWhirlScp.onScrollStatusChangeEvent -= OnScrollStatusChangeEvent;
                m_ScrollWhirlScp.onScrollWinEvent -= OnWinJettonEvent;
                m_ScrollWhirlScp.onPlayScrollAniEvent -= OnPlayScrollAniEvent;
                m_ScrollWhirlScp.onPlaySound -= OnPlaySoundEvent;
                m_ScrollWhirlScp.onStopSound -= onStopSoundEvent;
                m_ScrollWhirlScp.onStopFrameAniEvent -= _onStopFrameAniEvent;
                m_ScrollWhirlScp.onBigWinAniPlay -= onBigWinAniPlayEvent;
                m_ScrollWhirlScp.onBigWinAniStop -= onBigWinAniStopEvent;
            }

            _sKnickReason = null;
        }

        /// <summary>
        /// Stops the three free-game coroutines and clears their handles, then resets the number
        /// text, the reels and both frame animations. Both scene init and each start reply call it.
        /// </summary>
        private void _ClearMain() {
            if (_freeGameTriggerCor != null) {
                StopCoroutine(_freeGameTriggerCor);
            }
            _freeGameTriggerCor = null;
            if (_freeGameShowLianhuaCor != null) {
                StopCoroutine(_freeGameShowLianhuaCor);
            }
            _freeGameShowLianhuaCor = null;
            if (_freeGameWinCor != null) {
                StopCoroutine(_freeGameWinCor);
            }
            _freeGameWinCor = null;
            if (m_GameTextScp != null) {
                m_GameTextScp.ResetNumberText();
            }
            if (m_ScrollWhirlScp != null) {
                m_ScrollWhirlScp.ResetScroll();
            }
            if (m_FrameAniScp != null) {
                m_FrameAniScp.StopFrameAni();
            }
            if (m_FrameAniScpV != null) {
                m_FrameAniScpV.StopFrameAni();
            }
        }

        /// <summary>
        /// Clears the board and returns to the common-game layout, which also re-enables the game
        /// buttons and resets the spin buttons.
        /// </summary>
        internal void ResetMainGame() {
            _ClearMain();
            _UpdateUIState(EnGameState.enGameState_In_CommonGame);
        }

        /// <summary>
        /// Leaves x at 0. z becomes ceil(_x / _z), and y becomes -ceil((_y / _z) × (1 - _z)).
        /// Example: (10, 4, 2) gives z = 5 and y = -ceil(-2) = 2.
        /// </summary>
        private Vector3 NewVector3(float _x, float _y, float _z) {
            Vector3 _local = Vector3.zero;
            _local.z = Mathf.CeilToInt(_x / _z);
            _local.y = -Mathf.CeilToInt((_y / _z) * (1 - _z));
            return _local;
        }

        /// <summary>
        /// Only the button set for the active orientation is updated. Its input events are turned
        /// on when touch control is off.
        /// </summary>
        void OnToggleButtonClickedEvent(UIWhirlScp.WhirlMode _type) {
            if (_type == UIWhirlScp.WhirlMode.Horizontal) {
                if (m_GameButtonScp != null) {
                    m_GameButtonScp.SetInputEvent(!JaltaRoToolBase.IsOpenTouchControl());
                }
            } else if (_type == UIWhirlScp.WhirlMode.Vertical) {
                if (m_GameButtonScpV != null) {
                    m_GameButtonScpV.SetInputEvent(!JaltaRoToolBase.IsOpenTouchControl());
                }
            }
        }

        /// <summary>
        /// Keeps the peek flag and the spin-button look in step with the reels. Init means ready,
        /// so peek turns off and the button returns to default. Scrolling and Settlement turn peek
        /// on and show the stop variants. Any other status changes nothing.
        /// </summary>
        void OnScrollStatusChangeEvent(UIGame20ScrollWhirlScp.ScrollStatus _scrollStatus) {
            if (_scrollStatus == UIGame20ScrollWhirlScp.ScrollStatus.Init) {
                SetServerInPeek(false);

                if (m_SpinButton != null) {
                    m_SpinButton.SetSpinButtonStatus(UIGame20SpinButton.SpinButtonStatus.Defalut);
                }
                if (m_SpinButtonV != null) {
                    m_SpinButtonV.SetSpinButtonStatus(UIGame20SpinButton.SpinButtonStatus.Defalut);
                }
            } else if (_scrollStatus == UIGame20ScrollWhirlScp.ScrollStatus.Scrolling) {
                SetServerInPeek(true);

                if (m_SpinButton != null) {
                    m_SpinButton.SetSpinButtonStatus(UIGame20SpinButton.SpinButtonStatus.StopScroll);
                }
                if (m_SpinButtonV != null) {
                    m_SpinButtonV.SetSpinButtonStatus(UIGame20SpinButton.SpinButtonStatus.StopScroll);
                }
            } else if (_scrollStatus == UIGame20ScrollWhirlScp.ScrollStatus.Settlement) {
                SetServerInPeek(true);

                if (m_SpinButton != null) {
                    m_SpinButton.SetSpinButtonStatus(UIGame20SpinButton.SpinButtonStatus.StopSettlement);
                }
                if (m_SpinButtonV != null) {
                    m_SpinButtonV.SetSpinButtonStatus(UIGame20SpinButton.SpinButtonStatus.StopSettlement);
                }
            }
        }

        /// <summary>
        /// Runs when the reels report the win. It releases the holds on reels 0, 1 and 2 regardless
        /// of the peek flag, clears the toggles, shows the per-line win divided by the room rate,
        /// and turns the peek flag off. In common play it then re-arms auto play with the normal
        /// interval and refreshes the auto button. In every state a deferred leave is carried out
        /// here.
        /// </summary>
        internal void OnWinJettonEvent(long _lWonJettonPerLine, long _lWonJettonTotal) {
            m_GameTextScp.ResetNumberText();

            _SendGameHoldReelNtf(0, true);
            _SendGameHoldReelNtf(1, true);
            _SendGameHoldReelNtf(2, true);
            
            long _winJettone = _lWonJettonPerLine;
            long _totalJetton = _lWonJettonTotal;

            if (m_GameButtonScp != null) {
                m_GameButtonScp.ResetToggle(null);
            }
            if (m_GameButtonScpV != null) {
                m_GameButtonScpV.ResetToggle(null);
            }

            if (_lWonJettonPerLine > 0)
            {
                LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(EnumSoundType.SDDELUXE_BET_WIN);
            }

            // Example: a win of 200 in a room of rate 2 is shown as 100, formatted by
            // DealScoreToThousandth.
            m_GameTextScp.DoNumberChange(JaltaRoToolBase.DealScoreToThousandth(_winJettone / GetRoomRate()), 0f, false);

            
            SetServerInPeek(false);
            if (_curGameStatus == EnGameState.enGameState_In_CommonGame) {
                _SetAutoTimeTick(false);
                m_GameButtonScp.SetAutoButtonState(_bIsAuto, _iAutoTimes, false);
                if (m_GameButtonScpV != null) {
                    m_GameButtonScpV.SetAutoButtonState(_bIsAuto, _iAutoTimes, false);
                }
                if (m_PlayerInfoScp != null && _winJettone > 0) {
                    m_PlayerInfoScp.DO_ShowMeTimeNow(true);
                }
                if (_bKnickFromServerForGetoutAfterScroll) {
                    _OverOneRound();
                }
            } else {
                if (_bKnickFromServerForGetoutAfterScroll) {
                    _OverOneRound();
                }
            }
        }
        

        /// <summary>
        /// Debug text with one label per winning symbol followed by the win type.
        /// </summary>
        string PrintWinList(int[] _winSymbols, int _winType) {
            StringBuilder _pKnownList = new StringBuilder();
            if (_winSymbols != null) {
                for (int i = 0; i < _winSymbols.Length; i++) {
                    _pKnownList.Append(PrintNumber(_winSymbols[i]));
                }
            }
            _pKnownList.Append("\nWinType: ");
            _pKnownList.Append(PrintWinType(_winType));
            return _pKnownList.ToString();
        }

        /// <summary>
        /// Debug label for a win type. Values outside the listed cases give an empty string.
        /// </summary>
        string PrintWinType(int _winType) {
            string _sResult = string.Empty;
            switch ((EnWinSuperDragonDeluxeType)_winType) {
                case EnWinSuperDragonDeluxeType.enWinSuperDragonDeluxeType_NONE:
                    _sResult = "None ";
                    break;
                case EnWinSuperDragonDeluxeType.enWinSuperDragonDeluxeType_BLUE:
                    _sResult = "Blue ";
                    break;
                case EnWinSuperDragonDeluxeType.enWinSuperDragonDeluxeType_BLACK:
                    _sResult = "Black ";
                    break;
                case EnWinSuperDragonDeluxeType.enWinSuperDragonDeluxeType_RED:
                    _sResult = "Red ";
                    break;
                case EnWinSuperDragonDeluxeType.enWinSuperDragonDeluxeType_ANY:
                    _sResult = "Any ";
                    break;
                case EnWinSuperDragonDeluxeType.enWinSuperDragonDeluxeType_GOLD:
                    _sResult = "Gold ";
                    break;
                case EnWinSuperDragonDeluxeType.enWinSuperDragonDeluxeType_GOLD1_ANY:
                    _sResult = "Gold+Any ";
                    break;
            }
            return _sResult;
        }

        /// <summary>
        /// Looping sounds start through PlayEffectLoopStart, and one-shot sounds through
        /// PlayEffect.
        /// </summary>
        internal void OnPlaySoundEvent(EnumSoundType _enebelID, bool _bLoop) {
            if (_bLoop) {
                LMMonoSingleton<SoundManager>.GetInstance().PlayEffectLoopStart(_enebelID);
            } else {
                LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(_enebelID);
            }

        }
        /// <summary>
        /// StopSound is called for the sound whatever the loop flag is.
        /// </summary>
        internal void onStopSoundEvent(EnumSoundType _soundID, bool _bLoop) {
            LMMonoSingleton<SoundManager>.GetInstance().StopSound(_soundID);
        }

        /// <summary>
        /// Plays the wild sound only when the text parses to an integer from 0 to 4 inclusive.
        /// </summary>
        internal void PlayWildSound(string _sIndex) {
            int _iIndex = -1;
            if (int.TryParse(_sIndex, out _iIndex) && 0 <= _iIndex && _iIndex <= 4) {
                LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(EnumSoundType.SDDELUXE_WIN_WILD);
            }
        }

        /// <summary>
        /// Stops the coin-fly sound and shows the frame animations again.
        /// </summary>
        private void _StopCoinFlySound() {
            LMMonoSingleton<SoundManager>.GetInstance().StopSound(EnumSoundType.SDDELUXE_WIN_COIN_FLY);
            if (m_FrameAniScp != null) {
                m_FrameAniScp.ShowFrameAni();
            }
            if (m_FrameAniScpV != null) {
                m_FrameAniScpV.ShowFrameAni();
            }
        }

        /// <summary>
        /// Drives only the horizontal frame animation and returns its result. It returns false when
        /// that component is missing.
        /// </summary>
        internal bool OnPlayScrollAniEvent(int _playItemIndex, UIGame20FrameAnimation.FrameAniData _frameAniData) {
            bool _bResult = false;
            if (m_FrameAniScp != null) {
                _bResult = m_FrameAniScp.PlayFrameAnimation(_playItemIndex, _frameAniData);
            }
            return _bResult;
        }

        /// <summary>
        /// Same as OnPlayScrollAniEvent, but for the vertical frame animation.
        /// </summary>
        internal bool OnPlayScrollAniEvent1(int _playItemIndex, UIGame20FrameAnimation.FrameAniData _frameAniData) {
            bool _bResult = false;
            if (m_FrameAniScpV != null) {
                _bResult = m_FrameAniScpV.PlayFrameAnimation(_playItemIndex, _frameAniData);
            }
            return _bResult;
        }

        /// <summary>
        /// Zero or a negative count turns auto off and stores 0. A positive count turns auto on and
        /// stores that count.
        /// </summary>
        void _SetRestAutoTime(int at) {
            if (at <= 0) {
                _bIsAuto = false;
                _iAutoTimes = 0;
            } else {
                _bIsAuto = true;
                _iAutoTimes = at;
                Debug.Log(GameDefine.LogText(4, "change auto bool to true" + _iAutoTimes.ToString()));
            }
        }
        #endregion

        /////////////////////////////////////////////////////////////////////////////////////////////
        ///////////////////////  Knick logic  ///////////////////////  
        internal void OnBackButtonClick() {
            LMMonoSingleton<GameManager>.GetInstance().SetLoadingPage(GameManager.EnumFunction.enFunc_SDDeluxe);
            UIManager.OpenPage(UIManager.S_WAITTIPSPAGE_DUOMINO, false);
            string _sO2MSg = JsonUtility.ToJson(new CS_CMD_ROOM_BACKLOBBY() { cmd = 32 });
            Network.SendDataToNetwork(_sO2MSg, false);
        }

        /// <summary>
        /// Leaves for the home state only when the current state is "CStateGame", so a second call
        /// after the switch does nothing.
        /// </summary>
        void _OverOneRound() {
            if (CoreEntry.GetCurStateName() == "CStateGame") {
                CoreEntry.ChangeState("CStateHome", false);
                LMMonoSingleton<LobbyManager>.GetInstance().SetBackReason(GameManager.getTitleStr(_sKnickReason));
            }
        }

        /// <summary>
        /// When another player leaves, this client shows an empty seat and takes over as the seated
        /// player. When the local account leaves, the message box and waiting page are closed. A
        /// failed leave only shows the reason. A successful one exits at once for a spectator or a
        /// forced exit, and otherwise waits for the next win event.
        /// </summary>
        void OnSubsQuit(SC_SUBS_LEAVE _SUBS_LEAVE) {
            if (_SUBS_LEAVE.levelPlayerId.CompareTo(LoginManager.GetInstance().GetAccountBaseInfo().id) != 0) {
                _GameStatusChange(EnPlayerState.enPlayerState_Init, string.Empty);
                m_GameTextScp.SetWonValue(0);
                m_GameTextScp.SetTotalBetValue(0);
                _UpdateUIGameButtonState(true);
            } else {
                UIManager.RemovePageByName(UIManager.S_MESSAGEBOX);
                _gTuichuBox = null;
                UIManager.RemovePageByName(UIManager.S_WAITTIPSPAGE_DUOMINO);

                if (_SUBS_LEAVE.result) {
                    // The coin total is applied only when it is above this lower bound.
                    if (_SUBS_LEAVE.jetton > -999999999) {
                        LMMonoSingleton<LoginManager>.GetInstance().SetAllCoin(_SUBS_LEAVE.jetton);
                    }
                    _sKnickReason = _SUBS_LEAVE.reason;
                    if (!IsMyPlay()) {
                        _OverOneRound();
                    } else if (m_ScrollWhirlScp.GetScrollStatus() != UIGame20ScrollWhirlScp.ScrollStatus.Init && GetGameState() == EnGameState.enGameState_In_CommonGame) {
                        _bKnickFromServerForGetoutAfterScroll = true;
                    } else if (_SUBS_LEAVE.bMustOut) {
                        _OverOneRound();
                    } else {
                        _bKnickFromServerForGetoutAfterScroll = true;
                    }
                } else {
                    GameManager.Show_Msg(_SUBS_LEAVE.reason, GameManager.ENUM_SHOW_TYPE.enType_Tip, string.Empty);
                }
            }
        }
        ///////////////////////  Quit logic  ///////////////////////  
        /////////////////////////////////////////////////////////////////////////////////////////////

        void _OnSubsStart(SC_SUBS_GAME_START _SUBS_GAME_START, bool forReconnect = false) {
            m_PlayerInfoScp.ShowBalance(_SUBS_GAME_START.curJetton);
            _lFreeGameTotalWin = 0;
            _fLocalResendOrRecetStartTime = -1;
            if (!forReconnect) {
                _lLastServerTimestamp = _SUBS_GAME_START.timestamp;
            }

            _ClearMain();
            _iBetCount = _SUBS_GAME_START.iBet / 10f;
            _iLineCount = 1;
            // Integer division drops the last two digits, so 12345 becomes 123.
            _lCurTotalWin = _SUBS_GAME_START.iTotalWinScore / 100;
            m_GameTextScp.SetWonValue(0);
            _UpdateUIState(EnGameState.enGameState_In_CommonGame);
            m_GameTextScp.SetTotalBetValue(System.Convert.ToInt64(_iBetCount * _iLineCount));
            m_PlayerInfoScp.SetWonValue(System.Convert.ToInt64(_iBetCount * _iLineCount * GetRoomRate()));

            int[][] _symbols = GetSymbolNums(_SUBS_GAME_START.iLineBolck);

            m_ScrollWhirlScp.SetScrollItems(_symbols);
        
            m_ScrollWhirlScp.SetWinAllData(_SUBS_GAME_START.winPayLineInfo, _lCurTotalWin, _SUBS_GAME_START.winType);
            m_ScrollWhirlScp.SetStartRollTime(_SUBS_GAME_START.timestamp);

            if (m_GameButtonScp != null) {
                m_GameButtonScp.ResetToggle(null);
            }
            if (m_GameButtonScpV != null) {
                m_GameButtonScpV.ResetToggle(null);
            }
            _SetRestAutoTime(_SUBS_GAME_START.autoTimes);
            // A local pause keeps the auto button looking off even while the server still counts
            // remaining spins.
            m_GameButtonScp.SetAutoButtonState(_bIsAuto && !_bIsAutoPasume, _SUBS_GAME_START.autoTimes, true);
            if (m_GameButtonScpV != null) {
                m_GameButtonScpV.SetAutoButtonState(_bIsAuto && !_bIsAutoPasume, _SUBS_GAME_START.autoTimes, true);
            }

            m_GameTextScp.SetGameUniqueID(_SUBS_GAME_START.periode.ToString());
            if (_SUBS_GAME_START.winPayLineInfo != null) {
                StringBuilder sb = new StringBuilder();
                if (_SUBS_GAME_START.winType > 0) {
                    sb.AppendFormat("Periode : {0} \n", _SUBS_GAME_START.periode);
                    sb.Append(PrintWinList(_SUBS_GAME_START.winPayLineInfo, _SUBS_GAME_START.winType) + "\n");
                    sb.AppendFormat("Bet amount: {0} \n", _iBetCount);
                    // winType n reads odds entry n - 1, so winType 1 uses the first entry.
                    sb.AppendFormat("Odds : {0} \n", _oddsCache[_SUBS_GAME_START.winType - 1].odds);
                    sb.AppendFormat("Win total {0} \n", JaltaRoToolBase.DealScoreToThousandth(_SUBS_GAME_START.iTotalWinScore / GetRoomRate() / 100d));
                    sb.Append("......................................\n");
                }
                m_GameTextScp.SetFreeGameAddText(sb.ToString());
            }
        }

        /// <summary>
        /// Takes the server's bet in units of ten, so 50 becomes 5.0. It then refreshes the bet
        /// texts and both button sets.
        /// </summary>
        private void OnChangeBroadBet(SC_SUBS_BROAD_CHANGE_BET _SUBS_Bet) {
            LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(EnumSoundType.SDDELUXE_BET_CHANGE);
            _iBetCount = _SUBS_Bet.bet / 10f;
            m_GameTextScp.SetBetAndLinesText(_iBetCount, _iLineCount);
            m_GameTextScp.SetTotalBetValue(System.Convert.ToInt64(_iBetCount * _iLineCount));
            m_GameButtonScp.UpdateAllBetText();
            if (m_GameButtonScpV != null) {
                m_GameButtonScpV.UpdateAllBetText();
            }
        }

        /// <summary>
        /// The server's count becomes the local auto state, and the timer restarts at once. With a
        /// count above zero, Update sends the next start on the following frame.
        /// </summary>
        void OnSetAutoTimes(SC_SUBS_SET_AUTO_TIMES _SUBS_SetAutoTimes) {
            _SetRestAutoTime(_SUBS_SetAutoTimes.autoTimes);
            m_GameButtonScp.SetAutoButtonState(_bIsAuto, _SUBS_SetAutoTimes.autoTimes, false);
            m_GameButtonScp.SetAutoTurnOnOff(true);

            if (m_GameButtonScpV != null) {
                m_GameButtonScpV.SetAutoButtonState(_bIsAuto, _SUBS_SetAutoTimes.autoTimes, false);
                m_GameButtonScpV.SetAutoTurnOnOff(true);
            }
            _ResumeAutoTick(true);
        }

        /// <summary>
        /// Shows the server's total balance.
        /// </summary>
        void OnRefreshBalance(SC_SUBS_REFRESH_BALANCE _SUBS_RefreshBalance) {
            m_PlayerInfoScp.ShowBalance(_SUBS_RefreshBalance.allPacketJetton);
            m_PlayerInfoScp.DO_ShowMeTimeNow(false);
        }

        /// <summary>
        /// Ignored unless the reels are in peek. Otherwise it stops the coin animation on the held
        /// reels and sets both toggle sets to the server's hold list.
        /// </summary>
        void _OnHoldReel(SC_SUBS_HOLD_REEL _SUBS_HoldReel) {
            if (!IsServerInPeek()) {
                return;
            }

            if (m_ScrollWhirlScp != null) {
                m_ScrollWhirlScp.StopGetJettonAni(_SUBS_HoldReel.haveHoldReel);
            }
            if (m_GameButtonScp != null) {
                m_GameButtonScp.ResetToggle(_SUBS_HoldReel.haveHoldReel);
            }
            if (m_GameButtonScpV != null) {
                m_GameButtonScpV.ResetToggle(_SUBS_HoldReel.haveHoldReel);
            }
        }
        
        /// <summary>
        /// At most one trigger coroutine runs at a time: a running one is stopped before the new
        /// one starts.
        /// </summary>
        void OpenFreeGame(bool bShouldShowTitle) {
            if (_freeGameTriggerCor != null) {
                StopCoroutine(_freeGameTriggerCor);
            }
            _freeGameTriggerCor = StartCoroutine(_DoFreeGame(bShouldShowTitle));
        }

        /// <summary>
        /// Locks both spin buttons and then waits 1.5 seconds.
        /// </summary>
        IEnumerator _DoFreeGame(bool bShowTitle) {
            m_SpinButton.SetSpinButtonStatus(UIGame20SpinButton.SpinButtonStatus.CanNotClick);
            m_SpinButtonV.SetSpinButtonStatus(UIGame20SpinButton.SpinButtonStatus.CanNotClick);
            yield return new WaitForSeconds(1.5f);
        }

        IEnumerator _WaitGameMiddleTime() {
            yield return new WaitForSeconds(JaltaRoToolBase.GAME_WAITTIME_MIDDLE);
        }

        /// <summary>
        /// Starts the coin-fly sound and starts all frame animations half a second later.
        /// </summary>
        IEnumerator _PlayWinCoinFly() {
            LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(EnumSoundType.SDDELUXE_WIN_COIN_FLY);
            yield return new WaitForSeconds(0.5f);
            if (m_FrameAniScp != null) {
                m_FrameAniScp.PlayAllFrameAni();
            }
            if (m_FrameAniScpV != null) {
                m_FrameAniScpV.PlayAllFrameAni();
            }
        }

        internal void _SendGameResultNtf() {
            if (!_bIsMyPlayNow) {
                return;
            }

            Debug.Log("send free game + " + IsServerInPeek() + " " + _iFreeTimes);
            if (IsServerInPeek()) {
                return;
            }
            if (_iFreeTimes <= 0) {
                return;
            }
        }

        /// <summary>
        /// Closes the rule page only if one was opened here, and forgets it so ShowRulePage opens a
        /// fresh one.
        /// </summary>
        internal void _ClearRuleText() {
            if (m_RuleRoot != null) {
                UIManager.RemovePageByName(UIManager.S_SUPER_DRAGON_DELUXE_RULE_VERTICAL);
                m_RuleRoot = null;
            }
        }

        /// <summary>
        /// An opened rule page is reactivated rather than opened again. A new page receives the
        /// cached odds.
        /// </summary>
        internal void ShowRulePage() {
            if (m_RuleRoot != null) {
                m_RuleRoot.SetActive(true);
                return;
            }
            m_RuleRoot = UIManager.OpenPage(UIManager.S_SUPER_DRAGON_DELUXE_RULE_VERTICAL, false);
            if (m_RuleRoot != null) {
                UIGame20RulePage _rulePage = m_RuleRoot.GetComponent<UIGame20RulePage>();
                if (_rulePage != null) {
                    _rulePage.SetOdds(_oddsCache);
                }
            }
        }

        // the record of the round shown
        internal void ShowRecordPage() {
            // The record page is given the room ID and game unique ID currently held by the text
            // component.
            GameObject _recordPage = UIManager.OpenPage(UIManager.S_SUPER_DRAGON_DELUXE_RECORD_VERTICAL, false);
            if (_recordPage != null) {
                _recordPage.GetComponent<UIGame20RecordPage>().InitRecordDetail(m_GameTextScp.RoomID, m_GameTextScp.GameUniqueID);
            }
        }

        /// <summary>
        /// Arms the auto timer unless play is paused. A long press on the spin button overrides the
        /// pause. _bToAuto true fires on the next frame, and false waits AUTO_PLAY_INTER_TIME. When
        /// not armed, the timer is set to -1.
        /// </summary>
        void _SetAutoTimeTick(bool _bToAuto) {
            bool _bShouldSetTick = false;
            if (_bIsAutoPasume) {
                _bShouldSetTick = false;
            } else {
                _bShouldSetTick = true;
            }

            if (m_SpinButton != null && m_SpinButton.GetSpinButtonMouseStatus() == UIGame20SpinButton.SpinButtonMouseStatus.LongStatus) {
                _bShouldSetTick = true;
            }

            if (_bShouldSetTick) {
                if (_bToAuto) {
                    _fAutoNextTime = Time.realtimeSinceStartup;
                } else {
                    _fAutoNextTime = Time.realtimeSinceStartup + JaltaRoToolBase.AUTO_PLAY_INTER_TIME;
                }
            } else {
                _fAutoNextTime = -1;
            }
        }

        /// <summary>
        /// Each frame, a due auto timer sends a start, but only when no start reply is pending, the
        /// reels are not in peek, and the state is Init or CommonGame. Auto play or a held spin
        /// button is needed. The timer is disabled before sending so only one start goes out. A
        /// passed reply deadline cancels the timer, and Escape toggles the quit box.
        /// </summary>
        void Update() {
            if (_fAutoNextTime != -1 && _fAutoNextTime < Time.realtimeSinceStartup) {
                if (!IsServerInPeek() && _fLocalResendOrRecetStartTime == -1) {
                    if (_curGameStatus == EnGameState.enGameState_In_CommonGame || _curGameStatus == EnGameState.enGameState_Init) {
                        if (_bIsAuto) {
                            _fAutoNextTime = -1;
                            _SetRestAutoTime(_iAutoTimes);
                            _SendGameStartNtf();
                        } else if (m_SpinButton != null && m_SpinButton.GetSpinButtonMouseStatus() == UIGame20SpinButton.SpinButtonMouseStatus.LongStatus) {
                            _fAutoNextTime = -1;
                            _SendGameStartNtf();
                        }
                    }
                }
            }
            
            if (_fLocalResendOrRecetStartTime != -1 && _fLocalResendOrRecetStartTime < Time.realtimeSinceStartup) {
                if (_curGameStatus == EnGameState.enGameState_In_CommonGame || _curGameStatus == EnGameState.enGameState_Init) {
                    _fAutoNextTime = -1;
                }    
            }

            if (Input.GetKeyDown(KeyCode.Escape)) {
                _DoQuitButtonEvent();
            }
        }

        /// <summary>
        /// Acts as a toggle: a second press closes the box. OK leaves through OnBackButtonClick,
        /// and cancel closes the box.
        /// </summary>
        internal void _DoQuitButtonEvent() {
            if (_gTuichuBox != null) {
                UIManager.RemovePageByName(UIManager.S_MESSAGEBOX);
                _gTuichuBox = null;
            } else {
                _gTuichuBox = UIManager.OpenPage(UIManager.S_MESSAGEBOX, false);
                UIMessageBoxPage _msg_box = _gTuichuBox.GetComponent<UIMessageBoxPage>();
                if (_msg_box != null) {
                    _msg_box.Init(MessageBoxType.enMessageBoxType_OK_CACNEL, LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_NOTICE_TITLE), LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_BACKPAGE_BACK_MAKESURE), _DoQuitButtonEventCallback);
                }
            }
        }

        void _DoQuitButtonEventCallback(MessageBoxResult _result) {
            if (MessageBoxResult.OK == _result) {
                OnBackButtonClick();
            } else {
                UIManager.RemovePageByName(UIManager.S_MESSAGEBOX);
                _gTuichuBox = null;
            }
        }

        /// <summary>
        /// Switches between player and spectator: the player roots and buttons are shown for the
        /// seated player and the view roots for a spectator. The interactable state follows the
        /// same flag.
        /// </summary>
        internal void _UpdateUIGameButtonState(bool bIsMyPlay) {
            _bIsMyPlayNow = bIsMyPlay;
            if (m_PlayerInfoScp != null) {
                m_PlayerInfoScp.SetIsMyPlayer(_bIsMyPlayNow);
            }
            if (m_PlayerHaveMainGameBetRoot != null) {
                m_PlayerHaveMainGameBetRoot.SetActive(_bIsMyPlayNow);
            }
            if (m_PlayerHaveMainGameBetRootV != null) {
                m_PlayerHaveMainGameBetRootV.SetActive(_bIsMyPlayNow);
            }
            if (m_PlayerHaveFreeGameRoot != null) {
                m_PlayerHaveFreeGameRoot.SetActive(_bIsMyPlayNow);
            }
            if (m_PlayerHaveFreeGameRootV != null) {
                m_PlayerHaveFreeGameRootV.SetActive(_bIsMyPlayNow);
            }
            if (m_ViewRootGo != null) {
                m_ViewRootGo.SetActive(!_bIsMyPlayNow);
            }
            if (m_ViewRootGoV != null) {
                m_ViewRootGoV.SetActive(!_bIsMyPlayNow);
            }
            if (m_GameButtonScp != null) {
                if (bIsMyPlay) {
                    m_GameButtonScp.ShowPlayerButtons();
                    if (m_GameButtonScpV != null) {
                        m_GameButtonScpV.ShowPlayerButtons();
                    }
                } else {
                    m_GameButtonScp.ShowViewerButtons();
                    if (m_GameButtonScpV != null) {
                        m_GameButtonScpV.ShowViewerButtons();
                    }
                }
                m_GameButtonScp.SetButtonInteractable(bIsMyPlay);
            }
            if (m_GameButtonScpV != null) {
                m_GameButtonScpV.SetButtonInteractable(bIsMyPlay);
            }
        }

        /// <summary>
        /// Acts only in common play. Both spin buttons take the new mouse state, and entering the
        /// long-press state sends a start straight away.
        /// </summary>
        internal void DoToggleChange(UIGame20SpinButton.SpinButtonMouseStatus status) {
            if (_curGameStatus == EnGameState.enGameState_In_CommonGame) {
                if (m_SpinButton != null) {
                    m_SpinButton.SetSpinButtonMouseStatus(status);
                }
                if (m_SpinButtonV != null) {
                    m_SpinButtonV.SetSpinButtonMouseStatus(status);
                }

                if (status == UIGame20SpinButton.SpinButtonMouseStatus.LongStatus) {
                    _SendGameStartNtf();
                }
            }
        }

        /// <summary>
        /// Hides both main roots and their parents first. Init and CommonGame show them again,
        /// re-enable the game buttons and reset the spin buttons. Any other state leaves them
        /// hidden.
        /// </summary>
        private void _UpdateUIState(EnGameState _state) {
            if (m_MainGameRoot != null) {
                m_MainGameRoot.SetActive(false);
                m_MainGameRoot.transform.parent.gameObject.SetActive(false);
            }
            if (m_MainGameRootV != null) {
                m_MainGameRootV.SetActive(false);
                m_MainGameRootV.transform.parent.gameObject.SetActive(false);
            }
            _curGameStatus = _state;
            switch (_state) {
                case EnGameState.enGameState_Init:
                case EnGameState.enGameState_In_CommonGame: {
                        m_MainGameRoot.SetActive(true);
                        m_MainGameRoot.transform.parent.gameObject.SetActive(true);
                        if (m_MainGameRootV != null) {
                            m_MainGameRootV.SetActive(true);
                            m_MainGameRootV.transform.parent.gameObject.SetActive(true);
                        }
                        m_GameButtonScp.EnableGameButton(true);
                        if (m_GameButtonScpV != null) {
                            m_GameButtonScpV.EnableGameButton(true);
                        }
                        m_SpinButton.ResetSpinButton();
                        if (m_SpinButtonV != null) {
                            m_SpinButtonV.ResetSpinButton();
                        }
                        break;
                    }
            }
        }

        /// <summary>
        /// Returns early when the player-info component is already destroyed. Offline closes the
        /// player panel but leaves the layout and stored game state unchanged.
        /// </summary>
        private void _GameStatusChange(EnPlayerState _styles, string _infoStr) {
            if (!m_PlayerInfoScp) {//If my player came and quit quickly.
                return;
            }
            _curPlayerStatus = _styles;
            switch (_styles) {
                case EnPlayerState.enPlayerState_Init:
                case EnPlayerState.enPlayerState_Quit: {
                        m_PlayerInfoScp.CloseMyPlayer();
                        _UpdateUIState(EnGameState.enGameState_In_CommonGame);
                        break;
                    }
                case EnPlayerState.enPlayerState_Sit: {
                        m_PlayerInfoScp.DoHaveMyPlayer(false);
                        _UpdateUIState(EnGameState.enGameState_In_CommonGame);
                        break;
                    }
                case EnPlayerState.enPlayerState_Playing_CommonGame_Show: {
                        m_PlayerInfoScp.DoHaveMyPlayer(false);
                        _UpdateUIState(EnGameState.enGameState_In_CommonGame);
                        _UpdatePlayingCommonGameShow(_infoStr);
                        break;
                    }
                case EnPlayerState.enPlayerState_OffLine: {
                        m_PlayerInfoScp.CloseMyPlayer();
                        break;
                    }
            }
        }

        /// <summary>
        /// The scene string carries the remaining auto spins. They are restored and the timer
        /// restarts after the normal interval.
        /// </summary>
        private void _UpdatePlayingCommonGameShow(string _sceneStr) {
            CommonGame_Show_Scene _cus = JsonUtility.FromJson<CommonGame_Show_Scene>(_sceneStr);
            _SetRestAutoTime(_cus.remaindAutoTimes);
            _ResumeAutoTick(false);
            m_GameButtonScp.SetAutoButtonState(_bIsAuto, _cus.remaindAutoTimes, false);
            if (m_GameButtonScpV != null) {
                m_GameButtonScpV.SetAutoButtonState(_bIsAuto, _cus.remaindAutoTimes, false);
            }
        }
    }
}
