/*
 * Client component listing the entity ids of a character's abilities in slot order, with an
 * extension that turns a slot number into the ability entity.
 */
using System.Collections.Generic;
using Entitas;
using JetBrains.Annotations;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Logging;
using Talvitec.Jas.Shared.Logging;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities
{
    [Client]
    public class CharacterAbilityIndex : IComponent
    {
        public IReadOnlyList<CcgEntityId> Abilities;
    }
    
    [UsedImplicitly]
    public static class CharacterAbilityIndexCompanion
    {
        private static readonly ILog Log = LogManager.CreateLog(typeof(CharacterAbilityIndexCompanion));
        
        public static ClientEntity GetAbility(this ClientEntity character, ClientContext context, int abilitySlot)
        {
            if (!character.hasCharacterAbilityIndex)
            {
                // Logs a warning with a dump of the character and returns null when the character
                // has no ability index.
                Log.Warn($"Unexpected attempt to get ability {LogUtils.DumpSignificantEntity<ClientEntity>(context, character, $"ability_slot_number={abilitySlot}")}");
                return null;
            }

            CharacterAbilityIndex abilityIndex = character.characterAbilityIndex;
            // Slot numbers start at 1: slot 1 reads element 0.
            int index = abilitySlot - 1;
            // A slot past the end of the list returns null without a warning. For example, slot 4
            // with three abilities gives index 3, which is not less than the count of 3.
            if (index >= abilityIndex.Abilities.Count)
            {
                return null;
            }

            CcgEntityId abilityId = abilityIndex.Abilities[index];
            return context.GetEntityWithEntityIdentity(abilityId);
        }
    }
}
