// Stand-in for DG.Tweening.LoopType (DOTween), written for this project.
namespace DG.Tweening
{
    public enum LoopType
    {
        Restart,
        Yoyo
    }
}
