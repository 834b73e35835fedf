/*
 * Uint threshold. When present, regeneration may start only once health is at or below this value.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.HealthRegeneration
{
    [Client]
    [Server]
    public class HealthRegenerationStartBorderComponent : UintRIComponentBase<HealthRegenerationStartBorderComponent> { }
}
