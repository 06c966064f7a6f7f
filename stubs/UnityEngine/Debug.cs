// Stand-in for UnityEngine.Debug (Unity engine), written for this project.
using System;
using System.IO;
namespace UnityEngine
{
    public static class Debug
    {
        public static TextWriter logWriter;
        public static void Log(object message) { logWriter?.WriteLine(message); }
        public static void LogError(object message) { Console.Error.WriteLine(message); }
        public static void LogException(Exception e) { Console.Error.WriteLine(e); }
    }
}
