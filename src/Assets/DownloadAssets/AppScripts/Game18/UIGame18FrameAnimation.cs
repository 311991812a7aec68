using UnityEngine;

namespace Game18
{
    // The frame animations of game 18: a win animation per reel cell, the free game trigger and its lap, the big win.
    internal sealed class UIGame18FrameAnimation : MonoBehaviour
    {
        // The kind of animation a cell plays.
        internal enum a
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

        private a[] _playing;

        // Plays the cell's animation; false when the cell has none.
        internal bool jtj(int index, a type)
        {
            if (m_ItemAniRoots == null || index < 0 || index >= m_ItemAniRoots.Length || m_ItemAniRoots[index] == null)
            {
                return false;
            }
            if (_playing == null || _playing.Length != m_ItemAniRoots.Length)
            {
                _playing = new a[m_ItemAniRoots.Length];
            }
            _playing[index] = type;
            m_ItemAniRoots[index].SetActive(type != a.None);
            return type != a.None;
        }

        internal a GetPlaying(int index)
        {
            return _playing == null || index < 0 || index >= _playing.Length ? a.None : _playing[index];
        }

        // The free game trigger.
        internal void jtl()
        {
            SetActive(m_FreeTriggerAni, true);
        }

        // The free game lap.
        internal void jtm()
        {
            SetActive(m_FreeTriggerAni, false);
            SetActive(m_FreeLapAni, true);
        }

        // The big win shows its last frame.
        internal void jto()
        {
            SetActive(m_BigWinAni, true);
        }

        // The looping animations stop.
        internal void jtp()
        {
            SetActive(m_FreeLapAni, false);
            SetActive(m_BigWinAni, false);
        }

        // Every animation stops.
        internal void jts()
        {
            if (m_ItemAniRoots != null)
            {
                for (int i = 0; i < m_ItemAniRoots.Length; i++)
                {
                    jtj(i, a.None);
                }
            }
            SetActive(m_FreeTriggerAni, false);
            jtp();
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
