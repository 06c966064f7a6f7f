// Stand-in for DG.Tweening.Sequence (DOTween), written for this project.
using System;
namespace DG.Tweening
{
    // Here a sequence is one tween that moves several values together (DOLocalJump).
    public sealed class Sequence : Tween
    {
        internal Sequence(UnityEngine.Object target, float duration, Func<Action<float>> startup) : base(target, duration, startup) { }
    }
}
