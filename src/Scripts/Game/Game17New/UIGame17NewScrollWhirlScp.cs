using System;
using UnityEngine;
using UnityEngine.UI;

namespace Game17New
{
    // The five reels of the new five-dragon root: they scroll, stop on the symbols the server drew, then show the win lines.
    internal sealed class UIGame17NewScrollWhirlScp : MonoBehaviour
    {
        /// <summary>
        /// The cycle runs Normal, Scrolling, ScrollEnd, Settlement, then back to Normal.
        /// </summary>
        internal enum ScrollState
        {
            Normal,
            Scrolling,
            ScrollEnd,
            Settlement,
        }

        [SerializeField] private Image[] m_SymbolImgs;      // 5 x 3, column by column
        [SerializeField] private Sprite[] m_SymbolSpts;
        [SerializeField] private string[] m_SymbolNames;    // the names of m_SymbolSpts
        [SerializeField] private Text m_WinLineText;

        internal event Action<ScrollState> onScrollStatusChangeEvent;
        internal event Action<long, long> onScrollWinEvent;
        internal event Action<bool> onPlayLianhuaEvent;
        internal event Action<int, char> onSetLianhuaValueEvent;

        private ScrollState _state = ScrollState.Normal;
        /// <summary>
        /// A negative end time means no timer is running, and Update does nothing until SetState
        /// sets one.
        /// </summary>
        private float _stateEndTime = -1f;
        private string[,] _symbols = new string[5, 3];
        private bool _bRedEnvelope;
        private Dragons5Proto.winPayLine[] _winLines;
        private long _totalWin;
        private long _roundWin;
        private bool _bTurbo;

        private const float SCROLL_TIME = 1.5f;
        private const float SCROLL_END_TIME = 0.5f;
        private const float SETTLEMENT_TIME = 1.5f;

        internal void MyStart()
        {
            _state = ScrollState.Normal;
            _stateEndTime = -1f;
        }

        internal ScrollState GetScrollState()
        {
            return _state;
        }

        // The symbols the reels stop on.
        internal void SetSymbols(string[,] symbols, bool redEnvelope)
        {
            if (symbols != null)
            {
                // A null grid keeps the previous symbols, so ShowSymbols then shows the last
                // round's grid.
                _symbols = symbols;
            }
            _bRedEnvelope = redEnvelope;
        }

        // The win lines of the round and the wins.
        internal void SetWinLines(Dragons5Proto.winPayLine[] lines, long totalWin, long roundWin)
        {
            _winLines = lines;
            _totalWin = totalWin;
            _roundWin = roundWin;
        }

        // Start scrolling.
        internal void StartScroll(long timestamp, bool turbo)
        {
            _bTurbo = turbo;
            // Turbo cuts each phase to a third, so a 1.5 s scroll becomes 0.5 s.
            SetState(ScrollState.Scrolling, turbo ? SCROLL_TIME / 3f : SCROLL_TIME);
        }

        // Stop the scroll now.
        internal void StopScroll()
        {
            if (_state == ScrollState.Scrolling)
            {
                // A zero duration lets the next Update move on at once to showing the symbols and
                // settling.
                SetState(ScrollState.ScrollEnd, 0f);
            }
        }

        // Skip the reels' stop.
        internal void SkipScrollEnd()
        {
            if (_state == ScrollState.ScrollEnd)
            {
                // The stop symbols are drawn only here, on entering Settlement, whether the timer
                // or a skip got here.
                ShowSymbols();
                SetState(ScrollState.Settlement, _bTurbo ? SETTLEMENT_TIME / 3f : SETTLEMENT_TIME);
            }
        }

        // Skip the settlement.
        internal void SkipSettlement()
        {
            if (_state == ScrollState.Settlement)
            {
                EndSettlement();
            }
        }

        // Back to rest, no event.
        internal void ResetScroll()
        {
            // Unlike EndSettlement, this raises neither the status event nor the win event.
            _state = ScrollState.Normal;
            _stateEndTime = -1f;
        }

        private void Update()
        {
            if (_stateEndTime < 0f || Time.time < _stateEndTime)
            {
                return;
            }
            switch (_state)
            {
                case ScrollState.Scrolling:
                    // In turbo the stop phase lasts zero seconds, so ScrollEnd passes in one
                    // frame.
                    SetState(ScrollState.ScrollEnd, _bTurbo ? 0f : SCROLL_END_TIME);
                    break;
                case ScrollState.ScrollEnd:
                    SkipScrollEnd();
                    break;
                case ScrollState.Settlement:
                    EndSettlement();
                    break;
            }
        }

        private void SetState(ScrollState state, float duration)
        {
            _state = state;
            // The state is set before the event fires, so handlers that call GetScrollState see
            // the new state.
            _stateEndTime = Time.time + duration;
            if (onScrollStatusChangeEvent != null)
            {
                onScrollStatusChangeEvent(state);
            }
            if (state == ScrollState.Settlement)
            {
                string lines = string.Empty;
                if (_winLines != null)
                {
                    for (int i = 0; i < _winLines.Length; i++)
                    {
                        // This builds "lineNum:symbol " pairs, each followed by a space. It stays
                        // empty when there are no win lines.
                        lines += _winLines[i].iLineNum + ":" + _winLines[i].WinSymbol + " ";
                    }
                }
                if (m_WinLineText != null)
                {
                    m_WinLineText.text = lines;
                }
                if (_bRedEnvelope)
                {
                    if (onPlayLianhuaEvent != null)
                    {
                        onPlayLianhuaEvent(false);
                    }
                }
            }
        }

        private void EndSettlement()
        {
            // The timer is cleared before the events fire, so a handler may start the next scroll
            // at once.
            _state = ScrollState.Normal;
            _stateEndTime = -1f;
            if (onScrollStatusChangeEvent != null)
            {
                onScrollStatusChangeEvent(ScrollState.Normal);
            }
            if (onScrollWinEvent != null)
            {
                onScrollWinEvent(_totalWin, _roundWin);
            }
        }

        private void ShowSymbols()
        {
            if (m_SymbolImgs == null || m_SymbolSpts == null || m_SymbolNames == null)
            {
                return;
            }
            for (int col = 0; col < 5; col++)
            {
                for (int row = 0; row < 3; row++)
                {
                    // The images are laid out column by column: column 2, row 1 gives index 7.
                    int index = col * 3 + row;
                    // A symbol name that is not listed gives -1, and that image keeps its current
                    // sprite.
                    int spt = Array.IndexOf(m_SymbolNames, _symbols[col, row]);
                    if (index < m_SymbolImgs.Length && spt >= 0 && spt < m_SymbolSpts.Length)
                    {
                        m_SymbolImgs[index].sprite = m_SymbolSpts[spt];
                    }
                }
            }
        }
    }
}
