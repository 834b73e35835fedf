/*
 * Client-only marker holding the activation number already stopped, so the seek-targets system
 * handles each activation once.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using Entitas;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Leaper
{
    [Client]
    public class LeaperAbilityStoppedComponent : IComponent
    {
        public uint activationNumber;
    }
}
