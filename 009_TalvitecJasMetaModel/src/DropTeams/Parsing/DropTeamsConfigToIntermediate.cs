/*
 * Converts a parsed DropTeamsConfig into intermediate blueprints, one per faction, using the same
 * blueprint id as the raw lookup. Each blueprint wraps a "slots" bundle keyed by slot index. A
 * slot bundle has requirement fields only when its requirements are non-empty, and a nested
 * character bundle only when a predefined character exists.
 */
using System.Collections.Generic;
using System.Linq;
using Talvitec.Jas.Meta.Model.Config;
using Talvitec.Jas.Meta.Model.Unlocks.Config;
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace Talvitec.Jas.Meta.Model.DropTeams.Parsing
{
    internal static class DropTeamsConfigToIntermediate
    {
        internal static IReadOnlyList<Blueprint> Transform(DropTeamsConfig dropTeamsConfig) => dropTeamsConfig
                                                                                               .FactionSlots
                                                                                               .Select(kvp => Transform(kvp.Key, kvp.Value))
                                                                                               .ToList();

        private static Blueprint Transform(Faction faction, IReadOnlyList<DropTeamSlotDescription> slots)
        {
            var slotsBundle = new Bundle();
            for (int i = 0; i < slots.Count; i++)
            {
                // Integer keys keep the slot order and index that the deferred reward link relies
                // on.
                slotsBundle[i] = Transform(slots[i]);
            }

            var wrapperBundle = new Bundle
                                {
                                    { Keys.Intermediate.SlotsList, slotsBundle.CreateSnapshot()},
                                };
            // The faction blueprint is created with an empty tag set.
            return new Blueprint(Keys.Id(faction), wrapperBundle.CreateSnapshot(), new HashSet<Tag>());
        }

        private static BundleSnapshot Transform(DropTeamSlotDescription dropTeamSlot)
        {
            var result = new Bundle();
            if (!dropTeamSlot.Requirements.IsEmpty)
            {
                // Requirement fields are written straight into the slot bundle, not nested under a
                // key.
                RequirementsConfig.EnrichIntermediateConfig(result, dropTeamSlot.Requirements);
            }

            if (dropTeamSlot.PredefinedCharacter.TryGet(out var initialCharacter))
            {
                result[Keys.Intermediate.DropTeamSlot.PredefinedCharacter] = Transform(initialCharacter);
            }

            return result.CreateSnapshot();
        }

        private static BundleSnapshot Transform(PlayerInitialDropTeamMember initialCharacter)
        {
            var weapons = new Bundle();
            // Index i is weapon slot i+1, and empty slots are skipped, so keys can have gaps:
            // weapons [None, W] produce only key 1 holding W.
            for (var i = 0; i < initialCharacter.Weapons.Count; i++)
            {
                if(initialCharacter.Weapons[i].TryGet(out var weaponId))
                {
                    weapons[i] = weaponId;
                }
            }

            return
                new Bundle
                {
                    { Keys.Intermediate.DropTeamSlot.Character.CharacterId, initialCharacter.CharacterId},
                    { Keys.Intermediate.DropTeamSlot.Character.WeaponSlotsList, weapons.CreateSnapshot()}
                }.CreateSnapshot();
        }
    }
}
