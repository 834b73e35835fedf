/*
 * Builds read-only views over a name-keyed set of predefined drop teams: a case-insensitive lookup
 * from name to matched team, a flat list of matched teams, and the list of predefined entries
 * themselves. Both lists come from the same enumeration of the source values, so position i in
 * each refers to the same team.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Talvitec.Jas.Meta.Model.Characters;
using Talvitec.Jas.Meta.Model.Equips;
using Talvitec.Jas.Meta.Model.Weapons;
using Talvitec.Meta.Engine.Core.Commons;

namespace Talvitec.Jas.Meta.Model.DropTeams
{
    public class DropTeamsCollection
    {
        public readonly IReadOnlyDictionary<string, MatchedPlayerDropTeam> DropTeamsByName;
        public readonly IReadOnlyList<MatchedPlayerDropTeam> DropTeams;
        public readonly IReadOnlyList<PredefinedDropTeam> PredefinedDropTeams;

        public DropTeamsCollection(IReadOnlyDictionary<string, PredefinedDropTeam> dropTeams)
        {
            // Keys are compared ignoring case, so source names that differ only in case, such as
            // "Alpha" and "alpha", make Add throw here even if the source dictionary kept them
            // apart.
            var dropTeamsByName = new Dictionary<string, MatchedPlayerDropTeam>(StringComparer.OrdinalIgnoreCase);
            foreach (var (key, value) in dropTeams)
            {
                dropTeamsByName.Add(key, value.DropTeam);
            }

            DropTeams = dropTeams.Values.Select(predefined => predefined.DropTeam).ToArray();
            DropTeamsByName = dropTeamsByName;
            PredefinedDropTeams = dropTeams.Values.ToArray();
        }
    }
}
