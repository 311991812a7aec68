/*
 * Runs one roulette-style betting table screen. It loads the room snapshot from LobbyManager at
 * start and on reconnect, rebuilds the player's bets and the table's bets from it, and then
 * applies the game messages that GlobalEventNotify delivers. Every sequenced message must first
 * pass a logic-sequence check; if the check fails, a revert is requested and the message is
 * dropped, otherwise a Process handler applies it. Player actions (number or outside clicks,
 * confirm, undo, clear, double, repeat) are checked here against balance and per-type limits and
 * then sent as JSON, and local bet state changes only when the server's echo arrives. Bets live in
 * three dictionaries keyed by board cell: low keys for single numbers and 60 to 80 for the outside
 * bets. TransformBetTypeIndex and TransformTypeFromIndexType convert between these keys and (type,
 * start) pairs, which drive chip cells, limit checks and result highlights.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Game12;
using RouletteProto;

namespace Game7
{
    /// <summary>
    /// Scene component that is also reachable through the static Instance, which Awake sets and
    /// OnDestroy clears. MyStart must run before any message handling, because MyStart is where the
    /// listeners and the room state are set up.
    /// </summary>
    public class UIGame7Root : MonoBehaviour
    {
        /// <summary>
        /// Inspector-wired sub-views. Only m_FloatingBox is tested, with Unity's object truth
        /// check, before use; every other reference is dereferenced directly.
        /// </summary>
        [SerializeField]
        UIGame7TextInfo mTextInfoScp = null;
        [SerializeField]
        UIGame7DataBase mDataBaseScp = null;
        [SerializeField]
        UIGame7WhirlManager mWhirlMgScp = null;
        [SerializeField]
        UIGame7TableChips mTableChipsScp = null;
        [SerializeField]
        UIGame7TableButtons mTableButtonsScp = null;
        [SerializeField]
        UIGame7Prompt mTableTipsScp = null;
        [SerializeField]
        UIGame7Box mBoxInfoScp = null;
        [SerializeField]
        UIGame7Resulet mResultScp = null;
        [SerializeField]
        UIGame7LiveStream m_LiveStream = null;
        [SerializeField]
        UIGame7FloatingBox m_FloatingBox = null;

        [SerializeField]
        UIGame12DataHistroyItem mHistoryDetail = null;

        /// <summary>
        /// Art-font sprites shown through ShowTips(Sprite): bet confirmed, the ShowTipsWithTime0
        /// notice, place bets at game start, and start dealing in SetGameStatus.
        /// </summary>
        [SerializeField]
        Sprite mArtFontBetConfirmSpt = null;
        [SerializeField]
        Sprite mArtFontChipsBugouSpt = null;
        [SerializeField]
        Sprite mArtFontPlaceBetsSpt = null;
        [SerializeField]
        Sprite mArtFontStartdealingSpt = null;

        /// <summary>
        /// When set, Start calls MyStart by itself; when clear, some other caller must invoke
        /// MyStart.
        /// </summary>
        [SerializeField]
        bool m_NeedLocalStart = false;

        public long CurTotalJotten { get; private set; }   // 玩家金钱

        /// <summary>
        /// Only the first UpdateRoom replaces this from the room type. Every key mapping and
        /// highlight branches on it, so it must be set before any bet is stored.
        /// </summary>
        public enTableType CurTableType = enTableType.T50;
        public long CurTotalChips { get; private set; }    // 玩家总下注量，用于防止投币超出余额
        /// <summary>
        /// Starts at zero and changes only through SetOneChips. A click before any chip size is
        /// chosen therefore checks and sends a bet count of zero.
        /// </summary>
        public long CurOneChips { get; private set; }//每次下注的量

        private long BaseOneChip = 1000L;

        public long CurConfirmBetChips { get; private set; }      // 玩家确认下注量
        public long CurUnConfirmChips { get; private set; }        // 玩家未确认下注量
        public long CurWinLose { get; private set; }               // 玩家输赢
        /// <summary>
        /// Gates the one-time table setup in UpdateRoom. MyStart sets it back to true; reconnect
        /// rebuilds find it false and keep the existing table layout.
        /// </summary>
        private bool IsFirst = true;
        public long CurMinBlind { get; private set; }             // 房间下注下限
        public long CurMaxBlind { get; private set; }             // 房间下注上限
        /// <summary>
        /// Holds the enOdds positions whose odds are 10 or higher. UpdateRoom fills it, and
        /// ProcessGameRes checks it with Contains to choose the lucky-win sound over the normal win
        /// sound.
        /// </summary>
        private List<enOdds> CurTenWinType = new List<enOdds>();//十倍赔率游戏输赢标记
        public long[] CurAllBlind { get; private set; }         // 房间显示的筹码
        public long[] CurAllMaxBlind { get; private set; }         // 房间所有台子下注上限
        public long[] CurAllMinBlind { get; private set; }         // 房间所有台子下注下限
        /// <summary>
        /// Is -1 when the last limit check passed. Otherwise it holds the enOdds value of the bet
        /// that broke its limit, and it indexes CurAllMinBlind and CurAllMaxBlind for the warning
        /// text. SendConfirmBet refuses to send while it is set.
        /// </summary>
        public int CurErrorOddsIndex { get; private set; }       // 当前错误的维度
        /// <summary>
        /// Indexed by (int)enOdds, like the blind lists. It stays null until UpdateRoom assigns it,
        /// which OpenFLoatBoxWillChipsPressDown allows for.
        /// </summary>
        public float[] CurODDS { get; private set; }         // 赔率
        /// <summary>
        /// Set to -1 after a revert request, so later messages with sequences other than -1, 0 or 1
        /// keep asking for a revert until a fresh room snapshot resets it.
        /// </summary>
        public int LogicSeq { get; private set; }      // 房间逻辑序号
        public long CurMinBlindForChips { get; private set; }
        /// <summary>
        /// Own unconfirmed bet totals per board key. It is rebuilt from server lists on every bet,
        /// double, repeat or undo echo.
        /// </summary>
        Dictionary<int, long> mUnConfirmNumberDic = new Dictionary<int, long>();
        /// <summary>
        /// Own confirmed bet totals per board key. Limit checks add these to the pending amount on
        /// the same key.
        /// </summary>
        Dictionary<int, long> mConfirmBeNumberDic = new Dictionary<int, long>();
        /// <summary>
        /// Confirmed totals per key for everyone at the table. It feeds the first amount argument
        /// of mTableChipsScp.SetOneBet.
        /// </summary>
        Dictionary<int, long> mTotalCofmNumberDIc = new Dictionary<int, long>();
        /// <summary>
        /// Board keys that SetHightLight marks as winning for the current ball; ClearAllBetEvent
        /// empties it.
        /// </summary>
        List<int> mWinGameBetDIc = new List<int>();
        public RouletteProto.historyBallLists BigballList { get; private set; }   // 开奖账本历史
        private RouletteProto.ChairStatus CurPlayerInfo = null;   // 玩家信息
        public string CurGameId { get; private set; }  // 当前游戏ID
        public string CurRoomId { get; private set; }  // 当前房间ID
        public string CurUniqueId { get; private set; } // 当前期的编号
        int TotalCount = 80000;
        int CurCount = 80000;
        int tempBall = 1;
        /// <summary>
        /// Handle of the running SetHightLight coroutine, or null when none runs. It is stopped
        /// before a new one starts and on round reset.
        /// </summary>
        Coroutine ShanshuoCor = null;

        /// <summary>
        /// Order matters: the sub-views start first, the listeners are registered, and only then
        /// does UpdateRoom read the snapshot and push data into those views.
        /// </summary>
        public void MyStart()
        {
            mDataBaseScp.MyStart();
            mTableButtonsScp.MyStart();
            m_LiveStream.MyStart();
            LMMonoSingleton<SoundManager>.GetInstance().PlayBgm(LocalSound.ROULETTE_BG);
            // Pos mode true is treated as horizontal (see the status choice in UpdateRoom), and in
            // that layout the payout page is opened at once.
            if (LMMonoSingleton<GameManager>.GetInstance().GetPosMode())
            {
                HandleSpecialOpen();
            }
            LMMonoSingleton<GlobalEventNotify>.GetInstance().AddEventListener((int)GlobalEventNotify.enNotify.enGameNotify_GameMsg, HandleGameMessageEvent);
            LMMonoSingleton<GlobalEventNotify>.GetInstance().AddEventListener((int)GlobalEventNotify.enNotify.enGameNotify_ReConnect, HandleRoomRevertEvent);
            // Clears the error marker and arms the first-time table setup before UpdateRoom runs.
            CurErrorOddsIndex = -1;
            IsFirst = true;
            UpdateRoom();
            LMMonoSingleton<LobbyManager>.GetInstance().GetGameMessageCache().Clear();
            mHistoryDetail.Init();
            ServerMsgData.Register();
        }

        /// <summary>
        /// Applies the room-enter snapshot from LobbyManager. It parses fixRoomPrivate JSON, fills
        /// the limits, odds and pages, restores own and table bets, fixes up the displayed balance,
        /// and finally drives the view to the game phase the snapshot reports. MyStart and
        /// HandleRoomRevertEvent both call it.
        /// </summary>
        private void UpdateRoom()
        {
            ClientProto.SC_CMD_ROOM_ENTER_body _baseData = LMMonoSingleton<LobbyManager>.GetInstance().GetRoomEnterBody();
            // With no snapshot nothing is changed, and the screen keeps whatever state it had.
            if(_baseData == null)
            {
                return;
            }
            ClientProto.FixRoomInfo _roomInfo = _baseData.roomInfo;
            if (_roomInfo == null)
            {
                Debug.LogError("RoomInfo is null !!");
            }
            string JsonData = _roomInfo.fixRoomPrivate;
            if (JsonData == null)
            {
                Debug.LogError("fixRoomPrivate is null!!");
            }
            PveRoomRouletteInfo curRoomInfo = JsonUtility.FromJson<PveRoomRouletteInfo>(JsonData);
            if(IsFirst)
            {
                IsFirst = false;
                // The scene layout chosen for the wheel follows pos mode: true gives horizontal,
                // false gives vertical.
                var status = LMMonoSingleton<GameManager>.GetInstance().GetPosMode() == true ? enSceneStatus.HorizontalScreen : enSceneStatus.VerticalScreen;
                // A room type outside the three listed cases leaves CurTableType at its previous
                // value and skips the wheel, chip and title setup.
                switch (_roomInfo.roomtype)
                {
                    case (int)enRoomType.enRoomType_24ball:
                        mTextInfoScp.SetTitle(LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_GAME7_LOBBY_TABLE_TITLE_24));
                        mWhirlMgScp.InitWhirl(enTableType.T24, status);
                        mTableChipsScp.Init(enTableType.T24);
                        CurTableType = enTableType.T24;
                        break;
                    case (int)enRoomType.enRoomType_36ball:
                        mTextInfoScp.SetTitle(LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_GAME7_LOBBY_TABLE_TITLE_36));
                        mWhirlMgScp.InitWhirl(enTableType.T36, status);
                        mTableChipsScp.Init(enTableType.T36);
                        CurTableType = enTableType.T36;
                        break;
                    case (int)enRoomType.enRoomType_50ball:
                        mTextInfoScp.SetTitle(LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_GAME7_LOBBY_TABLE_TITLE_50));
                        mWhirlMgScp.InitWhirl(enTableType.T50, status);
                        mTableChipsScp.Init(enTableType.T50);
                        CurTableType = enTableType.T50;
                        break;
                }
            }
            // A game that has not started is only logged here; the status switch at the end still
            // applies the noStart view.
            if (curRoomInfo.gameStatus.gameStatus == enGameStatus.enGameState_noStart)
            {
                Debug.Log("<color=#00FF41FF>---------------------------- waite game -----------------</color>");
            }
            // 数据
            this.CurMinBlind = curRoomInfo.blindMin;
            this.CurMaxBlind = curRoomInfo.blindMax;
            this.BaseOneChip = curRoomInfo.blindMin;
            CurAllBlind = curRoomInfo.blindShow;
            LogicSeq = curRoomInfo.gameStatus.logicSeq;
            this.CurPlayerInfo = curRoomInfo.gameStatus.nowPlayer;
            this.CurTotalJotten = curRoomInfo.gameStatus.nowPlayer.jetton;
            this.CurGameId = _baseData.gameid;
            this.CurRoomId = _baseData.roomid;
            // Counters are zeroed before they are rebuilt from the snapshot's bet lists further
            // down.
            this.CurConfirmBetChips = 0;
            this.CurUnConfirmChips = 0;
            this.CurWinLose = 0;
            this.BigballList = curRoomInfo.gameStatus.bigBallList;

            //重置统计数据
            mDataBaseScp.SetData(UIGame7DataBase.enDataPageType.Statistic, null);
            // 服务器有时候没用下注显示为null
            if (this.CurPlayerInfo.notSureBetList == null)
            {
                this.CurPlayerInfo.notSureBetList = new oneBet[0];
            }
            if (this.CurPlayerInfo.confirmBetLists == null)
            {
                this.CurPlayerInfo.confirmBetLists = new oneBet[0];
            }
            // ClearAllBetEvent uses the dictionaries from the previous state to blank their cells,
            // then empties them and zeroes the counters again. Restoration below therefore starts
            // from an empty board.
            CurMinBlindForChips = -1;
            ClearAllBetEvent();


            // 界面
            mTableChipsScp.RemoveAllBlueImg();
            // The chip buttons come from blindShow, the same array kept in CurAllBlind.
            mTableButtonsScp.Init(curRoomInfo.blindShow);

            // 赔率
            mTextInfoScp.SetPeriodeText(curRoomInfo.gameStatus.gameUniqueId);
            // Every odds position of 10 or more is remembered. For example, odds {35, 1, 1, 1, 2,
            // ...} would add only enOdds value 0.
            for (int i = 0; i < curRoomInfo.odds.Length; i++)
            {
                if (curRoomInfo.odds[i] >= 10.0f)
                {
                    CurTenWinType.Add((enOdds)i);
                }
            }
            // Each payout entry is a two-element array whose first element is 1 and second the
            // odds for that bet family, with odds index 0 straight, 1 red/black, 2 small/big, 3
            // even/odd, 4 dozen, 6 head, 7 and 8 the two combined bets. Families a table type does
            // not offer get 0.
            PayoutData payout;
            payout = new PayoutData();
            // 赔率 - 直选
            payout.straight = new float[] { 1, curRoomInfo.odds[0] };
            // 赔率 - 大小
            payout.smallbig = new float[] { 1, curRoomInfo.odds[2] };
            // 赔率 - 单双
            payout.evenodd = new float[] { 1, curRoomInfo.odds[3] };
            // T24 and T36 share red/black and dozen. T24 adds the two combined even/odd bets,
            // while T50 has head and the combined bets but no red/black or dozen.
            switch (CurTableType)
            {
                case enTableType.T24:
                case enTableType.T36:
                    // 赔率 - 红黑
                    payout.redblack = new float[] { 1, curRoomInfo.odds[1] };
                    // 赔率 - 打筒
                    payout.dozen = new float[] { 1, curRoomInfo.odds[4] };
                    // 赔率 - 头尾
                    payout.head = new float[] { 1, 0 };
                    switch (CurTableType)
                    {
                        case enTableType.T24:
                            // 赔率 - 单大
                            payout.evenoddbig = new float[] { 1, curRoomInfo.odds[7] };
                            // 赔率 - 单小
                            payout.evenoddsmall = new float[] { 1, curRoomInfo.odds[8] };
                            break;
                        case enTableType.T36:
                            payout.evenoddbig = new float[] { 1, 0 };
                            payout.evenoddsmall = new float[] { 1, 0 };
                            break;
                    }
                    break;
                case enTableType.T50:
                    // 赔率 - 红黑
                    payout.redblack = new float[] { 1, 0 };
                    // 赔率 - 打筒
                    payout.dozen = new float[] { 1, 0 };
                    // 赔率 - 头尾
                    payout.head = new float[] { 1, curRoomInfo.odds[6] };
                    // 赔率 - 单大
                    payout.evenoddbig = new float[] { 1, curRoomInfo.odds[7] };
                    // 赔率 - 单小
                    payout.evenoddsmall = new float[] { 1, curRoomInfo.odds[8] };
                    break;
            }
            mDataBaseScp.SetData(UIGame7DataBase.enDataPageType.Payout, payout);
            CurODDS = curRoomInfo.odds;
            // 限制
            if (curRoomInfo.blindMinLists != null && curRoomInfo.blindMaxLists != null)
            {
                PayoutData payOutLimit;
                payOutLimit = new PayoutData();
                switch (CurTableType)
                {
                    case enTableType.T24:
                    case enTableType.T36:
                        // 直选
                        payOutLimit.straight = new float[] { curRoomInfo.blindMinLists[0], curRoomInfo.blindMaxLists[0] };
                        // 大小
                        payOutLimit.smallbig = new float[] { curRoomInfo.blindMinLists[2], curRoomInfo.blindMaxLists[2] };
                        // 单双
                        payOutLimit.evenodd = new float[] { curRoomInfo.blindMinLists[3], curRoomInfo.blindMaxLists[3] };
                        // 红黑
                        payOutLimit.redblack = new float[] { curRoomInfo.blindMinLists[1], curRoomInfo.blindMaxLists[1] };
                        // 打筒
                        payOutLimit.dozen = new float[] { curRoomInfo.blindMinLists[4], curRoomInfo.blindMaxLists[4] };
                        // 头尾
                        payOutLimit.head = new float[] { 0, 0 };
                        switch (CurTableType)
                        {
                            case enTableType.T24:
                                // 单大
                                payOutLimit.evenoddbig = new float[] { curRoomInfo.blindMinLists[7], curRoomInfo.blindMaxLists[7] };
                                // 单小
                                payOutLimit.evenoddsmall = new float[] { curRoomInfo.blindMinLists[8], curRoomInfo.blindMaxLists[8] };
                                break;
                            case enTableType.T36:
                                // 单大
                                payOutLimit.evenoddbig = new float[] { 0, 0 };
                                // 单小
                                payOutLimit.evenoddsmall = new float[] { 0, 0 };
                                break;
                        }
                        break;
                    case enTableType.T50:
                        payOutLimit.straight = new float[] { curRoomInfo.blindMinLists[0], curRoomInfo.blindMaxLists[0] };
                        // 大小
                        payOutLimit.smallbig = new float[] { curRoomInfo.blindMinLists[2], curRoomInfo.blindMaxLists[2] };
                        // 单双
                        payOutLimit.evenodd = new float[] { curRoomInfo.blindMinLists[3], curRoomInfo.blindMaxLists[3] };
                        // 红黑
                        payOutLimit.redblack = new float[] { 0, 0 };
                        // 打筒
                        payOutLimit.dozen = new float[] { 0, 0 };
                        // 头尾
                        payOutLimit.head = new float[] { curRoomInfo.blindMinLists[6], curRoomInfo.blindMaxLists[6] };
                        // 单大
                        payOutLimit.evenoddbig = new float[] { curRoomInfo.blindMinLists[7], curRoomInfo.blindMaxLists[7] };
                        // 单小
                        payOutLimit.evenoddsmall = new float[] { curRoomInfo.blindMinLists[8], curRoomInfo.blindMaxLists[8] };
                        break;
                }
                mDataBaseScp.SetData(UIGame7DataBase.enDataPageType.Limit, payOutLimit);
            }
            //是否打开某个界面
            mDataBaseScp.OpenDefaultPage();
            // From here on, every limit check indexes these arrays by (int)enOdds, including the
            // straight-bet check at position 0.
            CurAllMaxBlind = curRoomInfo.blindMaxLists;
            CurAllMinBlind = curRoomInfo.blindMinLists;
            // 处理 筹码
            foreach (oneBet onebet1 in this.CurPlayerInfo.confirmBetLists)
            {
                CurConfirmBetChips += onebet1.betCount;
                SaveBetDicFormOneBet(false, onebet1);
            }
            // Clearing after the loop above discards the amounts that loop added, so the table
            // totals come only from allConfirmBetLists.
            mTotalCofmNumberDIc.Clear();
            foreach(oneBet onebet in curRoomInfo.gameStatus.allConfirmBetLists)
            {
                SaveTotalConfmFromOneBet(onebet);
            }
            // Unconfirmed bets are restored only in the bet phase; in any other phase they are
            // ignored and the pending total stays 0.
            if (curRoomInfo.gameStatus.gameStatus == enGameStatus.enGameState_bet)
            {
                foreach (oneBet onebet2 in this.CurPlayerInfo.notSureBetList)
                {
                    CurUnConfirmChips += onebet2.betCount;
                    SaveBetDicFormOneBet(true, onebet2);
                }
            }
            // 重置总下注量
            CurTotalChips = CurUnConfirmChips;
            CurTotalJotten -= CurUnConfirmChips;
            // 信息文本
            ResetPlayerInfoText(false, 0);
            // 游戏状态，这里重新计算一下
            enGameStatus status2 = curRoomInfo.gameStatus.gameStatus;
            bool hasResult = false;
            if (curRoomInfo.gameStatus.gameStatus == enGameStatus.enGameState_result)
            {
                if (curRoomInfo.gameStatus.lastResult == null ||
                    curRoomInfo.gameStatus.lastResult.nowPlayer == null)
                {
                    status2 = enGameStatus.enGameState_dealing;
                }
                else
                {
                    ProcessGameRes(curRoomInfo.gameStatus.lastResult);
                    hasResult = true;
                }
            }
            if (!hasResult)
            {
                SetGameStatus(status2, curRoomInfo.gameStatus.curOpAllSce, curRoomInfo.gameStatus.curOpRemainSec, false);
            }
            // 设置画面状态
            m_LiveStream.UTAGE_OnLiveStreamName(curRoomInfo.gameStatus.vedioAddress, true);
        }

        /////
        /// 网络回调函数
        /////
        void HandleGameMessageEvent(int type, object data)
        {
            // Compares the exact runtime type, so any other payload, including a subclass, is
            // ignored.
            if (data.GetType() != typeof(ServerMsgData))
            {
                return;
            }
            ServerMsgData msgdata = (ServerMsgData)data;
            bool result = false;
            // Each branch also stores the new sequence number when the check passes, so this pass
            // must run before any handler.
            switch (msgdata.msgId)
            {
                case (int)SUB_CMD.CMD_SUBS_SEND_BET:
                    result = ProcessNeedRevertGame(msgdata.bet.logicSeq);
                    break;
                case (int)SUB_CMD.CMD_SUBS_SEND_BET_2X:
                    result = ProcessNeedRevertGame(msgdata.sendBet2X.logicSeq);
                    break;
                case (int)SUB_CMD.CMD_SUBS_GAME_START:
                    result = ProcessNeedRevertGame(msgdata.gameStart.logicSeq);
                    break;
                case (int)SUB_CMD.CMD_SUBS_SEND_SAME_GAME:
                    result = ProcessNeedRevertGame(msgdata.sendSameGame.logicSeq);
                    break;
                case (int)SUB_CMD.CMD_SUBS_SEND_BET_UNDO:
                    result = ProcessNeedRevertGame(msgdata.sendBetUndo.logicSeq);
                    break;
                case (int)SUB_CMD.CMD_SUBS_SEND_BET_CLEAR:
                    result = ProcessNeedRevertGame(msgdata.sendBetClear.logicSeq);
                    break;
                case (int)SUB_CMD.CMD_SUBS_GAME_RESULET:
                    result = ProcessNeedRevertGame(msgdata.gameReslult.logicSeq);
                    break;
                case (int)SUB_CMD.CMD_SUBS_GAME_STOP:
                    result = ProcessNeedRevertGame(msgdata.gameStop.logicSeq);
                    break;
                case (int)SUB_CMD.CMD_SUBS_GAME_DEALING:
                    result = ProcessNeedRevertGame(msgdata.gameDealing.logicSeq);
                    break;
                case (int)SUB_CMD.CMD_SUBS_SEND_BET_CONFIRM:
                    result = ProcessNeedRevertGameForConfirm(msgdata.betConfirm.logicSeq,msgdata.betConfirm.playerid);
                    break;
                case (int)SUB_CMD.CMD_BET_ERROR:
                    result = ProcessNeedRevertGame(msgdata.betError.logicSeq);
                    break;
            }
            if (result)
            {
                return;
            }

            // Reached only when no revert was requested; message ids not listed here are ignored.
            switch (msgdata.msgId)
            {
                case (int)SUB_CMD.CMD_SUBS_SEND_BET:
                    ProcessBet(msgdata.bet);
                    break;
                case (int)SUB_CMD.CMD_SUBS_SEND_BET_2X:
                    Process2xBet(msgdata.sendBet2X);
                    break;
                case (int)SUB_CMD.CMD_SUBS_SEND_BET_UNDO:
                    ProcessUndoBet(msgdata.sendBetUndo);
                    break;
                case (int)SUB_CMD.CMD_SUBS_SEND_BET_CLEAR:
                    ProcessClearBet(msgdata.sendBetClear);
                    break;
                case (int)SUB_CMD.CMD_SUBS_SEND_SAME_GAME:
                    ProcessSameBet(msgdata.sendSameGame);
                    break;
                case (int)SUB_CMD.CMD_SUBS_GAME_START:
                    ProcessGameStart(msgdata.gameStart);
                    break;
                case (int)SUB_CMD.CMD_SUBS_GAME_STOP:
                    ProcessGameStopBet(msgdata.gameStop);
                    break;
                case (int)SUB_CMD.CMD_SUBS_GAME_DEALING:
                    ProcessGameDealing(msgdata.gameDealing);
                    break;
                case (int)SUB_CMD.CMD_SUBS_SEND_BET_CONFIRM:
                    ProcessConfirmBet(msgdata.betConfirm);
                    break;
                case (int)SUB_CMD.CMD_SUBS_GAME_RESULET:
                    ProcessGameRes(msgdata.gameReslult);
                    break;
                case (int)SUB_CMD.CMD_SUBS_QUERY_HISTORY:
                    ProcessHistory(msgdata.queryHistory);
                    break;
                case (int)SUB_CMD.CMD_SUBS_ROOM_BACKLOBBY:
                    ProcessLeaveGame(msgdata.leaveGame);
                    break;
                case (int)SUB_CMD.CMD_SUBS_QUERY_ROW_HISTORY:
                    ProcessRowHistory(msgdata.rowHistory);
                    break;
                case (int)SUB_CMD.CMD_SUBS_QUERY_HISTORY_DETAIL:
                    ProcessHistoryDetail(msgdata.historyDetail);
                    break;
                case (int)SUB_CMD.CMD_BET_ERROR:
                    ProcessBetError(msgdata.betError);
                    break;

            }
        }

        /// <summary>
        /// 检查逻辑序号，不连续时重新进入房间
        /// </summary>
        bool ProcessNeedRevertGame(int seq)
        {
            Debug.LogError("ISEQ:" + seq + ":" + LogicSeq);
            if (LogicSeq != seq && LogicSeq != seq - 1 && LogicSeq != seq - 2)
            {
                Debug.LogError("ProcessNeedRevertGame:" + seq + ":" + LogicSeq);
                LogicSeq = -1;
                Network.NextHeartBeatTimeUpdate(Time.realtimeSinceStartup + 2f);
                Network.RequestRevertGame();
                return true;
            }
            LogicSeq = seq;
            return false;
        }

        /// <summary>
        /// Same window check, but only a confirm that belongs to this account can trigger a revert.
        /// Another player's confirm always stores its sequence, whatever the gap.
        /// </summary>
        bool ProcessNeedRevertGameForConfirm(int seq, string playerId)
        {
            Debug.LogError("ISEQ:" + seq + ":" + LogicSeq);
            if (LMMonoSingleton<LoginManager>.GetInstance().mAccountBaseInfo.id.CompareTo(playerId) == 0 && LogicSeq != seq && LogicSeq != seq - 1 && LogicSeq != seq - 2)
            {
                Debug.LogError("ProcessNeedRevertGame:" + seq + ":" + LogicSeq);
                LogicSeq = -1;
                Network.NextHeartBeatTimeUpdate(Time.realtimeSinceStartup + 2f);
                Network.RequestRevertGame();
                return true;
            }
            LogicSeq = seq;
            return false;
        }

        /// <summary>
        /// Removes both listeners only if the notifier still exists, so it does not create one
        /// during teardown. It then unregisters the message type and drops references so later
        /// access fails fast.
        /// </summary>
        void OnDestroy()
        {
            if (LMMonoSingleton<GlobalEventNotify>.GetInstanceWithoutCreate())
            {
                LMMonoSingleton<GlobalEventNotify>.GetInstanceWithoutCreate().RemoveEventListener((int)GlobalEventNotify.enNotify.enGameNotify_GameMsg, HandleGameMessageEvent);
                LMMonoSingleton<GlobalEventNotify>.GetInstanceWithoutCreate().RemoveEventListener((int)GlobalEventNotify.enNotify.enGameNotify_ReConnect, HandleRoomRevertEvent);
            }
            ServerMsgData.Unregister();
            _instance = null;

            mTextInfoScp = null;
            mDataBaseScp = null;
            mWhirlMgScp = null;
            mTableChipsScp = null;
            mTableButtonsScp = null;
            mTableTipsScp = null;
            mBoxInfoScp = null;
            mResultScp = null;
            CurPlayerInfo = null;
            mUnConfirmNumberDic = null;
            mConfirmBeNumberDic = null;
            mTotalCofmNumberDIc = null;
            CurTenWinType = null;
            mWinGameBetDIc = null;
            mHistoryDetail = null;
            ShanshuoCor = null;
            mArtFontBetConfirmSpt = null;
            mArtFontChipsBugouSpt = null;
            m_LiveStream = null;
        }

        /// <summary>
        /// Rebuilds the room from the latest snapshot, except when a reconnect snapshot reports a
        /// non-zero sequence equal to the current one. In that case the local state is treated as
        /// current and kept.
        /// </summary>
        void HandleRoomRevertEvent(int type, object data)
        {
            ClientProto.SC_CMD_ROOM_ENTER_body _baseData = LMMonoSingleton<LobbyManager>.GetInstance().GetRoomEnterBody();
            if (_baseData == null)
            {
                return;
            }
            if (_baseData.isReconnect)
            {
                ClientProto.FixRoomInfo _roomInfo = _baseData.roomInfo;
                PveRoomRouletteInfo curRoomInfo = JsonUtility.FromJson<PveRoomRouletteInfo>(_roomInfo.fixRoomPrivate);
                if (curRoomInfo.gameStatus.logicSeq != 0 && curRoomInfo.gameStatus.logicSeq == this.LogicSeq)
                {
                    return;
                }
            }
            // IsFirst is already false here, so the table layout stays and only data and bets are
            // rebuilt.
            UpdateRoom();
        }

        /// <summary>
        /// 设置每次下注的量
        /// </summary>
        public void SetOneChips(long chips)
        {
            // Zero or negative chip sizes are ignored, so the previous size stays.
            if (chips > 0)
            {
                Debug.LogError("setOneChipS:" + chips);
                this.CurOneChips = chips;
            }
        }
        /// <summary>
        /// Sends a single-number bet. abc arrives one above the board key; the bet is refused
        /// locally when the balance after pending bets cannot cover the chip, or when the new total
        /// on that number would leave the straight-bet limits.
        /// </summary>
        public void SendNumberClickBet(int abc)
        {
            Debug.LogError("CurOneChipsNow:" + CurOneChips);
            // The balance must cover pending bets plus this chip: a balance of 5000 with 3000
            // pending allows a 2000 chip (result 0) but refuses 2500 (result -500).
            if (CurTotalJotten - CurUnConfirmChips - CurOneChips < 0)
            {
                ShowTips(LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_GAME7_PROMPT_CHIPS_NOTENOUGT), 2.0f);
                return;
            }

            if (CurTableType == enTableType.T50)
            {
                abc = abc - 1;
            }

            // For both table kinds BetIndex ends up as abc minus one. On T50 the value sent is
            // that same number, except 0, which becomes 50: a click of 1 sends 50 and key 0, and 5
            // sends 4 and key 4. On T24 or T36 a click of 17 sends 17 and key 16, matching
            // TransformBetTypeIndex on the echo.
            int BetIndex = CurTableType == enTableType.T50 ? abc : abc - 1;//index起始
            long current = 0;
            if (mUnConfirmNumberDic.ContainsKey(BetIndex))
            {
                current = current + mUnConfirmNumberDic[BetIndex];
            }
            if (mConfirmBeNumberDic.ContainsKey(BetIndex))
            {
                current = current + mConfirmBeNumberDic[BetIndex];
            }
            current = CurOneChips + current;
            
            // Pending plus confirmed plus the new chip must fit the straight range. With limits
            // 1000 to 50000, 49000 already placed plus a 2000 chip gives 51000 and shows the
            // out-of-range tip instead.
            if (CurAllMinBlind[(int)enOdds.enOdds_straightSingle] > current || current > CurAllMaxBlind[(int)enOdds.enOdds_straightSingle])
            {
                ShowTipsOutOfRange(BetIndex);
                return;
            }
            // 点击
            // 当玩家点击数字时，发送投注的确定信息
            if(abc==0 && CurTableType == enTableType.T50)
            {
                abc = 50;
            }
            CS_SUBS_SEND_BET send = new CS_SUBS_SEND_BET()
            {
                betType = enOdds.enOdds_straightSingle,
                betStart = abc,
                betCount = CurOneChips
            };
            string json = JsonUtility.ToJson(send);
            // Nothing local changes here; the bet appears only when ProcessBet handles the
            // server's echo.
            UIManager.SendToServerCommonEvent(S2C_MSG_CMD.CMD_GAME_MESSAGE, CurGameId, 1, json);
        }

        /// <summary>
        /// Sends an outside bet. abc is already a board key from 60 to 80, which
        /// TransformTypeFromIndexType turns into the bet type and start value for the message. The
        /// balance and limit checks mirror SendNumberClickBet.
        /// </summary>
        public void SendExternClickBet(int abc)
        {
            if (CurTotalJotten - CurUnConfirmChips - CurOneChips < 0)
            {
                ShowTips(LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_GAME7_PROMPT_CHIPS_NOTENOUGT), 2.0f);
                return;
            }

            enOdds type = enOdds.enOdds_straightSingle;
            int bet_type = TransformTypeFromIndexType(out type, (int)abc);
            long current = 0;
            if (mUnConfirmNumberDic.ContainsKey(abc))
            {
                current = current + mUnConfirmNumberDic[abc];
            }
            if (mConfirmBeNumberDic.ContainsKey(abc))
            {
                current = current + mConfirmBeNumberDic[abc];
            }
            current = CurOneChips + current;
            // Limits are read at the enOdds position of the decoded type, so key 62 checks the
            // small/big range.
            if (CurAllMinBlind[(int)type] > current || current > CurAllMaxBlind[(int)type])
            {
                ShowTipsOutOfRange((int)abc);
                return;
            }
            // 点击
            CS_SUBS_SEND_BET send = new CS_SUBS_SEND_BET()
            {
                betType = type,
                betStart = bet_type,
                betCount = CurOneChips
            };
            string json = JsonUtility.ToJson(send);
            UIManager.SendToServerCommonEvent(S2C_MSG_CMD.CMD_GAME_MESSAGE, CurGameId, 1, json);
        }

        /// <summary>
        /// 处理玩家下注
        /// </summary>
        void ProcessBet(SC_SUBS_SEND_BET w)
        {
            // Echoes for other players are ignored; only own bets change the pending state.
            if (w.playerid.CompareTo(LMMonoSingleton<LoginManager>.GetInstance().mAccountBaseInfo.id) != 0)
            {
                return;
            }
            // Storing the bet first sets CurErrorOddsIndex, which the warning below reads. The
            // balance is then taken from the server's totalJetton, not computed locally.
            SaveBetDicFormOneBet(true, w.bet);
            CurPlayerInfo.jetton = w.totalJetton;
            CurTotalChips += w.bet.betCount;
            CurUnConfirmChips += w.bet.betCount;
            CurTotalJotten = w.totalJetton;
            // 信息
            mTextInfoScp.SetTotalBetText(CurUnConfirmChips,true);
            mTextInfoScp.SetPlayerInfoText(CurPlayerInfo.playerNickName, CurTotalJotten, true);
            // bet按钮
            mTableButtonsScp.SetMidBetButtonShow();
            // 音效
            LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(LocalSound.ROULETTE_CHIPADDON);
            // 越界
            if (CurErrorOddsIndex != -1)
            {
                // The warning uses the limits of the bet type that SaveBetDicFormOneBet just
                // flagged, and the bet stays on the board anyway.
                string confirmError = LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_GAME7_CONFIRM_ERROR);
                confirmError = string.Format(confirmError,
                    UIGame7Config.GetKg(CurAllMinBlind[(int)CurErrorOddsIndex]),
                    UIGame7Config.GetKg(CurAllMaxBlind[(int)CurErrorOddsIndex]));
                ShowTips(confirmError, 2f);
            }
        }
        /// <summary>
        /// Shows the limit warning for a board key. Outside keys map to their own type, and any
        /// other key falls back to straightSingle, which uses the straight-bet limits.
        /// </summary>
        void ShowTipsOutOfRange(int inx)
        {
            enOdds dummyltype;
            TransformTypeFromIndexType(out dummyltype, inx);
            string confirmError = LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_GAME7_CONFIRM_ERROR);
            confirmError = string.Format(confirmError,
                UIGame7Config.GetKg(CurAllMinBlind[(int)dummyltype]),
                UIGame7Config.GetKg(CurAllMaxBlind[(int)dummyltype]));
            ShowTips(confirmError, 2f);
        }
        /// <summary>
        /// 清除玩家未确认下注
        /// </summary>
        void ClearUnConfirmBet()
        {
            // 处理逻辑
            foreach (KeyValuePair<int, long> bet in mUnConfirmNumberDic)
            {
                // Each pending cell is redrawn: it keeps its confirmed amount if one exists and is
                // blanked otherwise. The calls pass -1 in the positions they do not set.
                if (mConfirmBeNumberDic.ContainsKey(bet.Key))
                {
                    mTableChipsScp.SetOneBet(bet.Key, -1, 0, mConfirmBeNumberDic[bet.Key]);
                }
                else
                {
                    mTableChipsScp.SetOneBet(bet.Key, 0, 0, 0);
                }
            }
            // The running total drops by the pending amount and is clamped at zero; for example,
            // 5000 total with 3000 pending leaves 2000.
            CurTotalChips -= CurUnConfirmChips;
            CurTotalChips = CurTotalChips < 0 ? 0 : CurTotalChips;
            mUnConfirmNumberDic.Clear();
            CurUnConfirmChips = 0;
            // The balance returns to the last stored player jetton, and the error marker clears
            // because no pending bet remains.
            CurTotalJotten = CurPlayerInfo.jetton;
            CurErrorOddsIndex = -1;
        }
        /// <summary>
        /// 发送确认下注
        /// </summary>
        public void SendConfirmBet()
        {
            // Sends an empty confirm message only when no limit error is pending; otherwise it
            // repeats the limit warning for the flagged type.
            if (CurErrorOddsIndex == -1)
            {
                SC_SUBS_SEND_BET_CONFIRM send = new SC_SUBS_SEND_BET_CONFIRM();
                string json = JsonUtility.ToJson(send);
                UIManager.SendToServerCommonEvent(S2C_MSG_CMD.CMD_GAME_MESSAGE, CurGameId, 2, json);
            }
            else
            {
                string confirmError = LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_GAME7_CONFIRM_ERROR);
                confirmError = string.Format(confirmError,
                    UIGame7Config.GetKg(CurAllMinBlind[(int)CurErrorOddsIndex]),
                    UIGame7Config.GetKg(CurAllMaxBlind[(int)CurErrorOddsIndex]));
                ShowTips(confirmError, 2f);
            }
        }
        /// <summary>
        /// 处理玩家确认下注
        /// </summary>
        void ProcessConfirmBet(SC_SUBS_SEND_BET_CONFIRM w)
        {
            // Another player's confirmed bets only add to the table totals and their cells.
            if (w.playerid.CompareTo(LMMonoSingleton<LoginManager>.GetInstance().mAccountBaseInfo.id) != 0)
            {
                foreach(oneBet bet in w.betConfirm)
                {
                    int key = TransformBetTypeIndex((enOdds)bet.betType,(int)bet.betStart);
                    SaveTotalConfmFromOneBet(bet);
                }
                return;
            }
            // Own confirm: the pending state is cleared first, which resets the balance to
            // CurPlayerInfo.jetton, before the confirmed amounts are deducted.
            ClearUnConfirmBet();
            // 记录 筹码
            foreach (oneBet bet in w.betConfirm)
            {
                // With a stored jetton of 10000 and confirmed bets of 1000 and 2000, the balance
                // ends at 7000, and that value is written back to CurPlayerInfo.jetton.
                CurConfirmBetChips += bet.betCount;
                CurTotalJotten -= bet.betCount;
                SaveBetDicFormOneBet(false, bet);
            }
            // bet按钮
            mTableButtonsScp.SetEndBetButtonShow();

            // 信息
            CurTotalChips = 0;
            CurPlayerInfo.jetton = CurTotalJotten;
            ResetPlayerInfoText();
            ShowTips(mArtFontBetConfirmSpt, 2f);

            // 声音
            LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(LocalSound.ROULETTE_BETCONFIRM);
            // 更新历史
            if (mDataBaseScp.CurPageIsHistory)
            {
                // An open history page is refreshed by sending a row-history request and reopening
                // the page.
                SendDataRequest("历史");
            }
        }
        /// <summary>
        /// 发送重复下注
        /// </summary>
        public void SendSameBet()
        {
            // Asks the server to repeat the previous bets; the reply is handled in ProcessSameBet.
            SC_SUBS_SEND_SAME_GAME dummy = new SC_SUBS_SEND_SAME_GAME();
            string json = JsonUtility.ToJson(dummy);
            UIManager.SendToServerCommonEvent(S2C_MSG_CMD.CMD_GAME_MESSAGE, CurGameId, 5, json);
        }
        /// <summary>
        /// 处理玩家重复下注
        /// </summary>
        void ProcessSameBet(SC_SUBS_SEND_SAME_GAME w)
        {
            // A server error text is shown as is, and an empty bet list shows the repeat notice.
            // Otherwise the pending bets are replaced by the returned list. The pending total text
            // is refreshed in every case.
            if (w.playerid.CompareTo(LMMonoSingleton<LoginManager>.GetInstance().mAccountBaseInfo.id) != 0)
            {
                return;
            }
            if (!string.IsNullOrEmpty(w.errorMsg))
            {
                mTableTipsScp.Show(w.errorMsg, 2);
            }
            else if (w.newBetLists == null || w.newBetLists.Length == 0)
            {
                ShowTips(LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_GAME7_PROMPT_BET_SAME), 2f);
            }
            else
            {
                // The old pending bets are removed before the returned list is added, so the
                // returned list becomes the whole pending set.
                ClearUnConfirmBet();
                for (int i = 0; i < w.newBetLists.Length; i++)
                {
                    CurTotalChips += w.newBetLists[i].betCount;
                    CurUnConfirmChips += w.newBetLists[i].betCount;
                    SaveBetDicFormOneBet(true, w.newBetLists[i]);
                }
                LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(LocalSound.ROULETTE_CHIPADDON);
                mTableButtonsScp.SetMidBetButtonShow();
            }
            mTextInfoScp.SetTotalBetText(CurUnConfirmChips, true);
        }
        /// <summary>
        /// 发送玩家2倍下注
        /// </summary>
        public void Send2XBet()
        {
            // Checks that doubling every pending amount stays inside its limits before asking the
            // server. For example, 30000 pending on key 62 with a small/big maximum of 50000 would
            // double to 60000, so the first such key shows a warning and nothing is sent.
            foreach (KeyValuePair<int, long> bet in mUnConfirmNumberDic)
            {
                enOdds dummyltype;
                TransformTypeFromIndexType(out dummyltype, bet.Key);
                if (CurAllMinBlind[(int)dummyltype] > bet.Value * 2 || bet.Value * 2 > CurAllMaxBlind[(int)dummyltype])
                {
                    ShowTipsOutOfRange((int)bet.Key);
                    return;
                }
            }
            SC_SUBS_SEND_BET_2X dummy = new SC_SUBS_SEND_BET_2X();
            string json = JsonUtility.ToJson(dummy);
            UIManager.SendToServerCommonEvent(S2C_MSG_CMD.CMD_GAME_MESSAGE, CurGameId, 6, json);
        }
        /// <summary>
        /// 处理玩家2倍下注
        /// </summary>
        void Process2xBet(SC_SUBS_SEND_BET_2X w)
        {
            // Same flow as ProcessSameBet, except that the server error uses the ShowTips wrapper
            // and the chip sound plays on every own echo, errors included.
            if (w.playerid.CompareTo(LMMonoSingleton<LoginManager>.GetInstance().mAccountBaseInfo.id) != 0)
            {
                return;
            }
            if (!string.IsNullOrEmpty(w.errorMsg))
            {
                ShowTips(w.errorMsg, 2f);
            }
            else if (w.newBetLists == null || w.newBetLists.Length == 0)
            {
                ShowTips(LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_GAME7_PROMPT_BET_2XBET), 2f);
            }
            else
            {
                ClearUnConfirmBet();
                foreach (oneBet bet in w.newBetLists)
                {
                    SaveBetDicFormOneBet(true, bet);
                    CurTotalChips += bet.betCount;
                    CurUnConfirmChips += bet.betCount;
                }
                mTextInfoScp.SetTotalBetText(CurUnConfirmChips, true);
            }
            LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(LocalSound.ROULETTE_CHIPADDON);
        }
        /// <summary>
        /// 处理玩家撤销下注
        /// </summary>
        void ProcessUndoBet(SC_SUBS_SEND_BET_UNDO w)
        {
            // Undo replaces the pending bets with the server's remaining list, and a null list
            // counts as empty. With nothing pending it only shows the undo notice.
            if (w.playerid.CompareTo(LMMonoSingleton<LoginManager>.GetInstance().mAccountBaseInfo.id) != 0)
            {
                return;
            }
            if (mUnConfirmNumberDic.Count == 0)
            {
                ShowTips(LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_GAME7_PROMPT_BET_UNDO), 2f);
                return;
            }
            ClearUnConfirmBet();
            // 记录 筹码
            foreach (oneBet bet in w.newBetLists ?? new oneBet[0])
            {
                CurTotalChips += bet.betCount;
                CurUnConfirmChips += bet.betCount;
                SaveBetDicFormOneBet(true, bet);
            }
            mTextInfoScp.SetTotalBetText(CurUnConfirmChips, true);
            LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(LocalSound.ROULETTE_CHIPADDON);
            // With no bets at all the start button returns, and with only confirmed bets the end
            // button shows. With pending bets left the buttons stay as they are.
            if (mUnConfirmNumberDic.Count == 0 && mConfirmBeNumberDic.Count == 0)
            {
                mTableButtonsScp.SetStartBetButtonShow();
            }
            else if (mUnConfirmNumberDic.Count == 0)
            {
                mTableButtonsScp.SetEndBetButtonShow();
            }

            // 判断是否超出下注费范围
            foreach (KeyValuePair<int, long> bet in mUnConfirmNumberDic)
            {
                // The first remaining pending key that is outside its limits shows a warning; the
                // loop stops there.
                enOdds dummyltype;
                TransformTypeFromIndexType(out dummyltype, bet.Key);
                if (CurAllMinBlind[(int)dummyltype] > bet.Value || bet.Value > CurAllMaxBlind[(int)dummyltype])
                {
                    ShowTipsOutOfRange((int)bet.Key);
                    return;
                }
            }
        }
        /// <summary>
        /// 处理玩家清除下注
        /// </summary>
        void ProcessClearBet(SC_SUBS_SEND_BET_CLEAR w)
        {
            // With nothing pending only the clear notice is shown. Otherwise the pending bets are
            // dropped and the button set follows whether confirmed bets remain.
            if (w.playerid.CompareTo(LMMonoSingleton<LoginManager>.GetInstance().mAccountBaseInfo.id) != 0)
            {
                return;
            }
            if (mUnConfirmNumberDic.Count == 0)
            {
                ShowTips(LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_GAME7_PROMPT_BET_CLEAR), 2f);
            }
            else
            {
                // 处理逻辑
                ClearUnConfirmBet();
                // 信息文本
                ResetPlayerInfoText();
                // 处理下注按钮情况
                if (mUnConfirmNumberDic.Count == 0 && mConfirmBeNumberDic.Count == 0)
                {
                    mTableButtonsScp.SetStartBetButtonShow();
                }
                else
                {
                    mTableButtonsScp.SetEndBetButtonShow();
                }
            }
        }
        /// <summary>
        /// 处理下注错误
        /// </summary>
        void ProcessBetError(SC_SUBS_BET_ERROR w)
        {
            // Empty error texts are ignored; anything else is shown for two seconds.
            if (string.IsNullOrEmpty(w.errorMsg))
            {
                return;
            }
            ShowTips(w.errorMsg, 2f);
        }
        /// <summary>
        /// 处理玩家游戏开始
        /// </summary>
        void ProcessGameStart(SC_SUBS_GAME_START w)
        {
            // A new round wipes the win/lose value, all board bets and the highlight, then shows
            // the new period and enters the bet phase. The server's wait time is used as both the
            // current and the total countdown value.
            CurWinLose = 0;

            ClearAllBetEvent();
            ResetPlayerInfoText(false, 0);
            mResultScp.Hide();

            CurUniqueId = w.gameUniqueId;
            mTextInfoScp.SetPeriodeText(CurUniqueId);

            Debug.Log("cur waite time is " + w.waitTime);
            SetGameStatus(enGameStatus.enGameState_bet, w.waitTime, w.waitTime);
            ShowTips(mArtFontPlaceBetsSpt, 2.0f);
            LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(LocalSound.ROULETTE_PLACEYOURBETS);
            m_LiveStream.UTAGE_OnLiveStreamName(w.vedioAddress, true);
        }

        /// <summary>
        /// Shows the art-font notice and its sound; nothing in this class calls it.
        /// </summary>
        public void ShowTipsWithTime0()
        {
            mTableTipsScp.Show(mArtFontChipsBugouSpt, 2f);
            LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(LocalSound.ROULETTE_NOMOREBET);
        }
        /// <summary>
        /// 处理玩家停止下注
        /// </summary>
        void ProcessGameStopBet(SC_SUBS_GAME_STOP_BET w)
        {
            // Stopping bets drops any unconfirmed bets and applies the server's status with
            // animation. ProcessGameDealing below does the same without animation.
            ResetConfirmBet();
            ResetPlayerInfoText(false, 0);
            SetGameStatus(w.gameStatus, 0, 0, true);
            CurUniqueId = w.gameUniqueId;
            mTextInfoScp.SetPeriodeText(CurUniqueId);
        }
        /// <summary>
        /// 处理玩家重置下注
        /// </summary>
        void ResetConfirmBet()
        {
            // Unconfirmed bets are dropped, and confirmed bets stay on the board.
            ClearUnConfirmBet();
        }
        /// <summary>
        /// 处理玩家等待开奖
        /// </summary>
        void ProcessGameDealing(SC_SUBS_GAME_DEALING w)
        {
            ResetConfirmBet();
            ResetPlayerInfoText(false, 0);
            SetGameStatus(w.gameStatus, 0, 0, false);
            CurUniqueId = w.gameUniqueId;
            mTextInfoScp.SetPeriodeText(CurUniqueId);
        }
        /// <summary>
        /// 处理玩家比赛结果
        /// </summary>
        void ProcessGameRes(SC_SUBS_GAME_RESULET w)
        {
            // Only the result for this account is applied. Ball 0 is treated as not yet available:
            // a "later" notice is shown and nothing else changes.
            if (w.nowPlayer.playerid.CompareTo(LMMonoSingleton<LoginManager>.GetInstance().mAccountBaseInfo.id) != 0)
            {
                return;
            }
            Debug.Log("----------> process result");
            if (w.ball == 0)
            {
                ShowTips(LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_GAME7_RESULT_LATER), 2f);
                return; // bug 处理
            }
            // Every value is taken from the server's result rather than computed locally, before
            // the win amounts are added below.
            CurPlayerInfo.playerNickName = w.nowPlayer.nickName;
            CurPlayerInfo.playerid = w.nowPlayer.playerid;
            CurConfirmBetChips = w.nowPlayer.confirmBet;
            CurTotalChips = w.nowPlayer.bet;
            CurTotalJotten = w.nowPlayer.totalJetton;
            CurWinLose = w.nowPlayer.winLose;
            BigballList = w.bigBallList;

            // The result view is set before the result panel fills. The panel shows its win part
            // only when the player confirmed a bet and at least one winning bet came back.
            SetGameStatus(enGameStatus.enGameState_result, 0, 0, false);
            mResultScp.SetResult(w.nowPlayer.winLose >= 0, w.ball, w.nowPlayer.winLose, w.nowPlayer.confirmBet != 0);
            mResultScp.Show(w.nowPlayer.confirmBet != 0 && w.winBet != null && w.winBet.Length > 0);

            //重置统计数据
            mDataBaseScp.SetData(UIGame7DataBase.enDataPageType.Statistic, null);

            // 根据球号播放声音
            int indexSound = 11 + ((w.ball == 0 ? 50 : (int)w.ball) - 1);
            // The sound index is 11 plus the ball minus one, so ball 7 gives 17 and ball 50 gives
            // 60. The zero branch cannot be taken here because ball 0 returned earlier.
            LMMonoSingleton<SoundManager>.GetInstance().PlayEffect((LocalSound)indexSound);


            // 获得赢钱
            if (w.nowPlayer.confirmBet != 0)
            {
                // Each winJetton is added on top of the server's totalJetton, and the sum becomes
                // the stored player jetton.
                if (w.winBet != null)
                {
                    for (int i = 0; i < w.winBet.Length; i++)
                    {
                        CurTotalJotten += w.winBet[i].winJetton;
                    }
                }
                CurPlayerInfo.jetton = CurTotalJotten;
                mTextInfoScp.SetPlayerInfoText(CurPlayerInfo.playerNickName, CurTotalJotten, true, 1.0f);
                mTextInfoScp.SetWinLose(this.CurWinLose);
                // One lucky-win sound plays when any winning bet type has odds of 10 or more;
                // otherwise the normal win sound plays.
                if (w.winBet != null && w.winBet.Length > 0)
                {
                    bool winJack = false;
                    for (int i = 0; i < w.winBet.Length; i++)
                    {
                        if (CurTenWinType.Contains(w.winBet[i].betType))
                        {
                            LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(LocalSound.ROULETTE_LUCKYWIN);
                            winJack = true;
                            break;
                        }
                    }
                    if (!winJack)
                    {
                        LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(LocalSound.ROULETTE_BETWIN);
                    }
                }

            }
            else
            {
                mTextInfoScp.SetPlayerInfoText(CurPlayerInfo.playerNickName, CurTotalJotten, false);
            }

            // 高亮
            if (ShanshuoCor != null)
            {
                StopCoroutine(ShanshuoCor);
                ShanshuoCor = null;
            }
            // Any earlier highlight is stopped first, so only one SetHightLight coroutine runs at
            // a time.
            ShanshuoCor = StartCoroutine(SetHightLight((int)w.ball));

            // 请求最新历史数据
            if (mDataBaseScp.CurIsHistoryPageOpen())
            {
                // The history is refreshed without reopening the page, because needChange is
                // false.
                SendDataRequest("历史", false);
            }
        }
        void HideResult()
        {
            mResultScp.Hide();
        }
        public void SendClearBet()
        {
            SC_SUBS_SEND_BET_CLEAR dummy = new SC_SUBS_SEND_BET_CLEAR();
            string json = JsonUtility.ToJson(dummy);
            UIManager.SendToServerCommonEvent(S2C_MSG_CMD.CMD_GAME_MESSAGE, CurGameId, 4, json);
        }
        public void SendUndoBet()
        {
            SC_SUBS_SEND_BET_UNDO dummy = new SC_SUBS_SEND_BET_UNDO();
            string json = JsonUtility.ToJson(dummy);
            UIManager.SendToServerCommonEvent(S2C_MSG_CMD.CMD_GAME_MESSAGE, CurGameId, 3, json);
        }
        /// <summary>
        /// 清除选择
        /// </summary>
        void ClearSelect()
        {
            // Drops only the unconfirmed bets, exactly as ClearUnConfirmBet does.
            ClearUnConfirmBet();
        }
        /// <summary>
        /// Full round reset: it stops the highlight, blanks every cell any dictionary knows, and
        /// empties all bet state.
        /// </summary>
        private void ClearAllBetEvent()
        {
            if (ShanshuoCor != null)
            {
                StopCoroutine(ShanshuoCor);
                ShanshuoCor = null;
            }
            mTableChipsScp.RemoveHighLight();
            // Keys removed from the confirmed dictionary here are already blanked, so the next
            // loop does not touch them again.
            foreach (KeyValuePair<int, long> bet in mUnConfirmNumberDic)
            {
                // 注意自己的下注数字框显示
                mTableChipsScp.SetOneBet(bet.Key, 0, 0, 0);
                mConfirmBeNumberDic.Remove(bet.Key);
            }
            foreach (KeyValuePair<int, long> bet in mConfirmBeNumberDic)
            {
                // 注意自己的下注数字框显示
                mTableChipsScp.SetOneBet(bet.Key, 0, 0, 0);
            }
            foreach (KeyValuePair<int, long> bet in mTotalCofmNumberDIc)
            {
                mTableChipsScp.SetOneBet(bet.Key, 0, 0, 0);
            }
            mUnConfirmNumberDic.Clear();
            mConfirmBeNumberDic.Clear();
            mTotalCofmNumberDIc.Clear();
            mWinGameBetDIc.Clear();
            CurUnConfirmChips = 0;  // 玩家未确认下注量
            CurConfirmBetChips = 0;
            CurTotalChips = 0;
            CurErrorOddsIndex = -1;
        }

        /// <summary>
        /// 信息文本
        /// </summary>
        void ResetPlayerInfoText(bool hasAnim = true, float duration = 0)
        {
            // Pushes every counter to the text view in one pass. The defaults animate, and reset
            // paths pass false to set values at once.
            Debug.Log("<color=#FF0D0DFF>开始动画</color>");
            mTextInfoScp.StopTween();
            mTextInfoScp.SetPlayerInfoText(this.CurPlayerInfo.playerNickName, CurTotalJotten, hasAnim, duration);
            // 这里考虑筹码动画效果
            mTextInfoScp.SetTotalBetText(CurUnConfirmChips, hasAnim, duration);
            mTextInfoScp.SetConfirmBetText(CurConfirmBetChips, hasAnim, duration);
            mTextInfoScp.SetLimitText(this.CurMinBlind, this.CurMaxBlind);
            // 输赢
            mTextInfoScp.SetWinLose(CurWinLose);
        }

        /// <summary>
        /// 请求数据
        /// </summary>
        public void SendDataRequest(string type, bool needChange = true)
        {
            // The statistics type sends nothing, and history sends a row-history request. Any
            // other string sends nothing but can still switch pages below.
            switch (type)
            {
                case "统计"://后台没有接口，客户端自己写
                    break;
                case "历史":
                    SC_SUBS_QUERY_ROW_HISTORY dummy = new SC_SUBS_QUERY_ROW_HISTORY();
                    string json = JsonUtility.ToJson(dummy);
                    UIManager.SendToServerCommonEvent(S2C_MSG_CMD.CMD_GAME_MESSAGE, CurGameId, 14, json);
                    break;
            }
            if (needChange)
            {
                HandleDataPageShow(type);
            }
        }

        /// <summary>
        /// Opens the data page that matches the Chinese type label, in the layout of the current
        /// scene. The button highlight names the page only when it actually opened, and an unknown
        /// label closes all pages.
        /// </summary>
        void HandleDataPageShow(string type)
        {
            bool isOpen = false;
            bool isVerticalshow = mWhirlMgScp.GetCurScenceStatus() == enSceneStatus.VerticalScreen;
            switch (type)
            {
                case "历史":
                    MonoBehaviour.print("send data request about history");
                    isOpen = mDataBaseScp.ShowDataPage(UIGame7DataBase.enDataPageType.History, isVerticalshow);
                    break;
                case "统计":
                    MonoBehaviour.print("send data request about statistic");
                    isOpen = mDataBaseScp.ShowDataPage(UIGame7DataBase.enDataPageType.Statistic, isVerticalshow);
                    break;
                case "赔率":
                    MonoBehaviour.print("send data request about payout");
                    isOpen = mDataBaseScp.ShowDataPage(UIGame7DataBase.enDataPageType.Payout, isVerticalshow);
                    break;
                case "限制":
                    MonoBehaviour.print("send data request about payout");
                    isOpen = mDataBaseScp.ShowDataPage(UIGame7DataBase.enDataPageType.Limit, isVerticalshow);
                    break;
                default:
                    mDataBaseScp.CloseAllPage();
                    break;
            }
            mTableButtonsScp.ShowDataClickImg(isOpen ? type : string.Empty);
        }

        /// <summary>
        /// Opens the limit page directly and marks the limit button when it opened.
        /// </summary>
        public void HandleLimitClick()
        {
            bool isOpen = false;
            MonoBehaviour.print("send data request about limit");
            isOpen = mDataBaseScp.ShowDataPage(UIGame7DataBase.enDataPageType.Limit, mWhirlMgScp.GetCurScenceStatus() == enSceneStatus.VerticalScreen);
            mTableButtonsScp.ShowDataClickImg(isOpen ? "限制" : string.Empty);
        }

        public void HandlePayoutClick()
        {
            bool isOpen = false;
            MonoBehaviour.print("send data request about payout");
            isOpen = mDataBaseScp.ShowDataPage(UIGame7DataBase.enDataPageType.Payout, mWhirlMgScp.GetCurScenceStatus() == enSceneStatus.VerticalScreen);
            mTableButtonsScp.ShowDataClickImg(isOpen ? "赔率" : string.Empty);
        }

        public enSceneStatus GetCurScenceStatus()
        {
            return mWhirlMgScp.GetCurScenceStatus();
        }

        /// <summary>
        /// 设置游戏状态
        /// </summary>
        void SetGameStatus(enGameStatus status, int cur = 0, int total = 0, bool hasAnim = true)
        {
            // Any open floating box closes before the phase changes.
            CloseFLoatBoxWillChipsPressUp();
            switch (status)
            {
                case enGameStatus.enGameState_noStart:
                    mTableChipsScp.TableTo3D(false, hasAnim);
                    mTableButtonsScp.ShowButtons(false);
                    // cur and total are integer-divided by 1000, so 15500 shows as 15.
                    mTextInfoScp.CountForWaite(cur / 1000, total / 1000);
                    SetTableBetStatus(false);
                    mResultScp.Hide();
                    mTableChipsScp.ShowTableMask();
                    break;
                case enGameStatus.enGameState_bet:
                    mTableChipsScp.TableTo3D(false, hasAnim);
                    mTableButtonsScp.ShowButtons(hasAnim);
                    mTextInfoScp.CountForStart(cur / 1000, total / 1000);
                    SetTableBetStatus(true);
                    mResultScp.Hide();
                    mTableChipsScp.ShowTableMask();
                    break;
                case enGameStatus.enGameState_waitDealing:
                    mTableChipsScp.TableTo3D(true, hasAnim);
                    mTableButtonsScp.HideButtons(hasAnim);
                    mTextInfoScp.StopCount();
                    SetTableBetStatus(false);
                    mResultScp.Hide();
                    mTableChipsScp.HideTableMask();
                    break;
                // Dealing always switches without animation and also plays the dealing tip and
                // sound.
                case enGameStatus.enGameState_dealing:
                    mTableChipsScp.TableTo3D(true, false);
                    mTableButtonsScp.HideButtons(false);
                    mTextInfoScp.StartDealing();
                    SetTableBetStatus(false);
                    mResultScp.Hide();
                    mTableChipsScp.HideTableMask();
                    ShowTips(mArtFontStartdealingSpt, 2f);
                    LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(LocalSound.ROULETTE_STARTDEALING);
                    break;
                // The result case keeps the result panel, which ProcessGameRes fills right after.
                case enGameStatus.enGameState_result:
                    mTableChipsScp.TableTo3D(true, hasAnim);
                    mTableButtonsScp.HideButtons(hasAnim);
                    mTextInfoScp.HideForResult();
                    SetTableBetStatus(false);
                    mTableChipsScp.HideTableMask();
                    break;
                default:
                    Debug.LogError("Error game status.");
                    break;
            }
        }

        /// <summary>
        /// While betting is open, the button set follows the bet state: pending bets show the mid
        /// set, confirmed-only bets the end set, and no bets the start set. When betting closes it
        /// always shows the end set and stops chip input.
        /// </summary>
        void SetTableBetStatus(bool status)
        {
            if (status)
            {
                if (CurUnConfirmChips != 0)
                {
                    mTableButtonsScp.SetMidBetButtonShow();
                }
                else if (CurConfirmBetChips != 0)
                {
                    mTableButtonsScp.SetEndBetButtonShow();
                }
                else
                {
                    mTableButtonsScp.SetStartBetButtonShow();
                }
                mTableChipsScp.StartBet();
            }
            else
            {
                mTableButtonsScp.SetEndBetButtonShow();
                mTableChipsScp.StopBet();
            }
        }
        public void ShowTips(string text, float duration = 2f)
        {
            mTableTipsScp.Show(text, duration);
        }
        public void ShowTips(Sprite spt, float duration = 2f)
        {
            mTableTipsScp.Show(spt, duration);
        }
        /// <summary>
        /// The check is Unity's object test, so a missing or destroyed box is skipped.
        /// </summary>
        internal void CloseFLoatBoxWillChipsPressUp()
        {
            if (m_FloatingBox)
            {
                m_FloatingBox.Close();
            }
        }
        /// <summary>
        /// Fills the floating box with the limits and odds of the pressed spot.
        /// </summary>
        internal void OpenFLoatBoxWillChipsPressDown(int index, bool isExtern, bool isUp, Vector3 pos)
        {
            if (m_FloatingBox)
            {
                long min = 0;
                long max = 0;
                float odds = -1f;
                if (isExtern)
                {
                    // Outside indexes are offset by 60 to reach board keys, so index 2 becomes 62
                    // and uses the small/big limits and odds. The odds stay -1 when CurODDS is not
                    // set yet.
                    index += 60;
                    enOdds type = enOdds.enOdds_straightSingle;
                    TransformTypeFromIndexType(out type, index);
                    min = CurAllMinBlind[(int)type];
                    max = CurAllMaxBlind[(int)type];
                    if (CurODDS != null)
                    {
                        odds = CurODDS[(int)type];
                    }
                }
                else
                {
                    min = CurAllMinBlind[0];
                    max = CurAllMaxBlind[0];
                    if (CurODDS != null)
                    {
                        odds = CurODDS[0];
                    }
                }
                m_FloatingBox.Show(pos, min, max, odds, isUp);
            }
        }
        void ProcessHistory(SC_SUBS_QUERY_HISTORY w)
        {
            if (this.CurRoomId != this.CurRoomId)
            {
                return;
            }

            // Even and big lists are copied only when present, and the ball history is always
            // passed on.
            var backdata = new StatisticData();
            if (w.bigBallList.evenLists != null)
                backdata.evenLst = w.bigBallList.evenLists;
            if (w.bigBallList.bigLists != null)
                backdata.bigLst = w.bigBallList.bigLists;
            backdata.historys = w.bigBallList.balls;
            mDataBaseScp.SetData(UIGame7DataBase.enDataPageType.Statistic, backdata);
        }
        /// <summary>
        /// Replaces the history page content with the returned rows, added from the last row to the
        /// first.
        /// </summary>
        void ProcessRowHistory(SC_SUBS_QUERY_ROW_HISTORY w)
        {
            mDataBaseScp.ClearData();
            if (w.his != null &&
                w.his.Length > 0)
            {
                for (int i = w.his.Length - 1; i >= 0; i--)
                {
                    var data = new HistoryData()
                    {
                        periode = w.his[i].periode + string.Empty,
                        type = w.his[i].type,
                        amount = w.his[i].amount,
                        balance = w.his[i].finalJetton,
                        roomId = w.his[i].historyUniqueId,
                        isAdd = true,
                    };
                    // The game label comes from the game id: 7 uses the table title for its room
                    // type, and 12 and 13 use their own titles. Any other id leaves the label
                    // unset.
                    if (w.his[i].gameId.Equals("7"))
                    {
                        data.game = TransformRoomType((enRoomType)w.his[i].roomType);
                    }
                    else if (w.his[i].gameId.Equals("12"))
                    {
                        data.game = LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_GAME12_TITLE);
                    }
                    else if (w.his[i].gameId.Equals("13"))
                    {
                        data.game = LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_GAME13_TITLE);
                    }
                    mDataBaseScp.SetData(UIGame7DataBase.enDataPageType.History, data);
                }
            }
        }
        /// <summary>
        /// Unknown room types give an empty title.
        /// </summary>
        string TransformRoomType(enRoomType type)
        {
            string title = string.Empty;
            switch (type)
            {
                case enRoomType.enRoomType_24ball:
                    title = LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_GAME7_LOBBY_TABLE_TITLE_24);
                    break;
                case enRoomType.enRoomType_36ball:
                    title = LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_GAME7_LOBBY_TABLE_TITLE_36);
                    break;
                case enRoomType.enRoomType_50ball:
                    title = LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_GAME7_LOBBY_TABLE_TITLE_50);
                    break;
            }
            return title;
        }
        /// <summary>
        /// A detail reply without bet lists is ignored.
        /// </summary>
        void ProcessHistoryDetail(SC_SUBS_QUERY_HISTORY_Detail w)
        {
            if(w.betLists == null)
            {
                return;
            }
            mHistoryDetail.Reflash(w.betLists, w.ball, w.gameId);
        }

        /// <summary>
        /// 请求单个详细账本信息
        /// </summary>
        /// <param name="gameId">游戏id，用于判断 投注类型，确认一个数字的不同类型下注不冲突</param>
        /// <param name="gameName">游戏名称</param>
        /// <param name="historyId">具体记录的Id</param>
        public void SendHistoryDetail(int gameId, string gameName, int historyId)
        {
            // The detail view is cleared with the game id and name before the request goes out, so
            // the reply fills a fresh view.
            mHistoryDetail.Clear(gameId, gameName);

            CS_SUBS_QUERY_HISTORY_DETAIL dummy = new CS_SUBS_QUERY_HISTORY_DETAIL();
            dummy.historyUniqueId = historyId;
            string json = JsonUtility.ToJson(dummy);
            UIManager.SendToServerCommonEvent(S2C_MSG_CMD.CMD_GAME_MESSAGE, CurGameId, 15, json);
        }
        /// <summary>
        /// Asks for confirmation first; HandleLeaveRequest runs only if the box reports a confirm.
        /// </summary>
        public void SendLeaveRequest()
        {
            mBoxInfoScp.OpenBox(
            LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_GAME7_BOX_TITLE_LEAVE),
            LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_GAME7_BOX_CONTENT_LEAVE),
            HandleLeaveRequest);
        }
        /// <summary>
        /// Sets up the loading page and requested game id, then sends the back-lobby command
        /// straight to the network.
        /// </summary>
        void HandleLeaveRequest()
        {
            LMMonoSingleton<GameManager>.GetInstance().SetLoadingPage(GameManager.EnumFunction.enFunc_NumbergamePage);
            LMMonoSingleton<GameManager>.GetInstance().ReqGameID = CurGameId;

            ClientProto.CS_CMD_ROOM_BACKLOBBY dummy = new ClientProto.CS_CMD_ROOM_BACKLOBBY();
            dummy.cmd = 32;
            string json = JsonUtility.ToJson(dummy);
            Network.SendDataToNetwork(json, false);
            
        }
        /// <summary>
        /// Only this account's leave reply is handled. A failed reply shows its reason, and a
        /// successful one updates the coin total unless jetton is -999999999 or lower.
        /// </summary>
        void ProcessLeaveGame(SC_SUBS_ROOM_BACKLOBBY w)
        {
            if (w.levelPlayerId.CompareTo(LMMonoSingleton<LoginManager>.GetInstance().mAccountBaseInfo.id) != 0)
            {
                return;
            }
            if (w.result)
            {
                if (w.jetton > -999999999)
                {
                    LMMonoSingleton<LoginManager>.GetInstance().SetAllCoin(w.jetton);
                }
                // The state switch and reason handling run only while the game state is current. A
                // reason of "0" or empty leaves the back reason empty; a numeric reason is turned
                // into title text, and any other text is stored as it is.
                if (CoreEntry.GetCurStateName() == "CStateGame")
                {
                    CoreEntry.ChangeState("CStateHome", false);
                    LMMonoSingleton<LobbyManager>.GetInstance().SetBackReason(string.Empty);
                    if (!string.IsNullOrEmpty(w.reason) && w.reason != "0")
                    {
                        int id = 0;
                        if(int.TryParse(w.reason,out id))
                        {
                            LMMonoSingleton<LobbyManager>.GetInstance().SetBackReason(GameManager.getTitleStr(w.reason));
                        }
                        else
                        {
                            LMMonoSingleton<LobbyManager>.GetInstance().SetBackReason(w.reason);
                        }
                    }
                    Debug.LogError("backReason444:" + LMMonoSingleton<LobbyManager>.GetInstance().GetBackReason() + ":");
                    /*
                     *  外部条件 
                     *  自身游戏最近状态 
                     *  设备状态
                     * 
                     *  情况 1 ： 外部横屏，直接改变自身状态
                     *  情况 2 ： 外部竖屏，自身情况 探查设备状态，一致情况 -》改变自身状态
                     *          不一致情况 -》 改变设备状态 ，直接改变自身状态
                     * 
                     */
                    if (LoginManager.IsVerticalMode == true)
                    {
                        // In vertical mode, a horizontal game scene sets pos mode true and may set
                        // landscape orientation; a vertical scene sets pos mode false and
                        // portrait.
                        if (mWhirlMgScp.GetCurScenceStatus() == enSceneStatus.HorizontalScreen)//当游戏转到竖屏
                        {
                            LMMonoSingleton<GameManager>.GetInstance().SetPosMode(true);
                            
                            if (Input.deviceOrientation != DeviceOrientation.Portrait ||
                            Input.deviceOrientation != DeviceOrientation.PortraitUpsideDown)
                            {
                                {Screen.orientation = ScreenOrientation.LandscapeLeft;}
                            }

                        }
                        else
                        {
                            LMMonoSingleton<GameManager>.GetInstance().SetPosMode(false);
                            Screen.orientation = ScreenOrientation.Portrait;
                        }
                    }
                }
            }
            else
            {
                ShowTips(w.reason, 2f);
            }
        }

        /// <summary>
        /// 按文本宽度缩放字号并匹配下划线
        /// </summary>
        public void AddXiahuaxian(Text text)
        {
            // Shrinks the font one step at a time until the preferred width fits the rect width.
            // For example, a 200-wide rect with text preferring 230 keeps shrinking until the
            // width is 200 or less. The child named image_underline is then sized to that width
            // and one unit high. Any exception, such as a missing child, is only logged.
            try
            {
                text.resizeTextForBestFit = false;
                float fWidthOld = text.rectTransform.sizeDelta.x;
                float fWidthNew = text.preferredWidth;
                while (fWidthOld < fWidthNew)
                {
                    text.fontSize--;
                    fWidthNew = text.preferredWidth;
                }
                RectTransform mImageFrame = text.transform.Find("image_underline") as RectTransform;
                mImageFrame.sizeDelta = new Vector2(fWidthNew, 1);//完成尺寸匹配
            }
            catch (Exception e)
            {
                Debug.LogError("add underline error.\n" + e.Message);
            }
        }
        /// <summary>
        /// Adds a confirmed bet to the table-wide total for its key and redraws that cell's total
        /// amount.
        /// </summary>
        void SaveTotalConfmFromOneBet(oneBet dummy)
        {
            int key = TransformBetTypeIndex((enOdds)dummy.betType, (int)dummy.betStart);
            if (mTotalCofmNumberDIc.ContainsKey(key))
            {
                mTotalCofmNumberDIc[key] += dummy.betCount;
            }
            else
            {
                mTotalCofmNumberDIc.Add(key, dummy.betCount);
            }
            // 是否颜色改变打到外侧
            mTableChipsScp.SetOneBet((int)key, (long)mTotalCofmNumberDIc[key], -1, -1, false);
        }
        /// <summary>
        /// Adds a bet to the pending or confirmed dictionary, adds confirmed bets to the table
        /// totals, and then checks the key's combined pending and confirmed amount against the
        /// limits of the bet's type. The cell is redrawn with the result of that check.
        /// </summary>
        void SaveBetDicFormOneBet(bool isUnconfirm, oneBet dummy)
        {
            Dictionary<int, long> tempDic = isUnconfirm ? mUnConfirmNumberDic : mConfirmBeNumberDic;
            int key = TransformBetTypeIndex((enOdds)dummy.betType, (int)dummy.betStart);
            
            // An unmapped bet (key -1) is not stored in the chosen dictionary.
            if (key != -1)
            {
                if (tempDic.ContainsKey(key))
                {
                    tempDic[key] += dummy.betCount;
                }
                else
                {
                    tempDic.Add(key, dummy.betCount);
                }
            }

            if(!isUnconfirm)
            {
                SaveTotalConfmFromOneBet(dummy);
            }

            // CurErrorOddsIndex reflects only this latest bet. It is set to the bet type and
            // cleared again if the combined amount fits: with limits 1000 to 50000, a lone 500
            // stays flagged, while 500 on top of 1500 clears it.
            bool isOutBlind = true;
            CurErrorOddsIndex = (int)dummy.betType;
            long currentChipNum = 0;
            if (mUnConfirmNumberDic.ContainsKey(key))
            {
                currentChipNum = currentChipNum + mUnConfirmNumberDic[key];
            }
            if (mConfirmBeNumberDic.ContainsKey(key))
            {
                currentChipNum = currentChipNum + mConfirmBeNumberDic[key];
            }
            if (CurAllMinBlind[(int)dummy.betType] <= currentChipNum
                && currentChipNum <= CurAllMaxBlind[(int)dummy.betType]
                )
            {
                isOutBlind = false;
                CurErrorOddsIndex = -1;
            }

            // Pending cells show the pending amount with the out-of-range flag, and confirmed
            // cells show the table total and own confirmed amount without it.
            if (isUnconfirm)
            {
                mTableChipsScp.SetOneBet((int)key, -1, mUnConfirmNumberDic[key], -1, isOutBlind);
            }
            else
            {
                mTableChipsScp.SetOneBet((int)key, mTotalCofmNumberDIc[key], -1, mConfirmBeNumberDic[key], false);
            }
        }

        /// <summary>
        /// Turns a (type, start) pair from a bet into a board key. Straight keys depend on the
        /// table kind, outside keys use fixed offsets plus a config lookup, and -1 means no key
        /// could be found.
        /// </summary>
        int TransformBetTypeIndex(enOdds type, int v)
        {
            /*   
            用户下注的时候，betLists这个位置的索引值对应以下范围的下注
 0    直选投注下注范围为0-36 
 1 *  红黑投注下注范围为60-61
 2 *  大小投注下注范围为62-63
 3 *  单双投注下注范围为64-65
 4 *  打筒投注下注范围为78-80 
 5 *  7-2两随机投注下注范围为66-68
 6 *  24位（50位）的头下注范围为73-77
 
 7     36位的大单下注范围为69-70
 8     24位的小单下注范围为71-72
             */
            int retVal = -1;
            int retORValue = -1;
            switch (type)//24 36 50都一样  数字不一样而已
            {
                // On T50 a start of 50 maps to key 0 and any other number maps to itself. On T24
                // and T36 the key is one less, so 17 becomes 16.
                case enOdds.enOdds_straightSingle:
                    retVal = (int)v;
                    if (CurTableType == enTableType.T50)
                    {
                        retVal = (int)v == 50 ? 0 : (int)v;
                    }
                    else
                    {
                        retVal = (int)v - 1;//50球时候不-1
                    }
                    break;
                // The key follows the config color of the number: red gives 60, black 61, and any
                // other color -1.
                case enOdds.enOdds_redBlack:
                    Color dummy = UIGame7Config.GetNumberColor(CurTableType, v);
                    if (dummy == Color.red)
                    {
                        retVal = 60;
                    }
                    else if (dummy == Color.black)
                    {
                        retVal = 61;
                    }
                    break;
                // Numbers up to the table's mid value give 62 and those above give 63. A mid of
                // zero or less yields -1.
                case enOdds.enOdds_smallBig:
                    int mid = UIGame7Config.GetTableMidNum(CurTableType);
                    if (mid > 0)
                    {
                        if (v <= mid)
                        {
                            retVal = 62;
                        }
                        else
                        {
                            retVal = 63;
                        }
                    }
                    break;
                case enOdds.enOdds_evenOdd:
                    if (v % 2 == 0)
                    {
                        retVal = 64;
                    }
                    else
                    {
                        retVal = 65;
                    }
                    break;
                // The dozen, 2-to-1 and head families add a config index to their base of 78, 66
                // or 73 and return -1 when the config has no index.
                case enOdds.enOdds_dozen:
                    retORValue = UIGame7Config.GetDozenOrHeadIndex(CurTableType, (int)v);
                    if (retORValue == -1)
                    {
                        return -1;
                    }
                    else
                    {
                        retVal = 78 + retORValue;
                    }
                    break;
                case enOdds.enOdds_2to1:
                    retORValue = UIGame7Config.Get2To1Index(CurTableType, (int)v);
                    if (retORValue == -1)
                    {
                        return -1;
                    }
                    else
                    {
                        retVal = 66 + retORValue;
                    }
                    break;
                case enOdds.enOdds_head:
                    retORValue = UIGame7Config.GetDozenOrHeadIndex(CurTableType, (int)v);
                    if (retORValue == -1)
                    {
                        return -1;
                    }
                    else
                    {
                        retVal = 73 + retORValue;
                    }
                    break;
                // The two combined families choose only by parity: even gives 69 or 71, odd gives
                // 70 or 72.
                case enOdds.enOdds_bigEvenOdd:
                    if (v % 2 == 0)
                    {
                        retVal = 69;
                    }
                    else
                    {
                        retVal = 70;
                    }
                    break;
                case enOdds.enOdds_smallEvenOdd:
                    if (v % 2 == 0)
                    {
                        retVal = 71;
                    }
                    else
                    {
                        retVal = 72;
                    }
                    break;
            }
            return retVal;
        }
        /// <summary>
        /// Reverse of TransformBetTypeIndex for outside keys 60 to 80. It returns the config start
        /// value and sets the type. Any other key, including single-number keys, returns 0 with
        /// straightSingle.
        /// </summary>
        int TransformTypeFromIndexType(out enOdds type, int index)
        {
            int v = 0;
            type = enOdds.enOdds_straightSingle;
            switch (index)
            {
                case 60:
                    v = UIGame7Config.BET_START_RED;
                    type = enOdds.enOdds_redBlack;
                    break;
                case 61:
                    v = UIGame7Config.BET_START_BLACK;
                    type = enOdds.enOdds_redBlack;
                    break;
                case 62:
                    v = UIGame7Config.BET_START_SMALL;
                    type = enOdds.enOdds_smallBig;
                    break;
                case 63:
                    v = CurTableType == enTableType.T50 ? UIGame7Config.BET_START_BIG_50 : UIGame7Config.BET_START_BIG_2436;
                    type = enOdds.enOdds_smallBig;
                    break;
                case 64:
                    v = UIGame7Config.BET_START_EVEN;
                    type = enOdds.enOdds_evenOdd;
                    break;
                case 65:
                    v = UIGame7Config.BET_START_ODD;
                    type = enOdds.enOdds_evenOdd;
                    break;
                case 66:
                    v = UIGame7Config.BET_START_TWOTOONE1;
                    type = enOdds.enOdds_2to1;
                    break;
                case 67:
                    v = UIGame7Config.BET_START_TWOTOONE2;
                    type = enOdds.enOdds_2to1;
                    break;
                case 68:
                    v = UIGame7Config.BET_START_TWOTOONE3;
                    type = enOdds.enOdds_2to1;
                    break;
                case 69:
                    v = CurTableType == enTableType.T50 ? UIGame7Config.BET_START_BIGEVEN_50 : UIGame7Config.BET_START_BIGEVEN_2436;
                    type = enOdds.enOdds_bigEvenOdd;
                    break;
                case 70:
                    v = CurTableType == enTableType.T50 ? UIGame7Config.BET_START_BIGODD_50 : UIGame7Config.BET_START_BIGODD_2436;
                    type = enOdds.enOdds_bigEvenOdd;
                    break;
                case 71:
                    v = UIGame7Config.BET_START_SMALLEVEN;
                    type = enOdds.enOdds_smallEvenOdd;
                    break;
                case 72:
                    v = UIGame7Config.BET_START_SMALLODD;
                    type = enOdds.enOdds_smallEvenOdd;
                    break;
                case 73:
                    v = UIGame7Config.BET_START_HEAD0;
                    type = enOdds.enOdds_head;
                    break;
                case 74:
                    v = UIGame7Config.BET_START_HEAD1;
                    type = enOdds.enOdds_head;
                    break;
                case 75:
                    v = UIGame7Config.BET_START_HEAD2;
                    type = enOdds.enOdds_head;
                    break;
                case 76:
                    v = UIGame7Config.BET_START_HEAD3;
                    type = enOdds.enOdds_head;
                    break;
                case 77:
                    v = UIGame7Config.BET_START_HEAD4;
                    type = enOdds.enOdds_head;
                    break;
                case 78:
                    v = UIGame7Config.BET_START_FIRSTTWELVE;
                    type = enOdds.enOdds_dozen;
                    break;
                case 79:
                    v = UIGame7Config.BET_START_SECONDTWELVE;
                    type = enOdds.enOdds_dozen;
                    break;
                case 80:
                    v = UIGame7Config.BET_START_THIRDTWELVE;
                    type = enOdds.enOdds_dozen;
                    break;
            }
            return v;
        }
        /// <summary>
        /// Color of a number on the current table; an unknown table kind gives blue.
        /// </summary>
        public Color GetNumberColor(int number)
        {
            switch (CurTableType)
            {
                case enTableType.T24:
                    return UIGame7Config.GetNumberColor(enTableType.T24, number);
                case enTableType.T36:
                    return UIGame7Config.GetNumberColor(enTableType.T36, number);
                case enTableType.T50:
                    return UIGame7Config.GetNumberColor(enTableType.T50, number);
                default:
                    return Color.blue;
            }
        }
        /// <summary>
        /// Runs MyStart only when the inspector flag asks for a local start.
        /// </summary>
        void Start()
        {
            if (m_NeedLocalStart)
            {
              MyStart();
            }
        }

        /// <summary>
        /// The newest awakened instance becomes Instance until OnDestroy clears it.
        /// </summary>
        private void Awake()
        {
            _instance = this;
           
        }
        private static UIGame7Root _instance = null;
        public static UIGame7Root Instance
        {
            get { return _instance; }
        }

        /// <summary>
        /// Escape toggles the leave box. Orientation changes come from the accelerometer on devices
        /// and from the Q and W keys in the Windows editor and player. Side effects run only when
        /// ChangeWhirl reports that the layout actually changed.
        /// </summary>
        private void Update()
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                if(mBoxInfoScp.IsOpen)
                {
                    mBoxInfoScp.CloseBox();
                }
                else
                {
                    mBoxInfoScp.OpenBox(
                        LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_GAME7_BOX_TITLE_LEAVE),
                        LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_GAME7_BOX_CONTENT_LEAVE),
                        HandleLeaveRequest);
                }
            }

            if (Application.platform != RuntimePlatform.WindowsEditor && Application.platform != RuntimePlatform.WindowsPlayer)
            {
                // A sideways tilt of at least 0.8 on x asks for the vertical scene. Data pages
                // close and pos mode becomes false.
                if (Input.acceleration.x >= 0.8f || Input.acceleration.x <= -0.8f)
                {
                    if (mWhirlMgScp.ChangeWhirl(enSceneStatus.VerticalScreen))
                    {
                        if (m_FloatingBox)
                            m_FloatingBox.Close();

                        LMMonoSingleton<GameManager>.GetInstance().SetPosMode(false);

                        mDataBaseScp.CloseAllPage();
                        mTableButtonsScp.ShowDataClickImg(string.Empty);
                    }
                }
                // A tilt of at least 0.8 on y asks for the horizontal scene. It is checked after
                // x, so when both exceed in one frame the horizontal request comes last.
                if (Input.acceleration.y >= 0.8f || Input.acceleration.y <= -0.8f)
                {
                    if (mWhirlMgScp.ChangeWhirl(enSceneStatus.HorizontalScreen))
                    {
                        if (m_FloatingBox)
                            m_FloatingBox.Close();

                        LMMonoSingleton<GameManager>.GetInstance().SetPosMode(true);
                        HandleSpecialOpen();
                    }
                }
            }
            else
            {
                if (Input.GetKeyDown(KeyCode.Q))
                {
                    if (mWhirlMgScp.ChangeWhirl(enSceneStatus.VerticalScreen))
                    {
                        if (m_FloatingBox)
                            m_FloatingBox.Close();

                        mDataBaseScp.CloseAllPage();
                        mTableButtonsScp.ShowDataClickImg(string.Empty);
                    }
                }
                else if (Input.GetKeyDown(KeyCode.W))
                {
                    if (mWhirlMgScp.ChangeWhirl(enSceneStatus.HorizontalScreen))
                    {
                        if (m_FloatingBox)
                            m_FloatingBox.Close();

                        HandleSpecialOpen();
                    }
                }
            }

        }
        /// <summary>
        /// Marks the payout button only when the special open of the payout page succeeded.
        /// </summary>
        void HandleSpecialOpen()
        {
            if (mDataBaseScp.SpecialOpen(UIGame7DataBase.enDataPageType.Payout))
            {
                mTableButtonsScp.ShowDataClickImg("赔率");
            }
        }
        /// <summary>
        /// Lights up every board key the ball wins, with short pauses between steps, and records
        /// each key in mWinGameBetDIc. A ball above the table's maximum index only waits one frame.
        /// </summary>
        IEnumerator SetHightLight(int ball)
        {
            if (ball > UIGame7Config.GetMaxIndex(CurTableType))
            {
                yield return null;
            }
            else
            {
                // On T50 ball 50 sits on key 0, so it is renumbered before any key or parity is
                // computed.
                if (CurTableType == enTableType.T50 && ball == 50)//特殊处理
                {
                    ball = 0;
                }
                //数字
                mTableChipsScp.SetValueHighLight(CurTableType == enTableType.T50 ? ball : ball - 1);
                yield return new WaitForSeconds(0.1f);
                // Straight keys use the same offset as TransformBetTypeIndex: the ball itself on
                // T50 and one less elsewhere.
                mWinGameBetDIc.Add(CurTableType == enTableType.T50 ? ball : ball - 1);

                int key = 0;
                //红色或黑色
                if (CurTableType != enTableType.T50)
                {
                    Color tempColor = UIGame7Config.GetNumberColor(CurTableType, ball);
                    key = tempColor == Color.black ? 61 : 60;
                    mTableChipsScp.SetValueHighLight(key);
                    mWinGameBetDIc.Add(key);
                    yield return new WaitForSeconds(0f);
                }
                //大小
                key = ball <= UIGame7Config.GetTableMidNum(CurTableType) ? 62 : 63;
                mTableChipsScp.SetValueHighLight(key);
                mWinGameBetDIc.Add(key);
                yield return new WaitForSeconds(0.1f);
                //单双
                key = ball % 2 == 0 ? 64 : 65;
                mTableChipsScp.SetValueHighLight(key);
                mWinGameBetDIc.Add(key);
                yield return new WaitForSeconds(0);

                if (CurTableType != enTableType.T50)
                {
                    //2比1
                    key = 66 + UIGame7Config.Get2To1Index(CurTableType, ball);
                    mTableChipsScp.SetValueHighLight(key);
                    mWinGameBetDIc.Add(key);
                    yield return new WaitForSeconds(0);
                }
                else
                {
                    //头
                    int temp = ball == 50 ? 0 : ball;
                    // The head key is 73 plus the tens digit: ball 37 lights 76 and ball 0 lights
                    // 73.
                    key = 73 + (temp / 10);
                    mTableChipsScp.SetValueHighLight(key);
                    mWinGameBetDIc.Add(key);
                    yield return new WaitForSeconds(0);
                }
                //打筒
                if (CurTableType == enTableType.T36)
                {
                    // Only T36 has dozens highlighted; T24 and T50 skip this step.
                    key = 78 + (UIGame7Config.GetDozenOrHeadIndex(CurTableType, ball));
                    mTableChipsScp.SetValueHighLight(key);
                    mWinGameBetDIc.Add(key);
                    yield return new WaitForSeconds(0.1f);
                }

                // The combined big/small and even/odd key is skipped on T36. With a mid of 25,
                // ball 37 would light 70 and ball 12 would light 71.
                if (CurTableType != enTableType.T36)
                {
                    //大小单双
                    if (ball > UIGame7Config.GetTableMidNum(CurTableType))
                    {
                        key = ball % 2 == 0 ? 69 : 70;
                    }
                    else
                    {
                        key = ball % 2 == 0 ? 71 : 72;
                    }
                    mTableChipsScp.SetValueHighLight(key);
                    mWinGameBetDIc.Add(key);
                    yield return new WaitForSeconds(0);
                }
            }

            // Clearing the handle when the coroutine finishes lets later stops skip a coroutine
            // that has already ended.
            ShanshuoCor = null;
        }
    }
}
