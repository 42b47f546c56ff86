// Stand-in only: prefab manifests (Resources/<path>.prefab.json, DESIGN.md "Prefabs") built into inactive templates
// outside every scene, and the blank placeholders that scenes and prefabs give to art/UI fields left empty.
//
// Manifest node: { "name": "X", "active": true, "tag": "t", "components": ["RectTransform", "Image", "GameType"],
//   "fields": { "Comp.field": "child/path" | "child/path:CompType" | "res:<Resources path>" | [ ...those ] },
//   "values": { "Comp.fieldOrProperty": <JSON value> },
//   "onClick": "child/path:Comp.Method" | "Comp.Method" | "Comp.Method(argument)" (a value, an enum name, or for a
//     GameObject/Transform/component parameter the path of that object),
//   "onEndEdit" / "onValueChanged": the same, for an InputField's events (onValueChanged: a Toggle's too),
//   "onPointerDown" / "onPointerUp" / "onDrag": the same, for an EventTrigger's entries,
//   "events": { "Comp.unityEventField": "child/path:Comp.Method" } (a UnityEvent's listener set in the Inspector),
//   "children": [ nodes ] }
// Paths are relative to the manifest's root ("" or "." is the root). Types are found by simple name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using Newtonsoft.Json.Linq;
using UnityEngine.UI;

namespace UnityEngine
{
    internal static class Prefabs
    {
        internal static GameObject Build(string path, string json)
        {
            JObject manifest = JObject.Parse(json);
            path = "prefab " + path;
            GameObject root = Node(manifest, null, path);
            Link(manifest, root, root, path);
            Placeholders.FillTree(root);
            return root;
        }

        static GameObject Node(JObject n, Transform parent, string path)
        {
            JArray components = n["components"] as JArray ?? new JArray();
            bool rect = false;
            foreach (JToken c in components) rect |= (string)c == "RectTransform";
            GameObject go = new GameObject((string)n["name"] ?? "GameObject", rect);
            if (parent == null)
            {
                go.mDormant = true;
                go.mScene = Engine.NoScene;
            }
            else go.transform.SetParent(parent, false);
            go.mActiveSelf = (bool?)n["active"] ?? true;
            if (n["tag"] != null) go.tag = (string)n["tag"];
            foreach (JToken c in components)
            {
                string typeName = (string)c;
                if (typeName == "Transform" || typeName == "RectTransform") continue;
                go.AddComponent(FindType(typeName) ?? throw Error(path, "no component type " + typeName));
            }
            if (n["children"] is JArray children)
                foreach (JToken child in children) Node((JObject)child, go.transform, path);
            return go;
        }

        static void Link(JObject n, GameObject go, GameObject root, string path)
        {
            if (n["fields"] is JObject fields)
                foreach (JProperty p in fields.Properties())
                {
                    (Component c, MemberInfo m) = Member(go, p.Name, path);
                    Set(c, m, Resolve(p.Value, MemberType(m), s => root.transform.Find(s), path));
                }
            if (n["values"] is JObject values)
                foreach (JProperty p in values.Properties())
                {
                    (Component c, MemberInfo m) = Member(go, p.Name, path);
                    Set(c, m, JsonUtility.FromJsonToken(p.Value, MemberType(m)));
                }
            foreach (string e in ManifestClick.Events)
                if (n[e] != null) AddClick(go, (string)n[e], root, path, e);
            if (n["events"] is JObject events)
                foreach (JProperty p in events.Properties())
                {
                    (Component c, MemberInfo m) = Member(go, p.Name, path);
                    ManifestClick call = AddClick(go, (string)p.Value, root, path, null);
                    call.owner = c;
                    call.field = m.Name;
                }
            if (n["children"] is JArray children)
                for (int i = 0; i < children.Count; i++) Link((JObject)children[i], go.transform.GetChild(i).gameObject, root, path);
        }

        // A link between objects of the active scene (the host's scene files): "Root/path:Comp.field" set to value as a
        // manifest's "fields" gives it, with paths from the scene's roots.
        internal static void SceneLink(string scene, string spec, JToken value)
        {
            string path = "scene " + scene;
            int colon = spec.LastIndexOf(':');
            GameObject go = Engine.Find(spec.Substring(0, colon)) ?? throw Error(path, "no object " + spec);
            (Component c, MemberInfo m) = Member(go, spec.Substring(colon + 1), path);
            Set(c, m, Resolve(value, MemberType(m), p => Engine.Find(p)?.transform, path));
        }

        static (Component, MemberInfo) Member(GameObject go, string spec, string path)
        {
            int dot = spec.IndexOf('.');
            if (dot < 0) throw Error(path, "'" + spec + "' is not Component.field");
            Component c = FindComponent(go, spec.Substring(0, dot)) ?? throw Error(path, go.name + " has no " + spec.Substring(0, dot));
            string name = spec.Substring(dot + 1);
            for (Type t = c.GetType(); t != null; t = t.BaseType)
            {
                MemberInfo m = (MemberInfo)t.GetField(name, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    ?? t.GetProperty(name, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (m != null) return (c, m);
            }
            throw Error(path, c.GetType().Name + " has no field " + name);
        }

        static Type MemberType(MemberInfo m) => m is FieldInfo f ? f.FieldType : ((PropertyInfo)m).PropertyType;

        static void Set(Component c, MemberInfo m, object value)
        {
            if (m is FieldInfo f) f.SetValue(c, value);
            else ((PropertyInfo)m).SetValue(c, value);
        }

        // A link: an object found by path (as GameObject, Transform or the wanted component), a Resources asset, or a list of them.
        static object Resolve(JToken v, Type type, Func<string, Transform> find, string path)
        {
            if (v is JArray items)
            {
                Type e = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                IList list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(e));
                foreach (JToken item in items) list.Add(Resolve(item, e, find, path));
                if (!type.IsArray) return list;
                Array a = Array.CreateInstance(e, list.Count);
                list.CopyTo(a, 0);
                return a;
            }
            string s = (string)v;
            if (s.StartsWith("res:")) return Resources.Load(s.Substring(4), type) ?? throw Error(path, "no resource " + s);
            int colon = s.IndexOf(':');
            Transform t = find(colon < 0 ? s : s.Substring(0, colon)) ?? throw Error(path, "no object at " + s);
            if (colon >= 0) return FindComponent(t.gameObject, s.Substring(colon + 1)) ?? throw Error(path, "no component at " + s);
            if (type == typeof(GameObject)) return t.gameObject;
            if (type.IsInstanceOfType(t)) return t;
            return t.gameObject.GetComponent(type) ?? throw Error(path, "no " + type.Name + " at " + s);
        }

        static ManifestClick AddClick(GameObject go, string spec, GameObject root, string path, string evt)
        {
            int colon = spec.IndexOf(':');
            GameObject target = colon < 0 ? go : root.transform.Find(spec.Substring(0, colon))?.gameObject ?? throw Error(path, "no object for " + spec);
            string call = spec.Substring(colon + 1);
            string argument = null;
            int paren = call.IndexOf('(');
            if (paren >= 0)
            {
                argument = call.Substring(paren + 1).TrimEnd(')').Trim().Trim('"');
                call = call.Substring(0, paren);
            }
            int dot = call.IndexOf('.');
            if (dot < 0) throw Error(path, "onClick '" + spec + "' is not Component.Method");
            Component c = FindComponent(target, call.Substring(0, dot)) ?? throw Error(path, "no component for " + spec);
            string method = call.Substring(dot + 1);
            MethodInfo m = Engine.FindMethod(c.GetType(), method, argument == null ? 0 : 1) ?? throw Error(path, "no method for " + spec);
            Type needs = evt == "onClick" ? typeof(Button) : evt != null && (evt.StartsWith("onPointer") || evt == "onDrag") ? typeof(EventSystems.EventTrigger)
                : evt == "onValueChanged" && go.GetComponent<Toggle>() != null ? typeof(Toggle) : typeof(InputField);
            if (evt != null && go.GetComponent(needs) == null) throw Error(path, go.name + " has " + evt + " but no " + needs.Name);
            ManifestClick click = go.AddComponent<ManifestClick>();
            click.evt = evt;
            click.target = c;
            click.method = method;
            click.argument = argument;
            if (argument != null && typeof(Object).IsAssignableFrom(m.GetParameters()[0].ParameterType))
                click.objectArgument = (Object)Resolve(argument, m.GetParameters()[0].ParameterType, s => root.transform.Find(s), path);
            return click;
        }

        static Component FindComponent(GameObject go, string typeName)
        {
            foreach (Component c in go.mComponents)
                for (Type t = c.GetType(); t != null; t = t.BaseType)
                    if (t.Name == typeName) return c;
            return null;
        }

        static Exception Error(string path, string message) => new InvalidDataException(path + ": " + message);

        static readonly Dictionary<string, Type> sTypes = new Dictionary<string, Type>();

        // A UnityEngine.Object type by simple or full name: the game's own first, then the stand-ins', then the rest.
        internal static Type FindType(string name)
        {
            if (sTypes.TryGetValue(name, out Type found)) return found;
            List<Assembly> assemblies = new List<Assembly>();
            try { assemblies.Add(Assembly.Load("Game")); } catch (IOException) { }
            assemblies.Add(Serialization.Stubs);
            assemblies.AddRange(AppDomain.CurrentDomain.GetAssemblies());
            foreach (Assembly a in assemblies)
            {
                Type[] types;
                try { types = a.GetTypes(); }
                catch (ReflectionTypeLoadException e) { types = e.Types; }
                foreach (Type t in types)
                    if (t != null && (t.Name == name || t.FullName == name) && typeof(Object).IsAssignableFrom(t))
                        return sTypes[name] = t;
            }
            return null;
        }
    }

    // Stand-in only: a button or input field handler, or a listener of owner's UnityEvent field, set in a prefab
    // manifest (Unity's persistent listener). Copied with the prefab, its target points into the copy.
    internal sealed class ManifestClick : MonoBehaviour
    {
        internal Component target;
        internal string method;
        internal string argument;
        internal Object objectArgument;
        internal string evt;
        internal Component owner;
        internal string field;
        internal static readonly string[] Events = { "onClick", "onEndEdit", "onValueChanged", "onPointerDown", "onPointerUp", "onDrag" };

        void Awake()
        {
            if (owner != null)
            {
                FieldInfo f = null;
                for (Type t = owner.GetType(); f == null; t = t.BaseType)
                    f = t.GetField(field, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (f.GetValue(owner) == null) f.SetValue(owner, Activator.CreateInstance(f.FieldType));
                ((Events.UnityEvent)f.GetValue(owner)).AddListener(() => Click(null));
            }
            else if (evt == "onClick") GetComponent<Button>().onClick.AddListener(() => Click(null));
            else if (evt == "onEndEdit") GetComponent<InputField>().onEndEdit.AddListener(Click);
            else if (evt.StartsWith("onPointer") || evt == "onDrag")
            {
                EventSystems.EventTrigger.Entry entry = new EventSystems.EventTrigger.Entry { eventID = (EventSystems.EventTriggerType)Enum.Parse(typeof(EventSystems.EventTriggerType), evt.Substring(2)) };
                entry.callback.AddListener(data => Click(null));
                GetComponent<EventSystems.EventTrigger>().triggers.Add(entry);
            }
            else if (GetComponent<Toggle>() != null) GetComponent<Toggle>().onValueChanged.AddListener(isOn => Click(null));
            else GetComponent<InputField>().onValueChanged.AddListener(Click);
        }

        void Click(string text)
        {
            MethodInfo m = Engine.FindMethod(target.GetType(), method, argument == null ? 0 : 1);
            object[] args = null;
            if (argument != null)
            {
                Type p = m.GetParameters()[0].ParameterType;
                // An enum parameter is parsed here from its name. Unity's persistent listeners
                // take only an int, float, string, bool or Object argument, never an enum.
                args = new[] { typeof(Object).IsAssignableFrom(p) ? objectArgument
                    : p.IsEnum ? Enum.Parse(p, argument) : Convert.ChangeType(argument, p, CultureInfo.InvariantCulture) };
            }
            Engine.Call(target, m, args);
        }
    }

    // Stand-in only: what Unity's deserialization gives a scene or prefab script's empty serialized fields: "" strings,
    // empty arrays and lists, new [Serializable] objects; and, for art/UI types of the stand-ins (GameObject, Transform,
    // UI and renderer components, Sprite, AudioClip ...) a blank placeholder: a child object named after the field,
    // or a blank asset. Fields typed with the game's own classes are left for links.
    internal static class Placeholders
    {
        internal static void FillTree(GameObject root)
        {
            foreach (Transform t in root.transform.mChildren.ToArray()) FillTree(t.mGameObject);
            Fill(root);
        }

        internal static void Fill(GameObject go)
        {
            foreach (Component c in go.mComponents.ToArray())
                if (c.GetType().Assembly != Serialization.Stubs) FillObject(c, go, 0);
        }

        static void FillObject(object target, GameObject owner, int depth)
        {
            foreach (FieldInfo f in Serialization.SerializedFields(target.GetType(), true))
            {
                if (f.DeclaringType.Assembly == Serialization.Stubs || f.GetValue(target) != null) continue;
                object made = Make(f.FieldType, f.Name, owner);
                if (made == null) continue;
                f.SetValue(target, made);
                // Nested [Serializable] objects are filled only five levels deep here. Unity's
                // serializer goes down ten levels.
                if (!(made is Object) && !(made is IEnumerable) && depth < 5 && made.GetType().Assembly != Serialization.Stubs)
                    FillObject(made, owner, depth + 1);
            }
        }

        static object Make(Type t, string name, GameObject owner)
        {
            if (t == typeof(string)) return "";
            if (t.IsArray) return Array.CreateInstance(t.GetElementType(), 0);
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Activator.CreateInstance(t);
            if (!typeof(Object).IsAssignableFrom(t)) return t.IsValueType ? null : Serialization.New(t);
            if (t.Assembly != Serialization.Stubs || t.IsAbstract || t == typeof(Object) || typeof(ScriptableObject).IsAssignableFrom(t)
                || t == typeof(TextAsset)) return null;
            if (t == typeof(GameObject)) return Child(owner, name, false);
            if (typeof(Component).IsAssignableFrom(t))
            {
                GameObject child = Child(owner, name, Engine.NeedsRectTransform(t));
                if (typeof(Transform).IsAssignableFrom(t)) return child.transform;
                Component made = child.AddComponent(t);
                // Blank art catches no touch.
                if (made is Graphic graphic) graphic.raycastTarget = false;
                return made;
            }
            Object asset = (Object)Serialization.New(t);
            asset.name = name;
            return asset;
        }

        static GameObject Child(GameObject owner, string name, bool rect)
        {
            GameObject go = new GameObject(name, rect);
            go.transform.SetParent(owner.transform, false);
            return go;
        }
    }
}
