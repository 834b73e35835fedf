/*
 * Keeps one player's upgrade token shop state in a persisted item and sells tokens from the
 * schedule's sets for a UTC date. Each purchase or next-day unlock stores the day and week since
 * schedule start, and purchases also add per-token counts to a daily or weekly usage bundle. Reads
 * compare the stored day and week with the queried date, so counts from an earlier day or week are
 * not applied. On a non-readonly model, the first query for a new day deletes daily usages, unlock
 * flags and the reset counter, plus weekly usages when the week changed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Talvitec.Meta.Engine.Core.Commons;
using Talvitec.Meta.Engine.Core.Engine.Model;
using Talvitec.Jas.Meta.Model.Utils;
using Talvitec.Jas.Meta.Model.Wallets;
using Talvitec.Meta.Engine.Commons;

namespace Talvitec.Jas.Meta.Model.Shops
{
    public class UpgradeTokensShop : MetaModelBase,
                                     UpgradeTokensShopResetLimits.Data
    {
        private static readonly IReadOnlyDictionary<Currency, int> NoUsages = new Dictionary<Currency, int>(0);
        private static readonly ICurrencyMoveReason UnlockNextDayReason = CurrencyMoveReason.Unlock("upgrade_tokens_shop", "next_day");

        /// <summary>
        /// The order here sets the order of entries in GetAvailableTokensOn: character entries come
        /// before weapon ones.
        /// </summary>
        private static readonly UpgradeTokenCategory[] AllCategories = {
            UpgradeTokenCategory.Character,
            UpgradeTokenCategory.Weapon,
        };

        private static readonly ItemId UpgradeTokensShopItemId = ItemId.ValueOf("ut_shop");
        /// <summary>
        /// These are keys inside the shop item: the day and week of the last purchase or unlock,
        /// the daily and weekly usage bundles keyed by token name, and one next-day unlock flag per
        /// category.
        /// </summary>
        private static readonly BundleKey LastDayKey = (BundleKey) "day";
        private static readonly BundleKey LastWeekKey = (BundleKey) "week";
        private static readonly BundleKey DayUsagesKey = (BundleKey) "d_usages";
        private static readonly BundleKey WeekUsagesKey = (BundleKey) "w_usages";
        private static readonly BundleKey CharacterNextDayUnlockedKey = (BundleKey) "c_nd_unlocked";
        private static readonly BundleKey WeaponNextDayUnlockedKey = (BundleKey) "w_nd_unlocked";
        
        /// <summary>
        /// There is one dictionary per thread, cleared and refilled by each GetUsedTokensCount
        /// call, so a returned result is valid only until the next call on the same thread.
        /// </summary>
        [ThreadStatic]
        private static Dictionary<Currency, int> _reusableTokensUsages;

        private readonly Item _item;
        
        private readonly UpgradeTokensShopResetLimits.Description _resetLimitsDescription;
        public readonly UpgradeTokensShopSchedule Schedule;

        /// <summary>
        /// Reuses the player's existing shop item or adds a new one, so stored state carries over
        /// between model instances.
        /// </summary>
        public static UpgradeTokensShop Create(ItemsCollection playerItems, UpgradeTokensShopSchedule schedule,
            UpgradeTokensShopResetLimits.Description resetLimitsDescription, bool @readonly)
        {
            if (!playerItems.FindById(UpgradeTokensShopItemId).TryGet(out Item item))
            {
                item = playerItems.New(UpgradeTokensShopItemId.AsString());
            }

            return new UpgradeTokensShop(item, schedule, resetLimitsDescription, @readonly);
        }

        public UpgradeTokensShop(Item item, UpgradeTokensShopSchedule schedule,
            UpgradeTokensShopResetLimits.Description resetLimitsDescription, bool @readonly) : base(@readonly)
        {
            _item = item;
            _resetLimitsDescription = resetLimitsDescription;
            Schedule = schedule;
        }

        public bool IsNextDayUnlocked(UpgradeTokenCategory category)
        {
            return IsNextDayUnlockedOnDate(DateTime.UtcNow.Date, category, out _);
        }
        
        public IReadOnlyCollection<UpgradeTokensShopDaySetEntry> GetAvailableTokens()
        {
            return GetAvailableTokensOn(DateTime.UtcNow.Date);
        }

        /// <summary>
        /// A UTC kind is required, so a local or unspecified date fails the check below.
        /// </summary>
        public IReadOnlyCollection<UpgradeTokensShopDaySetEntry> GetAvailableTokensOn(DateTime date)
        {
            Ensure.That(date.Kind == DateTimeKind.Utc, "Upgrades shop can work with UTC dates only");

            // This call comes first so that, on a non-readonly model, a new day's cleanup runs
            // before the usage bundles are inspected.
            IReadOnlyDictionary<Currency, int> tokensUsages = GetUsedTokensCount(date);
            List<UpgradeTokensShopDaySetEntry> dayEntries = new List<UpgradeTokensShopDaySetEntry>();
            foreach (UpgradeTokenCategory category in AllCategories)
            {
                dayEntries.AddRange(Schedule.GetSetOfTokensOnDate(date, category).Entries);
                
                if (IsNextDayUnlockedOnDate(date, category, out BundleKey _))
                {
                    // Next-day entries keep their own limits, but usage is counted per token, so a
                    // token on both days shares one count.
                    dayEntries.AddRange(Schedule.GetSetOfTokensOnDate(date.AddDays(1), category).Entries);
                }
            }

            // With no usage recorded at all, the schedule entries are returned with their full
            // limits.
            if (!IsScheduleLimitsInUse())
            {
                return dayEntries;
            }
                
            List<UpgradeTokensShopDaySetEntry> updatedByLimitsEntries = new List<UpgradeTokensShopDaySetEntry>();
            foreach (UpgradeTokensShopDaySetEntry dayEntry in dayEntries)
            {
                int tokensUsed = tokensUsages.GetValueOrDefault(dayEntry.UpgradeToken, 0);
                // For example, a limit of 5 with 3 used gives 2, and 7 used gives 0 rather than a
                // negative count.
                var tokensLeft = Math.Max(0, dayEntry.UpgradeTokenLimit - tokensUsed);
                var updatedEntry = new UpgradeTokensShopDaySetEntry(
                    dayEntry.UpgradeToken,
                    dayEntry.UpgradeTokenKind,
                    tokensLeft,
                    dayEntry.Price,
                    dayEntry.IsDailyLimits,
                    dayEntry.Category);
                updatedByLimitsEntries.Add(updatedEntry);
            }
                
            return updatedByLimitsEntries;
        }

        /// <summary>
        /// Checks the request against the remaining count from GetAvailableTokensOn. It then
        /// charges the price times the count, credits the tokens, adds the count to a usage bundle
        /// and stamps the day and week.
        /// </summary>
        public void BuyUpgradeToken(DateTime purchaseDate,
                                    Currency upgradeTokensToBuy,
                                    int upgradeTokensToBuyCount,
                                    JasWallet wallet)
        {
            // FirstOrDefault takes the entry added first, so the day's own set wins over an
            // unlocked next-day set of the same category.
            UpgradeTokensShopDaySetEntry setEntry = GetAvailableTokensOn(purchaseDate)
                .FirstOrDefault(entry => entry.UpgradeToken == upgradeTokensToBuy);
            // A token not on sale, or a count above what is left, is rejected before any wallet
            // change; for example, 2 left and 3 requested throws.
            if (setEntry == null || setEntry.UpgradeTokenLimit < upgradeTokensToBuyCount)
            {
                throw new MetaEngineException("There is not available count of upgrade tokens to buy.");
            }

            ICurrencyMoveReason reason = CurrencyMoveReason.BuyUpgradeToken(upgradeTokensToBuy, "upgrade_tokens_shop");
            // The entry price is withdrawn for each token bought.
            wallet.Withdraw(setEntry.Price.Currency, setEntry.Price.Amount * upgradeTokensToBuyCount, reason);
            wallet.Put(upgradeTokensToBuy, upgradeTokensToBuyCount, reason);
            
            // Weekday-specific schedule entries count against daily limits, and common entries
            // count against weekly ones.
            BundleKey usagesKey = setEntry.IsDailyLimits ? DayUsagesKey : WeekUsagesKey;
            if (!_item.TryGetAsBundle(usagesKey, out Bundle usages))
            {
                usages = new Bundle();
                _item[usagesKey] = usages;
            }

            // The count is stored under the token's name, which CollectUsages turns back into a
            // currency with Currency.ValueOf.
            BundleKey tokenKey = BundleKey.ValueOf(upgradeTokensToBuy.Name);
            int currentUsagesCount = usages.Find(tokenKey)
                .Map(value => value.AsInt())
                .GetOrElse(0);
            usages[tokenKey] = currentUsagesCount + upgradeTokensToBuyCount;
            Schedule.GetDaysAndWeekSinceStart(purchaseDate, out int currentDaySinceStart, out int currentWeekSinceStart);
            LastUsageDay = currentDaySinceStart;
            LastUsageWeek = currentWeekSinceStart;
        }

        /// <summary>
        /// Does nothing when there is no current usage. Otherwise it charges the next reset price
        /// and removes only the daily usages, leaving weekly usages in place.
        /// </summary>
        public void ResetDailyLimits(DateTime now,
            JasWallet wallet)
        {
            if (GetUsedTokensCount(now).Count == 0)
            {
                return;
            }
            
            // When no reset price is left this throws before the daily usages are removed.
            UpgradeTokensShopResetLimitsLogic.ConsumeUpgradeTokensShopLimitReset(this, wallet);
            ResetDailyLimitsInternal();
        }

        /// <summary>
        /// Throws when the next day is already unlocked for this date or when the schedule has no
        /// unlock price for the category.
        /// </summary>
        public void UnlockNextDay(DateTime date, UpgradeTokenCategory category, JasWallet wallet)
        {
            if (IsNextDayUnlockedOnDate(date, category, out BundleKey unlockKey))
            {
                throw new MetaEngineException("Next day of upgrade tokens shop is already unlocked.");
            }

            Maybe<Price> price = category == UpgradeTokenCategory.Character
                ? Schedule.CharacterUnlockNextDayPrice
                : Schedule.WeaponUnlockNextDayPrice;
            if (!price.TryGet(out Price unlockPrice))
            {
                throw new MetaEngineException("Next day of upgrade tokens shop can't be unlocked.");
            }

            // Drops the usages and flags of an earlier day before the flag of this day is stored.
            GetUsedTokensCount(date);
            wallet.Withdraw(unlockPrice, UnlockNextDayReason);
            _item[unlockKey] = true;
            Schedule.GetDaysAndWeekSinceStart(date, out int currentDaySinceStart, out int currentWeekSinceStart);
            // Stamping the day ties the flag to this date, and IsNextDayUnlockedOnDate ignores the
            // flag once the stored day differs.
            LastUsageDay = currentDaySinceStart;
            LastUsageWeek = currentWeekSinceStart;
        }

        /// <summary>
        /// These expose the item and the reset description to the extension methods in
        /// UpgradeTokensShopResetLimitsLogic.
        /// </summary>
        Item UpgradeTokensShopResetLimits.Data.Item => _item;
        UpgradeTokensShopResetLimits.Description UpgradeTokensShopResetLimits.Data.Description => _resetLimitsDescription;

        /// <summary>
        /// Returns true only when a day was stored, it equals the given date's day, and the
        /// category's flag exists. The key is set even on false so that UnlockNextDay can write it.
        /// </summary>
        public bool IsNextDayUnlockedOnDate(DateTime now, UpgradeTokenCategory category, out BundleKey unlockKey)
        {
            unlockKey = category == UpgradeTokenCategory.Character ? CharacterNextDayUnlockedKey : WeaponNextDayUnlockedKey;
            if (!_item.TryGet(LastDayKey, out BundleValue storedDay))
            {
                return false;
            }
            
            Schedule.GetDaysAndWeekSinceStart(now, out int currentDaySinceStart, out int _);
            return storedDay.AsInt() == currentDaySinceStart && _item.TryGet(unlockKey, out BundleValue _);
        }
        
        /// <summary>
        /// Daily counts are included only if the stored day matches, and weekly counts only if the
        /// stored week matches. Before anything is stored, it returns the shared empty dictionary.
        /// </summary>
        private IReadOnlyDictionary<Currency, int> GetUsedTokensCount(DateTime date)
        {
            if (!_item.TryGet(LastDayKey, out BundleValue day))
            {
                return NoUsages;
            }
            
            int lastUsageDay = LastUsageDay;
            int lastUsageWeek = LastUsageWeek;
            Schedule.GetDaysAndWeekSinceStart(date, out int currentDaySinceStart, out int currentWeekSinceStart);
            Ensure.That(lastUsageDay <= currentDaySinceStart, "Last usage date can't be greater then scheduled date.");
            // A readonly model skips the deletion but still leaves out earlier bundles through the
            // day and week checks below.
            if (lastUsageDay != currentDaySinceStart && !Readonly)
            {
                CleanupPreviousUsages(lastUsageWeek != currentWeekSinceStart);
            }

            var tokenUsages = _reusableTokensUsages;
            if (tokenUsages == null)
            {
                tokenUsages = new Dictionary<Currency, int>();
                _reusableTokensUsages = tokenUsages;
            }
            else
            {
                tokenUsages.Clear();
            }

            if (lastUsageDay == currentDaySinceStart && _item.TryGetAsBundle(DayUsagesKey, out Bundle dayUsages))
            {
                CollectUsages(dayUsages, tokenUsages);
            }

            if (lastUsageWeek == currentWeekSinceStart && _item.TryGetAsBundle(WeekUsagesKey, out Bundle weekUsages))
            {
                // Dictionary.Add throws if a token name is present in both the daily and the
                // weekly bundle.
                CollectUsages(weekUsages, tokenUsages);
            }
            
            return tokenUsages;
        }

        private static void CollectUsages(Bundle dayUsages, IDictionary<Currency, int> tokenUsages)
        {
            foreach (KeyValuePair<BundleKey, BundleValue> usageEntry in dayUsages)
            {
                var tokenCurrency = Currency.ValueOf(usageEntry.Key.AsString());
                var tokenUsage = usageEntry.Value.AsInt();
                tokenUsages.Add(tokenCurrency, tokenUsage);
            }
        }

        /// <summary>
        /// Clears daily usages, the paid-reset counter and both unlock flags. Weekly usages are
        /// cleared only when the week number also changed.
        /// </summary>
        private void CleanupPreviousUsages(bool weekChanged)
        {
            ResetDailyLimitsInternal();
            UpgradeTokensShopResetLimitsLogic.DropResetLimitsUsagesCount(this);
            _item.Remove(CharacterNextDayUnlockedKey);
            _item.Remove(WeaponNextDayUnlockedKey);
            if (weekChanged)
            {
                _item.Remove(WeekUsagesKey);
            }
        }
        
        private void ResetDailyLimitsInternal()
        {
            _item.Remove(DayUsagesKey);
        }

        /// <summary>
        /// The getter assumes the day was stored, which GetUsedTokensCount checks first.
        /// BuyUpgradeToken and UnlockNextDay always write it together with LastUsageWeek.
        /// </summary>
        private int LastUsageDay
        {
            get => _item[LastDayKey].AsInt();
            set => _item[LastDayKey] = value;
        }

        private int LastUsageWeek
        {
            get => _item[LastWeekKey].AsInt();
            set => _item[LastWeekKey] = value;
        }

        /// <summary>
        /// Only checks for a non-empty bundle, without comparing the stored day or week.
        /// </summary>
        private bool IsScheduleLimitsInUse()
        {
            bool dayLimitsInUse = _item.TryGetAsBundle(DayUsagesKey, out Bundle dayLimits) && dayLimits.Size > 0;
            bool weekLimitsInUse = _item.TryGetAsBundle(WeekUsagesKey, out Bundle weekLimits) && weekLimits.Size > 0;

            return dayLimitsInUse || weekLimitsInUse;
        }
    }
}
