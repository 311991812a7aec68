using UnityEngine;
using UnityEngine.UI;

namespace Game17New
{
    // The texts of the new five-dragon root: bet, lines, win, pools, free games, periode, room and the history text.
    internal sealed class UIGame17NewText : MonoBehaviour
    {
        [SerializeField] private Text m_BetText;
        [SerializeField] private Text m_BetTextV;
        [SerializeField] private Text m_BetPerLineText;
        [SerializeField] private Text m_LineText;
        [SerializeField] private Text m_WinText;
        [SerializeField] private Text m_WinTextV;
        [SerializeField] private Text m_LianhuaText;
        [SerializeField] private Text m_FreeTimesText;
        [SerializeField] private Text m_SelectDragonTimesText;
        [SerializeField] private Text m_PeriodeText;
        [SerializeField] private Text m_PeriodeTextV;
        [SerializeField] private Text m_RoomText;
        [SerializeField] private Text m_HistoryText;
        [SerializeField] private UIGame17NewImageNumberText[] m_PoolTexts;   // Grand, Major, Minor, Mini
        [SerializeField] private UIGame17NewImageNumberText[] m_PoolTextsV;

        /// <summary>
        /// Each SetPools call replaces this array instead of filling it. A reference taken earlier
        /// keeps the old values.
        /// </summary>
        internal long[] Pools = new long[4];

        // Clear the shown win.
        internal void ClearWin()
        {
            // Clears both the plain win text and the V win text.
            SetWin(0L);
            SetWinV(0L);
        }

        internal void SetBetPerLine(float betCount, int lineCount)
        {
            m_BetPerLineText.text = Game17NewUIUtil.ToUnitAmount(betCount).ToString();
        }

        internal void SetBet(long bet)
        {
            m_BetText.text = bet.ToString();
        }

        internal void SetBetV(long bet)
        {
            m_BetTextV.text = bet.ToString();
        }

        internal void SetWin(long win)
        {
            m_WinText.text = win.ToString();
        }

        internal void SetWinV(long win)
        {
            m_WinTextV.text = win.ToString();
        }

        internal void SetLianhuaValue(int number)
        {
            // Zero or negative shows nothing instead of "0".
            m_LianhuaText.text = number > 0 ? number.ToString() : string.Empty;
        }

        internal void SetFreeTimes(int curTimes, int totalTimes)
        {
            // Shown as current over total, for example "3/10".
            m_FreeTimesText.text = curTimes + "/" + totalTimes;
        }

        internal void SetSelectDragonTimes(int times)
        {
            m_SelectDragonTimesText.text = times.ToString();
        }

        internal void SetLines(int lines)
        {
            m_LineText.text = lines.ToString();
        }

        internal void SetPools(long grand, long major, long minor, long mini, bool flag)
        {
            // The plain and V setters share Pools, so the last call decides its contents.
            Pools = new long[] { grand, major, minor, mini };
            SetPools(m_PoolTexts);
        }

        internal void SetPoolsV(long grand, long major, long minor, long mini, bool flag)
        {
            Pools = new long[] { grand, major, minor, mini };
            SetPools(m_PoolTextsV);
        }

        private void SetPools(UIGame17NewImageNumberText[] texts)
        {
            if (texts == null)
            {
                return;
            }
            // Stops at the shorter array: three texts show only Grand, Major and Minor.
            for (int i = 0; i < texts.Length && i < Pools.Length; i++)
            {
                texts[i].text = Pools[i].ToString();
            }
        }

        internal void SetPeriode(string periode)
        {
            m_PeriodeText.text = periode;
        }

        internal void SetPeriodeV(string periode)
        {
            m_PeriodeTextV.text = periode;
        }

        internal void SetRoom(string roomId)
        {
            m_RoomText.text = roomId;
        }

        internal void SetHistory(string history)
        {
            m_HistoryText.text = history;
        }
    }
}
