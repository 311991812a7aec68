/*
 * Runs three reels through a timed state machine. StartRoll puts every reel into StartAccelerate,
 * and each frame Update moves on any reel whose _nextStepTime has passed; StopReel can push a
 * running reel into slowdown early. Every change goes through SetStatus, which stores the state
 * and raises onStatusChange for that reel. When a slowdown ends, ShowReel writes the sprites for
 * the grid given to SetSymbols into that reel's three cells, so SetSymbols must come before the
 * reels finish. GetWinCells reads the same grid to sort the cells that show a dragon.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Game20
{
    // The three reels of game 20 as they turn: each speeds up, runs, slows down when told (or when its time is up)
    // and ends on the server's dragons, telling each step.
    internal sealed class UIGame20ScrollReal : MonoBehaviour
    {
        /// <summary>
        /// The order a reel goes through; Default and ScrollEnd match no case in Update, so a reel
        /// in either state waits there.
        /// </summary>
        internal enum ReelStatus
        {
            Default,
            StartAccelerate,
            FullSpeed,
            StartSlowdown,
            ScrollEnd,
        }

        /// <summary>
        /// Raised on every SetStatus call, including the ones Update makes.
        /// </summary>
        internal Action<int, ReelStatus> onStatusChange;

        // The cells, reel by reel (index = reel * 3 + row), and the dragon sprites by EnDragonType.
        [SerializeField] private Image[] m_CellImages;
        [SerializeField] private Sprite[] m_DragonSprites;
        /// <summary>
        /// Seconds.
        /// </summary>
        [SerializeField] private float m_AccelerateTime = 0.3f;
        /// <summary>
        /// Seconds each reel spends at full speed; a reel past the array's end uses its last entry,
        /// so with these values reel 2 stops 0.8 s after reel 0 when nothing calls StopReel.
        /// </summary>
        [SerializeField] private float[] m_RollTime = new float[] { 2f, 2.4f, 2.8f };
        [SerializeField] private float m_SlowdownTime = 0.4f;

        private const int Reels = 3;
        private const int Rows = 3;

        private ReelStatus[] _status = new ReelStatus[Reels];
        /// <summary>
        /// The Time.time at which Update may advance each reel; it starts at 0, so Update reaches
        /// the switch at once, but a reel in Default does nothing.
        /// </summary>
        private float[] _nextStepTime = new float[Reels];
        /// <summary>
        /// Needs at least 3 by 3 entries, because ShowReel and GetWinCells index it without
        /// checking its lengths.
        /// </summary>
        private int[][] _symbols;

        internal ReelStatus GetStatus(int reel)
        {
            return _status[reel];
        }

        internal void MyStart()
        {
            // Sets the states directly, so no onStatusChange is raised and _nextStepTime keeps its
            // old values.
            for (int i = 0; i < Reels; i++)
            {
                _status[i] = ReelStatus.Default;
            }
        }

        // The dragons the reels end on ([reel][row]).
        internal void SetSymbols(int[][] symbols)
        {
            _symbols = symbols;
        }

        // The reels start; elapsed: seconds already gone since the server's start.
        internal void StartRoll(float elapsed)
        {
            for (int i = 0; i < Reels; i++)
            {
                SetStatus(i, ReelStatus.StartAccelerate);
                // E.g. at Time.time 10 every reel reaches full speed at 10.3.
                _nextStepTime[i] = Time.time + m_AccelerateTime;
            }
        }

        // The reel slows down and stops now.
        internal void StopReel(int reel)
        {
            // A reel that is already slowing or has ended is left alone, so a second call does not
            // restart its slowdown timer.
            if (_status[reel] == ReelStatus.StartAccelerate || _status[reel] == ReelStatus.FullSpeed)
            {
                SetStatus(reel, ReelStatus.StartSlowdown);
                _nextStepTime[reel] = Time.time + m_SlowdownTime;
            }
        }

        // The cells to flicker for the win: [0] the middle row's dragons, [1] the other dragons shown.
        internal GameObject[][] GetWinCells()
        {
            List<GameObject> middle = new List<GameObject>();
            List<GameObject> others = new List<GameObject>();
            if (m_CellImages != null && _symbols != null)
            {
                for (int reel = 0; reel < Reels; reel++)
                {
                    for (int row = 0; row < Rows; row++)
                    {
                        // E.g. reel 2, row 1 gives cell 7.
                        int index = reel * Rows + row;
                        // Cells whose dragon is 0 are left out of both lists.
                        if (index < m_CellImages.Length && m_CellImages[index] != null && _symbols[reel][row] != 0)
                        {
                            (row == 1 ? middle : others).Add(m_CellImages[index].gameObject);
                        }
                    }
                }
            }
            return new GameObject[][] { middle.ToArray(), others.ToArray() };
        }

        private void Update()
        {
            for (int i = 0; i < Reels; i++)
            {
                if (Time.time < _nextStepTime[i])
                {
                    continue;
                }
                switch (_status[i])
                {
                    case ReelStatus.StartAccelerate:
                        SetStatus(i, ReelStatus.FullSpeed);
                        // E.g. reel 1 reaching full speed at 10.3 is stopped at 12.7 with the
                        // default times.
                        _nextStepTime[i] = Time.time + (i < m_RollTime.Length ? m_RollTime[i] : m_RollTime[m_RollTime.Length - 1]);
                        break;
                    case ReelStatus.FullSpeed:
                        // When its time is up, the reel takes the same path as a manual stop and
                        // gets m_SlowdownTime to slow down.
                        StopReel(i);
                        break;
                    case ReelStatus.StartSlowdown:
                        // The sprites are set before ScrollEnd is raised, so listeners see the
                        // final dragons.
                        ShowReel(i);
                        SetStatus(i, ReelStatus.ScrollEnd);
                        break;
                }
            }
        }

        private void SetStatus(int reel, ReelStatus status)
        {
            _status[reel] = status;
            if (onStatusChange != null)
            {
                onStatusChange(reel, status);
            }
        }

        private void ShowReel(int reel)
        {
            if (_symbols == null || m_CellImages == null || m_DragonSprites == null)
            {
                return;
            }
            for (int row = 0; row < Rows; row++)
            {
                int index = reel * Rows + row;
                int dragon = _symbols[reel][row];
                // A dragon outside the sprite array leaves the cell's current sprite.
                if (index < m_CellImages.Length && m_CellImages[index] != null && dragon >= 0 && dragon < m_DragonSprites.Length)
                {
                    m_CellImages[index].sprite = m_DragonSprites[dragon];
                }
            }
        }
    }
}
