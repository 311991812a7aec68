using RouletteProto;
using UnityEngine;
using UnityEngine.UI;

namespace Game12
{
    /// <summary>
    /// The roulette 0-36 table (game 12): the room's chip values and their buttons for the chip in hand, bets on the
    /// table's spots (drawn when the server takes them), the confirm and home buttons, the rounds' game messages (7 bets
    /// open: the cloth tilts in and takes bets, 8 closed, 10 the ball's spot lit, 13 a bet refused) and the logic
    /// sequence the heartbeat reports.
    /// </summary>
    public class UIGame12Root : MonoBehaviour
    {
        /// <summary>
        /// Set in Awake, and cleared on destroy only if another root hasn't taken its place.
        /// </summary>
        private static UIGame12Root sInstance;

        [SerializeField]
        private UIGame12TableChips mTableChips;

        // a button per chip value of the room
        [SerializeField]
        private Button[] mChipButtons;

        [SerializeField]
        private Button mConfirmButton;

        [SerializeField]
        private Button mHomeButton;

        // the spots of the bets sent and not yet answered, in order
        private System.Collections.Generic.Queue<int> mSentSpots = new System.Collections.Generic.Queue<int>();

        /// <summary>
        /// The same list registers and unregisters, and holds every subcommand OnGameMessage
        /// handles.
        /// </summary>
        private static readonly int[] HANDLED_SUBCMDS = { 1, 7, 8, 10, 13 };

        private long[] mChipValues;

        private long mCurChip;

        /// <summary>
        /// One total per spot, 0-45 as SendBet numbers them, emptied at each game start.
        /// </summary>
        private long[] mSpotBets = new long[46];

        private int mLogicSeq;

        public static UIGame12Root GetInstance()
        {
            return sInstance;
        }

        public int GetLogicSeq()
        {
            return mLogicSeq;
        }

        /// <summary>
        /// The chip values of the room (null before the room is known).
        /// </summary>
        public long[] GetChipValues()
        {
            return mChipValues;
        }

        /// <summary>
        /// The chip in hand.
        /// </summary>
        public long GetCurChip()
        {
            return mCurChip;
        }

        private void Awake()
        {
            sInstance = this;
            mTableChips.Init();
            for (int i = 0; i < HANDLED_SUBCMDS.Length; i++)
            {
                Network.RegisterGameMsgReceiver("12", HANDLED_SUBCMDS[i], OnGameMessage);
            }
            for (int i = 0; i < mChipButtons.Length; i++)
            {
                int chip = i;
                // Before the room's values come, or for a button past them, the chip in hand stays
                // as it was.
                mChipButtons[i].onClick.AddListener(() => mCurChip = mChipValues != null && chip < mChipValues.Length ? mChipValues[chip] : mCurChip);
            }
            // The confirm carries an empty JSON body.
            mConfirmButton.onClick.AddListener(() => UIManager.SendToServerCommonEvent(S2C_MSG_CMD.CMD_GAME_MESSAGE, "12", (int)SUB_CMD.CMD_SUBS_SEND_BET_CONFIRM, "{}"));
            mHomeButton.onClick.AddListener(LMMonoSingleton<LobbyManager>.GetInstance().BackLobby);
        }

        private void Start()
        {
            ClientProto.SC_CMD_ROOM_ENTER_body body = LMMonoSingleton<LobbyManager>.GetInstance().GetRoomEnterBody();
            if (body != null && body.roomInfo != null && !string.IsNullOrEmpty(body.roomInfo.fixRoomPrivate))
            {
                RouletteProto.PveRoomRouletteInfo info = JsonUtility.FromJson<RouletteProto.PveRoomRouletteInfo>(body.roomInfo.fixRoomPrivate);
                // Values are taken only when the room lists at least one; the first becomes the
                // chip in hand.
                if (info != null && info.blindShow != null && info.blindShow.Length > 0)
                {
                    mChipValues = info.blindShow;
                    mCurChip = info.blindShow[0];
                    if (info.gameStatus != null)
                    {
                        mLogicSeq = info.gameStatus.logicSeq;
                    }
                }
            }
            // Input is on even without values; mCurChip is then 0 and SendBet sends nothing.
            mTableChips.EnableTableInput();
        }

        private void OnDestroy()
        {
            for (int i = 0; i < HANDLED_SUBCMDS.Length; i++)
            {
                Network.UnregisterGameMsgReceiver("12", HANDLED_SUBCMDS[i], OnGameMessage);
            }
            if (sInstance == this)
            {
                sInstance = null;
            }
        }

        private void OnGameMessage(SocketPackage msg)
        {
            ClientProto.SC_CMD_GAME_MESSAGE head = msg.Parse<ClientProto.SC_CMD_GAME_MESSAGE>();
            string data = head.body != null ? head.body.privatedata : null;
            switch ((SUB_CMD)head.subcmd)
            {
                case SUB_CMD.CMD_SUBS_SEND_BET:
                    // Answers are matched to bets in the order the bets were sent.
                    int spot = mSentSpots.Dequeue();
                    // Bets add up: two bets of 100 on one spot show 200.
                    mSpotBets[spot] += JsonUtility.FromJson<SC_SUBS_SEND_BET>(data).bet.betCount;
                    mTableChips.SetSpotBet(spot, mSpotBets[spot], 0, 0);
                    break;
                case SUB_CMD.CMD_BET_ERROR:
                    // a bet refused stays off the table (a confirm refused has no spot)
                    if (mSentSpots.Count > 0)
                    {
                        mSentSpots.Dequeue();
                    }
                    GameObject tips = UIManager.OpenPage(UIManager.S_BIRDS_PARTY_RULE, false);
                    tips.GetComponent<UITipsPage>().OpenTipsPage(JsonUtility.FromJson<SC_SUBS_BET_ERROR>(data).errorMsg, 2f);
                    break;
                case SUB_CMD.CMD_SUBS_GAME_START:
                    // A fresh array of the same length, 46, clears every total.
                    mSpotBets = new long[mSpotBets.Length];
                    mTableChips.ClearChips();
                    mTableChips.HideWinHighLight();
                    mTableChips.ezm();
                    // Chips and highlight are cleared before the cloth tilts in and takes bets.
                    mTableChips.SetTableTilt(true, true);
                    break;
                case SUB_CMD.CMD_SUBS_GAME_STOP:
                    mTableChips.DisableTableInput();
                    mTableChips.SetTableTilt(false, true);
                    break;
                case SUB_CMD.CMD_SUBS_GAME_RESULET:
                    int ball = JsonUtility.FromJson<SC_SUBS_GAME_RESULET>(data).ball;
                    mTableChips.StopBet();
                    // Ball 0 lights spot 39, and balls 1-36 light spots 0-35, so ball 17 lights
                    // spot 16.
                    mTableChips.ShowWinSpot(ball == 0 ? 39 : ball - 1);
                    break;
            }
        }

        /// <summary>
        /// Bets the chip in hand on a spot of the table (0-35: the numbers 1-36, 36-38: the dozens, 39: zero,
        /// 40: odd, 41: red, 42: black, 43: even, 44: low, 45: high); the server's answer shows it there.
        /// </summary>
        public void SendBet(int spot)
        {
            if (mCurChip <= 0 || spot < 0 || spot >= mSpotBets.Length)
            {
                return;
            }
            CS_SUBS_SEND_BET bet = new CS_SUBS_SEND_BET();
            bet.betCount = mCurChip;
            // E.g. spot 37 is dozen 1, 40 odd (1), 43 even (0), 41 red (0), 42 black (1), 44 low
            // (0), 45 high (1).
            if (spot <= 35)
            {
                bet.betType = RouletteProto.enOdds.enOdds_straightSingle;
                bet.betStart = spot + 1;
            }
            else if (spot <= 38)
            {
                bet.betType = RouletteProto.enOdds.enOdds_dozen;
                bet.betStart = spot - 36;
            }
            else if (spot == 39)
            {
                bet.betType = RouletteProto.enOdds.enOdds_straightSingle;
                bet.betStart = 0;
            }
            else if (spot == 40 || spot == 43)
            {
                bet.betType = RouletteProto.enOdds.enOdds_evenOdd;
                bet.betStart = spot == 40 ? 1 : 0;
            }
            else if (spot == 41 || spot == 42)
            {
                bet.betType = RouletteProto.enOdds.enOdds_redBlack;
                bet.betStart = spot - 41;
            }
            else
            {
                bet.betType = RouletteProto.enOdds.enOdds_smallBig;
                bet.betStart = spot - 44;
            }
            // Queued before sending, so the spot is waiting when the answer comes.
            mSentSpots.Enqueue(spot);
            UIManager.SendToServerCommonEvent(S2C_MSG_CMD.CMD_GAME_MESSAGE, "12", (int)RouletteProto.SUB_CMD.CMD_SUBS_SEND_BET, JsonUtility.ToJson(bet));
        }
    }
}
