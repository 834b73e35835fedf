/*
 * Holds one team member's character as a mutable Bundle: its blueprint id, its item id, and,
 * through the progress accessor extensions, its level and perk levels. Create fills a fresh
 * bundle, while Restore wraps the given one as it is, without checking its contents.
 */
using System.Collections.Generic;
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace Talvitec.Jas.Meta.Model.DropTeams
{
    public class MatchedPlayerDropTeamCharacter: IMatchedPlayerDropTeamProgressAccessor
    {
        private static readonly BundleKey IdKey = "id";
        private static readonly BundleKey ItemIdKey = "itemId";

        private readonly Bundle _data;

        public static MatchedPlayerDropTeamCharacter Create(
            BlueprintId id, 
            ItemId itemId,
            int level,
            IEnumerable<(int, int)> perksProgression
        )
        {
            var character = new MatchedPlayerDropTeamCharacter(new Bundle());

            character._data[IdKey] = id;
            character._data[ItemIdKey] = itemId;
            // Level and perks go through the shared accessor, so they use the same keys as a
            // weapon's.
            character.SetProgressLevel(level);

            foreach (var (branch, branchLevel) in perksProgression)
                character.SetProgressPerkBranchLevel(branch, branchLevel);

            return character;
        }

        public static MatchedPlayerDropTeamCharacter Restore(Bundle data)
        {
            return new MatchedPlayerDropTeamCharacter(data);
        }

        private MatchedPlayerDropTeamCharacter(Bundle data)
        {
            _data = data;
        }

        public BlueprintId Id => _data[IdKey].AsBlueprintId();
        public ItemId ItemId => _data[ItemIdKey].AsItemId();

        public BundleSnapshot ToBundleSnapshot() => _data.CreateSnapshot();

        /// <summary>
        /// Implemented explicitly, so the raw bundle is reachable only through the accessor
        /// interface and its extension methods.
        /// </summary>
        Bundle IMatchedPlayerDropTeamProgressAccessor.Data => _data;
    }
}
