using System.Collections.Generic;
using Entitas;
using Talvitec.Jas.Shared.Extensions;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Zones
{
    /// <summary>
    /// Filled by ServerZoneVotingSystem only for group zones, with their parent entity id;
    /// ServerZoneCleanVotingEventsSystem removes it again.
    /// </summary>
    [Server]
    public class ZoneOwnersComponent : IComponent
    {
        /// <summary>
        /// List of zone IDs which has been voted by players.
        /// Populates only when server detects <see cref="ZonePopulatedComponent"/>.
        ///
        /// Hint: use it for implicit server-base anticheat behaviour.
        /// Example: server allows owner actions only when client site sends vote with matched zone id.
        /// </summary>
        public HashSet<CcgEntityId> ids = new HashSet<CcgEntityId>();
    }
}
