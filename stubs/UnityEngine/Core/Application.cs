// Stand-in for UnityEngine.Application: the running player's paths, platform and settings. The player program sets
// dataPath and persistentDataPath to folders of its own; Quit asks the player to stop.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine.LowLevel;

namespace UnityEngine
{
    public class Application
    {
        private static readonly Dictionary<LogType, StackTraceLogType> s_StackTraceTypes = new Dictionary<LogType, StackTraceLogType>();
        private static string s_PersistentDataPath;

        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;

        public static event LogCallback logMessageReceivedThreaded;

        public static event Action quitting;

        public static event Func<bool> wantsToQuit;

        public static string dataPath { get; set; } = Path.Combine(AppContext.BaseDirectory, "Data");

        public static string persistentDataPath
        {
            get
            {
                if (s_PersistentDataPath == null)
                    s_PersistentDataPath = Path.Combine(Path.GetTempPath(), "unity-player", productName);
                Directory.CreateDirectory(s_PersistentDataPath);
                return s_PersistentDataPath;
            }
            set => s_PersistentDataPath = value;
        }

        public static string productName { get; set; } = "Game";

        public static string identifier { get; set; } = "com.company.game";

        public static string version { get; set; } = "1.0.0";

        public static bool isEditor => false;

        public static bool isPlaying => true;

        public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxPlayer;

        public static bool isMobilePlatform => platform == RuntimePlatform.Android || platform == RuntimePlatform.IPhonePlayer;

        public static bool runInBackground { get; set; }

        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;

        public static int targetFrameRate { get; set; } = -1;

        /// <summary>The URLs that OpenURL was asked to open (there is no browser here).</summary>
        public static List<string> openedUrls { get; } = new List<string>();

        public static void OpenURL(string url)
        {
            openedUrls.Add(url);
            Debug.Log("OpenURL: " + url);
        }

        public static void Quit() => Quit(0);

        public static void Quit(int exitCode)
        {
            if (wantsToQuit != null)
                foreach (Func<bool> handler in wantsToQuit.GetInvocationList())
                    if (!handler()) return;
            EngineLoop.Quit();
            quitting?.Invoke();
            EngineLoop.QuitRequested = true;
            EngineLoop.ExitCode = exitCode;
        }

        public static void SetStackTraceLogType(LogType logType, StackTraceLogType stackTraceType) => s_StackTraceTypes[logType] = stackTraceType;

        public static StackTraceLogType GetStackTraceLogType(LogType logType)
            => s_StackTraceTypes.TryGetValue(logType, out var t) ? t : StackTraceLogType.ScriptOnly;

        internal static bool ShouldPrint(LogType type) => EngineLoop.PrintLogs;

        internal static void RaiseLog(string condition, string stackTrace, LogType type)
        {
            if (GetStackTraceLogType(type) == StackTraceLogType.None) stackTrace = string.Empty;
            logMessageReceived?.Invoke(condition, stackTrace, type);
            // Raised on the same thread, right after the main callback; Unity may raise the
            // threaded event from any thread.
            logMessageReceivedThreaded?.Invoke(condition, stackTrace, type);
        }
    }
}
