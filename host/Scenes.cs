// The scenes that Unity held: host/scenes/<name>.json lists a scene's root objects in the prefab manifest format
// (DESIGN.md "Prefabs") and the links between roots, as the scene file did:
// { "roots": [ node, ... ], "links": { "Root/path:Component.field": "Root/path" | "Root/path:Component" | [ ... ] } }
// A link's value may also be "res:<Resources path>" (a prefab, data asset or art).
using System;
using System.Collections.Generic;
using System.IO;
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
                        Engine.Link(name, link.Name, link.Value);
        }
    }
}
