/*
 * Tracks whether the local player has no spawned character and no usable drop slot. Each change
 * creates an enter or exit event entity and updates the client flag. Losing control forces an
 * exit.
 */
using System.Linq;
using Entitas;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Role
{
    public class NotAvailableCharacterClientRoleSystem : IExecuteSystem
    {
        private readonly Contexts _contexts;
        private readonly CcgActorId _playerId;

        public NotAvailableCharacterClientRoleSystem(Contexts context, CcgActorId playerId)
        {
            _contexts = context;
            _playerId = playerId;
        }

        public void Execute()
        {
            if (!_contexts.client.hasLocalPlayer)
            {
                return;
            }

            var clientPlayerEntity = _contexts.client.localPlayerEntity;
            // Without control, an active state is exited with an exit event only, before Condition
            // is evaluated.
            if (!clientPlayerEntity.isPlayerControlRole && clientPlayerEntity.isNotAvailableCharactersStateRole)
            {
                _contexts.events.CreateEntity().isNotAvailableCharactersStateRoleExit = true;
                clientPlayerEntity.isNotAvailableCharactersStateRole = false;
                return;
            }

            // The short-circuit skips Condition when the player lacks control, so the target state
            // is false.
            var control = clientPlayerEntity.isPlayerControlRole && Condition();
            if (control == clientPlayerEntity.isNotAvailableCharactersStateRole)
            {
                return;
            }
            
            var eventEntity = _contexts.events.CreateEntity();
            eventEntity.isNotAvailableCharactersStateRoleEnter = control;
            eventEntity.isNotAvailableCharactersStateRoleExit = !control;
            clientPlayerEntity.isNotAvailableCharactersStateRole = control;
        }

        /// <summary>
        /// True when the actor's server entity exists, has no spawned character, and no
        /// DropTeamSlot entity is unblocked. With no slot entities at all, Any is false, so this
        /// returns true.
        /// </summary>
        private bool Condition()
        {
            var server = _contexts.server.GetEntityWithActor(_playerId);
            if (server == null)
            {
                return false;
            }

            if (server.hasSpawnedCharacter)
            {
                return false;
            }

            if (_contexts.server.GetEntities(ServerMatcher.DropTeamSlot).Any(a => !a.isDropTeamSlotBlocked))
            {
                return false;
            }

            return true;
        }
    }
}
