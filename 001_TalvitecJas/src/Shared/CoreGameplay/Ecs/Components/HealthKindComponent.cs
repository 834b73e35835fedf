/*
 * Server-only component holding a HealthKind value for the entity.
 */
using Entitas;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Components {
    [Server]
    public class HealthKindComponent : IComponent {
        public HealthKind value;
    }
}
