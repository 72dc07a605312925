// Stand-in for DOTween (DG.Tweening): a tween applies its end value as soon as it is made, so it is complete at once.
using UnityEngine;

namespace DG.Tweening
{
    public enum Ease
    {
        Linear,
        InQuad
    }

    public abstract class Tween
    {
        public Ease Ease = Ease.Linear;
        public float Duration;
        public bool IsPaused;
    }

    public class Tweener : Tween
    {
        public Tweener(float duration)
        {
            Duration = duration;
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T tween, Ease ease) where T : Tween
        {
            tween.Ease = ease;
            return tween;
        }
    }

    public static class TweenExtensions
    {
        // The end value is already applied, so pausing only marks the tween.
        public static T Pause<T>(this T tween) where T : Tween
        {
            tween.IsPaused = true;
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
            return new Tweener(duration);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            target.localScale = endValue;
            return new Tweener(duration);
        }
    }
}
