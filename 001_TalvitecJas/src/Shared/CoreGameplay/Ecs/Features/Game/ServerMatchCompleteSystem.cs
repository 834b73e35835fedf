/*
 * Notifies every registered listener once, when the server game first reaches the EndBattle state.
 * It runs as a cleanup system, so it checks the state after the frame's execute systems have run.
 * The _wasFinished flag is set after the first notification and is never cleared, so one instance
 * reports only one match.
 */
using System;
using Entitas;
using Talvitec.Jas.Shared.Logging;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Game
{
    public sealed class ServerMatchCompleteSystem : ICleanupSystem
    {
        private static readonly ILog Log = LogManager.CreateLog<ServerMatchCompleteSystem>();

        private readonly Contexts _contexts;
        private readonly IServerMatchCompletedSystem[] _listeners;
        private bool _wasFinished;

        public ServerMatchCompleteSystem(Contexts contexts, IServerMatchCompletedSystem[] listeners)
        {
            _contexts = contexts;
            _listeners = listeners;
        }

        public void Cleanup()
        {
            var game = _contexts.server.gameEntity;

            if (!game.hasGameState || game.gameState.state != GameStates.EndBattle)
            {
                return;
            }

            if (_wasFinished)
            {
                return;
            }

            OnMatchCompleted();

            _wasFinished = true;
        }

        private void OnMatchCompleted()
        {
            Log.Debug("Server match completed");

            // Each listener is called inside its own try block, so an exception from one is logged
            // and the remaining listeners are still called.
            foreach (var listener in _listeners)
            {
                try
                {
                    listener.OnMatchCompleted();
                }
                catch (Exception e)
                {
                    Log.Error(e, $"Unexpected error in ${listener.GetType().Name}.$OnMatchCompleted handler.");
                }
            }
        }
    }
}
