/*
 * Writes a QuestGroupDescription back out as an intermediate blueprint made of nested bundles. The
 * bag list is written every time; the schedule and the re-roll count are written only when the
 * description holds a value for them. Each nested bundle is frozen into a snapshot before it is
 * stored in its parent.
 */
using System;
using System.Collections.Generic;
using Talvitec.Jas.Meta.Model.Quests.Schedule;
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace Talvitec.Jas.Meta.Model.Quests.Parsing
{
    internal static class GroupToIntermediate
    {
        /// <summary>
        /// The inverse of GroupFromIntermediate: one blueprint tagged as a quest group, with the
        /// schedule and re-roll count written only when the group has them.
        /// </summary>
        internal static Blueprint Transform(QuestGroupDescription group)
        {
            var bundle = new Bundle
            {
                [Keys.Intermediate.Group.Bags] = BagsListToBundle(group.Bags)
            };
            if (group.Schedule.TryGet(out var schedule))
            {
                // The schedule goes into its own sub-bundle under the "period" key. Only the
                // stored value's type separates a relative schedule from a calendar one.
                bundle[Keys.Intermediate.Group.Schedule] = ScheduleToBundle(schedule);
            }
            if (group.MaxReRolls.TryGet(out var maxReRolls))
            {
                bundle[Keys.Intermediate.Group.ReRolls] = maxReRolls;
            }

            return new Blueprint(BlueprintId.ValueOf(group.Id), bundle.CreateSnapshot(),
                new HashSet<Tag> { Keys.GroupDescriptionTag });
        }

        /// <summary>
        /// Any ISchedule other than the two known types throws. A new schedule type therefore needs
        /// a case here before groups that use it can be written out.
        /// </summary>
        private static BundleSnapshot ScheduleToBundle(ISchedule schedule)
        {
            var bundle = new Bundle();
            switch (schedule)
            {
                case RelativePeriodSchedule relativePeriodSchedule:
                {
                    bundle[Keys.Intermediate.Group.ScheduleKeys.Period] = relativePeriodSchedule.Period;
                    break;
                }
                case CalendarPeriodSchedule calendarPeriodSchedule:
                {
                    // The calendar period is stored as the enum's integer value, not its name, so
                    // reordering or renumbering CalendarPeriod changes what is written.
                    bundle[Keys.Intermediate.Group.ScheduleKeys.Period] = (int) calendarPeriodSchedule.Period;
                    break;
                }
                default:
                {
                    throw new InvalidOperationException
                    (
                        "Unexpected schedule type: " + schedule.GetType()
                    );
                }
            }

            return bundle.CreateSnapshot();
        }

        private static BundleSnapshot BagsListToBundle
            (IReadOnlyList<QuestGroupDescription.BagDescription> bags)
        {
            var bundle = new Bundle();
            for (var i = 0; i < bags.Count; i++)
            {
                // Bags are keyed by their list index (0, 1, 2, …), so their order in the
                // description is kept.
                bundle[i] = BagToBundle(bags[i]);
            }

            return bundle.CreateSnapshot();
        }

        private static BundleSnapshot BagToBundle(QuestGroupDescription.BagDescription bag)
        {
            return new Bundle
            {
                [Keys.Intermediate.Group.Bag.Capacity] = bag.Capacity,
                [Keys.Intermediate.Group.Bag.QuestsTag] = bag.AssociatedQuestsTag
            }.CreateSnapshot();
        }
    }
}
