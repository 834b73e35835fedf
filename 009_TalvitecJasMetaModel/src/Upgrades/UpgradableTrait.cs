/*
 * Tracks and applies level upgrades of one item, keeping its state in an upgrade-history bundle
 * stored on the item. The history maps each reached level to the perk branch chosen for it, or to
 * a not-selected marker. The item's level, each branch's perk level and the branch per level are
 * all derived from this bundle. GetActualValue resolves an attribute by looking at chosen perks
 * first, then at level entries from the current level down, then at the blueprint.
 * UpgradeToNextLevel validates the branch choice, withdraws the price, records the history entry
 * and sends an analytics event, in that order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Talvitec.Meta.Engine.Commons;
using Talvitec.Meta.Engine.Core.Commons;
using Talvitec.Meta.Engine.Core.Engine.Model;
using Talvitec.Jas.Meta.Model.Analytics;
using Talvitec.Jas.Meta.Model.Wallets;
using Talvitec.Jas.Meta.Model.Weapons;
using Talvitec.Jas.Meta.Model.Progressions;
using Talvitec.Jas.Meta.Model.Utils;
using Talvitec.Jas.Meta.Model.Characters;
using Character = Talvitec.Jas.Meta.Model.Characters.Character;

namespace Talvitec.Jas.Meta.Model.Upgrades
{
    public sealed class UpgradableTrait : MetaModelBase
    {
        /// <summary>
        /// This is the item key under which the upgrade history bundle is stored; every read and
        /// write here goes through it.
        /// </summary>
        private static readonly BundleKey HistoryKey = BundleKey.ValueOf("upd_hist");

        private readonly Item _item;

        public readonly UpgradableItemDescription Description;

        public UpgradableTrait(Item item, UpgradableItemDescription description, bool @readonly) : base(@readonly)
        {
            _item = item;
            Description = description;
        }

        public bool IsMaxLevelReached => Level >= Description.MaxLevel;

        /// <summary>
        /// The level is the first level plus one for each history entry. With three recorded
        /// upgrades, Level is FirstLevel + 3.
        /// </summary>
        public int Level
        {
            get
            {
                if (_item.TryGetAsBundle(HistoryKey, out var bundle))
                    return bundle.Size + UpgradableItemDefinitions.Item.FirstLevel;
                return UpgradableItemDefinitions.Item.FirstLevel;
            }
        }

        /// <summary>
        /// The first match wins. Perk progressions are searched in list order, each from its
        /// highest reached perk entry downward. Then level entries are searched from the current
        /// level down to just above FirstLevel. The blueprint data is the last fallback.
        /// </summary>
        public Maybe<BundleValue> GetActualValue(BundleKey attribute)
        {
            foreach (var perksProgression in Description.PerksProgressions)
            {
                var entryStartFromHighest = GetPerkLevel(perksProgression.Branch);

                // GetPerkLevel is a count of chosen upgrades, so it also bounds the usable entry
                // indices. A branch chosen twice searches entries 1 and 0.
                for (var e = entryStartFromHighest - 1; e >= 0; e--)
                {
                    var entry = perksProgression.Entries[e];
                    if (entry.Modifications.TryGet(attribute, out var v))
                        return Maybe.Some(v);
                }
            }

            // The loop stops before FirstLevel, so the first level's entry, if any, is never
            // consulted.
            for (var level = Level; level > UpgradableItemDefinitions.Item.FirstLevel; level--)
            {
                var entryOpt = Description.FindLevelEntry(level);

                if (entryOpt.FlatMap(entry => entry.Modifications.Find(attribute)).TryGet(out var v))
                    return Maybe.Some(v);
            }

            if (_item.Blueprint.TryGet(out var blueprint))
                return blueprint.Data.Find(attribute);

            return Maybe.None<BundleValue>();
        }

        /// <summary>
        /// Maps each branch number to its perk level. Branches never chosen are left out, and an
        /// item with no history gets an empty dictionary.
        /// </summary>
        public IReadOnlyDictionary<int, int> GetPerksLevels()
        {
            if (!_item.TryGetAsBundle(HistoryKey, out var bundle))
                return DictionaryUtils.Empty<int,int>();

            Dictionary<int, int> perksLevels = default;
            for (var branch = UpgradableItemDefinitions.PerkProgression.StartPerkBranchNumber;
                branch <= Description.PerksProgressions.Count;
                branch++)
            {
                var selectedLevel = GetPerkLevel(branch);
                if (selectedLevel == 0)
                    continue;

                (perksLevels ??= new Dictionary<int, int>()).Add(branch, selectedLevel);
            }

            return (IReadOnlyDictionary<int, int>) perksLevels ?? DictionaryUtils.Empty<int,int>();
        }

        /// <summary>
        /// Counts the history entries whose stored value equals the branch. Picking branch 2 at
        /// three levels gives perk level 3. The branch must lie between StartPerkBranchNumber and
        /// the number of perk progressions.
        /// </summary>
        public int GetPerkLevel(int perkBranch)
        {
            Ensure.That(
                    perkBranch >= UpgradableItemDefinitions.PerkProgression.StartPerkBranchNumber
                    && perkBranch <= Description.PerksProgressions.Count,
                    $"Perk branch should be in range [" +
                    $"{UpgradableItemDefinitions.PerkProgression.StartPerkBranchNumber}," +
                    $"{Description.PerksProgressions.Count}]," +
                    $"but {perkBranch} specified");

            if (_item.TryGetAsBundle(HistoryKey, out var bundle))
                return bundle.Count(kv => kv.Value.AsInt() == perkBranch);

            return 0;
        }

        /// <summary>
        /// Returns None for the first level, for levels not reached yet, and for levels recorded
        /// without a branch.
        /// </summary>
        public Maybe<int> GetUpgradeBranch(int level)
        {
            Ensure.That(level <= Description.MaxLevel, $"Level should be less then max level.");

            if (level == UpgradableItemDefinitions.Item.FirstLevel)
                return Maybe.None<int>();
            if (level > Level)
                return Maybe.None<int>();

            // Unlike the other readers, this call creates and attaches an empty history bundle
            // when the item has none.
            var upgradesHistory = GetUpgradesHistory();

            var rawBranch = upgradesHistory.Find(level);

            var parsed = rawBranch.Map(value => value.AsInt());

            return parsed.FlatMap(branch =>
                branch == UpgradableItemDefinitions.Item.BranchNotSelected
                    ? Maybe.None<int>()
                    : Maybe.Some(branch));
        }

        /// <summary>
        /// Throws a MetaEngineException when the item is at max level or has no next entry. It also
        /// throws when a branch is given but the level has no perks, or when no branch is given
        /// while the perk level has several branches. A given branch outside the allowed range
        /// throws as well. All checks run before any state changes.
        /// </summary>
        public void UpgradeToNextLevel(Maybe<int> selectedBranchOpt, JasWallet wallet, IMetaAnalytics analytics)
        {
            if (IsMaxLevelReached)
            {
                throw new MetaEngineException(
                    $"Can't upgrade item. Max level already reached (" +
                    $"item_id={_item.Id}," +
                    $"blueprint_id=" + _item.Blueprint.Map(b => $"Some({b.Id})").GetOrElse("None()") + ")");
            }

            if (!Description.FindNextLevelEntries(this, out var levelEntry))
            {
                throw new MetaEngineException(
                    $"Can't upgrade item. Next level not found (" +
                    $"item_id={_item.Id}," +
                    $"blueprint_id=" + _item.Blueprint.Map(b => $"Some({b.Id})").GetOrElse("None()") + ")");
            }

            // Only perk levels accept a branch choice.
            var levelWithPerks = levelEntry.Kind == UpgradeKind.Perk;

            var branchSpecified = selectedBranchOpt.TryGet(out var selectedBranch);

            // Если выбор перка запрещен для этого перехода в новый левел
            if (branchSpecified && (Description.PerksProgressions.Count == 0 || !levelWithPerks))
            {
                throw new MetaEngineException(
                    $"Can't upgrade item. Perk branch specified but not found (" +
                    $"item_id={_item.Id}," +
                    $"blueprint_id=" + _item.Blueprint.Map(b => $"Some({b.Id})").GetOrElse("None()") + $",resolved_branch=(none),selected_branch={selectedBranch})");
            }

            // Если выбор перка есть в этом уровне - то надо выбрать
            if (levelWithPerks && Description.PerksProgressions.Count > 1 && !branchSpecified)
            {
                throw new MetaEngineException(
                    $"Can't upgrade item. Choice is required but selected nothing (" +
                    $"item_id={_item.Id}," +
                    $"blueprint_id=" + _item.Blueprint.Map(b => $"Some({b.Id})").GetOrElse("None()") + ")");
            }

            // Если выбрали перк - то индекс должен быть больше нуля, и меньше числа слотов перков
            if (levelWithPerks && branchSpecified)
            {
                if (selectedBranch < UpgradableItemDefinitions.PerkProgression.StartLevel ||
                    selectedBranch > Description.PerksProgressions.Count)
                {
                    throw new MetaEngineException(
                        $"Can't upgrade item. Selected branch is not in range (" +
                        $"item_id={_item.Id}," +
                        $"blueprint_id=" + _item.Blueprint.Map(b => $"Some({b.Id})").GetOrElse("None()") + "," +
                        $"min_branch_number={UpgradableItemDefinitions.PerkProgression.StartLevel}," +
                        $"max_branch_number={Description.PerksProgressions.Count})");
                }
            }

            // Если было указано только одна ветка - то не надо было указывать ее индекс при этом
            // Если есть только одна ветка - то ее индекс неявный - единица.
            if (levelWithPerks && !branchSpecified && Description.PerksProgressions.Count == 1)
            {
                // With exactly one branch, a perk upgrade records branch 1 even though the caller
                // passed none.
                selectedBranchOpt = Maybe.Some(1);
            }

            UpgradeToNextLevel(levelEntry, selectedBranchOpt, wallet, analytics);
        }

        /// <summary>
        /// The withdrawal comes first, so if Withdraw throws, no history entry is recorded and no
        /// event is sent.
        /// </summary>
        private void UpgradeToNextLevel(UpgradableItemDescription.Entry levelEntry, Maybe<int> perkBranchOpt, JasWallet wallet, IMetaAnalytics analytics)
        {
            wallet.Withdraw(levelEntry.Price, CurrencyMoveReason.UpgradeItem(_item, levelEntry.Level, perkBranchOpt, Maybe<int>.None));

            var upgradesHistory = GetUpgradesHistory();

            // Writing at the entry's level adds one history entry, which raises Level by one.
            if (perkBranchOpt.TryGet(out var perkBranch))
                upgradesHistory[levelEntry.Level] = perkBranch;
            else
                upgradesHistory[levelEntry.Level] = UpgradableItemDefinitions.Item.BranchNotSelected;

            TrackUpgradeEvent(analytics, levelEntry.Level, perkBranchOpt: perkBranchOpt);
        }

        /// <summary>
        /// Returns the live bundle stored on the item, creating and attaching an empty one first if
        /// needed, so writes to the result persist on the item.
        /// </summary>
        private Bundle GetUpgradesHistory()
        {
            if (!_item.TryGetAsBundle(HistoryKey, out var upgradesHistory))
            {
                upgradesHistory = new Bundle();
                _item[HistoryKey] = upgradesHistory;
            }

            return upgradesHistory;
        }

        private static readonly BundleKey AnalyticsUpgradeNewLevelKey = "new_level";
        private static readonly BundleKey AnalyticsUpgradeOptionKey = "upgrade_option";

        /// <summary>
        /// The event carries the unit name and the new level, plus the upgrade option only when a
        /// branch was recorded.
        /// </summary>
        private void TrackUpgradeEvent(IMetaAnalytics analytics, int level, Maybe<int> perkBranchOpt)
        {
            var (upgradeAnalyticsEventName, unitNameAnalyticsBundleKey) = GetUpgradeEventAndUnitNames();

            var bundle = new Bundle
            {
                [unitNameAnalyticsBundleKey] = _item.Blueprint.Get().Id.Value,
                [AnalyticsUpgradeNewLevelKey] = level,
            };

            if (perkBranchOpt.TryGet(out var perkBranch))
                bundle[AnalyticsUpgradeOptionKey] = perkBranch;

            analytics.Track(upgradeAnalyticsEventName, bundle);
        }

        /// <summary>
        /// The weapon tag is checked first, so an item tagged as both weapon and character is
        /// reported as a weapon. An item with neither tag throws.
        /// </summary>
        private (string, string) GetUpgradeEventAndUnitNames()
        {
            if (_item.Tags.Contains(Weapon.Tag))
                return ("upgrade_weapon", "weapon_name");

            if (_item.Tags.Contains(Character.Tag))
                return ("upgrade_mech", "mech_name");

            throw new InvalidOperationException($"Error on upgrade item (item_id={_item.Id.AsInt()})");
        }
    }
}
