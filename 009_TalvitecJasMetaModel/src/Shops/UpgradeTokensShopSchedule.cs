/*
 * Maps calendar dates onto a repeating shop schedule counted from a start date. Entries are
 * grouped by weekday, with a separate group for entries that have no weekday, and each group is
 * split by week number. For a date, the week since start selects one week set from the matching
 * weekday group and one from the common group. Only entries of the requested category are copied;
 * weekday entries are marked as daily limits and common ones as weekly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Talvitec.Meta.Engine.Core.Commons;

namespace Talvitec.Jas.Meta.Model.Shops
{
    public class UpgradeTokensShopSchedule
    {
        /// <summary>
        /// With no entries and no unlock prices, every date yields an empty set and UnlockNextDay
        /// throws.
        /// </summary>
        public static readonly UpgradeTokensShopSchedule Empty = new UpgradeTokensShopSchedule(DateTime.MinValue,
            Array.Empty<UpgradeTokensShopScheduleEntry>(),
            Maybe<Price>.None,
            Maybe<Price>.None);
        
        /// <summary>
        /// Key None holds entries without a weekday, which are offered on every day of the week.
        /// </summary>
        private readonly IReadOnlyDictionary<Maybe<DayOfWeek>, UpgradeTokenWeekSet> _entries;
        
        public readonly DateTime StartDate;
        public readonly Maybe<Price> CharacterUnlockNextDayPrice;
        public readonly Maybe<Price> WeaponUnlockNextDayPrice;
        
        public UpgradeTokensShopSchedule(DateTime startDate, 
                                         IReadOnlyCollection<UpgradeTokensShopScheduleEntry> entries,
                                         Maybe<Price> characterUnlockNextDayPrice,
                                         Maybe<Price> weaponUnlockNextDayPrice)
        {
            var entriesByDayOfWeekWeek = new Dictionary<Maybe<DayOfWeek>, List<UpgradeTokensShopScheduleEntry>>();
            foreach (UpgradeTokensShopScheduleEntry entry in entries)
            {
                if (!entriesByDayOfWeekWeek.TryGetValue(entry.DayOfWeek, out List<UpgradeTokensShopScheduleEntry> entriesOfDayOfWeek))
                {
                    entriesOfDayOfWeek = new List<UpgradeTokensShopScheduleEntry>();
                    entriesByDayOfWeekWeek[entry.DayOfWeek] = entriesOfDayOfWeek;
                }
                
                entriesOfDayOfWeek.Add(entry);
            }
            
            StartDate = startDate;
            CharacterUnlockNextDayPrice = characterUnlockNextDayPrice;
            WeaponUnlockNextDayPrice = weaponUnlockNextDayPrice;
            _entries = entriesByDayOfWeekWeek.ToDictionary(
                entry => entry.Key, 
                entry => UpgradeTokenWeekSet.Create(entry.Value));
        }

        public UpgradeTokensShopDaySet GetSetOfTokensOnDate(DateTime date, UpgradeTokenCategory category)
        {
            GetDaysAndWeekSinceStart(date, out int _, out int weeksFromStart);

            var dayEntries = new List<UpgradeTokensShopDaySetEntry>();
            // Weekday-specific entries are added first, so they come before common ones in the
            // result.
            if (_entries.TryGetValue(Maybe.Some(date.DayOfWeek), out UpgradeTokenWeekSet entriesOnDayOfWeek))
            {
                CollectEntriesRelevantToWeek(category, weeksFromStart, entriesOnDayOfWeek, dayEntries, true);
            }
            
            if (_entries.TryGetValue(Maybe<DayOfWeek>.None, out UpgradeTokenWeekSet commonEntries))
            {
                CollectEntriesRelevantToWeek(category, weeksFromStart, commonEntries, dayEntries, false);
            }
            
            return new UpgradeTokensShopDaySet(weeksFromStart, date.DayOfWeek, dayEntries);
        }

        private static void CollectEntriesRelevantToWeek(UpgradeTokenCategory category, int weekNumbersFromStart, UpgradeTokenWeekSet entriesOnDayOfWeek, List<UpgradeTokensShopDaySetEntry> dayEntries, bool isDailyLimits)
        {
            // Weeks repeat with the group's highest week number as the period, and the loop falls
            // back to the nearest lower week that has entries. For example, MaxWeek 3 and week 5
            // start at (4 % 3) + 1 = 2. If week 2 is absent, week 1 is used, and if neither exists
            // nothing is added.
            for (int searchWeek = ((weekNumbersFromStart - 1) % entriesOnDayOfWeek.MaxWeek) + 1; searchWeek >= 1; searchWeek--)
            {
                if (entriesOnDayOfWeek.EntriesByWeek.TryGetValue(searchWeek, out IReadOnlyCollection<UpgradeTokensShopScheduleEntry> entries))
                {
                    foreach (UpgradeTokensShopScheduleEntry shopEntry in entries)
                    {
                        if (shopEntry.Category == category)
                        {
                            dayEntries.Add(new UpgradeTokensShopDaySetEntry(
                                shopEntry.UpgradeToken, 
                                shopEntry.UpgradeTokenKind, 
                                shopEntry.UpgradeTokenLimit, 
                                shopEntry.Price,
                                isDailyLimits,
                                shopEntry.Category));    
                        }
                    }
                    
                    // Only the first week found contributes, even when it has no entries of the
                    // requested category.
                    break;
                }
            }
        }

        /// <summary>
        /// Both numbers are one-based. For example, the start date gives day 1 and week 1, six days
        /// later gives day 7 and week 1, and seven days later gives day 8 and week 2.
        /// </summary>
        public void GetDaysAndWeekSinceStart(DateTime date, out int daysFromStart, out int weeksFromStart)
        {
            daysFromStart = (date - StartDate).Days + 1;
            weeksFromStart = ((daysFromStart - 1) / 7) + 1;
        }

        /// <summary>
        /// Holds the entries of one weekday group, indexed by week number, along with the largest
        /// week seen.
        /// </summary>
        private class UpgradeTokenWeekSet
        {
            public readonly int MaxWeek;
            public readonly IReadOnlyDictionary<int, IReadOnlyCollection<UpgradeTokensShopScheduleEntry>> EntriesByWeek;

            public static UpgradeTokenWeekSet Create(IEnumerable<UpgradeTokensShopScheduleEntry> entries)
            {
                // Starting at 1 keeps the modulo period above zero even when no entry has a higher
                // week.
                int maxWeek = 1;
                var weekEntries = new Dictionary<int, IReadOnlyCollection<UpgradeTokensShopScheduleEntry>>();
                foreach (UpgradeTokensShopScheduleEntry entry in entries)
                {
                    if (!weekEntries.TryGetValue(entry.Week, out IReadOnlyCollection<UpgradeTokensShopScheduleEntry> entriesOfDayOfWeek))
                    {
                        entriesOfDayOfWeek = new List<UpgradeTokensShopScheduleEntry>();
                        weekEntries.Add(entry.Week, entriesOfDayOfWeek);
                    }
                    
                    ((List<UpgradeTokensShopScheduleEntry>) entriesOfDayOfWeek).Add(entry);
                    if (entry.Week > maxWeek)
                    {
                        maxWeek = entry.Week;
                    }
                }
                
                return new UpgradeTokenWeekSet(maxWeek, weekEntries);
            }

            private UpgradeTokenWeekSet(int maxWeek, IReadOnlyDictionary<int, IReadOnlyCollection<UpgradeTokensShopScheduleEntry>> entriesByWeek)
            {
                MaxWeek = maxWeek;
                EntriesByWeek = entriesByWeek;
            }
        }
    }
}
