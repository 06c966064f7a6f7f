// Stand-in for UnityEngine.WaitForFixedUpdate (Unity engine), written for this project.
namespace UnityEngine
{
    public sealed class WaitForFixedUpdate : YieldInstruction
    {
    }
}
