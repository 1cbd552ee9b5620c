// Stand-in for Unity's Object (engine stand-in; written from the scripts' use, not Unity's source).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Base of everything the engine holds; a destroyed object compares equal to null.
    /// </summary>
    public class Object
    {
        private static int nextId;

        private readonly int instanceId = ++nextId;

        private string objectName = string.Empty;

        internal bool destroyed;

        /// <summary>
        /// Name of the object.
        /// </summary>
        public virtual string name
        {
            get { return objectName; }
            set { objectName = value; }
        }

        /// <summary>
        /// Unique id of this object.
        /// </summary>
        public int GetInstanceID()
        {
            return instanceId;
        }

        /// <summary>
        /// Destroys the object at the end of the frame, after t seconds of scaled time.
        /// </summary>
        public static void Destroy(Object obj, float t = 0f)
        {
            if (obj != null)
            {
                World.QueueDestroy(obj, Time.time + t);
            }
        }

        /// <summary>
        /// Keeps a root object across scene loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
            var gameObject = target as GameObject ?? ((Component)target).gameObject;
            gameObject.transform.root.gameObject.kept = true;
        }

        /// <summary>
        /// Makes a new instance of a prefab that Resources.Load returned.
        /// </summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            var prefab = original as GameObject;
            if (prefab == null || prefab.prefabBuild == null)
            {
                throw new NotSupportedException("Only prefabs can be instantiated here: " + original);
            }

            var instance = prefab.prefabBuild();
            instance.transform.position = position;
            instance.transform.rotation = rotation;
            return instance;
        }

        /// <summary>
        /// Every component of that type on active objects, in an array of that type.
        /// </summary>
        public static Object[] FindObjectsOfType(Type type)
        {
            var found = new List<Object>();
            foreach (var gameObject in World.Objects.ToArray())
            {
                if (gameObject.activeInHierarchy)
                {
                    found.AddRange(gameObject.GetComponents(type));
                }
            }

            var result = (Object[])Array.CreateInstance(type, found.Count);
            found.CopyTo(result);
            return result;
        }

        /// <summary>
        /// The first component of that type on an active object, or null.
        /// </summary>
        public static Object FindObjectOfType(Type type)
        {
            var all = FindObjectsOfType(type);
            return all.Length > 0 ? all[0] : null;
        }

        public static implicit operator bool(Object obj)
        {
            return !IsNull(obj);
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = IsNull(a), bNull = IsNull(b);
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            return other is Object && this == (Object)other;
        }

        public override int GetHashCode()
        {
            return instanceId;
        }

        public override string ToString()
        {
            return name + " (" + GetType().Name + ")";
        }

        private static bool IsNull(Object obj)
        {
            return ReferenceEquals(obj, null) || obj.destroyed;
        }
    }
}
