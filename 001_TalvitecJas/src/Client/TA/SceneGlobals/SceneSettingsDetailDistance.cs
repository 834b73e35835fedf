/*
 * Pushes detail render and fade distances as shader globals, together with the
 * _S_LIMIT_DETAIL_DISTANCE keyword, each time the base class applies settings on enable and on
 * start. When limiting is on, the keyword is enabled and the three serialized distances are
 * pushed. When it is off, the keyword is disabled and both render distances are set to the large
 * fixed override.
 */
using UnityEngine;

namespace Talvitec.Jas.Client.TA.SceneGlobals
{
    [DisallowMultipleComponent]
    public class SceneSettingsDetailDistance : SceneSettingsBase
    {
        private const float DetailRenderDistanceMax = 1000f;
        private const float DetailFadeDistanceMax = 150f;
        private const float DetailFadeDistanceMin = 0.1f;

        /// <summary>
        /// Used when unlimited; this is ten times the 1000 slider cap.
        /// </summary>
        private const float DetailRenderDistanceOMaxOverride = 10000f;
        
        [Range(0.001f, DetailRenderDistanceMax)]
        [SerializeField] private float terrainDetailRenderDistance = 250f;
        
        /// <summary>
        /// This field is hidden in the Inspector but is still pushed when limiting is on, so its
        /// serialized value (default 250) is used.
        /// </summary>
        [HideInInspector, Range(0.001f, DetailRenderDistanceMax)]
        [SerializeField] private float propsDetailRenderDistance = 250f;
        
        [Range(DetailFadeDistanceMin, DetailFadeDistanceMax)]
        [SerializeField] private float detailFadeDistance = 250f;
        
        [Space]
        [Header("Detail Distance")]
        [SerializeField] bool limitDetailDistance;
        
        protected override void ApplySceneSettings()
        {
            // The keyword and the distance globals are set together.
            if (limitDetailDistance)
            {
                Shader.EnableKeyword("_S_LIMIT_DETAIL_DISTANCE");
                Shader.SetGlobalFloat(Materials.ArrayMatHelper.TerrainDetailRenderDistanceId, terrainDetailRenderDistance);
                Shader.SetGlobalFloat(Materials.ArrayMatHelper.PropsDetailRenderDistanceId, propsDetailRenderDistance);
                Shader.SetGlobalFloat(Materials.ArrayMatHelper.DetailFadeDistanceId, detailFadeDistance);
            }
            else
            {
                // The fade distance is not pushed in this branch, so it keeps its last value.
                Shader.SetGlobalFloat(Materials.ArrayMatHelper.TerrainDetailRenderDistanceId, DetailRenderDistanceOMaxOverride);
                // Props get the same override as terrain, so both render distance globals hold
                // 10000 in this branch.
                Shader.SetGlobalFloat(Materials.ArrayMatHelper.PropsDetailRenderDistanceId, DetailRenderDistanceOMaxOverride);
                Shader.DisableKeyword("_S_LIMIT_DETAIL_DISTANCE");
            }
        }
    }
}
