/*
 * Drives one spin from rolling to stop with a single coroutine. SetColunmLast and
 * AddWinLineShowForStartGame store the result, then SetShowDangerForTimeScroll starts Roll, which
 * stops the reels left to right, waits a short pause, shows the win if there is one, reports the
 * total win and returns to Stop. SetHoldReel, SkipScrollEnd and SkipSettlement set flags or stop
 * reels that Roll checks every frame, so they shorten the spin already running. FullyStopWin kills
 * the coroutine and undoes the sound and animations of the phase it was in. _columns must hold the
 * result by the time a reel stops, since StopReel draws that reel's cells from it then.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Game19
{
    // Game 19's three reels of three dragons: they roll, stop (a held reel at once) on the server's dragons,
    // then show the win type's cells, the big win and the win.
    internal sealed class UIGame19ScrollWhirlScp : MonoBehaviour
    {
        /// <summary>
        /// Roll moves through these in order: Scrolling, ScrollEnd, Settlement (only when there is
        /// a win), then Stop.
        /// </summary>
        internal enum ScrollStatus
        {
            Stop,
            Scrolling,
            ScrollEnd,
            Settlement,
        }

        internal delegate void ScrollStatusChangeHandler(ScrollStatus status);
        internal delegate void ScrollWinHandler(long winMoney, long totalWin);
        internal delegate bool ScrollAniHandler(int index, UIGame19FrameAnimation.AnimType aniType);
        internal delegate void ScrollSoundHandler(SoundEffectType sound, bool bIsLoop);

        internal ScrollStatusChangeHandler onScrollStatusChangeEvent;
        internal ScrollWinHandler onScrollWinEvent;
        internal ScrollAniHandler onPlayScrollAniEvent;
        internal ScrollSoundHandler onPlaySound;
        internal ScrollSoundHandler onStopSound;
        internal System.Action onStopFrameAniEvent;
        internal System.Action onBigWinAniPlay;
        internal System.Action onBigWinAniStop;

        // The cells, reel by reel (index = reel * 3 + row), and the dragon sprites by DragonSymbolType.
        [SerializeField] private Image[] m_CellImages;
        [SerializeField] private Sprite[] m_DragonSprites;
        [SerializeField] private float m_ScrollTime = 2f;
        [SerializeField] private float m_ReelStopInterval = 0.4f;
        [SerializeField] private float m_ScrollEndTime = 0.5f;
        [SerializeField] private float m_SettlementTime = 1.5f;

        private const int Reels = 3;
        private const int Rows = 3;

        private ScrollStatus _status = ScrollStatus.Stop;
        /// <summary>
        /// Dragon type indexes into m_DragonSprites, by reel and then row; null until SetColunmLast
        /// is called.
        /// </summary>
        private int[][] _columns;
        private int[] _winPayLineInfo;
        private long _totalWin;
        private int _winType;
        /// <summary>
        /// One flag per reel, replaced at each spin. A true flag ends Roll's wait for that reel and
        /// keeps SetHoldReel from stopping it again.
        /// </summary>
        private bool[] _reelStopped = new bool[Reels];
        /// <summary>
        /// The skip flags are read by Roll's waits and cleared only when a spin starts, so a skip
        /// sent before its phase begins still shortens that phase.
        /// </summary>
        private bool _skipEnd;
        private bool _skipSettlement;
        /// <summary>
        /// The running Roll, or null when idle; a new spin uses it to stop the one before.
        /// </summary>
        private Coroutine _routine;

        internal bool IsReelStopped(int reel)
        {
            return _reelStopped[reel];
        }

        internal int GetSymbol(int reel, int row)
        {
            // Returns 0 until a result is set; after that, reel and row index the arrays directly
            // and must be in range.
            return _columns == null ? 0 : _columns[reel][row];
        }

        internal void MyStart()
        {
            _status = ScrollStatus.Stop;
        }

        internal ScrollStatus GetStatus()
        {
            return _status;
        }

        // The dragons the reels stop on ([reel][row]).
        internal void SetColunmLast(int[][] columns)
        {
            _columns = columns;
        }

        /// <summary>
        /// Kept for the settlement: NONE skips it and RED makes the cells play fire. totalWin is
        /// reported at the end of Roll whether there was a win or not.
        /// </summary>
        internal void AddWinLineShowForStartGame(int[] winPayLineInfo, long totalWin, int winType)
        {
            _winPayLineInfo = winPayLineInfo;
            _totalWin = totalWin;
            _winType = winType;
        }

        // The reels start rolling (the spin's server time).
        internal void SetShowDangerForTimeScroll(long timestamp)
        {
            // A new spin replaces one that is still running.
            if (_routine != null)
            {
                StopCoroutine(_routine);
            }
            // A fresh array, so every reel rolls again.
            _reelStopped = new bool[Reels];
            _skipEnd = false;
            _skipSettlement = false;
            _routine = StartCoroutine(Roll());
        }

        // These reels stop at once.
        internal void SetHoldReel(int[] reels)
        {
            if (reels == null)
            {
                return;
            }
            foreach (int reel in reels)
            {
                // Out-of-range indexes are ignored, and a reel already stopped is not stopped
                // again, so a repeated hold plays the stop sound only once.
                if (reel >= 0 && reel < Reels && !_reelStopped[reel])
                {
                    StopReel(reel);
                }
            }
        }

        internal void SkipScrollEnd()
        {
            _skipEnd = true;
        }

        internal void SkipSettlement()
        {
            _skipSettlement = true;
        }

        // Everything stops: no roll, no win shown.
        internal void FullyStopWin()
        {
            // Undoes only what the interrupted phase started: the roll sound while Scrolling, the
            // big win and frame animations while Settlement. No win event is sent.
            if (_routine != null)
            {
                StopCoroutine(_routine);
                _routine = null;
                if (_status == ScrollStatus.Scrolling && onStopSound != null)
                {
                    onStopSound(SoundEffectType.SUPERDRAGON_SCROLL, true);
                }
                if (_status == ScrollStatus.Settlement)
                {
                    if (onBigWinAniStop != null)
                    {
                        onBigWinAniStop();
                    }
                    if (onStopFrameAniEvent != null)
                    {
                        onStopFrameAniEvent();
                    }
                }
            }
            // While idle, no status event fires.
            if (_status != ScrollStatus.Stop)
            {
                SetStatus(ScrollStatus.Stop);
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
            if (onPlaySound != null)
            {
                onPlaySound(SoundEffectType.SUPERDRAGON_SCROLL, true);
            }
            // Example with m_ScrollTime 2 and m_ReelStopInterval 0.4: reels stop at 2, 2.4 and 2.8
            // s. If reel 0 is held at 0.5 s, its wait ends then, so reel 1 stops at 0.9 s and reel
            // 2 at 1.3 s.
            float end = Time.time + m_ScrollTime;
            for (int reel = 0; reel < Reels; reel++)
            {
                while (Time.time < end && !_reelStopped[reel])
                {
                    yield return null;
                }
                if (!_reelStopped[reel])
                {
                    StopReel(reel);
                }
                end = Time.time + m_ReelStopInterval;
            }
            if (onStopSound != null)
            {
                onStopSound(SoundEffectType.SUPERDRAGON_SCROLL, true);
            }
            SetStatus(ScrollStatus.ScrollEnd);
            end = Time.time + m_ScrollEndTime;
            // SkipScrollEnd cuts this pause short; otherwise it lasts m_ScrollEndTime.
            while (Time.time < end && !_skipEnd)
            {
                yield return null;
            }
            // With no win, the status goes from ScrollEnd straight to Stop.
            if (_winType != (int)WinSuperDragonType.enWinSuperDragonType_NONE)
            {
                SetStatus(ScrollStatus.Settlement);
                PlayWinCells();
                if (onBigWinAniPlay != null)
                {
                    onBigWinAniPlay();
                }
                end = Time.time + m_SettlementTime;
                while (Time.time < end && !_skipSettlement)
                {
                    yield return null;
                }
                if (onBigWinAniStop != null)
                {
                    onBigWinAniStop();
                }
                if (onStopFrameAniEvent != null)
                {
                    onStopFrameAniEvent();
                }
            }
            // Cleared before the callbacks, so a FullyStopWin called from a listener finds no
            // running spin.
            _routine = null;
            if (onScrollWinEvent != null)
            {
                // Both arguments are the total win. It is sent even when the win is zero.
                onScrollWinEvent(_totalWin, _totalWin);
            }
            SetStatus(ScrollStatus.Stop);
        }

        private void StopReel(int reel)
        {
            // The reel is marked first, so it counts as stopped even without a result or sprites,
            // and Roll goes on.
            _reelStopped[reel] = true;
            if (onPlaySound != null)
            {
                onPlaySound(SoundEffectType.SUPERDRAGON_SCROLL_STOP, false);
            }
            if (_columns == null || m_CellImages == null || m_DragonSprites == null)
            {
                return;
            }
            for (int row = 0; row < Rows; row++)
            {
                int index = reel * Rows + row;
                int dragon = _columns[reel][row];
                // For example, reel 2, row 1 is cell 7. Cells beyond the image array, missing
                // images and dragon values outside the sprite array are skipped, and those cells
                // keep their old sprites.
                if (index < m_CellImages.Length && m_CellImages[index] != null && dragon >= 0 && dragon < m_DragonSprites.Length)
                {
                    m_CellImages[index].sprite = m_DragonSprites[dragon];
                }
            }
        }

        // The winning cells (winPayLineInfo: the cells' indexes) play; a red win plays the fire.
        private void PlayWinCells()
        {
            // Nothing plays without indexes or a listener; otherwise every listed cell gets the
            // same animation type.
            if (_winPayLineInfo == null || onPlayScrollAniEvent == null)
            {
                return;
            }
            UIGame19FrameAnimation.AnimType type = _winType == (int)WinSuperDragonType.enWinSuperDragonType_RED
                ? UIGame19FrameAnimation.AnimType.Fire : UIGame19FrameAnimation.AnimType.Win;
            foreach (int cell in _winPayLineInfo)
            {
                onPlayScrollAniEvent(cell, type);
            }
        }
    }
}
