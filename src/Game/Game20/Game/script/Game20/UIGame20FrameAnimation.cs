/*
 * Shows and hides animation roots. PlayFrameAnimation turns a cell's root on for Win or Wild and
 * off for None. It returns whether the root is now on, and false for a bad index or a missing
 * root. PlayAllFrameAni and ShowFrameAni both show the root over the reels, but only
 * PlayAllFrameAni clears the pause flag. Pause and resume only set the flag that IsPaused reports.
 * StopFrameAni hides every root and clears the flag.
 */
using UnityEngine;

namespace Game20
{
    // The frame animations of game 20: a win animation per cell and the gold dragon's animation over the reels.
    internal sealed class UIGame20FrameAnimation : MonoBehaviour
    {
        // The animation a cell plays.
        internal enum FrameAniData
        {
            None,
            Win,
            Wild,
        }

        [SerializeField] private GameObject[] m_ItemAniRoots;
        [SerializeField] private GameObject m_AllFrameAniRoot;

        private bool _paused;

        internal bool IsPaused
        {
            get { return _paused; }
        }

        internal bool PlayFrameAnimation(int index, FrameAniData data)
        {
            if (m_ItemAniRoots == null || index < 0 || index >= m_ItemAniRoots.Length || m_ItemAniRoots[index] == null)
            {
                return false;
            }
            // Win and Wild both just activate the same cell root here.
            m_ItemAniRoots[index].SetActive(data != FrameAniData.None);
            return data != FrameAniData.None;
        }

        // The animation over all the reels (the gold dragon's win).
        internal void PlayAllFrameAni()
        {
            _paused = false;
            SetActive(m_AllFrameAniRoot, true);
        }

        internal void ShowFrameAni()
        {
            SetActive(m_AllFrameAniRoot, true);
        }

        internal void PauseFrameAni()
        {
            _paused = true;
        }

        internal void ResumeFrameAni()
        {
            _paused = false;
        }

        internal void StopFrameAni()
        {
            _paused = false;
            SetActive(m_AllFrameAniRoot, false);
            if (m_ItemAniRoots != null)
            {
                foreach (GameObject go in m_ItemAniRoots)
                {
                    SetActive(go, false);
                }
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
