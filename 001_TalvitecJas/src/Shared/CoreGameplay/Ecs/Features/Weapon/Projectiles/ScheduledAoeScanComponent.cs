/*
 * Client component that holds one explosion's damage info and its scheduled raycast handles, keyed
 * by the identity of each acceptor they target.
 */
using System.Collections.Generic;
using Entitas;
using JetBrains.Annotations;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Projectiles
{
    [Client]
    [SurviveCodeStripping, UsedImplicitly]
    public sealed class ScheduledAoeScanComponent : IComponent
    {
        public Dictionary<CcgEntityId, HitScanHandle[]> rayCasts;
        public AoeDamageInfo damageInfo;
    }
}
