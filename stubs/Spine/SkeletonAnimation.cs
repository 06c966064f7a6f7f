// Stand-in for Spine.Unity.SkeletonAnimation (Spine world renderer), written for this project.
using UnityEngine;
namespace Spine.Unity
{
    // Draws nothing; keeps the skin and animations set on it.
    public class SkeletonAnimation : MonoBehaviour
    {
        public string initialSkinName;
        Skeleton skeleton;
        AnimationState state;

        public Skeleton Skeleton { get { if (skeleton == null) Initialize(false); return skeleton; } }
        public AnimationState AnimationState { get { if (state == null) Initialize(false); return state; } }

        // Builds the skeleton in initialSkinName; overwrite builds it again.
        public void Initialize(bool overwrite)
        {
            if (skeleton != null && !overwrite) return;
            skeleton = new Skeleton();
            if (!string.IsNullOrEmpty(initialSkinName)) skeleton.SetSkin(initialSkinName);
            state = new AnimationState();
        }
    }
}
