/*
 * Holds the client's Entitas context and gives context-wide access to its unique components. Every
 * accessor finds the entity through a group on one matcher and takes its single entity. Set
 * creates a fresh entity for the component, and Replace updates the entity or creates it. Remove,
 * and clearing a flag, destroy the whole entity.
 */
using Talvitec.Jas.Client.CoreGameplay.Ecs.Services;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;

/// <summary>
/// The client context: the entities of the local battle view. TotalComponents must equal the number
/// of names and types in ClientComponentsLookup, or Entitas rejects the ContextInfo. Like the server
/// context it finds actors and entities by id. The unique components below (one entity each at most)
/// get context-level accessors: the entity, its component, has/Set and the Replace/Remove that
/// callers use, or an is-flag.
/// </summary>
public sealed partial class ClientContext : Entitas.Context<ClientEntity>, Talvitec.Jas.Shared.CoreGameplay.Ecs.IUniversalContext<ClientEntity> {

    /// <summary>
    /// Entity creation indices start at 0. SafeAERC tracks each owner for retain and release, and
    /// the factory makes every entity of this context a ClientEntity.
    /// </summary>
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

    /// <summary>
    /// GetSingleEntity returns null for an empty group and throws when two entities match. An
    /// analytics client entity added outside SetAnalyticsClient therefore makes this getter and
    /// hasAnalyticsClient throw.
    /// </summary>
    public ClientEntity analyticsClientEntity { get { return GetGroup(ClientMatcher.AnalyticsClient).GetSingleEntity(); } }
    /// <summary>
    /// Reads through the entity, so it fails with a null dereference while hasAnalyticsClient is
    /// false.
    /// </summary>
    public Talvitec.Jas.Shared.AnalyticsClientComponent analyticsClient { get { return analyticsClientEntity.analyticsClient; } }
    public bool hasAnalyticsClient { get { return analyticsClientEntity != null; } }

    public ClientEntity SetAnalyticsClient(Talvitec.Analytics.Client.IAnalyticsClient newAnalyticsClient) {
        if (hasAnalyticsClient) {
            throw new Entitas.EntitasException("Could not set AnalyticsClient!\n" + this + " already has an entity with Talvitec.Jas.Shared.AnalyticsClientComponent!",
                "You should check if the context already has a analyticsClientEntity before setting it.");
        }
        // The new entity carries only this component, and the group matches it from now on.
        var entity = CreateEntity();
        entity.AddAnalyticsClient(newAnalyticsClient);
        return entity;
    }

    public ClientEntity bossHudVisibleEntity { get { return GetGroup(ClientMatcher.BossHudVisible).GetSingleEntity(); } }
    public bool isBossHudVisible {
        get { return bossHudVisibleEntity != null; }
        set {
            var entity = bossHudVisibleEntity;
            // Acts only on a change. Setting true twice creates one entity, and setting false when
            // no entity exists does nothing.
            if (value != (entity != null)) {
                if (value) {
                    CreateEntity().isBossHudVisible = true;
                } else {
                    // Destroys the whole entity, together with anything else that was put on it.
                    entity.Destroy();
                }
            }
        }
    }

    /// <summary>
    /// Each read calls GetGroup and GetSingleEntity again; this class caches no entity.
    /// </summary>
    public ClientEntity cameraEntity { get { return GetGroup(ClientMatcher.Camera).GetSingleEntity(); } }
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Camera.CameraComponent camera { get { return cameraEntity.camera; } }
    public bool hasCamera { get { return cameraEntity != null; } }

    public ClientEntity SetCamera(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Camera.ICamera newCamera) {
        if (hasCamera) {
            throw new Entitas.EntitasException("Could not set Camera!\n" + this + " already has an entity with Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Camera.CameraComponent!",
                "You should check if the context already has a cameraEntity before setting it.");
        }
        var entity = CreateEntity();
        entity.AddCamera(newCamera);
        return entity;
    }

    public void RemoveCamera() {
        // Destroys the entity rather than removing one component. Fails with a null dereference
        // when there is no camera entity.
        cameraEntity.Destroy();
    }

    public ClientEntity gameEntity { get { return GetGroup(ClientMatcher.Game).GetSingleEntity(); } }
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Game.GameComponent game { get { return gameEntity.game; } }
    public bool hasGame { get { return gameEntity != null; } }

    public ClientEntity SetGame(Talvitec.Jas.Shared.Model.GameId newId, string newGameMode, string newMap, bool newMetaDataReceived, bool newInitialDataReceived) {
        // A second game entity is refused because the group could then no longer yield a single
        // entity.
        if (hasGame) {
            throw new Entitas.EntitasException("Could not set Game!\n" + this + " already has an entity with Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Game.GameComponent!",
                "You should check if the context already has a gameEntity before setting it or use context.ReplaceGame().");
        }
        var entity = CreateEntity();
        entity.AddGame(newId, newGameMode, newMap, newMetaDataReceived, newInitialDataReceived);
        return entity;
    }

    /// <summary>
    /// Example: the first call finds no game entity and creates one through SetGame. A later call
    /// keeps that entity and replaces its component, which raises a replace event.
    /// </summary>
    public void ReplaceGame(Talvitec.Jas.Shared.Model.GameId newId, string newGameMode, string newMap, bool newMetaDataReceived, bool newInitialDataReceived) {
        var entity = gameEntity;
        if (entity == null) {
            entity = SetGame(newId, newGameMode, newMap, newMetaDataReceived, newInitialDataReceived);
        } else {
            entity.ReplaceGame(newId, newGameMode, newMap, newMetaDataReceived, newInitialDataReceived);
        }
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

    /// <summary>
    /// The actor id is the only value. Passing an id equal to the current one still counts as a
    /// replace.
    /// </summary>
    public void ReplaceLocalPlayer(Talvitec.Jas.Shared.CoreGameplay.CcgActorId newId) {
        var entity = localPlayerEntity;
        if (entity == null) {
            entity = SetLocalPlayer(newId);
        } else {
            entity.ReplaceLocalPlayer(newId);
        }
    }

    public ClientEntity replicationManagerEntity { get { return GetGroup(ClientMatcher.ReplicationManager).GetSingleEntity(); } }
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.ReplicationManagerComponent replicationManager { get { return replicationManagerEntity.replicationManager; } }
    public bool hasReplicationManager { get { return replicationManagerEntity != null; } }

    public ClientEntity SetReplicationManager(uint newLastSyncId) {
        if (hasReplicationManager) {
            throw new Entitas.EntitasException("Could not set ReplicationManager!\n" + this + " already has an entity with Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.ReplicationManagerComponent!",
                "You should check if the context already has a replicationManagerEntity before setting it.");
        }
        var entity = CreateEntity();
        entity.AddReplicationManager(newLastSyncId);
        return entity;
    }

    public ClientEntity serverStateReceivedEntity { get { return GetGroup(ClientMatcher.ServerStateReceived).GetSingleEntity(); } }
    /// <summary>
    /// Follows the same create-or-destroy rule as isBossHudVisible, so assigning the current value
    /// does nothing.
    /// </summary>
    public bool isServerStateReceived {
        get { return serverStateReceivedEntity != null; }
        set {
            var entity = serverStateReceivedEntity;
            if (value != (entity != null)) {
                if (value) {
                    // Sets the entity's own flag on a fresh entity, so the group then has exactly
                    // one match.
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
                "You should check if the context already has a soundServiceEntity before setting it.");
        }
        var entity = CreateEntity();
        entity.AddSoundService(newValue);
        return entity;
    }

    public ClientEntity systemTimeEntity { get { return GetGroup(ClientMatcher.SystemTime).GetSingleEntity(); } }
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Main.SystemTimeComponent systemTime { get { return systemTimeEntity.systemTime; } }
    public bool hasSystemTime { get { return systemTimeEntity != null; } }

    /// <summary>
    /// A second call throws. ReplaceSystemTime accepts both cases, so it is the call that suits
    /// repeated updates.
    /// </summary>
    public ClientEntity SetSystemTime(uint newFrame, float newTotal, float newDelta) {
        if (hasSystemTime) {
            throw new Entitas.EntitasException("Could not set SystemTime!\n" + this + " already has an entity with Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Main.SystemTimeComponent!",
                "You should check if the context already has a systemTimeEntity before setting it or use context.ReplaceSystemTime().");
        }
        var entity = CreateEntity();
        entity.AddSystemTime(newFrame, newTotal, newDelta);
        return entity;
    }

    /// <summary>
    /// Frame, total and delta always go in together. For example, ReplaceSystemTime(10, 0.5f,
    /// 0.016f) creates the entity on the first call; afterwards each call replaces the component on
    /// that same entity.
    /// </summary>
    public void ReplaceSystemTime(uint newFrame, float newTotal, float newDelta) {
        var entity = systemTimeEntity;
        if (entity == null) {
            entity = SetSystemTime(newFrame, newTotal, newDelta);
        } else {
            entity.ReplaceSystemTime(newFrame, newTotal, newDelta);
        }
    }
}
