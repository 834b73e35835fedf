/*
 * Creates the single server-side boss once its meta data and an AI brain are both available.
 * Execute retries on each call until SpawnBoss succeeds, then latches _bossSpawned so later calls
 * do nothing. SpawnBoss creates an evil-team bot actor and builds the server entity from the meta
 * BigTurretBossComponent. The entity starts invulnerable and invisible, gets regeneration and
 * per-segment reward ownership, and has its components marked for replication, which the client
 * spawn system then reads.
 */
using System.Linq;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Components;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Entities;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Animation;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.HealthRegeneration;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Meta;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Teams;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Visibility;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;
using Talvitec.Meta.Engine.Core.Commons;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Bosses.BigTurretBoss
{
    public class BigTurretBossServerSpawnSystem : ISpawnRootSystem
    {
        private readonly Contexts _contexts;
        private readonly IActorsManager _actorsManager;
        private readonly IEntityIdentityFactory _entityIdentity;
        private readonly IAiBrainResolver _aiBrainResolver;
        /// <summary>
        /// Set only on a successful spawn and never reset, so one instance of this system spawns at
        /// most one boss.
        /// </summary>
        private bool _bossSpawned;

        public BigTurretBossServerSpawnSystem(
            Contexts contexts,
            IActorsManager actorsManager,
            IEntityIdentityFactory entityIdentity,
            IAiBrainResolver aiBrainResolver)
        {
            _contexts = contexts;
            _actorsManager = actorsManager;
            _entityIdentity = entityIdentity;
            _aiBrainResolver = aiBrainResolver;
        }

        public void Execute()
        {
            if (_bossSpawned)
            {
                return;
            }

            _bossSpawned = SpawnBoss();
        }

        private bool SpawnBoss()
        {
            // Entitas's GetSingleEntity returns null when the group is empty and throws when it
            // holds more than one entity, so the scene must define at most one boss.
            var bossMeta = _contexts.meta.GetGroup(MetaMatcher.BigTurretBoss).GetSingleEntity();

            if (bossMeta == null)
            {
                return false;
            }

            // Both early returns happen before any actor or entity is created, so a failed attempt
            // leaves nothing behind and the next Execute tries again.
            Maybe<CcgActorId> aiBrain = _aiBrainResolver.ResolverAiBrain();

            if (!aiBrain.TryGet(out var actorId))
            {
                return false;
            }

            SrvActor bossActor =
                _actorsManager.CreateBotActor(Ecs.Features.Teams.Team.Evil, Maybe<string>.None);

            // The brain id goes on both the bot actor's entity and the boss entity.
            bossActor.Entity.AddAiBrain(actorId);

            BigTurretBossComponent bossData = bossMeta.bigTurretBoss;

            ServerEntity bossEntity = _contexts.server.CreateEntity();
            // CopyTo transfers the replicated settings. Health and max health both come from
            // hitPoints, so with the default of 100000 the boss starts at 100000 of 100000.
            bossData.CopyTo(bossEntity);
            bossEntity.AddOwnerId(bossActor.GetActorId());
            bossEntity.AddEntityIdentity(_entityIdentity.Next());
            // The meta id reference lets BossActivationServerSystem find this boss's activation
            // time.
            bossEntity.AddMetaRef(bossMeta.metaId.value);
            bossEntity.AddAiBrain(actorId);
            bossEntity.AddPosition(bossData.initialPosition.value);
            bossEntity.AddDirection(bossData.initialDirection.value);
            bossEntity.AddHealth(bossData.hitPoints.value);
            bossEntity.AddMaxHealth(bossData.hitPoints.value);
            bossEntity.AddPlayerName(bossData.name.value);
            bossEntity.GetOrAdd<AnimatorStateViewControllerComponent>();
            // The boss starts invulnerable and invisible. Both flags are replicated below, and the
            // client spawn system copies the invisibility.
            bossEntity.isInvulnerable = true;
            bossEntity.isInvisible = true;
            bossEntity.isVisibilityTrackAbility = true;
            AddRegeneration(bossEntity, bossData);
            AddHealthSegmentOwnership(bossEntity, bossData);
            // Only components marked here, and the two regeneration components marked in
            // AddRegeneration, are replicated. BossDamageRewardStateComponent gets no mark. The
            // client spawn system reads owner, identity, position, health, max health and
            // invisibility, so each of those needs a mark here.
            bossEntity.AddReplication<BigTurretBossComponent>();
            bossEntity.AddReplication<OwnerIdComponent>();
            bossEntity.AddReplication<EntityIdentityComponent>();
            bossEntity.AddReplication<AiBrainComponent>();
            bossEntity.AddReplication<PositionComponent>();
            bossEntity.AddReplication<DirectionComponent>();
            bossEntity.AddReplication<HealthComponent>();
            bossEntity.AddReplication<MaxHealthComponent>();
            bossEntity.AddReplication<VisibilityTrackAbility>();
            bossEntity.AddReplication<PlayerNameComponent>();
            bossEntity.AddReplication<InvulnerableComponent>();
            bossEntity.AddReplication<InvisibleComponent>();
            bossEntity.AddReplication<AnimatorStateViewControllerComponent>();

            return true;
        }

        /// <summary>
        /// Fills the list with one Team.None id per segment. For example, 4 segments give four
        /// Team.None entries. A count above int.MaxValue turns negative in the cast, and
        /// Enumerable.Repeat throws on a negative count.
        /// </summary>
        private void AddHealthSegmentOwnership(
            ServerEntity bossEntity, 
            BigTurretBossComponent bossData)
        {
            var bossState = bossEntity.GetOrAdd<BossDamageRewardStateComponent>();
            bossState.teamSegmentOwnership.list = 
                Enumerable.Repeat(Team.None.Id, (int)bossData.regenerationSegments.value).ToList();
        }

        /// <summary>
        /// Copies the amount and tick interval from the settings. With 4 segments, the segment max
        /// and current both start at 4, so regeneration begins with every segment available.
        /// </summary>
        private static void AddRegeneration(ServerEntity bossEntity, BigTurretBossComponent bossData)
        {
            var regeneration = bossEntity.GetOrAdd<HealthRegenerationComponent>();
            regeneration.health.value = bossData.hitPointsRegeneratePerTick.value;
            regeneration.tickTime.value = bossData.hitPointsRegenerateTickTime.value;
            bossEntity.AddReplication<HealthRegenerationComponent>();
            
            var regenerationSegments = bossEntity.GetOrAdd<HealthRegenerationSegmentsComponent>();
            regenerationSegments.max.value = (int)bossData.regenerationSegments.value;
            regenerationSegments.current.value = (int)bossData.regenerationSegments.value;
            bossEntity.AddReplication<HealthRegenerationSegmentsComponent>();
        }
    }
}
