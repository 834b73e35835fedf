/*
 * Each Execute decides whether the local player is in the controlled-character state. On a change
 * it creates an events entity marked enter or exit and updates the client flag. Entering also
 * attaches the camera to the spawned character.
 */
using Entitas;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Role
{
    public class ControlledCharacterClientRoleSystem : IExecuteSystem
    {
        private readonly Contexts _contexts;
        private readonly CcgActorId _playerId;
        
        public ControlledCharacterClientRoleSystem(Contexts context, CcgActorId playerId)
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
            // Losing player control forces an exit, raising only an exit event, and returns before
            // Condition is evaluated.
            if (!clientPlayerEntity.isPlayerControlRole && clientPlayerEntity.isControlledCharacterStateRole)
            {
                _contexts.events.CreateEntity().isControlledCharacterStateRoleExit = true;
                clientPlayerEntity.isControlledCharacterStateRole = false;
                return;
            }
            
            var control = Condition();
            // No event is created when the state is unchanged, so events mark transitions only.
            if (control == clientPlayerEntity.isControlledCharacterStateRole)
            {
                return;
            }

            ChangeState(control, clientPlayerEntity);
        }
        
        /// <summary>
        /// One event entity carries both flags, and exactly one of them is true. The camera is
        /// attached only on entry; exit leaves it as it is.
        /// </summary>
        private void ChangeState(bool newState, ClientEntity clientPlayerEntity)
        {
            var eventEntity = _contexts.events.CreateEntity();
            eventEntity.isControlledCharacterStateRoleEnter = newState;
            eventEntity.isControlledCharacterStateRoleExit = !newState;
            clientPlayerEntity.isControlledCharacterStateRole = newState;
            
            if (newState)
            {
                CameraAttachHelper.ChangeAttachCamera(_contexts, attach:true);
            }
        }

        /// <summary>
        /// True only when the actor has a server entity, the player has control, free camera is
        /// off, and a character is spawned. Turning free camera on therefore causes an exit on the
        /// next pass.
        /// </summary>
        private bool Condition()
        {
            var server = _contexts.server.GetEntityWithActor(_playerId);
            if (server == null)
            {
                return false;
            }

            if (!_contexts.client.localPlayerEntity.isPlayerControlRole)
            {
                return false;
            }

            if (_contexts.client.localPlayerEntity.isFreeCameraStateRole)
            {
                return false;
            }

            return server.hasSpawnedCharacter;
        }
    }
}
