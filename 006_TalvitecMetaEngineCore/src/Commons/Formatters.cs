/*
 * Turns an exception into text: the full ToString with stack trace in develop mode, otherwise
 * "(TypeName) message", e.g. "(InvalidOperationException) Model is readonly".
 */
using System;

namespace Talvitec.Meta.Engine.Core.Commons
{
    public static class Formatters
    {
        public static string FormatException(Exception exception)
        {
            if (Settings.DumpExceptionStackTrace) 
            {
                return exception.ToString();
            }
            return $"({exception.GetType().Name}) {exception.Message}";
        }
    }
}
