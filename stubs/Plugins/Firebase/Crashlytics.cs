// Stand-in for Firebase.Crashlytics.Crashlytics: records the user id and the exceptions reported to it.
using System;
using System.Collections.Generic;

namespace Firebase.Crashlytics
{
    public static class Crashlytics
    {
        private static readonly List<Exception> LoggedExceptions = new();

        public static bool IsCrashlyticsCollectionEnabled { get; set; } = true;

        public static bool ReportUncaughtExceptionsAsFatal { get; set; }

        public static string UserId { get; private set; }

        public static IReadOnlyList<Exception> Exceptions
        {
            get
            {
                lock (LoggedExceptions)
                {
                    return LoggedExceptions.ToArray();
                }
            }
        }

        public static void SetUserId(string identifier)
        {
            UserId = identifier;
        }

        /// <summary>
        /// Only stored in memory, even with collection off, where the real Crashlytics sends a
        /// non-fatal report.
        /// </summary>
        public static void LogException(Exception exception)
        {
            lock (LoggedExceptions)
            {
                LoggedExceptions.Add(exception);
            }
        }
    }
}
