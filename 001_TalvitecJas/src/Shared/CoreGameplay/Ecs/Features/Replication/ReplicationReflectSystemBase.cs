/*
 * Applies replicated entity state from NetSyncState messages to an Entitas context. A message that
 * came from a player is first handed to that player's NetSyncStateComposer, and it is applied only
 * once the composer reports a complete state. Any other message is applied at once. Applying a
 * state checks the channel, loads the payload (LZ4-decoded or raw) into a shared bit buffer, and
 * then handles each entity in turn: it reads a replication id, finds or creates the entity, and
 * lets SyncEntityComponents read components until a -1 terminator. Init and Meta states are
 * applied at most once, and the buffers and scratch sets are reused from call to call rather than
 * made per message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Systems;
using Talvitec.Jas.Shared.CoreGameplay.Network;
using Talvitec.Jas.Shared.Exceptions;
using Talvitec.Jas.Shared.Logging;
using Talvitec.Jas.Shared.Model;
using Talvitec.Jas.Shared.Network.Messages;
using Talvitec.Jas.Shared.Network.Serialization;
using K4os.Compression.LZ4;
using NetStack.Serialization;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication
{
    /// <summary>
    /// Subclasses supply only the lookup from replication id to entity. The entity type must carry
    /// the replication and replication-id components that are read and added below.
    /// </summary>
    public abstract class ReplicationReflectSystemBase<TContext, TEntity> : 
        NetworkMessageHandlerBase<TContext, TEntity, NetSyncState>
        where TContext : Entitas.IContext<TEntity>
        where TEntity : class, Entitas.IEntity, IReplicationEntity, IReplicationIdEntity
    {
        /// <summary>
        /// The bit buffer is always loaded from this array, so both are sized alike at 65536 bytes.
        /// </summary>
        private readonly byte[] _bufferBytes = new byte[65536];
        private readonly BitBufferSerializer _buffer = new BitBufferSerializer(new BitBuffer(65536));

        /// <summary>
        /// Holds one shortcut per component type. The index read from the stream is the position in
        /// the components array given to the constructor.
        /// </summary>
        private readonly ComponentTypeShortcut[] _componentTypes;
        /// <summary>
        /// This set and the next are scratch for a single entity and are cleared at the start of
        /// every SyncEntityComponents call.
        /// </summary>
        private readonly HashSet<ComponentTypeShortcut> _replicatedComponents = new HashSet<ComponentTypeShortcut>();
        private readonly HashSet<ComponentTypeShortcut> _removedComponents = new HashSet<ComponentTypeShortcut>();
        /// <summary>
        /// Holds the replication ids of entities that are destroyed right after being read. The
        /// caller owns the set; this class only reads it.
        /// </summary>
        private readonly HashSet<uint> _removedEntities;
        /// <summary>
        /// Set after the first Init or Meta state has been fully applied. Any later state on that
        /// channel is then ignored.
        /// </summary>
        private bool _initialStateReflected;
        private bool _metaStateReflected;
        /// <summary>
        /// Decides which channels this instance applies; a message on any other channel is dropped
        /// without being read.
        /// </summary>
        private readonly Func<ReplicationKind, bool> _channel;
        private readonly StringBuilder _entityDump = new StringBuilder();
        /// <summary>
        /// Holds one composer per sending player. It is created on that player's first message and
        /// kept for every later one.
        /// </summary>
        private readonly Dictionary<PlayerId, NetSyncStateComposer> _stateComposers = new Dictionary<PlayerId, NetSyncStateComposer>();
        private readonly byte[] _lzCompressionBuffer = new byte[1 * 1024 * 1024];
        /// <summary>
        /// Component types whose Client column is marked in ReplicationScheme, which are the only
        /// types a player-sent state may carry on Public or Private channels.
        /// </summary>
        private readonly HashSet<Type> _clientReplicatedTypes;
        /// <summary>
        /// True only while a state assembled from a player is being applied. It is reset in a
        /// finally block, so an exception thrown while reading still clears it.
        /// </summary>
        private bool _handlingPlayerState;
        
        /// <summary>
        /// Component index i in the stream refers to components[i], so sender and receiver must use
        /// the same order. The client-replicated set merges the Client column across all entity
        /// rules, so a type marked for one entity kind is accepted for all. For example,
        /// PositionComponent is marked under CharacterComponent but not under
        /// BlockedMapAreaComponent, and it still ends up in the set.
        /// </summary>
        protected ReplicationReflectSystemBase(Contexts contexts, 
            Type[] components, 
            Func<ReplicationKind, bool> channel,
            HashSet<uint> removedEntities) : base(contexts)
        {
            _removedEntities = removedEntities;
            _componentTypes = new ComponentTypeShortcut[components.Length];
            for (int i = 0; i < components.Length; i++)
            {
                var type = components[i];
                _componentTypes[i] = ComponentTypeShortcut.Create(type);
            }

            _clientReplicatedTypes = new HashSet<Type>(ReplicationScheme.Rules
                .SelectMany(rule => rule.Components)
                .Where(rule => rule.ClientReplication)
                .Select(rule => rule.Component.Type));

            _channel = channel;
        }

        /// <summary>
        /// Find entity by replication id
        /// </summary>
        protected abstract TEntity FindByReplicationId(uint replicationId);

        /// <summary>
        /// A message without srvNetworkMessage skips composition and is applied directly. A
        /// player's message is added to that player's composer, and nothing is applied while TryGet
        /// reports no assembled state.
        /// </summary>
        protected override void Handle(NetworkEntity networkEntity, NetSyncState message)
        {
            if (!networkEntity.hasSrvNetworkMessage)
            {
                Handle(message);
                return;
            }
            
            var playerId = networkEntity.srvNetworkMessage.PlayerId;

            if (!_stateComposers.TryGetValue(playerId, out var composer))
            {
                composer = new NetSyncStateComposer();
                _stateComposers.Add(playerId, composer);
            }

            var result = composer.Add(message);

            if (!result.TryGet(out var assembledState))
            {
                return;
            }
            
            _handlingPlayerState = true;
            try
            {
                Handle(assembledState);
            }
            finally
            {
                _handlingPlayerState = false;
            }
        }

        /// <summary>
        /// Returns without effect when the state holds no entities, the channel is rejected, or an
        /// Init or Meta state was already applied. Init and Meta always create fresh entities.
        /// Other channels update the entity that has the same replication id, or create one tagged
        /// with that id and a replication component.
        /// </summary>
        protected override void Handle(NetSyncState message)
        {
            var entitiesCount = message.entitiesCount;
            
            if (entitiesCount == 0)
            {
                return;
            }

            var channel = (ReplicationKind)message.channel;
            
            if (!_channel(channel))
            {
                return;
            }
            
            if (channel == ReplicationKind.Init)
            {
                if (_initialStateReflected)
                {
                    return;
                }
                
                // The debug dump is built only for Init, so it is started empty for each applied
                // Init state.
                _entityDump.Clear();
            }

            if (channel == ReplicationKind.Meta)
            {
                if (_metaStateReflected)
                {
                    return;
                }
                
                _entityDump.Clear();
            }

            IDataReader reader;

            // Both branches clear the bit buffer and load it from _bufferBytes. Only the source
            // differs: the LZ4 output decoded from entitiesStateLength input bytes, or the first
            // entitiesStateLength bytes as sent.
            if (message.IsLzCompressed())
            {
                var decompressedSize = LZ4Codec.Decode(
                    message.entitiesStateBytes, 0, message.entitiesStateLength,
                    _lzCompressionBuffer, 0, _lzCompressionBuffer.Length);
                _buffer.BitBuffer.Clear();
                System.Array.Copy(_lzCompressionBuffer, _bufferBytes, decompressedSize);
                _buffer.BitBuffer.FromArray(_bufferBytes, 0, decompressedSize);
            }
            else
            {
                _buffer.BitBuffer.Clear();
                var length = message.entitiesStateLength;
                System.Array.Copy(message.entitiesStateBytes, _bufferBytes, length);
                _buffer.BitBuffer.FromArray(_bufferBytes, 0, length);
            }

            reader = _buffer;
            
            for (var i = 0; i < entitiesCount; ++i)
            {
                var replicationId = reader.ReadUInt();

                TEntity entity;

                // Init and Meta entities are never looked up, so applying the same Init or Meta
                // state twice would duplicate entities; the reflected flags prevent that.
                if (channel == ReplicationKind.Init || channel == ReplicationKind.Meta)
                {
                    entity = Context.CreateEntity();
                }
                else
                {
                    entity = FindByReplicationId(replicationId);

                    if (entity == null)
                    {
                        entity = Context.CreateEntity();
                        entity.AddReplicationId(replicationId);
                        ReplicationUtils.AddReplication(entity);
                    }
                }
                
                SyncEntityComponents(entity, reader, channel);

                if (channel == ReplicationKind.Init && Log.IsDebugEnabled())
                {
                    DumpEntity(entity, _entityDump);
                }

                // The entity's components are read before it is destroyed. Reading is sequential,
                // so skipping them would leave the reader at the wrong place for the next entity.
                if (_removedEntities.Contains(replicationId))
                {
                    entity.Destroy();
                }
                else
                {
                    OnEntityLoaded(entity, replicationId);
                }
            }

            // The flags are set only after every entity has been read. If reading throws midway
            // they stay false, so a later Init or Meta state is still applied.
            if (channel == ReplicationKind.Init)
            {
                _initialStateReflected = true;
                Contexts.server.game.initialDataReceived = true;
            }
            
            if (channel == ReplicationKind.Meta)
            {
                _metaStateReflected = true;
                // Meta also sets the inherited disabled flag on this system.
                disabled = true;
                Contexts.server.game.metaDataReceived = true;
            }
        }

        /// <summary>
        /// Called for every entity that is kept, after its components have been applied; it does
        /// nothing by default.
        /// </summary>
        protected virtual void OnEntityLoaded(TEntity entity, uint replicationId)
        {
            
        }

        /// <summary>
        /// For Public and Private, the entity's matching ReplicationSet records which components
        /// that channel last delivered, and any recorded component missing from this message is
        /// removed. For example, if the set held {3, 5} and the stream reads 3, 7 and then -1,
        /// component 5 is removed and the set becomes {3, 7}. Init and Meta have no set, so they
        /// only add or replace components and never remove any.
        /// </summary>
        private void SyncEntityComponents(TEntity entity, IDataReader reader, ReplicationKind replicationKind)
        {
            ReplicationSet set = null;
            if (replicationKind == ReplicationKind.Public)
            {
                var component = entity.replication;
                component.Public ??= new ReplicationSet();
                set = entity.replication.Public;
            }
            else if (replicationKind == ReplicationKind.Private)
            {
                var component = entity.replication;
                component.Private ??= new ReplicationSet();
                set = entity.replication.Private;
            }
            
            _replicatedComponents.Clear();
            _removedComponents.Clear();

            // For each entity the stream holds pairs of component index and component data, ended
            // by -1. Any other negative index, or one at or past the table length, throws.
            while (true)
            {
                int componentIndex = reader.ReadInt();

                if (componentIndex == -1)
                {
                    break;
                }

                if (componentIndex < 0 || componentIndex >= _componentTypes.Length)
                {
                    throw new JasException($"Unexpected replicated component index (component_index={componentIndex})");
                }

                var shortcut = _componentTypes[componentIndex];
                var componentType = shortcut.Type;

                // Meta data and the initial data (settings the client loads once from its resources) are not held
                // to the client state rules.
                if (_handlingPlayerState && replicationKind != ReplicationKind.Meta && replicationKind != ReplicationKind.Init
                    && !_clientReplicatedTypes.Contains(componentType))
                {
                    throw new JasException($"Component is not replicated from client (component_name={componentType.Name})");
                }

                // A fresh component of the indexed type is filled from the reader and then put in
                // place with ReplaceComponent, so an existing component of that type is
                // overwritten rather than added twice.
                var component = (IReplicationComponent)entity.CreateComponent(componentIndex, componentType);
                component.ReadFrom(reader);
                entity.ReplaceComponent(componentIndex, component);
                
                _replicatedComponents.Add(shortcut);
                            
                set?.Add(shortcut);
            }

            if (set != null)
            {
                foreach (var componentTypeShortcut in set.Shortcuts)
                {
                    if (!_replicatedComponents.Contains(componentTypeShortcut))
                    {
                        _removedComponents.Add(componentTypeShortcut);
                    }
                }
            }

            // Removals are collected first and applied in this second loop, so set is not changed
            // while set.Shortcuts is being enumerated. Each removal uses the shortcut's
            // ClientIndex.
            foreach (var removedComponent in _removedComponents)
            {
                var componentIndex = removedComponent.ClientIndex;
                
                set?.Remove(removedComponent);
                
                entity.RemoveComponent(componentIndex);
            }
        }

        /// <summary>
        /// Appends a readable listing of an entity to the dump, and adds a header first when the
        /// dump is empty. Components are ordered by type name, ReplicationComponent is skipped, and
        /// each public field is written with its name padded to 30 characters and "(null)" for null
        /// values.
        /// </summary>
        void DumpEntity(Entitas.IEntity entity, StringBuilder dump)
        {
            if (dump.Length == 0)
            {
                dump.AppendLine($"Dump of Init entities (game_id={Contexts.server.game.id})");
                dump.AppendLine("--------------------------------------------------------");
            }
            
            foreach (var component in entity.GetComponents().OrderBy(a => a.GetType().Name))
            {
                var componentType = component.GetType();

                if (componentType == typeof(ReplicationComponent))
                {
                    continue;
                }

                dump.AppendLine("- " + componentType.Name);
                
                var fields = componentType.GetFields();

                foreach (var field in fields)
                {
                    var value = field.GetValue(component);
                    var valueStr = value == null ? "(null)" : value.ToString();
                    dump.AppendLine($"  - {field.Name + ":",-30}{valueStr}");
                }
            }
            
            dump.AppendLine("--------------------------------------------------------");
        }
    }
}
