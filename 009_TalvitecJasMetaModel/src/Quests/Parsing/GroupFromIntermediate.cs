/*
 * Converts a parsed quest-group blueprint into a QuestGroupDescription. Transform reads the id and
 * re-roll count directly, and leaves the schedule and the bag list to GetSchedule and GetBags,
 * which read nested bundles from the blueprint data. The schedule is optional and becomes
 * Maybe.None when its key is absent. Each entry of the bags bundle becomes one BagDescription, in
 * entry order.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using Talvitec.Jas.Meta.Model.Quests.Schedule;
using Talvitec.Jas.Meta.Model.Utils;
using Talvitec.Meta.Engine.Commons;
using Talvitec.Meta.Engine.Core.Commons;
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace Talvitec.Jas.Meta.Model.Quests.Parsing
{
    internal static class GroupFromIntermediate
    {
        [MustUseReturnValue]
        internal static QuestGroupDescription Transform(Blueprint blueprint)
        {
            return new QuestGroupDescription(
                blueprint.Id.Value,
                GetSchedule(blueprint),
                blueprint.FindAsInt(Keys.Intermediate.Group.ReRolls),
                GetBags(blueprint)
            );
        }

        [MustUseReturnValue]
        private static Maybe<ISchedule> GetSchedule(Blueprint blueprint)
        {
            if (!blueprint.Data.TryGetAsBundleSnapshot(Keys.Intermediate.Group.Schedule, out var scheduleBundle))
            {
                return Maybe<ISchedule>.None;
            }

            var periodKey = Keys.Intermediate.Group.ScheduleKeys.Period;
            var periodValue = scheduleBundle[periodKey];
            // A period that reads as a TimeSpan gives a relative schedule; the value is read as an
            // integer calendar period id only when that fails.
            if (periodValue.TryGetAsTimeSpan(out var timeSpan))
            {
                return Maybe<ISchedule>.Some(new RelativePeriodSchedule(timeSpan));
            }
            if (periodValue.TryGetAsInt(out var calendarPeriodId))
            {
                // The integer is cast straight to CalendarPeriod, and CalendarPeriodSchedule
                // throws when computing times for any value other than Daily, Weekly or Monthly.
                return Maybe<ISchedule>.Some(new CalendarPeriodSchedule((CalendarPeriod)calendarPeriodId));
            }

            // A period value of any other type stops the whole transform, and the message names
            // the key and the value's underlying type.
            throw new System.InvalidOperationException($"Unexpected type under key {periodKey}: {periodValue.UnderlyingType}");
        }

        [MustUseReturnValue]
        private static IReadOnlyList<QuestGroupDescription.BagDescription> GetBags(Blueprint blueprint)
        {
            // Unlike the schedule, the bags entry is read through the indexer with no presence
            // check first.
            var bagsSnapshot = blueprint.Data[Keys.Intermediate.Group.Bags].AsBundleSnapshot();
            var bags = new List<QuestGroupDescription.BagDescription>(bagsSnapshot.EntriesCount);
            for (var i = 0; i < bagsSnapshot.EntriesCount; i++)
            {
                // The division operator yields the i-th entry as a nested bundle, so the bags keep
                // the order of the entries.
                var bagBundle = bagsSnapshot / i;
                bags.Add(GetBag(bagBundle));
            }
            return bags;
        }
        
        [MustUseReturnValue]
        private static QuestGroupDescription.BagDescription GetBag(BundleSnapshot bundle)
        {
            return new QuestGroupDescription.BagDescription(
                bundle[Keys.Intermediate.Group.Bag.Capacity].AsInt(),
                bundle[Keys.Intermediate.Group.Bag.QuestsTag].AsTag()
            );
        }
    }
}
