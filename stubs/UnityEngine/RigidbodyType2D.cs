// Stand-in for UnityEngine.RigidbodyType2D (Unity engine), written for this project.
namespace UnityEngine
{
    public enum RigidbodyType2D { Dynamic = 0, Kinematic = 1, Static = 2 }
}
