/*
 * Log sink with levels; one Write overload takes the message as a function instead of a string.
 */
using System;

namespace Talvitec.Meta.Engine.Commons
{
    public interface ILog
    {
        bool IsEnabled(LogLevel level);
        void Write(LogLevel level, string message);
        void Write(LogLevel level, Func<string> message);
    }
}
