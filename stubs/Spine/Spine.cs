// Stands in for Spine's runtime (spine-unity): skeleton animations. It plays nothing: the animation state keeps
// the track entries set and raises Complete only when a test calls RaiseComplete.
using System.Collections.Generic;

namespace Spine
{
    public class TrackEntry
    {
        public int TrackIndex;
        public string AnimationName;
        public bool Loop;
    }

    public class AnimationState
    {
        public delegate void TrackEntryDelegate(TrackEntry trackEntry);

        public event TrackEntryDelegate Complete;

        private readonly Dictionary<int, TrackEntry> mTracks = new Dictionary<int, TrackEntry>();

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            TrackEntry entry = new TrackEntry { TrackIndex = trackIndex, AnimationName = animationName, Loop = loop };
            mTracks[trackIndex] = entry;
            return entry;
        }

        public TrackEntry GetCurrent(int trackIndex)
        {
            TrackEntry entry;
            return mTracks.TryGetValue(trackIndex, out entry) ? entry : null;
        }

        public void RaiseComplete(int trackIndex)
        {
            TrackEntry entry = GetCurrent(trackIndex);
            if (entry != null && Complete != null)
            {
                Complete(entry);
            }
        }
    }
}

namespace Spine.Unity
{
    public class SkeletonGraphic : UnityEngine.MonoBehaviour
    {
        public Spine.AnimationState AnimationState = new Spine.AnimationState();
    }
}
