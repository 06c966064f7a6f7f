// Stand-in for UnityEngine.UI.ScrollRect (Unity UI), written for this project.
namespace UnityEngine.UI
{
    public class ScrollRect : MonoBehaviour
    {
    }
}
