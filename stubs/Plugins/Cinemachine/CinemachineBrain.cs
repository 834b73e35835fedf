// Stand-in for Cinemachine.CinemachineBrain: on the real camera; each late update it follows the live virtual camera,
// raising CameraCutEvent when that camera changes and CameraUpdatedEvent after every update.
using UnityEngine;

namespace Cinemachine
{
    public class CinemachineBrain : MonoBehaviour
    {
        public ICinemachineCamera ActiveVirtualCamera { get; private set; }

        public CameraState CurrentCameraState { get; private set; }

        private void LateUpdate()
        {
            var vcam = CinemachineVirtualCameraBase.Live;
            if (vcam == null)
                return;

            var state = vcam.UpdateCameraState(Time.deltaTime);
            transform.position = state.RawPosition;
            transform.rotation = state.RawOrientation;
            CurrentCameraState = state;
            if (!ReferenceEquals(ActiveVirtualCamera, vcam))
            {
                ActiveVirtualCamera = vcam;
                CinemachineCore.CameraCutEvent.Invoke(this);
            }

            CinemachineCore.CameraUpdatedEvent.Invoke(this);
        }
    }
}
