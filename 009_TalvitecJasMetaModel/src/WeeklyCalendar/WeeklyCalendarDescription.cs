/*
 * Immutable definition of one calendar: an id, the length of each time frame, an ordered list of
 * daily reward entries, two optional notify spans and an optional subscription tier.
 */
using System;
using System.Collections.Generic;
using Talvitec.Jas.Meta.Model.Rewards;
using Talvitec.Jas.Meta.Model.Subscriptions;
using Talvitec.Meta.Engine.Core.Commons;
using JetBrains.Annotations;

namespace Talvitec.Jas.Meta.Model.WeeklyCalendar {
	public class WeeklyCalendarDescription {
		public static readonly TimeSpan DefaultTimeFrame = TimeSpan.FromHours(24);

		/// <summary>
		/// Also the item id under which PlayerWeeklyCalendar stores each player's progress.
		/// </summary>
		[PublicAPI]
		public readonly string Id;
		public readonly TimeSpan TimeFrame;
		/// <summary>
		/// Entry i holds the reward for day i+1 of a cycle.
		/// </summary>
		public readonly IReadOnlyList<Entry> Entries;
		public readonly Maybe<TimeSpan> Notify1;
		public readonly Maybe<TimeSpan> Notify2;
		public readonly Maybe<SubscriptionTier> SubscriptionTier;

		public WeeklyCalendarDescription(string id, TimeSpan timeFrame, IReadOnlyList<Entry> entries, Maybe<TimeSpan> notify1, Maybe<TimeSpan> notify2, Maybe<SubscriptionTier> subscriptionTier) {
			Id = id;
			TimeFrame = timeFrame;
			Entries = entries;
			Notify1 = notify1;
			Notify2 = notify2;
			SubscriptionTier = subscriptionTier;
		}

		public class Entry {
			public readonly RewardsContainer Reward;

			public Entry(RewardsContainer reward) {
				Reward = reward;
			}
		}
	}
}
