/*
 * Provides the shared wetness toggle and the terrain and props wetness amounts for wetness
 * subclasses. It clears all wetness keywords before each apply, so a subclass starts from a known
 * state.
 */
using UnityEngine;

namespace Talvitec.Jas.Client.TA.SceneGlobals
{
    [DisallowMultipleComponent]
    public abstract class SceneSettingsWetnessBase : SceneSettingsBase
    {
        [Space]
        [Header("Wetness")]
        [SerializeField] private bool enableWetness;
        [Range(0f, 2f)]
        [SerializeField] float wetnessAmountTerrain;
        [Range(0f, 2f)]
        [SerializeField] float wetnessAmountProps;

        protected override void ApplySceneSettings()
        {
            ResetKeywords();
            
            // When wetness is disabled, both amounts are written as 0 rather than keeping their
            // serialized values.
            Shader.SetGlobalFloat(Materials.ArrayMatHelper.WetnessAmountTerrainId, enableWetness ? wetnessAmountTerrain : 0f);
            Shader.SetGlobalFloat(Materials.ArrayMatHelper.WetnessAmountPropsId, enableWetness ? wetnessAmountProps : 0f);

            // Wetness counts as on only when enabled and at least one amount exceeds Epsilon. Both
            // amounts at 0 leave _S_WETNESS off.
            bool enable = enableWetness &&
                          (wetnessAmountTerrain - Mathf.Epsilon > 0.0f ||
                           wetnessAmountProps - Mathf.Epsilon > 0.0f);
            
            Materials.ArrayMatHelper.SetKeyword("_S_WETNESS", enable);
            // The two keywords are always set to opposite states.
            Materials.ArrayMatHelper.SetKeyword("_S_WETNESS_IS_DISABLED", !enable);
        }

        /// <summary>
        /// Disables the flow-map, water-plane and water-fog keywords along with wetness, so
        /// subclasses must enable them again after calling the base.
        /// </summary>
        private static void ResetKeywords()
        {
            Shader.EnableKeyword("_S_WETNESS_IS_DISABLED");
            Shader.DisableKeyword("_S_WETNESS");
            Shader.DisableKeyword("_S_WETNESS_FLOWMAP");
            Shader.DisableKeyword("_S_MAIN_WATER_PLANE_INFLUENCE");
            Shader.DisableKeyword("_S_MIX_WATER_FOG");
        }
    }
}
