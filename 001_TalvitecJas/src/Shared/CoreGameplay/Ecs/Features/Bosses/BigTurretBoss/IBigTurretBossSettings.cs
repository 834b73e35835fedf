/*
 * Big turret boss tuning: explosion time, timer, damage, radius and asset name; the death
 * explosion area and death animation state ids; the score for damaging and for killing the boss;
 * and the boss name.
 */
namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Bosses.BigTurretBoss {
    public interface IBigTurretBossSettings {
        float ExplosionTime { get; }
        uint Damage { get; }
        float ExplosionRadius { get; }
        string ExplosionAssetName { get; }
        float ExplosionTimer { get; }
        string DeathExplosionArea { get; }
        int DeathAnimationShowState { get; }
        int DeathAnimationHideState { get; }
        int DeathAnimation { get; }
        uint ScoreForBossDamage { get; }
        uint ScoreForBossKill { get; }
        string BossName { get; }
    }
}
