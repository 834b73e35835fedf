/*
 * Holds one date's result from the schedule: the week number since start, the weekday, and that
 * day's entries for one category.
 */
using System;
using System.Collections.Generic;

namespace Talvitec.Jas.Meta.Model.Shops
{
    public class UpgradeTokensShopDaySet
    {
        public readonly int Week;
        public readonly DayOfWeek DayOfWeek;
        public readonly IReadOnlyCollection<UpgradeTokensShopDaySetEntry> Entries;

        public UpgradeTokensShopDaySet(int week, DayOfWeek dayOfWeek, IReadOnlyCollection<UpgradeTokensShopDaySetEntry> entries)
        {
            Week = week;
            DayOfWeek = dayOfWeek;
            Entries = entries;
        }
    }
}
