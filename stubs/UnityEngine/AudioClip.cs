// Stand-in for UnityEngine.AudioClip (Unity engine), written for this project.
namespace UnityEngine
{
    public class AudioClip : Object
    {
    }
}
