// Stand-in for Unity's Debug and Gizmos (engine stand-in; see README).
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

    public sealed partial class Debug
    {
        /// <summary>
        /// Set by the host here, not by how the player was built.
        /// </summary>
        public static bool isDebugBuild { get { return EngineHost.DebugBuild; } }

        public static void Log(object message) { Write(message, LogType.Log, ""); }
        /// <summary>
        /// The context argument is ignored in these overloads, while Unity uses it to point at the
        /// object in the editor.
        /// </summary>
        public static void Log(object message, Object context) { Write(message, LogType.Log, ""); }
        public static void LogWarning(object message) { Write(message, LogType.Warning, ""); }
        public static void LogWarning(object message, Object context) { Write(message, LogType.Warning, ""); }
        public static void LogError(object message) { Write(message, LogType.Error, ""); }
        public static void LogError(object message, Object context) { Write(message, LogType.Error, ""); }
        public static void LogException(Exception exception) { LogException(exception, null); }

        public static void LogException(Exception exception, Object context)
        {
            if (exception == null) return;
            Write(exception.GetType().Name + ": " + exception.Message, LogType.Exception, exception.StackTrace ?? "");
        }

        static bool s_InCallback;

        internal static void Write(object message, LogType type, string stackTrace)
        {
            string text = message == null ? "Null" : message.ToString();
            if (EngineHost.PrintLogs)
            {
                string prefix;
                switch (type)
                {
                    case LogType.Log: prefix = "[Log] "; break;
                    case LogType.Warning: prefix = "[Warning] "; break;
                    case LogType.Exception: prefix = "[Exception] "; break;
                    case LogType.Assert: prefix = "[Assert] "; break;
                    default: prefix = "[Error] "; break;
                }
                Console.Out.WriteLine(prefix + text);
            }
            if (s_InCallback) return;
            s_InCallback = true;
            try
            {
                EngineHost.RaiseLog(text, stackTrace, type);
                Application.LogCallback cb = Application.s_LogCallback;
                if (cb != null) cb(text, stackTrace, type);
            }
            catch (Exception e)
            {
                if (EngineHost.PrintLogs) Console.Out.WriteLine("[Exception] " + e.GetType().Name + ": " + e.Message);
            }
            finally
            {
                s_InCallback = false;
            }
        }
    }

    public sealed partial class Gizmos
    {
        public static Color color { get; set; }
        /// <summary>
        /// Draws nothing here, while Unity draws the wire box in the scene view.
        /// </summary>
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
    }
}
