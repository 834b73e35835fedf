/*
 * Drives the client side of a boss death from the replicated server death state. Each frame, for
 * every server entity with that state and an identity, it finds the client entity with the same
 * identity, fetches sequence settings by id from the meta context, and advances a per-entity state
 * machine from Initial to PreparingToExplode to Exploded. Preparing plays the death animation,
 * shows the explosion area and calls every clean-up handler. Once server time passes timeOfDeath
 * plus ExplosionTime, it spawns explosion VFX, resolves area damage and hides the area. A client
 * that first sees the death too late starts directly in Exploded.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Bosses.BigTurretBoss.WarningZone;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Projectiles;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;
using Talvitec.Jas.Shared.Utils;
using System;
using System.Linq;
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Teams;
using Talvitec.Meta.Engine.Core.Commons;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Bosses.BigTurretBoss
{
    public class BossDeathClientSystem : IExecuteSystem
    {
        /// <summary>
        /// Grace window in seconds used when the client state is first created. For example, with
        /// ExplosionTime 3, a death first seen 3.1 s after timeOfDeath starts at Initial, while one
        /// first seen 3.3 s after starts at Exploded and skips the sequence.
        /// </summary>
        private const float AllowedSequenceDelay = 0.2f;
        private readonly Contexts _contexts;
        private readonly ITimeService _timeService;
        private readonly HitScansService _hitScansService;
        private readonly IGroup<ServerEntity> _entities;
        private readonly IGroup<ClientEntity> _cleanUpEntities;
        private readonly ScheduleAoeHitResolver _aoeHitResolver;

        public BossDeathClientSystem(Contexts contexts, ITimeService timeService, HitScansService hitScansService,
            ScheduleAoeHitResolver aoeHitResolver)
        {
            _contexts = contexts;
            _timeService = timeService;
            _hitScansService = hitScansService;
            _aoeHitResolver = aoeHitResolver;
            _entities = contexts.server.GetGroup(ServerMatcher.AllOf(ServerMatcher.BossDeathStateServer,
                ServerMatcher.EntityIdentity));
            _cleanUpEntities = contexts.client.GetGroup(ClientMatcher.BossDeathCleanUp);
        }

        public void Execute()
        {
            foreach (ServerEntity serverEntity in _entities)
            {
                ProcessEntity(serverEntity);
            }
        }

        private void ProcessEntity(ServerEntity serverEntity)
        {
            // Every transition is measured against the server's timeFromStart, so without game
            // time nothing advances and the entity is simply retried next frame.
            if (!_contexts.server.hasGame || !_contexts.server.gameEntity.hasGameTime)
            {
                return;
            }

            ClientEntity clientEntity =
                _contexts.client.GetEntityWithEntityIdentity(serverEntity.entityIdentity.value);
            BossDeathStateServerComponent serverComponent = serverEntity.bossDeathStateServer;
            IBigTurretBossSettings settings = GetSettings(serverComponent);
            float currentServerTime = _contexts.server.gameEntity.gameTime.timeFromStart.value;
            BossDeathClientStateComponent clientComponent =
                GetOrCreateComponent(clientEntity, serverComponent, settings, currentServerTime);
            // Initial moves on during the same frame the component is created. PreparingToExplode
            // waits for the explosion time. Exploded is terminal: the server entity keeps matching
            // the group, but nothing more happens.
            switch (clientComponent.state)
            {
                case BossDeathClientStateComponent.State.Initial:
                    SwitchToPrepareState(clientEntity, settings, serverComponent, clientComponent, currentServerTime);
                    return;
                case BossDeathClientStateComponent.State.PreparingToExplode:
                    CheckAndExplodeIfTime(serverComponent, settings, clientEntity, clientComponent, currentServerTime);
                    return;
                case BossDeathClientStateComponent.State.Exploded:
                    return;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Looks the settings up by the replicated settingsId through the meta entity index and
        /// takes the first match. Returns null if no meta entity matches or it carries no settings.
        /// </summary>
        private IBigTurretBossSettings GetSettings(BossDeathStateServerComponent serverComponent)
        {
            return _contexts
                .meta.GetEntitiesWithBossDeathSequenceSettings(serverComponent.settingsId.value).FirstOrDefault()
                ?.bossDeathSequenceSettings?.settings;
        }

        private void CheckAndExplodeIfTime(BossDeathStateServerComponent serverComponent,
            IBigTurretBossSettings settings,
            ClientEntity clientEntity, BossDeathClientStateComponent clientComponent, float currentServerTime)
        {
            // The comparison is strict: with timeOfDeath 10 and ExplosionTime 3, server time 13.0
            // still waits and 13.01 explodes.
            if (currentServerTime <= serverComponent.timeOfDeath.value + settings.ExplosionTime)
            {
                return;
            }

            // The state is set before the effects, so the explosion, damage and hide step run once
            // per entity even though its server component stays.
            clientComponent.state = BossDeathClientStateComponent.State.Exploded;
            CreateExplosionVfx(clientEntity, settings);
            ApplyDamage(clientEntity, settings, _aoeHitResolver);
            HideDeathExplosionArea(settings);
        }

        private BossDeathClientStateComponent GetOrCreateComponent(ClientEntity clientEntity,
            BossDeathStateServerComponent serverComponent, IBigTurretBossSettings settings, float currentServerTime)
        {
            if (clientEntity.hasBossDeathClientState)
            {
                return clientEntity.bossDeathClientState;
            }

            // The component is created from the entity's pool and added by lookup index. Its state
            // is filled in afterwards from how long ago the server recorded the death.
            BossDeathClientStateComponent clientComponent = (BossDeathClientStateComponent)clientEntity.CreateComponent(
                ClientComponentsLookup.BossDeathClientState, typeof(BossDeathClientStateComponent));
            clientEntity.AddComponent(ClientComponentsLookup.BossDeathClientState, clientComponent);
            float timeSinceDeath = currentServerTime - serverComponent.timeOfDeath.value;
            clientComponent.state = GetInitialState(timeSinceDeath, settings);
            return clientComponent;
        }

        private static BossDeathClientStateComponent.State GetInitialState(float timeSinceDeath,
            IBigTurretBossSettings settings)
        {
            // Evaluated only when the client component is first created; after that, the switch in
            // ProcessEntity alone moves the state.
            if (timeSinceDeath > settings.ExplosionTime + AllowedSequenceDelay)
            {
                return BossDeathClientStateComponent.State.Exploded;
            }

            return BossDeathClientStateComponent.State.Initial;
        }
        
        private void ApplyDamage(ClientEntity clientEntity, IBigTurretBossSettings settings, ScheduleAoeHitResolver aoeHitResolver)
        {
            // The damage is attributed to the boss's own identity and centred 10 units above its
            // position, with the settings' damage and explosion radius.
            AoeDamageInfo damageInfo = new(clientEntity.entityIdentity.value,
                clientEntity.position.value + 10f * UnityEngine.Vector3.up, UnityEngine.Vector3.up, 0u, settings.Damage, settings.ExplosionRadius);
            // Hits are resolved locally against the shared contexts through the hit-scan service,
            // with no attacking client entity supplied.
            aoeHitResolver.ResolveHits(_contexts, _hitScansService, Maybe<ClientEntity>.None, damageInfo, false);
        }

        private void CreateExplosionVfx(ClientEntity clientEntity, IBigTurretBossSettings settings)
        {
            // The VFX is a separate client entity at the boss position, flagged as an explosion
            // and given a Destroy component carrying ExplosionTimer.
            ClientEntity effect = _contexts.client.CreateEntity();
            effect.AddPosition(clientEntity.position.value);
            effect.AddAsset(settings.ExplosionAssetName, null, false);
            effect.isExplosion = true;
            effect.AddDestroy(settings.ExplosionTimer);
        }

        private void SwitchToPrepareState(ClientEntity clientEntity, IBigTurretBossSettings settings,
            BossDeathStateServerComponent serverComponent, BossDeathClientStateComponent clientComponent,
            float currentServerTime)
        {
            clientComponent.state = BossDeathClientStateComponent.State.PreparingToExplode;
            // The visibility marker is removed only when present, because removing a component the
            // entity lacks throws in Entitas.
            if (clientEntity.hasVisibilityMarker)
            {
                clientEntity.RemoveVisibilityMarker();
            }

            PlayBossDeathAnimation(clientEntity, settings, serverComponent, currentServerTime);
            ShowDeathExplosionArea(settings);
            DoCleanUp();
        }

        private void ShowDeathExplosionArea(IBigTurretBossSettings settings)
        {
            // Show and hide both drive the server-context animatable object named by
            // DeathExplosionArea, stamped with local TimeSinceStart rather than server game time.
            GetAnimatableObject(settings.DeathExplosionArea).animatorStateViewController.SetNewState(
                settings.DeathAnimationShowState,
                _timeService.TimeSinceStart);
        }
        
        private void HideDeathExplosionArea(IBigTurretBossSettings settings)
        {
            GetAnimatableObject(settings.DeathExplosionArea).animatorStateViewController.SetNewState(
                settings.DeathAnimationHideState,
                _timeService.TimeSinceStart);
        }

        private ServerEntity GetAnimatableObject(string objectId)
        {
            var entities = _contexts.server.GetEntitiesWithAnimatableObject(objectId);
            if (entities.Count == 0)
            {
                // Throws when no animatable object has this id. When several match, the first one
                // returned is used.
                throw new Exception($"Failed to find animatable object {objectId}");
            }

            return entities.First();
        }

        private void PlayBossDeathAnimation(ClientEntity clientEntity, IBigTurretBossSettings settings,
            BossDeathStateServerComponent serverComponent, float currentServerTime)
        {
            // The animation starts at the time already elapsed since death, so a late observer
            // joins mid-animation; for example, death at 10 first seen at 10.15 plays from 0.15.
            clientEntity.animatorStateView.view.SetState(settings.DeathAnimation,
                currentServerTime - serverComponent.timeOfDeath.value);
        }

        private void DoCleanUp()
        {
            // Iterates a snapshot list, so handlers that add or remove clean-up entities during
            // CleanUp do not disturb this loop.
            var entities = _cleanUpEntities.GetEntities().ToList();
            foreach (ClientEntity entity in entities)
            {
                entity.bossDeathCleanUp.handler.CleanUp();
            }
        }
    }
}
