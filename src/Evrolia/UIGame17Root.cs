/*
 * Runs one reel game room on the client: it turns server messages into reel spins, pool updates,
 * free games, a jackpot card round and a gamble round, and turns button presses into requests sent
 * through UIManager.SendToServerCommonEvent. Incoming packets reach Dispatch from
 * OnSubGameMessage, or from InitRoom, which replays the room's last message when the room is
 * entered or rejoined. Each handler updates shared state: game status, logic sequence, win totals
 * and auto-spin timers. Each request adds one to _logicSeq, and CheckSeq compares every reply's
 * sequence with it. Update runs the auto-spin timer, the resend guard and a periodic pool poll,
 * while OnScrollWin decides what follows a shown win.
 */
using Dragons5Proto;
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;
using Game17New;

namespace Evrolia
{
    internal sealed partial class UIGame17Root : MonoBehaviour
    {
        /// <summary>
        /// Single live instance: set in Awake through RegisterInstance, cleared in OnDestroy and
        /// returned by idm, so it is null before Awake and after destruction.
        /// </summary>
        private static UIGame17Root _instance = null;

        /// <summary>
        /// Handles a spin result (case 1 of Dispatch). It resets per-round state, stores bet and
        /// win, feeds symbols and pay lines to both reel views and starts them, records a pending
        /// free game or jackpot, and rebuilds the history text. isResend is true only when InitRoom
        /// replays the room's saved message.
        /// </summary>
        private void OnGameStart(SC_SUBS_GAME_START msg, bool isResend)
        {
            m_PlayerInfoScp.SetCoin(msg.curJetton);

            // The free-game total starts over with each normal spin; OnScrollWin shows it only
            // when the free spins run out.
            _lFreeGameTotalWin = 0;
            SetSelectDragonName(string.Empty);
            // A reply has arrived, so the resend guard set by SendStart is cleared and Update may
            // send scheduled spins again.
            _fLocalResendOrRecetStartTime = -1;
            // A replayed message keeps the timestamp that InitRoom took from the table info.
            if (!isResend)
            {
                _lLastServerTimestamp = msg.timestamp;
            }
            // Stops the free-game trigger and Lianhua coroutines and the main frame animations
            // left from the previous round before new reels start.
            StopAllShow();

            // The server sends the bet in tenths: iBet 25 gives 2.5 per line, and SendStart
            // multiplies it back by 10.
            _iBetCount = (float)msg.iBet / 10f;
            _iLineCount = msg.iLineCnt;
            _lCurTotalWin = msg.iTotalWinScore;
            m_GameTextScp.SetWinMoney(0);
            SetGameStatus(GameState.enGameState_In_CommonGame);
            SetPools(msg.GrandScore, msg.MajorScore, msg.MinorScore, msg.MiniScore, true);
            // The shown bet is per-line bet times lines, e.g. 2.5 × 20 = 50; Convert.ToInt64
            // rounds the float to the nearest whole number, ties to even.
            m_GameTextScp.SetBet(Convert.ToInt64(_iBetCount * _iLineCount));

            // The player panel also scales by room type, so with room type 2 the same bet shows as
            // 100; SendStart's coin check uses the same product.
            m_PlayerInfoScp.SetBet(Convert.ToInt64(_iBetCount * _iLineCount *GetRoomType()));

            // ParseSymbols yields a 5 by 3 grid indexed [column, row], and both reel views receive
            // the same array.
            var column = ParseSymbols(msg.iLineBolck);

            m_ScrollWhirlScp.SetSymbols(column, false);
            m_ScrollWhirlScp.SetWinAllData(msg.winPayLineInfo, _lCurTotalWin);
            m_ScrollWhirlScp.StartScroll(msg.timestamp);

            // The V reel view is optional, so each call on it is behind a null check.
            if (m_ScrollWhirlScpV != null)
            {
                m_ScrollWhirlScpV.SetSymbols(column, false);
                m_ScrollWhirlScpV.SetWinAllData(msg.winPayLineInfo, _lCurTotalWin);
                m_ScrollWhirlScpV.StartScroll(msg.timestamp);
            }

            // These flags are consumed once by OnScrollWin after the reels finish, the free game
            // before the jackpot.
            _bIsJackpotWIll = msg.bHaveJackPot;
            _bIsFreeGameWill = msg.bHaveSmallGame;
            // Pausing clears _fAutoNextTime so Update sends no auto spin before the free-game
            // trigger runs.
            if (_bIsFreeGameWill)
            {
                PauseAuto();
            }
            SetAutoTimes(msg.autoTimes);
            // Auto shows as running only when auto is on and not paused, so a pending free game
            // shows it as stopped even with auto spins left.
            m_GameButtonScp.SetAutoStatus(_bIsAuto && !_bIsAutoPasume, msg.autoTimes, true);

            if (m_GameButtonScpV != null)
            {
                m_GameButtonScpV.SetAutoStatus(_bIsAuto && !_bIsAutoPasume, msg.autoTimes, true);
            }

            m_GameTextScp.SetPeriode(msg.periode.ToString());
            m_GameTextScp.SetPeriodeV(msg.periode.ToString());

            _bOpenGamble = msg.bOpenGamble;

            // One block per winning line; the history text is rebuilt from this message alone and
            // replaces the previous one.
            if (msg.winPayLineInfo != null)
            {
                var txt = string.Empty;
                for (int i = 0; i < msg.winPayLineInfo.Length; i++)
                {
                    txt += "Periode : " + msg.periode.ToString() + "\n";
                    txt += "Line : " + msg.winPayLineInfo[i].iLineNum.ToString() + "\n";
                    txt += "combination : " + msg.winPayLineInfo[i].WinSymbol.ToString() + "\n";
                    txt += "Bet amount : " + GetBetCount().ToString() + "\n";
                    // Odds is the line's score times its selected multiplier, and the win total
                    // multiplies that by the per-line bet: score 5, multiplier 2 and bet 2.5 give
                    // odds 10 and total 25.
                    txt += "Odds : " +
                        (msg.winPayLineInfo[i].winScore * msg.winPayLineInfo[i].SelectMultiplier).ToString() + "\n";
                    txt += "Win total : " +
                        (msg.winPayLineInfo[i].winScore * msg.winPayLineInfo[i].SelectMultiplier * GetBetCount()).ToString() + "\n";
                    txt += "......................................\n";
                }

                m_GameTextScp.SetHistory(txt);
            }
        }

        /// <summary>
        /// True only for the playing client, while the status is Init or CommonGame and the main
        /// reel view reports Waiting; the free-game, jackpot, gamble and dragon-selection states
        /// all block a normal spin.
        /// </summary>
        internal bool CanStartSpin()
        {
            bool canSpin = false;

            if (!IsMyPlayNow())
            {
                return false;
            }

            if (GetGameStatus() == GameState.enGameState_Init || GetGameStatus() == GameState.enGameState_In_CommonGame)
            {
                if (m_ScrollWhirlScp.GetStatus() == UIGame17ScrollWhirlScp.ScrollStatus.Waiting)
                {
                    canSpin = true;
                }
            }

            return canSpin;
        }

        /// <summary>
        /// Handles a turned jackpot card (case 5). The card opens on both views and the coin total
        /// updates. On an award, the win goes through OnScrollWin with the jackpot score, and when
        /// no flag is pending that returns the game to the common state.
        /// </summary>
        private void OnJackpotTurnover(SC_SUBS_GAME_JACKPOT_TURNOVER_DRAGON msg)
        {
            m_JackpotScp.OpenAppointedCard(msg.posX, msg.dragonSeqIndex, msg.dragon);
            if (m_JackpotScpV != null)
            {
                m_JackpotScpV.OpenAppointedCard(msg.posX, msg.dragonSeqIndex, msg.dragon);
            }

            m_PlayerInfoScp.SetCoin(msg.curJetton);

            if (msg.bAward)
            {
                m_JackpotScp.SetWillWinDragon(msg.JackPotDragon);
                if (m_JackpotScpV != null)
                {
                    m_JackpotScpV.SetWillWinDragon(msg.JackPotDragon);
                }
                OnScrollWin(msg.totalWin, msg.jackPotScore);
            }
            else
            {
                // No award for this card: the win effect is turned off and the status stays in the
                // jackpot state, so more cards can be turned.
                m_PlayerInfoScp.ShowWinEffect(false);
            }

            // Each card reply refreshes whether the gamble is available.
            _bOpenGamble = msg.bOpenGamble;
        }

        /// <summary>
        /// Asks the server to set the remaining auto spins. Local auto state changes only when the
        /// reply (case 15) reaches OnSetAutoTimes.
        /// </summary>
        internal void SendAutoTimes(int autoTimes)
        {
            if (!_bIsMyPlayNow)
            {
                return;
            }

            CS_SUBS_SET_AUTO_TIMES request = new CS_SUBS_SET_AUTO_TIMES();
            request.autoTimes = autoTimes;
            string json = JsonUtility.ToJson(request);
            int messageId = (int)(FiveDragonSubCmd.CS_SUBS_SET_AUTO_TIMES);
            UIManager.SendToServerCommonEvent(S2C_MSG_CMD.CMD_GAME_MESSAGE, GetGameName(), messageId, json);

            // Each request adds one to the local sequence, and CheckSeq then compares the reply's
            // sequence with it.
            AddLogicSeq();
        }

        /// <summary>
        /// Same result as IsMyPlayNow.
        /// </summary>
        internal bool GetIsMyPlayNow()
        {
            return _bIsMyPlayNow;
        }

        /// <summary>
        /// Sends the refresh-balance command with an empty body; unlike the other requests it does
        /// not call AddLogicSeq.
        /// </summary>
        internal void RequestRefreshBalance()
        {
            SC_SUBS_REFRESH_BALANCE request = new SC_SUBS_REFRESH_BALANCE();
            string json = JsonUtility.ToJson(request);
            int messageId = (int)(FiveDragonSubCmd.SC_SUBS_REFRESH_BALANCE);
            UIManager.SendToServerCommonEvent(S2C_MSG_CMD.CMD_GAME_MESSAGE, GetGameName(), messageId, json);
        }

        internal bool IsMyPlayNow()
        {
            return _bIsMyPlayNow;
        }

        /// <summary>
        /// Performs the same steps as MyStart in the same order. The reel-view handlers are C#
        /// events, so each call adds them once more.
        /// </summary>
        internal void InitGame()
        {
            LMMonoSingleton<SoundManager>.GetInstance().PlayBgm(
                LMMonoSingleton<LocManager>.GetInstance().GetAudioPath(eAudioName.FIVEDRAGON_BG_DRAGON), true);
            // Clears any deferred kick so the new session does not go back to the lobby after its
            // first shown win.
            _bKnickFromServerForGetoutAfterScroll = false;

            m_GameButtonScp.MyStart();
            if (m_GameButtonScpV != null)
            {
                m_GameButtonScpV.MyStart();
            }


            m_ScrollWhirlScp.MyStart();
            if (m_ScrollWhirlScpV != null)
            {
                m_ScrollWhirlScpV.MyStart();
            }


            m_JackpotScp.MyStart();
            if (m_JackpotScpV != null)
            {
                m_JackpotScpV.MyStart();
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

                m_ScrollWhirlScp.onRedBagFlyEvent += OnRedBagFly;
                m_ScrollWhirlScp.onPlayRechargedEvent += OnPlayRecharged;
                m_ScrollWhirlScp.onPlayScrollAniEvent += PlayScrollAni;
                m_ScrollWhirlScp.onPlaySound += PlaySound;
                m_ScrollWhirlScp.onPlayLianhuaEvent += OnPlayLianhua;
                m_ScrollWhirlScp.onSetLianhuaValueEvent += OnSetLianhuaValue;

                m_ScrollWhirlScp.onStopFrameAniEvent += StopFrameAni;
            }

            if (m_ScrollWhirlScpV != null)
            {
                m_ScrollWhirlScpV.onPlayScrollAniEvent += PlayScrollAniV;
            }

            SetGameName("17");

            // Clears the lobby's info queues before listening for game messages.
            LMMonoSingleton<LobbyManager>.GetInstance().GetInfoQueues().Clear();

            LMMonoSingleton<GlobalEventNotify>.GetInstance().AddEventListener((int)GlobalEventNotify.enNotify.enGameNotify_GameMsg, OnSubGameMessage);
            LMMonoSingleton<GlobalEventNotify>.GetInstance().AddEventListener((int)GlobalEventNotify.enNotify.enGameNotify_ReConnect, OnReconnectGameServer);
            Dragons5Proto.fk.Register("17");

            // ResetGame must run before InitRoom: InitRoom sets the status from the table and may
            // replay the last message, and ResetGame would undo both by forcing Init.
            ResetGame();
            InitRoom();

            m_GameTextScp.SetHistory(string.Empty);

            // A mode change re-applies SetMyPlayNow so the switched layout shows the right roots.
            if (m_WhrilScp != null)
            {
                m_WhrilScp.AddModeListener(OnWhirlModeChange);
            }
        }

        /// <summary>
        /// Shows the Lianhua roots, their frame animation and the multiplier roots. It returns at
        /// once when both Lianhua roots are missing, or when each present one is already active, so
        /// repeated events restart nothing. With instant false, the same work runs after
        /// FLY_SHOW_TIME through ShowLianhuaLater.
        /// </summary>
        internal void OnPlayLianhua(bool instant)
        {
            Debug.Log($"---------------SHow lian hua --------------------");
            if (m_FreeLianhuaRoot == null && m_FreeLianhuaRootV == null)
            {
                Debug.Log("App error");
                return;
            }


            // Example: main root active and V root null returns here; an inactive main root lets
            // the call go on.
            if ((m_FreeLianhuaRoot == null || m_FreeLianhuaRoot.activeSelf) &&
                (m_FreeLianhuaRootV == null || m_FreeLianhuaRootV.activeSelf))
            {
                return;
            }

            if (instant)
            {
                if (m_FreeLianhuaRoot != null)
                {
                    m_FreeLianhuaRoot.SetActive(true);
                }
                if (m_FreeLianhuaRootV != null)
                {
                    m_FreeLianhuaRootV.SetActive(true);
                }

                if (m_FrameAniScp != null)
                {
                    m_FrameAniScp.ShowLianhua(true);
                }
                if (m_FrameAniScpV != null)
                {
                    m_FrameAniScpV.ShowLianhua(true);
                }

                if (m_FreeMuliteRoot != null)
                {
                    m_FreeMuliteRoot.SetActive(true);
                }
                if (m_FreeMuliteRootV != null)
                {
                    m_FreeMuliteRootV.SetActive(true);
                }

            }
            else
            {
                // Restarting the coroutine keeps at most one delayed show pending; StopAllShow
                // also stops it.
                if (_freeGameShowLianhuaCor != null)
                    StopCoroutine(_freeGameShowLianhuaCor);
                _freeGameShowLianhuaCor = StartCoroutine(ShowLianhuaLater());
            }
        }

        /// <summary>
        /// Plays one frame animation by index on both views; FreeGameTrigger uses index 0.
        /// </summary>
        internal void SetFrameAnimation(int index)
        {
            if (m_FrameAniScp != null)
            {
                m_FrameAniScp.PlayOnce(index);
            }

            if (m_FrameAniScpV != null)
            {
                m_FrameAniScpV.PlayOnce(index);
            }
        }

        /// <summary>
        /// If auto is running and not paused, this pauses it and shows auto as off while keeping
        /// the count. Otherwise it disables the auto buttons. Nothing is sent to the server here.
        /// </summary>
        internal void TryStartAuto()
        {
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
                m_GameButtonScp.SetAutoEnable(false);

                if (m_GameButtonScpV != null)
                {
                    m_GameButtonScpV.SetAutoEnable(false);
                }
            }
        }

        /// <summary>
        /// During free games the playing client cannot leave and sees a tip instead. Otherwise the
        /// button toggles the confirm box: a second press closes the open box, and the box's answer
        /// goes to OnLeaveConfirm.
        /// </summary>
        internal void OnBackButton()
        {
            if (IsMyPlayNow() && GetGameStatus() == GameState.enGameState_In_SmallGame)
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
                    UIMessageBoxPage messageBox = _gTuichuBox.GetComponent<UIMessageBoxPage>();
                    if (messageBox != null)
                    {
                        messageBox.Init(
                            MessageBoxType.enMessageBoxType_OK_CACNEL,
                            LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_NOTICE_TITLE),
                            LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_BACKPAGE_BACK_MAKESURE),
                            OnLeaveConfirm);
                    }
                }
            }
        }

        /// <summary>
        /// Handles a gamble pick (case 13): updates the card history, plays the drawn card, and
        /// shows the new stake with the colour and suit payouts at 2× and 4×.
        /// </summary>
        private void OnGambleSelect(SC_SUBS_GAMBLE_SELECT msg)
        {
            if (m_GambleScp != null)
            {
                m_GambleScp.UpdateHistoryGamble(msg.cardHistory);
                m_GambleScp.PlayGambleCardAni((eCard)msg.selectNextCardSuit, msg.cardValue);
                // The stake is divided by room type before formatting: GambleAmount 1000 with room
                // type 2 passes 500, and colour and suit show twice and four times the formatted
                // value.
                long unitAmount = Game17Constant.ShowForCoinMoney(msg.GambleAmount / GetRoomType());
                m_GambleScp.SetHaveAmount(unitAmount);
                m_GambleScp.SetGambleColorToWin(unitAmount * 2);
                m_GambleScp.SetGambleSuitToWin(unitAmount * 4);
            }

            // Kept as the raw server amount, not divided by room type, for collect and the
            // statistics show.
            _lGambleAmount = msg.GambleAmount;
        }

        /// <summary>
        /// Handles a leave (case 8). When another player leaves, status resets, win and bet clear,
        /// and this client becomes the player. When this client leaves, the boxes close and the
        /// client either leaves now or sets the deferred kick that OnScrollWin acts on.
        /// </summary>
        private void OnLeave(SC_SUBS_LEAVE msg)
        {
            if (msg.levelPlayerId.CompareTo(LMMonoSingleton<LoginManager>.GetInstance().GetAccountBaseInfo().id) != 0)
            {
                SetPlayerStatus(PlayerState.enPlayerState_Init, string.Empty);
                m_GameTextScp.SetWinMoney(0);
                m_GameTextScp.SetBet(0);

                SetMyPlayNow(true);
                return;
            }

            UIManager.RemovePageByName(UIManager.S_MESSAGEBOX);
            _gTuichuBox = null;
            UIManager.RemovePageByName(UIManager.S_WAITTIPSPAGE_DUOMINO);

            if (msg.result)
            {
                // The coin total is overwritten only when jetton is above the bound in this check.
                if (msg.jetton > -999999999)
                    LMMonoSingleton<LoginManager>.GetInstance().SetAllCoin(msg.jetton);
                _sKnickReason = msg.reason;
                // A leave while the reels are not Waiting, in the common or free game, is deferred
                // so the round's result still shows before BackToLobby.
                if (m_ScrollWhirlScp.GetStatus() != UIGame17ScrollWhirlScp.ScrollStatus.Waiting)
                {
                    if (GetGameStatus() == GameState.enGameState_In_CommonGame || GetGameStatus() == GameState.enGameState_In_SmallGame)
                    {
                        _bKnickFromServerForGetoutAfterScroll = true;
                        return;
                    }
                }

                // With the reels idle, bMustOut leaves at once; without it the client leaves after
                // its next shown win.
                if (msg.bMustOut)
                {
                    BackToLobby();
                }
                else
                {
                    _bKnickFromServerForGetoutAfterScroll = true;
                }
            }
            else
            {
                // A failed leave only shows the reason as a tip; no state changes.
                GameManager.Show_Msg(msg.reason, GameManager.ENUM_SHOW_TYPE.enType_Tip, string.Empty);
            }
        }

        /// <summary>
        /// Returns a vector with x left at 0, z = ceil(x / scale) and y = -ceil(y / scale × (1 -
        /// scale)); for x 100, y 50 and scale 0.5 that is (0, -50, 200).
        /// </summary>
        private Vector3 CalculateOffset(float x, float y, float scale)
        {
            Vector3 vector3 = Vector3.zero;
            vector3.z = Mathf.CeilToInt(x / scale);
            vector3.y = -Mathf.CeilToInt(y / scale * (1 - scale));

            return vector3;
        }

        /// <summary>
        /// Moves the reels on one stage: Scrolling stops them, ScrollEnd skips the end phase,
        /// Settlement stops frame animations and skips settlement, and Waiting does nothing.
        /// StopScrollStep takes the same steps.
        /// </summary>
        internal void SkipScrollStep()
        {
            if (m_ScrollWhirlScp.GetStatus() == UIGame17ScrollWhirlScp.ScrollStatus.Scrolling)
            {
                if (m_ScrollWhirlScp != null)
                {
                    m_ScrollWhirlScp.StopScroll();
                }

                if (m_ScrollWhirlScpV != null)
                {
                    m_ScrollWhirlScpV.StopScroll();
                }
            }
            else if (m_ScrollWhirlScp.GetStatus() == UIGame17ScrollWhirlScp.ScrollStatus.ScrollEnd)
            {
                if (m_ScrollWhirlScp != null)
                {
                    m_ScrollWhirlScp.SkipScrollEnd();
                }

                if (m_ScrollWhirlScpV != null)
                {
                    m_ScrollWhirlScpV.SkipScrollEnd();
                }
            }
            else if (m_ScrollWhirlScp.GetStatus() == UIGame17ScrollWhirlScp.ScrollStatus.Settlement)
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

                if (m_ScrollWhirlScpV != null)
                {
                    m_ScrollWhirlScpV.SkipSettlement();
                }
            }
        }

        /// <summary>
        /// Shows the player-only roots and buttons when true and the viewer roots when false, on
        /// both views, and sets whether the buttons react. OnWhirlModeChange calls it again with
        /// the current value; a repeat with the same value gives the same result.
        /// </summary>
        internal void SetMyPlayNow(bool isPlaying)
        {
            _bIsMyPlayNow = isPlaying;

            if (m_PlayerInfoScp != null)
            {
                m_PlayerInfoScp.SetPlaying(_bIsMyPlayNow);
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


            if (m_GambleScp != null)
            {
                m_GambleScp.ShowOnlyPlayerHaveRoot(_bIsMyPlayNow);
            }

            if (m_GameButtonScp != null)
            {
                if (isPlaying)
                {
                    m_GameButtonScp.ShowPlayerButtons();
                    if (m_GameButtonScpV != null)
                    {
                        m_GameButtonScpV.ShowPlayerButtons();
                    }
                }
                else
                {
                    m_GameButtonScp.HidePlayerButtons();
                    if (m_GameButtonScpV != null)
                    {
                        m_GameButtonScpV.HidePlayerButtons();
                    }
                }

                // Button enabling follows isPlaying here; OnScrollStatusChange also disables the
                // buttons while the reels turn.
                m_GameButtonScp.SetButtonsEnable(isPlaying);
            }

            if (m_GameButtonScpV != null)
            {
                m_GameButtonScpV.SetButtonsEnable(isPlaying);
            }
        }

        /// <summary>
        /// Called from Awake, so idm returns this root before any Start runs.
        /// </summary>
        private void RegisterInstance()
        {
            _instance = this;
        }


        /// <summary>
        /// Free games schedule the next free spin after the standard wait whatever the auto pause,
        /// since ScheduleNextAuto treats SmallGame as runnable.
        /// </summary>
        private void EnterSmallGame()
        {
            SetGameStatus(GameState.enGameState_In_SmallGame);
            ScheduleNextAuto(false);
        }

        /// <summary>
        /// Sends subcmd 12 with an empty auto-times body, only for the playing client, and adds one
        /// to the sequence.
        /// </summary>
        internal void RequestNextRound()
        {
            if (!_bIsMyPlayNow)
            {
                return;
            }

            CS_SUBS_SET_AUTO_TIMES request = new CS_SUBS_SET_AUTO_TIMES();
            string json = JsonUtility.ToJson(request);
            int messageId = 12;
            UIManager.SendToServerCommonEvent(S2C_MSG_CMD.CMD_GAME_MESSAGE, GetGameName(), messageId, json);

            AddLogicSeq();
        }

        /// <summary>
        /// At most one trigger coroutine runs; a new call stops the old one before starting.
        /// </summary>
        private void StartFreeGameTrigger(bool playAnimation)
        {
            if (_freeGameTriggerCor != null)
                StopCoroutine(_freeGameTriggerCor);
            _freeGameTriggerCor = StartCoroutine(FreeGameTrigger(playAnimation));
        }

        internal bool IsGambleOpen()
        {
            return _bOpenGamble;
        }

        /// <summary>
        /// Reply to SendAutoTimes (case 15). It stores the count, sets the spin button to its long
        /// or short click state, shows the auto status on both views and resumes auto at once.
        /// </summary>
        private void OnSetAutoTimes(SC_SUBS_SET_AUTO_TIMES msg)
        {
            SetAutoTimes(msg.autoTimes);
            m_SpinButton.ChangeClickStat(_bIsAuto ? UIGame17SpinButton.EnClickStatus.LongStatus : UIGame17SpinButton.EnClickStatus.SortStatus);
            m_GameButtonScp.SetAutoStatus(_bIsAuto, msg.autoTimes, false);
            m_GameButtonScp.SetAutoEnable(true);
            if (m_GameButtonScpV != null)
            {
                m_GameButtonScpV.SetAutoStatus(_bIsAuto, msg.autoTimes, false);
                m_GameButtonScpV.SetAutoEnable(true);
            }

            // An immediate resume sets _fAutoNextTime to now, and Update then sends a spin if auto
            // is on and CanStartSpin passes; with count 0 _bIsAuto is false, so no normal spin is
            // sent.
            ResumeAuto(true);
        }

        /// <summary>
        /// Undoes what MyStart or InitGame subscribed and clears the static instance and the open
        /// box.
        /// </summary>
        private void OnDestroy()
        {
            if (m_WhrilScp != null)
            {
                m_WhrilScp.RemoveModeListener(OnWhirlModeChange);
            }

            // Notification listeners are removed only when the notifier instance still exists.
            if (LMMonoSingleton<GlobalEventNotify>.GetInstanceWithoutCreate())
            {
                LMMonoSingleton<GlobalEventNotify>.GetInstanceWithoutCreate().RemoveEventListener((int)GlobalEventNotify.enNotify.enGameNotify_GameMsg, OnSubGameMessage);
                LMMonoSingleton<GlobalEventNotify>.GetInstanceWithoutCreate().RemoveEventListener((int)GlobalEventNotify.enNotify.enGameNotify_ReConnect, OnReconnectGameServer);
                Dragons5Proto.fk.Unregister("17");
            }

            _gTuichuBox = null;
            _instance = null;

            if (m_ScrollWhirlScp != null)
            {
                m_ScrollWhirlScp.onScrollStatusChangeEvent -= OnScrollStatusChange;
                m_ScrollWhirlScp.onScrollWinEvent -= OnScrollWin;
                m_ScrollWhirlScp.onRedBagFlyEvent -= OnRedBagFly;
                m_ScrollWhirlScp.onPlayRechargedEvent -= OnPlayRecharged;
                m_ScrollWhirlScp.onPlayScrollAniEvent -= PlayScrollAni;
                m_ScrollWhirlScp.onPlaySound -= PlaySound;
                m_ScrollWhirlScp.onPlayLianhuaEvent -= OnPlayLianhua;
                m_ScrollWhirlScp.onSetLianhuaValueEvent -= OnSetLianhuaValue;

                m_ScrollWhirlScp.onStopFrameAniEvent -= StopFrameAni;
            }

            if (m_ScrollWhirlScpV != null)
            {
                m_ScrollWhirlScpV.onPlayScrollAniEvent -= PlayScrollAniV;
            }


            _sKnickReason = null;
        }

        /// <summary>
        /// Plays on the main frame view only; it returns false when that view is missing or
        /// PlayAnimation returns false.
        /// </summary>
        internal bool PlayFrameAnimation(int index, UIGame17FrameAnimation.AnimType type)
        {
            bool rtn = false;
            if (m_FrameAniScp != null)
            {
                rtn = m_FrameAniScp.PlayAnimation(index, type);
            }
            return rtn;
        }

        /// <summary>
        /// Sets when Update may send the next spin. SmallGame schedules a spin in every case.
        /// Otherwise a paused auto clears the timer unless the spin button is in its long-press
        /// state, which forces scheduling. Example: paused auto in the common game gives -1 with a
        /// short-click button, and now plus the wait with a long-click one.
        /// </summary>
        private void ScheduleNextAuto(bool immediate)
        {
            bool flag = false;

            if (_curGameStatus == GameState.enGameState_In_SmallGame)
            {
                flag = true;
            }
            else if (_bIsAutoPasume)
            {
                flag = false;
            }
            else
            {
                flag = true;
            }

            if (m_SpinButton != null)
            {
                if (m_SpinButton.ClickStatus == UIGame17SpinButton.EnClickStatus.LongStatus)
                {
                    flag = true;
                }
            }

            if (flag)
            {
                if (immediate)
                {
                    // realtimeSinceStartup ignores time scale and matches the comparison in
                    // Update.
                    _fAutoNextTime = UnityEngine.Time.realtimeSinceStartup;
                }
                else
                {
                    _fAutoNextTime = UnityEngine.Time.realtimeSinceStartup + Game17Constant.AutoWaitTimeForNextStart;
                }
            }
            else
            {
                // -1 means no spin is pending, and Update checks for it.
                _fAutoNextTime = -1;
            }
        }

        /// <summary>
        /// A count of zero or less turns auto off and stores 0; a positive count turns it on. The
        /// pause flag is separate and stays unchanged.
        /// </summary>
        private void SetAutoTimes(int times)
        {
            if (times <= 0)
            {
                _bIsAuto = false;
                _iAutoTimes = 0;
            }
            else
            {
                _bIsAuto = true;
                _iAutoTimes = times;
                Debug.Log(GameDefine.LogText(4, "change auto bool to true" + _iAutoTimes));
            }
        }

        /// <summary>
        /// Setup called from Start: starts the child scripts, subscribes to reel events, registers
        /// the game and reconnect notifications and the "17" name, resets state and reads the room.
        /// The reel events are C# events, so a second run adds each handler once more.
        /// </summary>
        internal void MyStart()
        {
            LMMonoSingleton<SoundManager>.GetInstance().PlayBgm(
                LMMonoSingleton<LocManager>.GetInstance().GetAudioPath(eAudioName.FIVEDRAGON_BG_DRAGON), true);
            _bKnickFromServerForGetoutAfterScroll = false;

            m_GameButtonScp.MyStart();
            if (m_GameButtonScpV != null)
            {
                m_GameButtonScpV.MyStart();
            }


            m_ScrollWhirlScp.MyStart();
            if (m_ScrollWhirlScpV != null)
            {
                m_ScrollWhirlScpV.MyStart();
            }


            m_JackpotScp.MyStart();
            if (m_JackpotScpV != null)
            {
                m_JackpotScpV.MyStart();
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

                m_ScrollWhirlScp.onRedBagFlyEvent += OnRedBagFly;
                m_ScrollWhirlScp.onPlayRechargedEvent += OnPlayRecharged;
                m_ScrollWhirlScp.onPlayScrollAniEvent += PlayScrollAni;
                m_ScrollWhirlScp.onPlaySound += PlaySound;
                m_ScrollWhirlScp.onPlayLianhuaEvent += OnPlayLianhua;
                m_ScrollWhirlScp.onSetLianhuaValueEvent += OnSetLianhuaValue;

                m_ScrollWhirlScp.onStopFrameAniEvent += StopFrameAni;
            }

            if (m_ScrollWhirlScpV != null)
            {
                m_ScrollWhirlScpV.onPlayScrollAniEvent += PlayScrollAniV;
            }

            // Must be set before any request, since every send passes the game name.
            SetGameName("17");

            LMMonoSingleton<LobbyManager>.GetInstance().GetInfoQueues().Clear();

            LMMonoSingleton<GlobalEventNotify>.GetInstance().AddEventListener((int)GlobalEventNotify.enNotify.enGameNotify_GameMsg, OnSubGameMessage);
            LMMonoSingleton<GlobalEventNotify>.GetInstance().AddEventListener((int)GlobalEventNotify.enNotify.enGameNotify_ReConnect, OnReconnectGameServer);
            Dragons5Proto.fk.Register("17");

            ResetGame();
            InitRoom();

            m_GameTextScp.SetHistory(string.Empty);

            if (m_WhrilScp != null)
            {
                m_WhrilScp.AddModeListener(OnWhirlModeChange);
            }
        }

        private void SetGameName(string value)
        {
            _gameName = value;
        }

        /// <summary>
        /// Same stage logic as SkipScrollStep; DoButtonLogic calls this one when a spin cannot
        /// start.
        /// </summary>
        internal void StopScrollStep()
        {
            if (m_ScrollWhirlScp.GetStatus() == UIGame17ScrollWhirlScp.ScrollStatus.Scrolling)
            {
                if (m_ScrollWhirlScp != null)
                {
                    m_ScrollWhirlScp.StopScroll();
                }

                if (m_ScrollWhirlScpV != null)
                {
                    m_ScrollWhirlScpV.StopScroll();
                }
            }
            else if (m_ScrollWhirlScp.GetStatus() == UIGame17ScrollWhirlScp.ScrollStatus.ScrollEnd)
            {
                if (m_ScrollWhirlScp != null)
                {
                    m_ScrollWhirlScp.SkipScrollEnd();
                }

                if (m_ScrollWhirlScpV != null)
                {
                    m_ScrollWhirlScpV.SkipScrollEnd();
                }
            }
            else if (m_ScrollWhirlScp.GetStatus() == UIGame17ScrollWhirlScp.ScrollStatus.Settlement)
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

                if (m_ScrollWhirlScpV != null)
                {
                    m_ScrollWhirlScpV.SkipSettlement();
                }

            }
        }

        /// <summary>
        /// Components with a V suffix are optional counterparts of those without and are
        /// null-checked before use. m_GameButtonScp, m_GameTextScp, m_PlayerInfoScp,
        /// m_ScrollWhirlScp, m_JackpotScp and m_GambleScp are used without checks in several
        /// methods, so they must be assigned.
        /// </summary>
        [SerializeField] private UIGame17Button m_GameButtonScp;
        [SerializeField] private UIGame17Button m_GameButtonScpV;
        [SerializeField] private UIGame17Text m_GameTextScp;
        [SerializeField] private UIGame17PlayerInfo m_PlayerInfoScp;
        [SerializeField] private UIGame17ScrollWhirlScp m_ScrollWhirlScp;
        [SerializeField] private UIGame17ScrollWhirlScp m_ScrollWhirlScpV;
        [SerializeField] private UIGame17FrameAnimation m_FrameAniScp;
        [SerializeField] private UIGame17FrameAnimation m_FrameAniScpV;
        [SerializeField] private UIGame17Jackpot m_JackpotScp;
        [SerializeField] private UIGame17Jackpot m_JackpotScpV;
        [SerializeField] private UIGame17Gamble m_GambleScp;
        [SerializeField] private UIGame17SpinButton m_SpinButton;
        [SerializeField] private UIGame17SpinButton m_SpinButtonV;
        [SerializeField] private UIWhirlScp m_WhrilScp;
        /// <summary>
        /// SetGameStatus switches m_FreeLianhuaRoot, m_FreeMuliteRoot and m_SelectDragonRoot
        /// without null checks, so they must be assigned.
        /// </summary>
        [SerializeField] private GameObject m_FreeLianhuaRoot;
        [SerializeField] private GameObject m_FreeLianhuaRootV;
        [SerializeField] private GameObject m_FreeMuliteRoot;
        [SerializeField] private GameObject m_FreeMuliteRootV;
        [SerializeField] private GameObject m_PlayerHaveMainGameBetRoot;
        [SerializeField] private GameObject m_PlayerHaveMainGameBetRootV;
        [SerializeField] private GameObject m_PlayerHaveFreeGameRoot;
        [SerializeField] private GameObject m_PlayerHaveFreeGameRootV;
        [SerializeField] private GameObject m_ViewRootGo;
        [SerializeField] private GameObject m_ViewRootGoV;
        [SerializeField] private GameObject m_SelectDragonRoot;
        /// <summary>
        /// Start wires button i to name i, so this array must not be longer than DRAGON_NAMES.
        /// </summary>
        [SerializeField] private Button[] m_DragonButtons;      // the dragons of UIGame17NewChoiceDragonPage.DRAGON_NAMES
        /// <summary>
        /// The open leave-confirm box, or null. OnBackButton toggles on it, and OnLeave and
        /// OnLeaveConfirm clear it.
        /// </summary>
        private GameObject _gTuichuBox;

        private string _gameName;
        /// <summary>
        /// Local copy of the logic sequence: InitRoom loads it, each request adds one, and CheckSeq
        /// adopts each checked reply's value; icy returns it.
        /// </summary>
        private int _logicSeq;
        /// <summary>
        /// Next Time.time at which Update polls the pools; it starts at 0, so the first frame
        /// polls.
        /// </summary>
        private float _fUpdatePoolTime;
        private string _selectDragonName;
        /// <summary>
        /// Defaults to 1, and InitRoom maps a table value of 0 to 1, so bet and gamble divisions
        /// never divide by 0.
        /// </summary>
        private float _roomType = 1f;
        /// <summary>
        /// Per-line bet as a float: the server value divided by 10.
        /// </summary>
        private float _iBetCount;
        private int _iLineCount;
        private bool _bIsMyPlayNow;
        /// <summary>
        /// True while the reels are in any status but Waiting; it blocks auto spins in Update.
        /// </summary>
        private bool _bIsWhirlingNow;
        private bool _bIsAuto;
        /// <summary>
        /// Pauses auto while the auto count is kept.
        /// </summary>
        private bool _bIsAutoPasume;
        private int _iAutoTimes;
        private bool _bIsFreeGameWill;
        private bool _bIsJackpotWIll;
        private bool _bOpenGamble;
        /// <summary>
        /// Set by OnLeave to leave after the current round; OnScrollWin checks it first.
        /// </summary>
        private bool _bKnickFromServerForGetoutAfterScroll;
        private bool _bStatisticsShow;
        private string _sKnickReason;
        /// <summary>
        /// Free spins left: total minus used.
        /// </summary>
        private int _iFreeTimes;
        /// <summary>
        /// Running win total from the last spin message; OnFreeGameStart subtracts it to get one
        /// round's win.
        /// </summary>
        private long _lCurTotalWin;
        private long _lFreeGameTotalWin;
        /// <summary>
        /// Raw gamble stake from the server; zero or less blocks a gamble pick.
        /// </summary>
        private long _lGambleAmount;
        private long _lLastServerTimestamp;
        /// <summary>
        /// Time when Update may send the next spin, or -1 when none is due.
        /// </summary>
        private float _fAutoNextTime = -1f;
        /// <summary>
        /// Resend guard: after SendStart it holds the time until which Update sends no spin; a
        /// start reply or the timeout in Update sets it back to -1.
        /// </summary>
        private float _fLocalResendOrRecetStartTime = -1f;
        private GameState _curGameStatus;
        private Coroutine _freeGameTriggerCor;
        private Coroutine _freeGameShowLianhuaCor;

        // The room's root (the heartbeat asks it for its logic sequence).
        internal static UIGame17Root idm()
        {
            return _instance;
        }

        /// <summary>
        /// Returns the current local logic sequence.
        /// </summary>
        internal int icy()
        {
            return _logicSeq;
        }

        /// <summary>
        /// Registering in Awake rather than Start lets other scripts' Start methods reach the
        /// instance through idm.
        /// </summary>
        private void Awake()
        {
            RegisterInstance();
        }

        /// <summary>
        /// Runs MyStart, then wires the dragon buttons. Copying the name into a local gives each
        /// lambda its own value, since all closures share a for-loop's variable.
        /// </summary>
        private void Start()
        {
            MyStart();
            for (int i = 0; i < m_DragonButtons.Length; i++)
            {
                string dragonName = UIGame17NewChoiceDragonPage.DRAGON_NAMES[i];
                m_DragonButtons[i].onClick.AddListener(() => SelectDragon(dragonName));
            }
        }

        private void Update()
        {
            // An auto or free spin fires once the scheduled time passes, the reels are idle and no
            // start request is pending. The timer is cleared first, so one schedule sends at most
            // one request.
            if (_fAutoNextTime != -1 && _fAutoNextTime < Time.realtimeSinceStartup && !_bIsWhirlingNow && _fLocalResendOrRecetStartTime == -1)
            {
                _fAutoNextTime = -1;
                // Free spins come first: in SmallGame with spins left, subcmd 2 is sent even when
                // auto is off.
                if (_curGameStatus == GameState.enGameState_In_SmallGame && _iFreeTimes > 0)
                {
                    SendStart(2);
                }
                else if (_bIsAuto && CanStartSpin())
                {
                    SendStart(1);
                }
            }
            // Lifts the resend guard once ResendTimeOut passes with no start reply.
            if (_fLocalResendOrRecetStartTime != -1 && _fLocalResendOrRecetStartTime < Time.realtimeSinceStartup)
            {
                _fLocalResendOrRecetStartTime = -1;
            }
            // Uses Time.time, which follows the time scale, unlike the spin timers.
            if (_fUpdatePoolTime < Time.time)   // the pools, asked now and then (subcmd 3)
            {
                _fUpdatePoolTime = Time.time + Game17Constant.ResendTimeOut;
                UIManager.SendToServerCommonEvent(S2C_MSG_CMD.CMD_GAME_MESSAGE, GetGameName(), 3, "{}");
            }
        }

        // The spin (subcmd 1) or the free spin (subcmd 2).
        private bool SendStart(int subCmd)
        {
            // Only the playing client sends. For a normal spin the coin check uses bet × lines ×
            // room type; a shortfall shows a tip and turns auto off, so no further normal spins
            // are sent.
            if (!_bIsMyPlayNow)
            {
                return false;
            }
            if (subCmd == 1 && !m_PlayerInfoScp.HasCoin(Convert.ToInt64(_iBetCount * _iLineCount * GetRoomType())))
            {
                ShowTips(LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_EVROLIA_TIPS_COIN_SHORTAGE));
                SetAutoTimes(0);
                return false;
            }
            CS_SUBS_GAME_START request = new CS_SUBS_GAME_START();
            request.LineCount = _iLineCount;
            // Converts back to tenths: 2.5 becomes 25, the inverse of the division in OnGameStart
            // and InitRoom.
            request.iBet = Convert.ToInt32(_iBetCount * 10);
            request.bIsAuto = _bIsAuto;
            UIManager.SendToServerCommonEvent(S2C_MSG_CMD.CMD_GAME_MESSAGE, GetGameName(), subCmd, JsonUtility.ToJson(request));
            AddLogicSeq();
            // Sets the resend guard, so Update sends nothing until the reply clears it or
            // ResendTimeOut passes.
            _fLocalResendOrRecetStartTime = Time.realtimeSinceStartup + Game17Constant.ResendTimeOut;
            return true;
        }

        // The spin button: spin, stop the reels, skip the settlement.
        internal void DoButtonLogic()
        {
            // One button both starts and advances: a spin when allowed, otherwise StopScrollStep
            // moves the reels one stage.
            if (CanStartSpin())
            {
                SendStart(1);
            }
            else
            {
                StopScrollStep();
            }
        }

        // The long press: auto spins on or off.
        internal void DoButtonLongLogic(UIGame17SpinButton.EnClickStatus status)
        {
            // A long press asks for 999 auto spins and any other status for 0, which turns auto
            // off when the reply arrives.
            SendAutoTimes(status == UIGame17SpinButton.EnClickStatus.LongStatus ? 999 : 0);
        }

        // A jackpot card is turned (subcmd 5).
        internal bool IsValidTurn(int dragonSeqIndex, int posX)
        {
            // Sends only in the jackpot state and only for the player; the result says whether the
            // request went out, not whether the turn succeeded.
            if (!_bIsMyPlayNow || _curGameStatus != GameState.enGameState_In_TURNOVER_DRAGON)
            {
                return false;
            }
            CS_SUBS_GAME_JACKPOT_TURNOVER_DRAGON request = new CS_SUBS_GAME_JACKPOT_TURNOVER_DRAGON();
            request.dragonSeqIndex = dragonSeqIndex;
            request.posX = posX;
            UIManager.SendToServerCommonEvent(S2C_MSG_CMD.CMD_GAME_MESSAGE, GetGameName(), 5, JsonUtility.ToJson(request));
            AddLogicSeq();
            return true;
        }

        // The gamble's choice (subcmd 13).
        internal void OnGamblePlayerChooseResult(eCard card)
        {
            if (!_bIsMyPlayNow)
            {
                return;
            }
            // Without a positive stake the pick is refused with the coin-shortage tip and nothing
            // is sent.
            if (_lGambleAmount <= 0)
            {
                ShowTips(LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_EVROLIA_TIPS_COIN_SHORTAGE));
                return;
            }
            CS_SUBS_GAMBLE_SELECT request = new CS_SUBS_GAMBLE_SELECT();
            request.selectNextCardSuit = (int)card;
            UIManager.SendToServerCommonEvent(S2C_MSG_CMD.CMD_GAME_MESSAGE, GetGameName(), 13, JsonUtility.ToJson(request));
            AddLogicSeq();
        }

        // Collect the gamble's amount (subcmd 14).
        internal void OnCollectClick()
        {
            if (!_bIsMyPlayNow)
            {
                return;
            }
            // Collect reuses the pick request type with default fields. When a case-14 packet
            // arrives, Dispatch shows _lGambleAmount as the win.
            UIManager.SendToServerCommonEvent(S2C_MSG_CMD.CMD_GAME_MESSAGE, GetGameName(), 14, JsonUtility.ToJson(new CS_SUBS_GAMBLE_SELECT()));
            AddLogicSeq();
        }

        /// <summary>
        /// True once OnStatisticsShow has run; OnGambleStart resets it.
        /// </summary>
        internal bool IsStatisticsShow()
        {
            return _bStatisticsShow;
        }

        // The gamble's result before leaving it.
        internal void OnStatisticsShow()
        {
            // Uses the raw stake, not the value divided by room type that shows during the gamble.
            _bStatisticsShow = true;
            m_GambleScp.SetGambleLeaveWin(_lGambleAmount);
            m_GambleScp.ShowGambleWin();
        }

        // The jackpot value of the broadcast.
        internal void SetCB(string value)
        {
            m_GameTextScp.SetBroadcastValue(value);
        }

        private string GetGameName()
        {
            return _gameName;
        }

        private void SetSelectDragonName(string dragonName)
        {
            _selectDragonName = dragonName;
        }

        private GameState GetGameStatus()
        {
            return _curGameStatus;
        }

        private float GetRoomType()
        {
            return _roomType;
        }

        private float GetBetCount()
        {
            return _iBetCount;
        }

        /// <summary>
        /// The mode value is ignored; re-applying the current play flag refreshes which roots the
        /// changed layout shows.
        /// </summary>
        private void OnWhirlModeChange(UIWhirlScp.WhirlMode direction)
        {
            SetMyPlayNow(_bIsMyPlayNow);
        }

        // Enter the room: its info sets bet, lines and the four pools.
        private void InitRoom()
        {
            // Reads the room entry from the lobby; without a body or room info nothing changes and
            // the Init state set by ResetGame stays.
            ClientProto.SC_CMD_ROOM_ENTER_body enterBody = LMMonoSingleton<LobbyManager>.GetInstance().GetRoomEnterBody();
            if (enterBody == null || enterBody.roomInfo == null)
            {
                return;
            }
            TableInfo tableInfo = JsonUtility.FromJson<TableInfo>(enterBody.roomInfo.fixRoomPrivate);
            StopAllShow();
            _logicSeq = tableInfo.logicSeq;
            // A room type of 0 becomes 1.
            _roomType = tableInfo.roomType == 0 ? 1f : tableInfo.roomType;
            _iLineCount = tableInfo.lineCnt;
            _iBetCount = tableInfo.betCnt / 10f;
            _bOpenGamble = tableInfo.bOpenGamble;
            _lLastServerTimestamp = tableInfo.curTimestamp;
            // With no member list this client counts as the player. Otherwise it plays only when
            // the first member's id equals the logged-in account id, and that member's name and
            // coins fill the player panel.
            bool isMe = true;
            if (enterBody.memberlist != null && enterBody.memberlist.Length > 0)
            {
                m_PlayerInfoScp.SetPlayer(enterBody.memberlist[0].name, enterBody.memberlist[0].jetton);
                isMe = enterBody.memberlist[0].id.CompareTo(LMMonoSingleton<LoginManager>.GetInstance().GetAccountBaseInfo().id) == 0;
            }
            SetMyPlayNow(isMe);
            SetPools(tableInfo.GrandScore, tableInfo.MajorScore, tableInfo.MinorScore, tableInfo.MiniScore, false);
            m_GameTextScp.SetPeriode(tableInfo.gameUniqueId.ToString());
            m_GameTextScp.SetPeriodeV(tableInfo.gameUniqueId.ToString());
            m_GameTextScp.SetBet(Convert.ToInt64(_iBetCount * _iLineCount));
            m_GameTextScp.SetWinMoney(0);
            // The table's status is applied first, and the player state may then change it: Init
            // and OffLine force the common game, and a free-game show enters SmallGame.
            SetGameStatus((GameState)tableInfo.gameStatus);
            SetPlayerStatus((PlayerState)tableInfo.playerState, tableInfo.sceneInfo);
            // The last sub-message is replayed through Dispatch with isResend true, rebuilding the
            // screen of an unfinished round.
            if (!string.IsNullOrEmpty(tableInfo.lastSubMessage))
            {
                fk packet = JsonUtility.FromJson<fk>(tableInfo.lastSubMessage);
                Dispatch(packet, true);
            }
        }

        // Back to the lobby.
        private void BackToLobby()
        {
            // Acts only while the core state is "CStateGame", so a second call after the change
            // does nothing.
            if (CoreEntry.GetCurStateName() == "CStateGame")
            {
                CoreEntry.ChangeState("CStateHome", false);
                LMMonoSingleton<LobbyManager>.GetInstance().SetBackReason(GameManager.getTitleStr(_sKnickReason));
            }
        }

        // The game message (event 9): the packet fk.
        private void OnSubGameMessage(int eventId, object data)
        {
            // Data that is not an fk packet is ignored.
            fk packet = data as fk;
            if (packet == null)
            {
                return;
            }
            Dispatch(packet, false);
        }

        // Reconnected (event 14): the room is read again.
        private void OnReconnectGameServer(int eventId, object data)
        {
            // Reconnecting re-reads the room. InitRoom stops the coroutines and frame animations,
            // but _fAutoNextTime and the resend guard keep their values.
            InitRoom();
        }

        /// <summary>
        /// Routes a packet by its nc value, and each case reads a different field of the packet.
        /// Most cases first pass that field's logicSeq to CheckSeq; cases 3, 8, 14 and 18 skip the
        /// check.
        /// </summary>
        private void Dispatch(fk packet, bool isResend)
        {
            if (packet == null)
            {
                return;
            }
            switch (packet.nc)
            {
                case 1: CheckSeq(packet.nv.logicSeq); OnGameStart(packet.nv, isResend); break;
                case 2: CheckSeq(packet.pc.logicSeq); OnFreeGameStart(packet.pc); break;
                case 3: SetPools(packet.pd.GrandScore, packet.pd.MajorScore, packet.pd.MinorScore, packet.pd.MiniScore, true); break;
                // Case 4 enters the jackpot state, which shows the jackpot panel through
                // SetGameStatus, and resets the cards.
                case 4: CheckSeq(packet.pe.logicSeq); SetGameStatus(GameState.enGameState_In_TURNOVER_DRAGON); m_JackpotScp.ResetJackpot(); break;
                case 5: CheckSeq(packet.pf.logicSeq); OnJackpotTurnover(packet.pf); break;
                // Case 6 stores the chosen dragon and the free spins left, then enters SmallGame,
                // which schedules the first free spin.
                case 6: CheckSeq(packet.pg.logicSeq); SetSelectDragonName(packet.pg.SelectWildName); _iFreeTimes = packet.pg.curTotalFreeTimes - packet.pg.curFreeTimes; EnterSmallGame(); break;
                case 8: OnLeave(packet.ot); break;
                case 12: CheckSeq(packet.pi.logicSeq); OnGambleStart(packet.pi); break;
                case 13: CheckSeq(packet.pj.logicSeq); OnGambleSelect(packet.pj); break;
                // Case 14 shows the gamble stake as the win and goes on through OnScrollWin, which
                // returns to the common game when nothing is pending.
                case 14: OnScrollWin(_lGambleAmount, _lGambleAmount); break;
                case 15: CheckSeq(packet.pk.logicSeq); OnSetAutoTimes(packet.pk); break;
                case 18: m_PlayerInfoScp.SetCoin(packet.nt.allPacketJetton); break;
            }
        }

        /// <summary>
        /// Accepts a reply sequence equal to the local one or up to two ahead: with _logicSeq 10,
        /// values 10, 11 and 12 pass, while 9 or 13 sets the next heartbeat time to 2 seconds from
        /// now and calls Network.RequestRevertGame. The reply's value is adopted either way.
        /// </summary>
        private void CheckSeq(int seq)
        {
            if (_logicSeq != seq && _logicSeq != seq - 1 && _logicSeq != seq - 2)
            {
                Network.NextHeartBeatTimeUpdate(Time.realtimeSinceStartup + 2f);
                Network.RequestRevertGame();
            }
            _logicSeq = seq;
        }

        /// <summary>
        /// Handles a free spin (case 2); only the main reel view is fed here.
        /// </summary>
        private void OnFreeGameStart(SC_SUBS_GAME_SMALLGAME_START msg)
        {
            m_PlayerInfoScp.SetCoin(msg.curJetton);
            _fLocalResendOrRecetStartTime = -1;
            // Free spins left: 10 total and 3 used leave 7.
            _iFreeTimes = msg.curTotalFreeTimes - msg.curUseFreeTimes;
            // The message carries a running total, so this round's win is the difference: 500
            // before and 800 now gives 300 for the reels to show.
            long roundWin = msg.iTotalWinScore - _lCurTotalWin;
            _lCurTotalWin = msg.iTotalWinScore;
            _lFreeGameTotalWin = msg.iTotalWinScore;
            SetGameStatus(GameState.enGameState_In_SmallGame);
            string[,] column = ParseSymbols(msg.iLineBolck);
            // The second argument is true only when RedEnvelopeTimes is above 1.
            m_ScrollWhirlScp.SetSymbols(column, msg.RedEnvelopeTimes > 1);
            m_ScrollWhirlScp.SetWinAllData(msg.winPayLineInfo, roundWin);
            m_ScrollWhirlScp.StartScroll(msg.timestamp);
        }

        /// <summary>
        /// Handles the gamble start (case 12). It clears shows, enters the gamble state, which
        /// shows the gamble panel, resets the statistics flag and shows the stake with its 2× and
        /// 4× payouts.
        /// </summary>
        private void OnGambleStart(SC_SUBS_GAMBLE_SELECT_START msg)
        {
            StopAllShow();
            SetGameStatus(GameState.enGameState_In_GAMBLE);
            _bStatisticsShow = false;
            _lGambleAmount = msg.GambleAmount;
            long unitAmount = Game17Constant.ShowForCoinMoney(msg.GambleAmount / GetRoomType());
            m_GambleScp.gameObject.SetActive(true);
            m_GambleScp.UpdateHistoryGamble(msg.cardHistory);
            m_GambleScp.SetHaveAmount(unitAmount);
            m_GambleScp.SetGambleColorToWin(unitAmount * 2);
            m_GambleScp.SetGambleSuitToWin(unitAmount * 4);
        }

        /// <summary>
        /// The one place that switches the panels: gamble, jackpot and dragon selection each show
        /// only in their own state, and any state but SmallGame hides the main Lianhua and
        /// multiplier roots.
        /// </summary>
        private void SetGameStatus(GameState state)
        {
            _curGameStatus = state;
            m_GambleScp.gameObject.SetActive(state == GameState.enGameState_In_GAMBLE);
            m_JackpotScp.gameObject.SetActive(state == GameState.enGameState_In_TURNOVER_DRAGON);
            m_SelectDragonRoot.SetActive(state == GameState.enGameState_In_Select_Dragons);
            if (state != GameState.enGameState_In_SmallGame)
            {
                m_FreeLianhuaRoot.SetActive(false);
                m_FreeMuliteRoot.SetActive(false);
            }
        }

        /// <summary>
        /// Player states not listed leave the status set by the caller unchanged.
        /// </summary>
        private void SetPlayerStatus(PlayerState playerState, string sceneInfo)
        {
            switch (playerState)
            {
                case PlayerState.enPlayerState_Playing_Small_Game_Show:
                    // sceneInfo is parsed only in this case.
                    FreeGame_Scene scene = JsonUtility.FromJson<FreeGame_Scene>(sceneInfo);
                    _lFreeGameTotalWin = scene.totalWin;
                    _iFreeTimes = scene.TotalFreeTimes - scene.curFreeTimes;
                    SetSelectDragonName(scene.selectDragonName);
                    EnterSmallGame();
                    break;
                case PlayerState.enPlayerState_Init:
                case PlayerState.enPlayerState_OffLine:
                    SetGameStatus(GameState.enGameState_In_CommonGame);
                    break;
            }
        }

        /// <summary>
        /// Fills a 5 by 3 grid indexed [column, row] from row lists. Null input gives an all-null
        /// grid, and lists without symbols are skipped. Rows outside 0 to 2 are clamped, so row 5
        /// writes row 2, and a later list for the same row overwrites an earlier one. Only the
        /// first five symbols of a list are used.
        /// </summary>
        private string[,] ParseSymbols(SymbolList[] lists)
        {
            string[,] result = new string[5, 3];
            if (lists == null)
            {
                return result;
            }
            for (int i = 0; i < lists.Length; i++)
            {
                if (lists[i].Symbol == null)
                {
                    continue;
                }
                int row = Mathf.Clamp(lists[i].row, 0, 2);
                for (int j = 0; j < lists[i].Symbol.Length && j < 5; j++)
                {
                    result[j, row] = lists[i].Symbol[j];
                }
            }
            return result;
        }

        // Pause the auto spins.
        private void PauseAuto()
        {
            // Keeps the auto count but cancels any scheduled spin.
            _bIsAutoPasume = true;
            _fAutoNextTime = -1;
        }

        /// <summary>
        /// Clears the pause and schedules through ScheduleNextAuto, where immediate chooses now or
        /// the standard wait.
        /// </summary>
        private void ResumeAuto(bool immediate)
        {
            _bIsAutoPasume = false;
            ScheduleNextAuto(immediate);
        }

        // The free games are triggered.
        private System.Collections.IEnumerator FreeGameTrigger(bool playAnimation)
        {
            // With animation, frame animation 0 plays and the dragon selection waits
            // FLY_SHOW_TIME; without it, the state changes in the frame the coroutine starts.
            if (playAnimation)
            {
                SetFrameAnimation(0);
                yield return new WaitForSeconds(Game17Constant.FLY_SHOW_TIME);
            }
            // The handle is cleared before the state change, so StopAllShow does not stop a
            // finished coroutine.
            _freeGameTriggerCor = null;
            SetGameStatus(GameState.enGameState_In_Select_Dragons);
        }

        // The player's dragon of the free games (subcmd 6).
        private void SelectDragon(string dragonName)
        {
            // Only the player can pick, and only in the dragon-selection state; the reply (case 6)
            // starts the free games.
            if (!_bIsMyPlayNow || _curGameStatus != GameState.enGameState_In_Select_Dragons)
            {
                return;
            }
            UIManager.SendToServerCommonEvent(S2C_MSG_CMD.CMD_GAME_MESSAGE, GetGameName(), 6, JsonUtility.ToJson(new CS_SUBS_GAME_SMALLGAME_SELECT_DRAGON { SelectWildName = dragonName }));
            AddLogicSeq();
        }

        /// <summary>
        /// Delayed form of OnPlayLianhua: it clears its handle, then calls the instant path, which
        /// still returns early if the roots are already shown.
        /// </summary>
        private System.Collections.IEnumerator ShowLianhuaLater()
        {
            yield return new WaitForSeconds(Game17Constant.FLY_SHOW_TIME);
            _freeGameShowLianhuaCor = null;
            OnPlayLianhua(true);
        }

        /// <summary>
        /// Stops the main frame view only; SkipScrollStep and StopScrollStep stop the V view as
        /// well.
        /// </summary>
        private void StopFrameAni()
        {
            if (m_FrameAniScp != null)
            {
                m_FrameAniScp.StopAllAni();
            }
        }

        // Stop what shows.
        private void StopAllShow()
        {
            // Each coroutine is stopped and its handle nulled, so later restarts do not stop a
            // stale handle.
            if (_freeGameTriggerCor != null)
            {
                StopCoroutine(_freeGameTriggerCor);
                _freeGameTriggerCor = null;
            }
            if (_freeGameShowLianhuaCor != null)
            {
                StopCoroutine(_freeGameShowLianhuaCor);
                _freeGameShowLianhuaCor = null;
            }
            StopFrameAni();
        }

        /// <summary>
        /// Raised by the main reel view on each status change. Any status but Waiting counts as
        /// whirling, which blocks Update's auto spins. The spin button shows Defalut when waiting,
        /// StopSettlement in Settlement and StopScroll otherwise, and the main buttons stay enabled
        /// only for the idle player.
        /// </summary>
        private void OnScrollStatusChange(UIGame17ScrollWhirlScp.ScrollStatus state)
        {
            _bIsWhirlingNow = state != UIGame17ScrollWhirlScp.ScrollStatus.Waiting;
            if (m_SpinButton != null)
            {
                m_SpinButton.SetButtonStatusShow(state == UIGame17ScrollWhirlScp.ScrollStatus.Waiting ? UIGame17SpinButton.EnButtonStatus.Defalut :
                    state == UIGame17ScrollWhirlScp.ScrollStatus.Settlement ? UIGame17SpinButton.EnButtonStatus.StopSettlement : UIGame17SpinButton.EnButtonStatus.StopScroll);
            }
            m_GameButtonScp.SetButtonsEnable(_bIsMyPlayNow && !_bIsWhirlingNow);
        }

        private void SetPools(long grand, long major, long minor, long mini, bool flag)
        {
            m_GameTextScp.SetPools(grand, major, minor, mini);
        }

        /// <summary>
        /// Each outgoing request adds one; CheckSeq accepts a reply equal to the new value or up to
        /// two ahead.
        /// </summary>
        private void AddLogicSeq()
        {
            _logicSeq++;
        }

        /// <summary>
        /// Opens the tips page by name and shows the text with 1f as the second argument; if the
        /// page or its component is missing, nothing shows.
        /// </summary>
        private void ShowTips(string text)
        {
            GameObject tips = UIManager.OpenPage(UIManager.S_BIRDS_PARTY_RULE, false);
            if (tips != null && tips.GetComponent<UITipsPage>() != null)
            {
                tips.GetComponent<UITipsPage>().OpenTipsPage(text, 1f);
            }
        }

        // The round's win is shown: go on to the free games, the jackpot, the next spin.
        private void OnScrollWin(long totalWin, long winScore)
        {
            // The order matters: a deferred kick wins over everything, then a pending free game,
            // then a pending jackpot request (subcmd 4), then further free spins. Only when none
            // of these applies does the game return to the common state and resume auto.
            m_GameTextScp.SetWinMoney(totalWin);
            if (_bKnickFromServerForGetoutAfterScroll)
            {
                BackToLobby();
                return;
            }
            if (_bIsFreeGameWill)
            {
                _bIsFreeGameWill = false;
                StartFreeGameTrigger(true);
                return;
            }
            if (_bIsJackpotWIll)
            {
                _bIsJackpotWIll = false;
                UIManager.SendToServerCommonEvent(S2C_MSG_CMD.CMD_GAME_MESSAGE, GetGameName(), 4, JsonUtility.ToJson(new CS_SUBS_GAME_JACKPOT_TURNOVER_DRAGON()));
                AddLogicSeq();
                return;
            }
            if (_curGameStatus == GameState.enGameState_In_SmallGame)
            {
                // Free spins remain: the next one is scheduled, and the free-game total is not
                // shown yet.
                if (_iFreeTimes > 0)
                {
                    ScheduleNextAuto(false);
                    return;
                }
                // Last free spin done: the accumulated free-game total replaces the round's win on
                // screen and is reset.
                m_GameTextScp.SetWinMoney(_lFreeGameTotalWin);
                _lFreeGameTotalWin = 0;
            }
            SetGameStatus(GameState.enGameState_In_CommonGame);
            m_GameButtonScp.SetAutoEnable(true);
            // Auto resumes with the standard wait only while auto spins remain, which ends a pause
            // set for a free game.
            if (_iAutoTimes > 0)
            {
                ResumeAuto(false);
            }
        }

        private void OnSetLianhuaValue(int value, char op)
        {
            m_GameTextScp.SetLianhuaValue(value);
        }

        /// <summary>
        /// Back to a clean Init state: shows stopped, reels marked idle, both timers cleared.
        /// </summary>
        private void ResetGame()
        {
            StopAllShow();
            _bIsWhirlingNow = false;
            _fAutoNextTime = -1;
            _fLocalResendOrRecetStartTime = -1;
            SetGameStatus(GameState.enGameState_Init);
        }

        /// <summary>
        /// The reel view's animation event plays on the main frame view; PlayScrollAniV does the
        /// same for the V views.
        /// </summary>
        private void PlayScrollAni(int index)
        {
            if (m_FrameAniScp != null)
            {
                m_FrameAniScp.PlayOnce(index);
            }
        }

        private void PlayScrollAniV(int index)
        {
            if (m_FrameAniScpV != null)
            {
                m_FrameAniScpV.PlayOnce(index);
            }
        }

        private void OnRedBagFly()
        {
            LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(LMMonoSingleton<LocManager>.GetInstance().GetAudioPath(eAudioName.FIVEDRAGON_WIN_REDBAG_FREEGAME));
        }

        private void OnPlayRecharged()
        {
            LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(LMMonoSingleton<LocManager>.GetInstance().GetAudioPath(eAudioName.FIVEDRAGON_CREDIT_CHANGE));
        }

        private void PlaySound(eAudioName sound)
        {
            LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(LMMonoSingleton<LocManager>.GetInstance().GetAudioPath(sound));
        }

        // The answer of the leave box.
        private void OnLeaveConfirm(MessageBoxResult result)
        {
            // The box closes on any answer. Only OK sends the back-lobby command straight to the
            // network, and OnBackButton can open a new box afterwards.
            UIManager.RemovePageByName(UIManager.S_MESSAGEBOX);
            _gTuichuBox = null;
            if (result == MessageBoxResult.OK)
            {
                Network.SendDataToNetwork(JsonUtility.ToJson(new ClientProto.CS_CMD_ROOM_BACKLOBBY { cmd = (int)S2C_MSG_CMD.CMD_ROOM_BACKLOBBY }));
            }
        }
    }
}
