// Stand-in for UnityEngine.EventSystems.PointerEventData (Unity UI), written for this project; the host fills it in.
namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public Vector2 position;
        public RaycastResult pointerCurrentRaycast;
    }
}
