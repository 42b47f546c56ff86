// Stand-in for UnityEngine.Component: a part of a GameObject.
using System;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject mGameObject;
        internal bool mAwoken;   // Awake sent
        internal bool mLive;     // OnEnable sent, OnDisable not yet
        internal bool mStarted;  // Start sent

        public GameObject gameObject => mGameObject;
        public Transform transform => mGameObject?.transform;

        public string tag { get => mGameObject.tag; set => mGameObject.tag = value; }
        public bool CompareTag(string tag) => mGameObject.tag == tag;

        public T GetComponent<T>() => mGameObject.GetComponent<T>();
        public Component GetComponent(Type type) => mGameObject.GetComponent(type);
        public T GetComponentInChildren<T>() => mGameObject.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>() => mGameObject.GetComponentsInChildren<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive) => mGameObject.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => mGameObject.GetComponentInParent<T>();

        internal override string GetName() => mGameObject != null ? mGameObject.name : base.GetName();
        internal override void SetName(string value)
        {
            if (mGameObject != null) mGameObject.name = value;
            else base.SetName(value);
        }
    }
}
