/*
 * Registers the big turret boss client systems on the game builder: one load-meta system for its
 * data, plus spawn-stage systems for spawning with AI behaviour, activation, death and targeting.
 * Each service passed in goes straight to the systems that take it. The hit-scan service and AoE
 * resolver go only to the death system, and the time service goes to the activation and death
 * systems.
 */
using Talvitec.Jas.Client.CoreGameplay;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Bosses.BigTurretBoss.BossTargeting;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Projectiles;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Bosses.BigTurretBoss
{
    public static class BigTurretBossClientGameModule
    {
        public static void Init(
            Contexts contexts,
            IAiBehaviourFactory aiBehaviourFactory,
            ClientGameBuilder builder,
            ITimeService timeService,
            HitScansService hitScansService,
            ScheduleAoeHitResolver aoeHitResolver)
        {
            builder.AddLoadMetaSystem(new BigTurretBossClientLoadDataSystem());
            builder.AddSpawnSystem(new BigTurretBossClientSpawnSystem(contexts, aiBehaviourFactory));
            builder.AddSpawnSystem(new BossActivationClientSystem(contexts, timeService));
            builder.AddSpawnSystem(new BossDeathClientSystem(contexts, timeService, hitScansService, aoeHitResolver));
            builder.AddSpawnSystem(new BossTargetingClientSystem(contexts));
        }
    }
}
