// Stand-in for UnityEngine.Debug (engine not available here): logs go to EngineHost.Log, the
// console unless a host or test sets it; the drawing calls draw nothing.
using System;

namespace UnityEngine
{
    public enum LogType
    {
        Error = 0,
        Assert = 1,
        Warning = 2,
        Log = 3,
        Exception = 4
    }

    /// <summary>
    /// Always false in this stub; Unity gives true in the editor and in development builds.
    /// </summary>
    public sealed class Debug
    {
        public static bool isDebugBuild
        {
            get { return false; }
        }

        public static void Log(object pMessage)
        {
            EngineHost.Write(LogType.Log, pMessage);
        }

        public static void Log(object pMessage, Object pContext)
        {
            Log(pMessage);
        }

        public static void LogWarning(object pMessage)
        {
            EngineHost.Write(LogType.Warning, pMessage);
        }

        public static void LogWarning(object pMessage, Object pContext)
        {
            LogWarning(pMessage);
        }

        public static void LogError(object pMessage)
        {
            EngineHost.Write(LogType.Error, pMessage);
        }

        public static void LogError(object pMessage, Object pContext)
        {
            LogError(pMessage);
        }

        public static void LogException(Exception pException)
        {
            EngineHost.Write(LogType.Exception, pException);
        }

        public static void DrawLine(Vector3 pStart, Vector3 pEnd)
        {
        }

        public static void DrawLine(Vector3 pStart, Vector3 pEnd, Color pColor)
        {
        }

        public static void DrawRay(Vector3 pStart, Vector3 pDirection)
        {
        }

        public static void DrawRay(Vector3 pStart, Vector3 pDirection, Color pColor)
        {
        }

        public static void Break()
        {
        }
    }
}
