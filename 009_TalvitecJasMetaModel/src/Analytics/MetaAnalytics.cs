using System;
using System.Collections.Generic;
using System.Linq;
using Talvitec.Meta.Engine.Core.Commons;
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace Talvitec.Jas.Meta.Model.Analytics {
	/// <summary>
	/// Events are kept in the player's "analytics" item until the client reports them sent: "lid"
	/// holds the last event id given out, and "store" maps each event id to its bundle.
	/// </summary>
	public partial class MetaAnalytics {
		/// <summary>
		/// Events after lastSentEventId (all of them when it is None), in id order.
		/// </summary>
		public IReadOnlyCollection<PlayerAnalyticsEvent> GetNotSentEvents(Maybe<int> lastSentEventId) {
			if (!_events.TryGet(out var item) || !item.TryGetAsBundle(EventStoreKey, out var store)) {
				return Array.Empty<PlayerAnalyticsEvent>();
			}

			var result = new List<PlayerAnalyticsEvent>(store.Size);
			foreach (var pair in store) {
				var playerEvent = CreateEventFromBundle(pair.Value.AsBundleSnapshot());
				if (!lastSentEventId.TryGet(out var lastSent) || playerEvent.Id > lastSent) {
					result.Add(playerEvent);
				}
			}
			result.Sort(PlayerAnalyticsEventByIdComparer.Instance);
			return result;
		}

		/// <summary>
		/// Stores the event under the next id, with the active subscription (if any) added to its
		/// attributes. A read-only instance has no item and stores nothing.
		/// </summary>
		public void Track(string eventName, Bundle eventAttrs) {
			if (!_events.TryGet(out var item)) {
				return;
			}

			if (_activeSubscriptionId.TryGet(out var subscriptionId)) {
				eventAttrs[SubscriptionKey] = subscriptionId;
			}

			var eventId = item.GetAsInt(EventIdSeqKey, 0) + 1;
			item[EventIdSeqKey] = eventId;

			if (!item.TryGetAsBundle(EventStoreKey, out var store)) {
				store = new Bundle();
				item[EventStoreKey] = store;
			}
			store[eventId] = CreateEventBundle(eventId, _transactionId, eventName, eventAttrs);
		}

		/// <summary>
		/// Drops every stored event up to and including lastSentEventId; the id sequence goes on.
		/// </summary>
		public void RemoveSentEvents(int lastSentEventId) {
			if (!_events.TryGet(out var item) || !item.TryGetAsBundle(EventStoreKey, out var store)) {
				return;
			}

			var sentKeys = store
				.Where(pair => pair.Value.AsBundleSnapshot()[EventIdKey].AsInt() <= lastSentEventId)
				.Select(pair => pair.Key)
				.ToList();
			foreach (var key in sentKeys) {
				store.Remove(key);
			}
		}
	}
}
