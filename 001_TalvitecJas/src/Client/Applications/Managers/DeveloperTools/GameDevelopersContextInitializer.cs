/*
 * Ties the game developer console context to a disposable lifetime. The constructor builds a
 * GameDeveloperConsoleContext from the injected services and activates it on the console. Dispose
 * deactivates it, so its commands are unregistered. The owner of this object decides how long the
 * in-match commands exist, and disposing it again has no further effect because the console skips
 * contexts it no longer holds.
 */
using System;
using Talvitec.Jas.Client.Applications.Managers.DeveloperTools.Connection;
using Talvitec.Jas.Client.Core.CoroutineSystem;
using Talvitec.Jas.Client.Core.GUI.System;
using Services.ResourcesStorageService;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Events;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Game;

namespace Talvitec.Jas.Client.Applications.Managers.DeveloperTools {
    public class GameDevelopersContextInitializer : IDisposable {
        private readonly GameDeveloperConsoleContext _devContext;
        private readonly IManagerDevelopersConsole _developersConsole;

        public GameDevelopersContextInitializer(
            IPlayerActorReceiver playerActorReceiver,
            IBotManager botManager,
            IManagerDevelopersConsole developersConsole,
            IFinishGameService finishGameService,
            ICoroutineManager coroutineManager,
            IResourceContextManager resourceContextManager,
            IGuiManager guiManager,
            GameDeveloperConnection connection,
            Contexts contexts) {
            _developersConsole = developersConsole;
            _devContext = new GameDeveloperConsoleContext(playerActorReceiver, botManager, finishGameService, coroutineManager, resourceContextManager, guiManager, connection, contexts);
            _developersConsole.ActivateContext(_devContext);
        }

        public void Dispose() {
            _developersConsole.DeactivateContext(_devContext);
        }
    }
}
