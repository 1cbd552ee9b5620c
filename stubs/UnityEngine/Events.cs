// Stand-in for Unity's UnityEvent: runtime listeners and the persistent calls a scene sets (engine stand-in; not Unity's source).
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine.Events
{
    /// <summary>
    /// A listener without arguments.
    /// </summary>
    public delegate void UnityAction();

    /// <summary>
    /// A listener with one argument.
    /// </summary>
    public delegate void UnityAction<T0>(T0 arg0);

    /// <summary>
    /// Persistent calls: a target and a method name, as the editor stores them.
    /// </summary>
    public abstract class UnityEventBase
    {
        private readonly List<KeyValuePair<Object, KeyValuePair<string, object>>> persistent = new List<KeyValuePair<Object, KeyValuePair<string, object>>>();

        /// <summary>
        /// Number of persistent calls.
        /// </summary>
        public int GetPersistentEventCount()
        {
            return persistent.Count;
        }

        /// <summary>
        /// Target of a persistent call.
        /// </summary>
        public Object GetPersistentTarget(int index)
        {
            return persistent[index].Key;
        }

        /// <summary>
        /// Method name of a persistent call.
        /// </summary>
        public string GetPersistentMethodName(int index)
        {
            return persistent[index].Value.Key;
        }

        /// <summary>
        /// Adds a persistent call (stands in for what the Unity editor serializes with a scene).
        /// </summary>
        public void AddPersistentListener(Object target, string methodName, object argument = null)
        {
            persistent.Add(new KeyValuePair<Object, KeyValuePair<string, object>>(target, new KeyValuePair<string, object>(methodName, argument)));
        }

        /// <summary>
        /// Calls the persistent methods by reflection: with their fixed argument, the event's argument, or none.
        /// </summary>
        protected void InvokePersistent(object dynamicArgument)
        {
            foreach (var call in persistent.ToArray())
            {
                var argument = call.Value.Value ?? dynamicArgument;
                var method = call.Key.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .Where(m => m.Name == call.Value.Key)
                    .OrderBy(m => m.GetParameters().Length == (argument == null ? 0 : 1) ? 0 : 1).First();
                method.Invoke(call.Key, method.GetParameters().Length == 0 ? null : new[] { argument });
            }
        }
    }

    /// <summary>
    /// An event without arguments.
    /// </summary>
    public class UnityEvent : UnityEventBase
    {
        private readonly List<UnityAction> listeners = new List<UnityAction>();

        /// <summary>
        /// Adds a runtime listener.
        /// </summary>
        public void AddListener(UnityAction call)
        {
            listeners.Add(call);
        }

        /// <summary>
        /// Calls the persistent calls, then the runtime listeners.
        /// </summary>
        public void Invoke()
        {
            InvokePersistent(null);
            foreach (var listener in listeners.ToArray())
            {
                listener();
            }
        }
    }

    /// <summary>
    /// An event with one argument.
    /// </summary>
    public class UnityEvent<T0> : UnityEventBase
    {
        private readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();

        /// <summary>
        /// Adds a runtime listener.
        /// </summary>
        public void AddListener(UnityAction<T0> call)
        {
            listeners.Add(call);
        }

        /// <summary>
        /// Calls the persistent calls, then the runtime listeners.
        /// </summary>
        public void Invoke(T0 arg0)
        {
            InvokePersistent(arg0);
            foreach (var listener in listeners.ToArray())
            {
                listener(arg0);
            }
        }
    }
}
