// Stand-in for Unity's AudioSource: plays nothing and keeps its state. A played clip stays playing until Stop, or,
// when it does not loop, until its length has passed (counted on the stand-in's Time; Pause holds the count).
namespace UnityEngine
{
    public partial class AudioSource : Behaviour
    {
        bool started, paused;
        float startedAt, pausedAt;

        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public bool mute { get; set; }

        float Elapsed => (paused ? pausedAt : Time.time) - startedAt;
        public bool isPlaying => started && !paused && clip != null && (loop || Elapsed <= clip.length);

        public void Play()
        {
            if (!isActiveAndEnabled) { Debug.LogWarning("Can not play a disabled audio source"); return; }
            started = true; paused = false; startedAt = Time.time;
        }
        public void Stop() { started = false; paused = false; }
        public void Pause()
        {
            if (!started || paused) return;
            paused = true; pausedAt = Time.time;
        }
        public void UnPause()
        {
            if (!paused) return;
            paused = false; startedAt += Time.time - pausedAt;
        }
    }
}
