/*
 * Keeps a snapshot of ECS contexts together with a `NextMetaId`, and `CopyTo` rebuilds every
 * entity of the snapshot's client and meta contexts inside other contexts. Client entities are
 * copied first, then meta entities, one component at a time. Replication components get new
 * `ReplicationSet` instances. Every other component is created from the type's index in the
 * generated lookup and filled through `IReplicationComponent.CopyTo`. Copied entities are added
 * alongside whatever the target contexts already hold.
 */
using System;
using System.Collections.Generic;
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Meta;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;

namespace Talvitec.Jas.Client.CoreGameplay.Ecs
{
    public class DefaultCommonMetaData : ICommonMetaData
    {
        private readonly Contexts _metaDataContexts;
        
        public DefaultCommonMetaData(Contexts contexts, MetaId nextMetaId)
        {
            _metaDataContexts = contexts;
            NextMetaId = nextMetaId;
        }

        public MetaId NextMetaId { get; }

        public void CopyTo(Contexts contexts)
        {
            // Both type-to-index maps are rebuilt on every call. Each index equals the type's
            // position in the generated `componentTypes` array, which is the slot number the
            // entity API expects.
            var clientCopyInfo = CreateComponentIndex(ClientComponentsLookup.componentTypes);
            var metaCopyInfo = CreateComponentIndex(MetaComponentsLookup.componentTypes);
            foreach (var entity in _metaDataContexts.client.GetEntities())
            {
                var tempEntity = contexts.client.CreateEntity();
                foreach (var component in entity.GetComponents())
                {
                    // Empty component slots are skipped, so the copy only gets the components the
                    // source really holds.
                    if (component == null)
                    {
                        continue;
                    }

                    if (component is ReplicationComponent replicationComponent)
                    {
                        // Each set is copied, not shared, so changing a set on the copy leaves the
                        // snapshot unchanged.
                        tempEntity.AddReplication(
                            CopyReplicationSet(replicationComponent.Public),
                            CopyReplicationSet(replicationComponent.Private),
                            CopyReplicationSet(replicationComponent.Init),
                            CopyReplicationSet(replicationComponent.Interpolation)
                        );
                    }
                    else
                    {
                        // The lookup throws `KeyNotFoundException` for a type that is missing from
                        // `ClientComponentsLookup`. The cast below throws for any component that
                        // does not implement `IReplicationComponent`.
                        var index = clientCopyInfo[component.GetType()];
                        var copy = (IReplicationComponent)tempEntity.CreateComponent(index, component.GetType());
                        ((IReplicationComponent)component).CopyTo(copy);
                        tempEntity.AddComponent(index, copy);
                    }
                }
            }

            // Same steps as the client loop, but indexed through `MetaComponentsLookup`.
            foreach (var entity in _metaDataContexts.meta.GetEntities())
            {
                var tempEntity = contexts.meta.CreateEntity();
                foreach (var component in entity.GetComponents())
                {
                    if (component == null)
                    {
                        continue;
                    }

                    if (component is ReplicationComponent replicationComponent)
                    {
                        tempEntity.AddReplication(
                            CopyReplicationSet(replicationComponent.Public),
                            CopyReplicationSet(replicationComponent.Private),
                            CopyReplicationSet(replicationComponent.Init),
                            CopyReplicationSet(replicationComponent.Interpolation)
                        );
                    }
                    else
                    {
                        var index = metaCopyInfo[component.GetType()];
                        var copy = (IReplicationComponent)tempEntity.CreateComponent(index, component.GetType());
                        ((IReplicationComponent)component).CopyTo(copy);
                        tempEntity.AddComponent(index, copy);
                    }
                }
            }
        }

        private ReplicationSet CopyReplicationSet(ReplicationSet replicationSet)
        {
            // A null set stays null on the copy; any other set becomes a new set with the same
            // elements.
            if (replicationSet == null)
            {
                return null;
            }

            var target = new ReplicationSet();
            target.AddRange(replicationSet);
            return target;
        }

        /// <summary>
        /// Maps each type to its array position; for example, if `components[3]` is a given type,
        /// that type maps to 3. `Dictionary.Add` throws if the array holds a type twice.
        /// </summary>
        private static Dictionary<Type, int> CreateComponentIndex(Type[] components)
        {
            var copyInfo = new Dictionary<Type, int>();
            for (var i = 0; i < components.Length; i++)
            {
                copyInfo.Add(components[i], i);
            }

            return copyInfo;
        }
    }
}
