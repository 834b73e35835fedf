/*
 * Entitas system that passes the frame's elapsed seconds to the camera manager on every Execute.
 * On Initialize it picks a defaults asset by input type and multiplies its horizontal and vertical
 * sensitivity by the player's sensitivity setting before applying them.
 */
using System;
using Entitas;
using Talvitec.Jas.Client.Applications.Managers.PlayerSettings;
using Talvitec.Jas.Client.CoreGameplay.Ecs.Services.Input;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;
using UnityEngine;

namespace Talvitec.Jas.Client.Features.Camera
{
    public class CameraSystem : IExecuteSystem, IInitializeSystem
    {
        private readonly ICameraManager _cameraManager;
        private readonly IManagerPlayerSettings _playerSettings;
        private readonly ITimeService _timeService;
        private readonly IInputManager _inputManager;

        public CameraSystem(ICameraManager cameraManager, ITimeService timeService, IManagerPlayerSettings playerSettings, IInputManager inputManager)
        {
            _playerSettings = playerSettings;
            _cameraManager = cameraManager;
            _timeService = timeService;
            _inputManager = inputManager;
        }

        public void Execute()
        {
            _cameraManager.Execute(_timeService.TimeSinceLastFrameSeconds);
        }

        public void Initialize()
        {
            var currentType = _inputManager.Config.InputType;
            // Computer and Mobile each load their own asset. Any other input type throws.
            DefaultCameraSettings settings = currentType switch
            {
                Shared.CoreGameplay.Ecs.Services.InputType.Computer => Resources.Load<DefaultCameraSettings>("Camera/DefaultSettingsPc"),
                Shared.CoreGameplay.Ecs.Services.InputType.Mobile => Resources.Load<DefaultCameraSettings>("Camera/DefaultSettingsMobile"),
                _ => throw new ArgumentOutOfRangeException($"{this}. Not impletented: {currentType}")
            };

            // Example: a default horizontal value of 2 with player sensitivity 1.5 gives 3.
            float sensitivityHorizontal = settings.sensitivityHorizontal * _playerSettings.Sensitivity;
            float sensitivityVertical = settings.sensitivityVertical * _playerSettings.Sensitivity;
            _cameraManager.Camera.SetSensitivity(sensitivityHorizontal, sensitivityVertical);
        }
    }
}
