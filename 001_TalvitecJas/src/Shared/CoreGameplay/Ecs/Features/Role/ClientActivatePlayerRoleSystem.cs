/*
 * Keeps the local player's control-role flag in step with the game. Initialize turns the flag on.
 * Each Execute then sets it to true unless the server game state is EndBattle.
 */
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Game;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Role
{
    public class ClientActivatePlayerRoleSystem : IInitializeSystem, IExecuteSystem
    {
        private readonly Contexts _contexts;
        
        public ClientActivatePlayerRoleSystem(Contexts context)
        {
            _contexts = context;
        }

        public void Initialize()
        {
            _contexts.client.localPlayerEntity.isPlayerControlRole = true;
        }
        
        public void Execute()
        {
            //на клиенте возможна ситуация, когда нет гейма, но есть заказчик (OwnershipSystem)
            if (!_contexts.server.hasGame)
            {
                return;
            }

            if (!_contexts.server.gameEntity.hasGameState)
            {
                return;
            }

            // Any state other than EndBattle grants control. While the game or its state is
            // absent, the early returns leave the flag at its last value.
            _contexts.client.localPlayerEntity.isPlayerControlRole = _contexts.server.gameEntity.gameState.state != GameStates.EndBattle;
        }
    }
}
