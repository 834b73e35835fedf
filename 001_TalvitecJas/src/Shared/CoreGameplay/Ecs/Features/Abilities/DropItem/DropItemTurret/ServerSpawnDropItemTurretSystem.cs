/*
 * Server-side countdown and spawn for turret drops. Each frame, every activation whose spawnDelay
 * is still non-negative has the frame time subtracted from it. When the delay drops below zero,
 * the owner's actor is looked up and a turret entity is built with ownership, parent character, AI
 * brain, a new identity, position, direction, ability link, optional health, team, weapon
 * requests, asset names, tower rotation and an optional timed destroy. Most of these components
 * are then registered for replication. A negative delay marks the activation as handled, so each
 * activation reaches SpawnTurret at most once.
 */
using System.Linq;
using Entitas;
using Talvitec.Jas.Meta.Model;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Components;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Teams;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;
using Talvitec.Meta.Engine.Core.Engine.Model;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.DropItem.DropItemTurret
{
    public class ServerSpawnDropItemTurretSystem : IExecuteSystem
    {
        private readonly Contexts _contexts;
        private readonly IEntityIdentityFactory _entityIdentity;
        private readonly ITimeService _timeService;
        private readonly IGroup<ServerEntity> _activations;

        public ServerSpawnDropItemTurretSystem(Contexts contexts, IEntityIdentityFactory entityIdentity, ITimeService timeService)
        {
            _contexts = contexts;
            _entityIdentity = entityIdentity;
            _timeService = timeService;
            _activations = contexts.server.GetGroup(ServerMatcher.DropItemTurretAbilityActivationParameters);
        }

        public void Execute()
        {
            var dt = _timeService.TimeSinceLastFrameSeconds;
            foreach (var activation in _activations)
            {
                var parameters = activation.dropItemTurretAbilityActivationParameters;
                // A negative delay means this activation was already handled.
                if (parameters.spawnDelay.value < 0f)
                    continue;
                
                // Example: a delay of 0.5 with 0.2-second frames goes to 0.3, then 0.1, then -0.1
                // on the third frame, which spawns. A delay of exactly 0 spawns on the first frame
                // with a positive dt.
                parameters.spawnDelay.value -= dt;
                if (parameters.spawnDelay.value >= 0f)
                    continue;

                var actor = _contexts.server.GetEntityWithActor(activation.ownerId.Value);
                SpawnTurret(actor, parameters);
            }
        }

        private void SpawnTurret(ServerEntity actor, DropItemTurretAbilityActivationParametersComponent parameters)
        {
            // With no spawned character there is nothing to parent the turret to. Because the
            // delay is already negative, this activation is never retried.
            if (!actor.hasSpawnedCharacter)
                return;
            
            var character = _contexts.server.GetEntityWithEntityIdentity(actor.spawnedCharacter.CharacterId);
            
            // Single throws unless the character has exactly one child entity with a TurretSpawner
            // component. That component's weapon list caps how many slots are filled below.
            var weaponSlotCount = _contexts.server.GetEntitiesWithParent(character.entityIdentity.value)
                .Single(a => a.hasTurretSpawner)
                .turretSpawner;
            
            var turret = _contexts.server.CreateEntity();
            // This identity is used both for the turret entity and as the owner of its weapon
            // spawn requests.
            var id = _entityIdentity.Next();
            
            turret.AddOwnerId(actor.actor.ActorId);
            turret.AddParent(actor.spawnedCharacter.CharacterId);
            turret.AddAiBrain(actor.actor.ActorId);
            turret.AddEntityIdentity(id);
            turret.AddPosition(parameters.position.value);
            turret.AddDirection(parameters.direction.value);
            turret.AddRelatedToAbility(Abilities.DropItemTurret, character.character.id);

            var hitPoints   = parameters.hitPoints.value;
            // Zero hit points means no Health or MaxHealth component is added, and both are then
            // left out of replication as well.
            var hasHealth   = hitPoints != 0;
            if (hasHealth)
            {
                turret.AddHealth(hitPoints);
                turret.AddMaxHealth(hitPoints);
            }
            
            turret.AddTeam(actor.team.value);
            turret.isVisibilityTrackAbility = true;

            // Example: if the spawner lists three weapons and the parameters list two, two
            // requests are made for slots 0 and 1. Any surplus on either side is ignored.
            var turretSlots = Mathf.Min(weaponSlotCount.weapons.Length, parameters.weaponId.list.Count);
            var characterComponent = character.character;
            for (var i = 0; i < turretSlots; i++)
            {
                var weaponId = BlueprintId.ValueOf(parameters.weaponId.list[i]);
                // Each weapon is spawned with the character's level and perk levels.
                WeaponSpawnRequest.RequestWeaponSpawn(_contexts, id, SlotNumber.FromIndex(i), weaponId, characterComponent.level, characterComponent.perksLevels);
            }

            // Adding Turret to a server entity triggers ClientSpawnDropItemTurretSystem's
            // collector, which copies the turret onto the client entity with the same identity.
            turret.AddTurret(parameters.assetName.value);
            turret.GetOrAdd<DropItemComponent>().assetName.value = parameters.assetName.value;
            turret.AddTowerRotation(Quaternion.identity);

            // A zero or negative lifetime schedules no timed destroy.
            if (parameters.lifeTime.value > 0f)
            {
                turret.AddDestroy(parameters.lifeTime.value);
            }
            
            // Every component added above is registered here for replication, except the
            // visibility flag and Destroy.
            var replication = turret.AddReplication();
            replication.Add<OwnerIdComponent>();
            replication.Add<ParentComponent>();
            replication.Add<AiBrainComponent>();
            replication.Add<PositionComponent>();
            replication.Add<DirectionComponent>();
            replication.Add<RelatedToAbilityComponent>();
            replication.Add<EntityIdentityComponent>();
            replication.Add<DropItemComponent>();

            if (hasHealth)
            {
                replication.Add<HealthComponent>();
                replication.Add<MaxHealthComponent>();
            }
            
            replication.Add<TeamComponent>();
            replication.Add<TurretComponent>();
            replication.Add<TowerRotationComponent>();
        }
    }
}
