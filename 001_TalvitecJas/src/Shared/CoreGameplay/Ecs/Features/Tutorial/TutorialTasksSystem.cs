/*
 * On each frame, Execute compares the desired state with _isActive and acts only on a change.
 * Creating the screen also installs a new TutorialTasksController in the service locator, and the
 * complete-task action reports to that controller.
 */
using Entitas;
using Talvitec.Jas.Client.Core.Components;
using Talvitec.Jas.Client.Core.GUI;
using Talvitec.Jas.Client.Core.GUI.System;
using Talvitec.Jas.Client.UI;
using Talvitec.Jas.Client.UI.CoreTutorial;
using Talvitec.Jas.Client.UI.GuiSystem;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Game;
using Talvitec.Jas.Shared.Interfaces;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Tutorial
{
    /// <summary>
    /// Shows the tasks screen while the game is in Battle or RespawnScreenImmortal. It closes the
    /// screen in any other state, when the match completes or when the game is torn down.
    /// </summary>
    public sealed class TutorialTasksSystem : IExecuteSystem, IMatchCompleteSystem, ITearDownSystem
    {
        private readonly IGuiManager _guiManager;
        private readonly Contexts _contexts;

        /// <summary>
        /// Holds the last state Execute decided. MatchComplete and TearDown close the screen
        /// without changing it, so Execute reopens the screen only after the state leaves the shown
        /// states and returns.
        /// </summary>
        private bool _isActive;
        private GuiControllerTutorialTasksScreen _screen;

        public TutorialTasksSystem(IGuiManager guiManager, Contexts contexts)
        {
            _guiManager = guiManager;
            _contexts = contexts;
        }

        public void Execute()
        {
            // Without a client game or a server game entity, the screen is left as it is.
            if (!_contexts.client.hasGame)
            {
                return;
            }
            
            var gameEntity = _contexts.server.gameEntity;
            if (gameEntity == null)
            {
                return;
            }

            var state = gameEntity.gameState.state;
            var isNeedShow = state is GameStates.Battle or GameStates.RespawnScreenImmortal;
            // Acting only on a change avoids creating a dialog every frame. For example, moving
            // from Battle to RespawnScreenImmortal keeps the same screen open.
            if (isNeedShow == _isActive)
            {
                return;
            }

            if (isNeedShow)
            {
                CreateScreen();
            }
            else
            {
                CloseScreen();
            }

            _isActive = isNeedShow;
        }

        private void CreateScreen()
        {
            _screen = _guiManager.CreateDialog<GuiControllerTutorialTasksScreen, GuiComponentedView, ModelsComponentContainer>(
                GuiMap.TutorialTasksScreen,
                ShowDialogOptions.DefaultScreenOption,
                "commonUiResourceContext");
            // The controller wraps the new screen. Replacing it in the service locator sends later
            // task completions to this screen.
            var controller = new TutorialTasksController(_screen);
            _contexts.serviceLocator.ReplaceTutorialTasksController(controller);
        }

        private void CloseScreen()
        {
            // The null-conditional call makes closing a no-op when no screen was created, for
            // example on teardown before any battle.
            _screen?.Close();
            _screen = null;
        }

        public void MatchComplete(EndGameResult result)
        {
            CloseScreen();
        }

        public void TearDown()
        {
            CloseScreen();
        }
    }
}
