// Stand-in for UnityEngine.Transform and RectTransform: the hierarchy (parent, children, siblings,
// Find by path), local and world position/rotation/scale, point and direction conversions, and the
// RectTransform layout values (anchors, pivot, sizeDelta, anchoredPosition, rect, corners).
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public enum Space { World, Self }

    public partial class Transform : Component, IEnumerable
    {
        Transform parentValue;
        internal readonly List<Transform> children = new List<Transform>();
        Vector3 localPositionValue;
        Quaternion localRotationValue = Quaternion.identity;
        Vector3 localScaleValue = Vector3.one;

        public bool hasChanged { get; set; }

        public Transform parent
        {
            get => parentValue;
            set => SetParent(value, true);
        }

        public Transform root
        {
            get
            {
                var t = this;
                while (t.parentValue != null) t = t.parentValue;
                return t;
            }
        }

        public int childCount => children.Count;

        public Transform GetChild(int index) => children[index];

        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

        public void SetParent(Transform p) => SetParent(p, true);

        public void SetParent(Transform p, bool worldPositionStays)
        {
            // There is no check for a new parent that is this transform's own descendant, unlike
            // Unity, which refuses that parenting.
            if (p == this) return;
            Vector3 pos = position;
            Quaternion rot = rotation;
            Vector3 scale = lossyScale;
            bool wasActive = gameObject.activeInHierarchy;
            SetParentRaw(p);
            if (p != null && p.gameObject.scene != gameObject.scene) gameObject.MoveToScene(p.gameObject.scene);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                var ps = p != null ? p.lossyScale : Vector3.one;
                localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
            }
            hasChanged = true;
            bool nowActive = gameObject.activeInHierarchy;
            if (wasActive != nowActive) Lifecycle.HierarchyActivationChanged(gameObject, nowActive);
        }

        /// <summary>Parents without keeping world values or lifecycle calls (Instantiate builds hierarchies with it).</summary>
        internal void SetParentRaw(Transform p)
        {
            parentValue?.children.Remove(this);
            parentValue = p;
            p?.children.Add(this);
        }

        static float Div(float a, float b) => b == 0f ? a : a / b;

        /// <summary>Puts <paramref name="replacement"/> in this transform's place (AddComponent&lt;RectTransform&gt;).</summary>
        internal void ReplaceWith(Transform replacement)
        {
            var go = gameObject;
            replacement.Attach(go);
            replacement.localPositionValue = localPositionValue;
            replacement.localRotationValue = localRotationValue;
            replacement.localScaleValue = localScaleValue;
            replacement.parentValue = parentValue;
            if (parentValue != null) parentValue.children[parentValue.children.IndexOf(this)] = replacement;
            foreach (var child in children)
            {
                child.parentValue = replacement;
                replacement.children.Add(child);
            }
            children.Clear();
            go.ComponentList[0] = replacement;
            isDestroyed = true;
        }

        public Transform Find(string n)
        {
            var t = this;
            foreach (var part in n.Split('/'))
            {
                if (part.Length == 0) continue;
                Transform next = null;
                foreach (var c in t.children)
                    if (c.name == part) { next = c; break; }
                if (next == null) return null;
                t = next;
            }
            return t;
        }

        public Transform FindChild(string n) => Find(n);

        /// <summary>
        /// A root gives 0 here, whereas Unity gives its index among the scene's root objects.
        /// </summary>
        public int GetSiblingIndex() => parentValue != null ? parentValue.children.IndexOf(this) : 0;

        public void SetSiblingIndex(int index)
        {
            // Root transforms are not reordered here, unlike Unity, which reorders them among the
            // scene's roots.
            if (parentValue == null) return;
            var list = parentValue.children;
            list.Remove(this);
            list.Insert(Math.Max(0, Math.Min(index, list.Count)), this);
        }

        public void SetAsFirstSibling() => SetSiblingIndex(0);

        public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);

        // ---- local values ----

        public Vector3 localPosition
        {
            get => localPositionValue;
            set { localPositionValue = value; hasChanged = true; }
        }

        public Quaternion localRotation
        {
            get => localRotationValue;
            set { localRotationValue = value.normalized; hasChanged = true; }
        }

        public Vector3 localScale
        {
            get => localScaleValue;
            set { localScaleValue = value; hasChanged = true; }
        }

        public Vector3 localEulerAngles
        {
            get => localRotationValue.eulerAngles;
            set => localRotation = Quaternion.Euler(value);
        }

        // ---- world values ----

        public Vector3 position
        {
            get => parentValue == null ? localPositionValue : parentValue.TransformPoint(localPositionValue);
            set => localPosition = parentValue == null ? value : parentValue.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => parentValue == null ? localRotationValue : parentValue.rotation * localRotationValue;
            set => localRotation = parentValue == null ? value : Quaternion.Inverse(parentValue.rotation) * value;
        }

        public Vector3 eulerAngles
        {
            get => rotation.eulerAngles;
            set => rotation = Quaternion.Euler(value);
        }

        /// <summary>
        /// Multiplies the scales axis by axis and ignores parent rotation, whereas Unity's
        /// lossyScale accounts for rotated, non-uniformly scaled parents.
        /// </summary>
        public Vector3 lossyScale => parentValue == null ? localScaleValue : Vector3.Scale(parentValue.lossyScale, localScaleValue);

        public Vector3 forward
        {
            get => rotation * Vector3.forward;
            set => rotation = Quaternion.LookRotation(value);
        }

        public Vector3 right
        {
            get => rotation * Vector3.right;
            set => rotation = Quaternion.FromToRotation(Vector3.right, value);
        }

        public Vector3 up
        {
            get => rotation * Vector3.up;
            set => rotation = Quaternion.FromToRotation(Vector3.up, value);
        }

        public Matrix4x4 localToWorldMatrix => parentValue == null
            ? Matrix4x4.TRS(localPositionValue, localRotationValue, localScaleValue)
            : parentValue.localToWorldMatrix * Matrix4x4.TRS(localPositionValue, localRotationValue, localScaleValue);

        public Matrix4x4 worldToLocalMatrix => localToWorldMatrix.inverse;

        public void SetPositionAndRotation(Vector3 p, Quaternion r)
        {
            position = p;
            rotation = r;
        }

        public void SetLocalPositionAndRotation(Vector3 p, Quaternion r)
        {
            localPosition = p;
            localRotation = r;
        }

        public void GetPositionAndRotation(out Vector3 p, out Quaternion r)
        {
            p = position;
            r = rotation;
        }

        public void GetLocalPositionAndRotation(out Vector3 p, out Quaternion r)
        {
            p = localPosition;
            r = localRotation;
        }

        public Vector3 TransformPoint(Vector3 p)
        {
            var v = localPositionValue + localRotationValue * Vector3.Scale(localScaleValue, p);
            return parentValue == null ? v : parentValue.TransformPoint(v);
        }

        public Vector3 TransformPoint(float x, float y, float z) => TransformPoint(new Vector3(x, y, z));

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            var local = parentValue == null ? p : parentValue.InverseTransformPoint(p);
            var v = Quaternion.Inverse(localRotationValue) * (local - localPositionValue);
            return new Vector3(Div(v.x, localScaleValue.x), Div(v.y, localScaleValue.y), Div(v.z, localScaleValue.z));
        }

        public Vector3 InverseTransformPoint(float x, float y, float z) => InverseTransformPoint(new Vector3(x, y, z));

        public Vector3 TransformDirection(Vector3 d) => rotation * d;

        public Vector3 TransformDirection(float x, float y, float z) => TransformDirection(new Vector3(x, y, z));

        public Vector3 InverseTransformDirection(Vector3 d) => Quaternion.Inverse(rotation) * d;

        public Vector3 TransformVector(Vector3 v) => rotation * Vector3.Scale(lossyScale, v);

        public Vector3 InverseTransformVector(Vector3 v)
        {
            var r = Quaternion.Inverse(rotation) * v;
            var s = lossyScale;
            return new Vector3(Div(r.x, s.x), Div(r.y, s.y), Div(r.z, s.z));
        }

        public void Translate(Vector3 translation) => Translate(translation, Space.Self);

        public void Translate(Vector3 translation, Space relativeTo)
        {
            if (relativeTo == Space.World) position += translation;
            else position += TransformDirection(translation);
        }

        public void Translate(float x, float y, float z) => Translate(new Vector3(x, y, z));

        public void Translate(float x, float y, float z, Space relativeTo) => Translate(new Vector3(x, y, z), relativeTo);

        public void Translate(Vector3 translation, Transform relativeTo)
        {
            position += relativeTo != null ? relativeTo.TransformDirection(translation) : translation;
        }

        public void Rotate(Vector3 eulers) => Rotate(eulers, Space.Self);

        public void Rotate(Vector3 eulers, Space relativeTo)
        {
            var q = Quaternion.Euler(eulers);
            if (relativeTo == Space.Self) localRotation = localRotationValue * q;
            else rotation = q * rotation;
        }

        public void Rotate(float x, float y, float z) => Rotate(new Vector3(x, y, z));

        public void Rotate(float x, float y, float z, Space relativeTo) => Rotate(new Vector3(x, y, z), relativeTo);

        public void Rotate(Vector3 axis, float angle) => Rotate(axis, angle, Space.Self);

        public void Rotate(Vector3 axis, float angle, Space relativeTo)
        {
            if (relativeTo == Space.Self) localRotation = localRotationValue * Quaternion.AngleAxis(angle, axis);
            else rotation = Quaternion.AngleAxis(angle, axis) * rotation;
        }

        public void LookAt(Transform target) => LookAt(target.position, Vector3.up);

        public void LookAt(Transform target, Vector3 worldUp) => LookAt(target.position, worldUp);

        public void LookAt(Vector3 worldPosition) => LookAt(worldPosition, Vector3.up);

        public void LookAt(Vector3 worldPosition, Vector3 worldUp)
        {
            var dir = worldPosition - position;
            if (dir.sqrMagnitude > 0f) rotation = Quaternion.LookRotation(dir, worldUp);
        }
    }

    public sealed partial class RectTransform : Transform
    {

        Vector2 anchorMinValue = new Vector2(0.5f, 0.5f);
        Vector2 anchorMaxValue = new Vector2(0.5f, 0.5f);
        Vector2 pivotValue = new Vector2(0.5f, 0.5f);
        Vector2 sizeDeltaValue = new Vector2(100f, 100f);

        Vector2 ParentSize => parent is RectTransform p ? p.rect.size : Vector2.zero;

        Vector2 AnchorReference
        {
            get
            {
                var parentSize = ParentSize;
                var parentPivot = parent is RectTransform p ? p.pivot : Vector2.zero;
                var anchor = anchorMinValue + Vector2.Scale(anchorMaxValue - anchorMinValue, pivotValue);
                return Vector2.Scale(anchor - parentPivot, parentSize);
            }
        }

        public Vector2 anchorMin
        {
            get => anchorMinValue;
            set { var a = anchoredPosition; anchorMinValue = value; anchoredPosition = a; }
        }

        public Vector2 anchorMax
        {
            get => anchorMaxValue;
            set { var a = anchoredPosition; anchorMaxValue = value; anchoredPosition = a; }
        }

        public Vector2 pivot
        {
            get => pivotValue;
            set { var a = anchoredPosition; pivotValue = value; anchoredPosition = a; }
        }

        public Vector2 sizeDelta
        {
            get => sizeDeltaValue;
            set => sizeDeltaValue = value;
        }

        public Vector2 anchoredPosition
        {
            get => (Vector2)localPosition - AnchorReference;
            set
            {
                var r = AnchorReference;
                localPosition = new Vector3(value.x + r.x, value.y + r.y, localPosition.z);
            }
        }

        public Vector3 anchoredPosition3D
        {
            get { var a = anchoredPosition; return new Vector3(a.x, a.y, localPosition.z); }
            set { anchoredPosition = value; localPosition = new Vector3(localPosition.x, localPosition.y, value.z); }
        }

        public Rect rect
        {
            get
            {
                var size = sizeDeltaValue + Vector2.Scale(anchorMaxValue - anchorMinValue, ParentSize);
                return new Rect(-pivotValue.x * size.x, -pivotValue.y * size.y, size.x, size.y);
            }
        }

        public Vector2 offsetMin
        {
            get => anchoredPosition - Vector2.Scale(sizeDeltaValue, pivotValue);
            set
            {
                var offset = value - offsetMin;
                sizeDeltaValue -= offset;
                anchoredPosition += Vector2.Scale(offset, Vector2.one - pivotValue);
            }
        }

        public Vector2 offsetMax
        {
            get => anchoredPosition + Vector2.Scale(sizeDeltaValue, Vector2.one - pivotValue);
            set
            {
                var offset = value - offsetMax;
                sizeDeltaValue += offset;
                anchoredPosition += Vector2.Scale(offset, pivotValue);
            }
        }

        /// <summary>
        /// Empty because anchoredPosition, rect and the offsets are worked out from the stored
        /// values on each read, so nothing waits to be updated; Unity recomputes pending layout
        /// here.
        /// </summary>
        public void ForceUpdateRectTransforms() { }
    }
}
