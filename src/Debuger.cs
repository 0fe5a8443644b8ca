/*
 * The game's log switch: each call goes to Debug while EnableLog is on.
 */
using UnityEngine;

public static class Debuger
{
    public static bool EnableLog = true;

    public static void Log(object message) { if (EnableLog) Debug.Log(message); }

    public static void LogFormat(string format, params object[] args) { if (EnableLog) Debug.LogFormat(format, args); }

    public static void LogWarning(object message) { if (EnableLog) Debug.LogWarning(message); }

    public static void LogError(object message) { if (EnableLog) Debug.LogError(message); }
}

// Utils.cs imports this namespace; the logger it once held is the global Debuger above.
namespace TESTTOOLS { }
