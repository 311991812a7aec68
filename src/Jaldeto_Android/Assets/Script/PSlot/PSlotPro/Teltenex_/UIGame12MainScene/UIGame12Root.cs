using UnityEngine;

namespace Game12
{
    /// <summary>
    /// The roulette 0-36 table (game 12): the room's chip values, the chip in hand, bets on the table's spots and
    /// the logic sequence the heartbeat reports.
    /// </summary>
    public class UIGame12Root : MonoBehaviour
    {
        private static UIGame12Root sInstance;

        [SerializeField]
        private UIGame12TableChips mTableChips;

        private long[] mChipValues;

        private long mCurChip;

        private long[] mSpotBets = new long[46];

        private int mLogicSeq;

        public static UIGame12Root eug()
        {
            return sInstance;
        }

        public int evo()
        {
            return mLogicSeq;
        }

        /// <summary>
        /// The chip values of the room (null before the room is known).
        /// </summary>
        public long[] euw()
        {
            return mChipValues;
        }

        /// <summary>
        /// The chip in hand.
        /// </summary>
        public long eum()
        {
            return mCurChip;
        }

        private void Awake()
        {
            sInstance = this;
        }

        private void Start()
        {
            ClientProto.SC_CMD_ROOM_ENTER_body body = LMMonoSingleton<LobbyManager>.GetInstance().GetRoomEnterBody();
            if (body != null && body.roomInfo != null && !string.IsNullOrEmpty(body.roomInfo.fixRoomPrivate))
            {
                RouletteProto.PveRoomRouletteInfo info = JsonUtility.FromJson<RouletteProto.PveRoomRouletteInfo>(body.roomInfo.fixRoomPrivate);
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
            mTableChips.Init();
            mTableChips.baot();
        }

        private void OnDestroy()
        {
            if (sInstance == this)
            {
                sInstance = null;
            }
        }

        /// <summary>
        /// Bets the chip in hand on a spot of the table (0-35: the numbers 1-36, 36-38: the dozens, 39: zero,
        /// 40: odd, 41: red, 42: black, 43: even, 44: low, 45: high) and shows it there.
        /// </summary>
        public void ewn(int spot)
        {
            if (mCurChip <= 0 || spot < 0 || spot >= mSpotBets.Length)
            {
                return;
            }
            RouletteProto.CS_SUBS_SEND_BET bet = new RouletteProto.CS_SUBS_SEND_BET();
            bet.betCount = mCurChip;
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
            UIManager.SendToServerCommonEvent(S2C_MSG_CMD.CMD_GAME_MESSAGE, "12", (int)RouletteProto.SUB_CMD.CMD_SUBS_SEND_BET, JsonUtility.ToJson(bet));
            mSpotBets[spot] += mCurChip;
            mTableChips.baoq(spot, mSpotBets[spot], 0, 0);
        }
    }
}
