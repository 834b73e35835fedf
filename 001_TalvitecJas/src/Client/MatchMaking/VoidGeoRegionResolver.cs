/*
 * Resolves no regions: returns an already completed task holding an empty region-to-ping map,
 * without network calls.
 */
using System.Collections.Generic;

namespace Talvitec.Jas.Client.MatchMaking;

public class VoidGeoRegionResolver : IGeoRegionResolver
{
    public System.Threading.Tasks.Task<IReadOnlyDictionary<string, int>> ResolveRegionsPreferredOrder() =>
        System.Threading.Tasks.Task.FromResult<IReadOnlyDictionary<string, int>>(new Dictionary<string, int>(0));
}
