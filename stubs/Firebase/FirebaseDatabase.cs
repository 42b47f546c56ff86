// Stand-in for Firebase.Database.FirebaseDatabase: the Realtime Database as a JSON tree by path, a small working
// replacement of the server. Reads and writes run on a later frame (FirebaseTask). The tree is kept in memory, or in the
// JSON file that Open (stand-in only: the host's --server option) points it at: read at the start, written back on
// every change, so that the data outlasts a run and installs using the same file share it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Firebase.Database
{
    public sealed class FirebaseDatabase
    {
        public static FirebaseDatabase DefaultInstance { get; } = new FirebaseDatabase();

        private JToken root;
        private string file;

        public DatabaseReference RootReference
        {
            get { return new DatabaseReference(this, string.Empty); }
        }

        public DatabaseReference GetReference(string path)
        {
            // The path's characters are not checked here; the real SDK throws for paths holding
            // '.', '#', '$', '[' or ']'.
            return new DatabaseReference(this, Normalize(path));
        }

        // Stand-in only: the server as a program start finds it: the tree in that JSON file (written back on each change),
        // or, with no file, an empty tree in memory.
        public void Open(string path)
        {
            file = path;
            root = file != null && File.Exists(file) ? Parse(File.ReadAllText(file)) : null;
        }

        internal static string Normalize(string path)
        {
            return string.Join("/", (path ?? string.Empty).Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries));
        }

        internal static JToken Parse(string json)
        {
            using (JsonTextReader reader = new JsonTextReader(new StringReader(json)) { DateParseHandling = DateParseHandling.None })
            {
                return Prune(JToken.ReadFrom(reader));
            }
        }

        // The server keeps no nulls and no empty objects or arrays.
        private static JToken Prune(JToken token)
        {
            if (token is JContainer container)
            {
                foreach (JToken child in container.Children().ToList())
                {
                    if (Prune(child is JProperty property ? property.Value : child) == null)
                    {
                        child.Remove();
                    }
                }
                return container.HasValues ? token : null;
            }
            return token == null || token.Type == JTokenType.Null ? null : token;
        }

        // A copy with the children in the server's key order: integer keys by value first, then the others.
        internal static JToken Sorted(JToken token)
        {
            JObject obj = token as JObject;
            if (obj == null)
            {
                return token == null ? null : token.DeepClone();
            }
            JObject sorted = new JObject();
            foreach (JProperty property in obj.Properties().OrderBy(p => p.Name, KeyOrder.Instance))
            {
                sorted.Add(property.Name, Sorted(property.Value));
            }
            return sorted;
        }

        internal JToken Get(string path)
        {
            JToken token = root;
            foreach (string key in path.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries))
            {
                JObject obj = token as JObject;
                token = obj == null ? null : obj[key];
            }
            return token;
        }

        internal void Set(string path, JToken value)
        {
            string[] keys = path.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
            if (keys.Length == 0)
            {
                root = value;
                Write();
                return;
            }
            if (!(root is JObject))
            {
                root = new JObject();
            }
            JObject parent = (JObject)root;
            for (int i = 0; i < keys.Length - 1; i++)
            {
                if (!(parent[keys[i]] is JObject))
                {
                    parent[keys[i]] = new JObject();
                }
                parent = (JObject)parent[keys[i]];
            }
            if (value == null)
            {
                parent.Remove(keys[keys.Length - 1]);
            }
            else
            {
                parent[keys[keys.Length - 1]] = value;
            }
            root = Prune(root);
            Write();
        }

        private void Write()
        {
            if (file != null)
            {
                File.WriteAllText(file, root == null ? "{}" : root.ToString(Formatting.Indented));
            }
        }

        private sealed class KeyOrder : IComparer<string>
        {
            internal static readonly KeyOrder Instance = new KeyOrder();

            public int Compare(string a, string b)
            {
                int x, y;
                bool ax = int.TryParse(a, out x), by = int.TryParse(b, out y);
                if (ax && by)
                {
                    return x.CompareTo(y);
                }
                return ax != by ? (ax ? -1 : 1) : string.CompareOrdinal(a, b);
            }
        }
    }
}
