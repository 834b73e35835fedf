/*
 * Turns a raw quest-group blueprint into a QuestGroupDescription, or into the full list of errors
 * found in it. Parse runs the three sub-parsers for schedule, re-roll count and bags, then checks
 * that at least one bag exists and that no two bags point at the same quest tag. Errors from every
 * step pile up in one lazily created list, so one bad blueprint reports all of its problems at
 * once rather than only the first.
 */
using System.Collections.Generic;
using System.Linq;
using Talvitec.Jas.Meta.Model.Config;
using Talvitec.Jas.Meta.Model.Quests.Schedule;
using Talvitec.Meta.Engine.Core.Commons;
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace Talvitec.Jas.Meta.Model.Quests.Parsing
{
    internal static class GroupFromRaw
    {
        /// <summary>
        /// Schedule, re-rolls and bags are all parsed before any check, so a blueprint with both a
        /// bad period and a bad bag gets both errors back together.
        /// </summary>
        internal static Validated<QuestGroupDescription, Error> Parse(Blueprint blueprint)
        {
            List<Error>? errors = null;
            var id = blueprint.Id.Value;
            var schedule = ScheduleFromRawBlueprint(blueprint).StripErrors(ref errors);
            var rerolls = ValidationHelpers.ValidatedIntOpt(blueprint, Keys.Raw.Group.ReRolls, 0)
                .StripErrors(ref errors);
            var bags = BagsFromRawBlueprint(blueprint).StripErrors(ref errors);

            // The bag checks below must wait until here, because a failed bag parse leaves a
            // partial list that would give misleading count or duplicate errors.
            if (errors is not null)
            {
                return Validated<QuestGroupDescription, Error>.Fail(errors);
            }

            // A blueprint with an empty DataList parses cleanly into zero bags, and is rejected
            // here instead.
            if (bags.Count == 0)
            {
                return new Error
                (
                    ValidationHelpers.Source(blueprint),
                    ValidationHelpers.Location(Keys.Raw.Group.BagQuestsTag),
                    "There are no quests in group"
                );
            }

            // validate duplicate bags
            var duplicateBagGroups =
                bags.GroupBy(b => b.AssociatedQuestsTag).Where(g => g.Count() > 1);
            // Two bags that both name the tag "daily" give a single "Duplicate value: daily"
            // error; three such bags still give only one, because errors are added per repeated
            // tag, not per extra bag.
            foreach (var group in duplicateBagGroups)
            {
                errors ??= new List<Error>();
                errors.Add
                (
                    new Error
                    (
                        ValidationHelpers.Source(blueprint),
                        ValidationHelpers.Location(Keys.Raw.Group.BagQuestsTag),
                        $"Duplicate value: {group.Key.Value}"
                    )
                );
            }

            if (errors is not null)
            {
                return Validated<QuestGroupDescription, Error>.Fail(errors);
            }

            return new QuestGroupDescription
                (id, schedule, rerolls, bags);
        }

        /// <summary>
        /// The period is optional: no value gives None, a calendar period name gives a calendar
        /// schedule, and a time span gives a relative schedule.
        /// </summary>
        private static Validated<Maybe<ISchedule>, Error> ScheduleFromRawBlueprint(Blueprint blueprint)
        {
            var validatedRaw = ValidationHelpers.ValidatedNotEmptyStringOpt(blueprint, Keys.Raw.Group.SchedulePeriod);
            if (validatedRaw.IsFail)
            {
                return Validated<Maybe<ISchedule>, Error>.Fail(validatedRaw.Errors);
            }

            // The key being absent is not an error; the group then simply has no schedule.
            if (!validatedRaw.Model.TryGet(out var rawPeriod))
            {
                return Maybe<ISchedule>.None;
            }

            // The case-insensitive parse makes "weekly" and "Weekly" the same. Enum.TryParse also
            // accepts numeric strings, so such a value is taken as a calendar period and never
            // reaches the time-span parser.
            if (System.Enum.TryParse<CalendarPeriod>(rawPeriod, true, out var calendarPeriod))
            {
                return Maybe<ISchedule>.Some(new CalendarPeriodSchedule(calendarPeriod));
            }

            // "24h" is not an enum name, so it falls through to here and becomes a relative
            // schedule.
            if (ValidationHelpers.TryParseTimeSpan(rawPeriod, out var timeSpan))
            {
                return Maybe<ISchedule>.Some(new RelativePeriodSchedule(timeSpan));
            }

            return new Error
            (
                ValidationHelpers.Source(blueprint),
                ValidationHelpers.Location(Keys.Raw.Group.SchedulePeriod),
                "Invalid format. Valid value examples: '24h', 'Weekly'"
            );
        }

        private static Validated<IReadOnlyList<QuestGroupDescription.BagDescription>, Error>
            BagsFromRawBlueprint(Blueprint blueprint)
        {
            List<Error>? errors = null;
            var descriptions = new List<QuestGroupDescription.BagDescription>(blueprint.DataList.Count);
            // Each DataList entry is one bag and must carry a quest tag; its capacity is optional.
            for (var i = 0; i < blueprint.DataList.Count; i++)
            {
                var bundle = blueprint.DataList[i];
                // A missing capacity becomes 0.
                var rawCapacity = bundle.ValidatedIntOpt(blueprint, Keys.Raw.Group.BagCapacity)
                    .StripErrors(ref errors).GetOrElse(0);
                var rawQuestsRef = bundle.ValidatedNotEmptyString(blueprint, Keys.Raw.Group.BagQuestsTag)
                    .StripErrors(ref errors);

                // After the first error no more bags are added, but later entries are still
                // validated so their errors are collected too.
                if (errors is null)
                {
                    descriptions.Add(new QuestGroupDescription.BagDescription
                        (rawCapacity, Tag.ValueOf(rawQuestsRef)));
                }
            }

            if (errors is not null)
            {
                return Validated<IReadOnlyList<QuestGroupDescription.BagDescription>,
                    Error>.Fail(errors);
            }

            return descriptions;
        }
    }
}
