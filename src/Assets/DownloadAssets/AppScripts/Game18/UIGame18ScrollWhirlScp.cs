/*
 * Plays one spin's reels as a single coroutine. Roll waits m_ScrollTime or until StopScroll, shows
 * the symbols given to SetSymbols, and waits m_ScrollEndTime or until SkipScrollEnd. If win lines
 * exist, it then plays each one for m_LineShowTime or until SkipSettlement, and finally reports
 * the win. Symbols and win data are read only when those steps arrive, so they may be set while
 * the reels roll. Status changes, sounds and cell animations leave through optional delegate
 * fields, and StartScroll stops any earlier Roll so only one runs.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Game18
{
    // Game 18's five reels of three cells: they roll, stop on the server's symbols, then show each win line and the win.
    internal sealed class UIGame18ScrollWhirlScp : MonoBehaviour
    {
        // The reels' state.
        internal enum ScrollStatus
        {
            /// <summary>
            /// A full roll passes through Scrolling, then ScrollEnd, then Settlement (only when
            /// there are win lines), and returns to Defalut.
            /// </summary>
            Defalut,
            Scrolling,
            ScrollEnd,
            Settlement,
        }

        /// <summary>
        /// The win event passes (addScore, totalWin); the animation function gets a cell index laid
        /// out as posX * 3 + posY.
        /// </summary>
        internal System.Action<ScrollStatus> onScrollStatusChangeEvent;
        internal System.Action<long, long> onScrollWinEvent;
        internal System.Func<int, UIGame18FrameAnimation.AnimType, bool> onPlayScrollAniEvent;
        internal System.Action<CashCoveSoundType, bool> onPlaySound;
        internal System.Action<CashCoveSoundType, bool> onStopSound;
        internal System.Action onStopFrameAniEvent;

        // The cells, reel by reel (index = posX * 3 + posY), and the symbol sprites by symbol name.
        [SerializeField] private Image[] m_CellImages;
        /// <summary>
        /// Matched by sprite name against the symbol strings; a symbol with no matching sprite
        /// leaves the cell's old sprite in place.
        /// </summary>
        [SerializeField] private Sprite[] m_SymbolSprites;
        [SerializeField] private GameObject m_FreeWinRoot;
        [SerializeField] private Text m_FreeWinText;
        /// <summary>
        /// Durations in seconds, measured with Time.time.
        /// </summary>
        [SerializeField] private float m_ScrollTime = 2f;
        [SerializeField] private float m_ScrollEndTime = 0.5f;
        [SerializeField] private float m_LineShowTime = 1f;

        private const int Columns = 5;
        private const int Rows = 3;

        private ScrollStatus _status = ScrollStatus.Defalut;
        /// <summary>
        /// Indexed [x, y], with x for the reel (0-4) and y for the row (0-2).
        /// </summary>
        private string[,] _symbols = new string[Columns, Rows];
        private CashCoveProto.winPayLine[] _winLines;
        private long _totalWin;
        private long _addScore;
        /// <summary>
        /// The multiplier read through Times; it starts at 1 and BackToCommonGame resets it to 1.
        /// </summary>
        private int _times = 1;
        /// <summary>
        /// The three skip flags are cleared at each StartScroll.
        /// </summary>
        private bool _stopScroll;
        private bool _skipEnd;
        private bool _skipSettlement;
        private Coroutine _routine;

        internal int Times
        {
            get { return _times; }
        }

        internal string GetSymbol(int x, int y)
        {
            // No bounds check: x outside 0-4 or y outside 0-2 throws.
            return _symbols[x, y];
        }

        internal void MyStart()
        {
            _status = ScrollStatus.Defalut;
        }

        internal ScrollStatus GetStatus()
        {
            return _status;
        }

        // The symbols the reels stop on ([posX, posY]).
        internal void SetSymbols(string[,] blocks)
        {
            // Null gives an all-null grid, and ShowSymbols then leaves every cell's sprite
            // unchanged.
            _symbols = blocks ?? new string[Columns, Rows];
        }

        // The result: win lines, the total win, this spin's win and its multiplier.
        internal void SetWinAllData(CashCoveProto.winPayLine[] winLines, long totalWin, long addScore, int times)
        {
            _winLines = winLines;
            _totalWin = totalWin;
            _addScore = addScore;
            _times = times;
        }

        // The reels start rolling (the spin's server time).
        internal void StartScroll(long timestamp)
        {
            if (_routine != null)
            {
                // A stopped roll never raises its win event or its return to Defalut.
                StopCoroutine(_routine);
            }
            // Clearing the flags keeps a stop or skip from the previous spin from cutting this
            // roll short.
            _stopScroll = false;
            _skipEnd = false;
            _skipSettlement = false;
            _routine = StartCoroutine(Roll());
        }

        // Clears the reels: no roll, no win shown.
        internal void ResetScroll()
        {
            if (_routine != null)
            {
                // Sets the status directly rather than through SetStatus, so status listeners are
                // not told. The symbols and win totals are kept.
                StopCoroutine(_routine);
                _routine = null;
            }
            _winLines = null;
            _status = ScrollStatus.Defalut;
        }

        // The player stops the roll.
        internal void StopScroll()
        {
            // Only a flag; Roll reads it on its next frame. Without a roll it waits until
            // StartScroll clears it.
            _stopScroll = true;
        }

        // The stop is skipped.
        internal void SkipScrollEnd()
        {
            _skipEnd = true;
        }

        // The win lines are skipped.
        internal void SkipSettlement()
        {
            _skipSettlement = true;
        }

        // Back to the common game's reels after the free games.
        internal void BackToCommonGame()
        {
            _times = 1;
            if (m_FreeWinRoot != null)
            {
                m_FreeWinRoot.SetActive(false);
            }
        }

        // The free games' total win shows.
        internal void ShowFreeWin(long totalWin)
        {
            if (m_FreeWinRoot != null)
            {
                m_FreeWinRoot.SetActive(true);
            }
            if (m_FreeWinText != null)
            {
                m_FreeWinText.text = StringUtils.FormatBalanceStr(totalWin);
            }
        }

        // The free games' total win hides.
        internal void HideFreeWin()
        {
            if (m_FreeWinRoot != null)
            {
                m_FreeWinRoot.SetActive(false);
            }
        }

        private void SetStatus(ScrollStatus status)
        {
            _status = status;
            if (onScrollStatusChangeEvent != null)
            {
                onScrollStatusChangeEvent(status);
            }
        }

        private IEnumerator Roll()
        {
            SetStatus(ScrollStatus.Scrolling);
            PlaySound(CashCoveSoundType.CASHCOVE_SCROLL, true);
            // The wait is checked once per frame, so the roll lasts at least one frame even when
            // it is stopped at once.
            float end = Time.time + m_ScrollTime;
            while (Time.time < end && !_stopScroll)
            {
                yield return null;
            }
            // The looping roll sound stops here, whether time ran out or StopScroll was called.
            StopSound(CashCoveSoundType.CASHCOVE_SCROLL);
            ShowSymbols();
            SetStatus(ScrollStatus.ScrollEnd);
            PlaySound(CashCoveSoundType.CASHCOVE_SCROLL_STOP, false);
            end = Time.time + m_ScrollEndTime;
            while (Time.time < end && !_skipEnd)
            {
                yield return null;
            }
            // Without win lines, both the Settlement status and onStopFrameAniEvent are skipped.
            if (_winLines != null && _winLines.Length > 0)
            {
                SetStatus(ScrollStatus.Settlement);
                // A skip ends both the current line's wait and the loop. Lines already played keep
                // their cell animations until onStopFrameAniEvent.
                for (int i = 0; i < _winLines.Length && !_skipSettlement; i++)
                {
                    PlayLine(_winLines[i]);
                    PlaySound(CashCoveSoundType.CASHCOVE_WIN_LINE, false);
                    end = Time.time + m_LineShowTime;
                    while (Time.time < end && !_skipSettlement)
                    {
                        yield return null;
                    }
                }
                if (onStopFrameAniEvent != null)
                {
                    onStopFrameAniEvent();
                }
            }
            _routine = null;
            // Fires once per finished roll with the values last passed to SetWinAllData, even when
            // there were no lines.
            if (onScrollWinEvent != null)
            {
                onScrollWinEvent(_addScore, _totalWin);
            }
            // Status listeners see Defalut only after the win event has run.
            SetStatus(ScrollStatus.Defalut);
        }

        private void PlayLine(CashCoveProto.winPayLine line)
        {
            if (line.symbolList == null || onPlayScrollAniEvent == null)
            {
                return;
            }
            foreach (CashCoveProto.SymbolInfo cell in line.symbolList)
            {
                // For example, posX 2, posY 1 gives cell 2 * 3 + 1 = 7, the same layout as
                // m_CellImages.
                onPlayScrollAniEvent(cell.posX * Rows + cell.posY, UIGame18FrameAnimation.AnimType.Win);
            }
        }

        private void ShowSymbols()
        {
            if (m_CellImages == null || m_SymbolSprites == null)
            {
                return;
            }
            for (int x = 0; x < Columns; x++)
            {
                for (int y = 0; y < Rows; y++)
                {
                    int index = x * Rows + y;
                    // Cells past the image array, null images and null symbols are skipped.
                    if (index >= m_CellImages.Length || m_CellImages[index] == null || _symbols[x, y] == null)
                    {
                        continue;
                    }
                    // The loop keeps going after a match, so with duplicate sprite names the last
                    // one wins.
                    foreach (Sprite sprite in m_SymbolSprites)
                    {
                        if (sprite != null && sprite.name == _symbols[x, y])
                        {
                            m_CellImages[index].sprite = sprite;
                        }
                    }
                }
            }
        }

        private void PlaySound(CashCoveSoundType sound, bool loop)
        {
            if (onPlaySound != null)
            {
                onPlaySound(sound, loop);
            }
        }

        private void StopSound(CashCoveSoundType sound)
        {
            if (onStopSound != null)
            {
                // The stop handler always gets false as its second argument.
                onStopSound(sound, false);
            }
        }
    }
}
