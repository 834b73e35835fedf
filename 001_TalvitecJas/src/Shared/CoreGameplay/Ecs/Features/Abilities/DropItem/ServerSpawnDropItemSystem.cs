/*
 * Spawns drop items on the server after a delay. On each frame, Execute walks every entity that
 * has activation parameters and subtracts the frame time from spawnDelay. When the delay first
 * goes below zero, it calls SpawnItem with the owning actor. SpawnItem creates the item entity
 * with its owner, parent character, a new identity, transform, optional health and lifetime, team
 * and asset, and marks the components that replicate.
 */
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Components;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Lifecycle;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Teams;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.DropItem
{
	public class ServerSpawnDropItemSystem : IExecuteSystem
	{
		private readonly Contexts _contexts;
		private readonly IEntityIdentityFactory _entityIdentity;
		private readonly ITimeService _timeService;
		private readonly IGroup<ServerEntity> _activations;

		public ServerSpawnDropItemSystem(Contexts contexts, IEntityIdentityFactory entityIdentity, ITimeService timeService)
		{
			_contexts = contexts;
			_entityIdentity = entityIdentity;
			_timeService = timeService;

			_activations = contexts.server.GetGroup(ServerMatcher.DropItemAbilityActivationParameters);
		}

		public void Execute()
		{
			float deltaTime = _timeService.TimeSinceLastFrameSeconds;
			foreach (ServerEntity entity in _activations)
			{
				DropItemAbilityActivationParametersComponent activation = entity.dropItemAbilityActivationParameters;
				// A negative delay marks an activation that has already spawned, so it is skipped.
				// An activation whose delay starts out negative never spawns.
				if (activation.spawnDelay.value < 0f)
				{
					continue;
				}

				// For example, a delay of 0.5 with 0.3-second frames becomes 0.2 (no spawn), then
				// -0.1, which spawns once. A delay of 0 spawns on the first frame with a positive
				// frame time.
				activation.spawnDelay.value -= deltaTime;
				if (!(activation.spawnDelay.value < 0f))
				{
					continue;
				}
				
				// SpawnItem expects this lookup by ownerId to find the actor, and the actor to
				// carry actor, spawnedCharacter and team components.
				ServerEntity actor = _contexts.server.GetEntityWithActor(entity.ownerId.Value);
				SpawnItem(actor, activation);
			}
		}

		private void SpawnItem(ServerEntity actor, DropItemAbilityActivationParametersComponent parameters)
		{
			var dropItem = _contexts.server.CreateEntity();
			var replication = dropItem.AddReplication();
			
			dropItem.AddOwnerId(actor.actor.ActorId);
			dropItem.AddParent(actor.spawnedCharacter.CharacterId);
			dropItem.AddEntityIdentity(_entityIdentity.Next());
			dropItem.AddPosition(parameters.position.value);
			dropItem.AddDirection(parameters.direction.value);
			uint hitPoints = parameters.hitPoints.value;
			// Zero hit points leaves the item without Health or MaxHealth; otherwise both start at
			// hitPoints.
			if (hitPoints > 0)
			{
				dropItem.AddHealth(hitPoints);
				dropItem.AddMaxHealth(hitPoints);
				
				replication.Add<HealthComponent>();
				replication.Add<MaxHealthComponent>();
			}

			dropItem.isCanBeAttackedByAlly = parameters.canBeAttackedByAlly.value;
			
			replication.Add<CanBeAttackedByAllyComponent>();
			
			dropItem.AddTeam(actor.team.value);
			replication.Add<TeamComponent>();

			// A lifeTime of zero or less adds no Destroy component.
			if (parameters.lifeTime.value > 0f)
			{
				dropItem.AddDestroy(parameters.lifeTime.value);
			}

			DropItemComponent dropItemComponent = dropItem.GetOrAdd<DropItemComponent>();
			dropItemComponent.assetName.value = parameters.assetName.value;
			
			replication.Add<OwnerIdComponent>();
			replication.Add<ParentComponent>();
			replication.Add<PositionComponent>();
			replication.Add<DirectionComponent>();
			replication.Add<EntityIdentityComponent>();
			replication.Add<DropItemComponent>();
		}
	}
}
