// Stand-in for Unity's player loop: objects, frame order, coroutines, timers and destroys (engine stand-in; not Unity's source).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// The one static world of the engine stand-in.
    /// </summary>
    internal static class World
    {
        internal const float FrameTime = 1f / 60f;

        internal static readonly List<GameObject> Objects = new List<GameObject>();

        internal static readonly List<Coroutine> Coroutines = new List<Coroutine>();

        internal static readonly List<PendingInvoke> Invokes = new List<PendingInvoke>();

        internal static readonly List<KeyValuePair<Object, float>> Destroys = new List<KeyValuePair<Object, float>>();

        internal static readonly List<KeyValuePair<string, Action>> Scenes = new List<KeyValuePair<string, Action>>();

        internal static readonly Dictionary<string, GameObject> Prefabs = new Dictionary<string, GameObject>();

        internal static int ActiveScene = -1;

        internal static int PendingScene = -1;

        internal static AsyncOperation PendingOperation;

        private static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

        private static float fixedTimeLeft;

        /// <summary>
        /// A method that Invoke will call.
        /// </summary>
        internal class PendingInvoke
        {
            internal MonoBehaviour Target;
            internal string Method;
            internal float At;
        }

        /// <summary>
        /// Runs one frame in Unity's order.
        /// </summary>
        internal static void RunFrame()
        {
            DestroyDue();
            Time.BeginFrame();
            Input.BeginFrame();
            if (PendingScene >= 0)
            {
                LoadScene();
            }

            for (var pass = 0; pass < 3 && StartNew(); pass++)
            {
            }

            fixedTimeLeft += Time.deltaTime;
            while (fixedTimeLeft >= Time.fixedDeltaTime - 0.0001f)
            {
                fixedTimeLeft -= Time.fixedDeltaTime;
                Time.inFixedStep = true;
                Send("FixedUpdate");
                Physics.Simulate(Time.fixedDeltaTime);
                Time.inFixedStep = false;
            }

            Send("Update");
            foreach (var invoke in Invokes.Where(i => i.At <= Time.time).ToArray())
            {
                Invokes.Remove(invoke);
                if (invoke.Target != null)
                {
                    Call(invoke.Target, invoke.Method, null);
                }
            }

            foreach (var coroutine in Coroutines.Where(c => !c.EndOfFrame).ToArray())
            {
                Step(coroutine);
            }

            foreach (var gameObject in Objects.Where(o => o.activeInHierarchy).ToArray())
            {
                foreach (var component in gameObject.components.ToArray())
                {
                    (component as Animation)?.Advance(Time.deltaTime);
                    (component as AudioSource)?.Advance(Time.deltaTime);
                }
            }

            Send("LateUpdate");
            foreach (var coroutine in Coroutines.Where(c => c.EndOfFrame).ToArray())
            {
                coroutine.EndOfFrame = false;
                Step(coroutine);
            }

            DestroyDue();
        }

        /// <summary>
        /// Destroys what is due; at the start of a frame, what was destroyed between frames (a Player command).
        /// </summary>
        private static void DestroyDue()
        {
            foreach (var pair in Destroys.Where(d => d.Value <= Time.time).ToArray())
            {
                Destroys.Remove(pair);
                DestroyNow(pair.Key);
            }
        }

        /// <summary>
        /// Queues a destroy for the end of the frame at that scaled time.
        /// </summary>
        internal static void QueueDestroy(Object obj, float at)
        {
            Destroys.Add(new KeyValuePair<Object, float>(obj, at));
        }

        /// <summary>
        /// Destroys an object (a GameObject with its children) and calls OnDestroy.
        /// </summary>
        internal static void DestroyNow(Object obj)
        {
            if (obj == null)
            {
                return;
            }

            var gameObject = obj as GameObject;
            if (gameObject == null)
            {
                var component = obj as Component;
                if (component != null)
                {
                    component.gameObject.components.Remove(component);
                    CallOnDestroy(component);
                }

                obj.destroyed = true;
                return;
            }

            foreach (var child in gameObject.transform.children.ToArray())
            {
                DestroyNow(child.gameObject);
            }

            foreach (var component in gameObject.components.ToArray())
            {
                CallOnDestroy(component);
                component.destroyed = true;
            }

            gameObject.transform.SetParent(null, false);
            gameObject.destroyed = true;
            Objects.Remove(gameObject);
        }

        /// <summary>
        /// Calls a message by name on a behaviour; an exception is logged and the loop goes on.
        /// </summary>
        internal static void Call(MonoBehaviour behaviour, string name, object arg)
        {
            var method = Find(behaviour.GetType(), name);
            if (method == null)
            {
                return;
            }

            try
            {
                method.Invoke(behaviour, method.GetParameters().Length == 0 ? null : new[] { arg });
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }

        /// <summary>
        /// Advances a coroutine to its next yield, unless its object is gone or inactive.
        /// </summary>
        internal static void Step(Coroutine coroutine)
        {
            if (coroutine.Owner == null || !coroutine.Owner.gameObject.activeInHierarchy)
            {
                Coroutines.Remove(coroutine);
                return;
            }

            if (Time.time < coroutine.WaitUntil)
            {
                return;
            }

            try
            {
                if (!coroutine.Routine.MoveNext())
                {
                    Coroutines.Remove(coroutine);
                    return;
                }
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                Coroutines.Remove(coroutine);
                return;
            }

            var wait = coroutine.Routine.Current as WaitForSeconds;
            coroutine.WaitUntil = wait != null ? Time.time + wait.Seconds : 0f;
            coroutine.EndOfFrame = coroutine.Routine.Current is WaitForEndOfFrame;
        }

        /// <summary>
        /// Destroys every object and forgets all pending work (scenes and prefabs stay registered).
        /// </summary>
        internal static void Clear()
        {
            foreach (var gameObject in Objects.Where(o => o.transform.parent == null).ToArray())
            {
                DestroyNow(gameObject);
            }

            Coroutines.Clear();
            Invokes.Clear();
            Destroys.Clear();
            ActiveScene = PendingScene = -1;
            fixedTimeLeft = 0f;
        }

        private static void LoadScene()
        {
            var index = PendingScene;
            PendingScene = -1;
            foreach (var root in Objects.Where(o => o.transform.parent == null && !o.kept).ToArray())
            {
                DestroyNow(root);
            }

            ActiveScene = index;
            var kept = Objects.Count;
            Scenes[index].Value();
            AudioSource.Awaken(Objects.Skip(kept).Where(o => o.activeInHierarchy).SelectMany(o => o.GetComponents<AudioSource>()));
            foreach (var behaviour in Behaviours())
            {
                Call(behaviour, "OnLevelWasLoaded", index);
            }

            if (PendingOperation != null)
            {
                PendingOperation.isDone = true;
                PendingOperation = null;
            }
        }

        private static bool StartNew()
        {
            var any = false;
            foreach (var behaviour in Behaviours().Where(b => !b.started))
            {
                behaviour.started = any = true;
                Call(behaviour, "Start", null);
            }

            return any;
        }

        private static void Send(string message)
        {
            foreach (var behaviour in Behaviours().Where(b => b.started))
            {
                if (behaviour.isActiveAndEnabled && !behaviour.destroyed)
                {
                    Call(behaviour, message, null);
                }
            }
        }

        private static MonoBehaviour[] Behaviours()
        {
            return Objects.Where(o => o.activeInHierarchy)
                .SelectMany(o => o.components.OfType<MonoBehaviour>())
                .Where(b => b.enabled).ToArray();
        }

        private static void CallOnDestroy(Component component)
        {
            var behaviour = component as MonoBehaviour;
            if (behaviour != null && !behaviour.destroyed && (behaviour.started || behaviour.gameObject.activeInHierarchy))
            {
                Call(behaviour, "OnDestroy", null);
            }

            Invokes.RemoveAll(i => i.Target == component);
        }

        private static MethodInfo Find(Type type, string name)
        {
            var key = type.FullName + "." + name;
            MethodInfo method;
            if (!methods.TryGetValue(key, out method))
            {
                for (var t = type; method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
                }

                methods[key] = method;
            }

            return method;
        }
    }

    /// <summary>
    /// A running coroutine.
    /// </summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour Owner;
        internal readonly IEnumerator Routine;
        internal float WaitUntil;
        internal bool EndOfFrame;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Owner = owner;
            Routine = routine;
        }
    }

    /// <summary>
    /// Base of what a coroutine may yield.
    /// </summary>
    public class YieldInstruction
    {
    }

    /// <summary>
    /// Waits that many seconds of scaled time.
    /// </summary>
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float Seconds;

        /// <summary>
        /// Waits that many seconds of scaled time.
        /// </summary>
        public WaitForSeconds(float seconds)
        {
            Seconds = seconds;
        }
    }

    /// <summary>
    /// Waits for the end of the frame.
    /// </summary>
    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    /// <summary>
    /// Simulated time: every frame is 1/60 s of unscaled time.
    /// </summary>
    public class Time
    {
        internal static bool inFixedStep;

        private static float frameDelta;

        /// <summary>
        /// Scaled time since the start.
        /// </summary>
        public static float time { get; private set; }

        /// <summary>
        /// Scaled seconds of this frame (the fixed step inside FixedUpdate).
        /// </summary>
        public static float deltaTime
        {
            get { return inFixedStep ? fixedDeltaTime : frameDelta; }
        }

        /// <summary>
        /// Smoothed frame time.
        /// </summary>
        public static float smoothDeltaTime
        {
            get { return frameDelta; }
        }

        /// <summary>
        /// Length of a physics step.
        /// </summary>
        public static float fixedDeltaTime { get; set; } = 0.02f;

        /// <summary>
        /// Unscaled seconds of this frame.
        /// </summary>
        public static float unscaledDeltaTime { get; private set; }

        /// <summary>
        /// Unscaled time since the start.
        /// </summary>
        public static float unscaledTime { get; private set; }

        /// <summary>
        /// Unscaled time since the start.
        /// </summary>
        public static float realtimeSinceStartup
        {
            get { return unscaledTime; }
        }

        /// <summary>
        /// Speed of scaled time; 0 stops it.
        /// </summary>
        public static float timeScale { get; set; } = 1f;

        /// <summary>
        /// Number of frames run.
        /// </summary>
        public static int frameCount { get; private set; }

        internal static void BeginFrame()
        {
            frameCount++;
            unscaledDeltaTime = World.FrameTime;
            unscaledTime += World.FrameTime;
            frameDelta = World.FrameTime * timeScale;
            time += frameDelta;
        }

        internal static void Reset()
        {
            time = unscaledTime = frameDelta = 0f;
            frameCount = 0;
            timeScale = 1f;
        }
    }
}
