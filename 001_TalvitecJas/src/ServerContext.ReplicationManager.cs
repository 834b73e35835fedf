public sealed partial class ServerContext {
    /// <summary>
    /// Null when no entity has ReplicationManager; GetSingleEntity throws if more than one does.
    /// </summary>
    public ServerEntity replicationManagerEntity { get { return GetGroup(ServerMatcher.ReplicationManager).GetSingleEntity(); } }
    /// <summary>
    /// Requires hasReplicationManager, since the entity is dereferenced unchecked.
    /// </summary>
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.ReplicationManagerComponent replicationManager { get { return replicationManagerEntity.replicationManager; } }
    public bool hasReplicationManager { get { return replicationManagerEntity != null; } }

    /// <summary>
    /// Creates the singleton holding the last sync id; throws if it already exists.
    /// </summary>
    public ServerEntity SetReplicationManager(uint newLastSyncId) {
        if (hasReplicationManager) {
            throw new Entitas.EntitasException("Could not set ReplicationManager!\n" + this + " already has an entity with Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.ReplicationManagerComponent!",
                "You should check if the context already has a replicationManagerEntity before setting it or use context.ReplaceReplicationManager().");
        }
        var entity = CreateEntity();
        entity.AddReplicationManager(newLastSyncId);
        return entity;
    }

    /// <summary>
    /// Works whether or not the entity exists: creates it via SetReplicationManager when absent,
    /// otherwise replaces the stored last sync id.
    /// </summary>
    public void ReplaceReplicationManager(uint newLastSyncId) {
        var entity = replicationManagerEntity;
        if (entity == null) {
            entity = SetReplicationManager(newLastSyncId);
        } else {
            entity.ReplaceReplicationManager(newLastSyncId);
        }
    }

    /// <summary>
    /// Destroys the holder entity; hasReplicationManager must be true beforehand.
    /// </summary>
    public void RemoveReplicationManager() {
        replicationManagerEntity.Destroy();
    }
}
