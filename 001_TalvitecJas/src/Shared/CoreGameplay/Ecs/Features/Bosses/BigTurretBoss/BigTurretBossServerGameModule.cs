/*
 * Registers the boss's server systems in the pipeline. Spawning goes in as a spawn system;
 * activation, death and targeting go in as execute systems in that order; damage rewards go in as
 * a cleanup system.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Bosses.BigTurretBoss.BossTargeting;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services.Network;
using Talvitec.Jas.Shared.CoreGameplay.Rooms.GameModes;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Bosses.BigTurretBoss
{
    public static class BigTurretBossServerGameModule
    {
        public static void Init(
            Contexts contexts,
            IActorsManager actorsManager,
            IEntityIdentityFactory identityFactory,
            IAiBrainResolver aiBrainResolver,
            ServerGamePipeline pipeline,
            ITimeService timeService,
            ISrvNetworkService network
        )
        {
            pipeline.AddSpawnSystem(new BigTurretBossServerSpawnSystem(contexts, actorsManager, identityFactory, aiBrainResolver));
            pipeline.AddExecuteSystem(new BossActivationServerSystem(contexts));
            pipeline.AddExecuteSystem(new BossDeathServerSystem(contexts));
            pipeline.AddExecuteSystem(new BossTargetingServerSystem(contexts));
            // Damage rewards run in the cleanup stage and are given the network service.
            pipeline.AddCleanupSystem(new RewardForBossDamageSystem(contexts, network));
        }
    }
}
