// Stand-in for the engine: the transform hierarchy (position and rotation; scale is not modelled).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        /// <summary>
        /// Read-only here, unlike Unity, where parent also has a setter.
        /// </summary>
        public Transform parent => parentTransform;

        public Vector3 position
        {
            get { return parent is null ? localPosition : parent.position + parent.rotation * localPosition; }
            set { localPosition = parent is null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position); }
        }

        public Quaternion rotation
        {
            get { return parent is null ? localRotation : parent.rotation * localRotation; }
            set { localRotation = parent is null ? value : Quaternion.Inverse(parent.rotation) * value; }
        }

        public Transform root => parent is null ? this : parent.root;
        public Vector3 forward => rotation * Vector3.forward;

        // Keeps the world pose.
        public void SetParent(Transform newParent)
        {
            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
            position = worldPosition;
            rotation = worldRotation;
        }

        public Vector3 TransformDirection(Vector3 direction)
        {
            return rotation * direction;
        }

        public void Rotate(float xAngle, float yAngle, float zAngle)
        {
            localRotation = localRotation * Quaternion.Euler(xAngle, yAngle, zAngle);
        }

        public bool IsChildOf(Transform other)
        {
            for (Transform t = this; t != null; t = t.parent)
                if (ReferenceEquals(t, other))
                    return true;
            return false;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition { get; set; }
        public Vector2 sizeDelta { get; set; }
        /// <summary>
        /// Starts at the origin and takes sizeDelta as its size, unlike Unity, where the corner
        /// follows the pivot and the size also depends on the anchors.
        /// </summary>
        public Rect rect => new Rect(0f, 0f, sizeDelta.x, sizeDelta.y);
    }
}
