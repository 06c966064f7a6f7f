using Spine.Unity;
using UnityEngine;

/// <summary>
/// Dresses the stick man of a SkeletonGraphic in an outfit skin and a bow, and plays its appear,
/// idle or upgrade animation.
/// </summary>
public class SkeletonGraphicAnimtion : MonoBehaviour
{
    public void SetSkinAndWeapon(string idOutfit, string idBow)
    {
        SkeletonGraphic skeletonGraphic = GetComponent<SkeletonGraphic>();
        skeletonGraphic.Skeleton.SetSkin(idOutfit);
        skeletonGraphic.Skeleton.SetSlotsToSetupPose();
        skeletonGraphic.Skeleton.SetAttachment("bow", idBow);
    }

    /// <summary>
    /// With isAppear the figure plays its appear animation once, then idles.
    /// </summary>
    public void OnStart(string idOutfit, string idBow, bool isAppear)
    {
        SetSkinAndWeapon(idOutfit, idBow);
        if (isAppear)
        {
            GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "appear", false);
            GetComponent<SkeletonGraphic>().AnimationState.AddAnimation(0, "idle", true, 0);
        }
        else
        {
            OnCompleteTweenEndAnim();
        }
    }

    public void OnCompleteTweenEndAnim()
    {
        GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "idle", true);
    }

    public void OnUpgradeAnim()
    {
        GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "upgrade", false);
        GetComponent<SkeletonGraphic>().AnimationState.AddAnimation(0, "idle", true, 0);
    }
}
