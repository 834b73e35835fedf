/*
 * Drives cheat-based game flow from the client, with two one-shot steps checked on every Execute.
 * Before battle state, a CheatStartGameRequest is sent once, either at once when
 * GameRoomInfo.SpawnCharacter has a value or when a CheatStartGameInputEvent entity exists. Once
 * battle state is reached, a stored SpawnCharacter value becomes a
 * SpawnCharacterFromDropTeamSlotEvent input entity, which ClientSelectCharacterForSpawnSystem
 * turns into a spawn request. The two flags make each step happen at most once per system
 * instance.
 */
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services.Network;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Game;
using Talvitec.Jas.Shared.Network.Messages;

namespace Talvitec.Jas.Client.CoreGameplay.Ecs.Systems
{
    public class ClientCheatInputSystem : IExecuteSystem
    {
        private readonly Contexts _contexts;
        private readonly IClientToServerConnection _connection;
        private readonly IGroup<InputEntity> _startGameEvents;
        /// <summary>
        /// Latched to true after the first start request. StartGame never resets it.
        /// </summary>
        private bool _startGameWasSent;
        private bool _spawnCharacterWasSent;

        public ClientCheatInputSystem(Contexts contexts, IClientToServerConnection connection)
        {
            _contexts = contexts;
            _connection = connection;
            _startGameEvents = contexts.input.GetGroup(InputMatcher.CheatStartGameInputEvent);
        }

        public void Execute()
        {
            StartGame();
            SpawnCharacter();
        }

        private void StartGame()
        {
            if (_startGameWasSent)
            {
                return;
            }
            if (GameUtils.IsBattleState(_contexts))
            {
                return;
            }

            // A preset SpawnCharacter value starts the game without waiting for a cheat input
            // event.
            if (GameRoomInfo.SpawnCharacter.HasValue)
            {
                var request = CheatStartGameRequest.Get();
                _connection.SendReliable(request);
                request.Recycle();
                _startGameWasSent = true;
                return;
            }

            // Any number of matching input events still produce exactly one request, because the
            // loop returns after the first.
            foreach (var e in _startGameEvents)
            {
                var request = CheatStartGameRequest.Get();
                _connection.SendReliable(request);
                request.Recycle();
                _startGameWasSent = true;
                return;
            }
        }

        private void SpawnCharacter()
        {
            if (_spawnCharacterWasSent)
            {
                return;
            }

            if (!GameUtils.IsBattleState(_contexts))
            {
                return;
            }

            // With no stored value, the flag is latched anyway, so this check runs only once after
            // battle state begins.
            if (!GameRoomInfo.SpawnCharacter.TryGet(out int actorId))
            {
                _spawnCharacterWasSent = true;
                return;
            }

            // The stored value goes in as the slot number, with spawn point 0.
            // ClientSelectCharacterForSpawnSystem reads both fields from its group for this event.
            _contexts.input.CreateEntity().AddSpawnCharacterFromDropTeamSlotEvent(actorId, 0);
            _spawnCharacterWasSent = true;
        }
    }
}
