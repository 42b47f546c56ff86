// The scenes that Unity held: host/scenes/<name>.json lists a scene's root objects in the prefab manifest format
// (DESIGN.md "Prefabs") and the links between roots, as the scene file did:
// { "roots": [ node, ... ], "links": { "Root/path:Component.field": "Root/path" | "Root/path:Component" | [ ... ] } }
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

        public static void Build(string name)
        {
            string file = Path.Combine(Folder, name + ".json");
            if (!File.Exists(file))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            JObject scene = JObject.Parse(File.ReadAllText(file));
            foreach (JObject root in scene["roots"])
                Engine.Spawn(name + "/" + root["name"], root.ToString());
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
