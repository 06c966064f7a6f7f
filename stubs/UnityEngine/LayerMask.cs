// Stand-in for UnityEngine.LayerMask (Unity engine), written for this project.
namespace UnityEngine
{
    [System.Serializable]
    public struct LayerMask
    {
    }
}
