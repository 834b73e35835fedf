/*
 * Pushes scene-wide shader globals for extra texture layers, dither noise and a colour-id
 * conversion table. ApplySceneSettings runs through the base class lifecycle. It numbers the three
 * props maps and the terrain map, has each one bind its textures and return a parameter vector,
 * and uploads those vectors. Shader keywords are then switched according to which maps are active.
 */
using JetBrains.Annotations;
using Talvitec.Jas.Client.TA.SceneGlobals.Materials;
using UnityEngine;

namespace Talvitec.Jas.Client.TA.SceneGlobals
{
    public class SceneSettings : SceneSettingsBase
    {
        /// <summary>
        /// Both scales are passed to each map as mapsTile, so a map's own tile value multiplies 50.
        /// </summary>
        private const float AdditionalPropsMapsUVScale = 50;
        private const float AdditionalTerrainMapsUVScale = 50;
        
        [HideInInspector, SerializeField] private bool useAdditionalNormalMaps;
        
        [Header("Additional Maps")]
        [Space]
        [SerializeField] SceneGlobalsAdditionalMap additionalPropsMap00 = new SceneGlobalsAdditionalMap();
        [SerializeField] SceneGlobalsAdditionalMap additionalPropsMap01 = new SceneGlobalsAdditionalMap();
        [SerializeField, HideInInspector] SceneGlobalsAdditionalMap additionalPropsMap02 = new SceneGlobalsAdditionalMap();

        [Space]
        [SerializeField] SceneGlobalsAdditionalMap additionalTerrainMap = new SceneGlobalsAdditionalMap();

        [Space]
        [Header("Dither Noise")]
        [SerializeField] Texture2D ditherNoiseMap;
        [SerializeField] bool x5 = false;
        [Range(-2f, 2f)]
        [SerializeField] float noiseIncrement;
        
        [Range(0.01f, 5f)]
        [SerializeField] float noiseUVScale = 1.0f;

        [Header("Color ID Conversion")]
        [Space]
        [UsedImplicitly] private static Texture2D _conversionTable;
        
        [UsedImplicitly]
        public static Texture2D ConversionTable => _conversionTable;
        
        /// <summary>
        /// One vector per props map, uploaded as a single global array; its length of 3 matches the
        /// three props maps.
        /// </summary>
        readonly Vector4[] _additionalPropsMapsSettings = new Vector4[3];
        Vector4 _additionalTerrainMapSettings = Vector4.zero;
        
        protected override void ApplySceneSettings()
        {
            Materials.ArrayMatHelper.SetKeyword("_S_ADDITIONAL_DERIVATIVES", useAdditionalNormalMaps);
            
            // Slots must be assigned before SetTexturesAndReturnVector, because that call binds
            // textures to the assigned slot.
            additionalPropsMap00.SetTypeAndNumber(false, 0);
            additionalPropsMap01.SetTypeAndNumber(false, 1);
            additionalPropsMap02.SetTypeAndNumber(false, 2);
            additionalTerrainMap.SetTypeAndNumber(true, 0);

            _additionalPropsMapsSettings[0] = additionalPropsMap00.SetTexturesAndReturnVector(AdditionalPropsMapsUVScale);
            _additionalPropsMapsSettings[1] = additionalPropsMap01.SetTexturesAndReturnVector(AdditionalPropsMapsUVScale);
            _additionalPropsMapsSettings[2] = additionalPropsMap02.SetTexturesAndReturnVector(AdditionalPropsMapsUVScale);

            Shader.SetGlobalVectorArray(Materials.ArrayMatHelper.AdditionalPropsMapsParamsId, _additionalPropsMapsSettings);

            // A negative x is the sentinel for an inactive map, so the props keyword is disabled
            // only when all three maps are inactive.
            if(_additionalPropsMapsSettings[0].x < 0.0f && _additionalPropsMapsSettings[1].x < 0.0f && _additionalPropsMapsSettings[2].x < 0.0f) {
                Shader.DisableKeyword("_S_ADDITIONAL_PROPS_MAPS");
            }
            else {
                Shader.EnableKeyword("_S_ADDITIONAL_PROPS_MAPS");
            }

            // Unlike the props keyword, this one follows only the enable flag, even if the terrain
            // map has no texture or amount.
            Materials.ArrayMatHelper.SetKeyword("_S_ADDITIONAL_TERRAIN_MAP",
                additionalTerrainMap.EnableMap);
            
            _additionalTerrainMapSettings = additionalTerrainMap.SetTexturesAndReturnVector(AdditionalTerrainMapsUVScale);
            
            Shader.SetGlobalVector(Materials.ArrayMatHelper.AdditionalTerrainMapParamsId, _additionalTerrainMapSettings);

            Shader.SetGlobalTexture(Materials.ArrayMatHelper.DitherNoiseMapId, ditherNoiseMap);
            Shader.SetGlobalFloat(Materials.ArrayMatHelper.NoiseIncrementId, noiseIncrement);
            // The x5 toggle multiplies the scale by five: noiseUVScale 2 becomes 10.
            Shader.SetGlobalFloat(Materials.ArrayMatHelper.NoiseUVScaleId, noiseUVScale * (x5 ? 5f : 1f));
            
            // The conversion table is bound only when one is set; otherwise any previously bound
            // global stays in place.
            if (_conversionTable)
            {
                Shader.SetGlobalTexture(Materials.ArrayMatHelper.MaterialIdConversionTableId, _conversionTable);
            }
        }
    }
}
