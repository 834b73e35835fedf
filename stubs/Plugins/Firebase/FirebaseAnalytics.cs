// Stand-in for Firebase.Analytics.FirebaseAnalytics: records the events, user id and user properties it is given.
using System.Collections.Generic;

namespace Firebase.Analytics
{
    public static class FirebaseAnalytics
    {
        public const string EventAppOpen = "app_open";
        public const string UserPropertySignUpMethod = "sign_up_method";

        private static readonly object SyncRoot = new object();
        private static readonly List<(string Name, Parameter[] Parameters)> LoggedEvents = new();
        private static readonly Dictionary<string, string> UserProperties = new();

        /// <summary>
        /// This starts false here, though Firebase Analytics collects by default, and LogEvent
        /// records events whether or not it is set.
        /// </summary>
        public static bool IsCollectionEnabled { get; private set; }

        public static string UserId { get; private set; }

        public static IReadOnlyList<(string Name, Parameter[] Parameters)> Events
        {
            get
            {
                lock (SyncRoot)
                {
                    return LoggedEvents.ToArray();
                }
            }
        }

        public static void SetAnalyticsCollectionEnabled(bool enabled)
        {
            IsCollectionEnabled = enabled;
        }

        public static void SetUserId(string userId)
        {
            UserId = userId;
        }

        public static void SetUserProperty(string name, string property)
        {
            lock (SyncRoot)
            {
                UserProperties[name] = property;
            }
        }

        public static void LogEvent(string name)
        {
            LogEvent(name, new Parameter[0]);
        }

        public static void LogEvent(string name, params Parameter[] parameters)
        {
            lock (SyncRoot)
            {
                LoggedEvents.Add((name, parameters));
            }
        }
    }
}
