// Stand-in for DOTween's shortcut extension methods (DOTween stand-in; not the library's source).
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    /// <summary>The tween shortcuts that the scripts call on Unity objects.</summary>
    public static class ShortcutExtensions
    {
        /// <summary>Tweens the slider's value to endValue.</summary>
        public static Tweener DOValue(this Slider target, float endValue, float duration)
        {
            float from = target.value;
            return DOTween.Add(target, duration, p => target.value = Lerp(from, endValue, p));
        }

        /// <summary>Tweens the world position's y to endValue.</summary>
        public static Tweener DOMoveY(this Transform target, float endValue, float duration)
        {
            float from = target.position.y;
            return DOTween.Add(target, duration, p =>
            {
                Vector3 position = target.position;
                target.position = new Vector3(position.x, Lerp(from, endValue, p), position.z);
            });
        }

        /// <summary>Tweens the named float property of the material to endValue.</summary>
        public static Tweener DOFloat(this Material target, float endValue, string property, float duration)
        {
            float from = target.GetFloat(property);
            return DOTween.Add(target, duration, p => target.SetFloat(property, Lerp(from, endValue, p)));
        }

        /// <summary>Tweens the audio source's volume to endValue.</summary>
        public static Tweener DOFade(this AudioSource target, float endValue, float duration)
        {
            float from = target.volume;
            return DOTween.Add(target, duration, p => target.volume = Lerp(from, endValue, p));
        }

        /// <summary>Tweens the anchored position to endValue.</summary>
        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration)
        {
            Vector2 from = target.anchoredPosition;
            return DOTween.Add(target, duration,
                p => target.anchoredPosition = new Vector2(Lerp(from.x, endValue.x, p), Lerp(from.y, endValue.y, p)));
        }

        /// <summary>Tweens the anchored position's x to endValue.</summary>
        public static Tweener DOAnchorPosX(this RectTransform target, float endValue, float duration)
        {
            float from = target.anchoredPosition.x;
            return DOTween.Add(target, duration,
                p => target.anchoredPosition = new Vector2(Lerp(from, endValue, p), target.anchoredPosition.y));
        }

        /// <summary>Shakes the local rotation by punch, decaying back to the start; replaces an earlier punch on target.</summary>
        public static Tweener DOPunchRotation(this Transform target, Vector3 punch, float duration, int vibrato, float elasticity)
        {
            DOTween.Stop(target, true, true);
            Vector3 from = target.localEulerAngles;
            return DOTween.Add(target, duration, p =>
            {
                float swing = (1f - p) * (float)System.Math.Sin(p * System.Math.PI * vibrato);
                if (swing < 0f)
                {
                    swing *= elasticity;
                }
                target.localEulerAngles = new Vector3(from.x + punch.x * swing, from.y + punch.y * swing, from.z + punch.z * swing);
            }, true);
        }

        /// <summary>Stops the tweens of target where they are, without callbacks.</summary>
        public static void DOKill(this Component target)
        {
            DOTween.Stop(target, false, false);
        }

        /// <summary>Puts the start values of target's tweens back and stops them.</summary>
        public static void DORewind(this Component target)
        {
            DOTween.Stop(target, true, false);
        }

        private static float Lerp(float from, float to, float progress)
        {
            return from * (1f - progress) + to * progress;
        }
    }
}
