/*
 * Owns the in-match game messages screen and runs every message tracker against it. The
 * constructor builds the tracker list and adds one time-out tracker per remaining-time
 * notification configured for the current mode. Execute waits until the game component reports
 * meta data and initial data received, creates the screen once, and then passes it to each tracker
 * every frame. TearDown and match completion close the screen.
 */
using System.Collections.Generic;
using Entitas;
using Talvitec.Jas.Client.Core.Components;
using Talvitec.Jas.Client.Core.GUI;
using Talvitec.Jas.Client.Core.GUI.System;
using Talvitec.Jas.Client.Core.Localizations;
using Talvitec.Jas.Client.CoreGameplay;
using Talvitec.Jas.Client.UI;
using Talvitec.Jas.Client.UI.GuiSystem;
using Talvitec.Jas.Client.UI.Hud;
using Talvitec.Jas.Meta.Model;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Game;
using Talvitec.Jas.Shared.Interfaces;

namespace Talvitec.Jas.Client.Features.Hud.GameMessage
{
    public class GameMessagesHudSystem : IExecuteSystem, ITearDownSystem, IMatchCompleteSystem
    {
        private readonly Contexts _contexts;
        private readonly IGuiManager _guiManager;
        private GuiControllerGameMessagesScreen _uiController;
        private readonly List<IGameMessageEventTracker> _eventTrackers;

        private bool _isGameInitialized;

        public GameMessagesHudSystem(Contexts contexts, IGuiManager guiManager, ILocalizationManager localization,
            IGameSettings gameSettings, GameMode mode)
        {
            _contexts = contexts;
            _guiManager = guiManager;
            // List order is the order in which trackers run, and so the order in which their
            // messages are added within one frame.
            _eventTrackers = new List<IGameMessageEventTracker>
            {
                new GameMessageBeaconCapturedEventTracker(contexts),
                new GameMessageSelfKillingEventTracker(contexts, localization),
                new BossDamageRewardEventTracker(contexts, localization),
                new BossKilledEventTracker(contexts, localization),
                new BossWarningZoneEventTracker(contexts),
                new GameMessageTutorialEventTracker(contexts, localization),
                new GameMessagesContestZoneEventTracker(contexts, localization),
                new GameMessageRootOffsetTracker(contexts),
                new GameMessageTdmRemainingPlayersTracker(contexts, localization),
            };

            // Example: a config whose gameMode equals mode.Code and lists 60 and 10 adds two
            // time-out trackers, each firing once when time left drops below its value. Configs
            // for other modes are skipped.
            foreach (var config in gameSettings.RemainingTimeMessages)
            {
                if (config.gameMode != mode.Code)
                {
                    continue;
                }
                foreach (var timeout in config.remainingTimeSecondsNotifications)
                {
                    _eventTrackers.Add(new GameMessageTimeOutEventTracker(timeout, contexts, localization));
                }
            }
        }
        
        public void Execute()
        {
            if (IsGameInitialized() == false)
            {
                return;
            }
            
            // The screen is created on the first initialized frame rather than in the constructor,
            // so trackers never run without it.
            if (_uiController == null)
            {
                CreateScreen();
            }

            foreach (var eventTracker in _eventTrackers)
            {
                eventTracker.Execute(_uiController);
            }
        }

        public void TearDown()
        {
            CloseScreen();
        }

        private bool IsGameInitialized()
        {
            // Once both flags have been seen true, the result is latched and later calls skip
            // reading the game component.
            if (_isGameInitialized)
            {
                return true;
            }

            if (_contexts.server.hasGame == false)
            {
                return false;
            }
            var gameComponent = _contexts.server.game;
            _isGameInitialized = gameComponent.metaDataReceived && gameComponent.initialDataReceived;
            return _isGameInitialized;
        }

        private void CreateScreen()
        {
            _uiController = _guiManager
                .CreateDialog<GuiControllerGameMessagesScreen, GuiComponentedView, ModelsComponentContainer>(
                    GuiMap.GameMessagesScreen, ShowDialogOptions.DefaultScreenOption,
                    "commonUiResourceContext");
        }

        private void CloseScreen()
        {
            // The null check and the reset mean a second call does nothing, so TearDown after
            // MatchComplete does not close the screen twice.
            if (_uiController != null)
            {
                _uiController.Close();
                _uiController = null;
            }
        }

        public void MatchComplete(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Game.EndGameResult result)
        {
            CloseScreen();
        }
    }
}
