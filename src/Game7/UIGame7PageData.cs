namespace Game7
{
    /// <summary>Payout (odds "1 : x") or limit (min, max) of each kind of bet: two values each.</summary>
    public class PayoutData
    {
        /// <summary>
        /// Each field is read as a pair, [0] then [1]. A null field, another length or a zero
        /// second value leaves that row out.
        /// </summary>
        public float[] straight;
        public float[] redblack;
        public float[] smallbig;
        public float[] evenodd;
        public float[] dozen;
        public float[] head;
        public float[] evenoddbig;
        public float[] evenoddsmall;
    }

    /// <summary>One row of the bet history; isAdd false clears the rows before it.</summary>
    public class HistoryData
    {
        public string game;
        public string periode;
        public string type;
        public long amount;
        public long balance;
        public int roomId;
        public bool isAdd;
    }

    /// <summary>The last balls drawn, with the even/odd and small/big counts (null: those of UIGame7Root.BigballList).</summary>
    public class StatisticData
    {
        public int[] historys;
        public int[] evenLst;
        public int[] bigLst;
    }
}
