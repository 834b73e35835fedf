/*
 * Builds a RewardsContainer from a reward blueprint's intermediate config. The groups bundle holds
 * groups under integer keys 0 to count minus one, and each group holds entries the same way. A
 * missing volume, weight or cost defaults to 1. Each entry's thing is decoded by its category into
 * one reward type. Any exception along the way, including a missing key or bad parse, is wrapped
 * in a FormatException that names the blueprint id.
 */
using System;
using System.Collections.Generic;
using Talvitec.Jas.Meta.Model.Utils;
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace Talvitec.Jas.Meta.Model.Rewards {
    static class ToModelConverter {
        public static RewardsContainer ToModel(Blueprint blueprint) {
            try {
                BundleSnapshot groupsBundle = blueprint/Keys.Reward.IntermediateConfig.Groups;
                List<RewardsGroup> groups = new List<RewardsGroup>(groupsBundle.EntriesCount);
                // Reads keys 0 to EntriesCount minus one in order, so the groups must sit under
                // contiguous integer keys.
                for (int i = 0; i < groupsBundle.EntriesCount; i++) {
                    BundleSnapshot groupBundle = groupsBundle/(BundleKey)i;
                    groups.Add(ToGroupModel(groupBundle));
                }

                // The container takes the blueprint id's value as its own id.
                return new RewardsContainer(blueprint.Id.Value, groups);
            } catch (Exception e) {
                throw new FormatException($"Blueprint {blueprint.Id} is not valid rewards container", e);
            }
        }

        static RewardsGroup ToGroupModel(BundleSnapshot groupBundle) {
            // Defaults to 1 when the group sets no volume.
            int volume = groupBundle.GetAsInt(Keys.Reward.IntermediateConfig.Group.Volume, 1);

            BundleSnapshot entriesBundle = groupBundle/Keys.Reward.IntermediateConfig.Group.Entries;
            List<RewardsGroup.Entry> entries = new List<RewardsGroup.Entry>(entriesBundle.EntriesCount);
            // Entries use the same contiguous integer-key layout as groups.
            for (int j = 0; j < entriesBundle.EntriesCount; j++) {
                BundleSnapshot entryBundle = entriesBundle/(BundleKey)j;
                entries.Add(ToEntryModel(entryBundle));
            }

            return new RewardsGroup(volume, entries);
        }

        static RewardsGroup.Entry ToEntryModel(BundleSnapshot entryBundle) {
            // Weight and cost each default to 1 when absent.
            int weight = entryBundle.GetAsInt(Keys.Reward.IntermediateConfig.Entry.Weight, 1);
            int cost = entryBundle.GetAsInt(Keys.Reward.IntermediateConfig.Entry.Cost, 1);

            IRewardThing rewardThing = ToThingModel(entryBundle/Keys.Reward.IntermediateConfig.Entry.Thing);

            return new RewardsGroup.Entry(weight, cost, rewardThing);
        }

        static IRewardThing ToThingModel(BundleSnapshot bundle) {
            // The category decides how the shared Name and Quantity fields are read below.
            RewardThingCategory type = bundle[Keys.Reward.IntermediateConfig.Thing.Category].AsEnum<RewardThingCategory>();
            switch (type) {
                case RewardThingCategory.Currency:
                    Currency currency = bundle[Keys.Reward.IntermediateConfig.Thing.Name].AsCurrency();
                    int amount = bundle[Keys.Reward.IntermediateConfig.Thing.Quantity].AsInt();
                    return new RewardThingCurrency(currency, amount);
                case RewardThingCategory.FactionExp:
                    Faction faction = bundle[Keys.Reward.IntermediateConfig.Thing.Name].AsFaction();
                    // Reuses the amount variable declared in the currency case, which is legal
                    // because all cases share one switch scope.
                    amount = bundle[Keys.Reward.IntermediateConfig.Thing.Quantity].AsInt();
                    return new RewardThingFactionExp(faction, amount);
                case RewardThingCategory.CharacterUnlock:
                    BlueprintId characterId = BlueprintId.ValueOf(bundle[Keys.Reward.IntermediateConfig.Thing.Name].AsString());
                    return new RewardThingCharacterUnlock(characterId);
                case RewardThingCategory.WeaponUnlock:
                    BlueprintId weaponId = BlueprintId.ValueOf(bundle[Keys.Reward.IntermediateConfig.Thing.Name].AsString());
                    return new RewardThingWeaponUnlock(weaponId);
                case RewardThingCategory.GameModeUnlock:
                    GameMode gameMode = GameMode.Parse(bundle[Keys.Reward.IntermediateConfig.Thing.Name].AsString());
                    return new RewardThingGameModeUnlock(gameMode);
                case RewardThingCategory.DropTeamSlotUnlock:
                    // The name has the form faction, underscore, slot index: a name ending in "_2"
                    // gives slot 2. A name with no underscore makes split[1] throw, and parts
                    // after the second are ignored.
                    string[] split = bundle[Keys.Reward.IntermediateConfig.Thing.Name].AsString().Split('_');
                    faction = Faction.ValueOf(split[0]);
                    int index = int.Parse(split[1]);
                    return new RewardThingDropTeamSlotUnlock(faction, index);
                case RewardThingCategory.Nothing:
                    return RewardThingNothing.Instance;
                default:
                    // Reports the category as its number, and the outer catch wraps this in a
                    // FormatException.
                    throw new ArgumentException("Unsupported thing category: " + (int)type);
            }
        }
    }
}
