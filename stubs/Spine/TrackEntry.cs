// Stand-in for Spine.TrackEntry (Spine runtime), written for this project.
namespace Spine
{
    public class TrackEntry
    {
        public Animation Animation { get; internal set; }
        public bool Loop { get; set; }
        public TrackEntry Next { get; internal set; }
    }
}
