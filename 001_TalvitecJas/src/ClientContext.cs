using Talvitec.Jas.Client.CoreGameplay.Ecs.Services;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;

/// <summary>
/// The client context: the entities of the local battle view. TotalComponents must equal the number
/// of names and types in ClientComponentsLookup, or Entitas rejects the ContextInfo. Like the server
/// context it finds actors and entities by id. The unique components below (one entity each at most)
/// get context-level accessors: the entity, its component, has/Set/Replace/Remove, or an is-flag.
/// </summary>
public sealed partial class ClientContext : Entitas.Context<ClientEntity>, Talvitec.Jas.Shared.CoreGameplay.Ecs.IUniversalContext<ClientEntity> {

    public ClientContext()
        : base(
            ClientComponentsLookup.TotalComponents,
            0,
            new Entitas.ContextInfo(
                "Client",
                ClientComponentsLookup.componentNames,
                ClientComponentsLookup.componentTypes
            ),
            (entity) => new Entitas.SafeAERC(entity),
            () => new ClientEntity()
        ) {
    }

    /// <summary>
    /// Both lookups go to the index helpers in ContextsExtensions instead of scanning groups.
    /// </summary>
    public ClientEntity FindActor(Talvitec.Jas.Shared.CoreGameplay.CcgActorId actorId) {
        return ContextsExtensions.GetEntityWithActor(this, actorId);
    }

    public ClientEntity FindEntity(Talvitec.Jas.Shared.CoreGameplay.CcgEntityId entityId) {
        return ContextsExtensions.GetEntityWithEntityIdentity(this, entityId);
    }

    public ClientEntity analyticsClientEntity { get { return GetGroup(ClientMatcher.AnalyticsClient).GetSingleEntity(); } }
    public Talvitec.Jas.Shared.AnalyticsClientComponent analyticsClient { get { return analyticsClientEntity.analyticsClient; } }
    public bool hasAnalyticsClient { get { return analyticsClientEntity != null; } }

    public ClientEntity SetAnalyticsClient(Talvitec.Analytics.Client.IAnalyticsClient newAnalyticsClient) {
        if (hasAnalyticsClient) {
            throw new Entitas.EntitasException("Could not set AnalyticsClient!\n" + this + " already has an entity with Talvitec.Jas.Shared.AnalyticsClientComponent!",
                "You should check if the context already has a analyticsClientEntity before setting it or use context.ReplaceAnalyticsClient().");
        }
        var entity = CreateEntity();
        entity.AddAnalyticsClient(newAnalyticsClient);
        return entity;
    }

    public void ReplaceAnalyticsClient(Talvitec.Analytics.Client.IAnalyticsClient newAnalyticsClient) {
        var entity = analyticsClientEntity;
        if (entity == null) {
            entity = SetAnalyticsClient(newAnalyticsClient);
        } else {
            entity.ReplaceAnalyticsClient(newAnalyticsClient);
        }
    }

    public void RemoveAnalyticsClient() {
        analyticsClientEntity.Destroy();
    }

    public ClientEntity bossHudVisibleEntity { get { return GetGroup(ClientMatcher.BossHudVisible).GetSingleEntity(); } }
    public bool isBossHudVisible {
        get { return bossHudVisibleEntity != null; }
        set {
            var entity = bossHudVisibleEntity;
            if (value != (entity != null)) {
                if (value) {
                    CreateEntity().isBossHudVisible = true;
                } else {
                    entity.Destroy();
                }
            }
        }
    }

    public ClientEntity cameraEntity { get { return GetGroup(ClientMatcher.Camera).GetSingleEntity(); } }
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Camera.CameraComponent camera { get { return cameraEntity.camera; } }
    public bool hasCamera { get { return cameraEntity != null; } }

    public ClientEntity SetCamera(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Camera.ICamera newCamera) {
        if (hasCamera) {
            throw new Entitas.EntitasException("Could not set Camera!\n" + this + " already has an entity with Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Camera.CameraComponent!",
                "You should check if the context already has a cameraEntity before setting it or use context.ReplaceCamera().");
        }
        var entity = CreateEntity();
        entity.AddCamera(newCamera);
        return entity;
    }

    public void ReplaceCamera(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Camera.ICamera newCamera) {
        var entity = cameraEntity;
        if (entity == null) {
            entity = SetCamera(newCamera);
        } else {
            entity.ReplaceCamera(newCamera);
        }
    }

    public void RemoveCamera() {
        cameraEntity.Destroy();
    }

    public ClientEntity contestZoneStateEntity { get { return GetGroup(ClientMatcher.ContestZoneState).GetSingleEntity(); } }
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.ContestZone.ContestZoneStateComponent contestZoneState { get { return contestZoneStateEntity.contestZoneState; } }
    public bool hasContestZoneState { get { return contestZoneStateEntity != null; } }

    public ClientEntity SetContestZoneState(global::Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.IntField newEventCount, global::Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newStateSwitchTime, global::Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.IntField newTeamABlockedAreaCount, global::Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.IntField newTeamBBlockedAreaCount, global::Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.ContestZone.ContestZoneStateComponent.ZoneState newState) {
        if (hasContestZoneState) {
            throw new Entitas.EntitasException("Could not set ContestZoneState!\n" + this + " already has an entity with Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.ContestZone.ContestZoneStateComponent!",
                "You should check if the context already has a contestZoneStateEntity before setting it or use context.ReplaceContestZoneState().");
        }
        var entity = CreateEntity();
        entity.AddContestZoneState(newEventCount, newStateSwitchTime, newTeamABlockedAreaCount, newTeamBBlockedAreaCount, newState);
        return entity;
    }

    public void ReplaceContestZoneState(global::Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.IntField newEventCount, global::Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newStateSwitchTime, global::Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.IntField newTeamABlockedAreaCount, global::Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.IntField newTeamBBlockedAreaCount, global::Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.ContestZone.ContestZoneStateComponent.ZoneState newState) {
        var entity = contestZoneStateEntity;
        if (entity == null) {
            entity = SetContestZoneState(newEventCount, newStateSwitchTime, newTeamABlockedAreaCount, newTeamBBlockedAreaCount, newState);
        } else {
            entity.ReplaceContestZoneState(newEventCount, newStateSwitchTime, newTeamABlockedAreaCount, newTeamBBlockedAreaCount, newState);
        }
    }

    public void RemoveContestZoneState() {
        contestZoneStateEntity.Destroy();
    }

    public ClientEntity gameEntity { get { return GetGroup(ClientMatcher.Game).GetSingleEntity(); } }
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Game.GameComponent game { get { return gameEntity.game; } }
    public bool hasGame { get { return gameEntity != null; } }

    public ClientEntity SetGame(Talvitec.Jas.Shared.Model.GameId newId, string newGameMode, string newMap, bool newMetaDataReceived, bool newInitialDataReceived) {
        if (hasGame) {
            throw new Entitas.EntitasException("Could not set Game!\n" + this + " already has an entity with Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Game.GameComponent!",
                "You should check if the context already has a gameEntity before setting it or use context.ReplaceGame().");
        }
        var entity = CreateEntity();
        entity.AddGame(newId, newGameMode, newMap, newMetaDataReceived, newInitialDataReceived);
        return entity;
    }

    public void ReplaceGame(Talvitec.Jas.Shared.Model.GameId newId, string newGameMode, string newMap, bool newMetaDataReceived, bool newInitialDataReceived) {
        var entity = gameEntity;
        if (entity == null) {
            entity = SetGame(newId, newGameMode, newMap, newMetaDataReceived, newInitialDataReceived);
        } else {
            entity.ReplaceGame(newId, newGameMode, newMap, newMetaDataReceived, newInitialDataReceived);
        }
    }

    public void RemoveGame() {
        gameEntity.Destroy();
    }

    public ClientEntity localPlayerEntity { get { return GetGroup(ClientMatcher.LocalPlayer).GetSingleEntity(); } }
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.LocalPlayerComponent localPlayer { get { return localPlayerEntity.localPlayer; } }
    public bool hasLocalPlayer { get { return localPlayerEntity != null; } }

    public ClientEntity SetLocalPlayer(Talvitec.Jas.Shared.CoreGameplay.CcgActorId newId) {
        if (hasLocalPlayer) {
            throw new Entitas.EntitasException("Could not set LocalPlayer!\n" + this + " already has an entity with Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.LocalPlayerComponent!",
                "You should check if the context already has a localPlayerEntity before setting it or use context.ReplaceLocalPlayer().");
        }
        var entity = CreateEntity();
        entity.AddLocalPlayer(newId);
        return entity;
    }

    public void ReplaceLocalPlayer(Talvitec.Jas.Shared.CoreGameplay.CcgActorId newId) {
        var entity = localPlayerEntity;
        if (entity == null) {
            entity = SetLocalPlayer(newId);
        } else {
            entity.ReplaceLocalPlayer(newId);
        }
    }

    public void RemoveLocalPlayer() {
        localPlayerEntity.Destroy();
    }

    public ClientEntity replicationManagerEntity { get { return GetGroup(ClientMatcher.ReplicationManager).GetSingleEntity(); } }
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.ReplicationManagerComponent replicationManager { get { return replicationManagerEntity.replicationManager; } }
    public bool hasReplicationManager { get { return replicationManagerEntity != null; } }

    public ClientEntity SetReplicationManager(uint newLastSyncId) {
        if (hasReplicationManager) {
            throw new Entitas.EntitasException("Could not set ReplicationManager!\n" + this + " already has an entity with Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.ReplicationManagerComponent!",
                "You should check if the context already has a replicationManagerEntity before setting it or use context.ReplaceReplicationManager().");
        }
        var entity = CreateEntity();
        entity.AddReplicationManager(newLastSyncId);
        return entity;
    }

    public void ReplaceReplicationManager(uint newLastSyncId) {
        var entity = replicationManagerEntity;
        if (entity == null) {
            entity = SetReplicationManager(newLastSyncId);
        } else {
            entity.ReplaceReplicationManager(newLastSyncId);
        }
    }

    public void RemoveReplicationManager() {
        replicationManagerEntity.Destroy();
    }

    public ClientEntity serverStateReceivedEntity { get { return GetGroup(ClientMatcher.ServerStateReceived).GetSingleEntity(); } }
    public bool isServerStateReceived {
        get { return serverStateReceivedEntity != null; }
        set {
            var entity = serverStateReceivedEntity;
            if (value != (entity != null)) {
                if (value) {
                    CreateEntity().isServerStateReceived = true;
                } else {
                    entity.Destroy();
                }
            }
        }
    }

    public ClientEntity soundServiceEntity { get { return GetGroup(ClientMatcher.SoundService).GetSingleEntity(); } }
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Sound.SoundServiceComponent soundService { get { return soundServiceEntity.soundService; } }
    public bool hasSoundService { get { return soundServiceEntity != null; } }

    public ClientEntity SetSoundService(ISoundService newValue) {
        if (hasSoundService) {
            throw new Entitas.EntitasException("Could not set SoundService!\n" + this + " already has an entity with Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Sound.SoundServiceComponent!",
                "You should check if the context already has a soundServiceEntity before setting it or use context.ReplaceSoundService().");
        }
        var entity = CreateEntity();
        entity.AddSoundService(newValue);
        return entity;
    }

    public void ReplaceSoundService(ISoundService newValue) {
        var entity = soundServiceEntity;
        if (entity == null) {
            entity = SetSoundService(newValue);
        } else {
            entity.ReplaceSoundService(newValue);
        }
    }

    public void RemoveSoundService() {
        soundServiceEntity.Destroy();
    }

    public ClientEntity systemTimeEntity { get { return GetGroup(ClientMatcher.SystemTime).GetSingleEntity(); } }
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Main.SystemTimeComponent systemTime { get { return systemTimeEntity.systemTime; } }
    public bool hasSystemTime { get { return systemTimeEntity != null; } }

    public ClientEntity SetSystemTime(uint newFrame, float newTotal, float newDelta) {
        if (hasSystemTime) {
            throw new Entitas.EntitasException("Could not set SystemTime!\n" + this + " already has an entity with Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Main.SystemTimeComponent!",
                "You should check if the context already has a systemTimeEntity before setting it or use context.ReplaceSystemTime().");
        }
        var entity = CreateEntity();
        entity.AddSystemTime(newFrame, newTotal, newDelta);
        return entity;
    }

    public void ReplaceSystemTime(uint newFrame, float newTotal, float newDelta) {
        var entity = systemTimeEntity;
        if (entity == null) {
            entity = SetSystemTime(newFrame, newTotal, newDelta);
        } else {
            entity.ReplaceSystemTime(newFrame, newTotal, newDelta);
        }
    }

    public void RemoveSystemTime() {
        systemTimeEntity.Destroy();
    }
}
