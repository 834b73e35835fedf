/*
 * Tracks a player's league standing in a per-player item whose bundle stores the current division
 * id, the highest division reached, marks inside the current division and total marks. Create
 * finds or makes that item, and ApplyMarks recomputes all four values from the new total. Rising
 * above the highest division reached grants each passed division's rewards, and since that maximum
 * never drops, a division's rewards are granted once. Leagues count as enabled only when the game
 * config carries a leagues config, and the player is fetched through a delegate on each use.
 */
using System;
using System.Linq;
using Talvitec.Jas.Meta.Model.Analytics;
using Talvitec.Jas.Meta.Model.Config;
using Talvitec.Jas.Meta.Model.Rewards;
using Talvitec.Meta.Engine.Core.Commons;
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace Talvitec.Jas.Meta.Model.Leagues
{
    public sealed partial class LeaguesPlayerTrait
    {
        /// <summary>
        /// Snapshot of the player's standing: current and highest division, marks inside the
        /// current division and total league marks.
        /// </summary>
        public sealed class PlayerDivision
        {
            public readonly LeaguesDivision Division;
            public readonly LeaguesDivision MaxDivision;
            public readonly int DivisionMarks;
            public readonly int LeaguesMarks;

            public PlayerDivision(LeaguesDivision division, LeaguesDivision maxDivision, int divisionMarks, int leaguesMarks)
            {
                Division = division;
                MaxDivision = maxDivision;
                DivisionMarks = divisionMarks;
                LeaguesMarks = leaguesMarks;
            }
        }

        private static readonly ItemId BackboneItemId = ItemId.ValueOf("leagues");
        private static readonly BundleKey PlayerDivisionKey = "division";
        /// <summary>
        /// Highest division reached, kept apart from the current one so that falling back and
        /// climbing again does not repeat rewards.
        /// </summary>
        private static readonly BundleKey PlayerMaxDivisionKey = "_max_division";
        private static readonly BundleKey PlayerDivisionMarksKey = "division_marks";
        private static readonly BundleKey PlayerMarksCountKey = "marks";

        private readonly Func<JasPlayer> _player;
        private readonly Maybe<Item> _backbone;
        private readonly Maybe<LeaguesConfig> _config;

        /// <summary>
        /// Reuses the stored item if present; in read-only mode a missing item is left absent
        /// instead of created; otherwise a new item is created under the leagues id.
        /// </summary>
        public static LeaguesPlayerTrait Create(Player player, JasGameConfig config, Func<JasPlayer> jasPlayer, bool @readonly)
        {
            var availableLeagues = config.Leagues;
            if (player.Items.FindById(BackboneItemId).TryGet(out var backboneItem))
            {
                return new LeaguesPlayerTrait(Maybe.Some(backboneItem), availableLeagues, jasPlayer);
            }

            if (@readonly)
            {
                return new LeaguesPlayerTrait(Maybe<Item>.None, availableLeagues, jasPlayer);
            }

            backboneItem = player.Items.New(BackboneItemId.AsString());
            return new LeaguesPlayerTrait(Maybe.Some(backboneItem), availableLeagues, jasPlayer);
        }

        private LeaguesPlayerTrait(Maybe<Item> backbone, Maybe<LeaguesConfig> config, Func<JasPlayer> player)
        {
            _config = config;
            _player = player;
            _backbone = backbone;
        }

        /// <summary>
        /// Depends only on the config, not on whether a backing item exists.
        /// </summary>
        public bool IsEnabled => _config.HasValue;

        /// <summary>
        /// Recomputed on every access, not cached.
        /// </summary>
        public Maybe<PlayerDivision> Division => GetPlayerDivision();

        /// <summary>
        /// Returns false if leagues are off, the player already has a division, or the highest
        /// faction level is below the unlock level; otherwise places the player at 1 total mark and
        /// returns true.
        /// </summary>
        public bool Unlock()
        {
            if (!IsEnabled)
            {
                return false;
            }

            if (Division.HasValue)
            {
                return false;
            }

            EnsureThatLeaguesAreEnabled(out var config);
            // Enumerable.Max throws on an empty sequence, so at least one faction progression must
            // exist here.
            var maxWarriorLevel = _player().AccountProgression.Factions.Values.Max(faction => faction.Level);
            if (maxWarriorLevel < config.UnlockFactionLevel)
            {
                return false;
            }

            ApplyMarks(1);
            return true;
        }

        /// <summary>
        /// New total = current total + delta, then clamped to [1, MaxMarksCount]. With 10 marks,
        /// applying -15 gives -5, which becomes 1; with a cap of 12, applying +5 gives 15, which
        /// becomes 12. A delta of 0 changes nothing.
        /// </summary>
        public void ApplyMarks(int marksToApply)
        {
            EnsureThatLeaguesAreEnabled(out var config);
            if (marksToApply == 0)
            {
                return;
            }

            var marksCount = marksToApply;
            var playerMaxDivision = Maybe.None<LeaguesDivision>();
            if (GetPlayerDivision().TryGet(out var playerDivisionContainer))
            {
                marksCount = playerDivisionContainer.LeaguesMarks + marksToApply;
                playerMaxDivision = Maybe.Some(playerDivisionContainer.MaxDivision);
            }

            if (marksCount <= 0)
            {
                marksCount = 1;
            }

            if (marksCount > config.MaxMarksCount)
            {
                marksCount = config.MaxMarksCount;
            }

            var backbone = GetBackbone();

            // Without a prior standing, the highest division reached starts as the new one, so the
            // first placement grants no rewards.
            var playerDivisionNext = config.GetDivisionByMarksCount(marksCount);
            var divisionMarks = marksCount - playerDivisionNext.MarksRange.Left.Get() + 1;
            var playerDivisionPrev = playerMaxDivision.GetOrElse(playerDivisionNext);
            // Rewards are granted only when the new division is above the stored maximum. Moving
            // from max index 2 to index 4 grants divisions 3 and 4, and the maximum becomes index
            // 4.
            if (playerDivisionPrev.DivisionIndex < playerDivisionNext.DivisionIndex)
            {
                ClaimRewards(config, playerDivisionPrev, playerDivisionNext);
                playerDivisionPrev = playerDivisionNext;
            }

            backbone[PlayerDivisionKey] = playerDivisionNext.DivisionId.Value;
            backbone[PlayerMaxDivisionKey] = playerDivisionPrev.DivisionId.Value;
            backbone[PlayerDivisionMarksKey] = divisionMarks;
            backbone[PlayerMarksCountKey] = marksCount;
        }

        /// <summary>
        /// Walks indexes strictly above from up to and including to, granting each division's
        /// rewards in ascending order.
        /// </summary>
        private void ClaimRewards(LeaguesConfig config, LeaguesDivision from, LeaguesDivision to)
        {
            for (var div = from.DivisionIndex + 1; div <= to.DivisionIndex; div++)
            {
                var division = config.GetDivisionByIndex(div);
                ClaimRewards(division);
            }
        }

        private void ClaimRewards(LeaguesDivision division)
        {
            var rewards = division.RewardsContainer;
            var granter = new DefaultRewardsGranter(_player(), LeaguesGrantRewardReason.Create(division), RewardSource.LeagueDivision(division));
            granter.Grant(rewards);
        }

        private static void ThrowLeaguesAreNotAllowed()
        {
            throw new InvalidOperationException("Leagues are disabled");
        }
    }
}
