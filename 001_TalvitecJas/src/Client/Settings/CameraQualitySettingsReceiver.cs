/*
 * Gives a camera the current quality preset. On Awake it caches its Camera and URP camera data and
 * registers with GameQualityManager, which applies anti-aliasing and clip planes at once and again
 * whenever scene-dependent params are reapplied. OnDestroy unregisters it so the manager's list
 * drops the object.
 */
using UnityEngine;
using UnityEngine.Rendering.Universal;

namespace Talvitec.Jas.Client.Settings
{
    [RequireComponent(typeof(Camera))]
    [RequireComponent(typeof(UniversalAdditionalCameraData))]
    public class CameraQualitySettingsReceiver : MonoBehaviour
    {
        private Camera _camera;
        private UniversalAdditionalCameraData _cameraData;

        public Camera Camera
        {
            // Fetched lazily, so callers get the component even before Awake has run.
            get
            {
                if (_camera == null)
                {
                    _camera = GetComponent<Camera>();
                }

                return _camera;
            }
        }

        public UniversalAdditionalCameraData CameraData
        {
            get
            {
                if (_cameraData == null)
                {
                    _cameraData = GetComponent<UniversalAdditionalCameraData>();
                }

                return _cameraData;
            }
        }

        private void Awake()
        {
            _camera = GetComponent<Camera>();
            _cameraData = GetComponent<UniversalAdditionalCameraData>();
            GameQualityManager.RegisterCamera(this);
        }

        private void OnDestroy()
        {
            GameQualityManager.UnRegisterCamera(this);
        }
    }
}
