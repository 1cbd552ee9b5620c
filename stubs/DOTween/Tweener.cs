// Stand-in for DOTween's Tweener and TweenCallback (DOTween stand-in; not the library's source).
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>A callback that a tween calls on its updates or at its end.</summary>
    public delegate void TweenCallback();

    /// <summary>One running tween: drives a value linearly from its start to its end over its duration.</summary>
    public class Tweener
    {
        internal readonly Object Target;
        internal readonly float Duration;
        internal readonly bool Unscaled;
        internal readonly bool IsPunch;
        internal readonly System.Action<float> Apply;
        internal float Elapsed;
        internal bool Killed;
        internal TweenCallback UpdateCallback;
        internal TweenCallback CompleteCallback;

        internal Tweener(Object target, float duration, bool unscaled, System.Action<float> apply, bool isPunch)
        {
            Target = target;
            Duration = duration;
            Unscaled = unscaled;
            Apply = apply;
            IsPunch = isPunch;
        }

        /// <summary>Sets the callback called after each update of the value.</summary>
        public Tweener OnUpdate(TweenCallback action)
        {
            UpdateCallback = action;
            return this;
        }

        /// <summary>Sets the callback called once the end value is reached.</summary>
        public Tweener OnComplete(TweenCallback action)
        {
            CompleteCallback = action;
            return this;
        }
    }
}
