// Stand-in for UnityEngine.ForceMode2D (Unity engine), written for this project.
namespace UnityEngine
{
    public enum ForceMode2D { Force = 0, Impulse = 1 }
}
