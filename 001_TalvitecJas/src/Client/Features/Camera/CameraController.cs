/*
 * MonoBehaviour implementing ICamera that owns an attribute container and an ordered list of
 * per-frame processes, and switches between dolly, watch-character, free and virtual-camera
 * behaviours. Init must run before the state methods, because it creates the container and the
 * behaviour process they use. The full overload adds the attribute, input and behaviour processes
 * in that order, while the parameterless one adds only the behaviour process. Every state switch
 * goes through ActivateBehaviour, which exits the previous behaviour before entering the new one.
 * Influences are added to and removed from the attribute container by id.
 */
using System.Collections.Generic;
using Cinemachine;
using Talvitec.Jas.Client.Features.Camera.Attributes;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Camera;
using Talvitec.Meta.Engine.Core.Commons;
using UnityEngine;

namespace Talvitec.Jas.Client.Features.Camera
{
    public class CameraController : MonoBehaviour, ICamera
    {
        private IAttributeContainer _attributeContainer;
        private ICameraInputService _inputService;
        /// <summary>
        /// Processes run in insertion order on each Execute call, and Init fixes that order.
        /// </summary>
        private readonly List<ICameraExecuteProcess> _executeProcesses = new List<ICameraExecuteProcess>();
        /// <summary>
        /// Guards both Init overloads and Dispose, so each runs only once per init cycle.
        /// </summary>
        private bool _isInit;

#pragma warning disable CS0649
        
        [SerializeField] private CameraEnvironment cameraEnvironment;
        [SerializeField] private CineMachineDollyCameraBehaviour dollyCameraBehaviourBehaviour;
        [SerializeField] private WatchCharacterCameraBehaviour watchCharacterBehaviour;
        [SerializeField] private FreeCameraBehaviour freeCameraBehaviourBehaviour;
        [SerializeField] private CineMachineVirtualCameraBehaviour virtualCameraBehaviourBehaviour;
        
#pragma warning restore CS0649

        private MapCameraSettings _mapCameraSettings;
        private CameraBehaviourExecuteProcess _executeBehaviourProcess;

        /// <summary>
        /// An attribute is not overwritten when a running influence already targets its name.
        /// Otherwise the setting is stored in the container, and an fov setting is also applied
        /// straight to the Unity camera. The watched entity and pivot are written to the shared
        /// model before the watch behaviour is set up and entered.
        /// </summary>
        public void ToWatchTargetState(Transform movePivot, Maybe<ClientEntity> entityOpt, WatchCharacterCameraSettings settings)
        {
            foreach (var setting in settings.Attributes())
            {
                bool exist = false;
                foreach (var influence in _attributeContainer.Influences)
                {
                    if (influence.AttributeInfluence == setting.Name)
                    {
                        exist = true;
                        break;
                    }
                }

                if (!exist)
                {
                    _attributeContainer.SetAttributeValue(setting.Name, setting);
                    // The cast requires the fov setting to be a FloatAttribute.
                    if (setting.Name == "fov")
                        cameraEnvironment.References.camera.fieldOfView = ((FloatAttribute) setting).Value;
                }
            }

            cameraEnvironment.Model.WatchEntity = entityOpt;
            cameraEnvironment.Model.MovePivot = movePivot;
            watchCharacterBehaviour.Setup(cameraEnvironment, settings, _attributeContainer);
            ActivateBehaviour(watchCharacterBehaviour);
        }

        public void ToFreeCameraState()
        {
            freeCameraBehaviourBehaviour.Setup(cameraEnvironment);
            ActivateBehaviour(freeCameraBehaviourBehaviour);
        }

        /// <summary>
        /// If the virtual camera behaviour is already active, it is set up again with the new
        /// camera but not re-entered.
        /// </summary>
        public void ToVirtualCameraState(CinemachineVirtualCamera vCam, bool immediatelySyncPosition = true)
        {
            virtualCameraBehaviourBehaviour.Setup(cameraEnvironment, vCam);
            if (immediatelySyncPosition)
                virtualCameraBehaviourBehaviour.SyncPositions();

            if (_executeBehaviourProcess.CameraBehaviour != virtualCameraBehaviourBehaviour)
                ActivateBehaviour(virtualCameraBehaviourBehaviour);
        }

        public void SetSensitivity(float horizontal, float vertical)
        {
            cameraEnvironment.Model.SensitivityHorizontal = horizontal;
            cameraEnvironment.Model.SensitivityVertical = vertical;
        }

        public UnityEngine.Camera Camera => cameraEnvironment.References.camera;

        /// <summary>
        /// Returns early without map settings, or when the dolly is already active, so repeated
        /// calls don't restart it.
        /// </summary>
        public void ActivateDolly()
        {
            if (_mapCameraSettings == null)
                return;

            if (_executeBehaviourProcess.CameraBehaviour == dollyCameraBehaviourBehaviour)
                return;

            dollyCameraBehaviourBehaviour.Setup(cameraEnvironment, _mapCameraSettings.dollyCamera);
            ActivateBehaviour(dollyCameraBehaviourBehaviour);
        }

        /// <summary>
        /// Both overloads return the id the container assigns. Pass that id to RemoveInfluence
        /// later.
        /// </summary>
        public int AddInfluence(ICameraInfluenceDescription influenceDescription)
        {
            return _attributeContainer.AddInfluence(influenceDescription.CreateInfluence());
        }

        public int AddInfluence(ICameraInfluenceDescription influenceDescription, InfluenceParams data)
        {
            return _attributeContainer.AddInfluence(influenceDescription.CreateInfluence(data));
        }

        public void RemoveInfluence(int id)
        {
            _attributeContainer.RequestRemoveInfluence(id);
        }

        /// <summary>
        /// Calls after the first are ignored until Dispose clears the flag. ActivateDolly runs
        /// after the behaviour process exists, so it can enter the dolly when map settings were
        /// given.
        /// </summary>
        public void Init(ICameraInputService inputService, MapCameraSettings mapCameraSettings)
        {
            if (_isInit)
                return;

            _attributeContainer = new AttributeContainer(cameraEnvironment.References);
            _mapCameraSettings = mapCameraSettings;
            _inputService = inputService;
            _executeProcesses.Clear();
            _executeProcesses.Add(new AttributeContainerCameraExecuteProcess(_attributeContainer));
            _executeProcesses.Add(new CameraInputExecuteProcess(cameraEnvironment, _inputService));
            _executeBehaviourProcess = new CameraBehaviourExecuteProcess();
            _executeProcesses.Add(_executeBehaviourProcess);

            ActivateDolly();
            _isInit = true;
        }
        
        /// <summary>
        /// Creates only the behaviour process. No attribute container or input process is set up
        /// here.
        /// </summary>
        public void Init()
        {
            if (_isInit)
                return;
            _executeProcesses.Clear();
            _executeBehaviourProcess = new CameraBehaviourExecuteProcess();
            _executeProcesses.Add(_executeBehaviourProcess);
            _isInit = true;
        }

        /// <summary>
        /// The old behaviour exits before the new one is stored and entered.
        /// </summary>
        private void ActivateBehaviour(ICameraBehaviour behaviour)
        {
            StopCurrentBehaviour();
            _executeBehaviourProcess.SetCameraBehaviour(behaviour);
            behaviour.Enter();
        }

        public void StopCurrentBehaviour()
        {
            _executeBehaviourProcess.TryExitCurrentBehaviour();
        }

        public void Execute(float deltaTime)
        {
            foreach (var executeProcess in _executeProcesses)
                executeProcess.Execute(deltaTime);
        }

        /// <summary>
        /// Does nothing unless initialised. Otherwise it exits the active behaviour and then
        /// destroys this GameObject.
        /// </summary>
        public void Dispose()
        {
            if (!_isInit)
                return;

            StopCurrentBehaviour();
            _isInit = false;
            Destroy(gameObject);
        }
    }
}
