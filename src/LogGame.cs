using UnityEngine;
using System.Diagnostics;

/// <summary>
/// Logging entry points marked Conditional on LOG_ENABLE, so the compiler removes every call, and
/// the evaluation of its arguments, unless that symbol is defined; as shown, the methods take no
/// action when called.
/// </summary>
public static class LogGame
{

    [Conditional("LOG_ENABLE")]
    public static void DebugLog(string message)
    {
    }

    [Conditional("LOG_ENABLE")]
    public static void DebugLogWarning(string message)
    {
    }

    [Conditional("LOG_ENABLE")]
    public static void DebugLogError(string message)
    {
    }

    [Conditional("LOG_ENABLE")]
    public static void DebugLogError(string message, Object context)
    {
    }

}
