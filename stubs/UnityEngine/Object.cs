// Stand-in for UnityEngine.Object: names, instance ids, Unity's "destroyed equals null", Instantiate, Destroy, Find.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Gives each object an instance id on first request and treats a destroyed object as equal to
    /// null, while Cloner and Engine handle creation, destruction and searches.
    /// </summary>
    public class Object
    {
        static int sNextId;
        int mId;
        string mName = "";
        internal bool mDestroyed;

        public string name { get => GetName(); set => SetName(value); }
        internal virtual string GetName() => mName;
        internal virtual void SetName(string value) => mName = value;

        public int GetInstanceID()
        {
            if (mId == 0) mId = ++sNextId;
            return mId;
        }

        internal static bool IsAlive(Object o) => !(o is null) && !o.mDestroyed;

        public static bool operator ==(Object x, Object y)
        {
            bool a = IsAlive(x), b = IsAlive(y);
            return a && b ? ReferenceEquals(x, y) : a == b;
        }
        public static bool operator !=(Object x, Object y) => !(x == y);
        public static implicit operator bool(Object exists) => IsAlive(exists);

        public override bool Equals(object other) => other is Object o ? this == o : other == null && mDestroyed;
        public override int GetHashCode() => GetInstanceID();
        public override string ToString() => name + " (" + GetType().FullName + ")";

        // A copy with its own id (assets: textures, materials ...).
        internal Object CloneAsset()
        {
            Object copy = (Object)MemberwiseClone();
            copy.mId = 0;
            copy.mDestroyed = false;
            return copy;
        }

        public static Object Instantiate(Object original) => Cloner.Instantiate(original, null, null, null);
        public static T Instantiate<T>(T original) where T : Object => (T)Cloner.Instantiate(original, null, null, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object =>
            (T)Cloner.Instantiate(original, parent, null, null);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) =>
            Cloner.Instantiate(original, null, position, rotation);

        // At the end of the frame, as in Unity.
        public static void Destroy(Object obj) => Engine.QueueDestroy(obj);
        /// <summary>
        /// The allowDestroyingAssets flag is ignored and anything is destroyed at once; Unity
        /// refuses to destroy assets unless it is true.
        /// </summary>
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets) => Engine.DestroyNow(obj);

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go == null) return;
            go.transform.Root.gameObject.mScene = Engine.DontDestroyScene;
        }

        // Active objects only, as in Unity.
        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (Object o in Engine.LiveObjects(typeof(T))) return (T)o;
            return null;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            List<T> found = new List<T>();
            foreach (Object o in Engine.LiveObjects(typeof(T))) found.Add((T)o);
            return found.ToArray();
        }
    }
}
