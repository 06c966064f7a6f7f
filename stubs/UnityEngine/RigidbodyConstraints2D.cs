// Stand-in for UnityEngine.RigidbodyConstraints2D (Unity engine), written for this project.
namespace UnityEngine
{
    [System.Flags]
    public enum RigidbodyConstraints2D
    {
        None = 0,
        FreezePositionX = 1,
        FreezePositionY = 2,
        FreezeRotation = 4,
        FreezePosition = 3,
        FreezeAll = 7
    }
}
