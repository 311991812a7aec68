/*
 * Writes game values into the text labels, skipping any label that is not assigned. It remembers
 * the periode, the room id and the current win so other code can read them back. Money amounts go
 * through the shared balance formatter, while bet and line count use plain ToString. ShowWinMoney
 * either replaces the win or adds to the stored one, and both paths store the new total through
 * SetWinMoney.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Game19
{
    // Game 19's texts: periode, room, bet and lines, cost, win, the odds and the win lines' description.
    internal sealed class UIGame19Text : MonoBehaviour
    {
        [SerializeField] private Text m_PeriodeText;
        [SerializeField] private Text m_RoomIdText;
        [SerializeField] private Text m_BetText;
        [SerializeField] private Text m_LineText;
        [SerializeField] private Text m_CostCoinText;
        [SerializeField] private Text m_WinMoneyText;
        [SerializeField] private Text[] m_OddsTexts;
        [SerializeField] private Text m_WinLinesIntroText;
        [SerializeField] private GameObject m_ExpAddTimerObj;

        /// <summary>
        /// The total behind the win label; WinMoney and the keep option of ShowWinMoney both read
        /// it.
        /// </summary>
        private long _winMoney;

        internal long WinMoney
        {
            get { return _winMoney; }
        }

        internal string Periode { get; private set; }
        internal string RoomId { get; private set; }

        internal void SetPeriode(string periode)
        {
            Periode = periode;
            SetText(m_PeriodeText, periode);
        }

        internal void SetRoomId(string roomId)
        {
            RoomId = roomId;
            SetText(m_RoomIdText, roomId);
        }

        internal void SetBetAndLine(float bet, int lines)
        {
            // bet is a float, so ToString uses the current culture's number format.
            SetText(m_BetText, bet.ToString());
            SetLineCount(lines);
        }

        internal void SetLineCount(int lines)
        {
            SetText(m_LineText, lines.ToString());
        }

        internal void SetCostCoin(long cost)
        {
            SetText(m_CostCoinText, StringUtils.FormatBalanceStr(cost));
        }

        internal void SetWinMoney(long win)
        {
            _winMoney = win;
            SetText(m_WinMoneyText, StringUtils.FormatBalanceStr(win));
        }

        // The win counts up after a delay (or shows at once).
        internal void ShowWinMoney(long win, float delay, bool keep)
        {
            // Example: after SetWinMoney(500), ShowWinMoney(200, d, true) shows 700 and
            // ShowWinMoney(200, d, false) shows 200.
            SetWinMoney(keep ? _winMoney + win : win);
        }

        internal void SetGameOdds(SuperDragonProto.GameOddsUnit[] odds)
        {
            if (m_OddsTexts == null || odds == null)
            {
                return;
            }
            for (int i = 0; i < m_OddsTexts.Length && i < odds.Length; i++)
            {
                // Each label reads "x" followed by the odds value, paired by position up to the
                // shorter array.
                SetText(m_OddsTexts[i], "x" + odds[i].odds);
            }
        }

        internal void SetWinLinesIntro(string intro)
        {
            SetText(m_WinLinesIntroText, intro);
        }

        // The "win added" effect goes.
        internal void DestoryExpAddTimerObj()
        {
            // The object is hidden, not destroyed, so it can be shown again.
            if (m_ExpAddTimerObj != null)
            {
                m_ExpAddTimerObj.SetActive(false);
            }
        }

        private static void SetText(Text text, string value)
        {
            if (text != null)
            {
                text.text = value;
            }
        }
    }
}
