using System;
using UnityEngine;
using UnityEngine.UI;

namespace Game17New
{
    // The five reels of the new five-dragon root: they scroll, stop on the symbols the server drew, then show the win lines.
    internal sealed class UIGame17NewScrollWhirlScp : MonoBehaviour
    {
        internal enum a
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

        internal event Action<a> onScrollStatusChangeEvent;
        internal event Action<long, long> onScrollWinEvent;
        internal event Action<bool> onPlayLianhuaEvent;
        internal event Action<int, char> onSetLianhuaValueEvent;

        private a _state = a.Normal;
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
            _state = a.Normal;
            _stateEndTime = -1f;
        }

        internal a jcj()
        {
            return _state;
        }

        // The symbols the reels stop on.
        internal void jcm(string[,] symbols, bool redEnvelope)
        {
            if (symbols != null)
            {
                _symbols = symbols;
            }
            _bRedEnvelope = redEnvelope;
        }

        // The win lines of the round and the wins.
        internal void jcn(Dragons5Proto.winPayLine[] lines, long totalWin, long roundWin)
        {
            _winLines = lines;
            _totalWin = totalWin;
            _roundWin = roundWin;
        }

        // Start scrolling.
        internal void jcl(long timestamp, bool turbo)
        {
            _bTurbo = turbo;
            SetState(a.Scrolling, turbo ? SCROLL_TIME / 3f : SCROLL_TIME);
        }

        // Stop the scroll now.
        internal void jcq()
        {
            if (_state == a.Scrolling)
            {
                SetState(a.ScrollEnd, 0f);
            }
        }

        // Skip the reels' stop.
        internal void jcr()
        {
            if (_state == a.ScrollEnd)
            {
                ShowSymbols();
                SetState(a.Settlement, _bTurbo ? SETTLEMENT_TIME / 3f : SETTLEMENT_TIME);
            }
        }

        // Skip the settlement.
        internal void jcs()
        {
            if (_state == a.Settlement)
            {
                EndSettlement();
            }
        }

        // Back to rest, no event.
        internal void jcp()
        {
            _state = a.Normal;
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
                case a.Scrolling:
                    SetState(a.ScrollEnd, _bTurbo ? 0f : SCROLL_END_TIME);
                    break;
                case a.ScrollEnd:
                    jcr();
                    break;
                case a.Settlement:
                    EndSettlement();
                    break;
            }
        }

        private void SetState(a state, float duration)
        {
            _state = state;
            _stateEndTime = Time.time + duration;
            if (onScrollStatusChangeEvent != null)
            {
                onScrollStatusChangeEvent(state);
            }
            if (state == a.Settlement)
            {
                string lines = string.Empty;
                if (_winLines != null)
                {
                    for (int i = 0; i < _winLines.Length; i++)
                    {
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
            _state = a.Normal;
            _stateEndTime = -1f;
            if (onScrollStatusChangeEvent != null)
            {
                onScrollStatusChangeEvent(a.Normal);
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
                    int index = col * 3 + row;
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
