/*
 * Builds the spawn HUD feature and the service that owns the spawn screen. Create makes one
 * SpawnScreenService and passes it to both systems it adds, so they share the same screen and the
 * same stored drop team. SpawnScreenService keeps the latest drop team so it is applied whether it
 * arrives before or after the screen is created. It creates the screen only when none is open and
 * clears its reference on close.
 */
using System;
using System.Collections.Generic;
using Talvitec.Jas.Client.CoreGameplay.Ecs.Systems;
using Talvitec.Jas.Client.Core.Components;
using Talvitec.Jas.Client.Core.GUI;
using Talvitec.Jas.Client.Core.GUI.System;
using Talvitec.Jas.Client.Core.GUI.ExampleImplementation;
using Services.ResourcesStorageService;
using Talvitec.Jas.Client.UI.GuiSystem;
using Talvitec.Jas.Client.UI.Minimap;
using Talvitec.Jas.Client.Analytics;
using Talvitec.Jas.Shared.CoreGameplay;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.DropTeam;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Game;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services.Network;
using Talvitec.Jas.Shared.Hierarchy;

namespace Talvitec.Jas.Client.UI.SpawnPanel
{
    public static class HudSpawnSystems
    {
        public static Entitas.Systems Create(Contexts contexts, CcgActorId playerActorId, ITimeService timeService, 
            IClientToServerConnection connection,
            IGuiManager guiManager, IResourceContextManager resourceContextManager, IMinimapManager minimapManager, 
            IFinishGameService finishGameService, TimeSpan spawnPanelAfterDeathDelay, HierarchyLocator hierarchyLocator,
            AnalyticsHelper analyticsHelper)
        {
            // Entitas runs added systems in insertion order, so the drop-team view system executes
            // before the character-selection system.
            var systems = new Feature("HudSpawnSystems");
            var spawnScreenService = new SpawnScreenService(guiManager, resourceContextManager, minimapManager, contexts, analyticsHelper);
            systems.Add(new ClientSetDropTeamViewSystem(contexts, spawnScreenService));
            systems.Add(new ClientSelectCharacterForSpawnSystem(playerActorId, contexts, timeService, 
                spawnScreenService, connection, minimapManager, finishGameService, spawnPanelAfterDeathDelay, hierarchyLocator));
            return systems;
        }
    }
        
    public class SpawnScreenService : ISpawnScreenService
    {
        public GuiControllerSpawnScreen Screen { get; private set; }
        private PlayerDropTeam _dropTeam;
        private readonly IGuiManager _guiManager;
        private readonly IResourceContextManager _resourceContextManager;
        private readonly IMinimapManager _minimapManager;
        private readonly Contexts _contexts;
        private readonly AnalyticsHelper _analyticsHelper;
        
        public SpawnScreenService(IGuiManager guiManager, IResourceContextManager resourceContextManager, IMinimapManager minimapManager,
            Contexts contexts, AnalyticsHelper analyticsHelper)
        {
            _minimapManager = minimapManager;
            _guiManager = guiManager;
            _resourceContextManager = resourceContextManager;
            _contexts = contexts;
            _analyticsHelper = analyticsHelper;
        }

        public void SetDropTeam(PlayerDropTeam dropTeam)
        {
            _dropTeam = dropTeam;
            // Stores the team first, so a screen created later picks it up; a screen that is
            // already open is updated right away.
            Screen?.SetDropTeam(_dropTeam);
        }

        public void CreateScreen()
        {
            // Does nothing while a screen exists, so analytics are reported once per screen
            // opening.
            if (Screen == null)
            {
                _analyticsHelper.ReportMechOnSpawn(_contexts);
                
                // Passes the minimap manager keyed by its interface's type name; the spawn screen
                // hands these parameters to its minimap controller.
                var controllerParams = new GuiControllerSimpleParams
                    (new Dictionary<string, object>
                        { { typeof(IMinimapManager).ToString(), _minimapManager } });
                Screen = _guiManager
                    .CreateDialog<GuiControllerSpawnScreen, GuiComponentedView, ModelsComponentContainer>
                        (GuiMap.SpawnScreen, ShowDialogOptions.DefaultScreenOption, controllerParams, "commonUiResourceContext");
                // Inject must come before SetDropTeam, because the drop team's card assets load
                // through the resource context manager.
                Screen.Inject(_resourceContextManager);
                if (_dropTeam != null)
                {
                    Screen.SetDropTeam(_dropTeam);
                }
                Screen.Minimap.LoadMap(_contexts.server.game.map);
            }
        }

        public void CloseScreen()
        {
            if (Screen != null)
            {
                Screen.Close();
                // Clearing the reference lets the next CreateScreen build a new screen.
                Screen = null;
            }
        }
    }
}
