// Stand-in for UnityEngine.EventSystems.RaycastResult (Unity UI), written for this project.
namespace UnityEngine.EventSystems
{
    public struct RaycastResult
    {
        public GameObject gameObject;
    }
}
