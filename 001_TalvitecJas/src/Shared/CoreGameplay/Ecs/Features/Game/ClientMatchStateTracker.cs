/*
 * Turns the replicated server game state into EnterGameState and ExitGameState event entities,
 * once per change. It keeps a flag for each GameStates value, all false at first. Each Execute
 * compares the flags with the current state and creates one event entity for each flag that flips.
 */
using System;
using System.Collections.Generic;
using Entitas;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Game
{
    public class ClientMatchStateTracker : IExecuteSystem
    {
        private readonly Contexts _contexts;
        private readonly List<GameStates> _states;
        private readonly Dictionary<GameStates, bool> _previousGameStates;

        public ClientMatchStateTracker(Contexts contexts)
        {
            _contexts = contexts;
            _states = new List<GameStates>();
            _previousGameStates = new Dictionary<GameStates, bool>();
            // Every enum value gets an entry here, so the dictionary lookup in Execute never
            // misses.
            foreach (GameStates stateValue in Enum.GetValues(typeof(GameStates)))
            {
                _states.Add(stateValue);
                _previousGameStates.Add(stateValue, false);
            }
        }

        public void Execute()
        {
            // Until the game entity and its state exist, no events are made and the flags stay
            // false, so the first known state produces only an enter event.
            if (!_contexts.server.hasGame)
            {
                return;
            }

            if (!_contexts.server.gameEntity.hasGameState)
            {
                return;
            }

            var serverMatchStateComponent = _contexts.server.gameEntity.gameState;
            // Example: a change from Battle to EndBattle flips two flags, which gives one
            // ExitGameState(Battle) entity and one EnterGameState(EndBattle) entity, created in
            // enum value order.
            foreach (var state in _states)
            {
                var previousState = _previousGameStates[state];
                var currentState = serverMatchStateComponent.state == state;
                if (currentState == previousState)
                {
                    continue;
                }

                var eventEntity = _contexts.events.CreateEntity();
                if (currentState)
                {
                    eventEntity.AddEnterGameState(state);
                }
                else
                {
                    eventEntity.AddExitGameState(state);
                }

                _previousGameStates[state] = currentState;
            }
        }
    }
}
