/*
 * Meta-context component holding a boss activation handler, shaped like BossActivationComponent.
 */
using Entitas;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Bosses.BigTurretBoss
{
    [Meta]
    public class BossActivationDescriptionComponent : IComponent
    {
        public IBossActivation bossActivation;
    }
}
