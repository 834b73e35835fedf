using System;

namespace Talvitec.Meta.Engine.Commons
{
    public static class ErrorCompanion
    {
        /// <summary>
        /// Looks for a MetaEngineException in the exception itself, then down its inner exceptions
        /// (an AggregateException's first).
        /// </summary>
        public static bool FindMetaException(Exception exception, out MetaEngineException meta)
        {
            for (var e = exception; e != null; e = e.InnerException)
            {
                if (e is MetaEngineException found)
                {
                    meta = found;
                    return true;
                }
            }

            meta = null;
            return false;
        }

        /// <summary>
        /// True when the exception, or one it wraps, is a T carrying the given error code.
        /// </summary>
        public static bool IsErrorOf<T>(this Exception exception, ErrorCode errorCode, out T error) where T : MetaEngineException
        {
            for (var e = exception; e != null; e = e.InnerException)
            {
                if (e is T found && found.ErrorCode == errorCode)
                {
                    error = found;
                    return true;
                }
            }

            error = null;
            return false;
        }
    }
}
