// Stand-in for Unity's Component, Behaviour and MonoBehaviour (engine stand-in; not Unity's source).
using System;
using System.Collections;

namespace UnityEngine
{
    /// <summary>
    /// A part of a GameObject.
    /// </summary>
    public class Component : Object
    {
        /// <summary>
        /// The object this component is on.
        /// </summary>
        public GameObject gameObject { get; internal set; }

        /// <summary>
        /// The object's transform.
        /// </summary>
        public Transform transform
        {
            get { return gameObject.transform; }
        }

        /// <summary>
        /// The object's tag.
        /// </summary>
        public string tag
        {
            get { return gameObject.tag; }
            set { gameObject.tag = value; }
        }

        /// <summary>
        /// The object's name.
        /// </summary>
        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        /// <summary>
        /// The first component of that type on this object.
        /// </summary>
        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        /// <summary>
        /// The first component of that type on this object.
        /// </summary>
        public Component GetComponent(Type type)
        {
            return gameObject.GetComponent(type);
        }

        /// <summary>
        /// Every component of that type on this object.
        /// </summary>
        public T[] GetComponents<T>()
        {
            return gameObject.GetComponents<T>();
        }

        /// <summary>
        /// The first component of that type on this object or an active child.
        /// </summary>
        public T GetComponentInChildren<T>()
        {
            return gameObject.GetComponentInChildren<T>();
        }

        /// <summary>
        /// The components of that type on this object and its active children.
        /// </summary>
        public T[] GetComponentsInChildren<T>()
        {
            return gameObject.GetComponentsInChildren<T>();
        }
    }

    /// <summary>
    /// A component that can be enabled and disabled.
    /// </summary>
    public class Behaviour : Component
    {
        /// <summary>
        /// Whether the behaviour runs.
        /// </summary>
        public bool enabled { get; set; } = true;

        /// <summary>
        /// Enabled on an active object.
        /// </summary>
        public bool isActiveAndEnabled
        {
            get { return enabled && gameObject.activeInHierarchy; }
        }
    }

    /// <summary>
    /// Base of the game's scripts: the frame loop finds their messages by reflection.
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        /// <summary>
        /// Runs the coroutine up to its first yield now, the rest in the frame loop.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var coroutine = new Coroutine(this, routine);
            World.Coroutines.Add(coroutine);
            World.Step(coroutine);
            return coroutine;
        }

        /// <summary>
        /// Calls the named method after time seconds of scaled time.
        /// </summary>
        public void Invoke(string methodName, float time)
        {
            World.Invokes.Add(new World.PendingInvoke { Target = this, Method = methodName, At = Time.time + time });
        }
    }
}
