/*
 * Extension helpers that give an entity its ReplicationComponent and register component types for
 * replication. The component is created at most once per entity, with all four of its arguments
 * set to null. When it is first created, the entity's auto-replication-applied flag is cleared. A
 * handler is also subscribed to the entity's component-added event, so that any later component
 * implementing IAutoReplicationMarker clears the flag again. The typed overloads then add the
 * requested component type with the given ReplicationKind.
 */
namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication
{
    using System;
    using Entitas;

    public static class ReplicationUtils
    {
        public static ReplicationComponent AddReplication<TComponent>(this IReplicationEntity entity,
            ReplicationKind kind = ReplicationKind.Public)
            where TComponent : IComponent, IReplicationComponent
        {
            var replication = AddReplication(entity);
            // Goes through the parameterless overload, so the component and its event handler are
            // created only if the entity had none.
            replication.Add<TComponent>(kind);

            return replication;
        }

        public static ReplicationComponent AddReplication(this IReplicationEntity entity, Type componentType,
            ReplicationKind kind)
        {
            var replication = AddReplication(entity);

            // Converts the runtime Type to a shortcut before registering it, because the
            // replication sets are keyed by shortcuts.
            var componentTypeShortcut = ComponentTypeShortcut.Create(componentType);
            replication.Add(componentTypeShortcut, kind);

            return replication;
        }

        public static ReplicationComponent AddReplication(this IReplicationEntity entity)
        {
            if (!entity.hasReplication)
            {
                entity.AddReplication(null, null, null, null);

                // Clears the flag right away as well as on future additions. The subscription is
                // made only inside this branch, so it happens once per creation of the component.
                DropAutoReplication((IEntity) entity);
                ((Entity) entity).OnComponentAdded += DropAutoReplication;
            }

            return entity.replication;
        }

        private static void DropAutoReplication(IEntity entity, int index, IComponent component)
        {
            if (!(component is IAutoReplicationMarker))
            {
                return;
            }

            // Markers added to a disabled entity leave the flag untouched.
            if (!entity.isEnabled)
            {
                return;
            }

            DropAutoReplication(entity);
        }

        private static void DropAutoReplication(IEntity entity)
        {
            // Only ServerEntity and ClientEntity have the flag; any other entity type is left
            // unchanged.
            switch (entity)
            {
                case ServerEntity serverEntity:
                    serverEntity.isAutoReplicationApplied = false;
                    break;

                case ClientEntity clientEntity:
                    clientEntity.isAutoReplicationApplied = false;
                    break;
            }
        }
    }
}
