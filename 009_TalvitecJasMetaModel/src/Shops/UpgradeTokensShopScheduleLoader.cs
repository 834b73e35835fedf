/*
 * Reads the upgrade tokens shop schedule from the intermediate blueprint built by
 * UpgradeTokensShopScheduleParser and turns it into an UpgradeTokensShopSchedule. LoadSchedule
 * looks that blueprint up by ShopBlueprintId. If it is found, the start date, the two optional
 * unlock-next-day prices and the schedule entries are read with the same IntermediateConfig keys
 * the parser wrote. Token kind and category are not stored in config; each is derived from the
 * token's name by matching it against TokensProvider's well-known name lists.
 */
using System;
using System.Collections.Generic;
using Talvitec.Jas.Meta.Model.Upgrades;
using Talvitec.Meta.Engine.Core.Commons;
using Talvitec.Meta.Engine.Core.Engine.Model;
using Talvitec.Jas.Meta.Model.Utils;

namespace Talvitec.Jas.Meta.Model.Shops
{
	public static class UpgradeTokensShopScheduleLoader
	{
		public static UpgradeTokensShopSchedule LoadSchedule(GameConfig source)
		{
			var foundShopConfig = source.Blueprints.FindById(Keys.UpgradeTokensShop.IntermediateConfig.ShopBlueprintId);
			if (foundShopConfig.TryGet(out var shopConfig))
			{
				return LoadScheduleInternal(shopConfig);
			}

			// A missing intermediate blueprint is not treated as an error here; the shop simply
			// gets the empty schedule.
			return UpgradeTokensShopSchedule.Empty;
		}

		private static UpgradeTokensShopSchedule LoadScheduleInternal(Blueprint source)
		{
			// The start date and the schedule are read with Get, while the unlock prices go
			// through Find and may be absent.
			var startDate = source.Get(Keys.UpgradeTokensShop.IntermediateConfig.StartDate).AsDateTime();
			var unlockCharacterNextDayPriceOpt = LoadUnlockNextDayPrice(source, UpgradeTokenCategory.Character);
			var unlockWeaponNextDayPriceOpt = LoadUnlockNextDayPrice(source, UpgradeTokenCategory.Weapon);
			var schedule = LoadScheduleEntries(source);
			return new UpgradeTokensShopSchedule(startDate, schedule, unlockCharacterNextDayPriceOpt, unlockWeaponNextDayPriceOpt);
		}

		private static Maybe<Price> LoadUnlockNextDayPrice(Blueprint source, UpgradeTokenCategory category)
		{
			// Any category other than Character selects the weapon keys.
			BundleKey nextDayCurrencyKey = category == UpgradeTokenCategory.Character
				? Keys.UpgradeTokensShop.IntermediateConfig.UnlockCharacterNextDayCurrencyName
				: Keys.UpgradeTokensShop.IntermediateConfig.UnlockWeaponNextDayCurrencyName;
			BundleKey nextDayAmountKey = category == UpgradeTokenCategory.Character
				? Keys.UpgradeTokensShop.IntermediateConfig.UnlockCharacterNextDayCurrencyAmount
				: Keys.UpgradeTokensShop.IntermediateConfig.UnlockWeaponNextDayCurrencyAmount;

			// A price is built only when both the currency name and the amount are present; if
			// either is missing the result is None. This matches the parser, which writes the two
			// keys as a pair.
			if (source.Find(nextDayCurrencyKey).Map(value => value.AsString()).TryGet(out var nextDayCurrencyId) &&
				source.Find(nextDayAmountKey).Map(value => value.AsInt()).TryGet(out var nextDayAmount))
			{
				return Maybe.Some(new Price(Currency.ValueOf(nextDayCurrencyId), nextDayAmount));
			}

			return Maybe<Price>.None;
		}

		private static IReadOnlyCollection<UpgradeTokensShopScheduleEntry> LoadScheduleEntries(Blueprint source)
		{
			var entries = new List<UpgradeTokensShopScheduleEntry>();

			var schedule = source.Get(Keys.UpgradeTokensShop.IntermediateConfig.Schedule).AsBundleSnapshot();
			// Entries are read by position 0..EntriesCount-1, the contiguous indexes that
			// ParseSchedule assigned, so the list order follows the raw rows that passed
			// validation.
			for (var i = 0; i < schedule.EntriesCount; i++)
			{
				var scheduleEntry = schedule[i];
				var scheduleEntryBundle = scheduleEntry.AsBundleSnapshot();

				var week = scheduleEntryBundle.Get(Keys.UpgradeTokensShop.IntermediateConfig.Week).AsInt();
				// The day is optional: a missing key yields None, and a present one is parsed with
				// AsEnum from the DayOfWeek name the parser stored via ToString, e.g. "Monday".
				var dayOfWeek = scheduleEntryBundle
					.Find(Keys.UpgradeTokensShop.IntermediateConfig.Day)
					.Map(dayOfWeek => dayOfWeek.AsEnum<DayOfWeek>());
				var upgradeTokenId = scheduleEntryBundle.Get(Keys.UpgradeTokensShop.IntermediateConfig.UpgradeTokenName).AsString();
				var upgradeToken = Currency.ValueOf(upgradeTokenId);
				var upgradeTokenLimit =	scheduleEntryBundle.Get(Keys.UpgradeTokensShop.IntermediateConfig.UpgradeTokenLimit).AsInt();
				var priceCurrencyId = scheduleEntryBundle.Get(Keys.UpgradeTokensShop.IntermediateConfig.PriceCurrencyName).AsString();
				var priceAmount = scheduleEntryBundle.Get(Keys.UpgradeTokensShop.IntermediateConfig.PriceCurrencyAmount).AsInt();
				var price = new Price(Currency.ValueOf(priceCurrencyId), priceAmount);

				var upgradeTokenKind = GetTokenKind(upgradeToken);
				var upgradeTokenCategory = GetTokenCategory(upgradeToken);

				entries.Add(new UpgradeTokensShopScheduleEntry(
					week,
					dayOfWeek,
					upgradeToken,
					upgradeTokenKind,
					upgradeTokenLimit,
					price,
					upgradeTokenCategory));
			}

			return entries;
		}

		/// <summary>
		/// Scans WellKnownUpgradeTokenKindNames in order and returns the kind at the same index in
		/// WellKnownUpgradeTokenKinds for the first name that ends the token name, ignoring case.
		/// The two arrays are read in parallel, so their order must match. For example, a token
		/// "abc_Foo" matches a kind name "foo". If no suffix matches, the exception is not caught
		/// here or in LoadScheduleEntries, so it aborts loading of the whole schedule.
		/// </summary>
		private static UpgradeKind GetTokenKind(Currency upgradeToken)
		{
			for (var i = 0; i < TokensProvider.WellKnownUpgradeTokenKindNames.Length; i++)
			{
				var tokenKindName = TokensProvider.WellKnownUpgradeTokenKindNames[i];
				if (upgradeToken.Name.EndsWith(tokenKindName, StringComparison.OrdinalIgnoreCase))
				{
					return TokensProvider.WellKnownUpgradeTokenKinds[i];
				}
			}

			throw new InvalidOperationException("Unexpected upgrade token kind: " + upgradeToken.Name);
		}

		/// <summary>
		/// A name that starts, ignoring case, with any well-known character progression kind is a
		/// Character token. Every other name, including one that matches nothing, falls back to
		/// Weapon.
		/// </summary>
		private static UpgradeTokenCategory GetTokenCategory(Currency upgradeToken)
		{
			foreach (var characterProgressionKindName in TokensProvider.WellKnownCharacterProgressionKinds)
			{
				if (upgradeToken.Name.StartsWith(characterProgressionKindName, StringComparison.OrdinalIgnoreCase))
				{
					return UpgradeTokenCategory.Character;
				}
			}

			return UpgradeTokenCategory.Weapon;
		}
	}
}
