// Stand-in for Unity's Transform and RectTransform (engine stand-in; not Unity's source).
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Position, rotation and scale under a parent chain.
    /// </summary>
    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();

        private Transform parentValue;

        /// <summary>
        /// Position relative to the parent.
        /// </summary>
        public Vector3 localPosition { get; set; }

        /// <summary>
        /// Rotation relative to the parent.
        /// </summary>
        public Quaternion localRotation { get; set; } = Quaternion.identity;

        /// <summary>
        /// Scale relative to the parent.
        /// </summary>
        public Vector3 localScale { get; set; } = Vector3.one;

        /// <summary>
        /// The parent, or null for a root.
        /// </summary>
        public Transform parent
        {
            get { return parentValue; }
            set { SetParent(value); }
        }

        /// <summary>
        /// The top of the parent chain.
        /// </summary>
        public Transform root
        {
            get { return parentValue == null ? this : parentValue.root; }
        }

        /// <summary>
        /// World position.
        /// </summary>
        public Vector3 position
        {
            get { return parentValue == null ? localPosition : parentValue.TransformPoint(localPosition); }
            set { localPosition = parentValue == null ? value : parentValue.InverseTransformPoint(value); }
        }

        /// <summary>
        /// World rotation.
        /// </summary>
        public Quaternion rotation
        {
            get { return parentValue == null ? localRotation : parentValue.rotation * localRotation; }
            set { localRotation = parentValue == null ? value : Quaternion.Inverse(parentValue.rotation) * value; }
        }

        /// <summary>
        /// World scale (ignoring skew).
        /// </summary>
        public Vector3 lossyScale
        {
            get { return parentValue == null ? localScale : Vector3.Scale(parentValue.lossyScale, localScale); }
        }

        /// <summary>
        /// World rotation as Euler angles.
        /// </summary>
        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        /// <summary>
        /// Local rotation as Euler angles.
        /// </summary>
        public Vector3 localEulerAngles
        {
            get { return localRotation.eulerAngles; }
            set { localRotation = Quaternion.Euler(value); }
        }

        /// <summary>
        /// The blue axis in world space.
        /// </summary>
        public Vector3 forward
        {
            get { return rotation * Vector3.forward; }
        }

        /// <summary>
        /// Number of children.
        /// </summary>
        public int childCount
        {
            get { return children.Count; }
        }

        /// <summary>
        /// Sets the parent keeping the world position.
        /// </summary>
        public void SetParent(Transform newParent)
        {
            SetParent(newParent, true);
        }

        /// <summary>
        /// Sets the parent, keeping the world position or the local values.
        /// </summary>
        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            Vector3 worldPosition = position, scale = lossyScale;
            var worldRotation = rotation;
            if (parentValue != null)
            {
                parentValue.children.Remove(this);
            }

            parentValue = newParent;
            if (newParent != null)
            {
                newParent.children.Add(this);
            }

            if (worldPositionStays)
            {
                position = worldPosition;
                rotation = worldRotation;
                var parentScale = newParent == null ? Vector3.one : newParent.lossyScale;
                localScale = new Vector3(scale.x / parentScale.x, scale.y / parentScale.y, scale.z / parentScale.z);
            }
        }

        /// <summary>
        /// Child by index.
        /// </summary>
        public Transform GetChild(int index)
        {
            return children[index];
        }

        /// <summary>
        /// A child, inactive ones too, by name or "a/b" path.
        /// </summary>
        public Transform Find(string name)
        {
            var current = this;
            foreach (var part in name.Split('/'))
            {
                current = current.children.Find(c => c.name == part);
                if (current == null)
                {
                    return null;
                }
            }

            return current;
        }

        /// <summary>
        /// The older name of Find.
        /// </summary>
        public Transform FindChild(string name)
        {
            return Find(name);
        }

        /// <summary>
        /// A local point in world space.
        /// </summary>
        public Vector3 TransformPoint(Vector3 point)
        {
            var local = localPosition + localRotation * Vector3.Scale(localScale, point);
            return parentValue == null ? local : parentValue.TransformPoint(local);
        }

        /// <summary>
        /// A world point in local space.
        /// </summary>
        public Vector3 InverseTransformPoint(Vector3 point)
        {
            var local = parentValue == null ? point : parentValue.InverseTransformPoint(point);
            var unrotated = Quaternion.Inverse(localRotation) * (local - localPosition);
            return new Vector3(unrotated.x / localScale.x, unrotated.y / localScale.y, unrotated.z / localScale.z);
        }

        /// <summary>
        /// A local direction in world space.
        /// </summary>
        public Vector3 TransformDirection(Vector3 direction)
        {
            return rotation * direction;
        }

        /// <summary>
        /// Turns the forward axis toward a world point.
        /// </summary>
        public void LookAt(Vector3 worldPosition)
        {
            rotation = Quaternion.LookRotation(worldPosition - position);
        }

        /// <summary>
        /// Moves along the local axes.
        /// </summary>
        public void Translate(Vector3 translation)
        {
            position += rotation * translation;
        }
    }

    /// <summary>
    /// A UI transform: the anchored position is the local x and y.
    /// </summary>
    public class RectTransform : Transform
    {
        /// <summary>
        /// Position against the anchors.
        /// </summary>
        public Vector2 anchoredPosition
        {
            get { return new Vector2(localPosition.x, localPosition.y); }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }

        /// <summary>
        /// Size of the rectangle.
        /// </summary>
        public Vector2 sizeDelta { get; set; }
    }
}
