// Stand-in for DG.Tweening.TweenCallback (DOTween), written for this project.
namespace DG.Tweening
{
    public delegate void TweenCallback();
}
