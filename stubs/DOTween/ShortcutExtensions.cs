// Stand-in for DG.Tweening.ShortcutExtensions (DOTween), written for this project.
using UnityEngine;
namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                Vector3 from = target.localScale;
                return e => target.localScale = from + (endValue - from) * e;
            });
        }

        public static Tweener DOMoveY(this Transform target, float endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                float from = target.position.y;
                return e =>
                {
                    Vector3 p = target.position;
                    p.y = from + (endValue - from) * e;
                    target.position = p;
                };
            });
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                float from = target.localPosition.x;
                return e =>
                {
                    Vector3 p = target.localPosition;
                    p.x = from + (endValue - from) * e;
                    target.localPosition = p;
                };
            });
        }

        // FastBeyond360: the angles are tweened as numbers, so -360 from 0 is one whole turn.
        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode)
        {
            return new Tweener(target, duration, () =>
            {
                Vector3 from = target.localEulerAngles;
                return e => target.localEulerAngles = from + (endValue - from) * e;
            });
        }

        // Moves to endValue while hopping numJumps times jumpPower high above the straight path.
        public static Sequence DOLocalJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration)
        {
            return new Sequence(target, duration, () =>
            {
                Vector3 from = target.localPosition;
                return e =>
                {
                    float hop = e * numJumps % 1f;
                    target.localPosition = from + (endValue - from) * e + Vector3.up * (jumpPower * 4f * hop * (1f - hop));
                };
            });
        }

        // The scripts only kill without completing (complete is false).
        public static int DOKill(this Component target, bool complete = false)
        {
            // The complete argument is ignored here: this stub only kills, unlike DOTween, where
            // complete true first sends each tween to its end value and runs its completion
            // callback.
            return Core.DOTweenComponent.Kill(target);
        }
    }
}
