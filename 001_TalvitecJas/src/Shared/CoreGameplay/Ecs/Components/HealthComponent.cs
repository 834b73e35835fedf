/*
 * Replicated health amount; all storage and serialization come from the unsigned base.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Components {
    [Client, Server]
    public class HealthComponent : UintRIComponentBase<HealthComponent> {
    }
}
