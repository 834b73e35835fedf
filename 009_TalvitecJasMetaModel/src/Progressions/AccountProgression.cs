/*
 * Keeps the account-wide progression: one FactionProgression per faction, with the account level
 * taken as the sum of the faction levels. Experience always enters through a faction. GrantExp
 * lets the faction raise its own level and grant its rewards first. It then grants one
 * account-level reward for each faction level gained and reports a single account level-up event.
 * DoReBalance repeats this after the level tables change, and lowers the last viewed level-up when
 * the account level drops. State lives in player items through LazyBundle; this class stores
 * nothing of its own except LastViewedLevelUp.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Talvitec.Jas.Meta.Model.Analytics;
using Talvitec.Jas.Meta.Model.Rewards;
using Talvitec.Jas.Meta.Model.Utils;
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace Talvitec.Jas.Meta.Model.Progressions
{
    public class AccountProgression : BaseProgression
    {
        private static readonly BundleKey AnalyticsNewLevelKey = "new_level";
        private static readonly BundleKey AnalyticsRaisedLevelsKey = "raised_levels";
        public readonly AccountProgressionDescription Description;
        public readonly IReadOnlyDictionary<Faction, FactionProgression> Factions;

        /// <summary>
        /// The account state uses the account progression item, and each faction uses its own item.
        /// description.Factions must have an entry for every value in Faction.All, or the lookup in
        /// the loop fails.
        /// </summary>
        public AccountProgression(Player player, AccountProgressionDescription description) : base(
            new LazyBundle(player.Items, Keys.AccountProgression.AccountProgressionItemId))
        {
            Description = description;
            var factions = new Dictionary<Faction, FactionProgression>(Faction.All.Count);
            foreach (var faction in Faction.All)
                factions[faction] = new FactionProgression(faction, description.Factions[faction], player);

            Factions = factions;
        }

        public FactionProgression this[Faction faction] => Factions[faction];

        /// <summary>
        /// The level is derived, so it can't be written. An account with factions at levels 3 and 2
        /// is level 5.
        /// </summary>
        public override int Level
        {
            get => Factions.Values.Sum(f => f.Level);
            protected set => throw new NotImplementedException("Account level is calculated value");
        }

        /// <summary>
        /// The old account level is read before the faction changes, so the account reward indices
        /// follow it. Example: oldLevel 4 and the faction gains 2 levels, so Entries[5] and
        /// Entries[6] are granted with sources AccountLevelUp(6) and AccountLevelUp(7). When
        /// nothing is granted, no account event is sent.
        /// </summary>
        public void GrantExp(
            Faction faction,
            int amount,
            Func<RewardSource, IRewardsGranter> rewardsGranterFactory,
            IMetaAnalytics analytics,
            IFactionGrantExpReason grantExpReason)
        {
            var oldLevel = Level;
            var granted = Factions[faction].GrantExp(amount, rewardsGranterFactory, analytics, grantExpReason);

            for (var i = 1; i <= granted; i++)
            {
                var levelNumber = oldLevel + i;
                var rewardsGranter =
                    rewardsGranterFactory(RewardSource.AccountLevelUp(levelNumber + 1));
                rewardsGranter.Grant(Description.Entries[levelNumber].Rewards);
            }

            if (granted > 0)
            {
                // Level is read again here and not worked out by hand. It sums the stored faction
                // levels that the faction just updated.
                var newLevel = Level;
                TrackAccountLevelUp(analytics, newLevel, granted);
            }
        }

        /// <summary>
        /// Each faction DoReBalance returns that faction's resulting level, not a count of levels
        /// gained. So granted ends up as the new account level, and oldLevel is the level before
        /// the rebalance.
        /// </summary>
        public void DoReBalance(
            Func<RewardSource, IRewardsGranter> rewardsGranterFactory)
        {
            var oldLevel = Level;
            var granted = 0;

            foreach (var f in Factions.Values) granted += f.DoReBalance(rewardsGranterFactory);

            if (granted < oldLevel)
                // we reduced account level
                if (LastViewedLevelUp > granted)
                    LastViewedLevelUp = granted;

            // Account rewards are granted only for levels above the old account level. Example: 5
            // becoming 7 grants Entries[6] and Entries[7]. A drop grants and takes back nothing.
            if (granted > oldLevel)
            {
                for (var i = oldLevel + 1; i <= granted; i++)
                {
                    var rewardsGranter =
                        rewardsGranterFactory(RewardSource.AccountLevelUp(i + 1));
                    rewardsGranter.Grant(Description.Entries[i].Rewards);
                }
            }
        }

        private void TrackAccountLevelUp(IMetaAnalytics analytics, int level, int raisedLevels)
        {
            var args = new Bundle
            {
                [AnalyticsNewLevelKey] = level,
                [AnalyticsRaisedLevelsKey] = raisedLevels,
            };

            analytics.Track("account_level_up", args);
        }
    }
}
