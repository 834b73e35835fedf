/// <summary>
/// Entity access to replication settings: four ReplicationSet values named public, private, init
/// and interpolation. All four share one type, so the compiler does not catch a reordered call. Add
/// and Replace must pass them in that order, and Remove clears all four.
/// </summary>
public interface IReplicationEntity
{
    Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.ReplicationComponent replication { get; }
    bool hasReplication { get; }

    void AddReplication(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.ReplicationSet newPublic, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.ReplicationSet newPrivate, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.ReplicationSet newInit, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.ReplicationSet newInterpolation);
    void ReplaceReplication(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.ReplicationSet newPublic, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.ReplicationSet newPrivate, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.ReplicationSet newInit, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.ReplicationSet newInterpolation);
    void RemoveReplication();
}
