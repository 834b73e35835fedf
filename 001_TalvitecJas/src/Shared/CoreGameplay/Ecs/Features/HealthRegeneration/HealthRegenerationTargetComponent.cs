/*
 * Points a regeneration source at another entity by identity. ServerHealthRegenerationTargetSystem
 * heals that target instead of the source.
 */
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using Talvitec.Jas.Shared.Network;
using Newtonsoft.Json;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.HealthRegeneration
{
    [Server]
    public class HealthRegenerationTargetComponent : IComponent
    {
        public CcgEntityId targetId;
    }
}
