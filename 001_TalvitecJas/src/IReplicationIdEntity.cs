/// <summary>
/// Entity access to the replication id, a single uint stored on the entity.
/// </summary>
public interface IReplicationIdEntity
{
    Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.ReplicationIdComponent replicationId { get; }
    bool hasReplicationId { get; }

    void AddReplicationId(uint newValue);
    void ReplaceReplicationId(uint newValue);
    void RemoveReplicationId();
}
