/*
 * Uint health threshold, used on client and server, that clears the activate-border flag once
 * regenerated health reaches it.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.HealthRegeneration
{
    [Client]
    [Server]
    public class HealthRegenerationActivateBorderComponent : UintRIComponentBase<HealthRegenerationActivateBorderComponent> { }
}
