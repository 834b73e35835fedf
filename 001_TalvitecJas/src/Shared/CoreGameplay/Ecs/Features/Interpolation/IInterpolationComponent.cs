/*
 * Replicated component that sets its own state between a start component and an end component by a
 * progress value.
 */
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Interpolation {
    public interface IInterpolationComponent : IReplicationComponent {
        void Interpolate(IComponent start, IComponent end, float progress);
    }
}
