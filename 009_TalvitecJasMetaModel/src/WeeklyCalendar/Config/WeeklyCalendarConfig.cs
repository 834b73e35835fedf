/*
 * Converts weekly calendar definitions between raw game config blueprints,
 * WeeklyCalendarDescription objects and internal game config blueprints. Parse checks raw
 * blueprints against the rewards intermediate config and gathers every error rather than stopping
 * at the first. Serialize writes descriptions to internal blueprints, and Deserialize reads them
 * back, resolving reward containers by id from a RewardsCollection. Both readers take each
 * blueprint carrying the calendar tag. They also take the blueprint with the general calendar id
 * when it is untagged, without adding it twice.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using Talvitec.Jas.Meta.Model.Config;
using Talvitec.Jas.Meta.Model.Rewards;
using Talvitec.Jas.Meta.Model.Subscriptions;
using Talvitec.Jas.Meta.Model.Utils;
using Talvitec.Meta.Engine.Core.Commons;
using Talvitec.Meta.Engine.Core.Engine.Model;
using Newtonsoft.Json;
using ValidationHelpers = Talvitec.Jas.Meta.Model.Config.ValidationHelpers;

namespace Talvitec.Jas.Meta.Model.WeeklyCalendar.Config {
	public static class ConfigKeys {
		/// <summary>
		/// Parse and Deserialize also look this id up directly when no tagged blueprint has it, and
		/// DefaultGeneralCalendar uses it as its id.
		/// </summary>
		public static readonly BlueprintId GeneralCalendarBlueprintId = BlueprintId.ValueOf("weekly_calendar");
		public static readonly Tag Tag = Tag.ValueOf("weekly_calendar");

		// Bundle keys in the raw game config describing the weekly calendar
		public static class Raw {
			public static readonly BundleKey TimeFrame = "TimeFrame";
			public static readonly BundleKey RewardsContainerId = "Reward";
			public static readonly BundleKey Notify1 = "Notify1";
			public static readonly BundleKey Notify2 = "Notify2";
			public static readonly BundleKey SubscriptionTier = "SubscriptionTier";
		}

		// Bundle values in internal game config representing the weekly calendar
		public static class Internal {
			/// <summary>
			/// Internal keys reuse the raw names, so only the Entries list is new; a serialized
			/// entry keeps its reward container id under the same Reward key the raw config uses.
			/// </summary>
			public static readonly BundleKey TimeFrame = Raw.TimeFrame;
			public static readonly BundleKey EntriesList = "Entries";
			public static readonly BundleKey Notify1 = Raw.Notify1;
			public static readonly BundleKey Notify2 = Raw.Notify2;
			public static readonly BundleKey SubscriptionTier = Raw.SubscriptionTier;

			public static class Entry {
				public static readonly BundleKey RewardsContainerId = Raw.RewardsContainerId;
			}
		}
	}

	public static class WeeklyCalendarConfig {
		/// <summary>
		/// errors starts as null and is passed by ref to every StripErrors call; if it is non-null
		/// at the end, the error list is returned instead of the calendars, so one bad blueprint
		/// fails the whole parse while the others are still checked.
		/// </summary>
		public static Validated<IReadOnlyList<WeeklyCalendarDescription>, Error> 
			Parse(GameConfig rawGameConfig, RewardsIntermediateConfig rewards) {
			List<Error> errors = null;
			List<WeeklyCalendarDescription> calendars = new List<WeeklyCalendarDescription>();
			bool generalCalendarFound = false;

			foreach (var dto in rawGameConfig.Blueprints.FindByTag(ConfigKeys.Tag)) {
				var calendar = dto
					.Parse(rewards)
					.StripErrors(ref errors);

				if (calendar != null) {
					calendars.Add(calendar);
				}

				// Set even when parsing failed, so a broken general calendar is not parsed a
				// second time by the fallback below.
				if (dto.Id == ConfigKeys.GeneralCalendarBlueprintId) {
					generalCalendarFound = true;
				}
			}

			// Fallback for a general calendar blueprint that exists without the tag; it is parsed
			// the same way and appended last.
			if (!generalCalendarFound && rawGameConfig.Blueprints.FindById(ConfigKeys.GeneralCalendarBlueprintId).TryGet(out var generalCalendar)) {
				var calendar = generalCalendar
					.Parse(rewards)
					.StripErrors(ref errors);

				if (calendar != null) {
					calendars.Add(calendar);
				}
			}

			if(errors != null) {
				return errors;
			}

			return calendars;
		}

		public static IReadOnlyList<Blueprint> Serialize(IReadOnlyList<WeeklyCalendarDescription> calendars) {
			List<Blueprint> blueprints = new List<Blueprint>(calendars.Count);

			foreach (var calendar in calendars) {
				blueprints.Add(calendar.Serialize());
			}

			return blueprints;
		}

		/// <summary>
		/// Mirror of Parse over the internal config without validation, including the general
		/// calendar by id when it is untagged.
		/// </summary>
		public static IReadOnlyList<WeeklyCalendarDescription> Deserialize(GameConfig internalGameConfig, RewardsCollection rewards) {
			List<WeeklyCalendarDescription> calendars = new List<WeeklyCalendarDescription>();
			bool generalCalendarFound = false;

			foreach (var dto in internalGameConfig.Blueprints.FindByTag(ConfigKeys.Tag)) {
				calendars.Add(dto.Deserialize(rewards));

				if (dto.Id == ConfigKeys.GeneralCalendarBlueprintId) {
					generalCalendarFound = true;
				}
			}

			if (!generalCalendarFound && internalGameConfig.Blueprints.FindById(ConfigKeys.GeneralCalendarBlueprintId).TryGet(out var generalCalendarBlueprint)) {
				var calendar = generalCalendarBlueprint.Deserialize(rewards);
				calendars.Add(calendar);
			}

			return calendars;
		}

		/// <summary>
		/// Fallback general calendar: 24-hour frames, no entries, and no notify spans or tier;
		/// PlayerWeeklyCalendar.Update returns at once for a calendar with no entries.
		/// </summary>
		internal static readonly WeeklyCalendarDescription DefaultGeneralCalendar = new WeeklyCalendarDescription(ConfigKeys.GeneralCalendarBlueprintId.Value,
			WeeklyCalendarDescription.DefaultTimeFrame, Array.Empty<WeeklyCalendarDescription.Entry>(), Maybe<TimeSpan>.None,
			Maybe<TimeSpan>.None, Maybe.None<SubscriptionTier>());
	}

	public static class WeeklyCalendarDescriptionParser {
		/// <summary>
		/// TimeFrame, Notify1, Notify2 and SubscriptionTier come from the blueprint's own keys and
		/// are all optional, while each bundle in DataList becomes one day's entry; every check
		/// runs before errors is examined, so all problems are reported together.
		/// </summary>
		public static Validated<WeeklyCalendarDescription, Error> Parse(this Blueprint blueprint, RewardsIntermediateConfig rewards) {
			List<Error> errors = null;

			string id = blueprint.Id.Value;

			var timeFrame = ValidationHelpers.ValidatedTimeSpanOpt(blueprint, blueprint, ConfigKeys.Raw.TimeFrame)
				.StripErrors(ref errors);

			var entries = new List<WeeklyCalendarDescription.Entry>(blueprint.DataList.Count);

			var notify1 = ValidationHelpers.ValidatedTimeSpanOpt(blueprint, blueprint, ConfigKeys.Raw.Notify1)
				.StripErrors(ref errors);

			var notify2 = ValidationHelpers.ValidatedTimeSpanOpt(blueprint, blueprint, ConfigKeys.Raw.Notify2)
				.StripErrors(ref errors);

			var subscriptionTier = blueprint.ValidatedEnumOpt<SubscriptionTier>(blueprint, ConfigKeys.Raw.SubscriptionTier).StripErrors(ref errors);

			// Entry order follows DataList, so the first bundle is day 1; a bundle whose reward
			// container fails validation is skipped, and its error makes the method return errors
			// instead.
			foreach (var bundle in blueprint.DataList) {
				var rewardsContainer = bundle.ValidatedRewardsContainer(blueprint, ConfigKeys.Raw.RewardsContainerId, rewards).StripErrors(ref errors);
				if(rewardsContainer != null) { 
					entries.Add(new WeeklyCalendarDescription.Entry(rewardsContainer));
				}
			}

			if (errors != null) {
				return errors;
			}

			return new WeeklyCalendarDescription(id, timeFrame.GetOrElse(WeeklyCalendarDescription.DefaultTimeFrame), entries, notify1, notify2, subscriptionTier);
		}
	}

	public static class WeeklyCalendarDescriptionSerializer {
		/// <summary>
		/// Reads a blueprint written by Serialize: TimeFrame falls back to 24 hours when absent,
		/// while Entries is read through the indexer and is expected to be present.
		/// </summary>
		public static WeeklyCalendarDescription Deserialize(this Blueprint blueprint, RewardsCollection rewards) {
			string id = blueprint.Id.Value;
			var timeFrame = blueprint.FindAsTimeSpan(ConfigKeys.Internal.TimeFrame).GetOrElse(WeeklyCalendarDescription.DefaultTimeFrame);
			var notify1 = blueprint.FindAsTimeSpan(ConfigKeys.Internal.Notify1);
			var notify2 = blueprint.FindAsTimeSpan(ConfigKeys.Internal.Notify2);
			var subscriptionTier = blueprint.FindAsEnum<SubscriptionTier>(ConfigKeys.Internal.SubscriptionTier);

			var entries = DeserializeEntries(blueprint[ConfigKeys.Internal.EntriesList].AsBundleSnapshot(), rewards);
			return new WeeklyCalendarDescription(id, timeFrame, entries, notify1, notify2, subscriptionTier);
		}

		/// <summary>
		/// The inverse of Deserialize: one blueprint tagged as a calendar, with the optional spans
		/// and tier written only when set.
		/// </summary>
		public static Blueprint Serialize(this WeeklyCalendarDescription calendar) {
			var bundle = new Bundle {
				[ConfigKeys.Internal.TimeFrame] = calendar.TimeFrame,
				[ConfigKeys.Internal.EntriesList] = Serialize(calendar.Entries),
			};
			calendar.Notify1.Just(notify1 => bundle[ConfigKeys.Internal.Notify1] = notify1);
			calendar.Notify2.Just(notify2 => bundle[ConfigKeys.Internal.Notify2] = notify2);
			// The tier is written as its enum name, which Deserialize reads with FindAsEnum.
			calendar.SubscriptionTier.Just(tier => bundle[ConfigKeys.Internal.SubscriptionTier] = tier.ToString());

			return new Blueprint(BlueprintId.ValueOf(calendar.Id), bundle.CreateSnapshot(), new HashSet<Tag> { ConfigKeys.Tag });
		}
			
		/// <summary>
		/// Entries go under integer keys 0 to n-1, so DeserializeEntries can rebuild them in day
		/// order from EntriesCount.
		/// </summary>
		static BundleSnapshot Serialize(IReadOnlyList<WeeklyCalendarDescription.Entry> entries) {
			var bundle = new Bundle();

			for (int i = 0; i < entries.Count; i++) {
				bundle[i] = Serialize(entries[i]);
			}

			return bundle.CreateSnapshot();
		}

		/// <summary>
		/// Only the container id is written; DeserializeEntry turns it back into a container with
		/// rewards.GetById.
		/// </summary>
		static BundleSnapshot Serialize(WeeklyCalendarDescription.Entry entry) {
			return new Bundle {
				[ConfigKeys.Internal.Entry.RewardsContainerId] = entry.Reward.Id,
			}.CreateSnapshot();
		}

		static IReadOnlyList<WeeklyCalendarDescription.Entry> DeserializeEntries(BundleSnapshot bundle, RewardsCollection rewards) {
			List<WeeklyCalendarDescription.Entry> entries = new List<WeeklyCalendarDescription.Entry>(bundle.EntriesCount);

			for (int i = 0; i < bundle.EntriesCount; i++) {
				var entry = DeserializeEntry(bundle[i].AsBundleSnapshot(), rewards);
				entries.Add(entry);
			}

			return entries;
		}

		static WeeklyCalendarDescription.Entry DeserializeEntry(BundleSnapshot bundle, RewardsCollection rewards) {
			var id = bundle[ConfigKeys.Internal.Entry.RewardsContainerId].AsString();

			return new WeeklyCalendarDescription.Entry(rewards.GetById(id));
		}
	}
}
