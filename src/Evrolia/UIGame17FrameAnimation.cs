/*
 * Plays, loops or stops the sprite animations of the five-dragon room, picked by index, and shows
 * or hides the lotus plate. An animation's GameObject stays active only while it plays or loops.
 */
using UnityEngine;

namespace Evrolia
{
    // The frame animations of the five-dragon root (game 17): the dragon sequences and the lotus plate.
    internal sealed class UIGame17FrameAnimation : MonoBehaviour
    {
        internal enum AnimType
        {
            Stop,
            Play,
            Loop,
        }

        [SerializeField] private UISpriteAnimation[] m_Animations;
        [SerializeField] private GameObject m_LianhuaRoot;

        // Play the animation of this index once.
        internal void PlayOnce(int index)
        {
            PlayAnimation(index, AnimType.Play);
        }

        internal bool PlayAnimation(int index, AnimType type)
        {
            // A missing array or an index out of range changes nothing and returns false, e.g.
            // index 3 with three animations.
            if (m_Animations == null || index < 0 || index >= m_Animations.Length)
            {
                return false;
            }
            m_Animations[index].gameObject.SetActive(type != AnimType.Stop);
            // Loop is set before the play starts, so Loop repeats the animation and Play runs it
            // once.
            m_Animations[index].Loop = type == AnimType.Loop;
            if (type == AnimType.Stop)
            {
                m_Animations[index].Stop();
            }
            else
            {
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

        // Stop every animation.
        internal void StopAllAni()
        {
            if (m_Animations == null)
            {
                return;
            }
            for (int i = 0; i < m_Animations.Length; i++)
            {
                // Every entry of the array must be set, because each one is stopped and hidden
                // without a null check.
                m_Animations[i].Stop();
                m_Animations[i].gameObject.SetActive(false);
            }
        }
    }
}
