/*
 * Holds the activation handler that BossActivationClientSystem invokes on the boss's client
 * entity.
 */
using Entitas;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Bosses.BigTurretBoss
{
    public class BossActivationClientComponent : IComponent
    {
        public IBossActivation bossActivationHandler;
    }
}
