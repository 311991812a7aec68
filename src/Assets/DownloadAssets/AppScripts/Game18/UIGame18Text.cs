/*
 * Writes game values into optional Text fields, and every setter goes through SetText, which skips
 * any field left unassigned in the inspector. Amounts are formatted by
 * StringUtils.FormatBalanceStr, while counts and the bet use plain ToString. The one-spin win goes
 * to its own image number text.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Game18
{
    // Game 18's texts: periode, room, total bet, win, free times, bet and lines, the win history.
    internal sealed class UIGame18Text : MonoBehaviour
    {
        [SerializeField] private Text m_PeriodeText;
        [SerializeField] private Text m_RoomIdText;
        [SerializeField] private Text m_WinTypeText;
        [SerializeField] private Text m_TotalBetText;
        [SerializeField] private Text m_WinText;
        [SerializeField] private UIGame18ImageNumberText m_OneWinText;
        [SerializeField] private Text m_FreeTimesText;
        [SerializeField] private Text m_BetText;
        [SerializeField] private Text m_LineText;
        [SerializeField] private Text m_HistoryText;

        // Hides the win of the last spin.
        internal void HideOneWin()
        {
            if (m_OneWinText != null)
            {
                m_OneWinText.gameObject.SetActive(false);
            }
        }

        internal void SetPeriode(string periode)
        {
            SetText(m_PeriodeText, periode);
        }

        internal void SetRoomId(string roomId)
        {
            SetText(m_RoomIdText, roomId);
        }

        // The win type shown (1: the common game).
        internal void SetWinType(int winType)
        {
            SetText(m_WinTypeText, winType.ToString());
        }

        internal void SetTotalBet(long totalBet)
        {
            SetText(m_TotalBetText, StringUtils.FormatBalanceStr(totalBet));
        }

        internal void SetWinMoney(long win)
        {
            SetText(m_WinText, StringUtils.FormatBalanceStr(win));
        }

        // The win of one spin (hidden when show is true: the free games start from nothing).
        internal void ShowOneWin(long win, float delay, bool hide)
        {
            if (m_OneWinText != null)
            {
                // Shown only when hide is false and the win is positive; the text is still written
                // while hidden, so it is ready when shown again.
                m_OneWinText.gameObject.SetActive(!hide && win > 0);
                m_OneWinText.text = win.ToString();
            }
            // The same test gates the main win text, so a zero or hidden win leaves the previous
            // amount there.
            if (!hide && win > 0)
            {
                SetWinMoney(win);
            }
        }

        internal void SetFreeTimes(int curFreeTimes, int totalFreeTimes)
        {
            // E.g. 3 and 10 show as "3/10".
            SetText(m_FreeTimesText, curFreeTimes + "/" + totalFreeTimes);
        }

        internal void SetBetAndLine(float bet, int lines)
        {
            SetText(m_BetText, bet.ToString());
            SetText(m_LineText, lines.ToString());
        }

        internal void SetHistory(string history)
        {
            SetText(m_HistoryText, history);
        }

        /// <summary>
        /// The null check lets one prefab leave any of these labels out.
        /// </summary>
        private static void SetText(Text text, string value)
        {
            if (text != null)
            {
                text.text = value;
            }
        }
    }
}
