/*
 * Turns the BAKERY_MONOSH global shader keyword on or off from one serialized flag each time the
 * base class applies scene settings.
 */
using UnityEngine;

namespace Talvitec.Jas.Client.TA.SceneGlobals
{
    [DisallowMultipleComponent]
    public class SceneSettingsBakery : SceneSettingsBase
    {
        [Space]
        [Header("Bakery Support")]
        [SerializeField] bool enableMonoSH;
        private const string 
            BakeryMonosh = "BAKERY_MONOSH";


        protected override void ApplySceneSettings()
        {
            if (enableMonoSH)
            {
                Shader.EnableKeyword(BakeryMonosh);
            }
            else
            {
                Shader.DisableKeyword(BakeryMonosh);
            }
        }
    }
}
