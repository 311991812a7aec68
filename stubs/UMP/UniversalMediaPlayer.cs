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

        public void Stop(bool resetTexture = true)
        {
            mIsPlaying = false;
        }

        // The live-stream additions (UTAGE): the stream's name, and opening it with the screen's orientation.
        public string UTAGE_GetStreamName()
        {
            return Source;
        }

        public void UTAGE_SetStreamName(string streamName)
        {
            Source = streamName ?? string.Empty;
        }

        public void UTAGE_OnArgs(string streamName, bool isLandscape)
        {
            Source = streamName ?? string.Empty;
            mIsPlaying = Source.Length > 0;
        }
    }
}
