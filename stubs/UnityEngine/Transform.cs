// Stand-in for Unity's Transform and RectTransform: parent and children, names, Find(path) and GetChild (a placeholder
// answers both with blank children), local and world position, rotation and scale. Every object's transform is a
// RectTransform, as on a UI canvas.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public partial class Transform : Component, IEnumerable
    {
        internal Transform parentField;
        internal readonly List<Transform> children = new List<Transform>();
        Vector3 localPositionField;
        Quaternion localRotationField = Quaternion.identity;
        Vector3 localScaleField = Vector3.one;

        public Vector3 localPosition { get => localPositionField; set { localPositionField = value; Changed(); } }
        public Quaternion localRotation { get => localRotationField; set { localRotationField = value; Changed(); } }
        public Vector3 localScale { get => localScaleField; set { localScaleField = value; Changed(); } }
        public bool hasChanged { get; set; }
        void Changed() => hasChanged = true;

        public Vector3 localEulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }

        public Vector3 position
        {
            get => parentField == null ? localPosition : parentField.TransformPoint(localPosition);
            set => localPosition = parentField == null ? value : parentField.InverseTransformPoint(value);
        }
        public Quaternion rotation
        {
            get => parentField == null ? localRotation : parentField.rotation * localRotation;
            set => localRotation = parentField == null ? value : Quaternion.Inverse(parentField.rotation) * value;
        }
        public Vector3 lossyScale => parentField == null ? localScale : Vector3.Scale(parentField.lossyScale, localScale);

        public Vector3 right { get => rotation * Vector3.right; set => rotation = Quaternion.FromToRotation(Vector3.right, value); }
        public Vector3 up { get => rotation * Vector3.up; set => rotation = Quaternion.FromToRotation(Vector3.up, value); }
        public Vector3 forward { get => rotation * Vector3.forward; set => rotation = Quaternion.LookRotation(value); }

        public Vector3 TransformPoint(Vector3 p) => position + rotation * Vector3.Scale(lossyScale, p);
        public Vector3 TransformPoint(float x, float y, float z) => TransformPoint(new Vector3(x, y, z));
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            var s = lossyScale;
            var v = Quaternion.Inverse(rotation) * (p - position);
            return new Vector3(s.x == 0 ? 0 : v.x / s.x, s.y == 0 ? 0 : v.y / s.y, s.z == 0 ? 0 : v.z / s.z);
        }
        public Vector3 TransformDirection(Vector3 d) => rotation * d;
        public Vector3 InverseTransformDirection(Vector3 d) => Quaternion.Inverse(rotation) * d;
        public Vector3 TransformVector(Vector3 v) => rotation * Vector3.Scale(lossyScale, v);

        public void Translate(Vector3 translation) => Translate(translation, Space.Self);
        public void Translate(Vector3 translation, Space relativeTo) => position += relativeTo == Space.World ? translation : TransformDirection(translation);
        public void Translate(float x, float y, float z) => Translate(new Vector3(x, y, z));
        public void Rotate(Vector3 eulers) => Rotate(eulers, Space.Self);
        public void Rotate(Vector3 eulers, Space relativeTo)
        {
            var q = Quaternion.Euler(eulers);
            if (relativeTo == Space.Self) localRotation = localRotation * q;
            else rotation = q * rotation;
        }
        public void Rotate(float x, float y, float z) => Rotate(new Vector3(x, y, z));
        public void Rotate(float x, float y, float z, Space relativeTo) => Rotate(new Vector3(x, y, z), relativeTo);
        public void Rotate(Vector3 axis, float angle) => Rotate(axis, angle, Space.Self);
        public void Rotate(Vector3 axis, float angle, Space relativeTo)
        {
            var q = Quaternion.AngleAxis(angle, axis);
            if (relativeTo == Space.Self) localRotation = localRotation * q;
            else rotation = q * rotation;
        }
        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            var q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }
        public void LookAt(Transform target) => LookAt(target.position);
        public void LookAt(Vector3 worldPosition) => rotation = Quaternion.LookRotation(worldPosition - position);
        public void SetPositionAndRotation(Vector3 p, Quaternion r) { position = p; rotation = r; }

        public Transform parent { get => parentField; set => SetParent(value, true); }
        public Transform root { get { var t = this; while (t.parentField != null) t = t.parentField; return t; } }
        public int childCount => children.Count;
        /// <summary>
        /// An index past the end (with no placeholder to fill it) or below zero throws the list's
        /// ArgumentOutOfRangeException here, where Unity throws a UnityException saying the
        /// transform child is out of bounds.
        /// </summary>
        public Transform GetChild(int index)
        {
            // a placeholder's blank children answer by index too, as its prefab would have held them
            while (index >= children.Count && gameObject.placeholder) Placeholders.Child(gameObject, children.Count.ToString());
            return children[index];
        }
        /// <summary>
        /// Enumerates a copy of the child list, so children added or removed during a loop don't
        /// change it; Unity's enumerator reads children by index as it goes.
        /// </summary>
        public IEnumerator GetEnumerator() => new List<Transform>(children).GetEnumerator();
        public bool IsChildOf(Transform p) { for (var t = this; t != null; t = t.parentField) if (t == p) return true; return false; }

        public void SetParent(Transform p) => SetParent(p, true);
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == parentField) return;
            var pos = position; var rot = rotation; var scale = lossyScale;
            bool wasActive = gameObject.activeInHierarchy;
            if (parentField != null) parentField.children.Remove(this);
            else EngineLoop.RemoveRoot(gameObject);
            parentField = p;
            if (p != null) p.children.Add(this);
            else if (!gameObject.asset) EngineLoop.AddRoot(gameObject);
            if (p != null && p.gameObject.asset != gameObject.asset) Cloner.SetAsset(gameObject, p.gameObject.asset);
            if (worldPositionStays)
            {
                position = pos; rotation = rot;
                var ps = p == null ? Vector3.one : p.lossyScale;
                localScale = new Vector3(ps.x == 0 ? 0 : scale.x / ps.x, ps.y == 0 ? 0 : scale.y / ps.y, ps.z == 0 ? 0 : scale.z / ps.z);
            }
            bool isActive = gameObject.activeInHierarchy;
            if (wasActive != isActive) EngineLoop.ActivationChanged(gameObject, isActive);
        }
        /// <summary>
        /// A root object always reports index 0 here and SetSiblingIndex ignores it, whereas Unity
        /// also orders a scene's root objects.
        /// </summary>
        public int GetSiblingIndex() => parentField == null ? 0 : parentField.children.IndexOf(this);
        public void SetSiblingIndex(int index)
        {
            if (parentField == null) return;
            var list = parentField.children;
            list.Remove(this);
            list.Insert(Math.Max(0, Math.Min(index, list.Count)), this);
        }
        public void SetAsFirstSibling() => SetSiblingIndex(0);
        public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);
        public void DetachChildren() { foreach (var c in children.ToArray()) c.SetParent(null); }

        // A blank child answers for a placeholder's path, as its prefab would have held it.
        public Transform Find(string n)
        {
            if (n == null) return null;
            var t = this;
            foreach (var part in n.Split('/'))
            {
                if (part.Length == 0) continue;
                Transform next = null;
                if (part == "..") next = t.parentField;
                else foreach (var c in t.children) if (c.gameObject.name == part && !c.destroyed) { next = c; break; }
                if (next == null && t.gameObject.placeholder && part != "..") next = Placeholders.Child(t.gameObject, part).transform;
                if (next == null) return null;
                t = next;
            }
            return t;
        }
        public Transform FindChild(string n) => Find(n);
    }

    public partial class RectTransform : Transform
    {
        public Vector2 anchoredPosition
        {
            get => new Vector2(localPosition.x, localPosition.y);
            // Ignores anchors and pivot and reads localPosition directly; Unity measures from the
            // anchor reference point, so the two agree only when that point sits on the parent's
            // pivot.
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }
        public Vector3 anchoredPosition3D { get => localPosition; set => localPosition = value; }
        public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);
        public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);
        /// <summary>
        /// offsetMin and offsetMax are stored apart from sizeDelta and anchoredPosition here; in
        /// Unity they are derived from one another, so setting one moves the others.
        /// </summary>
        public Vector2 offsetMin { get; set; }
        public Vector2 offsetMax { get; set; }
        /// <summary>
        /// The size is sizeDelta alone, as if the anchors met; Unity adds the parent's size times
        /// the anchor spread, and SetSizeWithCurrentAnchors subtracts it again.
        /// </summary>
        public Rect rect => new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y);

        public enum Axis { Horizontal = 0, Vertical = 1 }
        public enum Edge { Left = 0, Right = 1, Top = 2, Bottom = 3 }
        public void SetSizeWithCurrentAnchors(Axis axis, float size) =>
            sizeDelta = axis == Axis.Horizontal ? new Vector2(size, sizeDelta.y) : new Vector2(sizeDelta.x, size);
        /// <summary>
        /// Only the size is applied; inset is ignored and no anchors or position change, unlike
        /// Unity, which anchors to the edge and places the rectangle at the inset.
        /// </summary>
        public void SetInsetAndSizeFromParentEdge(Edge edge, float inset, float size) =>
            SetSizeWithCurrentAnchors(edge == Edge.Left || edge == Edge.Right ? Axis.Horizontal : Axis.Vertical, size);
        public void GetWorldCorners(Vector3[] corners)
        {
            var r = rect;
            corners[0] = TransformPoint(new Vector3(r.xMin, r.yMin));
            corners[1] = TransformPoint(new Vector3(r.xMin, r.yMax));
            corners[2] = TransformPoint(new Vector3(r.xMax, r.yMax));
            corners[3] = TransformPoint(new Vector3(r.xMax, r.yMin));
        }
        public void GetLocalCorners(Vector3[] corners)
        {
            var r = rect;
            corners[0] = new Vector3(r.xMin, r.yMin); corners[1] = new Vector3(r.xMin, r.yMax);
            corners[2] = new Vector3(r.xMax, r.yMax); corners[3] = new Vector3(r.xMax, r.yMin);
        }
    }
}
