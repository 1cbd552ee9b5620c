// Stand-in for DOTween's DOTween class and its update loop (DOTween stand-in; not the library's source).
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>Global tween settings; keeps the hidden object that runs the tweens.</summary>
    public static class DOTween
    {
        /// <summary>Whether tweens created from now on run in unscaled time.</summary>
        public static bool defaultTimeScaleIndependent;

        private static TweenRunner runner;

        internal static Tweener Add(Object target, float duration, System.Action<float> apply, bool isPunch = false)
        {
            if (runner == null)
            {
                GameObject obj = new GameObject("[DOTween]");
                Object.DontDestroyOnLoad(obj);
                runner = obj.AddComponent<TweenRunner>();
            }
            Tweener tween = new Tweener(target, duration, defaultTimeScaleIndependent, apply, isPunch);
            runner.Tweens.Add(tween);
            return tween;
        }

        internal static void Stop(Object target, bool rewind, bool punchOnly)
        {
            if (runner == null)
            {
                return;
            }
            foreach (Tweener tween in runner.Tweens.FindAll(t => ReferenceEquals(t.Target, target) && (t.IsPunch || !punchOnly)))
            {
                if (rewind)
                {
                    tween.Apply(0f);
                }
                // Rewinding also kills the tween in this stub, whereas DOTween's DORewind only
                // rewinds and pauses it so it can be played again.
                tween.Killed = true;
                runner.Tweens.Remove(tween);
            }
        }
    }

    /// <summary>The hidden kept behaviour whose Update advances every tween.</summary>
    internal class TweenRunner : MonoBehaviour
    {
        internal readonly List<Tweener> Tweens = new List<Tweener>();

        private void Update()
        {
            foreach (Tweener tween in Tweens.ToArray())
            {
                if (tween.Killed)
                {
                    continue;
                }
                if (tween.Target == null)
                {
                    tween.Killed = true;
                    Tweens.Remove(tween);
                    continue;
                }
                tween.Elapsed += tween.Unscaled ? Time.unscaledDeltaTime : Time.deltaTime;
                // Progress grows linearly with time in this stub, whereas DOTween eases tweens
                // with its default ease type (OutQuad unless changed).
                float progress = System.Math.Min(1f, tween.Elapsed / tween.Duration);
                bool done = progress >= 1f;
                if (done)
                {
                    tween.Killed = true;
                    Tweens.Remove(tween);
                }
                tween.Apply(progress);
                tween.UpdateCallback?.Invoke();
                if (done)
                {
                    tween.CompleteCallback?.Invoke();
                }
            }
        }
    }
}
