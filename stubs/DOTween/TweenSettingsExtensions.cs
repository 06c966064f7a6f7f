// Stand-in for DG.Tweening.TweenSettingsExtensions (DOTween), written for this project.
namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        // loops -1 repeats forever.
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            // Kept as given; DOTween turns 0 into 1 and below -1 into -1.
            t.loops = loops;
            t.loopType = loopType;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }
    }
}
