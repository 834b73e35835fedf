/*
 * Asynchronously provides, for each string key, a read-only list of DNS endpoints to ping.
 */
using System.Net;
using System.Threading.Tasks;

namespace Talvitec.Jas.Client.MatchMaking
{
    using System.Collections.Generic;

    public interface IPingEndpointsProvider
    {
        Task<IReadOnlyDictionary<string, IReadOnlyList<DnsEndPoint>>> GetEndPoints();
    }
}
