/*
 * Once per second of battle time, every populated Puskar zone damages each member of its
 * population in the name of the zone owner's actor, and shows a hit effect on each member. The
 * zone's parent character then heals by a fixed share of its maximum health per member hit, capped
 * at that maximum. A zone is skipped with a warning when its owner actor is missing, or its parent
 * character is missing or dead.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Components;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage;
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Game;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Hits;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Lifecycle;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Logging;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Statistics;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;
using Talvitec.Jas.Shared.Logging;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Puskar
{
    public class ServerPuskarDamageEnemySystem : IExecuteSystem
    {
        private const float DamageTickTimeSeconds = 1;

        private static readonly ILog Log = LogManager.CreateLog<ServerPuskarDamageEnemySystem>();

        private readonly Contexts _contexts;
        private readonly IEntityIdentityFactory _identityFactory;
        private readonly ITimeService _timeService;
        private readonly IGroup<ServerEntity> _puskarZones;
        /// <summary>
        /// Time accumulated towards the next tick. It is shared by all zones, so they all tick on
        /// the same frame.
        /// </summary>
        private float _elapsed;

        public ServerPuskarDamageEnemySystem(Contexts contexts, ITimeService timeService,
            IEntityIdentityFactory factory)
        {
            _contexts = contexts;
            _timeService = timeService;
            _identityFactory = factory;

            _puskarZones = contexts.server
                .GetGroup(ServerMatcher.AllOf(
                    ServerMatcher.ZonePopulated, ServerMatcher.PuskarAbility));
        }

        public void Execute()
        {
            // Outside battle state, elapsed time is not accumulated.
            if (_puskarZones.count == 0 || !_contexts.IsBattleState())
            {
                return;
            }

            _elapsed += _timeService.TimeSinceLastFrameSeconds;
            if (_elapsed < DamageTickTimeSeconds)
            {
                return;
            }

            // Resetting to zero drops any overshoot, so with 0.3 second frames the ticks land at
            // 1.2 and 2.4 seconds, and so on.
            _elapsed = 0;

            var server = _contexts.server;

            foreach (var zoneEntity in _puskarZones)
            {
                var ownerId = zoneEntity.ownerId.Value;
                var ownerEntity = server.GetEntityWithActor(ownerId);
                if (ownerEntity is null)
                {
                    Log.Warn($"Puskar owner actor not found (owner_id={ownerId})");
                    continue;
                }

                var zoneEntityId = zoneEntity.parent.Value;
                var parentComponent = server.GetEntityWithEntityIdentity(zoneEntityId);
                if (parentComponent is null || parentComponent.hasDead)
                {
                    Log.Warn($"Puskar owner entity not found or dead (entity_id={zoneEntity.parent.Value})");
                    continue;
                }

                var puskarConfig = zoneEntity.puskarAbility;
                // vampiringFactor is the fraction of maximum health healed per member hit.
                var vampiricFactor = puskarConfig.vampiringFactor.value;
                var damage = puskarConfig.zoneDamage.value;
                var vfx = puskarConfig.vfx.value;
                // Counts members that were found and damaged; missing members are logged and not
                // counted.
                var hitCounter = 0;

                foreach (var zoneChild in zoneEntity.zonePopulated.population)
                {
                    var characterEntity = server.GetEntityWithEntityIdentity(zoneChild);
                    if (characterEntity is null)
                    {
                        Log.Warn($"Puskar target not found ({
                            $"zone_id={zoneEntity.entityIdentity.value},"}{
                            $"target_id={zoneChild})"}");
                        continue;
                    }

                    // Damage is rounded to the nearest integer before the cast. The hit is
                    // attributed to the owner's last spawned character and to the Puskar ability.
                    _contexts.DoDamage(ownerId, zoneEntityId, zoneChild,
                        damageKind: DamageKind.Kinetic, isEffect: false, hitsCount: 1,
                        damageAmount: (uint) Mathf.RoundToInt(damage),
                        sourceInfo: DamageSourceInfo.Ability(
                            ownerEntity.lastSpawnedCharacter.characterMetaId, Abilities.Puskar));

                    AddHitFx(characterEntity, vfx);
                    ++hitCounter;
                }

                FixedPointsVampiring();

                // Local function that reads parentComponent, vampiricFactor and hitCounter from
                // the enclosing loop iteration.
                void FixedPointsVampiring()
                {
                    // Without both health components there is nothing to heal.
                    if (!parentComponent.hasHealth || !parentComponent.hasMaxHealth)
                    {
                        return;
                    }

                    var maxHealth = parentComponent.maxHealth.value;
                    var currentHealth = parentComponent.health.value;

                    var healed = maxHealth * vampiricFactor * hitCounter;
                    // Example: with max 1000, factor 0.02 and three hits, 60 is healed; at 950
                    // current health the result is min(1010, 1000) = 1000.
                    var newHealth = UnityEngine.Mathf.Min(currentHealth + healed, maxHealth);
                    parentComponent.health.value = (uint) newHealth;
                }
            }
        }

        /// <summary>
        /// Spawns a short-lived, replicated child of the target carrying the zone's vfx string, so
        /// clients can show the hit effect.
        /// </summary>
        private void AddHitFx(ServerEntity target, string vfx)
        {
            var hitFx = _contexts.server.CreateWithParent(_identityFactory, target);
            hitFx.DestroyAfter(1f);
            hitFx.AddHitVfxFromServer(vfx);
            var replication = hitFx.AddReplication();
            replication.Add<ParentComponent>();
            replication.Add<HitVfxFromServerComponent>();
            replication.Add<OwnerIdComponent>();
            replication.Add<ParentComponent>();
            replication.Add<EntityIdentityComponent>();
        }
    }
}
