// Stand-in only: Unity's serialization rules (which fields a scene, prefab or JsonUtility keeps) and the copy that
// Instantiate makes of an object tree.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Serialization
    {
        internal static readonly Assembly Stubs = typeof(Object).Assembly;
        static readonly Dictionary<(Type, bool), FieldInfo[]> sFields = new Dictionary<(Type, bool), FieldInfo[]>();
        const BindingFlags Declared = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        // Public or [SerializeField] instance fields of serializable types, base classes included.
        // objectRefs: whether fields holding UnityEngine.Object references count (Instantiate yes, JsonUtility no).
        internal static FieldInfo[] SerializedFields(Type t, bool objectRefs)
        {
            if (sFields.TryGetValue((t, objectRefs), out FieldInfo[] found)) return found;
            List<FieldInfo> list = new List<FieldInfo>();
            for (Type b = t; b != null && b != typeof(object); b = b.BaseType)
                foreach (FieldInfo f in b.GetFields(Declared))
                    if (!f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), false))
                        && IsSerializable(f.FieldType, objectRefs, true)) list.Add(f);
            return sFields[(t, objectRefs)] = list.ToArray();
        }

        internal static bool IsSerializable(Type t, bool objectRefs, bool allowCollection)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string)) return true;
            if (typeof(Object).IsAssignableFrom(t)) return objectRefs;
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsPointer) return false;
            if (t.IsArray)
                return allowCollection && t.GetArrayRank() == 1 && IsSerializable(t.GetElementType(), objectRefs, false);
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
                return allowCollection && IsSerializable(t.GetGenericArguments()[0], objectRefs, false);
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(Dictionary<,>)) return false;
            if (t.IsValueType && t.Assembly == Stubs) return true;
            return (t.Attributes & TypeAttributes.Serializable) != 0 && !t.IsAbstract && !t.IsInterface && t.Assembly != typeof(object).Assembly;
        }

        // Instance fields of t below the stand-in's core classes (Object, Component, Behaviour, MonoBehaviour, ScriptableObject).
        internal static IEnumerable<FieldInfo> OwnFields(Type t)
        {
            for (Type b = t; b != null && b != typeof(object) && !IsCore(b); b = b.BaseType)
                foreach (FieldInfo f in b.GetFields(Declared)) yield return f;
        }

        static bool IsCore(Type b) => b == typeof(Object) || b == typeof(Component) || b == typeof(Behaviour)
            || b == typeof(MonoBehaviour) || b == typeof(ScriptableObject);

        // A new instance as Unity makes one: the parameterless constructor (public or not) if there is one.
        internal static object New(Type t) =>
            t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(t, true)
                : RuntimeHelpers.GetUninitializedObject(t);
    }

    // Instantiate: copies the object tree with its components; references into the copied tree point at the copies.
    // Game scripts keep what Unity serializes (public/[SerializeField] fields); the stand-ins' own components keep all
    // their state. Delegates (runtime listeners) and other unserialized values are not copied: the copy keeps what its
    // constructor gave, as in Unity.
    internal static class Cloner
    {
        static readonly object Skip = new object();

        internal static object New(Type t) => Serialization.New(t);

        internal static Object Instantiate(Object original, Transform parent, Vector3? position, Quaternion? rotation)
        {
            if (original is null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null)
            {
                Object asset = original.CloneAsset();
                asset.name = original.name + "(Clone)";
                return asset;
            }
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject root = CopyTree(source, null, map);
            root.name = source.name + "(Clone)";
            root.mScene = Engine.sActiveScene.handle;
            foreach (KeyValuePair<object, object> p in new List<KeyValuePair<object, object>>(map))
                if (p.Key is Component c && !(c is Transform)) CopyFields(c, p.Value, map);
            if (parent != null) root.transform.SetParent(parent, false);
            if (position.HasValue) root.transform.position = position.Value;
            if (rotation.HasValue) root.transform.rotation = rotation.Value;
            Engine.GoLive(root);
            return (Object)map[original];
        }

        static GameObject CopyTree(GameObject source, Transform parent, Dictionary<object, object> map)
        {
            GameObject go = new GameObject(source.name, source.transform is RectTransform);
            if (parent == null) go.mDormant = true;
            else go.transform.SetParent(parent, false);
            go.mActiveSelf = source.mActiveSelf;
            go.tag = source.tag;
            go.layer = source.layer;
            go.transform.CopyPlacement(source.transform);
            map[source] = go;
            map[source.transform] = go.transform;
            foreach (Component c in source.mComponents)
            {
                if (c is Transform || c.mDestroyed) continue;
                Component copy = (Component)New(c.GetType());
                if (c is Behaviour b) ((Behaviour)copy).mEnabled = b.mEnabled;
                map[c] = copy;
                Engine.Attach(go, copy);
            }
            foreach (Transform child in source.transform.mChildren)
                if (!child.mDestroyed) CopyTree(child.mGameObject, go.transform, map);
            return go;
        }

        static void CopyFields(object source, object target, Dictionary<object, object> map)
        {
            foreach (FieldInfo f in Fields(source.GetType()))
            {
                object v = CloneValue(f.GetValue(source), map, 0);
                if (v != Skip) f.SetValue(target, v);
            }
        }

        // Stand-in types: every field; game types: the serialized ones.
        static IEnumerable<FieldInfo> Fields(Type t)
        {
            HashSet<FieldInfo> serialized = new HashSet<FieldInfo>(Serialization.SerializedFields(t, true));
            foreach (FieldInfo f in Serialization.OwnFields(t))
                if (f.DeclaringType.Assembly == Serialization.Stubs || serialized.Contains(f)) yield return f;
        }

        static object CloneValue(object v, Dictionary<object, object> map, int depth)
        {
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out object copy) ? copy : o;
            Type t = v.GetType();
            // A struct is copied as one value, so lists, arrays or class objects inside it stay
            // shared with the original. Object references inside it are not pointed at the copies
            // either, as Unity's Instantiate would do.
            if (t.IsValueType || v is string) return v;
            if (v is Delegate) return null;
            // A plain object reached twice is copied once and shared, cycles included. Unity
            // serializes such classes by value, so each field would get its own copy.
            if (map.TryGetValue(v, out object done)) return done;
            if (depth > 10) return Skip;
            if (v is Array a)
            {
                Type e = t.GetElementType();
                Array r = Array.CreateInstance(e, typeof(Delegate).IsAssignableFrom(e) ? 0 : a.Length);
                map[v] = r;
                for (int i = 0; i < r.Length; i++)
                {
                    object item = CloneValue(a.GetValue(i), map, depth + 1);
                    r.SetValue(item == Skip ? null : item, i);
                }
                return r;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList r = (IList)Activator.CreateInstance(t);
                map[v] = r;
                if (!typeof(Delegate).IsAssignableFrom(t.GetGenericArguments()[0]))
                    foreach (object item in (IList)v)
                    {
                        object c = CloneValue(item, map, depth + 1);
                        r.Add(c == Skip ? null : c);
                    }
                return r;
            }
            if (t.Assembly == Serialization.Stubs || Serialization.IsSerializable(t, true, false) && !(v is IEnumerable))
            {
                object r = New(t);
                map[v] = r;
                foreach (FieldInfo f in Fields(t))
                {
                    object c = CloneValue(f.GetValue(v), map, depth + 1);
                    if (c != Skip) f.SetValue(r, c);
                }
                return r;
            }
            return Skip;
        }
    }
}
