/*
 * Turns the per-cell win and fire animations, the dragon pillar and the big-win effect on and off
 * by setting the active state of GameObjects assigned in the Inspector. Cell animations are picked
 * by index from two root arrays. Every path does nothing when it meets a null array, a null entry
 * or an out-of-range index. Whether the big win is playing is read back from the active flag of
 * its root rather than kept in a field, so anything that shows or hides that object changes
 * IsBigWinPlaying.
 */
using UnityEngine;

namespace Game19
{
    // The frame animations of game 19: a win animation and a fire per cell, the dragon pillar before the roll, the big win.
    internal sealed class UIGame19FrameAnimation : MonoBehaviour
    {
        internal enum AnimType
        {
            None,
            Win,
            Fire,
        }

        [SerializeField] private GameObject[] m_ItemAniRoots;
        [SerializeField] private GameObject[] m_FireAniRoots;
        [SerializeField] private GameObject m_SuperDragonZhu;
        [SerializeField] private GameObject m_BigWinRoot;

        internal bool IsBigWinPlaying
        {
            get { return m_BigWinRoot != null && m_BigWinRoot.activeSelf; }
        }

        internal bool PlayItemAnimation(int index, AnimType type)
        {
            // Win and Fire both switch on the same root; only None hides it. The result is false
            // for None as well as for a missing root.
            return SetItem(m_ItemAniRoots, index, type != AnimType.None);
        }

        internal bool PlayFireAnimation(int index)
        {
            return SetItem(m_FireAniRoots, index, true);
        }

        // Every cell's animation stops.
        internal void CloseWhileItemsAnimation()
        {
            SetAll(m_ItemAniRoots);
            SetAll(m_FireAniRoots);
        }

        // The dragon pillar shows while the reels get ready.
        internal void CheckPlaySuperDragonZhu()
        {
            SetActive(m_SuperDragonZhu, true);
        }

        internal void StopSuperDragonZhu()
        {
            SetActive(m_SuperDragonZhu, false);
        }

        internal void PlayBigWin()
        {
            SetActive(m_BigWinRoot, true);
        }

        internal void StopBigWin()
        {
            SetActive(m_BigWinRoot, false);
        }

        /// <summary>
        /// Returns the state it set, so hiding a root reports false just as a failed lookup does.
        /// </summary>
        private static bool SetItem(GameObject[] roots, int index, bool active)
        {
            if (roots == null || index < 0 || index >= roots.Length || roots[index] == null)
            {
                return false;
            }
            roots[index].SetActive(active);
            return active;
        }

        /// <summary>
        /// Only hides; no method here switches a whole array on.
        /// </summary>
        private static void SetAll(GameObject[] roots)
        {
            if (roots == null)
            {
                return;
            }
            foreach (GameObject go in roots)
            {
                SetActive(go, false);
            }
        }

        private static void SetActive(GameObject go, bool active)
        {
            if (go != null)
            {
                go.SetActive(active);
            }
        }
    }
}
