// Stand-in for Spine.Attachment (Spine runtime), written for this project.
namespace Spine
{
    public class Attachment
    {
        public Attachment(string name) { Name = name; }
        public string Name { get; }
    }
}
