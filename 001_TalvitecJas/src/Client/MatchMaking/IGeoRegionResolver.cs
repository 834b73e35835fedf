/*
 * Asynchronously produces a read-only map from a region string to an int that gives its preferred
 * order.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Talvitec.Jas.Client.MatchMaking
{
    public interface IGeoRegionResolver
    {
        Task<IReadOnlyDictionary<string, int>> ResolveRegionsPreferredOrder();
    }
}
