/*
 * Client component holding the view that shows whether an entity is targeted by a boss.
 */
using Entitas;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Bosses.BigTurretBoss.BossTargeting
{
    [Client]
    public class TargetedByBossViewComponent : IComponent
    {
        public ITargetedByBossView view;
    }
}
