/*
 * Tracks one faction's experience and level, both stored in that faction's player item, against
 * the faction's level table, where an entry's index is used as its level. GrantExp adds capped
 * experience, then grants the rewards of every level it reaches and sends experience and level-up
 * analytics. It returns the levels gained so AccountProgression can grant account rewards.
 * DoReBalance brings the stored level and experience into line with a changed table. The remaining
 * methods work out progress fractions and missing experience for display.
 */
using System;
using System.Linq;
using Talvitec.Jas.Meta.Model.Analytics;
using Talvitec.Jas.Meta.Model.Rewards;
using Talvitec.Jas.Meta.Model.Utils;
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace Talvitec.Jas.Meta.Model.Progressions
{
    public class FactionProgression : BaseProgression
    {
        private static readonly BundleKey AnalyticsNewLevelKey = "new_level";
        private static readonly BundleKey AnalyticsRaisedLevelsKey = "raised_levels";
        private static readonly BundleKey AnalyticsFactionKey = "faction";
        private static readonly BundleKey AnalyticsNewExpKey = "value";
        private static readonly BundleKey AnalyticsRaisedExpKey = "raised_exp";
        private readonly Faction _faction;
        public readonly FactionProgressionDescription Description;

        public FactionProgression(
            Faction faction,
            FactionProgressionDescription description,
            Player player)
            : base(new LazyBundle(player.Items, Keys.AccountProgression.FactionProgressionItemId[faction]))
        {
            _faction = faction;
            Description = description;
        }

        public override int Level
        {
            get => BackedBundle.GetAsInt(Keys.AccountProgression.Player.Level, 0);
            protected set => BackedBundle[Keys.AccountProgression.Player.Level] = value;
        }

        /// <summary>
        /// Measures progress between the current level's threshold and the next one. Example:
        /// current entry 100, next 250, TotalExp 175 gives 75/150 = 0.5. At the last level
        /// GetNextOrMax returns the current entry, so diff is 0 and the result is 1.
        /// </summary>
        public float ProgressToNextLevel()
        {
            var next = GetNextLevelExp();
            var current = Description.Entries
                              .FirstOrDefault(entry => entry.Level == Level)
                              ?.Exp ??
                          0;

            var diff = next - current;
            if (diff == 0) return 1f;
            return Utils.Utils.Clamp((float) (TotalExp - current) / diff, 0f, 1f);
        }

        public int GetNextLevelExp()
        {
            return Description.GetNextOrMax(Level).Exp;
        }

        /// <summary>
        /// The experience of the last entry is used as the total needed for the whole table.
        /// </summary>
        public float TotalProgress()
        {
            var theEnd = Description.Entries[Description.Entries.Count - 1].Exp;
            return Utils.Utils.Clamp((float) TotalExp / theEnd, 0f, 1f);
        }

        public int TotalExp
        {
            get => BackedBundle.GetAsInt(Keys.AccountProgression.Player.Exp, 0);
            private set => BackedBundle[Keys.AccountProgression.Player.Exp] = value;
        }

        /// <summary>
        /// Levels past the table are clamped to its last entry. Example: thresholds [0,100,250] and
        /// TotalExp 120 give 130 for level 2 and also for level 5. An already reached level gives
        /// 0.
        /// </summary>
        public int ExpToLevel(int level)
        {
            var idx = Math.Min(level, Description.Entries.Count - 1);
            var expToReachLevel = Description.Entries[idx].Exp;
            return Math.Max(0, expToReachLevel - TotalExp);
        }

        public int GrantExp(
            int amount,
            Func<RewardSource, IRewardsGranter> rewardsGranterFactory,
            IMetaAnalytics analytics,
            IFactionGrantExpReason grantExpReason)
        {
            // Non-positive amounts, and a faction already at the maximum experience, return 0 and
            // send no analytics at all.
            if (amount <= 0) return 0;

            var maxExp = Description.Entries[Description.Entries.Count - 1].Exp;
            var prevTotalExp = TotalExp;
            if (prevTotalExp >= maxExp) return 0;

            // Experience is capped at the last threshold. Example: total 120 plus 300, with
            // thresholds [0,100,250,400], becomes 400.
            var newTotalExp = Math.Min(prevTotalExp + amount, maxExp);

            var currentLevel = Level;
            var grantedLevels = 0;

            // Levels are granted one after another from the next index, stopping at the first
            // threshold not reached. In the example above, level 1 reaches indices 2 and 3, so
            // grantedLevels is 2 and the sources are FactionLevelUp(faction, 3) and (faction, 4).
            for (var i = currentLevel + 1; i < Description.Entries.Count; i++)
            {
                var entry = Description.Entries[i];
                if (newTotalExp < entry.Exp) break;

                grantedLevels++;
                var rewardsGranter = rewardsGranterFactory(RewardSource.FactionLevelUp(_faction, i + 1));
                rewardsGranter.Grant(entry.Rewards);
            }

            TotalExp = newTotalExp;
            // The reported raise is the capped difference, 280 in the example, not the requested
            // 300.
            TrackFactionGrantExp(analytics, grantExpReason, newTotalExp, newTotalExp - prevTotalExp);
            Level = Level + grantedLevels;

            if (grantedLevels > 0)
            {
                TrackFactionLevelUp(analytics, Level, grantedLevels);
            }

            return grantedLevels;
        }

        private void TrackFactionGrantExp(IMetaAnalytics analytics, IFactionGrantExpReason reason, int newExp,
            int raisedExp)
        {
            var args = new Bundle();
            reason.FillAnalyticsEventAttrs(args);
            args[AnalyticsNewExpKey] = newExp;
            args[AnalyticsFactionKey] = _faction.Tag.Value;
            args[AnalyticsRaisedExpKey] = raisedExp;

            analytics.Track("exp_receive", args);
        }

        private void TrackFactionLevelUp(IMetaAnalytics analytics, int level, int raisedLevels)
        {
            var args = new Bundle
            {
                [AnalyticsNewLevelKey] = level,
                [AnalyticsFactionKey] = _faction.Tag.Value,
                [AnalyticsRaisedLevelsKey] = raisedLevels
            };

            analytics.Track("faction_level_up", args);
        }

        /// <summary>
        /// Returns the resulting level, which AccountProgression sums into the new account level.
        /// It grants rewards only when the level rises.
        /// </summary>
        public int DoReBalance(Func<RewardSource, IRewardsGranter> rewardsGranterFactory)
        {
            var currentLevel = Level;

            // When the table has shrunk below the stored level, the level is clamped to the last
            // index and experience is set to its threshold, with no rewards granted. Level is
            // written first so the LastViewedLevelUp range check uses the clamped level.
            if (currentLevel >= Description.Entries.Count)
            {
                var nextLevel = Description.Entries.Count - 1;

                Level = nextLevel;
                TotalExp = Description.Entries[nextLevel].Exp;
                if (LastViewedLevelUp > nextLevel) LastViewedLevelUp = nextLevel;

                return nextLevel;
            }

            var totalExp = TotalExp;

            var actualLevel = currentLevel;
            // Scans from the top for the highest threshold the stored experience meets. If none is
            // met, the stored level is kept.
            for (var i = Description.Entries.Count - 1; i >= 0; i--)
            {
                var entry = Description.Entries[i];
                if (totalExp >= entry.Exp)
                {
                    actualLevel = i;
                    break;
                }
            }

            // level UP case
            if (currentLevel < actualLevel)
            {
                Level = actualLevel;
                // At the last level, experience is set to exactly the final threshold, matching
                // the cap GrantExp uses.
                if (actualLevel == Description.Entries.Count - 1)
                    TotalExp = Description.Entries[actualLevel].Exp;

                for (var i = currentLevel + 1; i <= actualLevel; i++)
                {
                    var rewardsGranter = rewardsGranterFactory(RewardSource.FactionLevelUp(_faction, i + 1));
                    rewardsGranter.Grant(Description.Entries[i].Rewards);
                }

                return actualLevel;
            }

            // level down case
            if (currentLevel > actualLevel)
            {
                TotalExp = Description.Entries[currentLevel].Exp;
            }

            return currentLevel;
        }
    }
}
