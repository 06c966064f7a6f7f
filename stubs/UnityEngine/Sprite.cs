// Stand-in for UnityEngine.Sprite (Unity engine), written for this project.
namespace UnityEngine
{
    public class Sprite : Object
    {
    }
}
