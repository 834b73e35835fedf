/*
 * Finds the scene's CameraController or creates one, initialises it with a new input service and
 * any map camera settings in the scene, and registers it on the client context. An optional sound
 * controller on the same GameObject is initialised, then ticked after the camera each frame.
 * Dispose tears down the camera and removes it from the context.
 */
using System;
using Talvitec.Jas.Client.CoreGameplay.Ecs.Services;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Camera;
using UnityEngine;

namespace Talvitec.Jas.Client.Features.Camera
{
    public class CameraManager : ICameraManager, IDisposable
    {
        private readonly Contexts _contexts;
        private readonly ICameraInputService _inputService;
        private readonly ISoundCameraController _soundCameraController;
        
        private CameraController _camera;

        public CameraManager(Contexts contexts)
        {
            _contexts = contexts;
            _inputService = new CameraInputService(_contexts);
            CameraController environment = UnityEngine.Object.FindObjectOfType<CameraController>();
            MapCameraSettings setting = UnityEngine.Object.FindObjectOfType<MapCameraSettings>();
            // Without a controller in the scene, the GameCamera prefab is loaded from Resources
            // and instantiated.
            if (environment == null)
            {
                CameraController original = Resources.Load<CameraController>("Camera/GameCamera");
                _camera = UnityEngine.Object.Instantiate(original);
            }
            else
            {
                _camera = environment;
            }

            // setting is null when the scene has no MapCameraSettings, and ActivateDolly then does
            // nothing.
            _camera.Init(_inputService, setting);
            _contexts.client.SetCamera(_camera);
            _soundCameraController = _camera.GetComponent<ISoundCameraController>();
            _soundCameraController?.Init(contexts);
        }

        public ICamera Camera => _camera;

        public void Dispose()
        {
            _camera.Dispose();
            if (_contexts.client.hasCamera)
                _contexts.client.RemoveCamera();
            _camera = null;
        }

        public void Execute(float deltaTime)
        {
            _camera.Execute(deltaTime);
            _soundCameraController?.Execute(deltaTime);
        }
    }
}
