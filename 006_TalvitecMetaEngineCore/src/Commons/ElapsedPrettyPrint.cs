/*
 * Formats a TimeSpan as whole milliseconds; the int cast drops the fraction, so 1234.7 ms prints
 * as "1234ms".
 */
using System;
using System.Collections.Concurrent;

namespace Talvitec.Meta.Engine.Core.Commons
{
    public static class ElapsedPrettyPrint
    {
        public static string PrettyElapsed(this TimeSpan elapsed)
        {
            var ms = (int) elapsed.TotalMilliseconds;
            return $"{ms}ms";
        }
    }
}
