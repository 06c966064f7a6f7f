// Stand-in for Spine.AnimationState (Spine runtime), written for this project.
using System.Collections.Generic;
namespace Spine
{
    // Keeps the animation set on each track and those queued after it; nothing is played.
    public class AnimationState
    {
        readonly Dictionary<int, TrackEntry> tracks = new Dictionary<int, TrackEntry>();

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            TrackEntry entry = new TrackEntry { Animation = new Animation(animationName), Loop = loop };
            tracks[trackIndex] = entry;
            return entry;
        }

        // Queued after the track's last entry (Next); on an empty track it becomes the current one.
        public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay)
        {
            TrackEntry entry = new TrackEntry { Animation = new Animation(animationName), Loop = loop };
            TrackEntry last = GetCurrent(trackIndex);
            if (last == null)
            {
                tracks[trackIndex] = entry;
                return entry;
            }
            while (last.Next != null) last = last.Next;
            last.Next = entry;
            return entry;
        }

        public TrackEntry GetCurrent(int trackIndex)
        {
            tracks.TryGetValue(trackIndex, out TrackEntry entry);
            return entry;
        }
    }
}
