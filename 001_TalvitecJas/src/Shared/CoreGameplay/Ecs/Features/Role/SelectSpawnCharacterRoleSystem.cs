/*
 * Tracks whether the local player should pick a character to spawn. Each change creates an enter
 * or exit event entity and updates the client flag. Losing control forces an exit.
 */
using System.Linq;
using Entitas;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Role
{
    public class SelectSpawnCharacterRoleSystem : IExecuteSystem
    {
        private readonly Contexts _contexts;
        private readonly CcgActorId _playerActorId;

        public SelectSpawnCharacterRoleSystem(Contexts context, CcgActorId playerActorId)
        {
            _playerActorId = playerActorId;
            _contexts = context;
        }
        
        public void Execute()
        {
            if (!_contexts.client.hasLocalPlayer)
            {
                return;
            }
            
            var clientPlayerEntity = _contexts.client.localPlayerEntity;
            // Without control, an active state is exited with an exit event only, and the method
            // returns before Condition is evaluated.
            if (!clientPlayerEntity.isPlayerControlRole && clientPlayerEntity.isSelectSpawnCharacterStateRole)
            {
                _contexts.events.CreateEntity().isSelectSpawnCharacterStateRoleExit = true;
                clientPlayerEntity.isSelectSpawnCharacterStateRole = false;
                return;
            }
            
            // The short-circuit skips Condition when the player lacks control, so the target state
            // is false.
            var control = clientPlayerEntity.isPlayerControlRole && Condition();
            // Events are raised and the flag changes only when control differs from the current
            // flag.
            if (control != clientPlayerEntity.isSelectSpawnCharacterStateRole)
            {
                var eventEntity = _contexts.events.CreateEntity();
                eventEntity.isSelectSpawnCharacterStateRoleEnter = control;
                eventEntity.isSelectSpawnCharacterStateRoleExit = !control;
                clientPlayerEntity.isSelectSpawnCharacterStateRole = control;
            }
        }

        /// <summary>
        /// True when the actor's server entity exists, no character is spawned, the client player
        /// has not sent a spawn request, and at least one drop slot is unblocked.
        /// </summary>
        private bool Condition()
        {
            var clientPlayer = _contexts.client.GetEntityWithActor(_playerActorId);
            var serverPlayer = _contexts.server.GetEntityWithActor(_playerActorId);

            if (serverPlayer == null)
            {
                return false;
            }

            if (serverPlayer.hasSpawnedCharacter)
            {
                return false;
            }

            // Once a spawn request is sent, the state exits before the character appears on the
            // server.
            if (clientPlayer.hasSentSpawnRequest)
            {
                return false;
            }

            // This is the opposite slot test to NotAvailableCharacterClientRoleSystem, which
            // requires that no slot is unblocked. With zero slots this returns false and that one
            // returns true.
            if (!_contexts.server.GetGroup(ServerMatcher.DropTeamSlot).AsEnumerable().Any(a => !a.isDropTeamSlotBlocked))
            {
                return false;
            }

            return true;
        }
    }
}
