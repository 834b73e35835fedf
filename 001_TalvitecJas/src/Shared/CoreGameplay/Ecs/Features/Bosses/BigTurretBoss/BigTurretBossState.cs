/*
 * The big turret boss is either asleep or active, stored as a byte.
 */
namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Bosses.BigTurretBoss {
    public enum BigTurretBossState : byte {
        Sleep,
        Active
    }
}
