/*
 * Wraps an engine player and a versioned game config into one per-session object that builds every
 * feature module up front in the constructor. The constructor turns the optional context into a
 * transaction id and an offline flag, resolves the active subscription first, and feeds that into
 * analytics. Analytics then goes to the wallet and quests, and the characters, weapons and
 * progression objects go into the quest lifecycle context. Battle count and creation date live in
 * a "common_data" item: reads leave it absent when missing, while writes create it on demand.
 */
using System;
using System.Collections.Generic;
using Talvitec.Jas.Meta.Model.Analytics;
using Talvitec.Jas.Meta.Model.Characters;
using CharactersCollection = Talvitec.Jas.Meta.Model.Characters.CharactersCollection;
using Talvitec.Jas.Meta.Model.Config;
using Talvitec.Jas.Meta.Model.DropTeams;
using Talvitec.Jas.Meta.Model.Leagues;
using Talvitec.Jas.Meta.Model.Progressions;
using Talvitec.Jas.Meta.Model.Quests;
using Talvitec.Jas.Meta.Model.Quests.Counter;
using Talvitec.Jas.Meta.Model.Quests.Script;
using Talvitec.Jas.Meta.Model.Shops;
using Talvitec.Jas.Meta.Model.Shops.LootBox;
using Talvitec.Jas.Meta.Model.Subscriptions;
using Talvitec.Jas.Meta.Model.Tutorial;
using Talvitec.Jas.Meta.Model.Unlocks;
using Talvitec.Jas.Meta.Model.Weapons;
using Talvitec.Jas.Meta.Model.WeeklyCalendar;
using Talvitec.Jas.Meta.Model.WeeklyCalendar.Config;
using Talvitec.Jas.Meta.Model.Wallets;
using Talvitec.Meta.Engine.Core.Commons;
using Talvitec.Meta.Engine.Core.Engine.Flow;
using Talvitec.Meta.Engine.Core.Engine.Model;
using Player = Talvitec.Meta.Engine.Core.Engine.Model.Player;

namespace Talvitec.Jas.Meta.Model
{
    public sealed class JasPlayer
    {
        private readonly Player _raw;

        public JasPlayer(Player player, Versioned<JasGameConfig> config, Context context)
        {
            // A null context means offline construction, with an empty transaction id and no
            // request time.
            var transactionId = context?.TransactionId.Value ?? string.Empty;
            var isOffline = context == null;

            _raw = player;
            Config = config;

            Subscriptions = new PlayerSubscriptions(player, config.Value.Subscriptions);

            // The active subscription is checked at the context time, or at the current UTC time
            // when offline, and only its id is passed on to analytics.
            var activeSubscriptionId = Subscriptions
                .GetActiveSubscription(context?.Now ?? DateTime.UtcNow)
                .Map(s => s.Id);

            // Analytics must exist before the wallet and the quests manager, because both receive
            // it.
            Analytics = MetaAnalytics.Create(player, transactionId, activeSubscriptionId, isOffline);
            Tutorial = TutorialProgressManager.Create(player, isOffline);
            Wallet = new JasWallet(player.Wallet, Analytics);
            Characters = new CharactersCollection(_raw, config.Value, isOffline);
            Weapons = new WeaponsCollection(_raw, config.Value, isOffline);
            DropTeams = new PlayerDropTeams(player, config.Value.DropTeams);
            AccountProgression = new AccountProgression(player, config.Value.AccountProgression);
            UpgradeTokensShop = UpgradeTokensShop.Create(
                player.Items,
                config.Value.UpgradeTokensShopSchedule,
                config.Value.UpgradeTokensShopResetDescription,
                isOffline
            );
            QuestsManager = QuestsManager.From(player, config.Value.Quests, Analytics);
            // This reads QuestsManager, AccountProgression, Weapons and Characters, so it must
            // come after them. JasUnlocker receives this before the constructor finishes, so
            // Leagues, the calendars and LootBoxShop are still unassigned at that point.
            QuestLifecycleContext = new QuestLifecycleContext(
                QuestsManager.Quests, AccountProgression, config.Value.Weapons, config.Value.Characters,
                Weapons, Characters, new JasUnlocker(this));
            QuestCounterContext = new QuestCounterContext(config.Value.Characters);
            // The player is passed as a lambda rather than directly, so Leagues fetches this when
            // the lambda runs instead of at construction.
            Leagues = LeaguesPlayerTrait.Create(player, config.Value, () => this, isOffline);

            // Every configured calendar gets a player calendar. The one whose id matches the
            // general calendar blueprint is also stored in the obsolete field. If none match, that
            // field stays null; if several match, the last one wins.
            var weeklyCalendars = new List<PlayerWeeklyCalendar>(config.Value.WeeklyCalendars.Count);
            foreach (var description in config.Value.WeeklyCalendars)
            {
                var calendar = new PlayerWeeklyCalendar(player, description);
                weeklyCalendars.Add(calendar);
                if (description.Id == ConfigKeys.GeneralCalendarBlueprintId.Value)
                {
                    WeeklyCalendar = calendar;
                }
            }

            WeeklyCalendars = weeklyCalendars;
            LootBoxShop = new PlayerLootBoxShop(player, config.Value.LootBoxShop);
        }

        public PlayerId Id => _raw.Id;

        public string Name => _raw.Name;

        [Obsolete("Use WeeklyCalendars")]
        public readonly PlayerWeeklyCalendar WeeklyCalendar;

        public readonly IReadOnlyList<PlayerWeeklyCalendar> WeeklyCalendars;

        public readonly PlayerLootBoxShop LootBoxShop;

        /// <summary>
        /// All values read and written below share this single item; battle count and creation date
        /// are keys inside it.
        /// </summary>
        private static readonly ItemId CommonDataItemId = ItemId.ValueOf("common_data");

        // count of player's battles
        private static readonly BundleKey BattlesCountKey = "battles_count";

        private static readonly BundleKey CreatedAtKey = "created_at";

        ///<summary>Player's wallet</summary>
        public readonly JasWallet Wallet;

        /// <summary>
        /// Game configuration for current session. Contains Config.Value
        /// and object version used to create version-dependent instances:
        /// e.g. QuestLifecycle classes.
        /// Config and the version are immutable for the session duration
        /// until player logs off or game session switch is executed.
        /// </summary>
        public readonly Versioned<JasGameConfig> Config;

        /// <summary>
        /// Meta-Analytics manager. The API kept to JasAnalytics
        /// just for being no breaking changes.
        /// </summary>
        public readonly IMetaAnalytics Analytics;

        public readonly PlayerDropTeams DropTeams;

        public readonly CharactersCollection Characters;

        public readonly WeaponsCollection Weapons;

        public readonly UpgradeTokensShop UpgradeTokensShop;

        public readonly TutorialProgressManager Tutorial;

        public readonly AccountProgression AccountProgression;

        /// <summary>
        /// Quests module. Holds main quests data.
        /// </summary>
        public readonly QuestsManager QuestsManager;

        /// <summary>
        /// Computes quest state change based on their tasks.
        /// Depends on dynamic objects so should be recreated from time to time.
        /// </summary>
        public readonly QuestLifecycleContext QuestLifecycleContext;

        /// <summary>
        /// Counts quest tasks progress.
        /// </summary>
        public readonly QuestCounterContext QuestCounterContext;

        public readonly LeaguesPlayerTrait Leagues;

        /// <summary>
        /// Operation generator for subscription managing.
        /// </summary>
        public readonly PlayerSubscriptions Subscriptions;

        /// <summary>
        /// This is evaluated on every read and is empty when the common data item or its created_at
        /// key is missing.
        /// </summary>
        public Maybe<DateTime> CreatedAt => GetCreatedAtDate();

        public int BattlesCount
        {
            get => GetBattlesCount();
            set => SetBattlesCount(value);
        }

        /// <summary>
        /// The item is looked up by id and created only when absent, so callers always get an item
        /// to write into. Repeated calls return the same existing item rather than adding another.
        /// </summary>
        public Item GetOrCreateCommonData()
        {
            var items = _raw.Items;
            if (!items.FindById(CommonDataItemId).TryGet(out var commonData))
            {
                commonData = items.New(CommonDataItemId.AsString());
            }

            return commonData;
        }

        /// <summary>
        /// A missing item or a missing key both give 0. For example, a fresh player reads 0, and
        /// the read does not create the item.
        /// </summary>
        private int GetBattlesCount()
        {
            var commonData = FindCommonData();
            return commonData
                .FlatMap(commonData => commonData.Find(BattlesCountKey))
                .Map(value => value.AsInt())
                .GetOrElse(0);
        }

        /// <summary>
        /// Setting the count creates the common data item first if the player has none yet.
        /// </summary>
        private void SetBattlesCount(int newValue)
        {
            var commonData = GetOrCreateCommonData();
            commonData[BattlesCountKey] = newValue;
        }

        /// <summary>
        /// Like the battle count setter, this creates the common data item when needed. It
        /// overwrites any earlier date stored there.
        /// </summary>
        public void SetCreatedAtDate(DateTime newValue)
        {
            var commonData = GetOrCreateCommonData();
            commonData[CreatedAtKey] = newValue;
        }

        /// <summary>
        /// Unlike the battle count, this has no default value: it stays empty when nothing is
        /// stored.
        /// </summary>
        private Maybe<DateTime> GetCreatedAtDate()
        {
            var commonData = FindCommonData();
            return commonData
                .FlatMap(commonData => commonData.Find(CreatedAtKey))
                .Map(value => value.AsDateTime());
        }

        /// <summary>
        /// This is a lookup only, so the getters never add an item to the player just by reading.
        /// </summary>
        private Maybe<Item> FindCommonData()
        {
            return _raw.Items.FindById(CommonDataItemId);
        }
    }
}
