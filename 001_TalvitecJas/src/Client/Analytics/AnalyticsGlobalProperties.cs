/*
 * Sets analytics global properties and forwards the analytics events that the player model
 * accumulates to the analytics client. Two static helpers set the player id, environment and build
 * properties at setup. On each PushAnalyticsUpdates call, PlayerMetaAnalyticsEventsForwarder
 * refreshes the player-level global properties and sends the events newer than a locally stored
 * last-sent id. It saves that id after every event. It then runs a command that removes the sent
 * events from the player and returns the updated player.
 */
using Talvitec.Analytics.Client;
using Talvitec.Jas.Client.Applications.Managers.PlayerSettings;
using Talvitec.Jas.Client.Meta;
using Talvitec.Jas.Client.Persistence;
using Talvitec.Jas.Client.Settings;
using Talvitec.Jas.Client.Tools;
using Talvitec.Jas.Meta.Model;
using Talvitec.Jas.Meta.Model.Analytics;
using Talvitec.Jas.Meta.Model.Progressions;
using Talvitec.Meta.Engine.Core.Commons;
using Talvitec.Meta.Engine.Core.Engine.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Talvitec.Jas.Client.Analytics
{
    public static class PlayerGlobalAnalytic
    {
        public const string LevelAccount = "level_account";
        public const string LevelBastion = "level_bastion";
        public const string LevelHermit = "level_hermit";
        public const string LevelEmpyreal = "level_empyreal";
        public const string BalanceSoft = "balance_soft";
        public const string BalanceHard = "balance_hard";
        public const string RegDate = "reg_date";

        /// <summary>
        /// Holds every player-level global property name defined above, for lookups by name.
        /// </summary>
        public static readonly HashSet<string> All = new()
        {
            LevelAccount, LevelBastion, LevelHermit, LevelEmpyreal, BalanceSoft, BalanceHard, RegDate
        };

        public static void Setup(IAnalyticsClient analyticsClient, IManagerPlayerSettings playerSettings)
        {
            AnalyticsCompanion.SetPlayerId(analyticsClient, playerSettings.Id);
        }
    }

    public static class SystemGlobalAnalytic
    {
        private const string EnvironmentProperty = "environment";
        private const string ApplicationBuildIdProperty = "build_id";

        public static void Setup(IAnalyticsClient analyticsClient, string environment)
        {
            analyticsClient.SetGlobalProperty(EnvironmentProperty, environment);
            analyticsClient.SetGlobalProperty(ApplicationBuildIdProperty,
                InGameBuildInfo.Instance.VersionBuildCommitInfo());
        }
    }

    public class PlayerMetaAnalyticsEventsForwarder
    {
        private readonly IAnalyticsClient _analyticsClient;
        /// <summary>
        /// Lazy, so the per-player storage and the playerManager factory call it needs run only on
        /// first use, not at construction. The storage key is prefixed with the environment kind,
        /// so each environment keeps its own last-sent id.
        /// </summary>
        private readonly Lazy<PlayerLocalDataStorage<PlayerMetaAnalyticsEventsForwarderDataHolder>> _localData;

        public PlayerMetaAnalyticsEventsForwarder(GameEnvironmentKind environmentKind,
            Func<IPlayerManagerHighLevel> playerManager, IAnalyticsClient analyticsClient)
        {
            _analyticsClient = analyticsClient;
            _localData = new Lazy<PlayerLocalDataStorage<PlayerMetaAnalyticsEventsForwarderDataHolder>>(() =>
                new PlayerLocalDataStorage<PlayerMetaAnalyticsEventsForwarderDataHolder>(playerManager(),
                    $"{environmentKind}_analytics_forwarder"));
        }

        /// <summary>
        /// Global properties are set before any event is sent, so they hold the player's current
        /// levels, balances and ids. When nothing is pending, the player is returned unchanged and
        /// no command is executed.
        /// </summary>
        public async Task<JasPlayer> PushAnalyticsUpdates(JasPlayer player, JasPlayerManager playerManager)
        {
            SetAnalyticsGlobalParameters(player);

            var lastSentEventId = GetLastSentEventId();
            var events = player.Analytics.GetNotSentEvents(lastSentEventId);
            if (events.Count == 0)
            {
                return player;
            }

            foreach (var @event in events)
            {
                SendEvent(@event);
                // The id is saved after each event rather than once after the loop. If an
                // exception occurs partway, the stored id is that of the last event actually sent,
                // and a later call resumes from there instead of resending earlier ones.
                SetLastSentEventId(@event.Id);
            }

            // The removal command gets the id of the final event sent, and the player returned by
            // the manager after applying it becomes the result.
            return await playerManager.ExecuteCommand(new PlayerAnalyticsRemoveSentEventsCommand
            {
                LastSendEventId = events.Last().Id
            });
        }

        private void SetAnalyticsGlobalParameters(JasPlayer player)
        {
            AnalyticsCompanion.SetPlayerId(_analyticsClient, player.Id);
            AnalyticsCompanion.SetPlayerBattlesCount(_analyticsClient, player.BattlesCount);
            _analyticsClient.SetGlobalProperty(PlayerGlobalAnalytic.LevelAccount, player.AccountProgression.Level);
            _analyticsClient.SetGlobalProperty(PlayerGlobalAnalytic.LevelHermit,
                player.AccountProgression[Faction.Hermit].Level);
            _analyticsClient.SetGlobalProperty(PlayerGlobalAnalytic.LevelBastion,
                player.AccountProgression[Faction.Bastion].Level);
            _analyticsClient.SetGlobalProperty(PlayerGlobalAnalytic.LevelEmpyreal,
                player.AccountProgression[Faction.Empyreal].Level);
            _analyticsClient.SetGlobalProperty(PlayerGlobalAnalytic.BalanceSoft, player.Wallet.Get(Currencies.Soft));
            _analyticsClient.SetGlobalProperty(PlayerGlobalAnalytic.BalanceHard, player.Wallet.Get(Currencies.Hard));
            // The registration date is set only when the player has one; otherwise this property
            // is not touched on this call.
            if (player.CreatedAt.TryGet(out var createdAt))
            {
                _analyticsClient.SetGlobalProperty(PlayerGlobalAnalytic.RegDate, createdAt);
            }
        }

        private void SendEvent(PlayerAnalyticsEvent @event)
        {
            // Each event carries its meta id, transaction id and creation time alongside its own
            // attributes.
            var eventParams = _analyticsClient.CreateEvent(@event.Name);
            eventParams.Set("meta_event_id", @event.Id);
            eventParams.Set("meta_event_tx", @event.TransactionId);
            eventParams.Set("meta_event_time", @event.CreatedAt);

            foreach (KeyValuePair<BundleKey, BundleValue> attr in @event.Attrs)
            {
                var (key, value) = attr;
                // Attribute values are dispatched by their underlying type. Values of any type
                // other than string, int, double, bool or DateTime are skipped without error.
                var bundleValueType = value.UnderlyingType;
                if (bundleValueType == typeof(string))
                {
                    eventParams.Set(key.AsString(), value.AsString());
                }
                else if (bundleValueType == typeof(int))
                {
                    eventParams.Set(key.AsString(), value.AsInt());
                }
                else if (bundleValueType == typeof(double))
                {
                    eventParams.Set(key.AsString(), value.AsDouble());
                }
                else if (bundleValueType == typeof(bool))
                {
                    eventParams.Set(key.AsString(), value.AsBool());
                }
                else if (bundleValueType == typeof(DateTime))
                {
                    eventParams.Set(key.AsString(), value.AsDateTime());
                }
            }

            // Called last, after every parameter is set on the event created by CreateEvent.
            eventParams.Complete();
        }

        private Maybe<int> GetLastSentEventId()
        {
            var lastSentEventId = _localData.Value.Get(data => data.LastSentEventId);
            // A stored null means no event has been sent yet in this environment and becomes None,
            // which GetNotSentEvents receives in place of an id.
            return lastSentEventId == null ? Maybe<int>.None : Maybe<int>.Some((int) lastSentEventId);
        }

        private void SetLastSentEventId(int eventId)
        {
            _localData.Value.Set(data => data.LastSentEventId = eventId);
        }
    }

    public class PlayerMetaAnalyticsEventsForwarderDataHolder
    {
        /// <summary>
        /// Null until the first event is sent and saved.
        /// </summary>
        public int? LastSentEventId { get; set; }
    }
}
