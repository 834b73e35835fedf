/*
 * Owns a camera controller and drives it from an enumerator loop registered with a process
 * aggregator. Init must be called first: it creates the aggregator, initialises the controller and
 * registers the loop, which passes Time.deltaTime to the controller each step.
 * ActivateCineMachineCamera keeps one virtual camera active at a time. Dispose tears down the
 * aggregator and controller and destroys the game object.
 */
using System.Collections;
using Cinemachine;
using Talvitec.Jas.Client.Core.Aggregators;
using UnityEngine;

namespace Talvitec.Jas.Client.Features.Camera
{
    public class MetaCamera : MonoBehaviour, IMetaCamera
    {
        [SerializeField]
        private CameraController cameraController;
        
        private CinemachineVirtualCamera _currentVirtualCamera;
        private IProcessAggregator _processAggregator;
        
        public void ActivateCineMachineCamera(CinemachineVirtualCamera vCam, bool immediatelySyncPosition = true)
        {
            // The previous camera is deactivated before the new one is enabled, so passing the
            // same camera again leaves it active.
            if(_currentVirtualCamera != null)
            { 
                _currentVirtualCamera.gameObject.SetActive(false);
                _currentVirtualCamera = null;
            }

            this._currentVirtualCamera = vCam;
            this._currentVirtualCamera.gameObject.SetActive(true);
            cameraController.ToVirtualCameraState(vCam, immediatelySyncPosition);
        }

        public UnityEngine.Camera Camera => cameraController.Camera;
        
        public void Init(IProcessAggregatorsFactory processAggregatorsFactory)
        {
            this._processAggregator = processAggregatorsFactory.Create();
            this.cameraController.Init();

            this._processAggregator.RegisterIEnumerateProcessor(Execute());
        }

        public void Dispose()
        {
            this._processAggregator.UnInit();
            this._processAggregator = null;
            this.cameraController.Dispose();
            Destroy(gameObject);
        }

        private IEnumerator Execute()
        {
            while (true)
            {
                var deltaTime = Time.deltaTime;
                this.cameraController.Execute(deltaTime);
                yield return null;
            }
        }
    }
}
