// Stand-in for Unity's GameObject (engine stand-in; written from the scripts' use, not Unity's source).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// An object of the scene: a transform and a list of components.
    /// </summary>
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();

        internal bool kept;

        internal Func<GameObject> prefabBuild;

        private bool activeSelfValue = true;

        /// <summary>
        /// Makes an object in the scene with the given components (a RectTransform among them replaces the Transform).
        /// </summary>
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            var rect = components.Contains(typeof(RectTransform));
            AddInternal(rect ? typeof(RectTransform) : typeof(Transform));
            World.Objects.Add(this);
            foreach (var type in components.Where(t => t != typeof(RectTransform) && t != typeof(Transform)))
            {
                AddComponent(type);
            }
        }

        /// <summary>
        /// Makes an object in the scene.
        /// </summary>
        public GameObject() : this("New Game Object")
        {
        }

        /// <summary>
        /// A prefab asset: outside the scene, instantiated by building it anew.
        /// </summary>
        internal GameObject(string name, Func<GameObject> build)
        {
            this.name = name;
            prefabBuild = build;
            AddInternal(typeof(Transform));
        }

        /// <summary>
        /// The object's transform.
        /// </summary>
        public Transform transform { get; private set; }

        /// <summary>
        /// The object's tag.
        /// </summary>
        public string tag { get; set; } = "Untagged";

        /// <summary>
        /// The object's layer.
        /// </summary>
        public int layer { get; set; }

        /// <summary>
        /// The object's own active flag.
        /// </summary>
        public bool activeSelf
        {
            get { return activeSelfValue; }
        }

        /// <summary>
        /// Whether it and all its parents are active.
        /// </summary>
        public bool activeInHierarchy
        {
            get { return !destroyed && activeSelfValue && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        /// <summary>
        /// Activates or deactivates the object; sources that become active play on awake.
        /// </summary>
        public void SetActive(bool value)
        {
            var wasActive = activeInHierarchy;
            activeSelfValue = value;
            if (!wasActive && activeInHierarchy)
            {
                AudioSource.Awaken(GetComponentsInChildren<AudioSource>());
            }
        }

        /// <summary>
        /// Adds a component, and first those its [RequireComponent] names.
        /// </summary>
        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        /// <summary>
        /// Adds a component, and first those its [RequireComponent] names.
        /// </summary>
        public Component AddComponent(Type type)
        {
            foreach (RequireComponent require in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (GetComponent(require.RequiredType) == null)
                {
                    AddComponent(require.RequiredType);
                }
            }

            return AddInternal(type);
        }

        /// <summary>
        /// The first component of that type, or null.
        /// </summary>
        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        /// <summary>
        /// The first component of that type, or null.
        /// </summary>
        public Component GetComponent(Type type)
        {
            return components.FirstOrDefault(type.IsInstanceOfType);
        }

        /// <summary>
        /// Every component of that type.
        /// </summary>
        public T[] GetComponents<T>()
        {
            return components.OfType<T>().ToArray();
        }

        internal Component[] GetComponents(Type type)
        {
            return components.Where(type.IsInstanceOfType).ToArray();
        }

        /// <summary>
        /// The first component of that type on this or an active child.
        /// </summary>
        public T GetComponentInChildren<T>()
        {
            return GetComponentsInChildren<T>().FirstOrDefault();
        }

        /// <summary>
        /// The components of that type on this and its active children, depth first.
        /// </summary>
        public T[] GetComponentsInChildren<T>()
        {
            var result = new List<T>();
            Collect(this, result);
            return result.ToArray();
        }

        /// <summary>
        /// An active object by name or "a/b" path.
        /// </summary>
        public static GameObject Find(string name)
        {
            var parts = name.Trim('/').Split('/');
            return World.Objects.FirstOrDefault(o => o.activeInHierarchy && MatchesPath(o.transform, parts, parts.Length - 1));
        }

        /// <summary>
        /// An active object with that tag.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag)
        {
            return World.Objects.FirstOrDefault(o => o.activeInHierarchy && o.tag == tag);
        }

        /// <summary>
        /// Calls the named method on every MonoBehaviour here, with arg when the method takes a parameter.
        /// </summary>
        internal void SendMessageAll(string method, object arg, bool includeDisabled)
        {
            foreach (var behaviour in components.OfType<MonoBehaviour>().ToArray())
            {
                if (!behaviour.destroyed && (includeDisabled || behaviour.enabled))
                {
                    World.Call(behaviour, method, arg);
                }
            }
        }

        private Component AddInternal(Type type)
        {
            var component = (Component)Activator.CreateInstance(type, true);
            component.gameObject = this;
            if (component is Transform)
            {
                transform = (Transform)component;
            }

            components.Add(component);
            return component;
        }

        private static void Collect<T>(GameObject gameObject, List<T> result)
        {
            if (!gameObject.activeInHierarchy)
            {
                return;
            }

            result.AddRange(gameObject.components.OfType<T>());
            foreach (var child in gameObject.transform.children)
            {
                Collect(child.gameObject, result);
            }
        }

        private static bool MatchesPath(Transform transform, string[] parts, int index)
        {
            if (transform == null || transform.name != parts[index])
            {
                return false;
            }

            return index == 0 || MatchesPath(transform.parent, parts, index - 1);
        }
    }
}
