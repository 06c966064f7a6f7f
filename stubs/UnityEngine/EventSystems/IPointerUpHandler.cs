// Stand-in for UnityEngine.EventSystems.IPointerUpHandler (Unity UI), written for this project.
namespace UnityEngine.EventSystems
{
    public interface IPointerUpHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }
}
