/*
 * Declares a uint component that reuses the shared uint replication and interpolation behaviour.
 */
namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication
{
    using Entitas;

    [Server]
    public class ReplicationFpsComponent : UintRIComponentBase<ReplicationFpsComponent>
    {
    }
}
