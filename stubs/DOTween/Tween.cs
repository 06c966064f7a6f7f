// Stand-in for DG.Tweening.Tween (DOTween), written for this project.
using System;
using DG.Tweening.Core;
namespace DG.Tweening
{
    public abstract class Tween
    {
        internal readonly UnityEngine.Object target;
        internal Ease ease = Ease.OutQuad; // DOTween's default ease
        internal int loops = 1;
        internal LoopType loopType = LoopType.Restart;
        internal TweenCallback onComplete;
        internal bool killed;
        readonly float duration;
        readonly Func<Action<float>> startup;
        Action<float> apply;
        double elapsed;

        internal Tween(UnityEngine.Object target, float duration, Func<Action<float>> startup)
        {
            this.target = target;
            this.duration = duration;
            this.startup = startup;
            DOTweenComponent.Add(this);
        }

        // Moves the tween on by dt seconds and applies the eased value; true once all loops are done.
        internal bool Advance(float dt)
        {
            // Start values are read when the tween first runs, as DOTween does.
            if (apply == null) apply = startup();
            elapsed += dt;
            long cycle = duration > 0f ? (long)(elapsed / duration) : long.MaxValue;
            bool done = loops >= 0 && cycle >= loops;
            if (duration <= 0f && loops < 0) cycle = 0;
            float f = done || duration <= 0f ? 1f : (float)((elapsed - cycle * (double)duration) / duration);
            if (done) cycle = loops - 1;
            bool backward = loopType == LoopType.Yoyo && cycle % 2 == 1;
            apply(Evaluate(ease, backward ? 1f - f : f));
            return done;
        }

        static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.InOutSine: return -(MathF.Cos(MathF.PI * t) - 1f) / 2f;
                case Ease.OutBack:
                    const float s = 1.70158f;
                    t -= 1f;
                    return t * t * ((s + 1f) * t + s) + 1f;
                default: return t * (2f - t);
            }
        }
    }
}
