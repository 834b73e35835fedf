/*
 * Sends replicated server state to each online actor once per tick. Each send is either a whole
 * state or a delta against a snapshot that the actor's client has already acknowledged. Execute
 * advances the send frame, runs the base class's automatic replications, and picks a full or delta
 * path per actor. Both paths fill one shared bit serializer, which each path clears first.
 * SendData then compresses the payload when it is large, splits it into MTU-sized parts and sends
 * them unreliably. After all actors are served, the current replicated entities are copied into a
 * 50-slot ring of snapshots keyed by send frame, so the next tick's deltas can use them as bases.
 */
using System;
using System.Collections.Generic;
using Entitas;
using Entitas.CodeGeneration.Attributes;
using K4os.Compression.LZ4;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Entities;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services.Network;
using Talvitec.Jas.Shared.CoreGameplay.Network;
using Talvitec.Jas.Shared.Logging;
using Talvitec.Jas.Shared.Network;
using Talvitec.Jas.Shared.Network.Messages;
using Talvitec.Jas.Shared.Network.Serialization;
using NetStack.Serialization;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.DeltaCompression
{
    /// <summary>
    /// Unique flag component in the client context; it has no data.
    /// </summary>
    [Client, Unique]
    public class ServerStateReceived : IComponent
    {
    }

    public class ServerStateDelta : INetworkMessage
    {
        /// <summary>
        /// Each thread has its own pool, and it starts null on every thread, so both Get and
        /// Recycle create it lazily.
        /// </summary>
        [ThreadStatic] private static Stack<ServerStateDelta> _pool;

        public ShadowServerContext context;
        public uint version;

        private ServerStateDelta()
        {
        }

        /// <summary>
        /// Pops a pooled instance, or allocates one when this thread's pool is empty; the caller
        /// must set version, because recycled instances keep their previous value.
        /// </summary>
        public static ServerStateDelta Get()
        {
            var pool = _pool ?? (_pool = new Stack<ServerStateDelta>());
            if (pool.Count <= 0)
            {
                return new ServerStateDelta();
            }

            return pool.Pop();
        }

        public void Recycle()
        {
            // Context is nulled before pushing, so the pooled instance does not keep the snapshot
            // reachable.
            var pool = _pool ?? (_pool = new Stack<ServerStateDelta>());
            context = null;
            pool.Push(this);
        }

        /// <summary>
        /// The clone comes from the pool and refers to the same context object as this message.
        /// </summary>
        public INetworkObject Clone()
        {
            var clone = Get();
            clone.context = context;
            clone.version = version;
            return clone;
        }

        public void ReadFrom(IDataReader reader)
        {
        }

        public void WriteTo(IDataWriter writer)
        {
        }
    }

    /// <summary>
    /// Replication writer for the server context. It reuses buffers and lists across calls, so it
    /// is meant to run on a single thread.
    /// </summary>
    public class ServerSendDeltaNetSyncSystem : ReplicationWriteSystemBase<ServerContext, ServerEntity>,
        IExecuteSystem, ITearDownSystem
    {
        private static readonly ILog Log = LogManager.CreateLog<ServerSendDeltaNetSyncSystem>();

        /// <summary>
        /// Number of past frames kept as delta bases; a client whose acknowledged frame has dropped
        /// out of the ring gets the whole state again.
        /// </summary>
        private const int HistorySize = 50;

        private readonly ShadowServerContextFactory _contextFactory;
        /// <summary>
        /// Output buffer for LZ4; SendData passes its full length as the maximum encoded size.
        /// </summary>
        private readonly byte[] _lzCompressionBuffer = new byte[1048576];
        private readonly Contexts _contexts;
        private readonly IGroup<ServerEntity> _syncEntities;
        private readonly IGroup<ServerEntity> _actors;
        private readonly IGroup<ServerEntity> _shadowContextEntities;
        /// <summary>
        /// Shared by every send path and cleared at the start of each one, so one actor's payload
        /// must reach SendData before the next actor is serialized.
        /// </summary>
        private readonly BitBufferSerializer _serializer = new BitBufferSerializer(new BitBuffer(1048576));
        /// <summary>
        /// Set owned by the caller; SendDelta adds the id of every entity that it reports as gone
        /// to a client.
        /// </summary>
        private readonly HashSet<uint> _roomRemovedEntities;
        private readonly ISrvNetworkService _network;
        private readonly ITimeService _time;
        /// <summary>
        /// Ring buffer of snapshots. Slots start with frame 0 and a null context, and
        /// AddContextToHistory fills them in order.
        /// </summary>
        private readonly StateHolder[] _states = new StateHolder[HistorySize];

        private readonly HashSet<uint> _reusableRemovedEntities = new HashSet<uint>();
        /// <summary>
        /// One-element recipient array, reused for every send.
        /// </summary>
        private readonly SrvActor[] _personalRecipient = new SrvActor[1];
        private readonly ReplicationSet _reusableComponentTypes = new ReplicationSet();

        private readonly List<(ComponentTypeShortcut, IReplicationComponent)> _reusableChangedComponents =
            new List<(ComponentTypeShortcut, IReplicationComponent)>();

        private readonly List<ComponentTypeShortcut> _reusableRemovedComponents = new List<ComponentTypeShortcut>();

        /// <summary>
        /// Counts snapshots taken; the ring slot is this value modulo HistorySize.
        /// </summary>
        private int _nextStateIndex;

        /// <summary>
        /// Starts at 0 and is incremented before any send, so real frames are 1 or more and 0 can
        /// mark a send with no base.
        /// </summary>
        private uint _sendFrame;

        /// <summary>
        /// Rules are filtered to those with a server replication kind, and their server matcher and
        /// kind feed the base class.
        /// </summary>
        public ServerSendDeltaNetSyncSystem(
            Contexts contexts,
            IReadOnlyCollection<ReplicationEntityRule> replicationRules,
            ITimeService time,
            ISrvNetworkService network,
            HashSet<uint> roomRemovedEntities,
            NetSyncStateFrameSequence frameSequence
        ) : base(
            contexts.server,
            context => context.replicationManager,
            replicationRules,
            rule => rule.ServerReplicationKind.HasValue,
            rule => rule.ServerMatcher,
            rule => rule.ServerReplicationKind.Value,
            frameSequence
        )
        {
            _contexts = contexts;
            _time = time;
            _network = network;
            // Every entity with Replication is a candidate for sending; the ReplicationId group is
            // what gets snapshotted into history.
            _syncEntities = contexts.server.GetGroup(ServerMatcher.Replication);
            _shadowContextEntities = contexts.server.GetGroup(ServerMatcher.ReplicationId);
            _actors = contexts.server.GetGroup(ServerMatcher.AllOf(ServerMatcher.Actor, ServerMatcher.Online));
            _roomRemovedEntities = roomRemovedEntities;
            // The factory is taken from a shared pool here and handed back in TearDown, together
            // with every context it created.
            _contextFactory = ShadowServerContextFactoryPool.GetContextFactory();
        }

        protected override int ComponentIndex(ComponentTypeShortcut componentTypeShortcut)
            => componentTypeShortcut.ServerIndex;

        public void Execute()
        {
            // Time is read once per tick, so every actor is checked for staleness against the same
            // moment.
            var now = _time.TimeSinceStart;
            _sendFrame += 1;
            // The System actor's entity is stamped with the current send frame and time on every
            // tick.
            _contexts.server
                .GetEntityWithActor(CcgActorId.System)
                .ReplaceClientRemoteTime(_sendFrame, _time.TimeSinceStart, _time.TimeSinceStart);

            ApplyAutoReplications();
            foreach (var entity in _actors)
            {
                var actor = entity.AsSrvActor(_contexts);
                SendStateToActor(actor, now);
            }

            // The snapshot is taken after all sends, so replication ids assigned during this
            // tick's sends are already in it, under this tick's frame number.
            AddContextToHistory(_sendFrame);
        }

        public void TearDown()
        {
            // Slots that have never been filled still have a null context and are skipped.
            foreach (var holder in _states)
            {
                if (holder.context != null)
                {
                    _contextFactory.Release(holder.context);
                }
            }

            ShadowServerContextFactoryPool.ReleaseContextFactory(_contextFactory);
        }

        private void SendStateToActor(SrvActor actor, float now)
        {
            // Actors that IsStale reports as stale with a 3-second threshold get nothing this
            // tick.
            if (actor.IsStale(now, 3f))
            {
                return;
            }

            var entity = actor.Entity;
            // An actor entity without a replication id has never been written, so it cannot have
            // acknowledged any frame.
            if (!entity.hasReplicationId)
            {
                SendWholeState(actor);
            }
            else
            {
                // The last frame a client acknowledged is read from the client-context entity that
                // shares the actor's replication id; without it, the whole state is sent.
                var clientEntity = _contexts.client.GetEntityWithReplicationId(entity.replicationId.Value);
                if (clientEntity == null || !clientEntity.hasLastKnownServerState)
                {
                    SendWholeState(actor);
                }
                else
                {
                    SendDelta(actor, clientEntity.lastKnownServerState.value);
                }
            }
        }

        private void SendDelta(SrvActor actor, uint lastKnownFrame)
        {
            ShadowServerContext baseFrame = null;
            // Linear scan over all slots. An acknowledged frame of 0 matches an unfilled slot
            // whose context is null, which also leads to the whole state.
            for (var index = 0; index < _states.Length; index++)
            {
                if (_states[index].frame == lastKnownFrame)
                {
                    baseFrame = _states[index].context;
                    break;
                }
            }

            if (baseFrame == null)
            {
                /*
                 * It means that the server doesn't preserve the state for the frame the client knows.
                 */
                SendWholeState(actor);
                return;
            }

            SendDelta(actor, lastKnownFrame, baseFrame);
        }

        /// <summary>
        /// Builds a per-entity diff against the base snapshot and sends it with baseFrame as the
        /// delta frame.
        /// </summary>
        private void SendDelta(SrvActor actor, uint baseFrame, ShadowServerContext baseContext)
        {
            _serializer.BitBuffer.Clear();
            var actorId = actor.GetActorId();
            var replicationManager = _contexts.server.replicationManager;

            var totalChangedEntities = 0;
            // Every id in the base starts out as presumed removed and is struck off only when the
            // entity is still writable for this actor.
            _reusableRemovedEntities.Clear();
            foreach (var removedEntity in baseContext.EntitiesByReplicationId)
            {
                _reusableRemovedEntities.Add(removedEntity);
            }
            
            foreach (var entity in _syncEntities)
            {
                _reusableComponentTypes.Clear();
                _reusableChangedComponents.Clear();
                _reusableRemovedComponents.Clear();

                GetComponentsToWrite(entity, actorId, _reusableComponentTypes);
                // An entity with nothing to write for this actor is skipped before it is struck
                // off. If the entity was in the base, it is therefore reported as removed.
                if (_reusableComponentTypes.count == 0)
                {
                    continue;
                }

                var id = GetOrAddReplicationId(entity, replicationManager);
                // Relies on EntitiesByReplicationId being sorted; a non-negative result is the
                // entity's row in Components, and a negative one means the entity is new to this
                // client.
                var baseEntityReplicationId = baseContext.EntitiesByReplicationId.BinarySearch(id);
                IReplicationComponent[] baseEntityComponents = null;
                if (baseEntityReplicationId >= 0)
                {
                    // The entity is struck off even when no component changed, so an unchanged
                    // entity is never reported as removed.
                    _reusableRemovedEntities.Remove(id);
                    baseEntityComponents = baseContext.Components[baseEntityReplicationId];
                }

                CollectChangedComponents(
                    baseEntityReplicationId,
                    baseEntityComponents,
                    entity,
                    _reusableComponentTypes,
                    _reusableChangedComponents,
                    _reusableRemovedComponents
                );

                if (_reusableChangedComponents.Count == 0 && _reusableRemovedComponents.Count == 0)
                {
                    continue;
                }

                // Delta record for a present entity: its id, true, then the component changes and
                // an end marker.
                _serializer.WriteUInt(id);
                _serializer.WriteBool(true);
                WriteComponentsDelta(_serializer, _reusableChangedComponents, _reusableRemovedComponents);
                totalChangedEntities++;
            }

            /*
             * Clear an entity once the entity is recognized as moved to other room.
             */
            if (_reusableRemovedEntities.Count > 0)
            {
                // Removal record: id followed by false, with no component data.
                foreach (var removedEntity in _reusableRemovedEntities)
                {
                    _serializer.WriteUInt(removedEntity);
                    _serializer.WriteBool(false);
                    _roomRemovedEntities.Add(removedEntity);
                }

                totalChangedEntities += _reusableRemovedEntities.Count;
            }

            // Nothing is sent, so the client's acknowledged frame stays as it was, and the next
            // delta uses the same base as long as it remains in the ring.
            if (totalChangedEntities == 0)
            {
                // There are no changes, exit
                return;
            }

            SendData(actor, baseFrame, totalChangedEntities);
        }

        /// <summary>
        /// Writes every entity that has writable components for this actor, each as its id followed
        /// by its components, with no presence flag.
        /// </summary>
        private void SendWholeState(SrvActor actor)
        {
            _serializer.BitBuffer.Clear();

            var actorId = actor.GetActorId();
            var replicationManager = _contexts.server.replicationManager;

            var total = 0;
            foreach (var entity in _syncEntities)
            {
                _reusableComponentTypes.Clear();
                GetComponentsToWrite(entity, actorId, _reusableComponentTypes);
                if (_reusableComponentTypes.count == 0)
                {
                    continue;
                }

                var id = GetOrAddReplicationId(entity, replicationManager);

                _serializer.WriteUInt(id);
                WriteEntityComponents(entity, _reusableComponentTypes, _serializer);

                total++;
            }

            if (total == 0)
            {
                return;
            }

            // Base frame 0 never names a filled snapshot, because _sendFrame is at least 1 when
            // snapshots are recorded.
            SendData(actor, 0, total);
        }

        /// <summary>
        /// Writes each changed component as its server index, true and its data, then each removed
        /// component as its index and false, and finally the end marker.
        /// </summary>
        private static void WriteComponentsDelta(
            IDataWriter serializer,
            List<(ComponentTypeShortcut shortcut, IReplicationComponent component)> changedComponents,
            List<ComponentTypeShortcut> removedComponents
        )
        {
            if (changedComponents.Count > 0)
            {
                foreach (var changedComponent in changedComponents)
                {
                    var valueIndex = changedComponent.shortcut.ServerIndex;
                    serializer.WriteInt(valueIndex);
                    serializer.WriteBool(true);
                    changedComponent.component.WriteTo(serializer);
                }
            }

            if (removedComponents.Count > 0)
            {
                foreach (var removedComponent in removedComponents)
                {
                    var valueIndex = removedComponent.ServerIndex;
                    serializer.WriteInt(valueIndex);
                    serializer.WriteBool(false);
                }
            }

            WriteEndOfComponents(serializer);
        }

        /// <summary>
        /// Fills the output lists with what differs between the base row and the current entity,
        /// limited to the types in components.
        /// </summary>
        private void CollectChangedComponents(
            int baseEntityReplicationId,
            IReplicationComponent[] baseEntityComponents,
            ServerEntity currentEntity,
            ReplicationSet components,
            List<(ComponentTypeShortcut shortcut, IReplicationComponent component)> outChangedComponents,
            List<ComponentTypeShortcut> outRemovedComponents
        )
        {
            // New entity: every listed component that it currently has is treated as changed, and
            // nothing is treated as removed.
            if (baseEntityReplicationId < 0)
            {
                for (var index = 0; index < components.count; index++)
                {
                    var componentTypeShortcut = components.Shortcuts[index];
                    var valueIndex = ComponentIndex(componentTypeShortcut);
                    if (!currentEntity.HasComponent(valueIndex))
                    {
                        continue;
                    }

                    // It's a new entity, we need to add all components.
                    outChangedComponents.Add((
                        componentTypeShortcut,
                        (IReplicationComponent) currentEntity.GetComponent(valueIndex)
                    ));
                }

                return;
            }

            for (var index = 0; index < components.count; index++)
            {
                var componentTypeShortcut = components.Shortcuts[index];
                var valueIndex = ComponentIndex(componentTypeShortcut);
                // Base rows are indexed by server component index and hold null where the base had
                // no such component.
                var existsInBase = baseEntityComponents[valueIndex] != null;
                var existsInCurrent = currentEntity.HasComponent(valueIndex);
                // Example: a type absent both in the base and now is skipped; present in the base
                // but absent now gives a removal; present in both but unequal under EqualsTo gives
                // a change.
                if (!existsInBase && !existsInCurrent)
                {
                    continue;
                }

                if (!existsInBase)
                {
                    // It's a new component.
                    outChangedComponents.Add((
                        componentTypeShortcut,
                        (IReplicationComponent) currentEntity.GetComponent(valueIndex)
                    ));
                    continue;
                }

                if (!existsInCurrent)
                {
                    // Component was removed.
                    outRemovedComponents.Add(componentTypeShortcut);
                    continue;
                }

                var baseEntityComponent = baseEntityComponents[valueIndex];
                var currentComponent = (IReplicationComponent) currentEntity.GetComponent(valueIndex);
                if (!baseEntityComponent.EqualsTo(currentComponent))
                {
                    outChangedComponents.Add((componentTypeShortcut, currentComponent));
                }
            }
        }

        /// <summary>
        /// Returns the entity's existing id, or assigns the next id from the manager. For example,
        /// with LastSyncId at 7, the entity gets 7 and the counter becomes 8.
        /// </summary>
        private static uint GetOrAddReplicationId(ServerEntity entity, ReplicationManagerComponent replicationManager)
        {
            var originalEntity = (ReplicationIdComponent) entity.GetComponentOrNull(ServerComponentsLookup.ReplicationId);
            if (originalEntity != null)
            {
                return originalEntity.Value;
            }

            var syncId = replicationManager.LastSyncId;
            replicationManager.LastSyncId += 1;
            entity.AddReplicationId(syncId);
            return syncId;
        }

        /// <summary>
        /// Public replicated types are added for every actor; private ones only when the entity
        /// belongs to the actor.
        /// </summary>
        private static void GetComponentsToWrite(
            ServerEntity entity,
            CcgActorId actorId,
            ReplicationSet components)
        {
            var replication = (ReplicationComponent) entity.GetComponentOrNull(ServerComponentsLookup.Replication);
            if (replication == null)
            {
                // An entity in the Replication group without the component is logged, and nothing
                // is written for it.
                Log.Error($"Server entity without replication (entity={entity})");
                return;
            }

            /*
             * Public components are available for all actors and replicated as-is
             * (they should appear exactly same on all clients).
             */
            if (replication.Public != null)
            {
                components.AddRange(replication.Public);
            }

            var privateComponents = replication.Private;
            // Private types are skipped when the list is null or empty, or when the actor is not
            // the owner.
            if (privateComponents == null || privateComponents.count <= 0 || !IsEntityOwnedByActor(entity, actorId))
            {
                return;
            }

            /*
             * Private components, unlike public components are not for everyone.
             * They are visible only for the owner.
             */
            components.AddRange(replication.Private);
        }

        /// <summary>
        /// An entity belongs to an actor when its owner id matches, or when it is that actor's own
        /// entity.
        /// </summary>
        private static bool IsEntityOwnedByActor(ServerEntity entity, CcgActorId actorId)
        {
            return (entity.hasOwnerId && entity.ownerId.Value == actorId) ||
                   (entity.hasActor && entity.actor.ActorId == actorId);
        }

        /// <summary>
        /// Overwrites the oldest slot; for example, the 51st call uses index 50 % 50 = 0 and
        /// replaces the first recorded frame.
        /// </summary>
        private void AddContextToHistory(uint frame)
        {
            var index = _nextStateIndex % HistorySize;
            _nextStateIndex++;

            ref var context = ref _states[index].context;
            // Each slot's context is created once and then refilled by CopyFrom on later passes.
            if (context == null)
            {
                context = _contextFactory.GetContext();
            }

            _states[index].frame = frame;
            _states[index].context.CopyFrom(_shadowContextEntities);
        }

        private void SendData(SrvActor actor, uint baseFrame, int entitiesCount)
        {
            // Without a known MTU for the peer, nothing is sent.
            if (!actor.Entity.srvClientPeer.value.Mtu.TryGet(out var mtu))
            {
                return;
            }

            // Each part carries at most the MTU minus the fixed header.
            var segmentsSize = mtu - NetworkConstants.NetSyncStateHeaderSize;

            var state = NetSyncState.Get();
            try
            {
                state.entitiesCount = (uint) entitiesCount;

                // The pooled state may keep an earlier array, which is grown below when it is too
                // small.
                if (state.entitiesStateBytes == null)
                {
                    state.entitiesStateBytes = new byte[segmentsSize];
                }

                state.entitiesStateLength = 0;
                state.currentFrame = _sendFrame;
                state.deltaFrame = baseFrame;
                var payloadSize = _serializer.PrepareByteBuffer();
                var byteBuffer = _serializer.ByteBuffer;
                var isCompressed = false;
                // Payloads at or above the threshold are LZ4-encoded, and the flags record this so
                // the receiver can tell.
                if (payloadSize >= NetworkConstants.NetSyncStatePayloadSizeToEnableCompression)
                {
                    isCompressed = true;
                    payloadSize = LZ4Codec.Encode(
                        byteBuffer, 0, payloadSize,
                        _lzCompressionBuffer, 0, _lzCompressionBuffer.Length,
                        NetworkConstants.NetSyncStatePayloadCompressionLevel
                    );
                    byteBuffer = _lzCompressionBuffer;
                }

                state.flags = NetSyncState.CreateFlags(isCompressed);
                if (payloadSize <= segmentsSize)
                {
                    state.partsCount = 1;
                    state.partNumber = 1;

                    // Grows the array to twice what is needed, so later, larger payloads resize
                    // less often.
                    if (state.entitiesStateBytes.Length < payloadSize)
                    {
                        Array.Resize(ref state.entitiesStateBytes, payloadSize * 2);
                    }

                    Array.Copy(byteBuffer, state.entitiesStateBytes, payloadSize);
                    state.entitiesStateLength = (ushort) payloadSize;
                    _personalRecipient[0] = actor;
                    _network.SendUnreliable(state, _personalRecipient);
                    return;
                }

                // Part count rounded up; for example, a 2500-byte payload with 1000-byte segments
                // gives 2 full parts plus one of 500, so 3 parts.
                var totalPackages = payloadSize / segmentsSize;
                if (payloadSize % segmentsSize > 0)
                {
                    totalPackages++;
                }

                var oldPos = 0;
                var partIndex = 1;
                state.partsCount = (byte) totalPackages;
                while (oldPos < payloadSize)
                {
                    int segmentLen;
                    // Every part but the last is a full segment; the last carries whatever
                    // remains.
                    if (partIndex != totalPackages)
                    {
                        segmentLen = segmentsSize;
                    }
                    else
                    {
                        segmentLen = payloadSize - oldPos;
                    }

                    state.partNumber = (byte) partIndex;
                    if (state.entitiesStateBytes.Length < segmentLen)
                    {
                        Array.Resize(ref state.entitiesStateBytes, segmentLen * 2);
                    }

                    Array.Copy(byteBuffer, oldPos, state.entitiesStateBytes, 0, segmentLen);
                    state.entitiesStateLength = (ushort) segmentLen;
                    _personalRecipient[0] = actor;
                    _network.SendUnreliable(state, _personalRecipient);

                    oldPos += segmentLen;
                    partIndex++;
                }
            }
            finally
            {
                // The state goes back to its pool even if a send throws.
                state.Recycle();
            }
        }

        /// <summary>
        /// A snapshot slot: the send frame it was taken on and the copied context.
        /// </summary>
        private struct StateHolder
        {
            public uint frame;
            public ShadowServerContext context;
        }
    }
}
