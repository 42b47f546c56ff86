// Stand-in for UnityEngine.ScriptableObject: a data asset; Resources loads one from <path>.asset.json.
using System;
using System.Reflection;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));

        // As Unity: Awake and OnEnable are sent on creation.
        internal static ScriptableObject CreateInstance(Type type)
        {
            ScriptableObject so = (ScriptableObject)Serialization.New(type);
            foreach (string message in new[] { "Awake", "OnEnable" })
            {
                MethodInfo m = Engine.FindMethod(type, message, 0);
                if (m != null) Engine.Call(so, m, null);
            }
            return so;
        }
    }
}
