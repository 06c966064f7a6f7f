// Stand-in for Spine.TrackEntry (Spine runtime), written for this project.
namespace Spine
{
    public class TrackEntry
    {
        public int TrackIndex { get; internal set; }
        public Animation Animation { get; internal set; }
        public bool Loop { get; set; }
        public TrackEntry Next { get; internal set; }
    }
}
