using System.Collections.Generic;
using Entitas;
using Entitas.CodeGeneration.Attributes;
using Talvitec.Jas.Shared.Extensions;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Zones
{
    /// <summary>
    /// Holds target ids of entries that reached the vote threshold;
    /// ServerZoneCleanVotingEventsSystem removes it again.
    /// </summary>
    [Server]
    public class ZonePopulatedComponent : IComponent
    {
        /// <summary>
        /// List of entity ID's which is located *or* sent its vote to be located in the specified zone.
        /// </summary>
        public HashSet<CcgEntityId> population = new HashSet<CcgEntityId>();
    }
}
