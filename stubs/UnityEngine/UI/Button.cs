// Stand-in for UnityEngine.UI.Button (Unity UI), written for this project.
namespace UnityEngine.UI
{
    public class Button : MonoBehaviour
    {
        public bool interactable = true;
    }
}
