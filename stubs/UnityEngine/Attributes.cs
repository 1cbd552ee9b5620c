// Stand-in for Unity's script attributes SerializeField, RequireComponent and Range (engine stand-in; not Unity's source).
using System;

namespace UnityEngine
{
    /// <summary>Marks a non-public field as serialized.</summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    /// <summary>Names a component that AddComponent adds along with this one.</summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        /// <summary>Requires a component of the given type.</summary>
        public RequireComponent(Type requiredType)
        {
            RequiredType = requiredType;
        }

        /// <summary>The required component type.</summary>
        public Type RequiredType { get; }
    }

    /// <summary>Limits a number field to a range in the editor (no effect here).</summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : Attribute
    {
        /// <summary>Range from min to max.</summary>
        public RangeAttribute(float min, float max)
        {
        }
    }
}
