/*
 * Hands control to a Cinemachine virtual camera by enabling the brain on the environment's real
 * camera. It takes control back by disabling the brain and resetting the camera's local transform.
 * Setup must run before Enter, Exit or SyncPositions, since all of them read the stored
 * environment. Execute does nothing, because Cinemachine moves the camera itself.
 */
using Cinemachine;
using UnityEngine;

namespace Talvitec.Jas.Client.Features.Camera
{
    public class CineMachineVirtualCameraBehaviour : MonoBehaviour, ICameraBehaviour
    {
        private CinemachineBrain _cineMachineBrain;
        private CameraEnvironment _environment;
        private CinemachineVirtualCamera _virtualCamera;

        public void Enter()
        {
            UpdateCineMachineBrain();
            _cineMachineBrain.enabled = true;
        }

        public void Execute(float deltaTime) { }

        public void Exit()
        {
            _cineMachineBrain.enabled = false;
            var cameraTransform = this._environment.References.camera.transform;
            cameraTransform.localRotation = Quaternion.identity;
            cameraTransform.localPosition = Vector3.zero;
        }

        public void Setup(CameraEnvironment environment, CinemachineVirtualCamera vCam)
        {
            this._environment = environment;
            this._virtualCamera = vCam;
        }

        /// <summary>
        /// Fetches the brain again and disables it while copying the virtual camera's world
        /// position and rotation onto the real camera, then re-enables it so blending starts from
        /// that pose.
        /// </summary>
        public void SyncPositions()
        {
            UpdateCineMachineBrain();
            _cineMachineBrain.enabled = false;

            var activeCameraTransform = this._environment.References.camera.transform;
            var cineMachineCamTransform = this._virtualCamera.transform;

            activeCameraTransform.position = cineMachineCamTransform.position;
            activeCameraTransform.rotation = cineMachineCamTransform.rotation;

            _cineMachineBrain.enabled = true;
        }

        private void UpdateCineMachineBrain() =>
            this._cineMachineBrain = this._environment.References.camera.
                GetComponent<CinemachineBrain>();
    }
}
