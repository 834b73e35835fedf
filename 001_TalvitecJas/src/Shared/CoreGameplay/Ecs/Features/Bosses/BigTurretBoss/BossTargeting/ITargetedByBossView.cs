/*
 * Turns a boss-targeting view on or off.
 */
namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Bosses.BigTurretBoss.BossTargeting {
    public interface ITargetedByBossView {
        void SetEnabled(bool isEnabled);
    }
}
