// Stand-in for DOTween (DG.Tweening): a tween applies its end value as soon as it is made, so it is complete at once.
using UnityEngine;

namespace DG.Tweening
{
    public enum Ease
    {
        InQuad
    }

    public class Tweener
    {
    }

    public static class TweenSettingsExtensions
    {
        // The end value is already applied, so the ease changes nothing.
        public static T SetEase<T>(this T tween, Ease ease) where T : Tweener
        {
            return tween;
        }
    }

    public static class TweenExtensions
    {
        // The end value is already applied, so pausing changes nothing.
        public static T Pause<T>(this T tween) where T : Tweener
        {
            return tween;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            Vector3 position = target.localPosition;
            position.y = endValue;
            target.localPosition = position;
            return new Tweener();
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            target.localScale = endValue;
            return new Tweener();
        }
    }
}
