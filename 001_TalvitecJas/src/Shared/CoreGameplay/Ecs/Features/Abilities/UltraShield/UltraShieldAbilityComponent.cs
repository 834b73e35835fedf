/*
 * Replicated duration and cooldown of the ultra shield, declared for meta, client and server
 * contexts. The meta load system fills it, the server spawn system copies it to the server entity,
 * and the client spawn system copies it to the client entity.
 */
using JetBrains.Annotations;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.UltraShield
{
    [Meta]
    [Client]
    [Server]
    public class UltraShieldAbilityComponent : AutoReplicationBase
    {
        public FloatField duration;
        public FloatField cooldown;

        [UsedImplicitly]
        public UltraShieldAbilityComponent()
        {
            duration = Float();
            cooldown = Float();
        }
    }
}
