/*
 * Server component that stores an unsigned drop team slot number.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Character
{
    [Server]
    public class CharacterDropTeamSlotNumberComponent : IComponent
    {
        public uint slotNumber;
    }
}
