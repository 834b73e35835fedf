/*
 * Gives an entity a replication manager component built from a last sync id, with add, replace and
 * remove.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;

public interface IReplicationManagerEntity
{
    ReplicationManagerComponent replicationManager { get; }
    bool hasReplicationManager { get; }

    void AddReplicationManager(uint newLastSyncId);
    void ReplaceReplicationManager(uint newLastSyncId);
    void RemoveReplicationManager();
}
