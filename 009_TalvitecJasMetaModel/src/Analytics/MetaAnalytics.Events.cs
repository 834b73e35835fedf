/*
 * Stores player analytics events in a dedicated item on the player, and supplies builders for
 * reward and shop purchase events. MetaAnalytics finds or creates the "analytics" item, and each
 * event is a bundle holding an id, a transaction id, a name, a UTC time and an attribute snapshot.
 * RewardReceivedEvent and ShopPurchaseEventBuilder gather attributes, serialize granted things to
 * JSON with Json.NET, and pass them to IMetaAnalytics.Track. VoidMetaAnalytics accepts the same
 * calls and keeps nothing.
 */
using System;
using System.Collections.Generic;
using Talvitec.Jas.Meta.Model.Leagues;
using Talvitec.Jas.Meta.Model.Shops.LootBox;
using Talvitec.Meta.Engine.Core.Commons;
using Talvitec.Meta.Engine.Core.Engine.Flow;
using Talvitec.Meta.Engine.Core.Engine.Model;
using JetBrains.Annotations;
using Newtonsoft.Json;
using Talvitec.Jas.Meta.Model.Characters;
using Talvitec.Jas.Meta.Model.Shops;
using Talvitec.Jas.Meta.Model.Weapons;
using Talvitec.Jas.Meta.Model.Analytics;
using Talvitec.Jas.Meta.Model.Quests;

namespace Talvitec.Jas.Meta.Model.Analytics {
	public partial class MetaAnalytics : IMetaAnalytics {
		/// <summary>
		/// This is None only when Create found no analytics item and was told not to create one.
		/// </summary>
		private readonly Maybe<Item> _events;
		private readonly string _transactionId;
		private readonly Maybe<string> _activeSubscriptionId;
		
		private static readonly ItemId AnalyticsItemId = ItemId.ValueOf("analytics");
		private static readonly BundleKey SubscriptionKey = "subscription";
		
		private static readonly BundleKey EventIdSeqKey = "lid";

		private static readonly BundleKey EventStoreKey = "store";
		/// <summary>
		/// The keys "id" through "attr" are written by CreateEventBundle and read by
		/// CreateEventFromBundle. Renaming one means events already stored under the old key can no
		/// longer be read back.
		/// </summary>
		private static readonly BundleKey EventIdKey = "id";
		private static readonly BundleKey EventTransactionIdKey = "tx";

		private static readonly BundleKey EventNameKey = "name";

		private static readonly BundleKey EventTimeKey = "time";
		private static readonly BundleKey EventAttrsKey = "attr";

		public static MetaAnalytics Create(
			Player player, string transactionId, Maybe<string> activeSubscriptionId, bool @readonly
		) {
			// An existing analytics item is always reused, whether or not the call is read-only.
			if (player.Items.FindById(AnalyticsItemId).TryGet(out var item)) {
				return new MetaAnalytics(Maybe.Some(item), transactionId, activeSubscriptionId);
			}

			// A read-only call leaves the player unchanged and returns an instance with no item.
			if (@readonly) {
				return new MetaAnalytics(Maybe<Item>.None, transactionId, activeSubscriptionId);
			}

			// Otherwise the item is added to the player now, so later calls find it with the
			// lookup above.
			item = player.Items.New(AnalyticsItemId.AsString());

			return new MetaAnalytics(Maybe.Some(item), transactionId, activeSubscriptionId);
		}

		private MetaAnalytics(Maybe<Item> events, string transactionId, Maybe<string> activeSubscriptionId) {
			_events = events;
			_transactionId = transactionId;
			_activeSubscriptionId = activeSubscriptionId;
		}

		private static PlayerAnalyticsEvent CreateEventFromBundle(
			BundleSnapshot eventBundle
		) {
			// Every field is read with Get and no fallback, and bundles written by
			// CreateEventBundle always carry all five keys.
			var eventId = eventBundle.Find(EventIdKey).Map(value => value.AsInt()).Get();
			var eventTransactionId = eventBundle.Find(EventTransactionIdKey).Map(value => value.AsString()).Get();
			var eventName = eventBundle.Find(EventNameKey).Map(value => value.AsString()).Get();
			var eventTime = eventBundle.Find(EventTimeKey).Map(value => value.AsDateTime()).Get();
			var eventAttrs = eventBundle.Find(EventAttrsKey).Map(value => value.AsBundleSnapshot()).Get();
			
			return new PlayerAnalyticsEvent(
				eventId, eventTransactionId, eventName, eventTime, eventAttrs
			);
		}

		/// <summary>
		/// The time is taken from DateTime.UtcNow when the bundle is made rather than passed in.
		/// The attributes go in as the snapshot CreateSnapshot makes at this call.
		/// </summary>
		private static Bundle CreateEventBundle(int eventId, string eventTransactionId, string eventName, Bundle eventAttrs) {
			return new Bundle {
				[EventIdKey] = eventId,
				[EventTransactionIdKey] = eventTransactionId,
				[EventNameKey] = eventName,
				[EventTimeKey] = DateTime.UtcNow,
                [EventAttrsKey] = eventAttrs.CreateSnapshot()
			};
		}
	}

	/// <summary>
	/// Track and RemoveSentEvents do nothing, and GetNotSentEvents returns an empty array for any
	/// id. It has no state, so the single Instance is shared and the constructor is private.
	/// </summary>
	public class VoidMetaAnalytics : IMetaAnalytics {
		public static readonly IMetaAnalytics Instance = new VoidMetaAnalytics();
		
		private VoidMetaAnalytics() { }

		public IReadOnlyCollection<PlayerAnalyticsEvent> GetNotSentEvents(Maybe<int> lastSentEventId) {
			return Array.Empty<PlayerAnalyticsEvent>();
		}

		public void Track(string eventName, Bundle eventAttrs) { }

		public void RemoveSentEvents(int lastSentEventId) { }
	}

	public class PlayerAnalyticsRemoveSentEventsCommand : ICommand {
		public int LastSendEventId;
	}

	[UsedImplicitly]
	public class RewardReceivedEvent {
		private readonly RewardSource _source;
		private readonly string _rewardContainerId;
		/// <summary>
		/// Things are appended in the order they are granted, and that order is kept in the
		/// serialized reward JSON.
		/// </summary>
		private readonly List<RewardThingDto> _receivedThings = new List<RewardThingDto>();

		public RewardReceivedEvent(RewardSource source, string rewardContainerId) {
			_source = source;
			_rewardContainerId = rewardContainerId;
		}
		
		/// <summary>
		/// Each call adds a new entry, so granting the same currency twice gives two entries rather
		/// than one summed amount.
		/// </summary>
		public void RegisterGrantedCurrency(Currency currency, int amount) {
			_receivedThings.Add(new RewardThingDto("currency", name: currency.Name, amount));
		}

		public void RegisterGrantedFactionExp(Faction faction, int amount) {
			_receivedThings.Add(new RewardThingDto("factionExp", name: faction.Name, amount));
		}

		/// <summary>
		/// Tracked as "reward_received" with the source, its parameters, the container id and the
		/// things as one Json.NET string. A Void source (a paid loot box slot, whose rewards go out
		/// with the shop purchase) is not tracked.
		/// </summary>
		public void TrackTo(IMetaAnalytics analytics) {
			if (_source == RewardSource.Void) {
				return;
			}

			var attrs = new Bundle {
				["source"] = _source.Source,
				["reward_id"] = _rewardContainerId,
				["reward"] = JsonConvert.SerializeObject(_receivedThings)
			};
			// source_id and source_number are added only when the source carries them. For
			// example, FactionLevelUp(f, 3) gives source "level_up_faction", source_id set to the
			// faction's name and source_number 3.
			_source.StringParam.Just(param => attrs["source_id"] = param);
			_source.IntParam.Just(param => attrs["source_number"] = param);
			analytics.Track("reward_received", attrs);
		}
	}

	[UsedImplicitly]
	public class RewardSource {
		/// <summary>
		/// RewardSource defines no equality, so TrackTo's check is by reference and skips only this
		/// instance, not any other source with an empty name.
		/// </summary>
		public static readonly RewardSource Void = new RewardSource("", Maybe<string>.None, Maybe<int>.None);
		public readonly string Source;
		public readonly Maybe<string> StringParam;
		public readonly Maybe<int> IntParam;

		public static RewardSource Quest(string questId) {
			return new RewardSource("quest", Maybe.Some(questId), Maybe<int>.None);
		}
		
		public static RewardSource AccountLevelUp(int levelNumber) {
			return  new RewardSource("level_up_account", Maybe<string>.None, Maybe.Some(levelNumber));
		}
		
		public static RewardSource FactionLevelUp(Faction faction, int levelNumber) {
			return new RewardSource("level_up_faction", Maybe.Some(faction.Name), Maybe.Some(levelNumber));
		}
		
		public static RewardSource LeagueDivision(LeaguesDivision division) {
			return  new RewardSource("league_division", Maybe.Some(division.DivisionId.Value), Maybe<int>.None);
		}

		public static RewardSource WeeklyCalendar(string calendarId, int dayNumber) {
			// Days count from 1; a zero or negative day throws before any source is made.
			if (dayNumber <= 0) {
				throw new ArgumentOutOfRangeException(nameof(dayNumber), dayNumber, "The value must be greater than 0");
			}
			return  new RewardSource("reward_calendar", Maybe.Some(calendarId), Maybe.Some(dayNumber));
		}

		/// <summary>
		/// A priced slot maps to Void, so TrackTo sends nothing. A free slot is reported as
		/// "shop_reward" with source_id "free".
		/// </summary>
		public static RewardSource LootBoxShop(LootBoxShopSlotDescription slot) {
			if (slot.Price.HasValue) {
				return Void;
			}
			return new RewardSource("shop_reward", Maybe.Some("free"), Maybe<int>.None);
		}

		private RewardSource(string source, Maybe<string> stringParam, Maybe<int> intParam) {
			Source = source;
			StringParam = stringParam;
			IntParam = intParam;
		}
	}
	
	/// <summary>
	/// Json.NET serializes the public fields, so each entry appears in the JSON as Category, Name
	/// and Quantity.
	/// </summary>
	internal class RewardThingDto {
		public readonly string Category;
		public readonly string Name;
		public readonly int Quantity;

		public RewardThingDto(string category, string name, int quantity) {
			Category = category;
			Name = name;
			Quantity = quantity;
		}
	}

	/// <summary>
	/// Each call writes straight into one attribute bundle and returns the same builder, so a later
	/// call overwrites keys set by an earlier one. For example, calling SubCategory after
	/// PurchasedItem replaces "mech".
	/// </summary>
	public sealed class ShopPurchaseEventBuilder {
		private static readonly BundleKey ItemIdAttr = "item_id";
		private static readonly BundleKey Currency = "currency";
		private static readonly BundleKey CurrencyAmount = "value";
		private static readonly BundleKey Sku = "sku";
		private static readonly BundleKey AccessTypeAttr = "access_type";
		private static readonly BundleKey Category = "category";
		private static readonly BundleKey SubCategoryAttr = "sub_category";
		private static readonly BundleKey RewardId = "reward_id";
		private static readonly BundleKey RewardJson = "reward";
		
		private string _itemId;
		private string _currency;
		private int? _currencyAmount;
		private AccessType? _accessType;
		private string _category;
		private string _subCategory;
		private string _rewardId;
		private string _rewardJson;
		private List<RewardThingDto> _rewards;

		private Bundle _eventAttributes = new Bundle();
		
		public ShopPurchaseEventBuilder Spent(Price price) {
			return Spent(price.Currency.Name, price.Amount);
		}

		/// <summary>
		/// This records currency "free", value 0 and category "buy".
		/// </summary>
		public ShopPurchaseEventBuilder SpentNothing() {
			return Spent("free", 0);
		}
		
		/// <summary>
		/// Category "buy" marks in-game currency, against "inapp" from SpentIap. If both are
		/// called, the last one decides the currency, value and category, but a sku set by SpentIap
		/// stays.
		/// </summary>
		public ShopPurchaseEventBuilder Spent(string currency, int amount) {
			_eventAttributes[Currency] = currency;
			_eventAttributes[CurrencyAmount] = amount;
			_eventAttributes[Category] = "buy";
			return this;
		}
		
		public ShopPurchaseEventBuilder SpentIap(string sku, string currencyCode, double amount) {
			_eventAttributes[Currency] = currencyCode;
			// Here the value is stored as a double, while Spent stores an int.
			_eventAttributes[CurrencyAmount] = amount;
			_eventAttributes[Category] = "inapp";
			_eventAttributes[Sku] = sku;
			return this;
		}

		public ShopPurchaseEventBuilder SubCategory(string subCategory) {
			_eventAttributes[SubCategoryAttr] = subCategory;
			return this;
		}
        
		public ShopPurchaseEventBuilder PurchasedItem(CharacterDescription itemDescription, bool isRented) {
			_eventAttributes[SubCategoryAttr] = "mech";
			_eventAttributes[ItemIdAttr] = itemDescription.Id.Value;
			// A rented item reports access_type "subscription"; any other reports "default".
			_eventAttributes[AccessTypeAttr] = isRented ? "subscription" : "default";
			return this;
		}
        
		public ShopPurchaseEventBuilder PurchasedItem(WeaponDescription itemDescription, bool isRented) {
			_eventAttributes[SubCategoryAttr] = "weapon";
			_eventAttributes[ItemIdAttr] = itemDescription.Id.Value;
			_eventAttributes[AccessTypeAttr] = isRented ? "subscription" : "default";
			return this;
		}

		public ShopPurchaseEventBuilder ItemId(string itemId) {
			_eventAttributes[ItemIdAttr] = itemId;
			return this;
		}

		public ShopPurchaseEventBuilder LootBoxId(string id) {
			_eventAttributes[RewardId] = id;
			return this;
		}
		
		public ShopPurchaseEventBuilder RegisterGrantedCurrency(Currency currency, int amount) {
			// The list is created on the first grant, so an event with no grants carries no reward
			// key.
			_rewards ??= new List<RewardThingDto>();
			_rewards.Add(new RewardThingDto("currency", name: currency.Name, amount));

			return this;
		}
		
		/// <summary>
		/// The same bundle is passed to Track each time, so a second call sends it again, with the
		/// reward JSON rewritten from the current list.
		/// </summary>
		public void TrackTo(IMetaAnalytics analytics) {
			if (_rewards != null && _rewards.Count > 0) {
				_eventAttributes[RewardJson] = JsonConvert.SerializeObject(_rewards);
			}
            
			analytics.Track("shop_purchase", _eventAttributes);
		}
	}
}
