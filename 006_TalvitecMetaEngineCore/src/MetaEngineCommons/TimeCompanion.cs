/*
 * Shorthand for building a TimeSpan from whole milliseconds.
 */
using System;

namespace Talvitec.Meta.Engine.Commons
{
    public static class TimeCompanion
    {
        public static TimeSpan Millis(int milliseconds) => TimeSpan.FromMilliseconds(milliseconds);
    }
}
