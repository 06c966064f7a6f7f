// Stand-in for UnityEngine.EventSystems.IPointerDownHandler (Unity UI), written for this project.
namespace UnityEngine.EventSystems
{
    public interface IPointerDownHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }
}
