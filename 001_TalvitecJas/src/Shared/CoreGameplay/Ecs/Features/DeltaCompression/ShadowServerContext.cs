/*
 * Holds a detached copy of the replicated server state. EntitiesByReplicationId keeps replication
 * ids in ascending order, and each id is paired by index with an array of replication components
 * in Components, all drawn from a shared ComponentsPool. The copy is filled from the live
 * replication group (CopyFrom), from a full network state (ReadWholeState), or from a base copy
 * plus a network delta (ReadDelta). CopyTo then makes the ECS server context match the copy, but
 * only when _version equals the version CopyTo was scheduled with. Arrays and components are
 * recycled, so every removal path must hand them back through ReturnComponentsArray or the pool.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Lifecycle;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Logging;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using Talvitec.Jas.Shared.Logging;
using Talvitec.Jas.Shared.Network.Serialization;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.DeltaCompression
{
    public sealed class ShadowServerContext
    {
        private static readonly ILog Log = LogManager.CreateLog<ShadowServerContext>();

        /// <summary>
        /// Server component indices whose types implement IReplicationComponent. Only these slots
        /// are ever diffed, copied or cleared; every other component on an entity is left alone.
        /// </summary>
        private static readonly int[] ReplicationComponents;

        static ShadowServerContext()
        {
            var components = new List<int>();
            for (var i = 0; i < ServerComponentsLookup.TotalComponents; ++i)
            {
                var type = ServerComponentsLookup.componentTypes[i];
                if (typeof(IReplicationComponent).IsAssignableFrom(type))
                {
                    components.Add(i);
                }
            }
            ReplicationComponents = components.ToArray();
        }
        
        private readonly ComponentsPool _pool;
        /// <summary>
        /// Reused by CopyTo to hold the replication ids that exist in the ECS server context but
        /// are absent from this snapshot.
        /// </summary>
        private readonly HashSet<uint> _reusableRemovedEntitiesSet = new HashSet<uint>();
        /// <summary>
        /// Spare component arrays. Every array pushed here has already had its replication slots
        /// returned to the pool and set to null.
        /// </summary>
        private readonly Stack<IReplicationComponent[]> _componentsArrayPool = new Stack<IReplicationComponent[]>();
        private readonly List<ServerEntity> _replicationEntities = new List<ServerEntity>();
        private readonly List<int> _componentsDebugSequence = new List<int>();

        /// <summary>
        /// Remote frame this snapshot was read for. Reset sets it to 0, and CopyTo compares it
        /// against the scheduled version.
        /// </summary>
        private uint _version;
        
        /// <summary>
        /// EntitiesByReplicationId[i] and Components[i] describe the same entity. Both lists must
        /// therefore always be inserted into and removed from at the same index, and the ids must
        /// stay sorted for BinarySearch.
        /// </summary>
        public readonly List<uint> EntitiesByReplicationId = new List<uint>();
        public readonly List<IReplicationComponent[]> Components = new List<IReplicationComponent[]>();

        public ShadowServerContext(ComponentsPool pool)
        {
            _pool = pool;
        }

        /// <summary>
        /// Creates or updates entities to match the snapshot and destroys the entities that the
        /// snapshot lacks. If the version differs from scheduledVersion, it returns false and
        /// changes nothing.
        /// </summary>
        public bool CopyTo(Contexts contexts, uint scheduledVersion)
        {
            // Serialises this method with ReadWholeState and ReadDelta on the same instance, so a
            // snapshot is never applied while it is being refilled.
            lock (this)
            {
                if (_version != scheduledVersion)
                {
                    Log.Error($"Scheduled version does not correspond to actual version (scheduled={scheduledVersion},actual={_version}");
                    return false;
                }

                // Starts from every replicated id in the server context. Ids found in the snapshot
                // are removed below, and whatever remains is destroyed.
                _reusableRemovedEntitiesSet.Clear();

                var context = contexts.server;
                foreach (var entity in contexts.server.GetEntities())
                {
                    if (!entity.hasReplicationId)
                    {
                        Log.Error($"Unexpected server entity without replication ID: {entity}" +
                                  System.Environment.NewLine +
                                  LogUtils.DumpSignificantEntity(context, entity));
                        continue;
                    }
                    _reusableRemovedEntitiesSet.Add(entity.replicationId.Value);
                }

                // Modify contexts
                var entitiesByReplicationId = this.EntitiesByReplicationId;
                var entityComponents = this.Components;
                for (var i = 0; i < entitiesByReplicationId.Count; ++i)
                {
                    var replicationId = entitiesByReplicationId[i];
                    _reusableRemovedEntitiesSet.Remove(replicationId);
                    var newComponents = entityComponents[i];
                    
                    // An entity whose id is missing is created here with only its replication id,
                    // and the component loop then adds everything else.
                    var entity = context.GetEntityWithReplicationId(replicationId);
                    if (entity == null)
                    {
                        entity = context.CreateEntity();
                        entity.AddReplicationId(replicationId);
                    }

                    // Copy components and reuse, when possible, components of last state to reduce GC calls
                    foreach (var k in ReplicationComponents)
                    {
                        var oldComponent = (IReplicationComponent) (entity.HasComponent(k) ? entity.GetComponent(k) : null);
                        var newComponent = newComponents[k];

                        // Each slot has four cases. Absent on both sides is skipped. Absent in the
                        // snapshot removes the component. Absent on the entity adds a copy.
                        // Present on both replaces the component only when EqualsTo reports a
                        // change, so unchanged components raise no replace events.
                        if (newComponent == null && oldComponent == null) continue;
                        if (newComponent == null)
                            entity.RemoveComponent(k);
                        else if (oldComponent == null)
                        {
                            // CreateComponent supplies an instance that the entity owns, and the
                            // snapshot data is copied into it. Attaching the pooled snapshot
                            // component itself would make the pool and the entity share one
                            // object.
                            var componentType = ServerComponentsLookup.componentTypes[k];
                            oldComponent = (IReplicationComponent) entity.CreateComponent(k, componentType);
                            newComponent.CopyTo(oldComponent);
                            entity.AddComponent(k, oldComponent);
                        }
                        else if (!oldComponent.EqualsTo(newComponent))
                        {
                            newComponent.CopyTo(oldComponent);
                            entity.ReplaceComponent(k, oldComponent);
                        }
                    }
                }

                ScheduleDestroyToRemoveEntities(contexts, _reusableRemovedEntitiesSet);
                
                return true;
            }
        }

        /// <summary>
        /// Destroys immediately, in both the server and the client context, every entity whose
        /// replication id is still in removedEntities. A context with no entity for an id is
        /// skipped.
        /// </summary>
        private static void ScheduleDestroyToRemoveEntities(Contexts contexts, IReadOnlyCollection<uint> removedEntities)
        {
            var serverContext = contexts.server;
            var clientContext = contexts.client;
            foreach (var replicationId in removedEntities)
            {
                var serverEntity = serverContext.GetEntityWithReplicationId(replicationId);
                if (serverEntity != null)
                    serverEntity.DestroyImmediately();

                var clientEntity = clientContext.GetEntityWithReplicationId(replicationId);
                if (clientEntity != null)
                    clientEntity.DestroyImmediately();
            }
        }
        
        
        /// <summary>
        /// Reset empties this context first. Then each grouped entity that has a replication id
        /// gets pooled copies of its replication components, so later changes to the live entities
        /// do not alter the snapshot. _version stays at 0.
        /// </summary>
        public void CopyFrom(IGroup<ServerEntity> replicationGroup)
        {
            Reset();
            replicationGroup.GetEntities(_replicationEntities);
            foreach (var entity in _replicationEntities)
            {
                if (!entity.hasReplicationId) continue;
                
                var replicationId = entity.replicationId.Value;
                var componentIndex = GetOrAddEntity(replicationId);
                var components = Components[componentIndex];
                
                foreach (var k in ReplicationComponents)
                {
                    var oldComponent = components[k];
                    var newComponent = (IReplicationComponent) (entity.HasComponent(k) ? entity.GetComponent(k) : null);

                    if (newComponent == null && oldComponent == null) continue;
                    if (newComponent == null)
                    {
                        _pool.Return(k, oldComponent);
                        components[k] = null;
                    }
                    else if (oldComponent == null)
                    {
                        oldComponent = _pool.GetComponent(k);
                        newComponent.CopyTo(oldComponent);
                        components[k] = oldComponent;
                    }
                    else if (!oldComponent.EqualsTo(newComponent))
                    {
                        _pool.Return(k, oldComponent);
                        oldComponent = _pool.GetComponent(k);
                        newComponent.CopyTo(oldComponent);
                        components[k] = oldComponent;
                    }
                }
            }
        }

        /// <summary>
        /// Replaces the snapshot with a full state of entitiesCount entities. Each entity is a uint
        /// replication id followed by pairs of an int component id and that component's data, ended
        /// by -1. For example, 5, 2, data, 9, data, -1 fills slots 2 and 9 of entity 5.
        /// </summary>
        public bool ReadWholeState(IDataReader reader, int entitiesCount, uint remoteVersion)
        {
            lock (this)
            {
                Reset();
                _version = remoteVersion;

                _componentsDebugSequence.Clear();
                for (var i = 0; i < entitiesCount; ++i)
                {
                    uint replicationId = reader.ReadUInt();
                    _reusableRemovedEntitiesSet.Remove(replicationId);
                    var componentIndex = GetOrAddEntity(replicationId);
                    var components = Components[componentIndex];
                
                    while (true)
                    {
                        try
                        {
                            int componentId = reader.ReadInt();
                            _componentsDebugSequence.Add(componentId);

                            if (componentId == -1) break;

                            var component = _pool.GetComponent(componentId);
                            component.ReadFrom(reader);

                            components[componentId] = component;
                        }
                        catch (Exception error)
                        {
                            var strBuilder = new StringBuilder();
                            strBuilder.AppendLine("Error on ReadDelta. Sequence of read components:");
                            foreach (var componentId in _componentsDebugSequence)
                            {
                                var type = componentId >= 0 && componentId < ServerComponentsLookup.componentTypes.Length
                                    ? ServerComponentsLookup.componentTypes[componentId].Name
                                    : $"UNKNOWN_COMPONENT({componentId})";
                                strBuilder.AppendLine($"  - {type} [{componentId}]");
                            }
                            Log.Error(error, strBuilder.ToString());

                            Reset();
                            return false;
                        }
                    }
                }

                return true;
            }
        }
        
        /// <summary>
        /// Rebuilds this snapshot as a copy of baseContext and then applies entitiesCount entries.
        /// Each entry is a uint id and a bool: false removes the entity, and true is followed by
        /// changes ended by -1. Each change is an int component id and a bool, where false clears
        /// the slot and true is followed by new data. Example: 5, true, 3, false, -1 clears slot 3
        /// of entity 5 and leaves its other slots unchanged.
        /// </summary>
        public bool ReadDelta(ShadowServerContext baseContext, IDataReader reader, int entitiesCount, uint remoteVersion)
        {
            lock (this)
            {
                // A copy is required because the loop below returns replaced components to the
                // pool, and baseContext must stay intact as a base for later deltas.
                CopyFrom(baseContext);
                _version = remoteVersion;

                _componentsDebugSequence.Clear();
                try
                {
                    for (var n = 0; n < entitiesCount; ++n)
                    {
                        uint replicationId = reader.ReadUInt();
                    
                        if (!reader.ReadBool())
                        {
                            RemoveEntity(replicationId);
                            continue;
                        }

                        var componentIndex = GetOrAddEntity(replicationId);
                        var entityComponents = Components[componentIndex];
                        
                        while (true)
                        {
                            int componentId = reader.ReadInt();
                            _componentsDebugSequence.Add(componentId);
                            if (componentId == -1) break;
                            
                            if (!reader.ReadBool())
                            {
                                entityComponents[componentId] = null;
                                continue;
                            }
                                    
                            var component = entityComponents[componentId];
                            if (component != null)
                            {
                                _pool.Return(componentId, component);
                            }
                                    
                            component = _pool.GetComponent(componentId);
                            component.ReadFrom(reader);
                            entityComponents[componentId] = component;
                        }
                    }
                    return true;
                }
                catch (Exception error)
                {
                    var strBuilder = new StringBuilder();
                    strBuilder.AppendLine("Error on ReadDelta. Sequence of read components:");
                    foreach (var componentId in _componentsDebugSequence)
                    {
                        var type = componentId >= 0 && componentId < ServerComponentsLookup.componentTypes.Length
                            ? ServerComponentsLookup.componentTypes[componentId].Name
                            : $"UNKNOWN_COMPONENT({componentId})";
                        strBuilder.AppendLine($"  - {type} [{componentId}]");
                    }
                    Log.Error(error, strBuilder.ToString());
                    return false;
                }
            }
        }
        
        /// <summary>
        /// Each source component is copied into a pooled instance belonging to this context, so the
        /// two snapshots never share component objects. Because the source ids are already sorted,
        /// every GetOrAddEntity call here appends at the end.
        /// </summary>
        private void CopyFrom(ShadowServerContext source)
        {
            // Here we copy states from 'source' into 'this' instance.
            // We copy this state in a full way - we clear all existing entities and components at first,
            // and than copy all received ones.
            
            Reset();

            var entitiesId = source.EntitiesByReplicationId;
            var components = source.Components;
            for (var i = 0; i < entitiesId.Count; ++i)
            {
                uint replicationId = entitiesId[i];
                var newComponents = components[i];

                var componentIndex = GetOrAddEntity(replicationId);
                var oldComponents = Components[componentIndex];
                
                foreach (var k in ReplicationComponents)
                {
                    var oldComponent = oldComponents[k];
                    var newComponent = newComponents[k];

                    if (newComponent == null && oldComponent == null) continue;
                    if (newComponent == null)
                    {
                        _pool.Return(k, oldComponent);
                        oldComponents[k] = null;
                    }
                    else if (oldComponent == null)
                    {
                        oldComponent = _pool.GetComponent(k);
                        newComponent.CopyTo(oldComponent);
                        oldComponents[k] = oldComponent;
                    }
                    else if (!oldComponent.EqualsTo(newComponent))
                    {
                        _pool.Return(k, oldComponent);
                        oldComponent = _pool.GetComponent(k);
                        newComponent.CopyTo(oldComponent);
                        oldComponents[k] = oldComponent;
                    }
                }
            }
        }
        
        /// <summary>
        /// For a missing value, BinarySearch returns the bitwise complement of the insertion point.
        /// Example: with ids 3, 7 and 10, searching for 8 gives ~2, so 8 is inserted at index 2 and
        /// an empty array goes in at the same index.
        /// </summary>
        private int GetOrAddEntity(uint replicationId)
        {
            var index = EntitiesByReplicationId.BinarySearch(replicationId);
            if (index >= 0)
                return index;

            index = ~index; // Take index, than entity will be inserted with ascend order
            EntitiesByReplicationId.Insert(index, replicationId);
            Components.Insert(index, GetComponentsArray());
            return index;
        }
        
        private IReplicationComponent[] GetComponentsArray()
        {
            return _componentsArrayPool.Count > 0
                ? _componentsArrayPool.Pop()
                : new IReplicationComponent[ServerComponentsLookup.TotalComponents];
        }

        /// <summary>
        /// Returns each held replication component to the pool and nulls its slot before shelving
        /// the array, so GetComponentsArray later hands out an array with empty replication slots.
        /// </summary>
        private void ReturnComponentsArray(IReplicationComponent[] components)
        {
            foreach (var k in ReplicationComponents)
            {
                var component = components[k];
                if (component == null) continue;
                
                _pool.Return(k, component);
                components[k] = null;
            }
            _componentsArrayPool.Push(components);
        }

        /// <summary>
        /// An unknown id is ignored. Otherwise the entity's components are recycled and both list
        /// entries are removed at the same index, which keeps the lists aligned.
        /// </summary>
        private void RemoveEntity(uint replicationId)
        {
            var index = EntitiesByReplicationId.BinarySearch(replicationId);
            if (index < 0)
                return;
        
            var components = Components[index];
            ReturnComponentsArray(components);
            
            EntitiesByReplicationId.RemoveAt(index);
            Components.RemoveAt(index);
        }
        
        /// <summary>
        /// Recycles all arrays and components and clears both lists. Because _version becomes 0,
        /// callers that read a remote state set the version after calling Reset.
        /// </summary>
        private void Reset()
        {
            foreach (var components in Components)
            {
                ReturnComponentsArray(components);
            }
            
            EntitiesByReplicationId.Clear();
            Components.Clear();
            _version = 0;
        }
    }
}
