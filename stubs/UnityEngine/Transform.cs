// Stand-in for UnityEngine.Transform: place, rotation and scale relative to the parent; the object hierarchy.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform mParent;
        internal readonly List<Transform> mChildren = new List<Transform>();
        Vector3 mLocalPosition;
        Quaternion mLocalRotation = Quaternion.identity;
        Vector3 mLocalScale = Vector3.one;

        internal Transform() { }

        public Vector3 localPosition { get => mLocalPosition; set => mLocalPosition = value; }
        public Quaternion localRotation { get => mLocalRotation; set => mLocalRotation = value; }
        public Vector3 localScale { get => mLocalScale; set => mLocalScale = value; }

        public Vector3 localEulerAngles
        {
            get => mLocalRotation.eulerAngles;
            set => mLocalRotation = Quaternion.Euler(value.x, value.y, value.z);
        }

        public Vector3 position
        {
            get => mParent == null ? mLocalPosition : mParent.TransformPoint(mLocalPosition);
            set => mLocalPosition = mParent == null ? value : mParent.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => mParent == null ? mLocalRotation : mParent.rotation * mLocalRotation;
            set => mLocalRotation = mParent == null ? value : Quaternion.Inverse(mParent.rotation) * value;
        }

        // World scale, ignoring rotation (as Unity's lossyScale approximates).
        internal Vector3 LossyScale => mParent == null ? mLocalScale : Vector3.Scale(mParent.LossyScale, mLocalScale);

        public Vector3 TransformPoint(Vector3 position)
        {
            Vector3 p = mLocalPosition + mLocalRotation * Vector3.Scale(mLocalScale, position);
            return mParent == null ? p : mParent.TransformPoint(p);
        }

        public Vector3 InverseTransformPoint(Vector3 position)
        {
            Vector3 p = mParent == null ? position : mParent.InverseTransformPoint(position);
            p = Quaternion.Inverse(mLocalRotation) * (p - mLocalPosition);
            return new Vector3(Div(p.x, mLocalScale.x), Div(p.y, mLocalScale.y), Div(p.z, mLocalScale.z));
        }

        static float Div(float a, float b) => b == 0f ? 0f : a / b;

        public void Rotate(Vector3 eulers) => mLocalRotation = mLocalRotation * Quaternion.Euler(eulers.x, eulers.y, eulers.z);

        public Transform parent { get => mParent; set => SetParent(value, true); }
        public Transform root => mParent == null ? this : mParent.root;

        public void SetParent(Transform parent) => SetParent(parent, true);

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if (parent == mParent) return;
            for (Transform t = parent; t != null; t = t.mParent)
                if (t == this)
                {
                    Debug.LogError("Cannot make " + name + " a child of itself or of one of its children");
                    return;
                }
            bool wasActive = mGameObject.activeInHierarchy;
            Vector3 pos = position, scale = LossyScale;
            Quaternion rot = rotation;
            if (parent == null) mGameObject.mScene = Root.mGameObject.mScene;
            mParent?.mChildren.Remove(this);
            mParent = parent;
            parent?.mChildren.Add(this);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                Vector3 ps = parent == null ? Vector3.one : parent.LossyScale;
                mLocalScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
            }
            Engine.ActiveMaybeChanged(mGameObject, wasActive);
        }

        internal Transform Root
        {
            get
            {
                Transform t = this;
                while (t.mParent != null) t = t.mParent;
                return t;
            }
        }

        public int childCount => mChildren.Count;
        /// <summary>
        /// A bad index throws the list's ArgumentOutOfRangeException here, whereas Unity throws its
        /// own "child out of bounds" exception.
        /// </summary>
        public Transform GetChild(int index) => mChildren[index];

        /// <summary>
        /// Every root object answers 0 here; Unity gives its index among the scene's root objects.
        /// </summary>
        public int GetSiblingIndex() => mParent == null ? 0 : mParent.mChildren.IndexOf(this);

        public void SetSiblingIndex(int index)
        {
            // Root objects are not reordered here, unlike Unity, which moves them among the
            // scene's roots.
            if (mParent == null) return;
            List<Transform> list = mParent.mChildren;
            list.Remove(this);
            list.Insert(Mathf.Clamp(index, 0, list.Count), this);
        }

        public void SetAsFirstSibling() => SetSiblingIndex(0);
        public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);

        // A child by name, or a path "a/b/c" below this one (inactive objects too).
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                if (part.Length == 0 || part == ".") continue;
                if (part == "..") { t = t.mParent; if (t == null) return null; continue; }
                Transform next = null;
                foreach (Transform child in t.mChildren)
                    if (child.name == part && !child.mDestroyed) { next = child; break; }
                if (next == null) return null;
                t = next;
            }
            return t;
        }

        // Over a copy of the children, so that the loop may reparent or destroy them.
        public IEnumerator GetEnumerator() => mChildren.ToArray().GetEnumerator();

        internal virtual void CopyPlacement(Transform source)
        {
            mLocalPosition = source.mLocalPosition;
            mLocalRotation = source.mLocalRotation;
            mLocalScale = source.mLocalScale;
        }
    }
}
