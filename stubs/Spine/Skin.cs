// Stand-in for Spine.Skin (Spine runtime), written for this project.
namespace Spine
{
    public class Skin
    {
        public Skin(string name) { Name = name; }
        public string Name { get; }
    }
}
