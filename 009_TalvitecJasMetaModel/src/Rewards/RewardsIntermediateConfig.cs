/*
 * Turns reward blueprints from the raw game config into an intermediate form and lets callers look
 * them up, count their entries, register new containers and append rewards. From parses each
 * Reward-tagged blueprint row by row: rows carrying a group id open a new group, every row is also
 * parsed as an entry of the current group, and the groups are written back as an indexed Groups
 * bundle. Parsed containers start with zero references; Contains adds a reference each time it
 * finds a container, registering sets one, and GetBlueprints returns only containers with at least
 * one. All id lookups ignore letter case.
 */
using System;
using System.Collections.Generic;
using Talvitec.Jas.Meta.Model.Config;
using Talvitec.Meta.Engine.Core.Commons;
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace Talvitec.Jas.Meta.Model.Rewards
{
    public class RewardsIntermediateConfig
    {
        /// <summary>
        /// Keyed by container id ignoring case, so ids that differ only in letter case name the
        /// same container.
        /// </summary>
        private readonly Dictionary<string, Holder> _rewardContainers;

        public RewardsIntermediateConfig()
        {
            _rewardContainers = new Dictionary<string, Holder>(StringComparer.InvariantCultureIgnoreCase);
        }

        private RewardsIntermediateConfig(Dictionary<string, Holder> rewardContainers)
        {
            _rewardContainers = rewardContainers;
        }

        /// <summary>
        /// Finding a container also increments its ReferencesCount, so this check decides whether
        /// GetBlueprints will emit it; calling it twice counts twice.
        /// </summary>
        public bool Contains(string rewardContainerId)
        {
            if (!_rewardContainers.TryGetValue(rewardContainerId, out Holder holder))
                return false;
            holder.ReferencesCount++;
            return true;
        }

        /// <summary>
        /// Sums the entry counts of all groups in the transformed data, returning 0 when the Groups
        /// key is absent, as for a freshly registered empty container. Groups without an Entries
        /// bundle add nothing. Throws when the id is unknown.
        /// </summary>
        public int GetRewardsCount(string rewardsContainerId)
        {
            if (!_rewardContainers.TryGetValue(rewardsContainerId, out Holder holder))
                throw new InvalidOperationException($"Rewards container {rewardsContainerId} not found");
            if (!BundleValueProviderCompanion.TryGetAsBundleSnapshot(holder.TransformedBlueprint.Data, Keys.Reward.IntermediateConfig.Groups, out BundleSnapshot groups))
                return 0;

            int count = 0;
            for (int i = 0; i < groups.EntriesCount; i++)
            {
                if(BundleValueProviderCompanion.TryGetAsBundleSnapshot(groups / i, Keys.Reward.IntermediateConfig.Group.Entries, out BundleSnapshot entries))
                    count+= entries.EntriesCount;
            }
            return count;
        }

        public void RegisterNewRewardsContainer(string rewardsContainerId)
        {
            // The duplicate check ignores case and also covers containers loaded by From.
            if (_rewardContainers.ContainsKey(rewardsContainerId))
                throw new InvalidOperationException($"Rewards container {rewardsContainerId} already exist in raw config");
            // A new container starts with empty data, the Reward tag and ReferencesCount 1, so
            // GetBlueprints emits it without any Contains call.
            _rewardContainers[rewardsContainerId] = new Holder(
                new Blueprint(
                    BlueprintId.ValueOf(rewardsContainerId),
                    BundleSnapshot.Empty,
                    new HashSet<Tag> {Keys.Reward.Tag}
                )
            ) {ReferencesCount = 1};
        }

        public void AddRewardToExistedContainer(string rewardsContainerId, RewardThingCategory thingCategory, string thingName)
        {
            if (!_rewardContainers.TryGetValue(rewardsContainerId, out Holder holder))
                throw new InvalidOperationException($"Rewards container {rewardsContainerId} not found");
            // Each call appends a new single-entry group rather than extending an existing group.
            holder.AddGroup(thingCategory, thingName);
        }

        public IEnumerable<Blueprint> GetBlueprints()
        {
            foreach (Holder holder in _rewardContainers.Values)
            {
                if(holder.ReferencesCount > 0)
                    yield return holder.TransformedBlueprint;
            }
        }

        /// <summary>
        /// Unlike GetBlueprints, lists every container id whatever its reference count.
        /// </summary>
        public IEnumerable<BlueprintId> AllIds
        {
            get
            {
                foreach (Holder holder in _rewardContainers.Values)
                    yield return holder.TransformedBlueprint.Id;
            }
        }

        /// <summary>
        /// Collects errors across all blueprints instead of stopping at the first bad one, and
        /// returns them all if any blueprint failed; holders built here start with ReferencesCount
        /// 0.
        /// </summary>
        public static Validated<RewardsIntermediateConfig, Error> From(GameConfig rawConfig)
        {
            List<Error> errors = null;
            Dictionary<string, Holder> transformedConfig = new Dictionary<string, Holder>(StringComparer.InvariantCultureIgnoreCase);
            #region transformConfig
            foreach (Blueprint containerDefinition in rawConfig.Blueprints.FindByTag(Keys.Reward.Tag))
            {
                if (!ToIntermediateFormat(containerDefinition).StripErrors(ref errors,
                    out Blueprint transformedContainer))
                    continue;
                // A later blueprint whose id matches an earlier one ignoring case replaces it.
                transformedConfig[transformedContainer.Id.Value] = new Holder(transformedContainer);
            }
            #endregion
            if (errors != null)
                return errors;
            return new RewardsIntermediateConfig(transformedConfig);
        }

        /// <summary>
        /// A group id on a row starts a new group and rows without one continue the previous group;
        /// every row, including the one defining a group, is also an entry. Example: rows (id A,
        /// volume 2, gold), (no id, gems), (id B, nothing) give group A with two entries and group
        /// B, volume 1, with one.
        /// </summary>
        private static Validated<Blueprint, Error> ToIntermediateFormat(Blueprint original)
        {
            List<Error> errors = null;
            Dictionary<string, Group> groups = new Dictionary<string, Group>(StringComparer.InvariantCultureIgnoreCase);
            Group lastGroup = null;
            #region intermediate format
            for (int i = 0; i < original.DataList.Count; i++)
            {
                BundleSnapshot row = original.DataList[i];
                #region definition
                // A malformed group definition stops this blueprint at once, returning the errors
                // gathered so far.
                if (!ParseGroupDefinition(original, row).StripErrors(ref errors,
                    out Maybe<Group> group))
                    return errors;
                if (group.TryGet(out Group newGroup))
                {
                    // A duplicate group id is recorded as an error but parsing goes on so later
                    // rows are still checked.
                    if (groups.ContainsKey(newGroup.Id))
                    {
                        errors ??= new List<Error>();
                        errors.Add(new Error(original.Source(), Keys.Reward.RawConfig.GroupId.Location(),
                            $"Duplicate value: {newGroup.Id}"));
                    }
                    lastGroup = newGroup;
                    groups[newGroup.Id] = lastGroup;
                }
                else
                {
                    // Only the first row must define a group; after it lastGroup is always set, so
                    // ParseEntry below never receives null.
                    if (i == 0)
                        return new Error(original.Source(), Keys.Reward.RawConfig.GroupId.Location(),
                            "Missed value in the fist line of blueprint");
                }
                #endregion
                #region data
                // Entry errors are collected without stopping the loop, so one pass reports every
                // bad row.
                if (ParseEntry(lastGroup, row).StripErrors(ref errors,
                    out BundleSnapshot entry))
                    lastGroup.Entries.Add(entry);
                #endregion
            }
            #endregion

            if (errors != null)
                return errors;
            // Groups are stored under consecutive integer keys from 0, in the order the dictionary
            // enumerates them.
            Bundle dataBundle = new Bundle();
            int index = 0;
            foreach (Group group in groups.Values)
            {
                dataBundle[index++] = group.ToBundle();
            }
            Bundle data = new Bundle
            {
                [Keys.Reward.IntermediateConfig.Groups] = dataBundle.CreateSnapshot()
            };
            // The result keeps the original id and a copy of its tags but replaces the row data
            // with the single Groups bundle.
            return new Blueprint(original.Id, data.CreateSnapshot(), new HashSet<Tag>(original.Tags));
        }

        /// <summary>
        /// Returns None for a continuation row without id, an error when a volume is given without
        /// an id, and otherwise a group whose volume defaults to 1 and must be at least 1.
        /// </summary>
        private static Validated<Maybe<Group>, Error> ParseGroupDefinition(Blueprint groupContainer, BundleSnapshot groupData)
        {
            List<Error> errors = null;
            Maybe<string> id = groupData.ValidatedStringOpt(groupContainer, Keys.Reward.RawConfig.GroupId).StripErrors(ref errors);
            Maybe<int> volume = groupData.ValidatedIntOpt(groupContainer, Keys.Reward.RawConfig.GroupVolume, min: 1).StripErrors(ref errors);
            if(errors != null)
                return errors;
            if (volume.HasValue && !id.HasValue)
                return new Error(groupContainer.Source(), Keys.Reward.RawConfig.GroupId.Location(),
                    $"Value required when {Keys.Reward.RawConfig.GroupVolume} specified");
            if (!id.TryGet(out string nonNullId))
                return Maybe<Group>.None;
            return Maybe<Group>.Some(
                new Group(
                    groupContainer,
                    nonNullId,
                    volume.GetOrElse(1)
                )
            );
        }

        /// <summary>
        /// Weight, cost and quantity default to 1 when absent and must be at least 1; cost is also
        /// capped at the group's Volume so the entry fits an unspent budget. The category is
        /// required.
        /// </summary>
        private static Validated<BundleSnapshot, Error> ParseEntry(Group group, BundleSnapshot bundle)
        {
            List<Error> errors = null;
            int weight = bundle.ValidatedIntOpt(group.Blueprint, Keys.Reward.RawConfig.EntryWeight, min: 1).StripErrors(ref errors).GetOrElse(1);
            int cost = bundle.ValidatedIntOpt(group.Blueprint, Keys.Reward.RawConfig.EntryCost, min:1, max: group.Volume).StripErrors(ref errors).GetOrElse(1);
            
            bool categoryValidationSucceed = bundle.ValidatedEnum<RewardThingCategory>(group.Blueprint, Keys.Reward.RawConfig.ThingCategory).StripErrors(ref errors, out RewardThingCategory thingCategory);
            int quantity = bundle.ValidatedIntOpt(group.Blueprint, Keys.Reward.RawConfig.ThingQuantity, min: 1).StripErrors(ref errors).GetOrElse(1);
            // Only Currency and FactionExp names are checked here, and only the errors of those
            // checks are kept; the other listed categories get no name check here.
            if (categoryValidationSucceed)
            {
                switch (thingCategory)
                {
                    case RewardThingCategory.CharacterUnlock:
                    case RewardThingCategory.WeaponUnlock:
                    case RewardThingCategory.GameModeUnlock:
                    case RewardThingCategory.DropTeamSlotUnlock:
                    case RewardThingCategory.Nothing:
                        break;
                    case RewardThingCategory.Currency:
                        bundle.ValidatedCurrency(group.Blueprint, Keys.Reward.RawConfig.ThingName).StripErrors(ref errors);
                        break;
                    case RewardThingCategory.FactionExp:
                        bundle.ValidatedFaction(group.Blueprint, Keys.Reward.RawConfig.ThingName).StripErrors(ref errors);
                        break;
                    default:
                        errors ??= new List<Error>();
                        errors.Add(new Error(group.Blueprint.Source(), Keys.Reward.RawConfig.ThingCategory.Location(), $"Unsupported value: {thingCategory.ToString()}"));
                        break;
                }
            }
            // Any error in this row drops the entry entirely.
            if (errors != null)
                return errors;
            Bundle thing = new Bundle
            {
                [Keys.Reward.IntermediateConfig.Thing.Category] = (int)thingCategory,
            };
            // Name and quantity are written only when the row has a name, so a nameless row stores
            // only its category.
            if (bundle.TryGet(Keys.Reward.RawConfig.ThingName, out BundleValue thingName))
            {
                thing[Keys.Reward.IntermediateConfig.Thing.Name] = thingName;
                thing[Keys.Reward.IntermediateConfig.Thing.Quantity] = quantity;
            }
            Bundle entry = new Bundle
            {
                [Keys.Reward.IntermediateConfig.Entry.Weight] = weight,
                [Keys.Reward.IntermediateConfig.Entry.Cost] = cost,
                [Keys.Reward.IntermediateConfig.Entry.Thing] = thing.CreateSnapshot()
            };
            return entry.CreateSnapshot();
        }


        /// <summary>
        /// Mutable builder for one group while rows are read; its Blueprint is the error source for
        /// that group's entries.
        /// </summary>
        private class Group
        {
            public readonly Blueprint Blueprint;
            public readonly string Id;
            public readonly int Volume;
            public readonly List<BundleSnapshot> Entries = new List<BundleSnapshot>();

            public Group(Blueprint blueprint, string id, int volume)
            {
                Blueprint = blueprint;
                Id = id;
                Volume = volume;
            }

            /// <summary>
            /// Entries keep row order under integer keys from 0, next to the group's Volume.
            /// </summary>
            public BundleSnapshot ToBundle()
            {
                Bundle entriesBundle = new Bundle();
                for (int i = 0; i < Entries.Count; i++)
                {
                    entriesBundle[i] = Entries[i];
                }
                return new Bundle
                {
                    [Keys.Reward.IntermediateConfig.Group.Volume] = Volume,
                    [Keys.Reward.IntermediateConfig.Group.Entries] = entriesBundle.CreateSnapshot()
                }.CreateSnapshot();
            }
        }

        /// <summary>
        /// Pairs a container's current blueprint with how many times it has been referenced;
        /// TransformedBlueprint is replaced whenever a group is added.
        /// </summary>
        private class Holder
        {
            public Blueprint TransformedBlueprint;
            public int ReferencesCount;

            public Holder(Blueprint transformedBlueprint)
            {
                TransformedBlueprint = transformedBlueprint;
            }

            /// <summary>
            /// Builds a group with one entry whose thing has only category and name, with no
            /// Volume, Weight, Cost or Quantity keys, and appends it at the index equal to the
            /// current group count, e.g. after groups 0 and 1 it goes to 2.
            /// </summary>
            public void AddGroup(RewardThingCategory thingCategory, string thingName)
            {
                BundleSnapshot thing = new Bundle
                {
                    [Keys.Reward.IntermediateConfig.Thing.Category] = (int) thingCategory,
                    [Keys.Reward.IntermediateConfig.Thing.Name] = thingName
                }.CreateSnapshot();
                BundleSnapshot  entry = new Bundle
                {
                    [Keys.Reward.IntermediateConfig.Entry.Thing] = thing
                }.CreateSnapshot();
                BundleSnapshot entries = new Bundle
                {
                    [0] = entry
                }.CreateSnapshot();

                BundleSnapshot group = new Bundle
                {
                    [Keys.Reward.IntermediateConfig.Group.Entries] = entries
                }.CreateSnapshot();

                // A container registered with empty data has no Groups key yet, so it starts from
                // an empty bundle.
                if (!BundleValueProviderCompanion.TryGetAsBundleSnapshot(TransformedBlueprint.Data, Keys.Reward.IntermediateConfig.Groups, out BundleSnapshot rawGroups))
                {
                    rawGroups = BundleSnapshot.Empty;
                }

                BundleSnapshot updatedRawGroups = new Bundle(rawGroups)
                {
                    [rawGroups.EntriesCount] = group
                }.CreateSnapshot();

                BundleSnapshot data = new Bundle
                {
                    [Keys.Reward.IntermediateConfig.Groups] = updatedRawGroups
                }.CreateSnapshot();

                // The blueprint is rebuilt with the same id and copied tags, and its data now
                // holds only the Groups key.
                TransformedBlueprint = new Blueprint(TransformedBlueprint.Id, data, new HashSet<Tag>(TransformedBlueprint.Tags));
            }
        }
    }
}
