/*
 * Copies a turret onto the client side. When a server entity gains a Turret component, the system
 * looks up the client entity with the same entity identity. If that entity exists and has no
 * turret yet, it gets a turret with the same asset name, an identity tower rotation and an aim
 * point ForwardDist units ahead along the server entity's direction.
 */
using System.Collections.Generic;
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.DropItem.DropItemTurret
{
    /// <summary>
    /// Because placing turrepinos is impossible on the navmesh =>
    /// turrets may not appear on the server =>
    /// so we add a turret to paired client entity
    /// </summary>
    public class ClientSpawnDropItemTurretSystem : ReactiveSystem<ServerEntity>
    {
        /// <summary>
        /// Distance from the turret to its aim point, in world units. With position (0,0,0) and
        /// direction (0,0,1), the aim point is (0,0,100).
        /// </summary>
        private const float ForwardDist = 100f;

        private readonly Contexts _contexts;

        public ClientSpawnDropItemTurretSystem(Contexts contexts) : base(contexts.server)
        {
            _contexts = contexts;
        }

        protected override ICollector<ServerEntity> GetTrigger(IContext<ServerEntity> context)
        {
            return context.CreateCollector(ServerMatcher.Turret.Added());
        }

        protected override bool Filter(ServerEntity entity)
        {
            var clientEntity = _contexts.client.GetEntityWithEntityIdentity(entity.entityIdentity.value);
            // Skipping client entities that already have a turret stops MakeLocal from adding
            // Turret a second time, which Entitas rejects.
            return clientEntity != null && !clientEntity.hasTurret;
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
            var turret = entity.turret;

            // Filter has already checked that this lookup is non-null, so no null check is needed
            // here.
            var clientTurret = _contexts.client.GetEntityWithEntityIdentity(entity.entityIdentity.value);
            clientTurret.AddTurret(turret.assetName);
            clientTurret.AddTowerRotation(Quaternion.identity);
            clientTurret.SetAimPoint(_contexts.client, entity.position.value + entity.direction.value * ForwardDist);
        }
    }
}
