/*
 * Drives one game room's UI from server messages and player input. Handlers for room entry,
 * reconnect, spin start, free-game start, jackpot turnover and leave write shared fields such as
 * the bet per line, line count, running win, auto-spin counter and the _bIsMyPlayNow /
 * _bIsWhirlingNow / _bIsFreeGameWill / _bIsJackpotWIll flags, then push values to the text,
 * button, player-info, reel and jackpot scripts and to their optional V counterparts. Outgoing
 * requests are JsonUtility-serialized and sent under a numeric sub-type; most of them bump the
 * logic sequence, which CheckSeq later compares with the server's value. The spin guards in
 * SendGameStart and the auto-spin timer in ScheduleNextAuto both read the flags these handlers
 * set.
 */
namespace Game17New {
    using System;
    using Dragons5Proto;
    using UnityEngine;
    using ClientProto;

    internal sealed partial class UIGame17NewRoot : MonoBehaviour {
        private static UIGame17NewRoot _instance = null;

        #region State

        /// <summary>
        /// 普通游戏开始结果的处理
        /// </summary>
        private void OnGameStart(Dragons5Proto.SC_SUBS_GAME_START msg, bool isReplay) {
            m_GameButtonScp.CloseBetMenu();

            m_PlayerInfoScp.SetCoin(msg.curJetton);

            // A new common spin starts the free-game accumulator over at zero.
            _lFreeGameTotalWin = 0L;

            SetSelectDragonName(string.Empty);
            // -1 disarms the wait timer set when the request was sent, because the reply has
            // arrived.
            _fLocalResendOrRecetStartTime = -1f;

            if (!isReplay) {
                _lLastServerTimestamp = msg.timestamp;
            }

            StopShows();
            // The server sends the bet per line multiplied by ten; dividing by 10.0f gives
            // fractional bets such as 2.5.
            _iBetCount = msg.iBet * 1.0f / 10.0f;
            _iLineCount = msg.iLineCnt;
            _lCurTotalWin = msg.iTotalWinScore;
            m_GameTextScp.SetWin(0L);

            SetGameState(GameState.enGameState_In_CommonGame);
            SetJackpotPools(msg.GrandScore, msg.MajorScore, msg.MinorScore, msg.MiniScore, true);
            m_GameTextScp.SetBet(System.Convert.ToInt64((_iBetCount * _iLineCount)));
            m_PlayerInfoScp.SetBet(System.Convert.ToInt64((_iBetCount * _iLineCount * GetRoomType())));

            string[,] lineBlock = ToSymbolGrid(msg.iLineBolck);
            m_ScrollWhirlScp.SetSymbols(lineBlock, false);
            // In a common spin the cumulative win and the win of this spin are the same value, so
            // _lCurTotalWin is passed for both.
            m_ScrollWhirlScp.SetWinLines(msg.winPayLineInfo, _lCurTotalWin, _lCurTotalWin);
            m_ScrollWhirlScp.StartScroll(msg.timestamp, _bIsTurbo);

            if (m_ScrollWhirlScpV != null) {
                m_ScrollWhirlScpV.SetSymbols(lineBlock, false);
                m_ScrollWhirlScpV.SetWinLines(msg.winPayLineInfo, _lCurTotalWin, _lCurTotalWin);
                m_ScrollWhirlScpV.StartScroll(msg.timestamp, _bIsTurbo);
            }

            // These two flags make SendGameStart refuse the next spin until the jackpot or free
            // game has been handled.
            _bIsJackpotWIll = msg.bHaveJackPot;
            _bIsFreeGameWill = msg.bHaveSmallGame;

            // Auto play is paused and not stopped, so the remaining auto count survives the free
            // game.
            if (_bIsFreeGameWill) {
                PauseAuto();
            }

            m_GameButtonScp.SetSpinState(_bIsMyPlayNow, _bIsWhirlingNow, _bIsTurbo, _bIsAuto, _iAutoTimes, true);

            m_GameTextScp.SetPeriode(msg.periode.ToString());
            m_GameTextScp.SetPeriodeV(msg.periode.ToString());

            _bOpenGamble = msg.bOpenGamble;

            // Builds one history block per winning line. Odds is winScore times SelectMultiplier
            // and Win total multiplies that by GetBetCount(); for example winScore 5 and
            // multiplier 2 give odds 10.
            if (msg.winPayLineInfo != null) {
                string result = string.Empty;
                for (int i = 0; i < msg.winPayLineInfo.Length; i++) {
                    result += "Periode : " + msg.periode.ToString() + "\n";
                    result += "Line : " + msg.winPayLineInfo[i].iLineNum.ToString() + "\n";
                    result += "combination : " + msg.winPayLineInfo[i].WinSymbol + "\n";
                    result += "Bet amount : " + GetBetCount().ToString() + "\n";
                    result += "Odds : " + (msg.winPayLineInfo[i].winScore * msg.winPayLineInfo[i].SelectMultiplier).ToString() + "\n";
                    result += "Win total : " + (msg.winPayLineInfo[i].winScore * msg.winPayLineInfo[i].SelectMultiplier * GetBetCount()).ToString() + "\n";
                    result += "......................................\n";
                }

                m_GameTextScp.SetHistory(result);
            }
        }
        #endregion

        private void bgtk() {
        }

        #region 当jackpot 人信息 翻

        /// <summary>
        /// Applies one revealed card in the jackpot pick. When bAward is set, the prize title is
        /// shown and the total win and jackpot score go through OnScrollWin; otherwise only the
        /// refreshing state on the player panel is cleared. The gamble flag is taken from the
        /// message in both cases.
        /// </summary>
        private void OnJackpotTurnover(Dragons5Proto.SC_SUBS_GAME_JACKPOT_TURNOVER_DRAGON msg) {
            m_JackpotScp.JackpotPlayWin(msg.posX, msg.dragonSeqIndex, msg.dragon);
            m_PlayerInfoScp.SetCoin(msg.curJetton);

            if (msg.bAward) {
                m_JackpotScp.ShowWinTitle(msg.JackPotDragon);
                
                OnScrollWin(msg.totalWin, msg.jackPotScore);

            } else {
                m_PlayerInfoScp.SetRefreshing(false);
            }
            _bOpenGamble = msg.bOpenGamble;
        }

        #endregion 结束翻

        internal int bgsp() {
            return this._logicSeq;
        }

        #region 玩家离开
        /// <summary>
        /// A leave message for any other id means the seat holder changed. The seat is cleared, bet
        /// and win read zero, and SetMyPlayNow(true) is called. For the local account it closes the
        /// message box and the wait page, then either applies the exit or shows the server's reason
        /// as a tip.
        /// </summary>
        private void OnLeave(Dragons5Proto.SC_SUBS_LEAVE msg) {
            string id = LMMonoSingleton<LoginManager>.GetInstance().GetAccountBaseInfo().id;
            if (msg.levelPlayerId.CompareTo(id) != 0) {
                SetPlayerState(PlayerState.enPlayerState_Init, string.Empty);
                m_GameTextScp.SetWin(0L);
                m_GameTextScp.SetBet(0L);
                SetMyPlayNow(true);
                return;
            }

            UIManager.RemovePageByName(UIManager.S_MESSAGEBOX);
            // The message box is removed, so its reference is dropped to keep OnBackButton's
            // toggle in step.
            _gTuichuBox = null;
            UIManager.RemovePageByName(UIManager.S_WAITTIPSPAGE_DUOMINO);

            if (msg.result) {
                // The coin total is passed to the login manager only when jetton is above this
                // bound; otherwise the stored total is left unchanged.
                if (msg.jetton > -999999999L) {
                    LMMonoSingleton<LoginManager>.GetInstance().SetAllCoin(msg.jetton);
                }

                // Kept so BackToLobby can turn it into the lobby's back reason.
                _sKnickReason = msg.reason;

                //如果是滚动或转动状态
                if ((m_ScrollWhirlScp.GetScrollState() != default(UIGame17NewScrollWhirlScp.ScrollState)) 
                    && (GetCurGameStatus() == GameState.enGameState_In_CommonGame || GetCurGameStatus() == GameState.enGameState_In_SmallGame)) {
                    // While reels are still moving in a common or small game, the exit is only
                    // flagged, so the spin can finish before leaving.
                    _bKnickFromServerForGetoutAfterScroll = true;
                } else {
                    // When the reels are idle, bMustOut leaves at once; otherwise the exit is
                    // deferred through the same flag.
                    if (msg.bMustOut) {
                        BackToLobby();
                    } else {
                        _bKnickFromServerForGetoutAfterScroll = true;
                    }
                }
            } else {
                GameManager.Show_Msg(msg.reason, GameManager.ENUM_SHOW_TYPE.enType_Tip, string.Empty);
            }
        }
        #endregion

        #region 选择龙 结束 提示
        /// <summary>
        /// Shows the dragon choice page and returns whether it is available. An existing root is
        /// only reactivated and Open is not called again. A new page is created through UIManager,
        /// and Open gets the remaining select count. The method returns false when the page or its
        /// UIGame17NewChoiceDragonPage component cannot be obtained.
        /// </summary>
        internal bool ShowSelectDragonPage() {
            if (m_SelectDragonRoot) {
                m_SelectDragonRoot.SetActive(true);
                return true;
            } else {
                m_SelectDragonRoot = UIManager.ShowPage(GameDefine.EnumGameId.FiveDragonNew, UIManager.EnumPageDir.ExtraPage, 0);
                if (m_SelectDragonRoot) {
                    m_SelectDragonPage = m_SelectDragonRoot.GetComponent<UIGame17NewChoiceDragonPage>();
                    if (m_SelectDragonPage) {
                        m_SelectDragonPage.Open(_iFreeGameAllowTimes);
                        return true;
                    }
                }
            }
            return false;
        }
        #endregion

        #region 暂停自动
        /// <summary>
        /// Sets -1 as the next auto time, which disables the timed auto spin until it is resumed.
        /// The pause flag makes ScheduleNextAuto keep it off outside the small game.
        /// </summary>
        private void PauseAuto() {
            _bIsAutoPasume = true;
            _fAutoNextTime = -1f;
        }
        #endregion

        #region 触发jackpot 状态机转换
        /// <summary>
        /// Any running jackpot coroutine is stopped first, so two triggers never run at once and
        /// the handle always points to the latest one.
        /// </summary>
        private void StartJackpotTrigger(bool immediately) {
            if( null != _jackpotTriggerCor)
                StopCoroutine(_jackpotTriggerCor);
            _jackpotTriggerCor = StartCoroutine(JackpotTrigger(immediately));
        }

        #endregion

        #region new
        /// <summary>
        /// Sends sub-type 19 with an empty CS_SUBS_SET_AUTO_TIMES body. Unlike most senders here,
        /// it does not advance the logic sequence.
        /// </summary>
        internal void SendSkipScrollStep() {
            Dragons5Proto.CS_SUBS_SET_AUTO_TIMES request = new Dragons5Proto.CS_SUBS_SET_AUTO_TIMES();
            string message = JsonUtility.ToJson(request);
            UIManager.SendToServerCommonEvent(S2C_MSG_CMD.CMD_GAME_MESSAGE, 
                GetGameName(), 
                19, 
                message);
        }

        #endregion

        #region 玩家请求进入房间
        /// <summary>
        /// Rebuilds the whole room view from the lobby's room-enter body. It returns if the body is
        /// missing, parses the table JSON in fixRoomPrivate, resets the spin and feature flags,
        /// fills the text, button and jackpot panels, restores the player state and its scene,
        /// replays the last sub-message and finally opens the room tips page. OnReconnect also
        /// calls it.
        /// </summary>
        private void EnterRoom() {
            ClientProto.SC_CMD_ROOM_ENTER_body enterBody = LMMonoSingleton<LobbyManager>.GetInstance().GetRoomEnterBody();
            if (enterBody == null) {
                return;
            }
            StopShows();
            ClientProto.FixRoomInfo roomInfo = enterBody.roomInfo;
            if (roomInfo == null) {
                UnityEngine.Debug.LogError("RoomInfo is null !!");
            }
            string privateJson = roomInfo.fixRoomPrivate;
            if (privateJson == null) {
                UnityEngine.Debug.LogError("fixRoomPrivate is null!!");
            }
            Dragons5Proto.TableInfo tableInfo = JsonUtility.FromJson<Dragons5Proto.TableInfo>(privateJson);
            _bIsMyPlayNow = true;

            SetLogicSeq(tableInfo.logicSeq);
            // A room type of 0 is treated as 1, so bet and coin checks that multiply by
            // GetRoomType() never become zero.
            _roomType = tableInfo.roomType == 0f ? 1f : tableInfo.roomType;
            _iLineCount = tableInfo.lineCnt;
            // Same tenfold encoding as the spin result: betCnt 25 gives 2.5 per line.
            _iBetCount = tableInfo.betCnt / 10f;

            _bIsWhirlingNow = false;
            _bIsFreeGameWill = false;
            _bIsJackpotWIll = false;
            _bIsAutoPasume = false;
            _lFreeGameTotalWin = 0L;
            _fLocalResendOrRecetStartTime = -1f;
            _iBetAray = tableInfo.betArry;
            _bOpenGamble = tableInfo.bOpenGamble;
            _lLastServerTimestamp = tableInfo.curTimestamp;
            if (enterBody.memberlist.Length > 0) {
                m_PlayerInfoScp.SetPlayer(enterBody.memberlist[0].icon, enterBody.memberlist[0].jetton, enterBody.memberlist[0].name);
                // The first member is the seat holder. If that id is not the local account, the
                // client only watches, and the sends that check _bIsMyPlayNow do nothing.
                if (enterBody.memberlist[0].id.CompareTo(LMMonoSingleton<LoginManager>.GetInstance().GetAccountBaseInfo().id) != 0) {
                    _bIsMyPlayNow = false;
                }
            }

            SetMyPlayNow(_bIsMyPlayNow);
            SetJackpotPools(tableInfo.GrandScore, tableInfo.MajorScore, tableInfo.MinorScore, tableInfo.MiniScore, false);
            m_GameTextScp.SetPeriode(tableInfo.gameUniqueId.ToString());
            m_GameTextScp.SetPeriodeV(tableInfo.gameUniqueId.ToString());
            m_GameTextScp.SetRoom(roomInfo.roomId);
            long temBet = System.Convert.ToInt64((_iBetCount * _iLineCount));
            m_GameTextScp.SetBet(temBet);
            m_GameTextScp.SetBetV(temBet);

            m_GameTextScp.SetWin(0L);
            m_GameTextScp.SetWinV(0L);

            // The table's integer status is cast straight to GameState, so the numbering on both
            // sides must match.
            SetGameState((GameState)tableInfo.gameStatus);
            m_GameButtonScp.SetGambleVisible(false);
            m_GameButtonScp.ToggleAutoSelectPanel(true);
            m_GameButtonScp.SetSpinState(_bIsMyPlayNow, _bIsWhirlingNow, _bIsTurbo, _bIsAuto, _iAutoTimes, false);
            m_GameButtonScp.CloseBetMenu();
            // The bet menu lists total bets, so each per-line entry is multiplied by the line
            // count; for example 5 with 20 lines becomes 100.
            int[] temBetArray = new int[tableInfo.betArry.Length];
            for (int i = 0; i < tableInfo.betArry.Length; i++) {
                temBetArray[i] = tableInfo.betArry[i] * _iLineCount;
            }
            m_GameButtonScp.SetBetList(temBetArray);

            m_GameTextScp.SetLines(tableInfo.lineCnt);
            m_GameTextScp.SetBetPerLine(_iBetCount, _iLineCount);
            m_JackpotScp.RefreshUIPanel();

            SetPlayerState((PlayerState)tableInfo.playerState, tableInfo.sceneInfo);
            // Runs after the state and scene are restored, so the replayed message finds the UI
            // already set up.
            ReplayLastMessage(tableInfo.lastSubMessage);
            
            GameObject tips = UIManager.OpenPage(UIManager.S_BIRDS_PARTY_RULE, false);
            if (null!=tips) {
                UITipsPage tipsPage = tips.GetComponent<UITipsPage>();
                if (null != tipsPage) {
                    // The localized template is filled with 1 and the room type.
                    string temStr = string.Format(LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_EVROLIA_OPEN_ROOM_TIPS), 1, GetRoomType()) ;
                    tipsPage.OpenTipsPage(temStr, 2f);
                }
            }
        }
        #endregion

        #region 选择龙王动画序列
        /// <summary>
        /// Plays one frame-animation sequence on whichever frame-animation scripts exist.
        /// </summary>
        internal void bgwv(int sequence) {
            if (m_FrameAniScp != null) {
                m_FrameAniScp.PlayOnce(sequence);
            }
            if (m_FrameAniScpV != null) {
                m_FrameAniScpV.PlayOnce(sequence);
            }
        }
        #endregion 选择龙王动画

        /// <summary>
        /// Only a watching client skips scroll steps; the seat holder's own reels are left to run.
        /// </summary>
        private void OnSkipScrollStep()
        {
            if(IsMyPlayNow()){
                return;
            }
            SkipScrollStep();
        }

        #region 发送选择小游戏命令
        /// <summary>
        /// Sends the chosen dragon name under sub-type 6 and advances the logic sequence. Watchers
        /// send nothing.
        /// </summary>
        internal void bgvp(string dragonName) {
            if (!_bIsMyPlayNow) {
                return;
            }
            var request = new Dragons5Proto.CS_SUBS_GAME_SMALLGAME_SELECT_DRAGON {
                SelectWildName = dragonName
            };
            string message = JsonUtility.ToJson(request);
            int subType = 6;
            UIManager.SendToServerCommonEvent(S2C_MSG_CMD.CMD_GAME_MESSAGE, 
                GetGameName(), 
                subType, 
                message);
            AddLogicSeq();
        }

        /// <summary>
        /// Enters the small-game state, then schedules the next auto spin after the normal
        /// interval; in the small game ScheduleNextAuto always schedules one.
        /// </summary>
        private void bgum() {
            SetGameState(GameState.enGameState_In_SmallGame);
            ScheduleNextAuto(false);
        }
        #endregion 小游戏处理

        #region 启动点击到底-弹出tips
        /// <summary>
        /// Opens the shared tips page and shows the text for 1 second. Nothing happens if the page
        /// or its UITipsPage component is missing.
        /// </summary>
        internal void ShowTips(string tipsText) {
            GameObject tips = UIManager.OpenPage(UIManager.S_BIRDS_PARTY_RULE, false);
            if (null != tips) {
                UITipsPage tipsPage = tips.GetComponent<UITipsPage>();
                if(null != tipsPage){
                    tipsPage.OpenTipsPage(tipsText, 1f);
                }
            }
        }
        #endregion 

        #region 翻龙的数据从服务器拿下来
        /// <summary>
        /// Restores an interrupted jackpot pick from scene JSON. Each revealed card is placed by
        /// its posX, together with the count of revealed cards and its dragon.
        /// </summary>
        private void RestoreJackpotScene(string sceneJson) {
            Dragons5Proto.TurnOverDragon_Scene scene = JsonUtility.FromJson<Dragons5Proto.TurnOverDragon_Scene>(sceneJson);
            // 将界面显示的分数
            _lCurTotalWin = scene.totalWin;
            m_GameTextScp.SetWinV(0L);
            if (scene.haveTurnOver != null) {
                for (int i = 0; i < scene.haveTurnOver.Length; i++) {
                    m_JackpotScp.SetCardInfoPanel(scene.haveTurnOver[i].posX, scene.haveTurnOver.Length, scene.haveTurnOver[i].Dragon);
                }
            }
        }

        #endregion

        #region 下注额度计算
        /// <summary>
        /// Total bet for one spin, per-line bet times lines, without the room-type multiplier.
        /// </summary>
        internal float bgtb() {
            return _iBetCount * _iLineCount;
        }

        internal int GetLineCount() {
            return _iLineCount;
        }
        #endregion

        #region 触发点击退出的按钮
        /// <summary>
        /// While the seat holder is in the small game, leaving is refused with a tip. Otherwise the
        /// button toggles a confirm box: a second press closes it, and a first press opens it and
        /// hands OnLeaveBoxClose the result.
        /// </summary>
        internal void OnBackButton() {
            //如果是小游戏中
            if (IsMyPlayNow() && GetCurGameStatus() == GameState.enGameState_In_SmallGame) {
                ShowTips(LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_EVROLIA_FREEGAME_LEAVE_LIMIT));
                return;
            }
            if (null != _gTuichuBox) {
                UIManager.RemovePageByName(UIManager.S_MESSAGEBOX);
                _gTuichuBox = null;
            } else {
                _gTuichuBox = UIManager.OpenPage(UIManager.S_MESSAGEBOX, false);
                UIMessageBoxPage msgBoxPage = _gTuichuBox.GetComponent<UIMessageBoxPage>();
                if(null !=msgBoxPage){
                    msgBoxPage.Init(MessageBoxType.enMessageBoxType_OK_CACNEL,
                        LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_NOTICE_TITLE),
                        LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_BACKPAGE_BACK_MAKESURE),
                        this.OnLeaveBoxClose);
                }
            }
        }

        #endregion

        #region 玩家跳转龙门派
        /// <summary>
        /// Collecting the gamble routes the gamble amount through OnScrollWin as both the total and
        /// this win.
        /// </summary>
        private void OnGambleCollect() {//结束
            OnScrollWin(_lGambleAmount, _lGambleAmount);
        }
        /// <summary>
        /// 玩家退出返回大厅
        /// </summary>
        private void BackToLobby() {
            // Switches to the home state only from the game state, so a second call after the
            // switch does nothing.
            if (CoreEntry.GetCurStateName() == "CStateGame") {
                CoreEntry.ChangeState("CStateHome", false);
                LMMonoSingleton<LobbyManager>.GetInstance().SetBackReason(GameManager.getTitleStr(this._sKnickReason));
            }
        }
        #endregion

        #region 免费显示荷花盘权重
        /// <summary>
        /// Passes the weights to both frame-animation scripts if present and plays the free-game
        /// win sound once.
        /// </summary>
        internal void SetLianhuaWeights(int[][] weights) {
            if (m_FrameAniScp != null) {
                m_FrameAniScp.SetLianhuaWeights(weights);
            }
            if (m_FrameAniScpV != null) {
                m_FrameAniScpV.SetLianhuaWeights(weights);
            }
            LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(eAudioName.FIVEDRAGON_WIN_REDBAG_FREEGAME);
        }
        #endregion

        /// <summary>
        /// Clears any running shows before returning to the common-game state.
        /// </summary>
        internal void BackToCommonGame() {
            StopShows();
            SetGameState(GameState.enGameState_In_CommonGame);
        }

        /// <summary>
        /// A looping sound goes through PlayEffectLoopStart; others play once.
        /// </summary>
        internal void PlaySound(eAudioName sound, bool loop) {
            if (loop) {
                LMMonoSingleton<SoundManager>.GetInstance().PlayEffectLoopStart(sound);
            }  else {
                LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(sound);
            }
        }

        #region 发送预约好状态
        /// <summary>
        /// Sends a spin request and returns whether it was sent. It refuses while not seated, while
        /// reels turn, or while a free game or jackpot is pending. A coin shortage also stops auto
        /// play and shows a tip. Spin buttons lock before sending, and the resend timer is armed
        /// with SERVER_WAIT_TIME.
        /// </summary>
        internal bool SendGameStart() {
            if (!_bIsMyPlayNow) {
                return false;
            }
            if (_bIsWhirlingNow) {
                return false;
            }
            if (_bIsFreeGameWill) {
                return false;
            }
            if (_bIsJackpotWIll) {
                return false;
            }
            // The required coins include the room type: 2.5 per line, 20 lines and room type 2
            // need 100.
            if(!m_PlayerInfoScp.HasCoin(System.Convert.ToInt64((_iBetCount * _iLineCount * GetRoomType())))){
                if (_bIsAuto) {
                    StopAuto();
                }
                ShowTips(LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_EVROLIA_TIPS_COIN_SHORTAGE));
                return false;
            }
            
            m_GameButtonScp.SetSpinState(false, true, _bIsTurbo, _bIsAuto, _iAutoTimes, false);
            // The auto counter is used up one per spin. At 1 it drops to 0 and this request still
            // goes out as auto; on the next call at 0, auto is switched off before the request is
            // built.
            if (_bIsAuto) {
                if (_iAutoTimes <= 0) {
                    _iAutoTimes = 0;
                    _bIsAuto = false;
                } else {
                    _iAutoTimes--;
                }
            }
            var request = new Dragons5Proto.CS_SUBS_GAME_START {
                LineCount = _iLineCount,
                iBet = System.Convert.ToInt32(_iBetCount*10),
                bIsAuto = _bIsAuto
            };
            string message = JsonUtility.ToJson(request);
            int subType = 1;
            UIManager.SendToServerCommonEvent(S2C_MSG_CMD.CMD_GAME_MESSAGE, 
                GetGameName(), 
                subType, 
                message);
            AddLogicSeq();

            // Holds the time by which the reply is expected; OnGameStart and OnFreeGameStart reset
            // it to -1.
            _fLocalResendOrRecetStartTime = Time.realtimeSinceStartup + Game17NewUIUtil.SERVER_WAIT_TIME;

            return true;
        }

        /// <summary>
        /// 发送设置自动计数
        /// </summary>
        internal void bgvy() {
            // Sub-type 19 with an empty body, without advancing the logic sequence.
            var request = new Dragons5Proto.CS_SUBS_SET_AUTO_TIMES();
            string message = JsonUtility.ToJson(request);
            UIManager.SendToServerCommonEvent(S2C_MSG_CMD.CMD_GAME_MESSAGE, 
                GetGameName(), 
                19,
                message);
        }

        /// <summary>
        /// Stops every frame animation on whichever frame-animation scripts exist.
        /// </summary>
        internal void StopFrameAnimations() {
            if(m_FrameAniScp!=null)
                m_FrameAniScp.StopAll();
            if (m_FrameAniScpV != null) {
                m_FrameAniScpV.StopAll();
            }
        }
        #endregion

        #region 我的游戏处理
        /// <summary>
        /// Same single-coroutine rule as StartJackpotTrigger, applied to the free-game trigger.
        /// </summary>
        private void StartFreeGameTrigger(bool immediately) {
            if( null != _freeGameTriggerCor)
                StopCoroutine(_freeGameTriggerCor);
            _freeGameTriggerCor = StartCoroutine(FreeGameTrigger(immediately));
        }

        /// <summary>
        /// After a reconnect, a table whose nonzero logicSeq already equals the local sequence is
        /// taken as current and is not reloaded. Any other case, including a plain room enter,
        /// rebuilds the room through EnterRoom.
        /// </summary>
        private void OnReconnect(int eventId, object eventArg) {
            ClientProto.SC_CMD_ROOM_ENTER_body lobby = LMMonoSingleton<LobbyManager>.GetInstance().GetRoomEnterBody();
            if (lobby == null) {
                return;
            }
            if (lobby.isReconnect) {
                ClientProto.FixRoomInfo roomInfo = lobby.roomInfo;
                Dragons5Proto.TableInfo result = JsonUtility.FromJson<Dragons5Proto.TableInfo>(roomInfo.fixRoomPrivate);
                if (result.logicSeq != 0 &&  result.logicSeq == bgsp()) {
                    return;
                }
            }
            EnterRoom();
        }
        #endregion

        #region 更新Free部分，从服务器接的数据
        /// <summary>
        /// Restores free-game progress from scene JSON. Remaining spins are total minus used; for
        /// example 10 total and 10 used leave 0, and the state drops back to the common game.
        /// </summary>
        private void bgui(string sceneJson) {
            Dragons5Proto.FreeGame_Scene scene = JsonUtility.FromJson<Dragons5Proto.FreeGame_Scene>(sceneJson);
            // 设置免费界面的分数
            _lCurTotalWin = scene.totalWin;
            _lFreeGameTotalWin = scene.totalWin;
            m_GameTextScp.SetFreeTimes(scene.curFreeTimes, scene.TotalFreeTimes);
            m_GameTextScp.SetSelectDragonTimes(scene.rmaindSelectDragonTimes);

            _iFreeTimes = scene.TotalFreeTimes - scene.curFreeTimes;
            _iFreeGameAllowTimes = scene.rmaindSelectDragonTimes;
            SetSelectDragonName(scene.selectDragonName);

            if ((scene.TotalFreeTimes - scene.curFreeTimes) <= 0) {
                SetGameState(GameState.enGameState_In_CommonGame);
            }
        }
        #endregion Free部分

        #region 发送设置自动计数
        /// <summary>
        /// Sends sub-type 12 with an empty body and advances the logic sequence. Watchers send
        /// nothing.
        /// </summary>
        internal void bgvv() {//auto
            if (!_bIsMyPlayNow) {
                return;
            }

            var request = new Dragons5Proto.CS_SUBS_SET_AUTO_TIMES();
            string message = JsonUtility.ToJson(request);
            UIManager.SendToServerCommonEvent(S2C_MSG_CMD.CMD_GAME_MESSAGE, 
                GetGameName(), 
                12,
                message);

            AddLogicSeq();
        }
        #endregion

        /// <summary>
        /// Returns true when the client is out of step and a revert was started. The server's seq
        /// is accepted when the local sequence equals it or is one or two behind, and the local
        /// value then moves to seq. Example: local 7 accepts 7, 8 or 9, but 10 sets the sequence to
        /// -1, pushes the next heartbeat 2 seconds out and requests a game revert.
        /// </summary>
        private bool CheckSeq(int seq) {
            UnityEngine.Debug.LogError("ISEQ:" + seq + ":" + bgsp());
            if (bgsp() != seq &&  bgsp() != (seq -1) && bgsp() != (seq-2)) {
                UnityEngine.Debug.LogError("ProcessNeedRevertGame:" + seq + ":" + bgsp());
                SetLogicSeq(-1);
                Network.NextHeartBeatTimeUpdate(Time.realtimeSinceStartup + 2f);
                Network.RequestRevertGame();
                return true;
            } else {
                SetLogicSeq(seq);
                return false;
            }
        }

        /// <summary>
        /// Sends sub-type 3 with an empty body and advances the logic sequence; it has no seat
        /// check.
        /// </summary>
        internal void bgvw() {
            var request = new Dragons5Proto.CS_SUBS_SET_AUTO_TIMES();
            string message = JsonUtility.ToJson(request);
            UIManager.SendToServerCommonEvent(S2C_MSG_CMD.CMD_GAME_MESSAGE, 
                GetGameName(), 
                3,
                message);
            AddLogicSeq();
        }

        /// <summary>
        /// Sends the picked jackpot card, dragonSeqIndex with posX and posY 0, under sub-type 5. It
        /// returns false without sending for a watcher and true once sent.
        /// </summary>
        internal bool IsValidTurn(int dragonSeqIndex, int posX) {
            if (!_bIsMyPlayNow) {
                return false;
            }
            var request = new Dragons5Proto.CS_SUBS_GAME_JACKPOT_TURNOVER_DRAGON {
                dragonSeqIndex = dragonSeqIndex,
                posX = posX,
                posY = 0
            };
            string message = JsonUtility.ToJson(request);
            int subType = 5;
            UIManager.SendToServerCommonEvent(S2C_MSG_CMD.CMD_GAME_MESSAGE, 
                GetGameName(), 
                subType, 
                message);
            AddLogicSeq();
            return true;
        }

        /// <summary>
        /// The default state means idle. Scrolling, ScrollEnd and Settlement all count as still
        /// turning, so bets stay locked until the reels return to default. Bet buttons are also
        /// locked for a watcher.
        /// </summary>
        private void OnScrollStatusChange(UIGame17NewScrollWhirlScp.ScrollState state) {
            if (state == default(UIGame17NewScrollWhirlScp.ScrollState)) {
                _bIsWhirlingNow = false;
            } else if (state == UIGame17NewScrollWhirlScp.ScrollState.Scrolling) {
                _bIsWhirlingNow = true;
            } else if (state == UIGame17NewScrollWhirlScp.ScrollState.ScrollEnd) {
                _bIsWhirlingNow = true;
            } else if (state == UIGame17NewScrollWhirlScp.ScrollState.Settlement) {
                _bIsWhirlingNow = true;
            }

            if (_bIsWhirlingNow || !_bIsMyPlayNow) {
                m_GameButtonScp.LockBetButtons();
            } else {
                m_GameButtonScp.UnlockBetButtons();
            }
            m_GameButtonScp.SetSpinState(_bIsMyPlayNow, _bIsWhirlingNow, _bIsTurbo, _bIsAuto, _iAutoTimes, false);
        }

        /// <summary>
        /// Same state mapping and button update as OnScrollStatusChange.
        /// </summary>
        private void bgvg(UIGame17NewScrollWhirlScp.ScrollState state) {
            if (state == default(UIGame17NewScrollWhirlScp.ScrollState)) {
                _bIsWhirlingNow = false;
            } else if (state == UIGame17NewScrollWhirlScp.ScrollState.Scrolling) {
                _bIsWhirlingNow = true;
            } else if (state == UIGame17NewScrollWhirlScp.ScrollState.ScrollEnd) {
                _bIsWhirlingNow = true;
            } else if (state == UIGame17NewScrollWhirlScp.ScrollState.Settlement) {
                _bIsWhirlingNow = true;
            }

            if (_bIsWhirlingNow || !_bIsMyPlayNow) {
                m_GameButtonScp.LockBetButtons();
            } else {
                m_GameButtonScp.UnlockBetButtons();
            }
            m_GameButtonScp.SetSpinState(_bIsMyPlayNow, _bIsWhirlingNow, _bIsTurbo, _bIsAuto, _iAutoTimes, false);
        }

        /// <summary>
        /// Sets the time of the next auto spin, with -1 for none. Order of checks: in the small
        /// game an auto spin is always scheduled, even when paused or with a count of 0; otherwise
        /// a pause wins; otherwise any nonzero count schedules one. immediately uses the current
        /// time; otherwise AUTO_SPIN_INTERVAL is added.
        /// </summary>
        private void ScheduleNextAuto(bool immediately) {
            bool willAuto = false;
            if (_curGameStatus == GameState.enGameState_In_SmallGame) {
                willAuto = true;
            } else if (_bIsAutoPasume) {
                willAuto = false;
            } else if (_iAutoTimes != 0) {
                willAuto = true;
            } else {
                willAuto = false;
            }

            if (willAuto) {
                if (immediately) {
                    _fAutoNextTime = Time.realtimeSinceStartup;
                } else {
                    _fAutoNextTime = Time.realtimeSinceStartup + Game17NewUIUtil.AUTO_SPIN_INTERVAL;
                }
            } else {
                _fAutoNextTime = -1f;
            }
        }

        /// <summary>
        /// Returns the player state last stored by SetPlayerState.
        /// </summary>
        internal PlayerState bgsv() {
            return _curPlayerStatus;
        }

        /// <summary>
        /// Re-enables the auto selector, refreshes the spin buttons and resumes auto play only if
        /// spins remain.
        /// </summary>
        internal void jah() {
            m_GameButtonScp.ToggleAutoSelectPanel(true);
            m_GameButtonScp.SetSpinState(this._bIsMyPlayNow, this._bIsWhirlingNow, this._bIsTurbo, this._bIsAuto, this._iAutoTimes, false);
            //开始下一把，如果是自动的话。
            if (_iAutoTimes > 0) {//autotime
                ResumeAuto(false);
            }
        }
        /// <summary>
        /// Removes the page and drops both references, so the next ShowSelectDragonPage builds and
        /// opens a new one.
        /// </summary>
        internal void CloseSelectDragonPage() {
            if (m_SelectDragonRoot) {
                UIManager.RemovePage(GameDefine.EnumGameId.FiveDragonNew, UIManager.EnumPageDir.ExtraPage, 0);
                m_SelectDragonRoot = null;
                m_SelectDragonPage = null;
            }
        }
        /// <summary>
        /// Same request as bgvp: sub-type 6 with the dragon name, then the logic sequence advances.
        /// </summary>
        internal void SelectDragon(string dragonName) {
            if (!_bIsMyPlayNow) {
                return;
            }
            var request = new Dragons5Proto.CS_SUBS_GAME_SMALLGAME_SELECT_DRAGON {
                SelectWildName = dragonName
            };
            string message = JsonUtility.ToJson(request);
            int subType = 6;
            UIManager.SendToServerCommonEvent(S2C_MSG_CMD.CMD_GAME_MESSAGE, 
                GetGameName(), 
                subType, 
                message);
            AddLogicSeq();
        }

        /// <summary>
        /// Sets the auto count to 0 through SetAutoTimes before refreshing the buttons, so the
        /// refresh shows auto off.
        /// </summary>
        internal void StopAuto() {
            SetAutoTimes(0);
            m_GameButtonScp.ToggleAutoSelectPanel(true);
            bool isMyPlayNow = IsMyPlayNow();
            m_GameButtonScp.SetSpinState(isMyPlayNow, this._bIsWhirlingNow, this._bIsTurbo, this._bIsAuto, this._iAutoTimes, false);
        }
        #region IGameData
        /// <summary>
        /// Parses the common-game scene and resumes auto play without the immediate flag.
        /// </summary>
        private void RestoreCommonGameScene(string sceneJson) {
            Dragons5Proto.CommonGame_Show_Scene scene = JsonUtility.FromJson<Dragons5Proto.CommonGame_Show_Scene>(sceneJson);
            ResumeAuto(false);
        }

        /// <summary>
        /// Stores the player state and restores the matching game state and scene. If the
        /// player-info script is missing, nothing is stored. The default value behaves as Init.
        /// OffLine only clears the seat and leaves the game state as it was.
        /// </summary>
        private void SetPlayerState(PlayerState playerStatus, string sceneInfo) {
            if (!m_PlayerInfoScp) {
                return;
            }
            _curPlayerStatus = playerStatus;

            switch (playerStatus) {
                case default(PlayerState):
                case PlayerState.enPlayerState_Init:
                    m_PlayerInfoScp.ClearSeat();
                    SetGameState(GameState.enGameState_In_CommonGame);
                    break;
                case PlayerState.enPlayerState_Sit:
                    m_PlayerInfoScp.SetPlaying(false);
                    SetGameState(GameState.enGameState_In_CommonGame);
                    break;
                case PlayerState.enPlayerState_Playing_CommonGame_Show:
                    m_PlayerInfoScp.SetPlaying(false);
                    SetGameState(GameState.enGameState_In_CommonGame);
                    RestoreCommonGameScene(sceneInfo);
                    break;
                case PlayerState.enPlayerState_Playing_Small_Game_Show:
                    m_PlayerInfoScp.SetPlaying(false);
                    SetGameState(GameState.enGameState_In_SmallGame);
                    RestoreFreeGameScene(sceneInfo);
                    break;
                case PlayerState.enPlayerState_TurnOver_Dragon:
                    m_PlayerInfoScp.SetPlaying(false);
                    SetGameState(GameState.enGameState_In_TURNOVER_DRAGON);
                    RestoreJackpotScene(sceneInfo);
                    break;
                case PlayerState.enPlayerState_Gamble:
                    m_PlayerInfoScp.SetPlaying(false);
                    SetGameState(GameState.enGameState_In_GAMBLE);
                    RestoreGambleScene(sceneInfo);
                    break;
                case PlayerState.enPlayerState_OffLine:
                    m_PlayerInfoScp.ClearSeat();
                    break;
                default:break;
            }
        }

        /// <summary>
        /// Handles one free-game spin result. As in OnGameStart, the wait timer is cleared and the
        /// timestamp is kept only for live messages. The reels also get the win of this spin,
        /// computed as the difference from the previous total. The history block uses "-" for the
        /// period.
        /// </summary>
        private void OnFreeGameStart(Dragons5Proto.SC_SUBS_GAME_SMALLGAME_START msg, bool isReplay) {
            m_GameButtonScp.CloseBetMenu();

            m_PlayerInfoScp.SetCoin(msg.curJetton);
            StopShows();
            _fLocalResendOrRecetStartTime = -1f;
            if (!isReplay) {
                _lLastServerTimestamp = msg.timestamp;
            }

            // Remaining free spins are total minus used; for example 8 total with 3 used leaves 5.
            _iFreeTimes = msg.curTotalFreeTimes - msg.curUseFreeTimes;
            // Must be read before _lCurTotalWin is overwritten on the next line: a previous total
            // of 500 and a new one of 800 give 300 for this spin.
            long iTotalWinScore = msg.iTotalWinScore - _lCurTotalWin;
            this._lCurTotalWin = msg.iTotalWinScore;
            SetGameState(GameState.enGameState_In_SmallGame);
            SetJackpotPools(msg.GrandScore, msg.MajorScore, msg.MinorScore, msg.MiniScore, true);
            m_GameTextScp.SetBet(System.Convert.ToInt64(_iBetCount * _iLineCount));
            m_GameTextScp.SetLines(msg.PayLineNum);
            m_GameTextScp.SetFreeTimes(msg.curUseFreeTimes, msg.curTotalFreeTimes);
            _iFreeGameAllowTimes = msg.rmaindSelectDragonTimes;

            // A value above 1 is shown with a '+' and also sets the symbol flag passed to
            // SetSymbols below.
            if (msg.RedEnvelopeTimes > 1) {
                SetLianhuaValue(msg.RedEnvelopeTimes, '+');
            }

            if (m_FreeLianhuaRoot != null) {
                m_FreeLianhuaRoot.SetActive(false);
            }

            if (m_FreeLianhuaRootV != null) {
                m_FreeLianhuaRootV.SetActive(false);
            }
            m_ScrollWhirlScp.SetSymbols(ToSymbolGrid(msg.iLineBolck), msg.RedEnvelopeTimes > 1);
            m_ScrollWhirlScp.SetWinLines(msg.winPayLineInfo, _lCurTotalWin, iTotalWinScore);
            m_ScrollWhirlScp.StartScroll(msg.timestamp, _bIsTurbo);

            if (m_ScrollWhirlScpV != null) {
                m_ScrollWhirlScpV.SetSymbols(ToSymbolGrid(msg.iLineBolck), msg.RedEnvelopeTimes > 1);
                m_ScrollWhirlScpV.SetWinLines(msg.winPayLineInfo, _lCurTotalWin, iTotalWinScore);
                m_ScrollWhirlScpV.StartScroll(msg.timestamp, _bIsTurbo);
            }

            this._bIsFreeGameAdd = msg.bAddSmallGame;

            if (msg.bHaveJackPot == 0) {
                UnityEngine.Debug.Log("do nothing at jackpot ");
            }

            this._lFreeGameTotalWin = msg.iTotalWinScore;
            this._bOpenGamble = (msg.bOpenGamble);

            if (msg.winPayLineInfo != null) {
                string result = string.Empty;
                for (int i = 0; i < msg.winPayLineInfo.Length; i++) {
                    result += "Periode : " + "- \n";
                    result += "Line : " + msg.winPayLineInfo[i].iLineNum + "\n";
                    result += "combination : " + msg.winPayLineInfo[i].WinSymbol + "\n";
                    result += "Bet amount : " + GetBetCount().ToString() + "\n";
                    result += "Odds : " + (msg.winPayLineInfo[i].winScore * msg.winPayLineInfo[i].SelectMultiplier).ToString() + "\n";
                    result += "Win total : " + (msg.winPayLineInfo[i].winScore * msg.winPayLineInfo[i].SelectMultiplier * GetBetCount()).ToString() + "\n";
                    result += "......................................\n";
                }
                m_GameTextScp.SetHistory(result);
            }
        }

        # endregion
    }
}
