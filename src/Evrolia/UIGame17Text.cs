/*
 * Writes the five-dragon room's labels. Amounts are formatted by StringUtils.FormatBalanceStr;
 * strings are shown as given. Each setter writes only its own label and keeps no state, so they
 * can be called in any order.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Evrolia
{
    // The texts of the five-dragon root (game 17): win, bet, periode, pools, lotus value, history and the broadcast value.
    internal sealed class UIGame17Text : MonoBehaviour
    {
        [SerializeField] private Text m_WinText;
        [SerializeField] private Text m_BetText;
        [SerializeField] private Text m_PeriodeText;
        /// <summary>
        /// A second periode label, written only by SetPeriodeV and never by SetPeriode.
        /// </summary>
        [SerializeField] private Text m_PeriodeTextV;
        [SerializeField] private Text m_HistoryText;
        [SerializeField] private Text m_LianhuaText;
        [SerializeField] private Text m_BroadcastText;
        [SerializeField] private Text[] m_PoolTexts;    // Grand, Major, Minor, Mini

        internal void SetWinMoney(long win)
        {
            m_WinText.text = StringUtils.FormatBalanceStr(win);
        }

        internal void SetBet(long bet)
        {
            m_BetText.text = StringUtils.FormatBalanceStr(bet);
        }

        internal void SetPeriode(string periode)
        {
            m_PeriodeText.text = periode;
        }

        internal void SetPeriodeV(string periode)
        {
            m_PeriodeTextV.text = periode;
        }

        internal void SetHistory(string history)
        {
            m_HistoryText.text = history;
        }

        internal void SetPools(long grand, long major, long minor, long mini)
        {
            long[] pools = { grand, major, minor, mini };
            // Pools fill the texts in order Grand, Major, Minor, Mini. Texts beyond four keep what
            // they had, and with fewer texts the remaining pools are not shown.
            for (int i = 0; m_PoolTexts != null && i < m_PoolTexts.Length && i < pools.Length; i++)
            {
                m_PoolTexts[i].text = StringUtils.FormatBalanceStr(pools[i]);
            }
        }

        internal void SetLianhuaValue(int value)
        {
            // Zero or below clears the label, e.g. 0 shows nothing and 5 shows "5".
            m_LianhuaText.text = value > 0 ? value.ToString() : string.Empty;
        }

        internal void SetBroadcastValue(string value)
        {
            m_BroadcastText.text = value;
        }
    }
}
