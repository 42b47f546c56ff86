// Stand-in for UnityEngine.Debug: log lines go to the console ("[Log] ...") and to Engine.Logged.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) => Write("Log", message?.ToString() ?? "Null");
        public static void LogWarning(object message) => Write("Warning", message?.ToString() ?? "Null");
        public static void LogError(object message) => Write("Error", message?.ToString() ?? "Null");
        public static void LogException(Exception exception) => Write("Exception", exception.ToString());

        static void Write(string kind, string text)
        {
            if (Engine.LogToConsole)
            {
                if (kind == "Exception") Console.Error.WriteLine("[Exception] " + text);
                else Console.Out.WriteLine("[" + kind + "] " + text);
            }
            Engine.RaiseLogged(kind, text);
        }
    }
}
