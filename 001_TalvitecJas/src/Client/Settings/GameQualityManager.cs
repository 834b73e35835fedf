/*
 * Keeps the active quality preset and pushes it into the renderer and cameras. The preset is
 * chosen from the location and the level saved in PlayerPrefs, loaded lazily, and reloaded
 * whenever either changes. Scene-agnostic params go to the render pipeline. Scene-dependent ones
 * touch volumes in the loaded scenes and every camera registered through
 * CameraQualitySettingsReceiver.
 */
using System.Collections.Generic;
using Talvitec.Jas.Client.SceneManagement.Flow;
using UnityEngine;

namespace Talvitec.Jas.Client.Settings
{
    public static class GameQualityManager
    {
        public const int QualityLow = 0;
        public const int QualityMid = 1;
        public const int QualityHigh = 2;

        // Stores QualityLevel to and Access with PlayerPrefs
        private const string QualityLevelParamName = "QualityLevel";

        /// <summary>
        /// Starts at Lobby until SetLocation changes it.
        /// </summary>
        private static GameQualityLocation _location = GameQualityLocation.Lobby;
        private static GameQualityPreset _currentGameQualityPreset;

        private static readonly List<CameraQualitySettingsReceiver> RegisteredCameras =
            new List<CameraQualitySettingsReceiver>();

        public static GameQualityPreset CurrentGameQualityPreset
        {
            get
            {
                if (_currentGameQualityPreset == null)
                {
                    // The first read loads the preset, so callers get one even before SetLocation
                    // or SetQualityLevel has run.
                    ReloadQualityPreset();
                }

                return _currentGameQualityPreset;
            }
        }

        public static void SetLocation(GameQualityLocation newLocation)
        {
            _location = newLocation;
            ReloadQualityPreset();
        }

        public static void ApplySceneAgnosticParams()
        {
            CurrentGameQualityPreset.ApplySceneAgnosticParams();
        }

        /// <summary>
        /// Volumes are searched anew on each call, so calling this after a scene loads reaches that
        /// scene's volumes.
        /// </summary>
        public static void ApplySceneDependentParams()
        {
            CurrentGameQualityPreset.ApplyVolumeFeatures();
            foreach (var cameraSetting in RegisteredCameras)
            {
                ApplyParamsToCamera(cameraSetting);
            }
        }

        public static int GetQualityLevel()
        {
            // Returns 0, which is QualityLow, when no level has been saved yet.
            return PlayerPrefs.GetInt(QualityLevelParamName);
        }

        /// <summary>
        /// Order matters. The level is saved first so ReloadQualityPreset picks it up, then both
        /// param sets are applied. The event fires only on a real change: 1 to 2 raises it, 2 to 2
        /// does not.
        /// </summary>
        public static void SetQualityLevel(int level)
        {
            var oldLevel = GetQualityLevel();
            PlayerPrefs.SetInt(QualityLevelParamName, level);
            ReloadQualityPreset();
            ApplySceneAgnosticParams();
            ApplySceneDependentParams();
            if (oldLevel != level)
            {
                ApplicationCallbacks.RaiseGameQualityChanged(oldLevel, level);
            }
        }

        public static void RegisterCamera(CameraQualitySettingsReceiver camera)
        {
            RegisteredCameras.Add(camera);
            ApplyParamsToCamera(camera);
        }

        public static void UnRegisterCamera(CameraQualitySettingsReceiver camera)
        {
            RegisteredCameras.Remove(camera);
        }

        private static void ReloadQualityPreset()
        {
            _currentGameQualityPreset = QualityPresetLoader.GetQualityPreset(_location, GetQualityLevel());
        }

        private static void ApplyParamsToCamera(CameraQualitySettingsReceiver camera)
        {
            // The property call loads the preset if needed, so the direct field read on the next
            // line already has a preset.
            CurrentGameQualityPreset.ApplyAntiAliasing(camera.CameraData);
            _currentGameQualityPreset.ApplyCameraClipPlanes(camera.Camera);
        }
    }
}
