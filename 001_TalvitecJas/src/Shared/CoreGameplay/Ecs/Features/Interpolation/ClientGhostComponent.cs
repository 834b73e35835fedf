using Entitas;
using Entitas.CodeGeneration.Attributes;
namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Interpolation
{
    /// <summary>
    /// A helper component to track replications of the same network entity.
    /// In general case, all network entities must have <see cref="ReplicationIdComponent"/> to determinate
    /// that this network entity has a replica on server. However, sometimes one network entity on different clients can be
    /// replicated multiple times. Because of this, it is desirable to implement entity replication
    /// in such a way that a client doesn't create a new client entity but interpolates an additional (ghost) component.
    /// </summary>
    [Client]
    public class ClientGhostComponent: IComponent
    {
        /// <summary>
        /// A key used to look up an existing client entity for a replication from the server.
        /// If no client entity is found, a new one is created, and <see cref="ReplicationIdComponent"/> is assigned.
        /// Otherwise, a client entity is used for interpolation.
        /// </summary>
        [PrimaryEntityIndex] public uint replicationId;
    }
}
