// A stand-in of the Unity engine's Debug: the game's log lines go to standard output, errors to standard error.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) { Console.Out.WriteLine(message == null ? "Null" : message.ToString()); }

        public static void LogWarning(object message) { Console.Out.WriteLine(message == null ? "Null" : message.ToString()); }

        public static void LogError(object message)
        {
            Engine.ErrorCount++;
            Console.Error.WriteLine(message == null ? "Null" : message.ToString());
        }
    }
}
