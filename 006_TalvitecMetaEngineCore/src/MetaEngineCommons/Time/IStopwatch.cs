/*
 * Read-only view of the time elapsed since a stopwatch started.
 */
using System;

namespace Talvitec.Meta.Engine.Commons.Time
{
    public interface IStopwatch
    {
        TimeSpan Elapsed { get; }
    }
}
