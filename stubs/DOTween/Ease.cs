// Stand-in for DG.Tweening.Ease (DOTween), written for this project.
namespace DG.Tweening
{
    public enum Ease
    {
        Linear,
        OutQuad,
        InOutSine,
        OutBack
    }
}
