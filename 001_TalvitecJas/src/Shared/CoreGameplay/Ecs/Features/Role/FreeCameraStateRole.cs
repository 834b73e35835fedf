/*
 * Defines the free-camera flag and the system that toggles it with the F key. Switching on
 * detaches the camera from the character and puts the client camera into its free state. Losing
 * player control clears the flag, and no events are raised.
 */
using Entitas;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Role
{
    /// <summary>
    /// Состояние "Свободная камера"
    /// </summary>
    [Client]
    public class FreeCameraStateRoleComponent : IComponent { }

    public class FreeCameraStatesRoleSystem : IExecuteSystem
    {
        private readonly Contexts _contexts;

        public FreeCameraStatesRoleSystem(Contexts context)
        {
            _contexts = context;
        }

        public void Execute()
        {
            if (!_contexts.client.hasLocalPlayer)
            {
                return;
            }
            
            var clientPlayerEntity = _contexts.client.localPlayerEntity;
            // The flag is cleared silently. The other role systems raise events for this case, but
            // this one does not.
            if (!clientPlayerEntity.isPlayerControlRole && clientPlayerEntity.isFreeCameraStateRole)
            {
                clientPlayerEntity.isFreeCameraStateRole = false;
                return;
            }

            // The toggle only works while the player is already controlling a character or in free
            // camera.
            if (IsInvalidRoleForFreeCamera(clientPlayerEntity))
            {
                return;
            }
            
            if (!UnityEngine.Input.GetKeyDown(KeyCode.F))
            {
                return;
            }

            // Switching off only clears the flag. ControlledCharacterClientRoleSystem then sees
            // its Condition become true, re-enters its state and reattaches the camera.
            clientPlayerEntity.isFreeCameraStateRole = !clientPlayerEntity.isFreeCameraStateRole;
            if (clientPlayerEntity.isFreeCameraStateRole)
            {
                CameraAttachHelper.ChangeAttachCamera(_contexts, attach:false);
                _contexts.client.camera.Camera.ToFreeCameraState();
            }
        }

        /// <summary>
        /// True when neither the controlled-character flag nor the free-camera flag is set.
        /// </summary>
        private static bool IsInvalidRoleForFreeCamera(ClientEntity clientPlayerEntity)
        {
            return (!clientPlayerEntity.isControlledCharacterStateRole && !clientPlayerEntity.isFreeCameraStateRole);
        }
    }
}
