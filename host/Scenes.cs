// The scenes that Unity held: host/scenes/<name>.json lists a scene's root objects in the prefab manifest format
// (DESIGN.md "Prefabs") and the links between roots, as the scene file did:
// { "roots": [ node, ... ], "links": { "Root/path:Component.field": "Root/path" | "Root/path:Component" | [ ... ] } }
// A link's value may also be "res:<Resources path>" (a prefab, data asset or art).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace Host
{
    public static class Scenes
    {
        public static string Folder = Path.Combine(AppContext.BaseDirectory, "scenes");

        // A scene may be kept in parts: <name>.json and <name>.<part>.json. All roots are made, then all links set.
        public static void Build(string name)
        {
            string file = Path.Combine(Folder, name + ".json");
            if (!File.Exists(file))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            List<string> files = new List<string> { file };
            string[] parts = Directory.GetFiles(Folder, name + ".*.json");
            Array.Sort(parts, StringComparer.Ordinal);
            files.AddRange(parts);
            List<JObject> scenes = new List<JObject>();
            foreach (string f in files)
            {
                JObject scene = JObject.Parse(File.ReadAllText(f));
                scenes.Add(scene);
                if (scene["executionOrder"] is JObject order)
                    foreach (JProperty p in order.Properties()) Engine.ExecutionOrder[p.Name] = (int)p.Value;
                foreach (JObject root in scene["roots"] ?? new JArray())
                    Engine.Spawn(name + "/" + root["name"], root.ToString());
            }
            foreach (JObject scene in scenes)
                if (scene["links"] is JObject links)
                    foreach (JProperty link in links.Properties())
                        Link(name, link.Name, link.Value);
        }

        static void Link(string scene, string spec, JToken value)
        {
            int colon = spec.LastIndexOf(':'), dot = spec.IndexOf('.', colon);
            Component owner = Find(scene, spec.Substring(0, dot), typeof(Component)) as Component;
            string member = spec.Substring(dot + 1);
            FieldInfo field = null;
            for (Type t = owner.GetType(); field == null && t != null; t = t.BaseType)
                field = t.GetField(member, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
            if (field == null) throw new InvalidDataException("scene " + scene + ": no field " + spec);
            Type type = field.FieldType;
            if (value is JArray items)
            {
                Type e = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                IList list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(e));
                foreach (JToken item in items) list.Add(Find(scene, (string)item, e));
                if (type.IsArray)
                {
                    Array a = Array.CreateInstance(e, list.Count);
                    list.CopyTo(a, 0);
                    field.SetValue(owner, a);
                }
                else field.SetValue(owner, list);
            }
            else field.SetValue(owner, Find(scene, (string)value, type));
        }

        // "Root/path" as a GameObject, Transform or the wanted component; "Root/path:Type" as that component.
        static object Find(string scene, string path, Type type)
        {
            if (path.StartsWith("res:"))
                return Resources.Load(path.Substring(4), type) ?? throw new InvalidDataException("scene " + scene + ": no resource " + path);
            int colon = path.IndexOf(':');
            GameObject go = Engine.Find(colon < 0 ? path : path.Substring(0, colon));
            if (go == null) throw new InvalidDataException("scene " + scene + ": no object " + path);
            if (colon >= 0)
            {
                foreach (Component c in go.GetComponents<Component>())
                    for (Type t = c.GetType(); t != null; t = t.BaseType)
                        if (t.Name == path.Substring(colon + 1)) return c;
                throw new InvalidDataException("scene " + scene + ": no component " + path);
            }
            if (type == typeof(GameObject)) return go;
            if (type.IsInstanceOfType(go.transform)) return go.transform;
            return go.GetComponent(type) ?? throw new InvalidDataException("scene " + scene + ": no " + type.Name + " at " + path);
        }
    }
}
