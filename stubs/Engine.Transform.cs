// Stand-in for the Unity engine (UnityEngine): Transform and RectTransform with real 3D math. Plain, for running the game without Unity.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal Transform parentTransform;
        internal List<Transform> children = new List<Transform>();
        Vector3 localPos;
        Quaternion localRot = Quaternion.identity;
        Vector3 localScl = Vector3.one;

        public Vector3 localPosition { get => localPos; set => localPos = value; }
        public Quaternion localRotation { get => localRot; set => localRot = value.normalized; }
        public Vector3 localScale { get => localScl; set => localScl = value; }

        public Vector3 position
        {
            get => parentTransform == null ? localPos : parentTransform.TransformPoint(localPos);
            set => localPos = parentTransform == null ? value : parentTransform.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => parentTransform == null ? localRot : parentTransform.rotation * localRot;
            set => localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value;
        }

        // Each angle 0 to 360.
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 localEulerAngles { get => localRot.eulerAngles; set => localRotation = Quaternion.Euler(value); }

        public Vector3 lossyScale => parentTransform == null ? localScl : Vector3.Scale(parentTransform.lossyScale, localScl);

        public Vector3 TransformPoint(Vector3 point)
        {
            Vector3 p = localPos + localRot * Vector3.Scale(localScl, point);
            return parentTransform == null ? p : parentTransform.TransformPoint(p);
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 p = parentTransform == null ? point : parentTransform.InverseTransformPoint(point);
            Vector3 v = Quaternion.Inverse(localRot) * (p - localPos);
            return new Vector3(SafeDivide(v.x, localScl.x), SafeDivide(v.y, localScl.y), SafeDivide(v.z, localScl.z));
        }

        static float SafeDivide(float a, float b) => b == 0f ? 0f : a / b;

        /// <summary>
        /// The parent cannot be assigned here, unlike Unity, where setting parent acts as SetParent
        /// with worldPositionStays true.
        /// </summary>
        public Transform parent { get => parentTransform; }

        public int childCount => children.Count;

        // Children in the order they were attached.
        public Transform GetChild(int index) => children[index];

        // A direct child by name, active or not.
        public Transform Find(string name)
        {
            // A name containing '/' is matched literally against one child's name, whereas Unity's
            // Find follows it as a path down the hierarchy.
            foreach (Transform child in children)
            {
                if (child.name == name) return child;
            }
            return null;
        }

        public Transform FindChild(string name) => Find(name);

        public void SetParent(Transform parent) => SetParent(parent, true);

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            if (!newParent) newParent = null;
            for (Transform t = newParent; t != null; t = t.parentTransform)
            {
                if (t == this) return; // would make a loop
            }
            if (newParent == parentTransform) return;
            bool wasActive = gameObject.activeInHierarchy;
            Vector3 worldPos = position, worldScale = lossyScale;
            Quaternion worldRot = rotation;
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
            if (worldPositionStays)
            {
                position = worldPos;
                rotation = worldRot;
                Vector3 ps = newParent == null ? Vector3.one : newParent.lossyScale;
                localScl = new Vector3(SafeDivide(worldScale.x, ps.x), SafeDivide(worldScale.y, ps.y), SafeDivide(worldScale.z, ps.z));
            }
            // Only activation is refreshed here. No OnTransformParentChanged message is sent,
            // unlike Unity.
            if (wasActive != gameObject.activeInHierarchy) EngineLoop.RefreshTree(gameObject);
        }

        internal void DetachFromParent()
        {
            parentTransform?.children.Remove(this);
            parentTransform = null;
        }

        // Self space: local rotation times Euler(eulers).
        public void Rotate(Vector3 eulers) => localRotation = localRot * Quaternion.Euler(eulers);

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }

        // Self space: moves along the object's own axes (scale not applied).
        public void Translate(Vector3 translation) => position += rotation * translation;

        // Takes another transform's place (same parent slot, children and local values).
        internal void CopyFrom(Transform old)
        {
            localPos = old.localPos;
            localRot = old.localRot;
            localScl = old.localScl;
            parentTransform = old.parentTransform;
            if (parentTransform != null) parentTransform.children[parentTransform.children.IndexOf(old)] = this;
            children = old.children;
            foreach (Transform child in children) child.parentTransform = this;
            old.children = new List<Transform>();
            old.parentTransform = null;
        }
    }

    // UI transform. localPosition stays the truth; anchoredPosition is the pivot's offset from the anchor
    // reference point in the parent's rect.
    public sealed class RectTransform : Transform
    {
        public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 sizeDelta { get; set; } = new Vector2(100f, 100f);

        // Size is sizeDelta (plus the parent's size times the anchor spread, for stretched anchors).
        public Rect rect
        {
            get
            {
                Vector2 size = sizeDelta;
                if (parent is RectTransform p)
                {
                    Rect pr = p.rect;
                    size += Vector2.Scale(pr.size, anchorMax - anchorMin);
                }
                return new Rect(-pivot.x * size.x, -pivot.y * size.y, size.x, size.y);
            }
        }

        public Vector2 anchoredPosition
        {
            get => (Vector2)localPosition - AnchorReference();
            set
            {
                Vector2 r = AnchorReference();
                localPosition = new Vector3(value.x + r.x, value.y + r.y, localPosition.z);
            }
        }

        Vector2 AnchorReference()
        {
            if (!(parent is RectTransform p)) return Vector2.zero;
            Rect pr = p.rect;
            float tx = anchorMin.x + (anchorMax.x - anchorMin.x) * pivot.x;
            float ty = anchorMin.y + (anchorMax.y - anchorMin.y) * pivot.y;
            return new Vector2(pr.x + pr.width * tx, pr.y + pr.height * ty);
        }
    }
}
