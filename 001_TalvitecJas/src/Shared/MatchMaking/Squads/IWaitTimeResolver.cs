using System;

namespace Talvitec.Jas.Shared.MatchMaking.Squads
{
    /// <summary>
    /// Measures the time waited since it was created.
    /// </summary>
    public interface IWaitTimeResolver
    {
        TimeSpan Elapsed { get; }
    }
}
