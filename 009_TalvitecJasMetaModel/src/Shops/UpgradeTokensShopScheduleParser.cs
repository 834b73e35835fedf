/*
 * Validates the raw upgrade tokens shop tables, one for the schedule and one for settings, and
 * converts them into a single intermediate blueprint under the ShopBlueprintId that
 * UpgradeTokensShopScheduleLoader later reads. Parse first checks that both tables exist. It then
 * validates the start date, the two optional unlock-next-day prices and every schedule row, joins
 * their Validated results, and builds a Bundle keyed by IntermediateConfig keys. If a table is
 * missing it returns early; otherwise both raw table ids are added to blueprintsToRemoveFromSource
 * whether or not validation succeeded.
 */
using Talvitec.Meta.Engine.Core.Commons;
using Talvitec.Meta.Engine.Core.Engine.Model;
using Talvitec.Jas.Meta.Model.Config;
using Talvitec.Jas.Meta.Model.Utils;
using System;
using System.Collections.Generic;
using Error = Talvitec.Meta.Engine.Core.Engine.Model.Error;

namespace Talvitec.Jas.Meta.Model.Shops
{
	public static class UpgradeTokensShopScheduleParser
	{
		public static Validated<Blueprint, Error> Parse(GameConfig source, ICollection<BlueprintId> blueprintsToRemoveFromSource)
		{
			// The list stays null until a table is found missing, so both lookups run and both can
			// be reported together instead of stopping at the first.
			List<Error> errors = null;

			if (!source.Blueprints.TryGetById(Keys.UpgradeTokensShop.RawConfig.Schedule.BlueprintId, out var scheduleBlueprint))
			{
				errors = new List<Error>
				{
					new Error("Game config", "Game config", "Schedule configuration not found (table_id=" + Keys.UpgradeTokensShop.RawConfig.Schedule.BlueprintId.Value + ")"),
				};
			}

			if (!source.Blueprints.TryGetById(Keys.UpgradeTokensShop.RawConfig.Settings.BlueprintId, out var settingsBlueprint))
			{
				(errors ??= new List<Error>()).Add(
					new Error("Game config", "Game config", "Schedule settings configuration not found (table_id=" + Keys.UpgradeTokensShop.RawConfig.Settings.BlueprintId.Value + ")"));
			}

			if (errors != null)
			{
				// The error list converts implicitly to the Validated return type; on this path
				// the raw ids are not added to the removal list.
				return errors;
			}

			var resultValidated = ParseStartDate(settingsBlueprint)
				.Join(out var startDate)
				.Join(ParseUnlockNextDayPrice(settingsBlueprint, UpgradeTokenCategory.Character), out var unlockCharacterNextDayPriceOpt)
				.Join(ParseUnlockNextDayPrice(settingsBlueprint, UpgradeTokenCategory.Weapon), out var unlockWeaponNextDayPriceOpt)
				.Join(ParseSchedule(scheduleBlueprint), out var schedule)
				.Produce(() =>
				{
					// The keys written here must match the IntermediateConfig keys the loader
					// reads; changing one side alone breaks loading.
					var shopConfig = new Bundle
					{
						[Keys.UpgradeTokensShop.IntermediateConfig.StartDate] = startDate.ReplaceZoneKindToUtc(),
						[Keys.UpgradeTokensShop.IntermediateConfig.Schedule] = schedule,
					};

					// Each unlock price is written as a name/amount pair only when present, which
					// is why the loader requires both keys before it builds a Price.
					if (unlockCharacterNextDayPriceOpt.TryGet(out var unlockCharacterNextDayPrice))
					{
						shopConfig[Keys.UpgradeTokensShop.IntermediateConfig.UnlockCharacterNextDayCurrencyName] = unlockCharacterNextDayPrice.Currency.Name;
						shopConfig[Keys.UpgradeTokensShop.IntermediateConfig.UnlockCharacterNextDayCurrencyAmount] = unlockCharacterNextDayPrice.Amount;
					}

					if (unlockWeaponNextDayPriceOpt.TryGet(out var unlockWeaponNextDayPrice))
					{
						shopConfig[Keys.UpgradeTokensShop.IntermediateConfig.UnlockWeaponNextDayCurrencyName] = unlockWeaponNextDayPrice.Currency.Name;
						shopConfig[Keys.UpgradeTokensShop.IntermediateConfig.UnlockWeaponNextDayCurrencyAmount] = unlockWeaponNextDayPrice.Amount;
					}

					return new Blueprint(Keys.UpgradeTokensShop.IntermediateConfig.ShopBlueprintId, shopConfig.CreateSnapshot(), Tags.Empty);
				});

			// Reached after the early return for missing tables, so the ids are added even when
			// the joined validation failed.
			blueprintsToRemoveFromSource.Add(Keys.UpgradeTokensShop.RawConfig.Schedule.BlueprintId);
			blueprintsToRemoveFromSource.Add(Keys.UpgradeTokensShop.RawConfig.Settings.BlueprintId);
			return resultValidated;
		}

		private static Validated<DateTime, Error> ParseStartDate(Blueprint settingsBlueprint) =>
			ValidationHelpers.ValidatedDate(settingsBlueprint, Keys.UpgradeTokensShop.RawConfig.Settings.StartDateSetting);

		private static Validated<Maybe<Price>, Error> ParseUnlockNextDayPrice(Blueprint settingsBlueprint, UpgradeTokenCategory category)
		{
			var nextDayCurrencyKey = category == UpgradeTokenCategory.Character
				? Keys.UpgradeTokensShop.RawConfig.Settings.UnlockCharacterNextDayPriceCurrencyName
				: Keys.UpgradeTokensShop.RawConfig.Settings.UnlockWeaponNextDayPriceCurrencyName;
			var nextDayAmountKey = category == UpgradeTokenCategory.Character
				? Keys.UpgradeTokensShop.RawConfig.Settings.UnlockCharacterNextDayPriceCurrencyAmount
				: Keys.UpgradeTokensShop.RawConfig.Settings.UnlockWeaponNextDayPriceCurrencyAmount;
			// The price is optional only as a whole: if neither key exists the result is None. If
			// at least one exists, both keys go through the required-value validators.
			if (!settingsBlueprint.TryGet(nextDayCurrencyKey, out _) && !settingsBlueprint.TryGet(nextDayAmountKey, out _))
			{
				return Maybe<Price>.None;
			}

			return ValidationHelpers
				.ValidatedCurrency(settingsBlueprint, settingsBlueprint, nextDayCurrencyKey)
				.Join(out var currency)
				.Join(ValidationHelpers.ValidatedInt(settingsBlueprint, settingsBlueprint, nextDayAmountKey), out var amount)
				.Produce(() =>
				{
					return Maybe.Some(new Price(currency, amount));
				});
		}

		/// <summary>
		/// Rows are validated independently. A failing row is skipped and its errors are gathered
		/// via CollectErrorsTo, so a single pass reports every bad row. idx advances only on
		/// success, giving kept rows contiguous indexes; rows A, bad B and C become 0 and 1. Any
		/// error makes the whole result a failure, and the bundle is discarded.
		/// </summary>
		private static Validated<Bundle, Error> ParseSchedule(Blueprint scheduleBlueprint)
		{
			var bundle = new Bundle();
			List<Error> errors = null;
			var idx = 0;
			foreach (var source in scheduleBlueprint.DataList)
			{
				var sourceValidated = ParseScheduleEntry(scheduleBlueprint, source);
				if (sourceValidated.IsFail)
				{
					sourceValidated.CollectErrorsTo(ref errors);
					continue;
				}

				bundle[idx] = sourceValidated.Model;
				idx++;
			}

			if (errors != null)
			{
				return errors;
			}

			return bundle;
		}

		/// <summary>
		/// All five fields are validated before they are joined, and Produce builds the
		/// intermediate entry from the joined values. The token comes from two raw columns, unit
		/// kind and token kind. The day is written with DayOfWeek.ToString(), e.g. "Monday", and is
		/// left out when None; the loader reads it back with AsEnum.
		/// </summary>
		private static Validated<Bundle, Error> ParseScheduleEntry(Blueprint blueprint, BundleSnapshot entrySource)
		{
			var weekValidated = ValidationHelpers.ValidatedInt(entrySource, blueprint, Keys.UpgradeTokensShop.RawConfig.Schedule.Week);
			var dayOfWeekOptValidated = ParseDayOfWeek(blueprint, entrySource);
			var upgradeTokenValidated = ValidationHelpers.ValidateUpgradeToken(
				entrySource,
				blueprint,
				unitKindKey: Keys.UpgradeTokensShop.RawConfig.Schedule.UpgradeTokenUnitKind,
				tokenKindKey: Keys.UpgradeTokensShop.RawConfig.Schedule.UpgradeTokenKind);
			var upgradeTokenLimitValidated = ValidationHelpers.ValidatedInt(entrySource, blueprint, Keys.UpgradeTokensShop.RawConfig.Schedule.UpgradeTokenLimit);
			var upgradeTokenPriceValidated = ValidationHelpers.ValidatedPrice(entrySource, blueprint);

			return weekValidated
				.Join(out var week)
				.Join(dayOfWeekOptValidated, out var dayOfWeekOpt)
				.Join(upgradeTokenValidated, out var upgradeToken)
				.Join(upgradeTokenLimitValidated, out var upgradeTokenLimit)
				.Join(upgradeTokenPriceValidated, out var upgradeTokenPrice)
				.Produce(() =>
				{
					var scheduleEntry = new Bundle();
					scheduleEntry.Set(Keys.UpgradeTokensShop.IntermediateConfig.Week, week);
					scheduleEntry.Set(Keys.UpgradeTokensShop.IntermediateConfig.UpgradeTokenName, upgradeToken.Name);
					scheduleEntry.Set(Keys.UpgradeTokensShop.IntermediateConfig.UpgradeTokenLimit, upgradeTokenLimit);
					scheduleEntry.Set(Keys.UpgradeTokensShop.IntermediateConfig.PriceCurrencyName, upgradeTokenPrice.Currency.Name);
					scheduleEntry.Set(Keys.UpgradeTokensShop.IntermediateConfig.PriceCurrencyAmount, upgradeTokenPrice.Amount);
					if (dayOfWeekOpt.TryGet(out var dayOfWeek))
					{
						scheduleEntry.Set(Keys.UpgradeTokensShop.IntermediateConfig.Day, dayOfWeek.ToString());
					}

					return scheduleEntry;
				});
		}

		/// <summary>
		/// Accepts three-letter English day abbreviations in any case, so "MON" and "mon" both give
		/// Monday. An absent value and "*" both yield None. Any other text becomes an error that
		/// names the blueprint and the DayOfWeek column.
		/// </summary>
		private static Validated<Maybe<DayOfWeek>, Error> ParseDayOfWeek(Blueprint blueprint, BundleSnapshot entrySource)
		{
			return ValidationHelpers
				.ValidatedStringOpt(entrySource, blueprint, Keys.UpgradeTokensShop.RawConfig.Schedule.DayOfWeek)
				.Map<Maybe<DayOfWeek>>(dayOfWeekOpt =>
				{
					if (!dayOfWeekOpt.TryGet(out var dayOfWeek))
					{
						return Maybe<DayOfWeek>.None;
					}

					Validated<Maybe<DayOfWeek>, Error> dayOfWeekValidated = dayOfWeek.ToLowerInvariant() switch
					{
						"mon" => Maybe.Some(DayOfWeek.Monday),
						"tue" => Maybe.Some(DayOfWeek.Tuesday),
						"wed" => Maybe.Some(DayOfWeek.Wednesday),
						"thu" => Maybe.Some(DayOfWeek.Thursday),
						"fri" => Maybe.Some(DayOfWeek.Friday),
						"sat" => Maybe.Some(DayOfWeek.Saturday),
						"sun" => Maybe.Some(DayOfWeek.Sunday),
						"*" => Maybe<DayOfWeek>.None,
						_ => new Error(
							ValidationHelpers.Source(blueprint),
							ValidationHelpers.Location(Keys.UpgradeTokensShop.RawConfig.Schedule.DayOfWeek),
							"Unknown day of week '" + dayOfWeek + "'"),
					};
					return dayOfWeekValidated;
				});
		}
	}
}
