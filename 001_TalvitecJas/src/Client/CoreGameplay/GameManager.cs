/*
 * Owns one networked match on the client: the constructor records an analytics event, builds a
 * CcgNetworkGame from the injected services and subscribes a per-tick handler to the time
 * provider. Each tick steps Unity physics when automatic simulation is off, lets the game service
 * itself, then checks the finish service. Once that service reports finished, the handler stops
 * sounds, passes the result to the game and unsubscribes itself. Dispose tears down sounds, the
 * subscription and the game whether or not the match finished.
 */
using System;
using Talvitec.Jas.Client.Applications.Managers.PlayerSettings;
using Talvitec.Jas.Client.Core.Aggregators;
using Talvitec.Jas.Client.Core.GUI.System;
using Talvitec.Jas.Client.Core.Localizations;
using Talvitec.Jas.Client.CoreGameplay.Ecs.Services.Input;
using Talvitec.Jas.Client.Utils;
using Talvitec.Jas.Client.Meta;
using Talvitec.Jas.Client.UI;
using Talvitec.Jas.Meta.Model;
using Talvitec.Jas.Meta.Model.Config;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Processes;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services.Network;
using Entitas;
using Talvitec.Jas.Client.Features.Camera;
using Services.ResourcesStorageService;
using Talvitec.Jas.Shared;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Aiming;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Events;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Game;
using Talvitec.Jas.Shared.Interfaces;
using Talvitec.Jas.Shared.Model;
using Talvitec.Jas.Shared.Utils;
using Talvitec.Meta.Engine.Client;
using Talvitec.Meta.Engine.Core.Commons;
using UnityEngine;
using Talvitec.Jas.Client.MetaTutorial;
using ILog = Talvitec.Jas.Shared.Logging.ILog;
using LogManager = Talvitec.Jas.Shared.Logging.LogManager;
using GameId = Talvitec.Jas.Shared.Model.GameId;

namespace Talvitec.Jas.Client.CoreGameplay
{
    public class GameManager : IGameManager, IDisposable
    {
        public ICcgGame Game { get; }

        private readonly ITimeProvider _timeProvider;
        private readonly IFinishGameService _finishGameService;
        private readonly ISoundService _soundService;

        public GameManager(JasGameConfig gameConfig, ITimeProvider timeProvider,
            IFinishGameService finishGameService, IClientWarmUpService warmUpService, Maybe<GameId> gameId,
            GameMode gameMode, string gameMap, PlayerId playerId, string playerName, IAimSettings aimSettings,
            IClientToServerConnection connection, IGameSettings gameSettings,
            IViewService viewService, IBattleHudService battleHudService, IBotManager botManager,
            IPlayerActorReceiver playerActorReceiver, ICameraManager cameraManager, IInputManager inputService,
            IManagerPlayerSettings playerSettings, IInputEventsProvider externalEventProviders, IGuiManager guiManager,
            IResourceSystem resourceSystem, IResourceContextManager resourceContextManager,
            IProcessAggregatorsFactory processAggregatorsFactory, IMatchResultsSettingsProvider matchResultsSettingsProvider,
            ISoundService soundService, ILocalizationManager localization, IPlayerManagerHighLevel playerManager,
            Contexts contexts, Ecs.ICommonMetaData commonMetaData, ICoreTutorialController tutorialController)
        {
            // Sent before the game exists; with no game id the battle_id field reads "(none)".
            contexts.client.analyticsClient.analyticsClient
                .CreateEvent("player_start_connecting_to_game")
                .Set("battle_id", gameId.Map(id => id.Value).GetOrElse("(none)"))
                .Complete();
            
            _timeProvider = timeProvider;
            _soundService = soundService;

            // The statistics and time services are created fresh for this game, while the screen
            // service is the shared UnityScreenService instance.
            Game = new CcgNetworkGame(gameId, gameMode, gameMap, playerId,
                playerName, gameConfig, new Ecs.Services.StatisticsService(),
                connection, new TimeService(), Ecs.Services.UnityScreenService.Instance,
                aimSettings,
                gameSettings, viewService, battleHudService, botManager, playerActorReceiver,
                cameraManager, inputService, finishGameService, warmUpService, _soundService,
                playerSettings, externalEventProviders, guiManager, resourceSystem,
                resourceContextManager, processAggregatorsFactory, matchResultsSettingsProvider, localization,
                playerManager, contexts, GameRoomInfo.TrackPerformance, commonMetaData, tutorialController);

            _finishGameService = finishGameService;

            // Subscription is the last step, so every field HandleUpdate reads is assigned before
            // the first tick can reach it.
            _timeProvider.Subscribe(HandleUpdate);
        }

        public void Dispose()
        {
            // Sounds are stopped and unregistered before the game is destroyed; the unsubscribe
            // also covers a match that never finished and still has the handler attached.
            _soundService.StopAll(null);
            _soundService.UnregisterAll();
            _timeProvider.UnSubscribe(HandleUpdate);
            Game.Destroy();
        }

        private void HandleUpdate(float deltaTime)
        {
            // With Physics.autoSimulation off Unity does not step physics by itself, so the scene
            // is advanced here by the same delta the game receives, keeping physics and game logic
            // in step.
            if (!Physics.autoSimulation)
            {
                Physics.Simulate(deltaTime);
            }

            Game.Service();
            // Unsubscribing right after MatchComplete means this handler reports the result once
            // and stops calling Game.Service from then on.
            if (_finishGameService.Finished)
            {
                _soundService.StopAll(null);
                Game.MatchComplete(_finishGameService.GameResult);
                _timeProvider.UnSubscribe(HandleUpdate);
            }
        }
    }
}
