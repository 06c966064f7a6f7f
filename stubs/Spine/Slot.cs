// Stand-in for Spine.Slot (Spine runtime), written for this project.
namespace Spine
{
    public class Slot
    {
        public Attachment Attachment { get; internal set; }
    }
}
