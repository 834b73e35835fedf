using System;

namespace Talvitec.Meta.Engine.Commons.Time
{
    public interface ITimeProvider
    {
        /// <summary>
        /// Returns the current UTC time and a stopwatch started at that moment.
        /// </summary>
        DateTime NowAndWatch(out IStopwatch stopwatch);
    }
}
