/*
 * Mirrors drop item entities from the server context into the client context. The collector fires
 * when a DropItem component is added to a server entity. Filter drops any entity whose identity
 * already has a client entity. MakeLocal then builds one client entity for each remaining server
 * entity, copying identity, ownership, transform, asset and, when present, health.
 */
using System.Collections.Generic;
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Components;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.DropItem
{
	public class ClientSpawnDropItemSystem : ReactiveSystem<ServerEntity>
	{
		private readonly Contexts _contexts;

		public ClientSpawnDropItemSystem(Contexts contexts) : base(contexts.server)
		{
			_contexts = contexts;
		}

		protected override ICollector<ServerEntity> GetTrigger(IContext<ServerEntity> context)
		{
			return context.CreateCollector(ServerMatcher.DropItem.Added());
		}

		protected override bool Filter(ServerEntity entity)
		{
			// Matching on entity identity keeps a repeated DropItem addition for the same item
			// from producing a second client entity.
			return _contexts.client.GetEntityWithEntityIdentity(entity.entityIdentity.value) == null;
		}

		protected override void Execute(List<ServerEntity> entities)
		{
			foreach (var entity in entities)
			{
				MakeLocal(entity);
			}
		}

		private void MakeLocal(ServerEntity entity)
		{
			DropItemComponent item = entity.dropItem;
			ClientEntity clientEntity = _contexts.client.CreateEntity();
			clientEntity.AddReplicationId(entity.replicationId.Value);
			clientEntity.AddOwnerId(entity.ownerId.Value);
			clientEntity.AddEntityIdentity(entity.entityIdentity.value);
			clientEntity.AddAsset(item.assetName.value, "DropItems", false);
			clientEntity.AddPosition(entity.position.value);
			clientEntity.AddDirection(entity.direction.value);
			clientEntity.isCanBeAttackedByAlly = entity.isCanBeAttackedByAlly;

			DropItemComponent replicatedItem = clientEntity.GetOrAdd<DropItemComponent>();
			replicatedItem.assetName.value = item.assetName.value;

			// Max health is copied only inside this branch, so a server entity with MaxHealth but
			// no Health gives a client entity with neither. Any entity that has health also
			// becomes a physical damage acceptor.
			if (entity.hasHealth)
			{
				clientEntity.AddHealth(entity.health.value);
				clientEntity.isPhysicalDamageAcceptor = true;
				if (entity.hasMaxHealth)
				{
					clientEntity.AddMaxHealth(entity.maxHealth.value);
				}
			}
		}
	}
}
