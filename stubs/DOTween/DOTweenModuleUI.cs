// Stand-in for DG.Tweening.DOTweenModuleUI (DOTween's UI shortcuts), written for this project.
using UnityEngine;
using UnityEngine.UI;
namespace DG.Tweening
{
    public static class DOTweenModuleUI
    {
        /// <summary>
        /// Unlike DOTween's DOAnchorPos, this takes no snapping argument.
        /// </summary>
        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                Vector2 from = target.anchoredPosition;
                return e => target.anchoredPosition = from + (endValue - from) * e;
            });
        }

        public static Tweener DOAnchorPos3D(this RectTransform target, Vector3 endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                Vector3 from = target.anchoredPosition3D;
                return e => target.anchoredPosition3D = from + (endValue - from) * e;
            });
        }

        public static Tweener DOColor(this Image target, Color endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                Color from = target.color;
                return e => target.color = new Color(from.r + (endValue.r - from.r) * e, from.g + (endValue.g - from.g) * e,
                    from.b + (endValue.b - from.b) * e, from.a + (endValue.a - from.a) * e);
            });
        }
    }
}
