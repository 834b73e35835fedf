/*
 * Generic component helpers for Entitas entities. They find a component's index from the entity's
 * kind (client, server, or otherwise meta), so callers can pass a type rather than an index. The
 * helpers create components through the entity, fill them, then add or replace them.
 */
using System;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using Talvitec.Jas.Shared.Model;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs
{
    public static class EntityUtils
    {
        public static TComponent AddOrReplaceWith<TComponent>(
            this Entitas.IEntity entity,
            TComponent source)
            where TComponent : Entitas.IComponent, IReplicationComponent
        {
            // The copy happens before the component is added or replaced. Listeners therefore see the
            // copied values, and an existing component raises a replace event.
            var type = typeof(TComponent);
            var componentIndex = GetComponentIndex(entity, type);
            // CreateComponent may hand back a pooled instance; CopyTo then overwrites its fields
            // from source.
            var component = (TComponent)entity.CreateComponent(componentIndex, type);
            source.CopyTo(component);
            entity.ReplaceComponent(componentIndex, component);
            return component;
        }

        /// <summary>
        /// An existing component is returned as is, and reset is not applied to it. A new component
        /// is filled by the given reset. Without one, an AutoReplicationBase has Reset called, and
        /// any other type is added with whatever fields creation left.
        /// </summary>
        public static TComponent GetOrAdd<TComponent>(this Entitas.IEntity entity, Action<TComponent> reset = null) where TComponent: Entitas.IComponent
        {
            var type = typeof(TComponent);
            var componentIndex = GetComponentIndex(entity, type);
            if (entity.HasComponent(componentIndex))
            {
                return (TComponent)entity.GetComponent(componentIndex);
            }

            var component = (TComponent)entity.CreateComponent(componentIndex, type);
            if (reset is null)
            {
                if (component is AutoReplicationBase autoReplication)
                {
                    autoReplication.Reset();
                }
            }
            else
            {
                reset.Invoke(component);
            }
            entity.AddComponent(componentIndex, component);
            return component;
        }

        /// <summary>
        /// Any entity that is neither a ClientEntity nor a ServerEntity falls through to the meta
        /// index table.
        /// </summary>
        private static int GetComponentIndex(Entitas.IEntity entity, Type type)
        {
            var componentId = 0;
            switch (entity)
            {
                case ClientEntity _:
                    componentId = ClientComponentsIndex.GetIndexOf(type);
                    break;

                case ServerEntity _:
                    componentId = ServerComponentsIndex.GetIndexOf(type);
                    break;

                default:
                    componentId = MetaComponentsIndex.GetIndexOf(type);
                    break;
            }

            return componentId;
        }

        /// <summary>
        /// The component at the index, or null when the entity has none there (GetComponent throws
        /// instead).
        /// </summary>
        public static Entitas.IComponent GetComponentOrNull(this Entitas.IEntity entity, int index)
        {
            return entity.HasComponent(index) ? entity.GetComponent(index) : null;
        }

        /// <summary>
        /// When the entity lacks the component, nothing happens instead of the call reaching
        /// RemoveComponent.
        /// </summary>
        public static void SafeRemoveComponent<TComponent>(this Entitas.IEntity entity)
            where TComponent : Entitas.IComponent
        {
            var componentId = GetComponentIndex(entity, typeof(TComponent));
            if (entity.HasComponent(componentId))
            {
                entity.RemoveComponent(componentId);
            }
        }

        /// <summary>
        /// The index comes from the caller instead of a lookup, and the component is added without
        /// setting its fields, so a reused pooled instance keeps earlier values unless the caller
        /// overwrites them.
        /// </summary>
        public static TComponent AddButNotFill<TComponent>(
            this Entitas.Entity entity,
            int componentId)
            where TComponent : Entitas.IComponent, new()
        {
            var component = entity.CreateComponent<TComponent>(componentId);
            entity.AddComponent(componentId, component);
            return component;
        }
    }
}
