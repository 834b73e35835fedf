/*
 * Holds the settings for one extra texture layer and publishes them to shaders as global values.
 * The owner first assigns a slot with SetTypeAndNumber, which picks the terrain or props id tables
 * and an index into them. It then calls SetTexturesAndReturnVector, which binds the textures to
 * that slot and returns a packed parameter vector. The owner uploads that vector itself.
 */
using UnityEngine;

namespace Talvitec.Jas.Client.TA.SceneGlobals.Materials
{
    [System.Serializable]
    public class SceneGlobalsAdditionalMap
    {
        const string MapAmountTooltip  = "Influences the intensity of additional map, but with a twist: \n" +
                                         "0 - 1: Gracefully, it fills all depressions (using height in the Terrain shader and AO in other shaders) within the constraints of the mask. \n" +
                                         "1 - 2: It engulfs all within the specter of the mask. \n" +
                                         "2 - 3: Much like inevitable Autumn, it pervades all and everything with its presence.";
        const string MapTileTooltip    = "An additional multiplier for UVs, which are used for additional map.";
        const string MapSmoothnessTooltip  = "The value of Smoothness in those places filled with additional map,";
        const string MapOpacityTooltip = "The overall transparency of additional textures, the ghostly multiplier of transparency, should such a specter be found haunting within the alpha channel of the additional map";

        [SerializeField] private bool enableMap;
        public bool EnableMap => enableMap;

        [Range(0.0f, 3.0f)]
        [Tooltip(MapAmountTooltip)]
        [SerializeField] private float mapAmount = 0.0f;

        [Range(0.0012f, 5f)]
        [Tooltip(MapTileTooltip)]
        [SerializeField] private float mapTile = 1;

        [Range(0f, 1f)]
        [Tooltip(MapSmoothnessTooltip)]
        [SerializeField] private float mapSmoothness = 0.5f;

        [Range(0f, 1f)]
        [Tooltip(MapOpacityTooltip)]
        [SerializeField] private float mapOpacity = 1f;
        
        [Tooltip("RGB — Albedo, A — Opacity")]
        [SerializeField] private Texture2D mapTexture;
        [Tooltip("G — dHdV, A — dHdU")]
        [SerializeField, HideInInspector] private Texture2D mapHeightDerivatives;

        /// <summary>
        /// Together with _mapNumber, this selects which global texture ids are written; both
        /// default to props slot 0 until SetTypeAndNumber is called.
        /// </summary>
        private bool _isTerrainMap;
        private int _mapNumber = 0;

        /// <summary>
        /// Packs amount, tile, smoothness and opacity into x, y, z and w. When the map is disabled,
        /// has no texture or has amount 0, x becomes -1. The owner tests that negative value to
        /// decide whether any map is active.
        /// </summary>
        private Vector4 GetSettingsVector(float mapsTile)
        {
            Vector4 vector4;

            if (enableMap && mapTexture && mapAmount > 0.0f)
            {
                vector4.x = mapAmount;
            }
            else
            {
                vector4.x = -1.0f;
            }
            
            // The per-map tile is multiplied by the owner's scale: mapTile 1 with scale 50 gives
            // 50, and mapTile 0.5 gives 25.
            vector4.y = mapTile * mapsTile;
            vector4.z = mapSmoothness;
            vector4.w = mapOpacity;

            return vector4;
        }

        private void SetGlobalTextures()
        {
            if(_mapNumber > (_isTerrainMap 
                    ? ArrayMatHelper.AdditionalTerrainMapsIds.Length  
                    : ArrayMatHelper.AdditionalPropsMapsIds.Length))
            { return; }
            
            // The albedo slot is written only when a texture is assigned.
            if (mapTexture)
            {
                Shader.SetGlobalTexture(_isTerrainMap 
                    ? ArrayMatHelper.AdditionalTerrainMapsIds[_mapNumber]  
                    : ArrayMatHelper.AdditionalPropsMapsIds[_mapNumber], mapTexture);
            }

            // The derivative slot is always written, falling back to the built-in black texture
            // when no height-derivative texture is set.
            Shader.SetGlobalTexture(_isTerrainMap 
                ? ArrayMatHelper.AdditionalTerrainNormalMapsIds[_mapNumber]  
                : ArrayMatHelper.AdditionalPropsNormalMapsIds[_mapNumber], mapHeightDerivatives ? mapHeightDerivatives : Texture2D.blackTexture);
        }

        /// <summary>
        /// Textures are bound before the vector is built, so the slot chosen by SetTypeAndNumber
        /// must already be set.
        /// </summary>
        public Vector4 SetTexturesAndReturnVector(float mapsTile)
        {
            SetGlobalTextures();

            return GetSettingsVector(mapsTile);
        }

        public void SetTypeAndNumber(bool isTerrain, int number)
        {
            _isTerrainMap = isTerrain;
            _mapNumber = number;
        }
    }
}
