// Stand-in for DG.Tweening.Tweener (DOTween), written for this project.
using System;
namespace DG.Tweening
{
    public class Tweener : Tween
    {
        internal Tweener(UnityEngine.Object target, float duration, Func<Action<float>> startup) : base(target, duration, startup) { }
    }
}
