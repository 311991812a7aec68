using UnityEngine;

namespace Game18
{
    // The frame animations of game 18: a win animation per reel cell, the free game trigger and its lap, the big win.
    internal sealed class UIGame18FrameAnimation : MonoBehaviour
    {
        // The kind of animation a cell plays.
        internal enum AnimType
        {
            None,
            Win,
            Wild,
            Scatter,
        }

        [SerializeField] private GameObject[] m_ItemAniRoots;
        [SerializeField] private GameObject m_FreeTriggerAni;
        [SerializeField] private GameObject m_FreeLapAni;
        [SerializeField] private GameObject m_BigWinAni;

        /// <summary>
        /// This holds the kind each cell plays, sized to m_ItemAniRoots when first used.
        /// </summary>
        private AnimType[] _playing;

        // Plays the cell's animation; false when the cell has none.
        internal bool PlayItemAnimation(int index, AnimType type)
        {
            if (m_ItemAniRoots == null || index < 0 || index >= m_ItemAniRoots.Length || m_ItemAniRoots[index] == null)
            {
                return false;
            }
            // The array is rebuilt when the number of roots changes, which drops every kind
            // recorded so far.
            if (_playing == null || _playing.Length != m_ItemAniRoots.Length)
            {
                _playing = new AnimType[m_ItemAniRoots.Length];
            }
            _playing[index] = type;
            // Any kind other than None activates the same root; the kind itself is only recorded.
            m_ItemAniRoots[index].SetActive(type != AnimType.None);
            return type != AnimType.None;
        }

        internal AnimType GetPlaying(int index)
        {
            // Returns None for an index out of range or before anything has played.
            return _playing == null || index < 0 || index >= _playing.Length ? AnimType.None : _playing[index];
        }

        // The free game trigger.
        internal void PlayFreeTriggerAni()
        {
            SetActive(m_FreeTriggerAni, true);
        }

        // The free game lap.
        internal void PlayFreeLapAni()
        {
            // The trigger is hidden as the lap starts.
            SetActive(m_FreeTriggerAni, false);
            SetActive(m_FreeLapAni, true);
        }

        // The big win shows its last frame.
        internal void PlayBigWin()
        {
            SetActive(m_BigWinAni, true);
        }

        // The looping animations stop.
        internal void StopLoopAni()
        {
            SetActive(m_FreeLapAni, false);
            SetActive(m_BigWinAni, false);
        }

        // Every animation stops.
        internal void StopAllAni()
        {
            if (m_ItemAniRoots != null)
            {
                for (int i = 0; i < m_ItemAniRoots.Length; i++)
                {
                    // This also resets each recorded kind to None.
                    PlayItemAnimation(i, AnimType.None);
                }
            }
            SetActive(m_FreeTriggerAni, false);
            StopLoopAni();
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
