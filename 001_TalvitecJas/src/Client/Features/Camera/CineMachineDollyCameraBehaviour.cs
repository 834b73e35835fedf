/*
 * Drives a Cinemachine tracked-dolly camera along its path. Setup stores the environment and
 * virtual camera and must come before Enter. Enter finds the dolly component, reads optional track
 * settings from the path's game object, picks a start position, moves the real camera to the
 * dolly's follow target position and enables the brain. Execute then advances the path position
 * every frame. Exit disables the brain and resets the camera's local transform.
 */
using Cinemachine;
using UnityEngine;

namespace Talvitec.Jas.Client.Features.Camera
{
    public class CineMachineDollyCameraBehaviour : MonoBehaviour, ICameraBehaviour
    {
        [SerializeField]
        private float speed = 0.05f;
       
        private CinemachineBrain _cineMachineBrain;
        private CinemachineTrackedDolly _dolly;
        private CameraEnvironment _environment;
        private CinemachineVirtualCamera _virtualCamera;
        private DollyTrackExtensionSettings _trackSettings;

        public void Enter()
        {
            _dolly = this._virtualCamera.GetCinemachineComponent<CinemachineTrackedDolly>();
            var path = _dolly.m_Path.gameObject;
            _trackSettings = path.GetComponent<DollyTrackExtensionSettings>();
            
            SetupPathFollowing(_dolly, _trackSettings);
            this._environment.References.camera.transform.position =
                    this._dolly.FollowTargetPosition;

                _cineMachineBrain =
                    this._environment.References.camera.GetComponent<CinemachineBrain>();
                _cineMachineBrain.enabled = true;
        }

        public void Execute(float deltaTime)
        {
            // Speed comes from the track settings only when they exist and OverrideSpeed is set;
            // otherwise the serialized default is used.
            var movementSpeed = _trackSettings == null ? speed : _trackSettings.OverrideSpeed ? _trackSettings.Speed : speed;
            // Path position grows linearly with time. For example, with no track settings and the
            // default 0.05, normalized units give one full pass in 20 seconds.
            this._dolly.m_PathPosition += movementSpeed * deltaTime;
        }

        public void Exit()
        {
            this._cineMachineBrain.enabled = false;
            var cameraTransform = this._environment.References.camera.transform;
            cameraTransform.localRotation = Quaternion.identity;
            cameraTransform.localPosition = Vector3.zero;
        }

        public void Setup(CameraEnvironment environment,
            CinemachineVirtualCamera dollyVirtualCamera)
        {
            this._environment = environment;
            this._virtualCamera = dollyVirtualCamera;
        }

        private static void SetupPathFollowing(CinemachineTrackedDolly dolly,
            DollyTrackExtensionSettings trackSettings)
        {
            // Without track settings the units are normalized, so a random value in 0..1 can start
            // anywhere on the path.
            if (trackSettings == null)
            {
                dolly.m_PositionUnits = CinemachinePathBase.PositionUnits.Normalized;
                dolly.m_PathPosition = Random.Range(0f, 1f);
            }
            else
            {
                if (trackSettings.StartAtRandomPoint == false)
                {
                    dolly.m_PathPosition = trackSettings.InitialPathPos;
                }
                else
                {
                    dolly.m_PathPosition =
                        Random.Range(trackSettings.MinPathPos, trackSettings.MaxPathPos);
                }
            }
        }
    }
}
