/*
 * Extension methods that give ILog level-specific calls, each passing a fixed level to Write. The
 * exception overload also reports to Crashlytics when collection is enabled and appends a dump of
 * the whole exception chain to the caller's formatted message.
 */
using System;
using System.Text;
using Firebase.Crashlytics;

namespace Talvitec.Jas.Shared.Logging
{
	public static class LogCompanion
	{
		#region IsXXXEnabled
		
		public static bool IsDebugEnabled(this ILog log)
		{
			return log.IsEnabled(LogLevel.Debug);
		}
		
		public static bool IsInfoEnabled(this ILog log)
		{
			return log.IsEnabled(LogLevel.Info);
		}
		
		#endregion

		#region XXX methods

		public static void Debug(this ILog log, string format, params object[] args)
		{
			log.Write(LogLevel.Debug, format, args);
		}
		
		public static void Info(this ILog log, string format, params object[] args)
		{
			log.Write(LogLevel.Info, format, args);
		}
		
		public static void Warn(this ILog log, string format, params object[] args)
		{
			log.Write(LogLevel.Warning, format, args);
		}
		
		public static void Error(this ILog log, string format, params object[] args)
		{
			log.Write(LogLevel.Error, format, args);
		}
		
		public static void Error(this ILog log, Exception exception, string format, params object[] args)
		{
			if (Crashlytics.IsCrashlyticsCollectionEnabled)
			{
				Crashlytics.LogException(exception);
			}
			var logMessage = GetTextForException(exception);
			// The caller's arguments are applied here, so a format with more placeholders than
			// arguments throws FormatException.
			var argsMessage = string.Format(format, args);
			var message = argsMessage + Environment.NewLine
									  + "---" + Environment.NewLine
									  + logMessage;

			// The already-formatted text is passed as the format, with no arguments.
			log.Write(LogLevel.Error, message);
		}

		private static string GetTextForException(Exception exception)
		{
			var builder = new StringBuilder();
			// Recursion writes the innermost exception first: for A wrapping B, B's block comes
			// before A's.
			if (exception.InnerException != null)
			{
				builder.AppendLine(GetTextForException(exception.InnerException));
			}
			builder.AppendLine(string.Format("---Exception---: {0}", exception.GetType()));
			builder.AppendLine("---Message---: " + exception.Message);
			builder.AppendLine("---StackTrace---: " + exception.StackTrace);
			// Two blank lines separate the blocks of the chain.
			builder.AppendLine();
			builder.AppendLine();
			return builder.ToString();
		}
		
		#endregion
	}
}
