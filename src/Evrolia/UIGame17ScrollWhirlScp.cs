/*
 * Runs one round of the reels as a timed state machine: Waiting, then Scrolling, then ScrollEnd,
 * then Settlement, then back to Waiting. Update moves to the next stage once Time.time reaches the
 * stage's end time. Callers give the symbols and win data (SetSymbols, SetWinAllData) before
 * StartScroll. The results go out only through events. The Stop and Skip methods jump ahead only
 * from the state they match; the symbols are drawn as Settlement begins.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Evrolia
{
    // The five reels of the five-dragon root (game 17): they scroll, stop on the symbols the server drew, then show the win lines.
    internal sealed class UIGame17ScrollWhirlScp : MonoBehaviour
    {
        internal enum ScrollStatus
        {
            Waiting,
            Scrolling,
            ScrollEnd,
            Settlement,
        }

        /// <summary>
        /// The image for a cell is col * 3 + row, e.g. column 2, row 1 is image 7.
        /// </summary>
        [SerializeField] private Image[] m_SymbolImgs;      // 5 x 3, column by column
        [SerializeField] private Sprite[] m_SymbolSpts;
        /// <summary>
        /// Must line up with m_SymbolSpts: a symbol string is looked up here, and its position
        /// picks the sprite.
        /// </summary>
        [SerializeField] private string[] m_SymbolNames;    // the names of m_SymbolSpts
        [SerializeField] private Text m_WinLineText;

        internal event Action<ScrollStatus> onScrollStatusChangeEvent;
        internal event Action<long, long> onScrollWinEvent;
        internal event Action<bool> onPlayLianhuaEvent;
        internal event Action<int, char> onSetLianhuaValueEvent;
        internal event Action onRedBagFlyEvent;
        internal event Action onPlayRechargedEvent;
        internal event Action<int> onPlayScrollAniEvent;
        internal event Action<eAudioName> onPlaySound;
        internal event Action onStopFrameAniEvent;

        private ScrollStatus _state = ScrollStatus.Waiting;
        /// <summary>
        /// A negative value means no timed stage is pending, so Update does nothing.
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
            _state = ScrollStatus.Waiting;
            _stateEndTime = -1f;
        }

        internal ScrollStatus GetStatus()
        {
            return _state;
        }

        // The symbols the reels stop on.
        internal void SetSymbols(string[,] symbols, bool redEnvelope)
        {
            if (symbols != null)
            {
                // A null array keeps the previous symbols.
                _symbols = symbols;
            }
            _bRedEnvelope = redEnvelope;
        }

        // The win lines of the round and the wins.
        internal void SetWinAllData(Dragons5Proto.winPayLine[] lines, long totalWin)
        {
            _winLines = lines;
            _totalWin = totalWin;
            // Both wins take the same total here, and onScrollWinEvent reports the pair.
            _roundWin = totalWin;
        }

        // Start scrolling.
        internal void StartScroll(long timestamp)
        {
            _bTurbo = false;
            // Scrolling lasts 1.5 s unless StopScroll cuts it short.
            SetState(ScrollStatus.Scrolling, SCROLL_TIME);
        }

        // Stop the scroll now.
        internal void StopScroll()
        {
            if (_state == ScrollStatus.Scrolling)
            {
                // With zero duration, the first Update at or after the stop time sees the deadline
                // passed and moves on to SkipScrollEnd.
                SetState(ScrollStatus.ScrollEnd, 0f);
            }
        }

        // Skip the reels' stop.
        internal void SkipScrollEnd()
        {
            if (_state == ScrollStatus.ScrollEnd)
            {
                // The symbols are drawn before the state becomes Settlement, so the result is on
                // screen when the settlement events fire. Turbo shortens settlement to 0.5 s.
                ShowSymbols();
                SetState(ScrollStatus.Settlement, _bTurbo ? SETTLEMENT_TIME / 3f : SETTLEMENT_TIME);
            }
        }

        // Skip the settlement.
        internal void SkipSettlement()
        {
            if (_state == ScrollStatus.Settlement)
            {
                // Ending early sends the same events as the timed end.
                EndSettlement();
            }
        }

        private void Update()
        {
            if (_stateEndTime < 0f || Time.time < _stateEndTime)
            {
                return;
            }
            switch (_state)
            {
                case ScrollStatus.Scrolling:
                    // Untimed by a stop, a round runs 1.5 s of scrolling, 0.5 s of reel stop and
                    // 1.5 s of settlement, 3.5 s in all.
                    SetState(ScrollStatus.ScrollEnd, _bTurbo ? 0f : SCROLL_END_TIME);
                    break;
                case ScrollStatus.ScrollEnd:
                    SkipScrollEnd();
                    break;
                case ScrollStatus.Settlement:
                    EndSettlement();
                    break;
            }
        }

        private void SetState(ScrollStatus state, float duration)
        {
            _state = state;
            _stateEndTime = Time.time + duration;
            if (onScrollStatusChangeEvent != null)
            {
                // Listeners hear every SetState change. The return to Waiting is sent from
                // EndSettlement instead.
                onScrollStatusChangeEvent(state);
            }
            if (state == ScrollStatus.Scrolling && onPlayScrollAniEvent != null)
            {
                onPlayScrollAniEvent(0);
            }
            if (state == ScrollStatus.Settlement)
            {
                if (onPlaySound != null)
                {
                    onPlaySound(eAudioName.FIVEDRAGON_CREDIT_CHANGE);
                }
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
                // Only a red-envelope round sends the red bag fly and the lotus event, the lotus
                // event with false.
                if (_bRedEnvelope)
                {
                    if (onRedBagFlyEvent != null)
                    {
                        onRedBagFlyEvent();
                    }
                    if (onPlayLianhuaEvent != null)
                    {
                        onPlayLianhuaEvent(false);
                    }
                }
            }
        }

        private void EndSettlement()
        {
            _state = ScrollStatus.Waiting;
            // The state is set directly, not through SetState, so no scroll animation or
            // settlement work runs, and -1 stops Update.
            _stateEndTime = -1f;
            if (onStopFrameAniEvent != null)
            {
                onStopFrameAniEvent();
            }
            // The recharge effect plays only for a positive total win.
            if (_totalWin > 0 && onPlayRechargedEvent != null)
            {
                onPlayRechargedEvent();
            }
            if (onScrollStatusChangeEvent != null)
            {
                onScrollStatusChangeEvent(ScrollStatus.Waiting);
            }
            if (onScrollWinEvent != null)
            {
                // The win event comes last, after the Waiting state has been reported.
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
                    // IndexOf gives -1 for a symbol missing from the names, and that cell keeps
                    // its earlier sprite.
                    int spt = Array.IndexOf(m_SymbolNames, _symbols[col, row]);
                    // Also guards against fewer than 15 images.
                    if (index < m_SymbolImgs.Length && spt >= 0 && spt < m_SymbolSpts.Length)
                    {
                        m_SymbolImgs[index].sprite = m_SymbolSpts[spt];
                    }
                }
            }
        }
    }
}
