// Stand-in for the Unity engine (Debug): the log goes to stdout.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        static void Write(string prefix, object message) => Console.WriteLine(prefix + (message ?? "Null"));
        public static void Log(object message) => Write("", message);
        public static void LogFormat(string format, params object[] args) => Write("", string.Format(format, args));
        public static void LogWarning(object message) => Write("[Warning] ", message);
        public static void LogError(object message) => Write("[Error] ", message);
        public static void LogErrorFormat(string format, params object[] args) => Write("[Error] ", string.Format(format, args));
        public static void LogException(Exception exception) => Write("[Exception] ", exception);
        public static void Break() => Write("", "Debug.Break");
    }
}

// src names this namespace in a using line but uses nothing from it.
namespace UnityEngine.Assertions { }
