namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication
{
    /// <summary>
    /// Marks a component that replicates automatically: ReplicationUtils and the replication
    /// scheme take only components with this mark.
    /// </summary>
    public interface IAutoReplicationMarker
    {
    }
}
