/*
 * Builds the network state messages for a context's entities and keeps each entity's replication
 * sets filled from configured rules. ApplyAutoReplications walks one group per entity rule. It
 * adds the matched component shortcuts to each entity's replication and the shortcuts that should
 * be reflected to its Interpolation set, then flags those entities as applied. CreateMessage
 * serializes a list of entities into a shared bit buffer. Each entity is written as a uint
 * replication id, then pairs of component index and component data, ending with -1. The buffer is
 * LZ4-compressed once it passes a size threshold, then sent as one NetSyncState, or as numbered
 * parts when it exceeds the MTU payload and the message is unreliable. The buffers and counters
 * are instance fields that every call reuses.
 */
namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication
{
    using System;
    using System.Collections.Generic;
    using Entitas;
    using Interpolation;
    using K4os.Compression.LZ4;
    using Talvitec.Jas.Shared.CoreGameplay.Network;
    using Talvitec.Jas.Shared.Exceptions;
    using Talvitec.Jas.Shared.Network.Messages;
    using Talvitec.Jas.Shared.Network.Serialization;

    public abstract class ReplicationWriteSystemBase<TContext, TEntity>
        where TContext : IContext<TEntity> where TEntity : class, IEntity, IReplicationEntity, IReplicationIdEntity
    {
        /// <summary>
        /// A 1 MiB scratch buffer that every compressed payload is encoded into; only the first
        /// length bytes of a call are meaningful.
        /// </summary>
        private readonly byte[] _lzCompressionBuffer = new byte[1024 * 1024];
        private readonly TContext _context;
        private readonly BitBufferSerializer _serializer;

        private readonly Func<TContext, ReplicationManagerComponent> _replicationManager;
        private readonly Func<ReplicationEntityRule, IMatcher<TEntity>> _replicationGroupMatcher;
        private readonly Func<AutoReplicationComponentRule, ReplicationKind> _componentReplicationKind;
        private readonly bool _isReplicationIdManager;
        private readonly NetSyncStateFrameSequence _frameSequence;
        
        /// <summary>
        /// Counts the entities actually written by the current CreateMessage call; WriteEntity
        /// increments it and CreateMessage resets it.
        /// </summary>
        private int _entitiesCount;
        private readonly List<TEntity> _reusableEntities = new List<TEntity>();
        private readonly AutoReplication[] _autoReplications;
        /// <summary>
        /// A set, so an entity matched by several rules or components is flagged only once per
        /// pass.
        /// </summary>
        private readonly HashSet<TEntity> _appliedActivations = new HashSet<TEntity>();

        /// <summary>
        /// Maps a shortcut to this context's component index; the index is both the
        /// HasComponent/GetComponent key and the number written on the wire.
        /// </summary>
        protected abstract int ComponentIndex(ComponentTypeShortcut componentTypeShortcut);

        protected ReplicationWriteSystemBase(
            TContext context,

            Func<TContext, ReplicationManagerComponent> replicationManager,
            IReadOnlyCollection<ReplicationEntityRule> replicationRules,
            Func<ReplicationComponentRule, bool> componentRulePredicate,
            Func<ReplicationEntityRule, IMatcher<TEntity>> replicationGroupMatcher,
            Func<AutoReplicationComponentRule, ReplicationKind> componentReplicationKind,
            NetSyncStateFrameSequence frameSequence)
        {
            _context = context;


            _replicationManager = replicationManager;
            _replicationGroupMatcher = replicationGroupMatcher;
            _componentReplicationKind = componentReplicationKind;
            _serializer = new BitBufferSerializer(new NetStack.Serialization.BitBuffer(65536));
            // Has to run after _replicationGroupMatcher is assigned, because building the groups
            // calls it.
            _autoReplications = CreateAutoReplicationGroups(context, replicationRules, componentRulePredicate);
            // Only the server context may assign new replication ids; see
            // EnsureThatContextCanManageReplicationId.
            _isReplicationIdManager = typeof(TContext) == typeof(ServerContext);
            _frameSequence = frameSequence;
        }

        protected void ApplyAutoReplications()
        {
            _appliedActivations.Clear();

            for (int i = 0; i < _autoReplications.Length; i++)
            {
                var autoReplication = _autoReplications[i];
                var group = autoReplication.Group;

                if (group.count == 0)
                {
                    continue;
                }

                // Fills the reused list, so no new array is allocated for each group.
                group.GetEntities(_reusableEntities);

                for (var j = 0; j < _reusableEntities.Count; j++)
                {
                    var entity = _reusableEntities[j];

                    var replication = entity.replication;

                    foreach (var component in autoReplication.Components)
                    {
                        // IsMatched was fixed at construction by componentRulePredicate; the kind
                        // comes from the delegate passed in.
                        if (component.IsMatched)
                        {
                            replication.Add(component.Component, _componentReplicationKind(component));
                        }

                        // This check does not depend on IsMatched, so a component can be reflected
                        // to Interpolation without being added to the replication.
                        if (component.IsShouldBeReflectedToServerState)
                        {
                            // AddReplication creates the component with null sets, so the
                            // Interpolation set is allocated on first use.
                            replication.Interpolation ??= new ReplicationSet();
                            replication.Interpolation.Add(component.Component);

                            _appliedActivations.Add(entity);
                        }
                    }
                }
            }

            // Flagging after the loop means a group that reacts to the flag cannot change
            // membership partway through this pass.
            foreach (var entity in _appliedActivations)
            {
                SetThatAutoReplicationApplied(entity);
            }
        }

        private static void SetThatAutoReplicationApplied(TEntity entity)
        {
            switch (entity)
            {
                case ServerEntity serverEntity:
                    serverEntity.isAutoReplicationApplied = true;
                    break;

                case ClientEntity clientEntity:
                    clientEntity.isAutoReplicationApplied = true;
                    break;
            }
        }

        protected void CreateMessage(List<TEntity> entities,
            ReplicationKind replicationKind,
            Func<IReplicationEntity, ReplicationSet> components,
            int mtu,
            bool isReliable,
            List<NetSyncState> outMessages)
        {
            // Each call starts from an empty buffer, so a message holds only the entities passed
            // to this call.
            _serializer.BitBuffer.Clear();
            _entitiesCount = 0;

            // The frame number is taken before the empty check, so the sequence advances even when
            // no message results.
            uint currentFrame = _frameSequence.Next();

            var replicationManager = _replicationManager(_context);

            for (var i = 0; i < entities.Count; i++)
            {
                var entity = entities[i];
                WriteEntity(replicationKind, replicationManager, entity, _serializer, components);
            }

            // When no entity had anything to write, nothing is added to outMessages.
            if (_entitiesCount == 0)
            {
                return;
            }

            int length = _serializer.PrepareByteBuffer();
            var sourceArray = _serializer.ByteBuffer;

            var isCompressed = false;
            // Payloads below the threshold go out raw; the flags tell the receiver which form it
            // gets.
            if (length >= NetworkConstants.NetSyncStatePayloadSizeToEnableCompression)
            {
                isCompressed = true;
                length = LZ4Codec.Encode(
                    _serializer.ByteBuffer,
                    0,
                    length,
                    _lzCompressionBuffer,
                    0,
                    _lzCompressionBuffer.Length,
                    NetworkConstants.NetSyncStatePayloadCompressionLevel
                );

                sourceArray = _lzCompressionBuffer;
            }

            // Example: an MTU of 1200 and a header of 40 leave 1160 payload bytes per message.
            var maxPayloadSize = mtu - NetworkConstants.NetSyncStateHeaderSize;

            // Reliable messages are never split, whatever their length; unreliable ones are sent
            // whole only if they fit in one payload.
            if (isReliable || length <= maxPayloadSize)
            {
                var syncAppearanceMessage = NetSyncState.Get();
                syncAppearanceMessage.channel = (byte) replicationKind;
                syncAppearanceMessage.flags = NetSyncState.CreateFlags(isCompressed);
                syncAppearanceMessage.currentFrame = currentFrame;
                syncAppearanceMessage.entitiesCount = (uint) _entitiesCount;
                // An instance from Get may already carry a buffer. It is reused when large enough,
                // otherwise grown to twice the needed length, e.g. 3000 bytes turns a 1024-byte
                // buffer into 6000.
                syncAppearanceMessage.entitiesStateBytes ??= new byte[1024];
                
                if (syncAppearanceMessage.entitiesStateBytes.Length < length)
                {
                    Array.Resize(ref syncAppearanceMessage.entitiesStateBytes, length * 2);
                }

                Array.Copy(sourceArray, syncAppearanceMessage.entitiesStateBytes, length);
                // The length field is a ushort, so lengths above 65535 do not fit it.
                syncAppearanceMessage.entitiesStateLength = (ushort) length;
                syncAppearanceMessage.partsCount = 1;
                syncAppearanceMessage.partNumber = 1;

                outMessages.Add(syncAppearanceMessage);
                return;
            }

            // Ceiling division, e.g. length 2500 with 1000 per part gives 2 + 1 = 3 parts of 1000,
            // 1000 and 500; every part carries the same frame, channel, flags and entity count.
            var messagesCount = length / maxPayloadSize;
            messagesCount += (length % maxPayloadSize > 0) ? 1 : 0;

            int copied = 0;
            int partNumber = 1;
            while (copied < length)
            {
                var syncAppearanceMessage = NetSyncState.Get();
                syncAppearanceMessage.channel = (byte) replicationKind;
                syncAppearanceMessage.flags = NetSyncState.CreateFlags(isCompressed);
                syncAppearanceMessage.currentFrame = currentFrame;
                syncAppearanceMessage.entitiesCount = (uint) _entitiesCount;
                // Unlike the single-message path, every part gets a fresh 1024-byte buffer.
                syncAppearanceMessage.entitiesStateBytes = new byte[1024];
                syncAppearanceMessage.entitiesStateLength = 0;
                syncAppearanceMessage.partsCount = (byte) messagesCount;

                // Every part but the last is full; the last takes the remainder, e.g. 2000 bytes
                // at 1000 per part gives 2 parts, the second being 2000 - 1000 = 1000.
                int partLength = partNumber != messagesCount
                    ? maxPayloadSize
                    : length - copied;

                syncAppearanceMessage.partNumber = (byte) partNumber;

                if (syncAppearanceMessage.entitiesStateBytes.Length < partLength)
                {
                    // Grows to twice the part length when a part exceeds the 1024-byte default.
                    Array.Resize(ref syncAppearanceMessage.entitiesStateBytes, (partLength << 1));
                }

                Array.Copy(
                    sourceArray,
                    copied,
                    syncAppearanceMessage.entitiesStateBytes,
                    0,
                    partLength
                );
                syncAppearanceMessage.entitiesStateLength = (ushort) partLength;

                outMessages.Add(syncAppearanceMessage);


                copied += partLength;
                partNumber++;
            }
        }

        private void WriteEntity(
            ReplicationKind replicationKind,
            ReplicationManagerComponent replicationManager,
            TEntity entity,
            IDataWriter serializer,
            Func<IReplicationEntity, ReplicationSet> components)
        {
            // The delegate picks which of the entity's sets to send; a null or empty set skips the
            // entity and leaves it out of the count.
            var entityComponents = components(entity);
            if (entityComponents == null || entityComponents.count == 0)
            {
                return;
            }

            uint replicationId;
            if (!entity.hasReplicationId)
            {
                // Entities without an id are written with id 0 when this is an Init or Meta write,
                // or when they still have Init components pending; they get no id component then.
                bool isInit = replicationKind == ReplicationKind.Init ||
                              replicationKind == ReplicationKind.Meta ||
                              (entity.hasReplication && entity.replication.Init != null &&
                               entity.replication.Init.count > 0);

                if (isInit)
                {
                    replicationId = 0;
                }
                else
                {
                    // Otherwise the manager's counter is post-incremented, e.g. LastSyncId 41
                    // gives the entity id 41 and stores 42, which is allowed only in the server
                    // context.
                    EnsureThatContextCanManageReplicationId();
                    replicationId = replicationManager.LastSyncId;
                    replicationManager.LastSyncId = replicationId + 1;

                    entity.AddReplicationId(replicationId);
                }
            }
            else
            {
                replicationId = entity.replicationId.Value;
            }

            // The id comes first so the reader knows which entity the following component records
            // belong to.
            serializer.WriteUInt(replicationId);

            WriteEntityComponents(entity, entityComponents, serializer);

            _entitiesCount++;
        }

        private void EnsureThatContextCanManageReplicationId()
        {
            if (_isReplicationIdManager)
            {
                return;
            }

            throw new JasException("Context is not a replication ID manager context (context=" +
                                   typeof(TContext).Name + ")");
        }

        protected void WriteEntityComponents(IEntity entity, ReplicationSet components, IDataWriter serializer)
        {
            // Goes in insertion order; components in the set that the entity no longer has are
            // skipped without writing anything.
            var shortcuts = components.Shortcuts;
            for (int i = 0; i < shortcuts.Count; i++)
            {
                ComponentTypeShortcut shortcut = shortcuts[i];

                int index = ComponentIndex(shortcut);

                if (!entity.HasComponent(index))
                {
                    continue;
                }

                var component = (IReplicationComponent) entity.GetComponent(index);

                // The index precedes the data so the reader can pick the component type before
                // decoding its payload.
                serializer.WriteInt(index);
                component.WriteTo(serializer);
            }

            // The terminator is written even when no component was present, so such an entity
            // still appears as its id followed by -1.
            WriteEndOfComponents(serializer);
        }

        protected static void WriteEndOfComponents(IDataWriter serializer)
        {
            // -1 marks the end of an entity's components, because real component indices are never
            // negative.
            serializer.WriteInt(-1);
        }

        private AutoReplication[] CreateAutoReplicationGroups(TContext context,
            IReadOnlyCollection<ReplicationEntityRule> replicationRules,
            Func<ReplicationComponentRule, bool> componentRulePredicate)
        {
            var autoReplications = new List<AutoReplication>();

            // Each entity rule whose component list is non-empty gets one group; rules with no
            // components create no group.
            foreach (var replicationEntityRule in replicationRules)
            {
                var autoReplicationComponentRules = new List<AutoReplicationComponentRule>();
                foreach (var rule in replicationEntityRule.Components)
                {
                    // The predicate is evaluated once here, so its result is fixed for the
                    // lifetime of the system.
                    autoReplicationComponentRules.Add(new AutoReplicationComponentRule(
                        rule.Component,
                        rule.ServerReplicationKind,
                        rule.ClientReplication,
                        rule.ClientInterpolation,
                        componentRulePredicate(rule)
                    ));
                }

                if (autoReplicationComponentRules.Count > 0)
                {
                    var matcher = _replicationGroupMatcher(replicationEntityRule);
                    var group = context.GetGroup(matcher);

                    autoReplications.Add(new AutoReplication(group, autoReplicationComponentRules.ToArray()));
                }
            }

            return autoReplications.ToArray();
        }

        /// <summary>
        /// Pairs a context group with the component rules to apply to each entity in it.
        /// </summary>
        private class AutoReplication
        {
            public readonly IGroup<TEntity> Group;
            public readonly AutoReplicationComponentRule[] Components;

            public AutoReplication(IGroup<TEntity> group, AutoReplicationComponentRule[] components)
            {
                Group = group;
                Components = components;
            }
        }

        /// <summary>
        /// One component's settings from an entity rule, plus whether the predicate matched it.
        /// </summary>
        public class AutoReplicationComponentRule
        {
            public readonly ComponentTypeShortcut Component;
            public readonly ReplicationKind? ServerReplicationKind;
            public readonly bool ClientReplication;
            public readonly ClientInterpolationKind? ClientInterpolation;
            public readonly bool IsMatched;
            public readonly bool IsShouldBeReflectedToServerState;

            public AutoReplicationComponentRule(
                ComponentTypeShortcut component,
                ReplicationKind? serverReplicationKind,
                bool clientReplication,
                ClientInterpolationKind? clientInterpolation,
                bool isMatched)
            {
                Component = component;
                ServerReplicationKind = serverReplicationKind;
                ClientReplication = clientReplication;
                ClientInterpolation = clientInterpolation;
                IsMatched = isMatched;
                // Example: ClientReplication true with a null server kind but a client
                // interpolation set gives true; ClientReplication false always gives false.
                IsShouldBeReflectedToServerState =
                    ClientReplication && (ServerReplicationKind == ReplicationKind.Public ||
                    ClientInterpolation != null);
            }
        }
    }
}
