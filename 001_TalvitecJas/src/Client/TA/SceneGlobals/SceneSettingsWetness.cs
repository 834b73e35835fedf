/*
 * Extends the wetness base with a flow-map setup and a main water plane influence, each pushed as
 * shader globals. ApplySceneSettings runs the base first. The base resets every wetness keyword
 * and writes the amounts, and the two setup steps then re-enable only the features that are
 * configured. The water plane step also triggers caustics, so caustics settings reach shaders only
 * while plane influence is on. Most values go into the indexed WetnessParams slots: 0 to 3 for the
 * flow map and 4 to 7 for the water plane.
 */
using UnityEngine;

namespace Talvitec.Jas.Client.TA.SceneGlobals
{
    public class SceneSettingsWetness : SceneSettingsWetnessBase
    {
        [Space]
        
        [SerializeField] Texture2D wetnessDerivativeMap;
        [SerializeField] Texture2D wetnessFlowMap;
        
        [Range( -10.0f, 10.0f)]
        [SerializeField] private float derivativeMapScale;
        [Range( 1f, 1250f)]
        [SerializeField] private float derivativeMapTile;
        [Range(-1f, 1f)]
        [SerializeField] private float uvJump;
        [Range(-15f, 15f)]
        [SerializeField] private float flowSpeedScale;
        [Range(0.001f, 50f)]
        [SerializeField] private float mainWaterInflDistance = 0.001f;
        [SerializeField] bool debugWetnessFlow;

        [Space] 
        [SerializeField] bool enableWaterPlaneInfluence;
        [SerializeField] float waterPlaneLevel;
        [Range(0f, 1f)]
        [SerializeField] float mainWaterInflAmount;
        
        [Space]
        [HideInInspector] 
        [Range(0f, 20f)]
        [SerializeField] private float causticsAmount;
        [HideInInspector]
        [Range(0f, 1f)]
        [SerializeField] private float causticsUVScale = 1f;
        [HideInInspector]
        [Range(0f, 25f)]
        [SerializeField] private float causticsFade;
        [HideInInspector]
        [SerializeField] private GameObject dirLight;
        [HideInInspector]
        [SerializeField] private Texture2D causticsMap;

        protected override void ApplySceneSettings()
        {
            // The base call must come first, because it disables the flow-map and water-plane
            // keywords that the next two steps may turn back on.
            base.ApplySceneSettings();
            
            SetupWetnessDerivativeMap();
            SetupWaterPlaneInfluence();
        }

        private void SetupWaterPlaneInfluence()
        {
            if (enableWaterPlaneInfluence)
            {
                Shader.EnableKeyword("_S_MAIN_WATER_PLANE_INFLUENCE");
                
                // Slot 4 holds the top of the influence band: with a plane level of 2 and a
                // distance of 0.5, it becomes 2.5.
                Shader.SetGlobalFloat(
                    Materials.ArrayMatHelper.ShaderProperties.SceneGlobals.WetnessParams[4], 
                    mainWaterInflDistance + waterPlaneLevel);
                Shader.SetGlobalFloat(
                    Materials.ArrayMatHelper.ShaderProperties.SceneGlobals.WetnessParams[5], 
                    waterPlaneLevel);
                Shader.SetGlobalFloat(
                    Materials.ArrayMatHelper.ShaderProperties.SceneGlobals.WetnessParams[6], 
                    mainWaterInflAmount);
                // Slot 7 is always written as 0 here.
                Shader.SetGlobalFloat(
                    Materials.ArrayMatHelper.ShaderProperties.SceneGlobals.WetnessParams[7],
                    0f);
                
                // Caustics are set up only inside the enabled branch, so with plane influence off
                // their globals keep whatever values they had before.
                SetupCaustics();
            }
            else
            {
                Shader.DisableKeyword("_S_MAIN_WATER_PLANE_INFLUENCE");
            }
        }

        private void SetupWetnessDerivativeMap()
        {
            // The flow map needs a derivative map plus either a flow map or a UV jump larger than
            // 0.01 in magnitude. For example, a uvJump of 0.005 with no flow map leaves the
            // feature off.
            if (wetnessDerivativeMap && (wetnessFlowMap || Mathf.Abs(uvJump) > 0.01f))
            {
                Shader.EnableKeyword("_S_WETNESS_FLOWMAP");
                
                Shader.SetGlobalFloat(
                    Materials.ArrayMatHelper.ShaderProperties.SceneGlobals.WetnessParams[0], 
                    derivativeMapScale);
                Shader.SetGlobalFloat(
                    Materials.ArrayMatHelper.ShaderProperties.SceneGlobals.WetnessParams[1], 
                    derivativeMapTile);
                Shader.SetGlobalFloat(
                    Materials.ArrayMatHelper.ShaderProperties.SceneGlobals.WetnessParams[2], 
                    uvJump);
                Shader.SetGlobalFloat(
                    Materials.ArrayMatHelper.ShaderProperties.SceneGlobals.WetnessParams[3], 
                    flowSpeedScale);
                Shader.SetGlobalTexture(Materials.ArrayMatHelper.WetnessDerivativeMapId, wetnessDerivativeMap);
                // The flow map falls back to black, so the slot is set even when only the UV jump
                // is in use.
                Shader.SetGlobalTexture(Materials.ArrayMatHelper.WetnessFlowMapId, 
                    wetnessFlowMap ? wetnessFlowMap : Texture2D.blackTexture);
                
                // The debug keyword changes only when the flow map is active; in the else branch
                // it is left as it was.
                Materials.ArrayMatHelper.SetKeyword("_DEBUG_WATER_FLOW", debugWetnessFlow);
            }
            else
            {
                Shader.DisableKeyword("_S_WETNESS_FLOWMAP");
            }
        }
        
        void SetupCaustics()
        {
            if (causticsMap)
            {
                Shader.SetGlobalTexture(Materials.ArrayMatHelper.UnderwaterCausticsMapId, causticsMap);
                Shader.SetGlobalFloat(Materials.ArrayMatHelper.UnderwaterCausticsAmountId, causticsAmount);
                // Stores the reciprocal of the fade depth: a fade of 4 becomes 0.25.
                Shader.SetGlobalFloat(Materials.ArrayMatHelper.UnderwaterCausticFadeDepthId, 1f/causticsFade);
                
                Matrix4x4 transforms;

                if (dirLight)
                {
                    // With uniform scale, transposing rotation times scale gives the inverse of
                    // the light's rotation, scaled by causticsUVScale.
                    transforms = Matrix4x4.TRS(
                        Vector3.zero, 
                        dirLight.transform.rotation,
                        new Vector3(
                            causticsUVScale,
                            causticsUVScale,
                            causticsUVScale)
                        ).transpose;
                }
                else
                {
                    // Without a light, a fixed 90 degree rotation about X is used and is not
                    // transposed.
                    transforms = Matrix4x4.TRS(
                        Vector3.zero, 
                        Quaternion.Euler(90f, 0f, 0f), 
                        new Vector3(
                            causticsUVScale,
                            causticsUVScale,
                            causticsUVScale));
                }

                Shader.SetGlobalMatrix(Materials.ArrayMatHelper.UnderwaterCausticsUVTransformId, transforms);
            }
            else
            {
                // Without a caustics map, -1 is written as the amount and no texture or matrix is
                // set.
                Shader.SetGlobalFloat(Materials.ArrayMatHelper.UnderwaterCausticsAmountId, -1f);
            }
        }
    }
}
