/*
 * Registers two client systems on the game pipeline: one that loads projectile damage-zone meta
 * data and one that removes damage zones when warm-up finishes.
 */
using Talvitec.Jas.Client.CoreGameplay;
using Talvitec.Jas.Shared.CoreGameplay.Ecs;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.DamageZones
{
    public static class ClientDamageZoneGameModule
    {
        public static void Init(Contexts contexts, ClientGameBuilder pipeline)
        {
            pipeline.AddLoadMetaSystem(new ClientProjectileDamageZoneMetaLoadSystem());
            pipeline.AddOnFinishWarmUpSystem(new ClientRemoveDamageZonesOnFinishWarmUpSystem(contexts));
        }
    }
}
