// Stand-in for UnityEngine.GameObject: a named object with a Transform and components, active or not.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// A named object that holds its Transform as its first component and swaps it in place for a
    /// RectTransform when a UI component needs one. Activity is read by walking up the parents, and
    /// objects being built count as inactive. Component searches take this object's live components
    /// first, then walk its active children depth first.
    /// </summary>
    public sealed class GameObject : Object
    {
        internal readonly List<Component> mComponents = new List<Component>();
        internal bool mActiveSelf = true;
        internal bool mDormant;   // being built (prefab template, scene under construction): inactive, no messages
        internal int mScene;      // scene handle; read on root objects only
        string mTag = "Untagged";

        public GameObject(string name) : this(name, false)
        {
            Engine.OnCreated(this);
        }

        // Plain creation for the stand-in's own use (prefabs, copies, placeholders).
        internal GameObject(string name, bool rectTransform)
        {
            this.name = name;
            mScene = Engine.sActiveScene.handle;
            Component t = rectTransform ? new RectTransform() : new Transform();
            t.mGameObject = this;
            mComponents.Add(t);
            Engine.Register(this, t);
        }

        public Transform transform => (Transform)mComponents[0];
        public GameObject gameObject => this;

        public string tag { get => mTag; set => mTag = value ?? "Untagged"; }
        /// <summary>
        /// This setter checks no range, though Unity's layers run only from 0 to 31.
        /// </summary>
        public int layer { get; set; }

        public bool activeSelf => mActiveSelf;

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = transform; t != null; t = t.mParent)
                    if (!t.mGameObject.mActiveSelf || t.mGameObject.mDormant) return false;
                return true;
            }
        }

        public void SetActive(bool value) => Engine.SetActive(this, value);

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type componentType)
        {
            if (componentType == typeof(Transform)) return transform;
            if (Engine.NeedsRectTransform(componentType)) EnsureRectTransform();
            if (componentType == typeof(RectTransform)) return transform;
            Component c = (Component)Cloner.New(componentType);
            Engine.Attach(this, c);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in mComponents)
                if (c is T found) return found;
            return default(T);
        }

        public T[] GetComponents<T>()
        {
            List<T> list = new List<T>();
            foreach (Component c in mComponents)
                if (c is T found) list.Add(found);
            return list.ToArray();
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in mComponents)
                if (type.IsInstanceOfType(c)) return c;
            return null;
        }

        // As Unity: this object and its children, active ones only (prefab templates count as active).
        public T GetComponentInChildren<T>()
        {
            if (!ActiveForSearch()) return default(T);
            foreach (T found in Collect<T>(false)) return found;
            return default(T);
        }

        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> list = new List<T>();
            if (includeInactive || ActiveForSearch()) list.AddRange(Collect<T>(includeInactive));
            return list.ToArray();
        }

        // This object or the nearest parent with one, active objects only.
        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.mParent)
            {
                if (!t.mGameObject.ActiveForSearch()) continue;
                T found = t.mGameObject.GetComponent<T>();
                if (found != null) return found;
            }
            return default(T);
        }

        internal IEnumerable<T> Collect<T>(bool includeInactive)
        {
            foreach (Component c in mComponents.ToArray())
                if (c is T found && !c.mDestroyed) yield return found;
            foreach (Transform child in transform.mChildren.ToArray())
                if (includeInactive || child.mGameObject.mActiveSelf)
                    foreach (T found in child.mGameObject.Collect<T>(includeInactive)) yield return found;
        }

        bool ActiveForSearch()
        {
            for (Transform t = transform; t != null; t = t.mParent)
                if (!t.mGameObject.mActiveSelf) return false;
            return true;
        }

        // UI components live on RectTransforms: the plain Transform is swapped for one, keeping place and children.
        internal void EnsureRectTransform()
        {
            Transform old = transform;
            if (old is RectTransform) return;
            RectTransform rt = new RectTransform();
            rt.mGameObject = this;
            rt.CopyPlacement(old);
            rt.mParent = old.mParent;
            if (rt.mParent != null) rt.mParent.mChildren[rt.mParent.mChildren.IndexOf(old)] = rt;
            rt.mChildren.AddRange(old.mChildren);
            foreach (Transform child in rt.mChildren) child.mParent = rt;
            old.mChildren.Clear();
            rt.mAwoken = old.mAwoken;
            rt.mLive = old.mLive;
            mComponents[0] = rt;
            Engine.Retire(old);
            Engine.Register(null, rt);
        }
    }
}
