/*
 * Describes a character by its hit points and its array of ability slots.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Character {
    public interface ICharacterDescription {
        uint HitPoints { get; }
        CharacterAbilitySlot[] Abilities { get; }
    }
}
