/*
 * Plays indexed sprite animations in Stop, Play or Loop mode, and fills the lotus plate's value
 * texts.
 */
using UnityEngine;

namespace Game17New
{
    // The frame animations of the new five-dragon root: the dragon sequences and the lotus plate of the free games.
    internal sealed class UIGame17NewFrameAnimation : MonoBehaviour
    {
        internal enum PlayMode
        {
            Stop,
            Play,
            Loop,
        }

        [SerializeField] private UISpriteAnimation[] m_Animations;
        [SerializeField] private GameObject m_LianhuaRoot;
        [SerializeField] private UnityEngine.UI.Text[] m_LianhuaValueTexts;

        private int _curIndex = -1;

        // Play the animation of this index once.
        internal void PlayOnce(int index)
        {
            PlayAnimation(index, PlayMode.Play);
        }

        internal bool PlayAnimation(int index, PlayMode state)
        {
            // An invalid index returns false and changes nothing, not even _curIndex.
            if (m_Animations == null || index < 0 || index >= m_Animations.Length)
            {
                return false;
            }
            _curIndex = index;
            // Stop hides the animation's object, and Play or Loop shows it.
            m_Animations[index].gameObject.SetActive(state != PlayMode.Stop);
            m_Animations[index].Loop = state == PlayMode.Loop;
            if (state == PlayMode.Stop)
            {
                m_Animations[index].Stop();
            }
            else
            {
                // Passes true on each call, so a second call plays again from the first frame.
                m_Animations[index].PlayFromStartToEnd(true);
            }
            return true;
        }

        // The lotus plate shown.
        internal void ShowLianhua(bool show)
        {
            if (m_LianhuaRoot != null)
            {
                m_LianhuaRoot.SetActive(show);
            }
        }

        // A value on the lotus plate.
        internal void SetLianhuaValue(int index, int value)
        {
            if (m_LianhuaValueTexts != null && index >= 0 && index < m_LianhuaValueTexts.Length)
            {
                m_LianhuaValueTexts[index].text = value.ToString();
            }
        }

        // The lotus plate's weights.
        internal void SetLianhuaWeights(int[][] weights)
        {
            if (weights == null)
            {
                return;
            }
            // Takes the first value of each row only. Null or empty rows keep their old text, and
            // rows beyond the texts are dropped by SetLianhuaValue.
            for (int i = 0; i < weights.Length; i++)
            {
                if (weights[i] != null && weights[i].Length > 0)
                {
                    SetLianhuaValue(i, weights[i][0]);
                }
            }
        }

        // Stop every animation.
        internal void StopAll()
        {
            if (m_Animations != null)
            {
                // Stops and hides every animation, whatever its mode, and then forgets the current
                // index.
                for (int i = 0; i < m_Animations.Length; i++)
                {
                    m_Animations[i].Stop();
                    m_Animations[i].gameObject.SetActive(false);
                }
            }
            _curIndex = -1;
        }
    }
}
