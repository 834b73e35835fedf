/*
 * Captures the fog settings of each loaded scene into static fields so RestoreDefaultSceneLighting
 * can reapply them later. Initialize subscribes to scene loads and Dispose unsubscribes. Because
 * the fields are static, the last loaded scene wins across all instances. Restoring before any
 * load applies the fields' default values.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Zenject;

namespace Talvitec.Jas.Client.Features.Camera
{
    public class SceneLightingManager : IInitializable, System.IDisposable
    {
        private static Color _fogColor;
        private static float _fogDensity;
        private static bool _fogEnabled;

        public void Dispose()
        {
            SceneManager.sceneLoaded -= HandleLoadedScene;
        }

        public void Initialize()
        {
            SceneManager.sceneLoaded += HandleLoadedScene;
        }

        private void HandleLoadedScene(Scene scene, LoadSceneMode loadSceneMode)
        {
            _fogEnabled = RenderSettings.fog;
            _fogColor = RenderSettings.fogColor;
            _fogDensity = RenderSettings.fogDensity;
        }

        public static void RestoreDefaultSceneLighting()
        {
            RenderSettings.fog = _fogEnabled;
            RenderSettings.fogColor = _fogColor;
            RenderSettings.fogDensity = _fogDensity;
        }
    }
}
