/*
 * Replicated Entitas component that also supports Reset.
 */
using Entitas;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication {
    public interface IAutoReplicationField : IReplicationComponent, IComponent {
        void Reset();
    }
}
