// Stand-in for the Unity engine API (UnityEngine): Transform and RectTransform (a local pose under a
// parent, world pose derived from it), written from the callers' needs; not Unity's code.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal Vector3 localPositionField;
        internal Quaternion localRotationField = Quaternion.identity;
        internal Vector3 localScaleField = Vector3.one;
        internal Transform parentField;
        internal List<Transform> children = new List<Transform>();

        public Vector3 localPosition
        {
            get => localPositionField;
            set => localPositionField = value;
        }

        public Quaternion localRotation
        {
            get => localRotationField;
            set => localRotationField = value;
        }

        public Vector3 localScale
        {
            get => localScaleField;
            set => localScaleField = value;
        }

        public Vector3 position
        {
            get => parentField is null ? localPositionField : parentField.PointToWorld(localPositionField);
            set => localPositionField = parentField is null ? value : parentField.PointToLocal(value);
        }

        public Quaternion rotation
        {
            get => parentField is null ? localRotationField : Quaternion.Multiply(parentField.rotation, localRotationField);
            set => localRotationField = parentField is null ? value : Quaternion.Multiply(Quaternion.Inverse(parentField.rotation), value);
        }

        public Vector3 eulerAngles
        {
            get => rotation.ToEuler();
            set => rotation = Quaternion.Euler(value);
        }

        public Vector3 localEulerAngles
        {
            get => localRotationField.ToEuler();
            set => localRotationField = Quaternion.Euler(value);
        }

        public Vector3 forward
        {
            get => Quaternion.RotateVector(rotation, Vector3.forward);
            set => rotation = Quaternion.LookRotation(value);
        }

        public Vector3 right
        {
            get => Quaternion.RotateVector(rotation, Vector3.right);
            set => rotation = FromTo(Vector3.right, value);
        }

        public Vector3 up
        {
            get => Quaternion.RotateVector(rotation, Vector3.Up);
            set => rotation = FromTo(Vector3.Up, value);
        }

        /// <summary>
        /// Internal here, whereas Unity exposes lossyScale as a public read-only property.
        /// </summary>
        internal Vector3 lossyScale => parentField is null ? localScaleField : Vector3.Scale(parentField.lossyScale, localScaleField);

        // Setting the parent keeps the world pose (and the world scale as far as it can).
        public Transform parent
        {
            get => parentField;
            set
            {
                for (Transform p = value; !(p is null); p = p.parentField)
                {
                    if (ReferenceEquals(p, this))
                    {
                        Debug.LogError("Cannot make '" + name + "' a child of itself or of its own child.");
                        return;
                    }
                }
                bool was = owner.activeInHierarchy;
                Vector3 worldPosition = position;
                Quaternion worldRotation = rotation;
                Vector3 worldScale = lossyScale;
                Link(value);
                position = worldPosition;
                rotation = worldRotation;
                Vector3 ps = value is null ? Vector3.one : value.lossyScale;
                localScaleField = new Vector3(Div(worldScale.x, ps.x), Div(worldScale.y, ps.y), Div(worldScale.z, ps.z));
                Engine.ActiveChanged(owner, was);
            }
        }

        public void Translate(Vector3 translation)
        {
            position = position + Quaternion.RotateVector(rotation, translation);
        }

        public void Rotate(Vector3 eulers)
        {
            localRotationField = Quaternion.Multiply(localRotationField, Quaternion.Euler(eulers));
        }

        public void LookAt(Transform target)
        {
            Vector3 direction = target.position - position;
            if (direction.sqrMagnitude > 1e-12f)
                rotation = Quaternion.LookRotation(direction, Vector3.Up);
        }

        /// <summary>
        /// An index out of range throws the List's ArgumentOutOfRangeException, whereas Unity
        /// throws a UnityException ("Transform child out of bounds").
        /// </summary>
        public Transform GetChild(int index) => children[index];

        public int childCount => children.Count;

        // Moves this transform under `parent` without changing its local pose.
        internal void Link(Transform newParent)
        {
            parentField?.children.Remove(this);
            parentField = newParent;
            newParent?.children.Add(this);
        }

        // AddComponent<RectTransform>: the replacement takes this transform's pose, place and children.
        internal Transform ReplaceWith(Transform replacement)
        {
            replacement.owner = owner;
            replacement.localPositionField = localPositionField;
            replacement.localRotationField = localRotationField;
            replacement.localScaleField = localScaleField;
            replacement.parentField = parentField;
            if (!(parentField is null))
                parentField.children[parentField.children.IndexOf(this)] = replacement;
            replacement.children = children;
            foreach (Transform child in children)
                child.parentField = replacement;
            children = new List<Transform>();
            parentField = null;
            owner.components[owner.components.IndexOf(this)] = replacement;
            destroyed = true;
            return replacement;
        }

        internal Vector3 PointToWorld(Vector3 local)
        {
            Vector3 p = localPositionField + Quaternion.RotateVector(localRotationField, Vector3.Scale(localScaleField, local));
            return parentField is null ? p : parentField.PointToWorld(p);
        }

        internal Vector3 PointToLocal(Vector3 world)
        {
            Vector3 p = parentField is null ? world : parentField.PointToLocal(world);
            Vector3 v = Quaternion.RotateVector(Quaternion.Inverse(localRotationField), p - localPositionField);
            return new Vector3(Div(v.x, localScaleField.x), Div(v.y, localScaleField.y), Div(v.z, localScaleField.z));
        }

        static float Div(float a, float b) => b == 0f ? 0f : a / b;

        // The shortest rotation that turns `from` onto `to` (Unity's FromToRotation).
        static Quaternion FromTo(Vector3 from, Vector3 to)
        {
            Vector3 a = from.normalized;
            Vector3 b = to.normalized;
            float dot = Vector3.Dot(a, b);
            if (dot < -0.999999f)
            {
                Vector3 axis = Vector3.Cross(Vector3.right, a);
                if (axis.sqrMagnitude < 1e-6f)
                    axis = Vector3.Cross(Vector3.Up, a);
                axis = axis.normalized;
                return new Quaternion(axis.x, axis.y, axis.z, 0f);
            }
            Vector3 c = Vector3.Cross(a, b);
            float w = 1f + dot;
            float m = System.MathF.Sqrt(c.x * c.x + c.y * c.y + c.z * c.z + w * w);
            return new Quaternion(c.x / m, c.y / m, c.z / m, w / m);
        }
    }

    /// <summary>
    /// Empty here, so it adds nothing to Transform, unlike Unity's RectTransform with its anchors,
    /// pivot and size.
    /// </summary>
    public sealed class RectTransform : Transform
    {
    }
}
