// Stand-in for Unity's legacy Animation: transform curves and events (engine stand-in; not Unity's source).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// How a clip behaves at its end.
    /// </summary>
    public enum WrapMode
    {
        Default, Once, Loop, PingPong, ClampForever
    }

    /// <summary>
    /// A key of a curve.
    /// </summary>
    public struct Keyframe
    {
        /// <summary>
        /// Time of the key.
        /// </summary>
        public float time;

        /// <summary>
        /// Value at that time.
        /// </summary>
        public float value;

        /// <summary>
        /// A key at that time with that value.
        /// </summary>
        public Keyframe(float time, float value)
        {
            this.time = time;
            this.value = value;
        }
    }

    /// <summary>
    /// A curve, linear between its keys.
    /// </summary>
    public class AnimationCurve
    {
        /// <summary>
        /// The keys in time order.
        /// </summary>
        public Keyframe[] keys { get; private set; }

        /// <summary>
        /// A curve through these keys.
        /// </summary>
        public AnimationCurve(params Keyframe[] keys)
        {
            this.keys = keys.OrderBy(k => k.time).ToArray();
        }

        /// <summary>
        /// A straight curve between two keys.
        /// </summary>
        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            return new AnimationCurve(new Keyframe(timeStart, valueStart), new Keyframe(timeEnd, valueEnd));
        }

        /// <summary>
        /// The value at a time.
        /// </summary>
        public float Evaluate(float time)
        {
            if (time <= keys[0].time)
            {
                return keys[0].value;
            }

            for (var i = 1; i < keys.Length; i++)
            {
                if (time <= keys[i].time)
                {
                    var a = keys[i - 1];
                    return Mathf.Lerp(a.value, keys[i].value, (time - a.time) / (keys[i].time - a.time));
                }
            }

            return keys[keys.Length - 1].value;
        }
    }

    /// <summary>
    /// A method the clip calls when playback passes its time.
    /// </summary>
    public class AnimationEvent
    {
        /// <summary>
        /// Time of the event.
        /// </summary>
        public float time;

        /// <summary>
        /// Method called on the object's scripts.
        /// </summary>
        public string functionName;
    }

    /// <summary>
    /// A clip of transform curves and events.
    /// </summary>
    public class AnimationClip : Object
    {
        internal readonly List<KeyValuePair<string, KeyValuePair<string, AnimationCurve>>> curves = new List<KeyValuePair<string, KeyValuePair<string, AnimationCurve>>>();

        internal readonly List<AnimationEvent> events = new List<AnimationEvent>();

        /// <summary>
        /// The clip's length: its last key's time.
        /// </summary>
        public float length
        {
            get
            {
                var last = curves.Select(c => c.Value.Value.keys.Last().time).Concat(events.Select(e => e.time));
                return last.DefaultIfEmpty(0f).Max();
            }
        }

        /// <summary>
        /// How the clip behaves at its end.
        /// </summary>
        public WrapMode wrapMode { get; set; }

        /// <summary>
        /// Animates a transform property ("localPosition.x" and the like) of the object at that path.
        /// </summary>
        public void SetCurve(string relativePath, Type type, string propertyName, AnimationCurve curve)
        {
            curves.Add(new KeyValuePair<string, KeyValuePair<string, AnimationCurve>>(relativePath,
                new KeyValuePair<string, AnimationCurve>(propertyName, curve)));
        }

        /// <summary>
        /// Adds an event.
        /// </summary>
        public void AddEvent(AnimationEvent animationEvent)
        {
            events.Add(animationEvent);
        }
    }

    /// <summary>
    /// Playback state of one clip.
    /// </summary>
    public class AnimationState
    {
        internal AnimationClip clip;

        internal bool playing;

        /// <summary>
        /// Playback time in seconds.
        /// </summary>
        public float time { get; set; }

        /// <summary>
        /// Name of the state.
        /// </summary>
        public string name { get; internal set; }

        /// <summary>
        /// The clip's length.
        /// </summary>
        public float length
        {
            get { return clip.length; }
        }

        /// <summary>
        /// Time as a part of the length.
        /// </summary>
        public float normalizedTime
        {
            get { return length > 0f ? time / length : 0f; }
            set { time = value * length; }
        }

        /// <summary>
        /// How the state behaves at its end.
        /// </summary>
        public WrapMode wrapMode { get; set; }
    }

    /// <summary>
    /// Legacy animation player: curves are applied after Update, events called as playback passes them.
    /// </summary>
    public class Animation : Behaviour
    {
        private readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

        private AnimationClip defaultClip;

        private bool autoPlayed;

        /// <summary>
        /// The default clip.
        /// </summary>
        public AnimationClip clip
        {
            get { return defaultClip; }
            set
            {
                defaultClip = value;
                if (value != null && !states.ContainsKey(value.name))
                {
                    AddClip(value, value.name);
                }
            }
        }

        /// <summary>
        /// Whether the default clip plays by itself at the start.
        /// </summary>
        public bool playAutomatically { get; set; } = true;

        /// <summary>
        /// Whether a clip is playing.
        /// </summary>
        public bool isPlaying
        {
            get { return states.Values.Any(s => s.playing); }
        }

        /// <summary>
        /// The state of a clip by name.
        /// </summary>
        public AnimationState this[string name]
        {
            get
            {
                AnimationState state;
                return states.TryGetValue(name, out state) ? state : null;
            }
        }

        /// <summary>
        /// Adds a clip under a name.
        /// </summary>
        public void AddClip(AnimationClip clip, string newName)
        {
            states[newName] = new AnimationState { clip = clip, name = newName, wrapMode = clip.wrapMode };
        }

        /// <summary>
        /// Plays the default clip.
        /// </summary>
        public bool Play()
        {
            return defaultClip != null && Play(defaultClip.name);
        }

        /// <summary>
        /// Plays a clip by name from its start, stopping the others.
        /// </summary>
        public bool Play(string animation)
        {
            var state = this[animation];
            if (state == null)
            {
                Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found");
                return false;
            }

            foreach (var other in states.Values)
            {
                other.playing = false;
            }

            autoPlayed = true;
            state.time = 0f;
            state.playing = true;
            return true;
        }

        /// <summary>
        /// Applies the playing clips at their current time.
        /// </summary>
        public void Sample()
        {
            foreach (var state in states.Values.Where(s => s.playing))
            {
                Apply(state);
            }
        }

        internal void Advance(float deltaTime)
        {
            if (!enabled)
            {
                return;
            }

            if (!autoPlayed && playAutomatically && defaultClip != null)
            {
                Play();
                deltaTime = 0f;
            }

            autoPlayed = true;
            foreach (var state in states.Values.Where(s => s.playing).ToArray())
            {
                var from = state.time;
                state.time += deltaTime;
                var length = state.length;
                foreach (var animationEvent in state.clip.events.Where(e => e.time > from && e.time <= state.time))
                {
                    gameObject.SendMessageAll(animationEvent.functionName, null, false);
                }

                if (state.time >= length)
                {
                    if (state.wrapMode == WrapMode.Loop && length > 0f)
                    {
                        state.time %= length;
                    }
                    else
                    {
                        state.time = length;
                        state.playing = false;
                    }
                }

                Apply(state);
            }
        }

        private void Apply(AnimationState state)
        {
            foreach (var curve in state.clip.curves)
            {
                var target = curve.Key == string.Empty ? transform : transform.Find(curve.Key);
                var parts = curve.Value.Key.Split('.');
                var value = curve.Value.Value.Evaluate(state.time);
                var axis = parts[1] == "x" ? 0 : parts[1] == "y" ? 1 : 2;
                if (parts[0] == "localScale")
                {
                    target.localScale = With(target.localScale, axis, value);
                }
                else
                {
                    target.localPosition = With(target.localPosition, axis, value);
                }
            }
        }

        private static Vector3 With(Vector3 vector, int axis, float value)
        {
            return new Vector3(axis == 0 ? value : vector.x, axis == 1 ? value : vector.y, axis == 2 ? value : vector.z);
        }
    }
}
