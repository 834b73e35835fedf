/*
 * Accumulated damage a weapon must deal to one victim before a hermit stack is queued; the damage
 * handler scales it by any annihilation activation mod.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using Talvitec.Jas.Shared.Utils;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.HermitDot
{
    [Server, Meta]
    public class HermitDotWeaponSettings : AutoReplicationBase
    {
        public UintField incomingDamageAccumulationThreshold;

        public HermitDotWeaponSettings()
        {
            incomingDamageAccumulationThreshold = Uint();
        }
    }
}
