// Stand-in for Spine.Animation (Spine runtime), written for this project.
namespace Spine
{
    public class Animation
    {
        public Animation(string name) { Name = name; }
        public string Name { get; }
    }
}
