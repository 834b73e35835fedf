/*
 * Validates raw game config into a quests config in two phases. First it parses every group and
 * quest blueprint and collects the failures. Only when all parse cleanly does it run cross-checks
 * between groups and quests, because those checks need the complete lists. A null error list means
 * "no errors so far"; it is created on the first error and returned in place of a config.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Talvitec.Jas.Meta.Model.Config;
using Talvitec.Jas.Meta.Model.Rewards;
using Talvitec.Meta.Engine.Core.Commons;
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace Talvitec.Jas.Meta.Model.Quests.Parsing
{
    public static class QuestsConfigFromRaw
    {
        public static Validated<QuestsConfig, Error> Parse(GameConfig rawGameConfig, RewardsIntermediateConfig rewardsConfig)
        {
            // Stays null until some error is recorded, so the null checks below mean success.
            List<Error> errors = null;

            var groupDescriptions = rawGameConfig.Blueprints.FindByTag(Keys.GroupDescriptionTag)
                .Select(GroupFromRaw.Parse)
                .StripErrors(ref errors)
                .ToList();

            var questDescriptions = rawGameConfig.Blueprints.FindByTag(Keys.QuestDescriptionTag)
                .Select(b => QuestFromRaw.Parse(b, rewardsConfig))
                .StripErrors(ref errors)
                .ToList();

            // Stops before the cross-checks, so those never run on a partial set of groups or
            // quests.
            if (errors != null)
            {
                return errors;
            }

            // Both checks run before the second return, so all cross-reference errors are reported
            // together.
            EnsureQuestsWithTagSpecifiedInGroupsExists(groupDescriptions, questDescriptions, ref errors);
            EnsureGroupsWithoutScheduleContainsQuestsWithTrigger(groupDescriptions, questDescriptions, ref errors);
            
            if (errors != null)
            {
                return errors;
            }

            return new QuestsConfig(groupDescriptions, questDescriptions);
        }

        /// <summary>
        /// Every bag must select at least one quest by its tag. Each bag that does not adds one
        /// error, pointing at the bag's quest-tag field in the group blueprint.
        /// </summary>
        private static void EnsureQuestsWithTagSpecifiedInGroupsExists(
            IReadOnlyCollection<QuestGroupDescription> groups, 
            IReadOnlyCollection<QuestDescription> quests, 
            ref List<Error> errors)
        {
            foreach (var group in groups)
            {
                foreach (var bag in group.Bags)
                {
                    if (!quests.Any(quest => quest.Tags.Contains(bag.AssociatedQuestsTag)))
                    {
                        errors ??= new List<Error>();
                        errors.Add(new Error($"Blueprint(id={group.Id})", ValidationHelpers.Location(Keys.Raw.Group.BagQuestsTag),
                            $"There are no quests with tag '{bag.AssociatedQuestsTag.Value}'"));
                    }
                }
            }
        }

        /// <summary>
        /// Groups without a schedule grant quests only through triggers, so each bag there needs at
        /// least one tagged quest with a grant trigger. Scheduled groups are skipped.
        /// </summary>
        private static void EnsureGroupsWithoutScheduleContainsQuestsWithTrigger(
            IReadOnlyCollection<QuestGroupDescription> groups, 
            IReadOnlyCollection<QuestDescription> quests,
            ref List<Error> errors)
        {
            foreach (var group in groups)
            {
                if (group.Schedule.HasValue)
                {
                    continue;
                }
                
                foreach (var bag in group.Bags)
                {
                    if (!quests.Where(quest => quest.Tags.Contains(bag.AssociatedQuestsTag)).Any(quest => quest.GrantTrigger.HasValue))
                    {
                        errors ??= new List<Error>();
                        errors.Add(new Error($"Blueprint(id={group.Id})", ValidationHelpers.Location(Keys.Raw.Group.BagQuestsTag),
                            $"There are no quests with grant trigger and tag '{bag.AssociatedQuestsTag.Value}'"));
                    }
                }
            }
        }
    }
}
