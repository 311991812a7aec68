/*
 * Drives the screen of a falling-symbol game: it receives server game messages, keeps its state in
 * step with them, and hands display work to the sprite, panel, player-info and spin-button
 * scripts. MyStart wires the child script events and global listeners, then InitGameRoom rebuilds
 * all state from the room-enter body. A spin request raises LogicSeq. Each incoming result passes
 * a sequence check in Filtrate_Proto_Async before Call_SCMD sends it to a Process method. Those
 * methods write the _will* fields and start the sprite animation; the drop-over callback later
 * copies _will* into _cur* or first runs a free-game or level-change coroutine. Update turns a
 * scheduled _fAutoNextTime into the next automatic spin request, and StopAllActions cancels both
 * tracked coroutines before any new result is shown.
 */
using BirdsPartyProto;
using ClientProto;
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Game21
{
    /// <summary>
    /// Awake stores the single live instance in Instance. Every handler here runs on Unity's main
    /// thread, called from events, coroutines or Update.
    /// </summary>
    class UIGame21Root : MonoBehaviour
    {
        /// <summary>
        /// The _cur* fields describe the stage on screen and the _will* fields hold the latest
        /// server result. UpdateShowUIAfterOneRound copies _will* into _cur* only after the
        /// animations finish, so the screen changes stage at that moment.
        /// </summary>
        private int _curGameSymbol = -1;
        private int _willGameSymbol = -1;
        /// <summary>
        /// Optional; MyStart and OnDestroy add and remove the mode listener only when this is
        /// assigned.
        /// </summary>
        [SerializeField]
        private UIWhirlScp m_WhrilScp;

        [Header("Scripts")]
        [SerializeField]
        private UIGame21ForUI m_UIScp = null;
        [SerializeField]
        private UIGame21PlayerInfo m_PlayerInfoScp = null;
        [SerializeField]
        private UIGame21MidSprite m_MidSpriteScp = null;
        [SerializeField]
        private UIGame21SpinButton m_SpinButtonScp = null;
        /// <summary>
        /// The second spin button always receives the same status and visibility as
        /// m_SpinButtonScp, and its clicks call the same handlers.
        /// </summary>
        [SerializeField]
        private UIGame21SpinButton m_SpinButtonScpV = null; 

        internal static UIGame21Root Instance { get; private set; }
        /// <summary>
        /// Compared with each server message's logicSeq in ProcessNeedRevertGame. It goes up by one
        /// for each request sent and is set to -1 when a revert is requested.
        /// </summary>
        internal int LogicSeq { get; private set; }
        internal string GameId { get; private set; }
        /// <summary>
        /// Multiplier taken from the table's roomType, with 0 mapped to 1; displayed wins and bets
        /// are multiplied by it.
        /// </summary>
        internal long RoomScore { get; private set; }
        
        /// <summary>
        /// At most one level-change coroutine runs; the Play* methods stop the old one before
        /// starting a new one, and StopAllActions stops it and clears the handle.
        /// </summary>
        private Coroutine _levelChangeCor = null;
        /// <summary>
        /// Tracks either the enter-free-game or the leave-free-game coroutine, never both, because
        /// both Play* starters share it.
        /// </summary>
        private Coroutine _freeGameCor = null;
        private int _curGameSymbolCount;
        private int _curGameSymbolTotal;
        private int _curGameLevel;
        private int _willGameSymbolCount;
        private int _willGameSymbolTotal;
        private int _willGameLevel;
        /// <summary>
        /// Free spins left, taken from total minus used; the drop callback ends the free game when
        /// this is 0 and no retrigger was flagged.
        /// </summary>
        private int _freeGameTimes;
        private int _freeGameOverride;
        private int[] _curShowData;      
        private int[] _iBetArray = null;
        private enGameState _curGameStatus = enGameState.enGameState_Init;
        private PlayerState _curPlayerStatus;
        private bool _bHaveSmallGame = false;
        private bool _bIsPlayByMyself = true;
        /// <summary>
        /// Set when the server asks this player to leave while a result is still animating; the
        /// drop callback checks it and exits the room before any further step.
        /// </summary>
        private bool _bKnickFromServerForGetoutAfterScroll = false;
        private string _sKnickReason = string.Empty;
        private long _curTotalWin = 0l;
        private int _curBetCount = 0;
        /// <summary>
        /// -1 means no automatic action is scheduled; otherwise it is the Time.time after which
        /// Update sends the next request.
        /// </summary>
        private float _fAutoNextTime;
        /// <summary>
        /// Non-null while the exit confirmation box is open; TryOutRoom uses it to toggle the box,
        /// and it is cleared wherever that page is removed.
        /// </summary>
        private GameObject _gTuichuBox = null;
        #region Common

        /// <summary>
        /// Listener for global event 9, added in MyStart. The exact type comparison drops any param
        /// that is not exactly GameProto, and a message the sequence filter rejects is dropped
        /// because a revert has already been requested.
        /// </summary>
        void UIGame21_StartGame_PanelOver(int action,object param)
        {
            if(param.GetType() != typeof(GameProto))
            {
                return;
            }
            GameProto bodyInfo = (GameProto)param;

            //检查，过滤序号
            if(Filtrate_Proto_Async(bodyInfo))
            {
                return;
            }

            Call_SCMD(bodyInfo);
        }

        /// <summary>
        /// Listener for global event 14. On reconnect, a nonzero table sequence equal to LogicSeq
        /// means local state is already current, so nothing is rebuilt; every other case runs the
        /// full InitGameRoom.
        /// </summary>
        private void UIGame21_OpenRoom_PanelOver(int action, object param)
        {
            ClientProto.SC_CMD_ROOM_ENTER_body body = LMMonoSingleton<LobbyManager>.GetInstance().GetRoomEnterBody();
            if(body == null)
            {
                return;
            }
            if(body.isReconnect)
            {
                ClientProto.FixRoomInfo roomInfo = body.roomInfo;
                BirdsPartyProto.TableInfo tableInfo = JsonUtility.FromJson<BirdsPartyProto.TableInfo>(roomInfo.fixRoomPrivate);
                if(tableInfo.logicSeq != 0 && tableInfo.logicSeq == LogicSeq)
                {
                    return;
                }
            }
            InitGameRoom();
        }
        /// <summary>
        /// Rebuilds the whole screen from the cached room-enter body. It parses the fixRoomPrivate
        /// JSON into a TableInfo, resets flags, copies stage and bet data, normalises the level,
        /// refreshes every panel, restores the player state, replays the last cached sub-message
        /// and shows the room tip.
        /// </summary>
        private void InitGameRoom()
        {
            ClientProto.SC_CMD_ROOM_ENTER_body body = LMMonoSingleton<LobbyManager>.GetInstance().GetRoomEnterBody();
            if (body == null)
            {
                return;
            }

            // Stops running coroutines before the fields are overwritten, so an old coroutine
            // cannot later commit stale _will* values over the restored state.
            StopAllActions();

            ClientProto.FixRoomInfo roomInfo = body.roomInfo;
            if(roomInfo == null)
            {
                Debug.LogError("RoomInfo is null !!");
            }

            string strRoomInfo = roomInfo.fixRoomPrivate;
            if(strRoomInfo == null)
            {
                Debug.LogError("fixRoomPrivate is null!!");
            }
            BirdsPartyProto.TableInfo tableInfo = JsonUtility.FromJson<BirdsPartyProto.TableInfo>(strRoomInfo);

            _bIsPlayByMyself = true;
            LogicSeq = tableInfo.logicSeq;
            // Example: roomType 0 gives RoomScore 1 and roomType 5 gives 5. The 0 to 1 mapping
            // keeps later products such as iTotalWinScore * RoomScore from collapsing to zero.
            RoomScore = tableInfo.roomType == 0 ? 1 : tableInfo.roomType;//房间规则,用来计算获取比率
            _curBetCount = tableInfo.betCnt;
            _bHaveSmallGame = false;
            // The stage number arriving here can exceed what the count allows; calculateLevelcount
            // folds surplus symbols into extra levels unless the table is in the small game.
            _curGameLevel = tableInfo.stageInfo.curStage;
            _curGameSymbol = tableInfo.stageInfo.curStageSymbol;
            _curGameSymbolCount = tableInfo.stageInfo.curStageSymbolCnt;
            _curGameSymbolTotal = tableInfo.stageInfo.curStageSymbolTotal;
            _bKnickFromServerForGetoutAfterScroll = false;

            _iBetArray = tableInfo.betArry;

            // 如果中间结桌游戏信息不是小游戏状态，需要计算当前层数
            if (tableInfo.gameStatus!=enGameState.enGameState_In_SmallGame)
            {
                //计算当前层数
                calculateLevelcount(ref _curGameLevel, ref _curGameSymbolCount, _curGameSymbolTotal);
            }
            

            // Must follow the stage copy, because UpdateGameStatus passes _curGameLevel to the
            // panel and picks the background music from it.
            UpdateGameStatus(tableInfo.gameStatus);
           

            //Refresh PlayerInfo
            if (body.memberlist.Length > 0)
            {
                // The first member is treated as the seat holder. Play is this client's own only
                // when that member's id equals the logged-in account id; otherwise the screen runs
                // in spectator mode.
                m_PlayerInfoScp.SetPlayerInfo(body.memberlist[0].icon, body.memberlist[0].jetton, body.memberlist[0].name);
                _bIsPlayByMyself = body.memberlist[0].id.Equals(LMMonoSingleton<LoginManager>.GetInstance().GetAccountBaseInfo().id);
            }

            // Spectator mode hides the spin buttons through UpdateGameStatus, and StartGame
            // refuses to send requests in that mode.
            UpdatePlayerMode(_bIsPlayByMyself);

            m_UIScp.SetPeriodeId(tableInfo.gameUniqueId);
            m_UIScp.SetRoomId(roomInfo.roomId);
            m_UIScp.SetBet(_curBetCount);
            m_UIScp.SetWin(0);
            m_UIScp.HideBetMenu();
            // The menu buttons come from the same array as _iBetArray, so a menu index picks the
            // same bet value in ChangeCoinValueForGame.
            m_UIScp.CreateBetMenuButtons(tableInfo.betArry);
            m_UIScp.SetLevelInfo(_curGameSymbolCount,_curGameSymbolTotal);

            // This can switch the game status again; a small-game show state also restores the
            // free-game win and counters from the sceneInfo JSON.
            UpdatePlayerState((PlayerState)tableInfo.playerState, tableInfo.sceneInfo);
            m_SpinButtonScp.SetButtonStatus(UIGame21SpinButton.EnButtonStatus.Defalut);
            m_SpinButtonScpV.SetButtonStatus(UIGame21SpinButton.EnButtonStatus.Defalut);
            // Replays the last message the server cached for this table, so a reconnect during a
            // spin still shows that spin's result.
            CallLastCommand(tableInfo.lastSubMessage);

            // Reveals the sprites that match the restored progress within the current level.
            UpdateShowUIBg(_curGameLevel, _curGameSymbolCount, _curGameSymbolTotal);

            GameObject objectInstantiate = null;
            objectInstantiate = UIManager.OpenPage(UIManager.S_BIRDS_PARTY_RULE, false);
            if (null != objectInstantiate)
            {
                UITipsPage tipPag = objectInstantiate.GetComponent<UITipsPage>();
                if (null != tipPag)
                {
                    // The tip text is formatted with 1 and the room multiplier and shown for 2
                    // seconds.
                    string strShow = string.Format(LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_EVROLIA_OPEN_ROOM_TIPS), 1, RoomScore);
                    tipPag.OpenTipsPage(strShow, 2f);
                }
            }

            
        }
        

        #endregion

        #region Process SC_CMD_GAME_MESSAGE promoted Async

        /// <summary>
        /// Returns true when the message must be dropped. Only game start, small-game start, bet
        /// change and balance refresh have their logicSeq checked, and an accepted check also moves
        /// LogicSeq to the message's value. Every other sub-command returns false and goes on to
        /// Call_SCMD.
        /// </summary>
        private Boolean Filtrate_Proto_Async(GameProto bodyInfo)
        {
            Boolean processNeedRevertGame = false;
            switch((enSubGameCMD)bodyInfo.subcmd)
            {
                case enSubGameCMD.SUBS_GAME_START:      //开始
                    {
                        BirdsPartyProto.SC_SUBS_GAME_START data = bodyInfo.gameStart;
                        processNeedRevertGame = ProcessNeedRevertGame(data.logicSeq);
                        return processNeedRevertGame;
                    }
                case enSubGameCMD.SUBS_GAME_SMALLGAME_START:    //小游戏开始
                    {
                        BirdsPartyProto.SC_SUBS_GAME_SMALLGAME_START data = bodyInfo.smallGameStart;
                        processNeedRevertGame = ProcessNeedRevertGame(data.logicSeq);
                        return processNeedRevertGame;
                    }
                case enSubGameCMD.SUBS_LEAVE:           //离开游戏
                    break;
                case enSubGameCMD.SUBS_IS_ONLINE:
                    break;
                case enSubGameCMD.SUBS_BROAD_CHANGE_BET:   //改变下注额
                    {
                        BirdsPartyProto.SC_SUBS_BROAD_CHANGE_BET data = bodyInfo.changeBet;
                        processNeedRevertGame = ProcessNeedRevertGame(data.logicSeq);
                        return processNeedRevertGame;
                    }
                case enSubGameCMD.SUBS_SET_AUTO_TIMES:
                    break;
                case enSubGameCMD.SUBS_GM_MESSAGE:
                    break;
                case enSubGameCMD.SUBS_QUERY_ROOM_HISTROY_DETAIL:
                    break;
                case enSubGameCMD.SUBS_REFRESH_BALANCE:   //刷新余额
                    {
                        BirdsPartyProto.SC_SUBS_REFRESH_BALANCE data = bodyInfo.refreshBalance;
                        processNeedRevertGame = ProcessNeedRevertGame(data.logicSeq);
                        return processNeedRevertGame;
                    }
                case enSubGameCMD.SUBS_STOP_SHOWRESULT:
                    break;
                default:
                    break;
            }
            return processNeedRevertGame;
        }

        /// <summary>
        /// Dispatches the five handled sub-commands; any other sub-command is ignored, even one
        /// that passed the filter.
        /// </summary>
        private void Call_SCMD(GameProto bodyInfo)
        {
            switch ((enSubGameCMD)bodyInfo.subcmd)
            {
                case enSubGameCMD.SUBS_GAME_START:
                    ProcessGameStart(bodyInfo.gameStart);
                    break;
                case enSubGameCMD.SUBS_GAME_SMALLGAME_START:
                    ProcessSmallGameStart(bodyInfo.smallGameStart);
                    break;
                case enSubGameCMD.SUBS_LEAVE:
                    ProcessKnickFromServer(bodyInfo.knickLeave);
                    break;
                case enSubGameCMD.SUBS_BROAD_CHANGE_BET:
                    ProcessChangeBetValue(bodyInfo.changeBet);
                    break;
                case enSubGameCMD.SUBS_REFRESH_BALANCE:
                    ProcessRefreshJetton(bodyInfo.refreshBalance);
                    break;
                default:
                    break;
            }
        }

        #endregion

        #region Command Process
        /// <summary>
        /// Handles a normal spin result. _curGameLevel is set to lastStage before SplitArray and
        /// SymbolInfoScoreMultiple run, because both use it to size and rotate the grid for the
        /// level the spin began on. The new stage waits in the _will* fields until the drop
        /// animation ends.
        /// </summary>
        private void ProcessGameStart(BirdsPartyProto.SC_SUBS_GAME_START info)
        {
            Debug.Log("Game start -----------------");
            _bHaveSmallGame = info.bHaveSmallGame;
            _curTotalWin = info.iTotalWinScore / RoomScore;
            _curTotalWin = info.iTotalWinScore;
            _curBetCount = info.iBet;
            _curGameSymbol = info.curStageSymbol;
            _willGameSymbol = info.curStageSymbol;
            _willGameSymbolCount = info.curStageSymbolCnt;
            _willGameSymbolTotal = info.curStageSymbolTotal;
            _willGameLevel = info.curStage;
            _curGameLevel = info.lastStage;
            _freeGameOverride = info.freeGameOverride;

            // Clears the previous grid and any level or free-game coroutine so the new result
            // replaces what was playing.
            StopAllActions();
            m_UIScp.SetWin(0);
            UpdateGameStatus(enGameState.enGameState_In_CommonGame);
            m_UIScp.SetLevelInfo(_curGameSymbolCount,_curGameSymbolTotal);
            m_UIScp.SetBet(info.iBet);
            m_UIScp.SetPeriodeId(info.periode);
            m_UIScp.SetFreeMulti(info.freeGameOverride);
            m_PlayerInfoScp.SetJetton(info.curJetton);
            // The win shown in the player info is multiplied by the room multiplier.
            m_PlayerInfoScp.SetScoreWin(info.iTotalWinScore * RoomScore);//显示当局赢取情况
            m_MidSpriteScp.Init_Sprite_Content(SplitArray(info.allSymbol));
            // Must come before BeginWithShowCurrentContents so the removal positions line up with
            // the columns SplitArray may have rotated.
            SymbolInfoScoreMultiple(info.delInfo);
            // A normal spin always starts its win animation from 0.
            m_MidSpriteScp.BeginWithShowCurrentContents(info.delInfo, info.iTotalWinScore, _curGameSymbol, 0l,_curBetCount);
        }
        /// <summary>
        /// Handles one free spin. Example: total 10 and used 3 leave _freeGameTimes 7.
        /// _curGameLevel is left unchanged, and the server's retrigger flag replaces
        /// _bHaveSmallGame.
        /// </summary>
        private void ProcessSmallGameStart(BirdsPartyProto.SC_SUBS_GAME_SMALLGAME_START info)
        {
            _freeGameTimes = info.curTotalFreeTimes - info.curUseFreeTimes;
            _bHaveSmallGame = info.bAddSmallGame;
            _curGameSymbol = info.curStageSymbol;
            _willGameSymbol = info.curStageSymbol;
            _willGameSymbolCount = info.curStageSymbolCnt;
            _willGameSymbolTotal = info.curStageSymbolTotal;
            _willGameLevel = info.curStage;
            _freeGameOverride = info.freeGameOverride;


            StopAllActions();
            UpdateGameStatus(enGameState.enGameState_In_SmallGame);
            m_PlayerInfoScp.SetJetton(info.curJetton);
            m_UIScp.SetBet(_curBetCount);
            m_UIScp.SetLevelInfo(_curGameSymbolCount,_curGameSymbolTotal);
            m_UIScp.SetFreeGameCount(info.curUseFreeTimes, info.curTotalFreeTimes);
            m_UIScp.SetFreeMulti(info.freeGameOverride);
            m_MidSpriteScp.Init_Sprite_Content(SplitArray(info.allSymbol));
            SymbolInfoScoreMultiple(info.delInfo);
            // Passes the previous accumulated win as the animation's start value; _curTotalWin
            // takes the server total only on the next line, so the free-game win keeps counting up
            // across spins.
            m_MidSpriteScp.BeginWithShowCurrentContents(info.delInfo, info.iTotalWinScore, _curGameSymbol, _curTotalWin,_curBetCount);
            _curTotalWin = info.iTotalWinScore;
        }
        /// <summary>
        /// Handles a leave notice. Another player's leave hands the seat to this client. This
        /// client's own leave closes its dialogs and, when the server confirms it, exits now or
        /// after the current animation. A refusal only shows the reason.
        /// </summary>
        private void ProcessKnickFromServer(BirdsPartyProto.SC_SUBS_LEAVE info)
        {
            //不是自己收到了别人的
            if (info.levelPlayerId.CompareTo(LMMonoSingleton<LoginManager>.GetInstance().GetAccountBaseInfo().id) != 0)
            {
                // Another player left: the player state is reset and the screen switches back to
                // own-play mode.
                UpdatePlayerState(PlayerState.enPlayerState_Init, string.Empty);
                m_UIScp.SetWin(0);
                m_UIScp.SetBet(_curBetCount);
                UpdatePlayerMode(true);
            }
            else
            {
                // The exit confirmation and the wait page opened by BackLobby are both closed
                // here, so the box handle is cleared to match.
                UIManager.RemovePageByName(UIManager.S_MESSAGEBOX);
                _gTuichuBox = null;
                UIManager.RemovePageByName(UIManager.S_WAITTIPSPAGE_DUOMINO);

                if (info.result)
                {
                    if (info.jetton > -999999999)
                    {
                        LMMonoSingleton<LoginManager>.GetInstance().SetAllCoin(info.jetton);
                    }

                    // Kept so EditGotoOutRoom can pass the reason title to the lobby.
                    _sKnickReason = info.reason;
                    if (!_bIsPlayByMyself)
                    {
                        EditGotoOutRoom();
                    }
                    else
                    {
                        // Exit is deferred while a normal-game result is still animating.
                        // _bKnickFromServerForGetoutAfterScroll is then read by the drop callback,
                        // which leaves once the drop finishes.
                        if (m_MidSpriteScp.GetContentCurrentStatus() != UIGame21MidSprite.enContentStatus.Default && _curGameStatus == enGameState.enGameState_In_CommonGame)
                        {
                            _bKnickFromServerForGetoutAfterScroll = true;
                        }
                        else
                        {
                            // When idle or in the free game, only a forced leave exits at once;
                            // otherwise the exit waits for the next drop callback.
                            if (info.bMustOut)
                            {
                                EditGotoOutRoom();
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
                    GameManager.Show_Msg(info.reason, GameManager.ENUM_SHOW_TYPE.enType_Tip, string.Empty);
                }

            }
            
        }
        /// <summary>
        /// Runs when the server broadcasts a new bet; only here is _curBetCount updated, since
        /// ChangeCoinValueForGame just sends the request.
        /// </summary>
        private void ProcessChangeBetValue(BirdsPartyProto.SC_SUBS_BROAD_CHANGE_BET info)
        {
            LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(AudioBundleName.BIRDSPARTY_BET);
            _curBetCount = info.bet;
            m_UIScp.SetBet(_curBetCount);
            m_UIScp.HideBetMenu();
        }
        /// <summary>
        /// Shows the new balance and hides the per-round win display.
        /// </summary>
        private void ProcessRefreshJetton(BirdsPartyProto.SC_SUBS_REFRESH_BALANCE info)
        {
            m_PlayerInfoScp.SetJetton(info.allPacketJetton);
            m_PlayerInfoScp.SetScoreWinSwitchVisible(false);
        }
        /// <summary>
        /// Replays the cached last sub-message from the table JSON. It is skipped when empty or
        /// when its game id differs from GameId, which MyStart sets just before InitGameRoom runs.
        /// Replayed messages go straight to Call_SCMD, skipping the sequence filter, so LogicSeq is
        /// not checked or changed.
        /// </summary>
        private void CallLastCommand(string result)
        {
            if (string.IsNullOrEmpty(result))
            {
                return;
            }

            ClientProto.SC_CMD_GAME_MESSAGE scMessage =JsonUtility.FromJson<ClientProto.SC_CMD_GAME_MESSAGE>(result);

            if (!scMessage.gameid.Equals(GameId))
            {
                return;
            }

            try
            {
                GameProto gameProto = new GameProto();
                gameProto.subcmd = scMessage.subcmd;
                
                bool bMessageValid = true;
                switch ((enSubGameCMD)scMessage.subcmd)
                {
                    case enSubGameCMD.SUBS_GAME_START:      //开始
                        gameProto.gameStart = JsonUtility.FromJson<BirdsPartyProto.SC_SUBS_GAME_START>(scMessage.body.privatedata);
                        // A start whose lastStage differs from curStage is not replayed and leaves
                        // the player info untouched. Only a spin that stayed on one level updates
                        // bet, win and coins and is then animated again.
                        if (gameProto.gameStart.lastStage != gameProto.gameStart.curStage)
                        {
                            bMessageValid = false;
                        }
                        else
                        {
                            m_PlayerInfoScp.SetBetValue(_curBetCount * RoomScore);
                            m_PlayerInfoScp.SetScoreWin(gameProto.gameStart.iTotalWinScore * RoomScore);

                            m_PlayerInfoScp.SetJetton(gameProto.gameStart.curJetton);

                        }
                        break;
                    case enSubGameCMD.SUBS_GAME_SMALLGAME_START:    //小游戏开始
                        gameProto.smallGameStart = JsonUtility.FromJson<BirdsPartyProto.SC_SUBS_GAME_SMALLGAME_START>(scMessage.body.privatedata);
                        m_UIScp.SetWin(gameProto.smallGameStart.iTotalWinScore);
                        // Used free spins at or above the total, for example 10 of 10, mean the
                        // free game is over. The message is dropped, the level is normalised and
                        // the screen returns to the normal game.
                        if (gameProto.smallGameStart.curUseFreeTimes - gameProto.smallGameStart.curTotalFreeTimes >= 0)
                        {
                            gameProto.smallGameStart = null;
                            bMessageValid = false;
                            calculateLevelcount(ref _curGameLevel, ref _curGameSymbolCount, _curGameSymbolTotal);
                            UpdateGameStatus(enGameState.enGameState_In_CommonGame);
                        }
                        else
                        {
                            // _curTotalWin is set to the server total minus this round's removal
                            // wins. Example: total 500 with removal wins 80 and 20 leaves 400, and
                            // the replay then counts up from 400, since ProcessSmallGameStart uses
                            // _curTotalWin as its start value.
                            m_PlayerInfoScp.SetScoreWin(gameProto.smallGameStart.iTotalWinScore * RoomScore);
                            _curTotalWin = gameProto.smallGameStart.iTotalWinScore;
                            if (gameProto.smallGameStart.delInfo != null)
                            {
                                for (int i = 0; i < gameProto.smallGameStart.delInfo.Length; i++)
                                {
                                    _curTotalWin -= gameProto.smallGameStart.delInfo[i].winScore;
                                }
                            }
                            m_UIScp.SetWin(_curTotalWin);
                        }

                        break;
                    case enSubGameCMD.SUBS_LEAVE:           //离开游戏
                        gameProto.knickLeave = JsonUtility.FromJson<BirdsPartyProto.SC_SUBS_LEAVE>(scMessage.body.privatedata);
                        break;
                    case enSubGameCMD.SUBS_BROAD_CHANGE_BET:   //改变下注额
                        gameProto.changeBet = JsonUtility.FromJson<BirdsPartyProto.SC_SUBS_BROAD_CHANGE_BET>(scMessage.body.privatedata);
                        break;
                    // Any other sub-command is not replayed.
                    default:
                        bMessageValid = false;
                        break;
                }
                if (bMessageValid)
                {
                    Call_SCMD(gameProto);
                }
            }
            catch (Exception exception)
            {
                // Any exception from parsing or dispatch is logged together with the sub-command
                // and not rethrown, so room setup continues.
                Debug.LogError("reverce last command error! " + exception.Message + " " + scMessage.subcmd);
            }
        }
        /// <summary>
        /// Orders symbols by column (posx) and then by row (posy), ascending. Example: (1,2) comes
        /// before (2,0), and (1,0) before (1,2).
        /// </summary>
        private static int Sort(BirdsPartyProto.SymbolInfo a, BirdsPartyProto.SymbolInfo b)
        {
            if (a.posx < b.posx)
            {
                return -1;
            }
            if (a.posx > b.posx)
            {
                return 1;
            }
            if (a.posy < b.posy)
            {
                return -1;
            }
            if (a.posy > b.posy)
            {
                return 1;
            }
            return 0;
        }

        /// <summary>
        /// 把一维数组转成二维
        /// </summary>
        /// <param name="symbols"></param>
        /// <returns></returns>
        private int[][] SplitArray(BirdsPartyProto.SymbolInfo[] symbols)
        {
            // The outer array has one slot for each column of the level in _curGameLevel. The
            // symbols are sorted in place, which also reorders the caller's array. Runs with the
            // same posx are flushed into a column sized by its largest posy plus one. Example:
            // (0,0),(0,1),(1,0),(1,1) give column 0 flushed at i=2 and column 1 flushed at the
            // last index, each with 2 cells. Cells with no symbol stay 0, and with null input
            // every column stays null.
            int size = GameGlobalConfig.GetLevelColumnCount(_curGameLevel);
            int[][] split_array = new int[size][];
            if (null != symbols)
            {
                Array.Sort(symbols, (x, y) => Sort(x, y));
                BirdsPartyProto.SymbolInfo info = null;
                List<BirdsPartyProto.SymbolInfo> symbListTemp = new List<BirdsPartyProto.SymbolInfo> { symbols[0] };
                int index = symbols[0].posx;
                for (int i = 1, count = symbols.Length - 1; i <= count; i++)
                {
                    info = symbols[i];
                    // The last element is never added in this branch; the else branch adds it
                    // first, so the final column is flushed at i == count.
                    if (info.posx == index && i < count)
                    {
                        symbListTemp.Add(info);
                    }

                    else
                    {
                        if (i == count)
                        {
                            symbListTemp.Add(info);
                        }
                        // The sort makes the last item of the run hold the largest posy, so its
                        // posy plus one is the column length.
                        split_array[index] = new int[symbListTemp[symbListTemp.Count - 1].posy +1];//保证不会降序
                        symbListTemp.ForEach(s => { split_array[s.posx][s.posy] = s.symbol; });
                        symbListTemp.Clear();
                        symbListTemp.Add(info);
                        index = info.posx;
                    }
                }
                symbListTemp.Clear();
            }

            // At the top level the columns are rotated left by one and column 0 becomes the last.
            // Example with 6 columns: c0..c5 becomes c1,c2,c3,c4,c5,c0.
            if (_curGameLevel == GameGlobalConfig.TOP_LEVEL_COUNT)
            {
                //进行Game中 第 n 层 前后数组倒置
                int[] lineZero = split_array[0].Clone() as int[];

                int zero = 0;
                int one = 1;

                while (one < size)
                {
                    split_array[zero++] = split_array[one++];
                }
                split_array[size - 1] = lineZero;
            }
            return split_array;
        }

        private void SymbolInfoScoreMultiple(BirdsPartyProto.DelSymbolList[] currentGameShow)
        {
            // Changes the removal points in place to follow the column rotation in SplitArray.
            // Each posx drops by one, and a negative result becomes 5; for example posx 0 becomes
            // 5 and posx 3 becomes 2. Only the top level is affected.
            if (_curGameLevel == GameGlobalConfig.TOP_LEVEL_COUNT)
            {
                if (null != currentGameShow)
                {
                    foreach (var lineInfo in currentGameShow)
                    {
                        foreach (var item in lineInfo.allPoint)
                        {
                            item.posx = (item.posx -= 1) < 0 ? 5 : item.posx;
                        }
                    }
                }
            }
        }
        #endregion
           
        #region Button Action
        /// <summary>
        /// The panel's back event goes through the same exit flow as TryOutRoom.
        /// </summary>
        private void UI_BackEvent()
        {
            TryOutRoom();
        }

        ///点击主轮盘  是否需要下注
        private void ButtonClickForMainWheel()
        {
            if (_bIsPlayByMyself)
            {
                return;
            }
            ButtonClickForStartRoll();
        }

        /// <summary>
        /// 开始滚动前 
        /// </summary>
        private void ButtonClickForStartRoll()
        {
            // A spin may start only when the grid is idle, the game is not in the free game, and
            // the button is not locked. Both buttons stay locked after a successful send until the
            // drop-status callback or UpdateSpinButtonStatus releases them.
            if ((m_MidSpriteScp.GetContentCurrentStatus() == UIGame21MidSprite.enContentStatus.Default) && (_curGameStatus != enGameState.enGameState_In_SmallGame))
            {
                if (m_SpinButtonScp.ButtonStatus != UIGame21SpinButton.EnButtonStatus.CanNotClick)
                {
                    if(StartGame())
                    {
                        LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(AudioBundleName.BIRDSPARTY_BUTTON_SPIN);
                        m_SpinButtonScp.SetButtonStatus(UIGame21SpinButton.EnButtonStatus.CanNotClick);                                                
                        m_SpinButtonScpV.SetButtonStatus(UIGame21SpinButton.EnButtonStatus.CanNotClick);
                    }
                    
                }
            }
        }

        /// <summary>
        /// A long press in the normal game sends one spin at once. Later automatic spins come from
        /// Update, which checks that the button's click status is still LongStatus.
        /// </summary>
        private void ButtonClickForLongPress(UIGame21SpinButton.EnClickStatus status)
        {
            if (_curGameStatus != enGameState.enGameState_In_SmallGame)
            {
                if (status == UIGame21SpinButton.EnClickStatus.LongStatus)
                {
                    StartGame();
                }
            }
        }
        #endregion


        #region Update Game State
        /// <summary>
        /// Commits the pending server stage to the displayed stage, then normalises it. Callers run
        /// it only after the round's animations finish.
        /// </summary>
        private void UpdateShowUIAfterOneRound()
        {
            _curGameLevel = _willGameLevel;
            _curGameSymbol = _willGameSymbol;
            _curGameSymbolCount = _willGameSymbolCount;
            _curGameSymbolTotal = _willGameSymbolTotal;
            calculateLevelcount(ref _curGameLevel, ref _curGameSymbolCount, _curGameSymbolTotal);
        }


        /// <summary>
        /// 没有进行层数处理 Function
        /// </summary>
        private void UpdateShowUIBg(int level, int count, int total)
        {
            //将下一层的内容显示出来
            count = total - count;
            // count becomes the number of symbols still needed in this level. Example: if
            // TOP_LEVEL_COUNT is 3, level 1 with total 15 and count 5 gives remaining 10 and index
            // (3-1-1)*15+10 = 25.
            int index = (GameGlobalConfig.TOP_LEVEL_COUNT - level - 1) * total + count;
            if(_curGameStatus == enGameState.enGameState_In_SmallGame)
            {
                // In the free game the content is shown for level TOP_LEVEL_COUNT + 1, while the
                // index is still computed from the real level.
                level = GameGlobalConfig.TOP_LEVEL_COUNT + 1;
            }
            m_MidSpriteScp.SetContentsShow(index, level);
        }
        /// <summary>
        /// n g 层数变换  Function
        /// </summary>
        private IEnumerator LevelChangeCo()
        {
            // Level transition: lock the buttons, wait, clear the old level, play the switch, then
            // commit the _will* stage and refresh. When the new level is 1, the sprites are reset.
            // Finally the button or auto-spin timer is restored and the coroutine ends.
            m_SpinButtonScp.SetButtonStatus(UIGame21SpinButton.EnButtonStatus.CanNotClick);
            m_SpinButtonScpV.SetButtonStatus(UIGame21SpinButton.EnButtonStatus.CanNotClick);
            yield return new WaitForSeconds(GameGlobalConfig.fLevelShowTime);
            LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(AudioBundleName.BIRDSPARTY_LEVEL_CHANGE);
            
            float fSpiderSize = m_MidSpriteScp.GetCurrentSpriteWidth();
            // The clear effect spans the old level's width, column count times one sprite width;
            // for example 6 columns of 100 units give 600.
            fSpiderSize = (GameGlobalConfig.GetLevelColumnCount(_curGameLevel) * fSpiderSize); 
                
            yield return m_UIScp.PlayLevelEliminate(_curGameLevel, fSpiderSize);

            yield return m_UIScp.PlaySwitchLevel(_curGameLevel, _willGameLevel);

            UpdateShowUIAfterOneRound();
            // Applied again after the commit so the panel state and the music follow the new
            // _curGameLevel.
            UpdateGameStatus(_curGameStatus);
            UpdateShowUIBg(_curGameLevel, _curGameSymbolCount, _curGameSymbolTotal);
            m_UIScp.SetLevelInfo(_curGameSymbolCount,_curGameSymbolTotal);
            
            if(_willGameLevel == 1)
            {
                yield return m_MidSpriteScp.ResetAllSpritesUIStatus();
            }

            UpdateSpinButtonStatus(false);
            // The handle is cleared before StopAllActions so that call cannot stop this coroutine
            // through its own handle.
            _levelChangeCor = null;
            StopAllActions();
        }

        /// <summary>
        /// In the normal game without a long press, the buttons become clickable and no timer is
        /// set. With a long press held, or in the free game, the buttons stay locked or hidden and
        /// _fAutoNextTime is set. It is set to now when bForce is true and to fAutomialTime from
        /// now otherwise, and Update acts on it.
        /// </summary>
        private void UpdateSpinButtonStatus(bool bForce)
        {
            if (_curGameStatus!=enGameState.enGameState_In_SmallGame)
            {
                if(m_SpinButtonScp.ClickStatus== UIGame21SpinButton.EnClickStatus.LongStatus)
                {
                    m_SpinButtonScp.SetButtonStatus(UIGame21SpinButton.EnButtonStatus.CanNotClick);
                    m_SpinButtonScpV.SetButtonStatus(UIGame21SpinButton.EnButtonStatus.CanNotClick);
                }
                else
                {
                    m_SpinButtonScp.SetButtonStatus(UIGame21SpinButton.EnButtonStatus.Defalut);
                    m_SpinButtonScpV.SetButtonStatus(UIGame21SpinButton.EnButtonStatus.Defalut);
                    return;
                }
            }
            if (bForce)
            {
                _fAutoNextTime = Time.time;
            }
            else
            {
                _fAutoNextTime = Time.time + GameGlobalConfig.fAutomialTime;
            }
        }

        /// <summary>
        ///  Destroy Game From normal to FreeGame
        /// </summary>
        private void PlayDestroyFreeGame()
        {
            // Restarting through the shared handle keeps only one free-game coroutine alive.
            if (_freeGameCor != null)
            {
                StopCoroutine(_freeGameCor);
            }
            _freeGameCor = StartCoroutine(DestroyToFreeGameCoroutine());

        }

        /// <summary>
        /// 当output == 0 过层
        /// </summary>
        private void PlayDestroyLevelCoroutine()
        {
            // Triggered by the drop callback when the server result moved to another level.
            if (_levelChangeCor != null)
            {
                StopCoroutine(_levelChangeCor);
            }
            _levelChangeCor = StartCoroutine(LevelChangeCo());
        }
        /// <summary>
        /// Free Game 游戏结束到普通游戏
        /// </summary>
        private void PlayWinCoinCoroutine()
        {
            // Triggered by the drop callback once free spins run out without a retrigger.
            if (_freeGameCor != null)
            {
                StopCoroutine(_freeGameCor);
            }
            _freeGameCor = StartCoroutine(FreeGameWinCoinCoroutine());
        }
      
        #endregion

        #region UI Action
        /// <summary>
        /// FreeGame 展示动画
        /// FreeGame Show
        /// </summary>
        /// <returns></returns>
        IEnumerator DestroyToFreeGameCoroutine()
        {
            // Entry into the free game: the win display resets and the spin buttons are hidden.
            // Then the trigger effect plays between the first and last sprite positions, the grid
            // is destroyed, the view switches to level TOP_LEVEL_COUNT + 1 and the pending stage
            // is committed.
            m_PlayerInfoScp.SetScoreWinSwitchVisible(true);
            m_UIScp.TweenWin(0);

            m_SpinButtonScp.gameObject.SetActive(false);
            m_SpinButtonScpV.gameObject.SetActive(false);

            yield return new WaitForSeconds(GameGlobalConfig.fLevelShowTime);
            
            LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(AudioBundleName.BIRDSPARTY_WIN_FREE);
            Tuple<Vector3, Vector3> position = m_MidSpriteScp.GetFirstAndLastSpriteWorldPosition();

            yield return m_UIScp.PlayFreeTrigger(_freeGameOverride, position.Item1, position.Item2);
            m_MidSpriteScp.DestroyAllSprites();
            yield return m_UIScp.PlaySwitchLevel(_curGameLevel, (GameGlobalConfig.TOP_LEVEL_COUNT + 1));
            UpdateShowUIAfterOneRound();
            UpdateGameStatus(enGameState.enGameState_In_SmallGame);
            //显示当前轮盘到第六帧
            UpdateShowUIBg(_curGameLevel, _curGameSymbolCount, _curGameSymbolTotal);
            //显示FreeGame界面
            m_UIScp.SetFreeGameCount(0, 10);
            // Free-game wins accumulate from zero in ProcessSmallGameStart.
            _curTotalWin = 0;
            // The status is now the small game, so this only sets the timer; Update then sends the
            // first free spin through ChangeGameStatus.
            UpdateSpinButtonStatus(false);
        }


        /// <summary>
        /// 赢取平行的Coin 效果
        /// </summary>
        /// <returns></returns>
        IEnumerator FreeGameWinCoinCoroutine()
        {
            // Exit from the free game: play the coin effect for the total free-game win, switch
            // back from the free-game level to _curGameLevel, return to the normal game, then
            // either run a level change or commit the pending stage.
            yield return new WaitForSeconds(GameGlobalConfig.fLevelShowTime);

            LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(AudioBundleName.BIRDSPARTY_COIN_RAINING);
            yield return m_UIScp.PlayFreeGameWin(_curTotalWin);


            // The status is still the small game here, so this call only clamps the pending level
            // into range.
            calculateLevelcount(ref _willGameLevel, ref _willGameSymbolCount, _willGameSymbolTotal);
            yield return m_UIScp.PlaySwitchLevel((GameGlobalConfig.TOP_LEVEL_COUNT + 1), _curGameLevel);

            UpdateGameStatus(enGameState.enGameState_In_CommonGame);        
            UpdateShowUIBg(_curGameLevel, _curGameSymbolCount, _curGameSymbolTotal);
            
            m_PlayerInfoScp.SetScoreWinSwitchVisible(true);
            if (_curTotalWin > 0)
            {
                LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(AudioBundleName.BIRDSPARTY_BET_ADD);
            }

            // The second call runs after the status returned to the normal game, so a pending
            // count above the total can now roll over into extra levels.
            calculateLevelcount(ref _willGameLevel, ref _willGameSymbolCount, _willGameSymbolTotal);

            if (_curGameLevel!=_willGameLevel)
            {
                // Runs the level change inside this coroutine, so _freeGameCor tracks it, not
                // _levelChangeCor.
                yield return LevelChangeCo();
            }
            else
            {
                UpdateShowUIAfterOneRound();
                UpdateShowUIBg(_curGameLevel, _curGameSymbolCount, _curGameSymbolTotal);
                // The level counter here shows the pending values; they equal the _cur* values
                // just committed.
                m_UIScp.SetLevelInfo(_willGameSymbolCount,_willGameSymbolTotal);
                UpdateSpinButtonStatus(false);

            }
        }

        #endregion

        #region Common Functions 
        /// <summary>
        /// Called by every result handler and the drop callback. It clears the grid, resets the
        /// panel animations, and stops and clears both coroutine handles so none of them can commit
        /// stale state later.
        /// </summary>
        private void StopAllActions()
        {
            m_MidSpriteScp.ClearSprites();
            m_UIScp.ResetAnimations();
            if (_freeGameCor != null)
            {
                StopCoroutine(_freeGameCor);
                _freeGameCor = null;
            }
            if (_levelChangeCor != null)
            {
                StopCoroutine(_levelChangeCor);
                _levelChangeCor = null;
            }
        }

        /// <summary>
        /// true 校验成功可以改变下注额;
        /// false 校验失败
        /// </summary>
        /// <returns></returns>
        private bool CheckButtonClickCanInterrupt()
        {
            // The checks run in order: grid idle, no free game pending, own seat, and a bet array
            // present. The last check also guards the array indexing in both bet handlers.
            if (m_MidSpriteScp.GetContentCurrentStatus() != UIGame21MidSprite.enContentStatus.Default)
            {
                return false;
            }

            if (_bHaveSmallGame)
            {
                return false;
            }

            if (!_bIsPlayByMyself)
            {
                return false;
            }

            if (_iBetArray == null)
            {
                return false;
            }

            return true;
        }
        /// <summary>
        /// 减层 function 
        /// 改变变量 计算当前 层
        /// </summary>
        private void calculateLevelcount(ref int currentGameLevel, ref int currentGameSymbolCount, int currentGameSymbolTotal)
        {
            //计算当前关数
            currentGameLevel = Mathf.Clamp(currentGameLevel, 1, GameGlobalConfig.TOP_LEVEL_COUNT);
            // The level is first clamped into 1..TOP_LEVEL_COUNT. Outside the small game, a count
            // strictly above the total moves up by count / total levels and keeps the remainder.
            // Example: level 1, count 35, total 15 gives level 3 and count 5, while count 15 of 15
            // does not roll over.
            if (_curGameStatus != enGameState.enGameState_In_SmallGame && currentGameSymbolCount > currentGameSymbolTotal)
            {
                currentGameLevel = currentGameLevel + currentGameSymbolCount / currentGameSymbolTotal;
                currentGameLevel = currentGameLevel > GameGlobalConfig.TOP_LEVEL_COUNT ? currentGameLevel % 4 + 1 : currentGameLevel;
                currentGameSymbolCount = currentGameSymbolCount % currentGameSymbolTotal;
            }
        }
        /// <summary>
        /// Detail: Events OB Fucntion 
        /// </summary>
        internal void TryOutRoom()
        {
            // The own player cannot leave during the free game; a tip is shown instead.
            if (_bIsPlayByMyself && _curGameStatus == enGameState.enGameState_In_SmallGame)
            {
                string strTips = LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_EVROLIA_FREEGAME_LEAVE_LIMIT);
                UI_ShowGameTipsPrefab(strTips);
                return;
            }
            // A second back press while the box is open closes it instead of opening another.
            if (_gTuichuBox != null)
            {
                UIManager.RemovePageByName(UIManager.S_MESSAGEBOX);
                _gTuichuBox = null;
                return;
            }
            _gTuichuBox = UIManager.OpenPage(UIManager.S_MESSAGEBOX, false);
            UIMessageBoxPage backMessage = _gTuichuBox.GetComponent<UIMessageBoxPage>();
            if (backMessage != null)
            {
                backMessage.Init(MessageBoxType.enMessageBoxType_OK_CACNEL,
                                                                  LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_NOTICE_TITLE),
                                                                  LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_BACKPAGE_BACK_MAKESURE),
                                                                  new MessageBoxCallback(TryOutRoomResult));
            }
        }
        /// <summary>
        /// Back Root Room Result ;
        /// </summary>
        private void TryOutRoomResult(MessageBoxResult enResult)
        {
            // OK sends the back-to-lobby request and leaves the box open; the leave notice later
            // removes it. Cancel closes the box and clears the handle so the next back press opens
            // it again.
            if (enResult == MessageBoxResult.OK)
            {
                BackLobby();
            }
            else
            {
                UIManager.RemovePageByName(UIManager.S_MESSAGEBOX);
                _gTuichuBox = null;
            }
        }

        #endregion

        #region LOCAL GameRoom

        /// <summary>
        /// Detail: 点击滚动次数
        /// </summary>
        private bool StartGame()
        {
            // Sends a spin request with the current bet and manual mode. LogicSeq goes up by one
            // so the server's reply falls within the window that ProcessNeedRevertGame accepts.
            // The auto timer is cleared until the next drop schedules it again. Returns false
            // without sending in spectator mode.
            if (!_bIsPlayByMyself)
            {
                return false;
            }

            BirdsPartyProto.CS_SUBS_GAME_START start = new BirdsPartyProto.CS_SUBS_GAME_START();
            start.LineCount = 0;
            start.iBet = _curBetCount;
            start.bIsAuto = false;


            int subcmd = 1;
            String strGameInfo = JsonUtility.ToJson(start);
            UIManager.SendToServerCommonEvent(S2C_MSG_CMD.CMD_GAME_MESSAGE, GameId, subcmd, strGameInfo);

            UpdateSeq();
            _fAutoNextTime = -1;
            return true;

        }
        
        /// <summary>
        /// 改变下注额
        /// </summary>
        /// <param name="iIndex"></param>
        internal void ChangeCoinValueForGame(int iIndex)
        {
            // The index is not range-checked here; both callers validate it first. The displayed
            // bet changes only when the server's broadcast reaches ProcessChangeBetValue.
            BirdsPartyProto.CS_SUBS_BROAD_CHANGE_BET start = new BirdsPartyProto.CS_SUBS_BROAD_CHANGE_BET();
            start.bet = _iBetArray[iIndex];

            String strGameInfo = JsonUtility.ToJson(start);
            int subcmd = 10;
            UIManager.SendToServerCommonEvent(S2C_MSG_CMD.CMD_GAME_MESSAGE, GameId, subcmd, strGameInfo);

            UpdateSeq();
        }


        /// <summary>
        /// 点击滚动
        /// </summary>
        private void ChangeGameStatus()
        {
            
            // Sends an empty start payload under a different sub-command; Update uses it during
            // the free game to request the next free spin. Spectators send nothing.
            if (!_bIsPlayByMyself)
            {
                return;
            }
            BirdsPartyProto.CS_SUBS_GAME_START start = new BirdsPartyProto.CS_SUBS_GAME_START();

            int subcmd = 2;
            String strGameInfo = JsonUtility.ToJson(start);
            UIManager.SendToServerCommonEvent(S2C_MSG_CMD.CMD_GAME_MESSAGE, GameId, subcmd, strGameInfo);

            UpdateSeq();
        }

        private void EditGotoOutRoom()
        {
            // The exit happens only while the core state is "CStateGame"; the client then switches
            // to "CStateHome" and passes the leave reason's title to the lobby. In any other state
            // nothing happens.
            if(CoreEntry.GetCurStateName() == "CStateGame")
            {
                CoreEntry.ChangeState("CStateHome", false);
                LMMonoSingleton<LobbyManager>.GetInstance().SetBackReason(GameManager.getTitleStr(_sKnickReason));
            }          
        }

        internal void BackLobby()
        {
            // Shows the loading and wait pages, then sends the room back-to-lobby command; the
            // server's leave notice is handled in ProcessKnickFromServer.
            LMMonoSingleton<GameManager>.GetInstance().SetLoadingPage(GameManager.EnumFunction.enFunc_BirdParty);
            UIManager.OpenPage(UIManager.S_WAITTIPSPAGE_DUOMINO, false);

            string jsonString = JsonUtility.ToJson(new ClientProto.CS_CMD_ROOM_BACKLOBBY() { cmd = 32 });
            Network.SendDataToNetwork(jsonString, false);
        }
        #endregion

        #region UI Modify

        private void UpdatePlayerMode(bool isPlayByMyself)
        {
            // The flag and both panels are kept in step; UpdateGameStatus reads the flag to show
            // or hide the spin buttons.
            _bIsPlayByMyself = isPlayByMyself;
            m_UIScp.SetPlayerMode(isPlayByMyself);
            m_PlayerInfoScp.SetInfoPlayByMyself(isPlayByMyself);
        }

        /// <summary>
        /// Maps the server player state to a game status. Only the small-game show state reads the
        /// result string, which holds the free-game scene JSON; the offline state changes only the
        /// player panel.
        /// </summary>
        private void UpdatePlayerState(PlayerState state, string result)
        {
            _curPlayerStatus = state;
            switch (state)
            {
                case PlayerState.enPlayerState_Init:
                case PlayerState.enPlayerState_DeskAnimationOver:
                    m_PlayerInfoScp.SetLoadMode();
                    UpdateGameStatus(enGameState.enGameState_In_CommonGame);
                    break;
                case PlayerState.enPlayerState_Sit:
                    UpdateGameStatus(enGameState.enGameState_In_CommonGame);
                    break;
                case PlayerState.enPlayerState_Playing_CommonGame_Show:
                    UpdateGameStatus(enGameState.enGameState_In_CommonGame);
                    break;
                case PlayerState.enPlayerState_Playing_Small_Game_Show:
                    UpdateGameStatus(enGameState.enGameState_In_SmallGame);
                    CALC_LUCKY_UI_EVENT(result);
                    break;
                case PlayerState.enPlayerState_OffLine:
                    m_PlayerInfoScp.SetLoadMode();
                    break;

                default:
                    break;
            }
        }

        private void UpdateGameStatus(enGameState iNewState)
        {
            // In the small game the spin buttons are hidden and the free-game music plays.
            // Otherwise the buttons show only for the own seat, and the music is chosen by casting
            // the level number directly to AudioBundleName.
            _curGameStatus = iNewState;
            m_UIScp.SetGameState(iNewState, _curGameLevel);
            if (iNewState == enGameState.enGameState_In_SmallGame)
            {
                m_SpinButtonScp.gameObject.SetActive(false);
                m_SpinButtonScpV.gameObject.SetActive(false);
                LMMonoSingleton<SoundManager>.GetInstance().PlayBgm(AudioBundleName.BIRDSPARTY_BG_FREE);
            }
            else
            {
                m_SpinButtonScp.gameObject.SetActive(_bIsPlayByMyself);
                m_SpinButtonScpV.gameObject.SetActive(_bIsPlayByMyself);
                LMMonoSingleton<SoundManager>.GetInstance().PlayBgm((AudioBundleName)_curGameLevel);
            }
        }
        #endregion

        #region UI show promot
        private void CALC_LUCKY_UI_EVENT(string result)
        {
            
            // Restores the free-game win and the free-spin counter after a reconnect.
            BirdsPartyProto.FreeGame_Scene freeGameScene = JsonUtility.FromJson<BirdsPartyProto.FreeGame_Scene>(result);
            m_UIScp.SetWin(freeGameScene.totalWin);
            m_UIScp.SetFreeGameCount(freeGameScene.curFreeTimes, freeGameScene.TotalFreeTimes);

        }
        #endregion


         void HandleButtonRightTitanPress(UIWhirlScp.WhirlMode value)
        {
            switch (value)
            {
                case UIWhirlScp.WhirlMode.Horizontal:
                    break;
                case UIWhirlScp.WhirlMode.Vertical:
                    break;
            }
        }

        #region Process SC_CMD_GAME_MESSAGE promoted 


        private bool ProcessNeedRevertGame(int iSeq)
        {
            Debug.LogError("ISEQ:" + iSeq + ":" + LogicSeq);
            // A message is accepted when its sequence is equal to LogicSeq or one or two ahead of
            // it. Example: with LogicSeq 5, sequences 5, 6 and 7 pass and LogicSeq becomes that
            // value, while 4 or 8 is rejected.
            if (LogicSeq != iSeq && LogicSeq != iSeq - 1 && LogicSeq != iSeq - 2)
            {
                Debug.LogError("ProcessNeedRevertGame:" + iSeq + ":" + LogicSeq);
                // On rejection LogicSeq becomes -1, the next heartbeat is delayed 2 seconds and a
                // full revert is requested. Unless the table reports -1, the room-open handler
                // will then rebuild the state.
                LogicSeq = -1;
                Network.NextHeartBeatTimeUpdate(Time.realtimeSinceStartup + 2.0f);
                Network.RequestRevertGame();
                return true;
            }
            else
            {
                LogicSeq = iSeq;
            }
            return false;
        }
        #endregion

        #region Scroll Action
        /// <summary>
        /// Fired by the sprite script when a result's drop animation ends. In the normal game, a
        /// deferred server exit comes first, then free-game entry, then a level change; otherwise
        /// the round is committed and the next action scheduled. In the free game, running out of
        /// spins without a retrigger starts the win sequence; otherwise the next free spin is
        /// scheduled.
        /// </summary>
        void ContentSprite_EventCallFeedBackForDorp()
        {
            StopAllActions();
            UpdateShowUIBg(_curGameLevel, _curGameSymbolCount, _curGameSymbolTotal);
            m_UIScp.TweenWin(_curTotalWin);
            // The Init status is treated like the normal game, so a result that arrives before any
            // status change still completes.
            if (_curGameStatus == enGameState.enGameState_Init || _curGameStatus == enGameState.enGameState_In_CommonGame)
            {
                m_PlayerInfoScp.SetScoreWinSwitchVisible(true);
                if (_curTotalWin > 0)
                {
                    LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(AudioBundleName.BIRDSPARTY_BET_ADD);
                }
                //掉落并计算剩余局后  是否满足小游戏 满足则进入小游戏中
                //服务器让退出
                if(_bKnickFromServerForGetoutAfterScroll)
                {
                    EditGotoOutRoom();
                    return;
                }

                if (_bHaveSmallGame)
                {
                    PlayDestroyFreeGame();
                }
                else if (_willGameLevel != _curGameLevel)
                {
                    PlayDestroyLevelCoroutine();
                }
                else
                {
                    UpdateShowUIAfterOneRound();
                    UpdateShowUIBg(_curGameLevel, _curGameSymbolCount, _curGameSymbolTotal);
                    UpdateSpinButtonStatus(false);
                }
            }
            //小游戏掉落后
            else if (_curGameStatus == enGameState.enGameState_In_SmallGame)
            {
                if (_freeGameTimes == 0 && !_bHaveSmallGame)
                {
                    PlayWinCoinCoroutine();
                }
                else
                {
                    UpdateShowUIAfterOneRound();
                    UpdateShowUIBg(_curGameLevel, _curGameSymbolCount, _curGameSymbolTotal);
                    UpdateSpinButtonStatus(false);
                }
            }
        }

        /// <summary>
        /// Fired for each symbol explosion. The win always tweens to the removed score. Outputs of
        /// 5 or less and rounds where the stage does not change stop there; otherwise iShowCount
        /// sprites are revealed and the local count advances. UpdateShowUIAfterOneRound later
        /// overwrites that count with the server value.
        /// </summary>
        void ContentSprite_EventCallFeedBackForBomb(long iDelscore, int iOutPut, int iShowCount)
        {
            m_UIScp.TweenWin(iDelscore);
            if (iOutPut <= 5)
            {
                return;
            }
            // 层数没有变化
            if (_curGameLevel == _willGameLevel && _curGameSymbolCount == _willGameSymbolCount)
            {
                return;
            }

            //层数少于最大层数和变化层数 + 需要显示的count 
            if (_curGameLevel < GameGlobalConfig.TOP_LEVEL_COUNT)
            {
                // The reveal counts down from (TOP_LEVEL_COUNT - level) * total - count - 1 and
                // stops at index 0. Example: if TOP_LEVEL_COUNT is 3, level 1, total 15, count 5
                // and iShowCount 3 reveal indexes 24, 23 and 22, and the count becomes 8.
                for (int index = (GameGlobalConfig.TOP_LEVEL_COUNT - _curGameLevel) * _curGameSymbolTotal - _curGameSymbolCount - 1, banlance = 0; banlance < iShowCount && index >= 0; index--, banlance++)
                {
                    m_MidSpriteScp.SetShow(index, _curGameStatus == enGameState.enGameState_In_SmallGame ? GameGlobalConfig.TOP_LEVEL_COUNT + 1 : _curGameLevel);
                }
            }
            _curGameSymbolCount += iShowCount;
            m_UIScp.SetLevelInfo(_curGameSymbolCount,_curGameSymbolTotal);
        }

        void MidContents_OnDropStatusChange(UIGame21MidSprite.enContentStatus status)
        {
            // Maps the grid status to both buttons: Drop and Explosion offer stopping the scroll,
            // Settlement offers stopping the settlement, and Default or any other status restores
            // the normal button.
            switch (status)
            {
                case UIGame21MidSprite.enContentStatus.Default:
                    m_SpinButtonScp.SetButtonStatus(UIGame21SpinButton.EnButtonStatus.Defalut);
                    m_SpinButtonScpV.SetButtonStatus(UIGame21SpinButton.EnButtonStatus.Defalut);
                    break;
                case UIGame21MidSprite.enContentStatus.Drop:
                case UIGame21MidSprite.enContentStatus.Explosion:
                    m_SpinButtonScp.SetButtonStatus(UIGame21SpinButton.EnButtonStatus.StopScroll);
                    m_SpinButtonScpV.SetButtonStatus(UIGame21SpinButton.EnButtonStatus.StopScroll);
                    break;
                case UIGame21MidSprite.enContentStatus.Settlement:
                    m_SpinButtonScp.SetButtonStatus(UIGame21SpinButton.EnButtonStatus.StopSettlement);
                    m_SpinButtonScpV.SetButtonStatus(UIGame21SpinButton.EnButtonStatus.StopSettlement);
                    break;
                default:
                    m_SpinButtonScp.SetButtonStatus(UIGame21SpinButton.EnButtonStatus.Defalut);
                    m_SpinButtonScpV.SetButtonStatus(UIGame21SpinButton.EnButtonStatus.Defalut);
                    break;
            }
        }
        /// <summary>
        /// 每帧侦听计时 自动滚动
        /// </summary>
        void Update()
        {
            // _fAutoNextTime is reset to -1 before acting, so each schedule fires once. In the
            // free game the next free spin is requested; with a long press held a normal spin is
            // sent.
            if (_fAutoNextTime != -1 && _fAutoNextTime < Time.time)
            {
                _fAutoNextTime = -1;
                //free game 
                if (_curGameStatus == enGameState.enGameState_In_SmallGame)
                {
                    ChangeGameStatus();
                }
                else if (m_SpinButtonScp.ClickStatus == UIGame21SpinButton.EnClickStatus.LongStatus)
                {
                    StartGame();
                }
                else
                {
                    UpdateSpinButtonStatus(false);   // a long press turned the autos off meanwhile: the button is free again
                }

            }
        }
        #endregion



        #region Unity3d Action       

        void Awake()
        {
            // Set in Awake so other components can reach Instance before this object's Start runs.
            Instance = this;
        }
        private void Start() { MyStart(); }
        private void OnDestroy()
        {
            // Removes every subscription made in MyStart, so callbacks cannot reach a destroyed
            // object.
            m_MidSpriteScp.onDropOver -= ContentSprite_EventCallFeedBackForDorp;
            m_MidSpriteScp.onSpriteExplosion -= ContentSprite_EventCallFeedBackForBomb;
            m_MidSpriteScp.onDropStatusChange -= MidContents_OnDropStatusChange;

            m_SpinButtonScp.onSortClick -= ButtonClickForStartRoll;
            m_SpinButtonScp.onLongClick -= ButtonClickForLongPress;
            m_SpinButtonScpV.onSortClick -= ButtonClickForStartRoll;
            m_SpinButtonScpV.onLongClick -= ButtonClickForLongPress;

            m_UIScp.onBackEvent -= UI_BackEvent;
            m_UIScp.onBetChangeByMenuEvent -= ButtonChangeBetValueFromMenu;
            m_UIScp.onBetChangeBySideBtnEvent -= ButtonChangeBetValueFromSideBtn;

            // GetInstanceWithoutCreate means the global notifier is only used when one already
            // exists.
            if (LMMonoSingleton<GlobalEventNotify>.GetInstanceWithoutCreate() != null)
            {
                LMMonoSingleton<GlobalEventNotify>.GetInstanceWithoutCreate().RemoveEventListener(9, UIGame21_StartGame_PanelOver);
                LMMonoSingleton<GlobalEventNotify>.GetInstanceWithoutCreate().RemoveEventListener(14, UIGame21_OpenRoom_PanelOver);
            }
            if (m_WhrilScp != null)
            {
                m_WhrilScp.RemoveModeListener(HandleButtonRightTitanPress);
            }

        }
        /// <summary>
        /// start goes first
        /// </summary>
        internal void MyStart()
        {
            
            // Child scripts are initialised and subscribed before InitGameRoom runs, so its
            // results can already raise events here. GameId must be set before InitGameRoom
            // because CallLastCommand compares against it.
            m_MidSpriteScp.Init();         
            m_MidSpriteScp.onDropOver += ContentSprite_EventCallFeedBackForDorp;
            m_MidSpriteScp.onSpriteExplosion += ContentSprite_EventCallFeedBackForBomb;
            m_MidSpriteScp.onDropStatusChange += MidContents_OnDropStatusChange;

            m_SpinButtonScp.Init();
            m_SpinButtonScp.onSortClick += ButtonClickForStartRoll;
            m_SpinButtonScp.onLongClick += ButtonClickForLongPress;

            m_SpinButtonScpV.Init();
            m_SpinButtonScpV.onSortClick += ButtonClickForStartRoll;
            m_SpinButtonScpV.onLongClick += ButtonClickForLongPress;

            m_UIScp.Init();
            m_UIScp.onBackEvent += UI_BackEvent;
            m_UIScp.onBetChangeByMenuEvent += ButtonChangeBetValueFromMenu;
            m_UIScp.onBetChangeBySideBtnEvent += ButtonChangeBetValueFromSideBtn;

            GameId = "21";
            // Stale cached game messages are cleared before the listener for event 9 is added.
            LMMonoSingleton<LobbyManager>.GetInstance().GetGameMessageCache().Clear();
            LMMonoSingleton<GlobalEventNotify>.GetInstance().AddEventListener(9, UIGame21_StartGame_PanelOver);
            SlotGameMessage.Register();
            LMMonoSingleton<GlobalEventNotify>.GetInstance().AddEventListener(14, UIGame21_OpenRoom_PanelOver);

            InitGameRoom();
            if (m_WhrilScp != null)
            {
                m_WhrilScp.AddModeListener(HandleButtonRightTitanPress);
            }

        }
        #endregion


        #region 事件回调模块

        /// <summary>
        /// The guard ensures _iBetArray is non-null before the range check; an index out of range
        /// is ignored.
        /// </summary>
        private void ButtonChangeBetValueFromMenu(int index)
        {
            if (!CheckButtonClickCanInterrupt())
            {
                return;
            }

            if (index < 0 || _iBetArray.Length <= index)
            {
                return;
            }

            ChangeCoinValueForGame(index);
        }
        /// <summary>
        /// The current bet's index is found, moved by changeVal and wrapped. Example with
        /// [10,20,50]: from 50 with +1 the index goes 3 → 0, giving 10; from 10 with -1 it goes -1
        /// → 2, giving 50. If the current bet is missing from the array, the search ends at the
        /// array length, so +1 gives index 1.
        /// </summary>
        private void ButtonChangeBetValueFromSideBtn(int changeVal)
        {
            if (!CheckButtonClickCanInterrupt())
            {
                return;
            }
            int iCurrent = _curBetCount;
            int iselect = 0;
            for (iselect = 0; iselect < _iBetArray.Length; ++iselect)
            {
                if (iCurrent == _iBetArray[iselect])
                {
                    break;
                }
            }

            iselect += changeVal;

            while (iselect < 0)
            {
                iselect += _iBetArray.Length;
            }
            iselect %= _iBetArray.Length;

            ChangeCoinValueForGame(iselect);
        }
#endregion

#region 网络模块
        
        private void UpdateSeq()
        {
             // Called after each request sent, keeping the local sequence one step ahead to match
             // the server's reply.
             LogicSeq = LogicSeq + 1;
        }

        private void ShowNetDelayPage(string tips)
        {
        }

        internal void UI_ShowGameTipsPrefab(string tips)
        {

            // Reuses the rule page as a tip page and shows the text for 1 second; TryOutRoom uses
            // it for the free-game exit refusal.
            GameObject obj = UIManager.OpenPage(UIManager.S_BIRDS_PARTY_RULE, false);
            if (null != obj)
            {
                UITipsPage tipPag = obj.GetComponent<UITipsPage>();
                if (null != tipPag)
                {
                    tipPag.OpenTipsPage(tips, 1f);
                }
            }
        }

#endregion  

    }
}
