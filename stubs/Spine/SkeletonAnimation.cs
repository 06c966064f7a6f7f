// Stand-in for Spine.Unity.SkeletonAnimation (Spine renderer), written for this project.
using UnityEngine;
namespace Spine.Unity
{
    // Draws nothing; the scripts only keep a reference to it.
    public class SkeletonAnimation : MonoBehaviour
    {
    }
}
