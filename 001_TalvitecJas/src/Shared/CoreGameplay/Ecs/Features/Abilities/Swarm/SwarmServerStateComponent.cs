using System.Collections.Generic;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Components;
using Entitas;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Swarm
{
    /// <summary>
    /// Added on activation. While present, further activation events are ignored.
    /// waitWeaponShooting maps weapon ids to their shot count at activation.
    /// </summary>
    [Server]
    public class SwarmServerStateComponent : IComponent
    {
        public float startTime;

        /// <summary>
        /// Collection of enrichment weapons that work for this swarm ability now.
        /// The smart targeting block of ability with implementation can not describe, how many shoots does
        /// weapon. The swarm process collects all weapons, which belongs this swarm.
        /// Process restore weapon lifetime and ammunition after server delay from start.
        /// </summary>
        public Dictionary<CcgEntityId, int> waitWeaponShooting;
    }
}
