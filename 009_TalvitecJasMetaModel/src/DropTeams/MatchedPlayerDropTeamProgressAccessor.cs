/*
 * Extension methods that read and write level and perk progress in the Bundle exposed by
 * IMatchedPlayerDropTeamProgressAccessor, which characters and weapons share. The level sits under
 * "lvl"; perks sit in a nested bundle under "perks", keyed by branch number minus one.
 */
using System.Collections.Generic;
using System.Linq;
using Talvitec.Jas.Meta.Model.Utils;
using Talvitec.Meta.Engine.Core.Commons;
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace Talvitec.Jas.Meta.Model.DropTeams
{
    public static class MatchedPlayerDropTeamProgressAccessor
    {
        private static readonly BundleKey LevelKey = "lvl";
        private static readonly BundleKey PerksKey = "perks";

        public static int GetProgressLevel(this IMatchedPlayerDropTeamProgressAccessor accessor)
            => accessor.Data[LevelKey].AsInt();

        public static void SetProgressLevel(this IMatchedPlayerDropTeamProgressAccessor accessor, int level)
            => accessor.Data[LevelKey] = level;

        public static IReadOnlyDictionary<int, int> GetProgressPerksLevels(this IMatchedPlayerDropTeamProgressAccessor accessor)
        {
            // A missing perks entry gives an empty dictionary; the keys returned are the stored
            // zero-based ones, not branch numbers.
            if(accessor.Data.TryGet(PerksKey, out var perks))
                return perks.AsBundleSnapshot().ToDictionary(
                    kx => kx.Key.AsInt(),
                    kx => kx.Value.AsInt()
                );
            
            return DictionaryUtils.Empty<int, int>();
        }
        
        public static int GetProgressPerkBranchLevel(this IMatchedPlayerDropTeamProgressAccessor accessor, int branch)
        {
            if (!accessor.Data.TryGet(PerksKey, out var perksValue))
                return 0;
            
            // Branch numbers count from one: branch 1 reads key 0, and a branch with no entry
            // reads as 0.
            return perksValue.AsBundleSnapshot().Find(branch - 1)
                .Map(value => value.AsInt())
                .GetOrElse(0);
        }
            

        public static void SetProgressPerkBranchLevel(this IMatchedPlayerDropTeamProgressAccessor accessor, int branch, int level)
        {
            // The nested bundle is created and stored on the first write, so later sets fill the
            // same one.
            if (!accessor.Data.TryGet(PerksKey, out var perksValue)) {
                perksValue = new Bundle();
                accessor.Data[PerksKey] = perksValue;
            }
            
            perksValue.AsBundle()[branch-1] = level;
        }
    }
}
