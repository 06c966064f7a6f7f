// Stand-in for UnityEngine.YieldInstruction (Unity engine), written for this project.
namespace UnityEngine
{
    public class YieldInstruction
    {
    }
}
