/*
 * Runs ApplySceneSettings on OnEnable and again on Start, so each override must give the same
 * result when called twice.
 */
using UnityEngine;

namespace Talvitec.Jas.Client.TA.SceneGlobals
{
    public abstract class SceneSettingsBase : MonoBehaviour
    {
        protected abstract void ApplySceneSettings();
        
        private void OnEnable() => ApplySceneSettings();

        private void Start() => ApplySceneSettings();
    }
}
