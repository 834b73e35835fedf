/*
 * Replicated flag component, on both client and server, that marks an entity as a passive shield.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.PassiveShield
{
    [Client]
    [Server]
    public class PassiveShieldComponent : BoolRIComponentBase<PassiveShieldComponent>
    {
    }
}
