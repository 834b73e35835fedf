using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Talvitec.Analytics.Client;
using Talvitec.Jas.Client.Analytics;
using Talvitec.Jas.Client;
using Talvitec.Jas.Client.Applications.Managers.Auth;
using Talvitec.Jas.Client.Features.ConnectionQuality;
using Talvitec.Jas.Client.Features.Hud;
using Talvitec.Jas.Client.Core.GUI.System;
using Talvitec.Jas.Client.Meta;
using Talvitec.Jas.Client.Plugins.Singular;
using Talvitec.Jas.Client.Settings;
using Talvitec.Jas.Client.UI;
using Talvitec.Jas.Client.UI.GuiSystem;
using Talvitec.Jas.Meta.Model.Tutorial;
using Talvitec.Jas.Shared;
using Talvitec.Meta.Engine.Api.Commons.Serialization.Json;
using Talvitec.Meta.Engine.Client;
using Talvitec.Meta.Engine.Commons;
using Talvitec.Meta.Engine.Core.Commons;
using UnityEngine.EventSystems;
using UnityEngine.LowLevel;
using UnityEngine.UI;
using TalvitecJas.Tests.Meta;
using Xunit;

namespace TalvitecJas.Tests.App
{
    /// <summary>Connection loss, the reconnect and disconnect dialogs (meta and battle).</summary>
    [Collection("Unity engine state")]
    public class ConnectionLossTests
    {
        /// <summary>
        /// With the meta connection lost and the server out of reach, a command sent through
        /// PlayerManagerHighLevel (joined as InitializeMetaClientState joins it, over the
        /// in-memory gateway) opens the reconnect dialog; once the server answers again, the
        /// dialog's button retries, the command goes through and the dialog closes.
        /// </summary>
        [Fact]
        public async Task LostMetaConnectionShowsTheReconnectDialogAndRetriesOnItsButton()
        {
            var app = new AppContainer().Application;
            var (transport, options) = MetaClient.Gateway();
            var cache = new GameConfigCache(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N")), GameEnvironmentKind.Local);
            var gatewayClient = new GatewayClient(transport, JsonSerializer.Instance, cache);
            var jasPlayerManager = new JasPlayerManager(new AutoReconnectMetaApi(transport, gatewayClient, new PlayerManager(gatewayClient, cache)));
            PlayerManagerHighLevel player = null;
            var analytics = new AnalyticsClient(new CompositeAnalyticsEventStorage(new List<IAnalyticsEventsStorage>()), new AnalyticsSystemTimeFactory());
            var forwarder = new PlayerMetaAnalyticsEventsForwarder(GameEnvironmentKind.Local, () => player, analytics);
            player = new PlayerManagerHighLevel(jasPlayerManager, app.GuiManager, app.ProcessAggregatorsFactory, forwarder,
                new SingularController(), new DateTimeProvider(gatewayClient));
            await player.Auth(new AuthFactorManager().GetPlayerAuthFactors());
            var gui = (GUIManager)app.GuiManager;

            options.ConnectionException = Maybe.Some<Exception>(new MetaEngineException("Connection refused"));
            transport.Disconnect();
            var command = player.ExecuteCommand(new TutorialStepMarkAsCompletedCommand { steps = new[] { "Quests" } }, withoutThrobber: true);
            for (var i = 0; i < 200 && CurrentDialog(gui) != GuiMap.MetaDisconnectDialog.PathToPrefab; i++)
                await Task.Delay(10);
            Assert.Equal(GuiMap.MetaDisconnectDialog.PathToPrefab, CurrentDialog(gui));
            Assert.False(command.IsCompleted);

            options.ConnectionException = Maybe<Exception>.None;
            Tap(gui);
            var state = await command.WaitAsync(TimeSpan.FromSeconds(5));

            Assert.True(state.Tutorial.IsTutorialStepCompleted("Quests"));
            Assert.NotEqual(GuiMap.MetaDisconnectDialog.PathToPrefab, CurrentDialog(gui));
        }

        /// <summary>
        /// In battle (GameDisconnectHudSystem, as CcgNetworkGame adds it, with DisconnectConfig's
        /// timings), once the system's start delay has passed a lost connection opens the
        /// disconnect dialog with its exit button locked; when the button unlocks, a tap on it
        /// leaves the match.
        /// </summary>
        [Fact]
        public void LostBattleConnectionShowsTheDisconnectDialogWhoseButtonLeavesTheMatch()
        {
            var app = new AppContainer().Application;
            var gui = (GUIManager)app.GuiManager;
            var connection = new ConnectionQuality { Quality = ConnectionQualityType.None };
            var finish = new FinishGameService();
            var system = new GameDisconnectHudSystem(connection, gui, finish);

            var stopwatch = Stopwatch.StartNew();
            for (; stopwatch.Elapsed < TimeSpan.FromSeconds(15) && CurrentDialog(gui) != GuiMap.DisconnectDialog.PathToPrefab; Thread.Sleep(50))
                system.Execute();
            Assert.Equal(GuiMap.DisconnectDialog.PathToPrefab, CurrentDialog(gui));
            Tap(gui);
            Assert.False(finish.ExistRequest);

            for (var i = 0; i < 45; i++)
                EngineLoop.Frame(0.25f);
            Tap(gui);

            Assert.True(finish.ExistRequest);
            Assert.NotEqual(GuiMap.DisconnectDialog.PathToPrefab, CurrentDialog(gui));
        }

        private sealed class ConnectionQuality : IGameConnectionQualityService
        {
            public ConnectionQualityType Quality { get; set; }
            public Maybe<float> FindMetric(ConnectionQualityMetric metric) => Maybe<float>.None;
        }

        private static string CurrentDialog(GUIManager gui) => gui.GetCurrentView(new List<string>()).ViewDescription.PathToPrefab;

        /// <summary>Taps the current dialog's button, as the player's pointer would.</summary>
        private static void Tap(GUIManager gui)
        {
            var button = ((GuiComponentedView)gui.GetCurrentView(new List<string>()).View).GetComponentInChildren<Button>(true);
            ExecuteEvents.Execute<IPointerClickHandler>(button.gameObject, new PointerEventData(EventSystem.current), (h, d) => h.OnPointerClick((PointerEventData)d));
        }
    }
}
