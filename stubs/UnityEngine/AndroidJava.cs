// Stand-in for UnityEngine.AndroidJavaObject/AndroidJavaClass: there is no Android (no JVM) here, so calls do nothing
// and return default - except that a Java object asked for (e.g. GetStatic<AndroidJavaObject>) comes back as an empty handle.
using System;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        protected AndroidJavaObject() { }
        public AndroidJavaObject(string className, params object[] args) { this.className = className; }

        public string className { get; protected set; }

        public T GetStatic<T>(string fieldName) => Nothing<T>(fieldName);
        public T Call<T>(string methodName, params object[] args) => Nothing<T>(methodName);
        public void Dispose() { }

        static T Nothing<T>(string member) =>
            typeof(AndroidJavaObject).IsAssignableFrom(typeof(T)) ? (T)(object)new AndroidJavaObject(member) : default(T);
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) { this.className = className; }
    }
}
