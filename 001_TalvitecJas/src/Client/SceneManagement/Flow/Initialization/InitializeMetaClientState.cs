/*
 * Sets up the meta-server connection. It builds a gateway transport and client, wraps them in the
 * player-manager layers the rest of the client uses, and binds these plus the squad, teammate and
 * player services in the DI container. It then waits for the connection to open. All construction
 * and binding happen when InitializationProcess is called, because InitMetaGatewayConnection and
 * CreatePlayerManager are plain methods; only WaitConnection is an iterator and yields. A failure
 * in either phase reaches OnError, which shows an error dialog without a retry.
 */
using System;
using System.Buffers;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Talvitec.Analytics.Client;
using Talvitec.Jas.Client.Analytics;
using Talvitec.Jas.Client.Applications.Managers.Auth;
using Talvitec.Jas.Client.Core.GUI.System;
using Talvitec.Jas.Client.Meta;
using Talvitec.Jas.Client.Persistence;
using Talvitec.Jas.Client.Plugins.Singular;
using Talvitec.Jas.Client.Settings;
using Talvitec.Jas.Client.UI;
using Talvitec.Jas.Client.Utils;
using Talvitec.Jas.Shared.Logging;
using Talvitec.Jas.Shared.MatchMaking.Squads;
using Talvitec.Meta.Engine.Api.Commons.Serialization.Json;
using Talvitec.Meta.Engine.Api.Protocol;
using Talvitec.Meta.Engine.Client;
using Talvitec.Meta.Engine.Commons;
using Talvitec.Meta.Engine.Commons.Serialization;
using Talvitec.Meta.Engine.Transport;
using Talvitec.Jas.Shared.Interfaces;
using Talvitec.Jas.Shared.Utils;
using Zenject;
using Application = UnityEngine.Application;
using GatewayClient = Talvitec.Meta.Engine.Client.GatewayClient;
using GatewayClientConfigCache = Talvitec.Jas.Client.Meta.GameConfigCache;
using IGatewayClientConfigCache = Talvitec.Meta.Engine.Client.IGatewayClientConfigCache;
using PlayerManager = Talvitec.Meta.Engine.Client.PlayerManager;
using TimeSpan = System.TimeSpan;
using Resources = UnityEngine.Resources;
using GameSettings = Talvitec.Jas.Client.Settings.GameSettings;
using LogCompanion = Talvitec.Jas.Shared.Logging.LogCompanion;

namespace Talvitec.Jas.Client.SceneManagement.Flow.Initialization
{
    public class InitializeMetaClientState : InitializeAsyncApplicationStateBase
    {
        [Inject] private readonly IGuiManager _guiManager;
        /// <summary>
        /// Supplies the gateway host and port and the disabled-feature list bound by
        /// InitializeEnvironmentSettingsState.
        /// </summary>
        private readonly CurrentClientEnvironmentSettings _environmentSettings;
        private readonly ISingularController _singularController;

        public InitializeMetaClientState(
            ApplicationContainer container,
            IInitializeApplicationPipeline pipeline,
            ISingularController singularController,
            CurrentClientEnvironmentSettings environmentSettings
        ) : base(container, pipeline)
        {
            _environmentSettings = environmentSettings;
            _singularController = singularController;
        }

        protected override IEnumerator InitializationProcess()
        {
            // Exceptions thrown during this call, before any yield, are caught by the base wrapper
            // when it creates the enumerator.
            return InitMetaGatewayConnection(
                _environmentSettings.MetaGatewayHost,
                _environmentSettings.MetaGatewayPort
            );
        }

        private IEnumerator InitMetaGatewayConnection(string host, int port)
        {
            LogCompanion.Info(Log, $"Meta initialized (host={host},port={port})");

            // Cached configs are stored under Application.persistentDataPath in "configs_cache",
            // together with the current environment kind.
            var gameConfigCache = new GameConfigCache(GetGameConfigsPath(), GameSettings.Instance.GetCurrentEnvironment().environment);
            var jsonSerializer = JsonSerializer.Instance;

            // Host and port are read from the settings field here. The method's parameters feed
            // only the log line, and both carry the same values.
            var transport = new GatewayTransport(
                _environmentSettings.MetaGatewayHost,
                _environmentSettings.MetaGatewayPort,
                MsgPackSerializer.Instance,
                new DefaultTypeRegistry(),
                new RcpCodeResolver(),
                TimeSpan.FromSeconds(5),
                ChannelCompression.Lz4,
                null,
                3 * 1024 * 1024
            );

            return CreatePlayerManager(
                transport, 
                gameConfigCache, 
                jsonSerializer
            );
        }

        private IEnumerator CreatePlayerManager(
            IGatewayTransport transport,
            IGatewayClientConfigCache configsCache,
            JsonSerializer serializer
        )
        {
            // Order matters below. IAuthFactorManager and IAnalyticsClient must already be
            // resolvable, and services created later receive the instances built here.
            var gatewayClient = new GatewayClient(transport, serializer, configsCache);

            var gatewayClientDisposable =
                new GatewayClientDisposer(
                    gatewayClient);


            var playerManager = new PlayerManager(gatewayClient, configsCache);
            // IMetaApi, JasPlayerManager and PlayersProvider all receive this auto-reconnecting
            // wrapper rather than the raw gateway client.
            var autoreconnectMetaApi = new AutoReconnectMetaApi(transport, gatewayClient, playerManager);

            Di.BindInstance(gatewayClient);
            Di.Resolve<IAuthFactorManager>().SetGatewayClient(gatewayClient);
            Di.Bind<IMetaApi>()
                .FromInstance(autoreconnectMetaApi)
                .AsSingle();
            
            var dateTimeService = new DateTimeProvider(gatewayClient);
            
            Di.BindInterfacesAndSelfTo<DateTimeProvider>().FromInstance(dateTimeService).AsSingle();
            
            var jasPlayerManager = new JasPlayerManager(autoreconnectMetaApi);
            Di.Bind<JasPlayerManager>()
                .FromInstance(jasPlayerManager)
                .AsSingle();

            // Это не магия -- хитрое заворачивание ссылки на PlayerManager для решения циклической зависимости --
            // используем менеджер аналитики, которая получает IPlayerManager.
            IPlayerManagerHighLevel[] playerManagerClojure = new IPlayerManagerHighLevel[1];

            // The getter reads the array element only when invoked, so it returns null if invoked
            // before the assignment below, for example while the PlayerManagerHighLevel
            // constructor runs.
            var analyticsEventsForwarder = new PlayerMetaAnalyticsEventsForwarder(
                GameSettings.Instance.GetCurrentEnvironment().environment,
                () => playerManagerClojure[0],
                Di.Resolve<IAnalyticsClient>()
            );

            var playerManagerHighLevel = new
                PlayerManagerHighLevel(
                    jasPlayerManager,
                    Container.GuiManager,
                    Container.ProcessAggregatorsFactory,
                    analyticsEventsForwarder,
                    _singularController,
                    dateTimeService
                );

            // From here on, the forwarder's getter returns playerManagerHighLevel.
            playerManagerClojure[0] = playerManagerHighLevel;

            // Later states such as InitializeContentLocker and InitializeIapPurchasesState resolve
            // this binding.
            Di.Bind<IPlayerManagerHighLevel>().FromInstance(playerManagerHighLevel).AsSingle();
            Di.Bind<UserPrefs>().FromInstance(new UserPrefs(playerManagerHighLevel));

            BindSquadManager(gatewayClient, playerManager);

            // Instantiate lets the container inject whatever RecentTeammatesProvider needs from
            // the bindings made above.
            var recentTeammatesProvider = Di.Instantiate<RecentTeammatesProvider>();
            Di.Bind<IRecentTeammatesProvider>()
                .FromInstance(recentTeammatesProvider)
                .AsSingle();

            var playersProvider = new PlayersProvider(autoreconnectMetaApi);
            Di.Bind<IPlayersProvider>().FromInstance(playersProvider).AsSingle();

            // Connect starts only after every binding is in place. WaitConnection just observes
            // the returned task.
            return WaitConnection(gatewayClient.Connect());
        }

        private void BindSquadManager(GatewayClient gatewayClient, PlayerManager playerManager)
        {
            var squadSettings = Resources.Load<SquadsSettings>("Settings/SquadsSettings");
            // The settings are bound even when squads are disabled; their timeouts are read only
            // for the enabled SquadManager.
            Di.Bind<SquadsSettings>().FromInstance(squadSettings).AsSingle();

            Di.BindInterfacesAndSelfTo<EmptySquadProvider>().FromNew().AsSingle();

            var timeProvider = Di.Resolve<ITimeProvider>();
            
            var mainThreadActionQueue = new MainThreadActionsQueue(timeProvider);


            ISquadManager squadManager;
            // "squads" is the name EnrichDisabledFeatures adds when the environment's
            // disableSquads flag is set. In that case SquadManagerDisabled is bound in its place,
            // so ISquadManager resolves on both branches.
            if (!_environmentSettings.IsFeatureDisabled("squads"))
            {
                squadManager = new SquadManager(
                    gatewayClient,
                    playerManager,
                    timeProvider,
                    mainThreadActionQueue,
                    DefaultWaitTimeResolverFactory.Instance,
                    squadSettings.IncomeInviteTimeout,
                    squadSettings.OutcomeInviteTimeout,
                    squadSettings.CheckSquadPeriod,
                    squadSettings.GoToMatchMakingQueueTimeout
                );
            }
            else
            {
                squadManager = new SquadManagerDisabled();
            }

            Di.Bind<ISquadManager>().FromInstance(squadManager).AsSingle();
        }

        private static string GetGameConfigsPath()
        {
            return Path.Combine(Application.persistentDataPath, "configs_cache");
        }

        private static IEnumerator WaitConnection(Task connectionTask)
        {
            // The non-blocking wait comes first so the main thread keeps running. The Wait call
            // afterwards returns at once and only rethrows a failed or canceled connection as an
            // AggregateException, which the base wrapper catches.
            yield return connectionTask.WaitWithCoroutine();

            connectionTask.Wait();
        }

        protected override void OnError(Exception exception)
        {
            base.OnError(exception);

            // The dialog runs on this state's aggregator. Unlike
            // InitializeEnvironmentSettingsState, no Retry is passed, so nothing in this state
            // restarts the connection attempt.
            ProcessAggregator.RegisterIEnumerateProcessor(
                _guiManager.ShowErrorDialog(
                    "error_dialog_title",
                    "error_dialog_description",
                    "error_dialog_accept"
                )
            );
        }
    }
}
