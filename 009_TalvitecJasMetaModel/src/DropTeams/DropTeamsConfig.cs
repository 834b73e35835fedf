/*
 * Holds, per faction, the list of drop-team slot descriptions; the given dictionary is stored by
 * reference, not copied.
 */
using System.Collections.Generic;

namespace Talvitec.Jas.Meta.Model.DropTeams
{
    public class DropTeamsConfig
    {
        public readonly IReadOnlyDictionary<Faction, IReadOnlyList<DropTeamSlotDescription>> FactionSlots;

        public DropTeamsConfig(IReadOnlyDictionary<Faction, IReadOnlyList<DropTeamSlotDescription>> factionSlots)
        {
            FactionSlots = factionSlots;
        }
    }
}
