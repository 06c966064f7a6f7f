// Stand-in for Spine.Unity.SkeletonGraphic (Spine UI renderer), written for this project.
using UnityEngine;
namespace Spine.Unity
{
    // Draws nothing; keeps the skin and animations set on it.
    public class SkeletonGraphic : MonoBehaviour
    {
        public Skeleton Skeleton { get; } = new Skeleton();
        public AnimationState AnimationState { get; } = new AnimationState();
    }
}
