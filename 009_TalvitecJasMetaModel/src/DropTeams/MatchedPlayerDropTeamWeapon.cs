/*
 * Holds one team member's weapon as a mutable Bundle with its blueprint id under "id", and its
 * level and perks stored through the shared progress accessor, in the same "lvl" and "perks"
 * layout a character uses. Create fills a fresh bundle; Restore wraps the given one.
 */
using System.Collections.Generic;
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace Talvitec.Jas.Meta.Model.DropTeams
{
    public class MatchedPlayerDropTeamWeapon : IMatchedPlayerDropTeamProgressAccessor
    {
        private static readonly BundleKey IdKey = "id";
        
        private readonly Bundle _data;

        public static MatchedPlayerDropTeamWeapon Create(
            BlueprintId id,
            int level,
            IEnumerable<(int, int)> perksProgression
        )
        {
            var weapon = new MatchedPlayerDropTeamWeapon(new Bundle());

            weapon._data[IdKey] = id;
            weapon.SetProgressLevel(level);

            // Each pair is (branch, level) with one-based branches, stored at key branch minus
            // one.
            foreach (var (branch, branchLevel) in perksProgression)
                weapon.SetProgressPerkBranchLevel(branch, branchLevel);

            return weapon;
        }

        public static MatchedPlayerDropTeamWeapon Restore(Bundle data)
        {
            return new MatchedPlayerDropTeamWeapon(data);
        }

        private MatchedPlayerDropTeamWeapon(Bundle data)
        {
            _data = data;
        }
        
        public BlueprintId Id => _data[IdKey].AsBlueprintId();

        public BundleSnapshot ToBundleSnapshot() => _data.CreateSnapshot();

        Bundle IMatchedPlayerDropTeamProgressAccessor.Data => _data;
    }
}
