// Stand-in for DG.Tweening.RotateMode (DOTween), written for this project.
namespace DG.Tweening
{
    public enum RotateMode
    {
        FastBeyond360
    }
}
