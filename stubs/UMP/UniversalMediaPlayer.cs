// Stands in for the Universal Media Player (UMP) video component: it keeps the source and the playing state
// and plays nothing.
using UnityEngine;

namespace UMP
{
    public class UniversalMediaPlayer : MonoBehaviour
    {
        private bool mIsPlaying;

        public string Source { get; private set; } = string.Empty;

        public bool Loop { get; private set; }

        public bool IsPlaying()
        {
            return mIsPlaying;
        }

        public void OpenVideoFromFile(string path, bool loop)
        {
            Source = path ?? string.Empty;
            Loop = loop;
            mIsPlaying = Source.Length > 0;
        }

        public void Play()
        {
            mIsPlaying = Source.Length > 0;
        }

        public void Stop()
        {
            mIsPlaying = false;
        }
    }
}
