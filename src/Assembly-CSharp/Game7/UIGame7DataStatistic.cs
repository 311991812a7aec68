/*
 * Fills the statistics page in both layouts at once. Each ball drawn is cloned from that layout's
 * prefab into its content and coloured by table type, and the even/odd and small/big shares go to
 * both pairs of texts. Data comes from the argument or, when that is not a StatisticData, from the
 * root's ball history. Counts made from the history are replaced by server totals when those
 * totals are present.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Game7
{
    /// <summary>
    /// The statistics page: the last balls drawn (coloured as on the table) and the share of even/odd and small/big.
    /// </summary>
    public class UIGame7DataStatistic : UIGame7DataBase
    {
        [SerializeField]
        private GameObject mContentH;
        [SerializeField]
        private GameObject mContentV;
        [SerializeField]
        private GameObject mItemPrefabH;
        [SerializeField]
        private GameObject mItemPrefabV;
        [SerializeField]
        private Text mEvenOddTextH;
        [SerializeField]
        private Text mEvenOddTextV;
        [SerializeField]
        private Text mSmallBigTextH;
        [SerializeField]
        private Text mSmallBigTextV;

        public void Init()
        {
            // Init empties both lists and all four texts, so a page shown before data arrives is
            // blank.
            ClearAllChild();
            mEvenOddTextH.text = string.Empty;
            mEvenOddTextV.text = string.Empty;
            mSmallBigTextH.text = string.Empty;
            mSmallBigTextV.text = string.Empty;
        }

        public void SetData(object value)
        {
            // A null or any other type falls back to UIGame7Root's BigballList; with no root or no
            // list the page is drawn empty with shares of 0% : 0%.
            StatisticData data = value as StatisticData;
            if (data == null)
            {
                data = new StatisticData();
                RouletteProto.historyBallLists list = UIGame7Root.Instance != null ? UIGame7Root.Instance.BigballList : null;
                if (list != null)
                {
                    data.historys = list.balls;
                    data.evenLst = list.evenLists;
                    data.bigLst = list.bigLists;
                }
            }
            // Without a root, T50 is assumed for the middle number, the 50-to-0 rule and the
            // colours.
            enTableType table = UIGame7Root.Instance != null ? UIGame7Root.Instance.CurTableType : enTableType.T50;
            int mid = UIGame7Config.GetTableMidNum(table);
            int even = 0, odd = 0, small = 0, big = 0;
            ClearAllChild();
            if (data.historys != null)
            {
                foreach (int one in data.historys)
                {
                    // On a T50 table a ball 50 is counted and shown as 0, so it counts as even.
                    int ball = table == enTableType.T50 && one == 50 ? 0 : one;
                    if (ball % 2 == 0) even++; else odd++;
                    // The middle number itself counts as small: with mid 25, ball 25 is small and
                    // 26 is big.
                    if (ball <= mid) small++; else big++;
                    WriteBall(mContentH, mItemPrefabH, ball, table);
                    WriteBall(mContentV, mItemPrefabV, ball, table);
                }
            }
            // Server totals replace the counts just made from the history, but only when the list
            // has exactly two entries; a list of any other length leaves the local counts.
            if (data.evenLst != null && data.evenLst.Length == 2)
            {
                even = data.evenLst[0];
                odd = data.evenLst[1];
            }
            if (data.bigLst != null && data.bigLst.Length == 2)
            {
                small = data.bigLst[0];
                big = data.bigLst[1];
            }
            string evenOdd = Percent(even, even + odd) + " : " + Percent(odd, even + odd);
            string smallBig = Percent(small, small + big) + " : " + Percent(big, small + big);
            mEvenOddTextH.text = evenOdd;
            mEvenOddTextV.text = evenOdd;
            mSmallBigTextH.text = smallBig;
            mSmallBigTextV.text = smallBig;
        }

        private static string Percent(int count, int total)
        {
            // Integer percent, rounded down: 1 of 3 gives 33% and 2 of 3 gives 66%, so the two
            // sides can sum below 100. A zero total gives 0% instead of dividing by zero.
            return (total == 0 ? 0 : count * 100 / total) + "%";
        }

        private void WriteBall(GameObject content, GameObject prefab, int ball, enTableType table)
        {
            GameObject item = GameObject.Instantiate(prefab, content.transform);
            // Activated so the clone shows even when the prefab is kept inactive.
            item.SetActive(true);
            Text text = item.GetComponentInChildren<Text>();
            if (text != null)
            {
                text.text = ball.ToString();
                text.color = UIGame7Config.GetNumberColor(table, ball);
            }
        }

        private void ClearAllChild()
        {
            // Destroy takes effect only at the end of the frame, so childCount does not shrink
            // inside the loop and every old child is reached before the new balls are added.
            for (int i = 0; i < mContentH.transform.childCount; i++)
            {
                GameObject.Destroy(mContentH.transform.GetChild(i).gameObject);
            }
            for (int i = 0; i < mContentV.transform.childCount; i++)
            {
                GameObject.Destroy(mContentV.transform.GetChild(i).gameObject);
            }
        }
    }
}
