/*
 * Writes game 20's values into its UI texts and remembers three of them: the game id, the room id
 * and the won amount. Every setter goes through SetText, which skips a text left unassigned in the
 * inspector, so any of these texts may be empty. SetWonValue and DoNumberChange both update _won
 * and the won text. DoNumberChange also copies _won to the win number text, and ResetNumberText
 * zeroes _won and that number text.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Game20
{
    // Game 20's texts: game id, room, bet and lines, total bet, won, the odds and the win description.
    internal sealed class UIGame20Text : MonoBehaviour
    {
        [SerializeField] private Text m_GameUniqueIdText;
        [SerializeField] private Text m_RoomIdText;
        [SerializeField] private Text m_BetText;
        [SerializeField] private Text m_LineText;
        [SerializeField] private Text m_TotalBetText;
        [SerializeField] private Text m_WonText;
        [SerializeField] private Game18.UIGame18ImageNumberText m_WinNumberText;
        [SerializeField] private Text[] m_OddsTexts;
        [SerializeField] private Text m_FreeGameAddText;

        private long _won;

        internal long Won
        {
            get { return _won; }
        }

        internal string GameUniqueID { get; private set; }
        internal string RoomID { get; private set; }

        internal void SetGameUniqueID(string id)
        {
            GameUniqueID = id;
            SetText(m_GameUniqueIdText, id);
        }

        internal void SetRoomID(string roomId)
        {
            RoomID = roomId;
            SetText(m_RoomIdText, roomId);
        }

        internal void SetBetAndLinesText(float bet, int lines)
        {
            SetText(m_BetText, bet.ToString());
            SetLineNumbers(lines);
        }

        internal void SetLineNumbers(int lines)
        {
            SetText(m_LineText, lines.ToString());
        }

        internal void SetTotalBetValue(long total)
        {
            SetText(m_TotalBetText, StringUtils.FormatBalanceStr(total));
        }

        internal void SetWonValue(long won)
        {
            _won = won;
            SetText(m_WonText, StringUtils.FormatBalanceStr(won));
        }

        // The win of the spin shows (keep: added to what is shown).
        internal void DoNumberChange(long win, float delay, bool keep)
        {
            // With _won at 300 and a win of 200, keep shows 500; without keep it shows 200.
            SetWonValue(keep ? _won + win : win);
            if (m_WinNumberText != null)
            {
                // The win number shows the raw count, while m_WonText gets the balance format.
                m_WinNumberText.text = _won.ToString();
            }
        }

        internal void ResetNumberText()
        {
            // Only the win number text is reset; m_WonText keeps its last value until the next
            // SetWonValue.
            _won = 0;
            if (m_WinNumberText != null)
            {
                m_WinNumberText.text = "0";
            }
        }

        internal void SetGameRule(SuperDragonDeluxeProto.GameOddsUnit[] odds)
        {
            if (m_OddsTexts == null || odds == null)
            {
                return;
            }
            foreach (SuperDragonDeluxeProto.GameOddsUnit unit in odds)
            {
                // unit.type indexes m_OddsTexts. Types outside the array are skipped, and a later
                // unit with the same type overwrites the earlier one.
                if (unit.type >= 0 && unit.type < m_OddsTexts.Length)
                {
                    // Odds of 5, for example, show as x5.
                    SetText(m_OddsTexts[unit.type], "x" + unit.odds);
                }
            }
        }

        internal void SetFreeGameAddText(string text)
        {
            SetText(m_FreeGameAddText, text);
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
