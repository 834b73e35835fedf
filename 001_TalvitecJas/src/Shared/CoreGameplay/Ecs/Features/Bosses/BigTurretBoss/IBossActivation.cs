/*
 * Activates a boss, given the time since start.
 */
namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Bosses.BigTurretBoss {
    public interface IBossActivation {
        void Activate(float timeSinceStart);
    }
}
