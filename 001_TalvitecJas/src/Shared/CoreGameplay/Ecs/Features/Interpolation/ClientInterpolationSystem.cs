/*
 * Replays replicated server state on the client with a delay, blending between timed snapshots.
 * Each frame, Execute first waits until the server system actor exists. It then drops queued
 * snapshots: all of them when the connection count changes, otherwise only those past their
 * timeout. When a server state has arrived, it copies the interpolated components of every client
 * entity into a new snapshot queued under the owning actor. Per actor, it finds the two snapshots
 * whose schedule times surround now and blends or copies their components onto client entities,
 * feeding some of them to ClientInterpolationManager. When no pair surrounds now, the newest
 * snapshot is applied in full and its entities are flagged as extrapolating.
 */
using System;
using System.Collections.Generic;
using Entitas;
using Talvitec.Jas.Shared.Collections;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;
using Talvitec.Jas.Shared.Logging;
using Talvitec.Jas.Shared.Network.Serialization;
using Talvitec.Jas.Shared.Utils;
using Talvitec.Meta.Engine.Core.Commons;
using static Talvitec.Jas.Shared.Logging.LogCompanion;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Interpolation
{
    public class ClientInterpolationSystem : IExecuteSystem
    {
        private static readonly ILog Log = LogManager.CreateLog<ClientInterpolationSystem>();
        /// <summary>
        /// Subtracted from every lag estimate in ScheduleActorNewState before it is compared with
        /// _maxLag.
        /// </summary>
        private const float MaxTransportNaturalDelayMillis = 0.13666666f;

        /// <summary>
        /// Map each component type to its position in the constructor's array; that position is
        /// used directly as the Entitas component index, so each array must follow its context's
        /// component order.
        /// </summary>
        private readonly Dictionary<Type, int> _clientComponents;
        private readonly Dictionary<Type, int> _serverComponents;
        private readonly Contexts _contexts;
        private readonly ITimeService _time;
        private readonly IGroup<ClientEntity> _interpolationEntities;
        private readonly Stack<RemoteActorState> _remoteActorStatesPool;
        /// <summary>
        /// Newest remote frame already handled per actor; a frame equal to or older than it is
        /// ignored. This map is not cleared on reconnect, unlike the snapshot queues.
        /// </summary>
        private readonly Dictionary<CcgActorId, uint> _receivedFrames = new Dictionary<CcgActorId, uint>();
        /// <summary>
        /// Per-actor snapshot queue, oldest first, with rising schedule times.
        /// </summary>
        private readonly Dictionary<CcgActorId, RemoteActorStates> _remoteActorStates;
        private readonly ClientInterpolationManager _interpolationManager;
        /// <summary>
        /// Actor values that own a bucket in _entitiesByActorId; only these buckets are visited and
        /// cleared.
        /// </summary>
        private readonly List<int> _registeredActors = new List<int>();
        private readonly float _maxLag;
        /// <summary>
        /// Delay before an actor's first snapshot is played; the obsolete-snapshot timeout is twice
        /// this value.
        /// </summary>
        private readonly float _clientFrameDelay;
        /// <summary>
        /// Null until the system actor entity appears; its being set gates all other work in
        /// Execute.
        /// </summary>
        private float? _serverFrameTime;
        /// <summary>
        /// Starts at 0, so the first nonzero connection count is treated as a reconnect and clears
        /// the queues.
        /// </summary>
        private int _lastConnectionsCount;
        /// <summary>
        /// Per-actor entity buckets for one ScheduleNewStates call, indexed by actor value and
        /// grown on demand.
        /// </summary>
        private CollectionOfStructs<InterpolationEntry>[] _entitiesByActorId = new CollectionOfStructs<InterpolationEntry>[15];
        private readonly PrimaryEntityIndex<ClientEntity, uint> _entitiesByReplicationIdOnClient;
        private readonly PrimaryEntityIndex<ServerEntity, uint> _entitiesByReplicationIdOnServer;
        private readonly PrimaryEntityIndex<ServerEntity, CcgActorId> _entitiesByActorIdOnServer;

        public ClientInterpolationSystem(
            Contexts contexts, ITimeService time, float maxDeltaTolerance,
            Type[] clientComponents,
            Type[] serverComponents,
            ClientInterpolationManager interpolationManager
        )
        {
            _contexts = contexts;
            _time = time;
            // Entities marked for interpolation that are not being destroyed.
            _interpolationEntities = _contexts.client.GetGroup(
                ClientMatcher.AllOf(ClientMatcher.ClientInterpolation)
                    .NoneOf(ClientMatcher.Destroy)
            );
            _remoteActorStatesPool = new Stack<RemoteActorState>();
            _remoteActorStates = new Dictionary<CcgActorId, RemoteActorStates>();
            _interpolationManager = interpolationManager;

            // Example: maxDeltaTolerance 100 gives a playback delay of 0.1, an obsolete timeout of
            // 0.2 and a lag limit of 0.4.
            _clientFrameDelay = maxDeltaTolerance / 1000f;
            _maxLag = maxDeltaTolerance * 2 * 2 / 1000f;

            _clientComponents = CreateComponentIndex(clientComponents);
            _serverComponents = CreateComponentIndex(serverComponents);

            _entitiesByReplicationIdOnClient = (PrimaryEntityIndex<ClientEntity, uint>) contexts.client.GetEntityIndex("ReplicationId");
            _entitiesByReplicationIdOnServer = (PrimaryEntityIndex<ServerEntity, uint>) contexts.server.GetEntityIndex("ReplicationId");
            _entitiesByActorIdOnServer = (PrimaryEntityIndex<ServerEntity, CcgActorId>) contexts.server.GetEntityIndex("Actor");
        }

        public void Execute()
        {
            // RemoveObsoleteStates runs only when no reconnect was seen, because the reconnect
            // path has already emptied every queue before new snapshots are added.
            if (!WaitFirstServerState()) return;
            if (!RemoveActorStatesOnReconnect()) RemoveObsoleteStates();

            if (_contexts.client.isServerStateReceived)
            {
                ScheduleNewStates();
            }

            // Runs every frame, even without a new server state, so blending keeps advancing
            // between snapshots.
            Interpolate();
        }

        /// <summary>
        /// Singly linked FIFO of one actor's snapshots; first is the oldest and last the newest,
        /// and both are null when the queue is empty.
        /// </summary>
        private sealed class RemoteActorStates
        {
            public RemoteActorState first;
            public RemoteActorState last;

            public void Push(RemoteActorState state)
            {
                if (first == null)
                {
                    first = state;
                    last = state;
                    return;
                }

                last.next = state;
                last = state;
            }

            /// <summary>
            /// Precondition: the queue is not empty. The snapshot's component copies go back to the
            /// client context pools by component index, and the snapshot itself goes to statesPool
            /// for reuse.
            /// </summary>
            public void Pop(ClientContext context, Stack<RemoteActorState> statesPool)
            {
                RemoteActorState state = first;
                foreach (RemoteComponent component in state.Components)
                    context.componentPools[component.ComponentIndex].Push(component.Component);
                first = state.next;
                // Clearing last restores the empty state (first and last both null) that Push
                // relies on.
                if (first == null) last = null;
                state.next = null;
                state.Components.Clear();
                statesPool.Push(state);
            }
        }

        /// <summary>
        /// One remote snapshot: remoteFrame and remoteTime come from the actor's
        /// ClientRemoteTimeComponent, and scheduleTime is the local time at which it is fully
        /// shown.
        /// </summary>
        private sealed class RemoteActorState
        {
            public RemoteActorState next;
            public uint remoteFrame;
            public float remoteTime;
            public float scheduleTime;
            /// <summary>
            /// Component copies owned by this snapshot, sorted by replication id and then component
            /// index once filled.
            /// </summary>
            public readonly List<RemoteComponent> Components = new List<RemoteComponent>();
        }

        [System.Diagnostics.DebuggerDisplay("replication_id={ReplicationId},comp_index={ComponentIndex},comp_type={Component.GetType().Name}")]
        private readonly struct RemoteComponent : IComparable<RemoteComponent>
        {
            public readonly uint ReplicationId;
            public readonly int ComponentIndex;
            public readonly ClientInterpolationKind InterpolationKind;
            public readonly IInterpolationComponent Component;

            public RemoteComponent(uint replicationId, int componentIndex, ClientInterpolationKind interpolationKind, IInterpolationComponent component)
            {
                ReplicationId = replicationId;
                ComponentIndex = componentIndex;
                InterpolationKind = interpolationKind;
                Component = component;
            }

            /// <summary>
            /// Orders by replication id, then component index. InterpolateActor merges two
            /// snapshots assuming this order, and SetExtrapolation relies on equal ids being
            /// adjacent.
            /// </summary>
            public int CompareTo(RemoteComponent other)
            {
                int replicationIdComparison = ReplicationId.CompareTo(other.ReplicationId);
                return replicationIdComparison == 0 ? ComponentIndex.CompareTo(other.ComponentIndex) : replicationIdComparison;
            }
        }

        /// <summary>
        /// One interpolated entity collected under its actor during ScheduleNewStates.
        /// </summary>
        private struct InterpolationEntry
        {
            public uint replicationId;
            public ClientInterpolationComponent interpolation;
            public ServerEntity serverEntity;
        }


        private bool WaitFirstServerState()
        {
            // _serverFrameTime is set once from the system actor's replicationFps (for example, 20
            // gives 0.05); until that entity exists, Execute does nothing else.
            if (_serverFrameTime != null) return true;

            ServerEntity systemActorEntity = _entitiesByActorIdOnServer.GetEntity(CcgActorId.System);
            if (systemActorEntity == null) return false;
            _serverFrameTime = 1 / (float) systemActorEntity.replicationFps.value;
            return true;
        }

        private void ScheduleNewStates()
        {
            // One schedule time is shared by all actors in this call. It only sets an actor's
            // first queued snapshot; later snapshots are spaced by remote time.
            float scheduleTime = _time.TimeSinceStart + _clientFrameDelay;
            ClientContext client = _contexts.client;
            // The system actor's remote time is the reference for every actor's lag estimate.
            float currentTimeOnServer = _entitiesByActorIdOnServer.GetEntity(CcgActorId.System).clientRemoteTime.time;

            try
            {
                foreach (ClientEntity clientEntity in _interpolationEntities)
                {
                    ClientInterpolationComponent interpolationComponent = clientEntity.clientInterpolation;
                    // Entities without interpolated components are not put in any bucket.
                    if (interpolationComponent.components == null || interpolationComponent.components.Count == 0) continue;
                    uint replicationId = clientEntity.replicationId.Value;
                    ServerEntity serverEntity = _entitiesByReplicationIdOnServer.GetEntity(replicationId);
                    CcgActorId owner = GetRemoteActorId(serverEntity);
                    ref InterpolationEntry entry = ref GetActorEntries(owner).Add();
                    entry.replicationId = replicationId;
                    entry.interpolation = interpolationComponent;
                    entry.serverEntity = serverEntity;
                }

                // Every actor ever bucketed is visited, even one with no entities in this call, so
                // such an actor still gets a snapshot with no components when its frame advances.
                for (int i = 0; i < _registeredActors.Count; i++)
                {
                    CcgActorId actorId = CcgActorId.ValueOf(_registeredActors[i]);
                    CollectionOfStructs<InterpolationEntry> entries = _entitiesByActorId[actorId.Value];
                    ScheduleActorNewState(client, actorId, entries, scheduleTime, currentTimeOnServer);
                }
            }
            finally
            {
                // The buckets are emptied in finally, so entries never carry into the next call
                // even if scheduling throws; the arrays and registrations stay for reuse.
                for (int i = 0; i < _registeredActors.Count; i++)
                    _entitiesByActorId[_registeredActors[i]].Clear();
            }
        }

        /// <summary>
        /// Returns an actor's bucket, creating it with capacity 100 and registering the actor on
        /// first use. Example: actor value 20 with 15 slots resizes the array to 40.
        /// </summary>
        private CollectionOfStructs<InterpolationEntry> GetActorEntries(CcgActorId actorId)
        {
            int actorValue = actorId.Value;
            if (actorValue >= _entitiesByActorId.Length) Array.Resize(ref _entitiesByActorId, actorValue * 2);
            CollectionOfStructs<InterpolationEntry> entries = _entitiesByActorId[actorValue];
            if (entries != null) return entries;
            entries = new CollectionOfStructs<InterpolationEntry>(100);
            _entitiesByActorId[actorValue] = entries;
            _registeredActors.Add(actorValue);
            return entries;
        }

        private void ScheduleActorNewState(
            ClientContext client,
            CcgActorId actorId, CollectionOfStructs<InterpolationEntry> actorEntities,
            float scheduleTime, float currentTimeOnServer
        )
        {
            ServerEntity actorEntity = _entitiesByActorIdOnServer.GetEntity(actorId);
            if (!actorEntity.hasClientRemoteTime) return; // Game flow violation, should never happen.

            ClientRemoteTimeComponent clientRemoteTime = actorEntity.clientRemoteTime;
            uint frame = clientRemoteTime.frame;
            float remoteTime = clientRemoteTime.time;

            // Each remote frame is queued at most once per actor; frames equal to or older than
            // the last recorded one are dropped.
            if (_receivedFrames.TryGetValue(actorId, out uint existFrame) && existFrame >= frame)
            {
                return;
            }

            _receivedFrames[actorId] = frame;

            float serverTime = clientRemoteTime.serverTime;
            // Lag is how far the system actor's remote time is ahead of this actor's serverTime,
            // less the constant. Example: with _maxLag 0.4, 10.60 − 10.00 − 0.1367 ≈ 0.463 takes
            // the immediate path.
            float currentLag = currentTimeOnServer - serverTime - MaxTransportNaturalDelayMillis;

            // The immediate path is taken only when the actor has nothing queued; with queued
            // snapshots, even a large lag goes through the queue.
            if (currentLag >= _maxLag && !IsActorHasInterpolationFrames(actorId))
            {
                if (Log.IsDebugEnabled())
                {
                    Log.Debug($"To big lag interpolation not possible, state will apply immediately " +
                                 $" (actor_id={actorId.Value}," +
                                 $"lag={currentLag:F4}" +
                                 $")");
                }
                // Big lag case, we have to apply new state immediately.
                ApplyStateImmediately(actorEntities);
                return;
            }

            Maybe<RemoteActorState> stateMaybe = GetRemoteActorState(actorId, frame, remoteTime, scheduleTime);
            // None means the remote time went backwards; nothing is queued, although the frame is
            // already recorded in _receivedFrames.
            if (!stateMaybe.TryGet(out RemoteActorState state)) return;

            List<RemoteComponent> components = state.Components;

            for (int i = 0; i < actorEntities.count; i++)
            {
                ref InterpolationEntry entry = ref actorEntities.Get(i);
                uint replicationId = entry.replicationId;
                ServerEntity serverEntity = entry.serverEntity;
                foreach (KeyValuePair<Type, ClientInterpolationKind> componentEntry in entry.interpolation.components)
                {
                    ClientInterpolationKind interpolationKind = componentEntry.Value;
                    Type componentType = componentEntry.Key;
                    int clientComponentIndex = _clientComponents[componentType];
                    int serverComponentIndex = _serverComponents[componentType];
                    // A server entity lacking the component adds nothing. During playback that
                    // component then counts as missing from the new snapshot and is removed,
                    // unless it is Position or TowerRotation.
                    IInterpolationComponent serverComponent = (IInterpolationComponent) serverEntity.GetComponentOrNull(serverComponentIndex);
                    if (serverComponent == null) continue;
                    // Copies come from the client context's pool for the same component index,
                    // creating the pool if absent, and go back to it when the snapshot is popped.
                    Stack<IComponent> pool = client.componentPools[clientComponentIndex] ?? (client.componentPools[clientComponentIndex] = new Stack<IComponent>());
                    IInterpolationComponent copy = pool.Count > 0 ? (IInterpolationComponent)pool.Pop() : (IInterpolationComponent)Activator.CreateInstance(componentType);
                    serverComponent.CopyTo(copy);
                    components.Add(new RemoteComponent(replicationId, clientComponentIndex, interpolationKind, copy));
                }
            }

            // Sorting sets up the order that InterpolateActor's merge requires.
            components.Sort();
        }

        /// <summary>
        /// Writes the server values onto client entities at progress 1 without queuing, using the
        /// current client component as the start. Nothing is passed to the interpolation manager on
        /// this path.
        /// </summary>
        private void ApplyStateImmediately(CollectionOfStructs<InterpolationEntry> actorEntities)
        {
            for (int i = 0; i < actorEntities.count; i++)
            {
                ref InterpolationEntry entry = ref actorEntities.Get(i);
                uint replicationId = entry.replicationId;
                ServerEntity serverEntity = entry.serverEntity;
                ClientEntity clientEntity = _entitiesByReplicationIdOnClient.GetEntity(replicationId);
                if (clientEntity == null) continue;
                foreach (KeyValuePair<Type, ClientInterpolationKind> componentEntry in entry.interpolation.components)
                {
                    ClientInterpolationKind interpolationKind = componentEntry.Value;
                    Type componentType = componentEntry.Key;
                    int clientComponentIndex = _clientComponents[componentType];
                    int serverComponentIndex = _serverComponents[componentType];
                    IInterpolationComponent clientComponent = (IInterpolationComponent) clientEntity.GetComponentOrNull(clientComponentIndex);
                    IInterpolationComponent serverComponent = (IInterpolationComponent) serverEntity.GetComponentOrNull(serverComponentIndex);
                    if (clientComponent == null && serverComponent == null) continue;
                    InterpolateComponent(clientEntity, clientComponentIndex, componentType, interpolationKind, clientComponent, serverComponent, 1);
                }
            }
        }

        /// <summary>
        /// Finds the actor that an entity's snapshots are queued under: the entity itself if it is
        /// an actor, else its owner; an actor with an AI brain maps to aiBrain.ownerId instead.
        /// </summary>
        private CcgActorId GetRemoteActorId(ServerEntity serverEntity)
        {
            ServerEntity actorEntity = serverEntity.hasActor ? serverEntity : _entitiesByActorIdOnServer.GetEntity(serverEntity.ownerId.Value);
            if (!actorEntity.hasAiBrain) return actorEntity.actor.ActorId;
            return actorEntity.aiBrain.ownerId;
        }

        private bool RemoveActorStatesOnReconnect()
        {
            // Any change in connectionsCount, up or down, is treated as a reconnect and empties
            // every actor's queue.
            int connectionsCount = _contexts.client.gameEntity.networkStatus.connectionsCount;
            if (_lastConnectionsCount == connectionsCount) return false;
            float now = _time.TimeSinceStart;
            foreach (KeyValuePair<CcgActorId, RemoteActorStates> entry in _remoteActorStates)
            {
                RemoveActorStates(entry.Value, now, (_, _, _) => true);
            }

            _lastConnectionsCount = connectionsCount;
            return true;
        }

        private void RemoveObsoleteStates()
        {
            float now = _time.TimeSinceStart;
            foreach (KeyValuePair<CcgActorId, RemoteActorStates> entry in _remoteActorStates)
            {
                RemoveObsoleteActorStates(entry.Value, now);
            }
        }

        private void RemoveObsoleteActorStates(RemoteActorStates remoteActorStates, float now)
        {
            RemoveActorStates(remoteActorStates, now, (state, timeout, fNow) => state.scheduleTime + timeout < fNow);
        }

        /// <summary>
        /// Pops from the front while the predicate holds and stops at the first failure, so only a
        /// prefix is removed. For obsolete removal the test is scheduleTime + timeout &lt; now;
        /// with timeout 0.2, a snapshot scheduled at 10.0 goes once now passes 10.2.
        /// </summary>
        private void RemoveActorStates(RemoteActorStates remoteActorStates, float now, Func<RemoteActorState, float, float, bool> predicate)
        {
            float timeout = _clientFrameDelay * 2;
            for (RemoteActorState state = remoteActorStates.first; state != null; state = remoteActorStates.first)
            {
                if (!predicate(state, timeout, now)) break;
                remoteActorStates.Pop(_contexts.client, _remoteActorStatesPool);
            }
        }

        private void Interpolate()
        {
            // The manager is refilled from scratch each frame by InterpolateActor.
            _interpolationManager.Clear();
            float now = _time.TimeSinceStart;
            foreach (KeyValuePair<CcgActorId, RemoteActorStates> entry in _remoteActorStates)
            {
                InterpolateActor(entry.Value, now);
            }
        }

        private void InterpolateActor(RemoteActorStates remoteActorStates, float now)
        {
            // With fewer than two queued snapshots, nothing is applied for this actor.
            if (remoteActorStates.first == remoteActorStates.last) return;
            RemoteActorState oldState = null;
            RemoteActorState newState = null;
            // Walks consecutive pairs looking for oldState.scheduleTime <= now <=
            // newState.scheduleTime. If no pair fits, the walk ends on the last snapshot with
            // newState equal to oldState.
            for (RemoteActorState state = remoteActorStates.first; state != null; state = state.next)
            {
                oldState = state;
                newState = state.next;
                if (newState == null)
                {
                    newState = oldState;
                    break;
                }

                if (oldState.scheduleTime <= now && now <= newState.scheduleTime) break;
            }

            if (oldState == null) return;

            // Example: old at 10.10, new at 10.15 and now 10.12 give progress 0.4. When the last
            // snapshot is used alone, progress is 1.
            float progress = ReferenceEquals(oldState, newState)
                ? 1
                : (now - oldState.scheduleTime) / (newState.scheduleTime - oldState.scheduleTime);

            int oldIndex = 0;
            int newIndex = 0;
            List<RemoteComponent> oldComponents = oldState.Components;
            List<RemoteComponent> newComponents = newState.Components;
            uint replicationId = 0;
            ClientEntity replicationEntity = null;
            // Merge-join of two lists sorted by replication id and component index. A key only in
            // old gives newComponent null, a key only in new gives oldComponent null, and a key in
            // both gives a pair.
            while (oldIndex < oldComponents.Count || newIndex < newComponents.Count)
            {
                int compareComponentsResult;
                if (newIndex == newComponents.Count) compareComponentsResult = -1;
                else if (oldIndex == oldComponents.Count) compareComponentsResult = 1;
                else compareComponentsResult = oldComponents[oldIndex].CompareTo(newComponents[newIndex]);

                uint componentReplicationId;
                int componentIndex;
                ClientInterpolationKind kind;
                IInterpolationComponent oldComponent;
                IInterpolationComponent newComponent;
                // -1 means the key exists only in oldComponents, 1 only in newComponents, and any
                // other value a match.
                switch (compareComponentsResult)
                {
                    case -1:
                    {
                        RemoteComponent remoteComponent = oldComponents[oldIndex];
                        componentReplicationId = remoteComponent.ReplicationId;
                        componentIndex = remoteComponent.ComponentIndex;
                        kind = remoteComponent.InterpolationKind;
                        oldComponent = remoteComponent.Component;
                        newComponent = null;
                        oldIndex++;
                        break;
                    }
                    case 1:
                    {
                        RemoteComponent remoteComponent = newComponents[newIndex];
                        componentReplicationId = remoteComponent.ReplicationId;
                        componentIndex = remoteComponent.ComponentIndex;
                        kind = remoteComponent.InterpolationKind;
                        oldComponent = null;
                        newComponent = remoteComponent.Component;
                        newIndex++;
                        break;
                    }
                    default:
                    {
                        RemoteComponent oldRemoteComponent = oldComponents[oldIndex];
                        RemoteComponent newRemoteComponent = newComponents[newIndex];
                        componentReplicationId = oldRemoteComponent.ReplicationId;
                        componentIndex = oldRemoteComponent.ComponentIndex;
                        kind = oldRemoteComponent.InterpolationKind;
                        oldComponent = oldRemoteComponent.Component;
                        newComponent = newRemoteComponent.Component;
                        oldIndex++;
                        newIndex++;
                        break;
                    }
                }

                // The client entity is looked up once per run of equal replication ids. Each
                // entity reached here loses ClientExtrapolation, which is set again at the end if
                // playback is on the last snapshot.
                if (componentReplicationId != replicationId)
                {
                    replicationEntity = _entitiesByReplicationIdOnClient.GetEntity(componentReplicationId);
                    replicationId = componentReplicationId;

                    if (replicationEntity != null && replicationEntity.hasClientExtrapolation) replicationEntity.RemoveClientExtrapolation();
                }

                // Components of entities absent on the client are skipped, but the merge indices
                // have already moved past them.
                if (replicationEntity == null) continue;
                Type componentType = oldComponent != null ? oldComponent.GetType() : newComponent.GetType();

                // Position and TowerRotation keep their old value when the new snapshot lacks
                // them, instead of being removed.
                if (newComponent == null && (componentIndex == ClientComponentsLookup.Position || componentIndex == ClientComponentsLookup.TowerRotation))
                {
                    newComponent = oldComponent;
                }

                // Shadow-kind components, and Position, DynamicEnvironmentLink and Velocity of any
                // kind, go to the interpolation manager, but only for entities that have an
                // EntityIdentity.
                if (kind == ClientInterpolationKind.Shadow || (
                    componentIndex == ClientComponentsLookup.Position ||
                    componentIndex == ClientComponentsLookup.DynamicEnvironmentLink ||
                    componentIndex == ClientComponentsLookup.Velocity))
                {
                    if (replicationEntity.hasEntityIdentity)
                    {
                        CcgEntityId entityId = replicationEntity.entityIdentity.value;
                        _interpolationManager.Add(entityId, componentIndex, progress, oldComponent, newComponent);
                    }
                }

                // Shadow kind returns early inside InterpolateComponent, so those components reach
                // only the manager.
                InterpolateComponent(
                    replicationEntity,
                    componentIndex, componentType,
                    kind,
                    oldComponent, newComponent,
                    progress
                );
            }

            // Using the last snapshot alone means there is no newer data, so its entities are
            // flagged with now as their extrapolation start.
            if (ReferenceEquals(oldState, newState)) SetExtrapolation(newState, now);
        }

        /// <summary>
        /// Sets ClientExtrapolation once per distinct replication id, relying on the sorted
        /// component order; ids with no client entity are skipped.
        /// </summary>
        private void SetExtrapolation(RemoteActorState state, float now)
        {
            uint replicationId = 0;
            foreach (RemoteComponent component in state.Components)
            {
                uint componentReplicationId = component.ReplicationId;
                if (componentReplicationId != replicationId)
                {
                    replicationId = componentReplicationId;
                    ClientEntity entity = _entitiesByReplicationIdOnClient.GetEntity(componentReplicationId);
                    if (entity == null) continue;
                    entity.ReplaceClientExtrapolation(now);
                }
            }
        }

        private bool IsActorHasInterpolationFrames(CcgActorId actorId)
        {
            if (!_remoteActorStates.TryGetValue(actorId, out RemoteActorStates state)) return false;
            return state.first != null;
        }

        /// <summary>
        /// Returns the newest snapshot if it already has this frame; otherwise it queues a new one.
        /// The first snapshot is set at scheduleTime, and each later one at the previous schedule
        /// time plus the remote time difference. Example: previous at 10.10 with remote 5.00 and
        /// new remote 5.05 give 10.15.
        /// </summary>
        private Maybe<RemoteActorState> GetRemoteActorState(CcgActorId actorId, uint remoteFrame, float remoteTime, float scheduleTime)
        {
            if (!_remoteActorStates.TryGetValue(actorId, out RemoteActorStates actorStates))
            {
                actorStates = new RemoteActorStates();
                _remoteActorStates.Add(actorId, actorStates);
            }

            RemoteActorState actorState = actorStates.last;
            if (actorState != null && actorState.remoteFrame == remoteFrame) return Maybe.Some(actorStates.last);
            if (actorState == null) return PushNewActorState(actorStates, remoteFrame, remoteTime, scheduleTime);

            float remoteTimeDiff = remoteTime - actorState.remoteTime;
            if (remoteTimeDiff < 0)
            {
                Log.Error($"New remote time less then last known time (game_id={_contexts.client.gameEntity.game.id.Value}," +
                            $"actor_id={actorId.Value}," +
                            $"known_time={actorState.remoteTime}," +
                            $"received_time={remoteTime})");
                return Maybe<RemoteActorState>.None;
            }

            return PushNewActorState(actorStates, remoteFrame, remoteTime, actorState.scheduleTime + remoteTimeDiff);
        }

        private Maybe<RemoteActorState> PushNewActorState(RemoteActorStates remoteActorStates, uint remoteFrame, float remoteTime, float scheduleTime)
        {
            RemoteActorState nextState = LeaseRemoteActorState();
            nextState.remoteFrame = remoteFrame;
            nextState.remoteTime = remoteTime;
            nextState.scheduleTime = scheduleTime;
            remoteActorStates.Push(nextState);
            return Maybe.Some(nextState);
        }

        /// <summary>
        /// Reuses a pooled snapshot when one exists; Pop has already cleared its next link and
        /// component list.
        /// </summary>
        private RemoteActorState LeaseRemoteActorState()
        {
            return _remoteActorStatesPool.Count > 0 ? _remoteActorStatesPool.Pop() : new RemoteActorState();
        }

        /// <summary>
        /// With no end, the component is removed. With no start, or for the End kind, end is copied.
        /// Otherwise the component blends start to end by progress.
        /// </summary>
        private static void InterpolateComponent(ClientEntity entity, int index, Type componentType, ClientInterpolationKind kind, IInterpolationComponent start, IInterpolationComponent end, float progress)
        {
            if (kind == ClientInterpolationKind.Shadow) return;  // Shoild be handled externally.
            if (end == null)
            {
                if (entity.HasComponent(index)) entity.RemoveComponent(index);
                return;
            }

            bool createNew = false;
            IInterpolationComponent component = (IInterpolationComponent) entity.GetComponentOrNull(index);
            if (component == null)
            {
                createNew = true;
                component = (IInterpolationComponent) entity.CreateComponent(index, componentType);
            }

            if (start == null || kind == ClientInterpolationKind.End)
            {
                end.CopyTo(component);
            }
            else
            {
                component.Interpolate(start, end, progress);
            }

            // A newly created component is filled first and then attached with ReplaceComponent.
            // An existing one is changed in place and not replaced, so Entitas raises no replace
            // event for it.
            if (createNew) entity.ReplaceComponent(index, component);
        }

        /// <summary>
        /// Maps each type to its array position; a repeated type makes Dictionary.Add throw
        /// ArgumentException.
        /// </summary>
        private static Dictionary<Type, int> CreateComponentIndex(Type[] components)
        {
            Dictionary<Type, int> dict = new Dictionary<Type, int>();
            for (int i = 0; i < components.Length; i++) dict.Add(components[i], i);
            return dict;
        }
    }
}
