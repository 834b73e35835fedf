/*
 * Central table of shader property IDs, property names, keyword strings and suffix lists used when
 * configuring materials and global shader state. IDs are resolved once through Shader.PropertyToID
 * in static initializers and grouped in nested classes by material family, debug use and
 * scene-wide globals. The ShaderKeywords.Material setters switch a keyword on a material together
 * with a matching int property, through the SetKeyword extension defined near the end. The
 * SetKeyword overload without a material toggles global keywords instead.
 * GetTerrainIndexesIntArray reads four detail-array indices from a terrain material as integers.
 */
using UnityEngine;

namespace Talvitec.Jas.Client.TA.SceneGlobals.Materials {
    public static class ArrayMatHelper {
        public static readonly string[] DetailArraysPropsHDSuffixes = {"AS", "MdHAO"};
        public static readonly string[] BaseArraysPropsUniqueSuffixes = {"AS", "MNAO"};
        public static readonly string[] DetailArraysTerrainHDSuffixes = {"AH", "SdHAO"};


        /// <summary>
        /// Each name is converted to an int once, at type initialization. PropertyToID returns the
        /// same int for the same name for the whole session, so these values can be passed to
        /// Material and Shader setters in place of strings.
        /// </summary>
        public static readonly int WaterFogColorId = Shader.PropertyToID("_s_WaterFogColor");
        public static readonly int TerrainDetailRenderDistanceId = Shader.PropertyToID("_s_DetailRenderDistanceTerrain");
        public static readonly int PropsDetailRenderDistanceId = Shader.PropertyToID("_s_DetailRenderDistanceProps");
        public static readonly int DetailFadeDistanceId = Shader.PropertyToID("_s_DetailFadeDistance");
        public static readonly int AdditionalPropsMapsParamsId = Shader.PropertyToID("_s_AdditionalPropsMapsParams");
        public static readonly int AdditionalTerrainMapParamsId = Shader.PropertyToID("_s_AdditionalTerrainMapParams");
        public static readonly int DustSettingsId = Shader.PropertyToID("_s_DustSettings");
        public static readonly int DustMapId = Shader.PropertyToID("_s_DustMap");
        public static readonly int DitherNoiseMapId = Shader.PropertyToID("_s_DitherNoiseMap");
        public static readonly int NoiseIncrementId = Shader.PropertyToID("_s_NoiseInc");
        public static readonly int NoiseUVScaleId = Shader.PropertyToID("_s_NoiseUVScale");
        public static readonly int MaterialIdConversionTableId = Shader.PropertyToID("_MatIDConversionTable");
        public static readonly int WetnessDerivativeMapId = Shader.PropertyToID("_s_WetnessDerivMap");
        public static readonly int WetnessFlowMapId = Shader.PropertyToID("_s_WetnessFlowmap");
        public static readonly int WetnessAmountTerrainId = Shader.PropertyToID("_WetnessAmountTerrain");
        public static readonly int WetnessAmountPropsId = Shader.PropertyToID("_WetnessAmountProps");
        public static readonly int UnderwaterCausticsAmountId= Shader.PropertyToID("_s_UnderwaterCausticsAmount");
        public static readonly int UnderwaterCausticFadeDepthId= Shader.PropertyToID("_s_UnderwaterCausticsFadeDepth");
        public static readonly int UnderwaterCausticsMapId = Shader.PropertyToID("_s_UnderwaterCausticsMap");
        public static readonly int UnderwaterCausticsUVTransformId = Shader.PropertyToID("_s_UnderwaterCausticsUVTransform");
        public static readonly int GlobalAOMapId = Shader.PropertyToID("_s_GlobalAOMap");
        
        /// <summary>
        /// Indexed by slot: three albedo slots here, with the normal array below using the same
        /// order. The terrain variants have one slot each.
        /// </summary>
        public static readonly int[] AdditionalPropsMapsIds ={
            Shader.PropertyToID("_s_AddPropsMapAlbedo00"),
            Shader.PropertyToID("_s_AddPropsMapAlbedo01"),
            Shader.PropertyToID("_s_AddPropsMapAlbedo02"),
        };
        public static readonly int[] AdditionalPropsNormalMapsIds ={
            Shader.PropertyToID("_s_AddPropsMapNormal00"),
            Shader.PropertyToID("_s_AddPropsMapNormal01"),
            Shader.PropertyToID("_s_AddPropsMapNormal02"),
        };
        public static readonly int[] AdditionalTerrainMapsIds ={
            Shader.PropertyToID("_s_AddTerrainMapAlbedo00"),
        };
        public static readonly int[] AdditionalTerrainNormalMapsIds ={
            Shader.PropertyToID("_s_AddTerrainMapNormal00"),
        };
        
        /// <summary>
        /// Every member here is private. TierString returns the second path segment of a shader
        /// name that starts with the prefix.
        /// </summary>
        public static class ShaderNames {
            private const string JASPrefix = "JAS/";


            private const string HangarEnding = "Hangar";
            private const string TerrainKey = "Terrain";
            private const string PropsDetailKey = "Props Detail";
            private const string PropsUniqueKey = "Props Unique";
            private const string PropsAtlasKey = "Props Atlas";
            private const string DecalsAtlasKey = "Decals Atlas";
            private const string FoliageAtlasKey = "Foliage Atlas";
            /// <summary>
            /// Constant concatenation evaluated at compile time, giving "Props Detail Hangar".
            /// HangarAtlasKey below likewise gives "Props Atlas Hangar".
            /// </summary>
            private const string HangarDetailKey = PropsDetailKey + " " + HangarEnding;
            private const string HangarAtlasKey = PropsAtlasKey + " " + HangarEnding;

            /// <summary>
            /// Example: "JAS/Terrain/Lit" splits into three parts and returns "Terrain".
            /// "Other/Lit" fails the prefix check and returns string.Empty.
            /// </summary>
            private static string TierString(string shaderName) {
                if (!shaderName.StartsWith(JASPrefix)) {
                    return string.Empty;
                }

                var split = shaderName.Split(@"/".ToCharArray());
                if (split.Length <= 1) {
                    return string.Empty;
                }

                return split[1];
            }
        }

        public static class TerrainMaterialIDs {
            public static readonly int BaseAS = Shader.PropertyToID("_BaseAS");
            public static readonly int BaseAONC = Shader.PropertyToID("_BaseAONC");
            public static readonly int Splatmap = Shader.PropertyToID("_SplatMap");

            /// <summary>
            /// These private IDs are exposed only through DetailArrays below. Static initializers
            /// run in textual order, so they must stay above that property; moved below it, the
            /// array would capture zeros.
            /// </summary>
            private static readonly int DetailAHArray = Shader.PropertyToID("_DetailAHArray");
            private static readonly int DetailSdHdUVAO = Shader.PropertyToID("_DetailSdHdUVAOArray");

            public static readonly int HeightBlendFactor = Shader.PropertyToID("_HeightBlendFactor");

            public static readonly int DetailArraysIndexes = Shader.PropertyToID("_DetailArraysIndexes");

            /// <summary>
            /// Four IDs, indexed 0 to 3.
            /// </summary>
            public static readonly int[] DetailMapsTransforms = {
                Shader.PropertyToID("_DetailMapTransform0"),
                Shader.PropertyToID("_DetailMapTransform1"),
                Shader.PropertyToID("_DetailMapTransform2"),
                Shader.PropertyToID("_DetailMapTransform3")
            };

            public static readonly int HeightMapsScales = Shader.PropertyToID("_HeightMapsScales");
            public static readonly int SmoothnessMapsIncrements = Shader.PropertyToID("_SmoothnessMapsIncrements");

            /// <summary>
            /// Fixed order: the AH array ID first, then the SdHdUVAO ID. Code that indexes this
            /// array depends on that order.
            /// </summary>
            public static int[] DetailArrays { get; } = new[] {
                DetailAHArray, DetailSdHdUVAO
            };
        }

        public static class PropsAtlasMaterialIDs {
            public static readonly int BaseAS = Shader.PropertyToID("_BaseAS");
            public static readonly int BaseMNAO = Shader.PropertyToID("_BaseMNAO");
            public static readonly int BaseColor = Shader.PropertyToID("_BaseColor");
            public static readonly int EmissionMap = Shader.PropertyToID("_EmissionMap");
            public static readonly int EmissionColor = Shader.PropertyToID("_EmissionColor");
            public static readonly int EmissionBakeMultiplier = Shader.PropertyToID("_EmissionBakeMultiplier");
        }

        public static class PropsDetailMaterialIDs {
            public static readonly int BaseSNMTex = Shader.PropertyToID("_BaseSNM");
            public static readonly int BaseSNMArray = Shader.PropertyToID("_Base_SNM_Array");

            private static readonly int DetailASArray = Shader.PropertyToID("_DetailASArray");
            private static readonly int DetailMdHdUVAO = Shader.PropertyToID("_DetailMdHdUVAOArray");

            public static readonly int AdditionalMasksArray = Shader.PropertyToID("_AdditionalMasks_Array");
            
            /// <summary>
            /// Same ordering rule as the terrain version: the private fields above must be declared
            /// before this initializer.
            /// </summary>
            public static int[] DetailArrays { get; } = new[] {
                DetailASArray, DetailMdHdUVAO
            };
        }

        public static class LitMaterialIDs {
            public static readonly int DetailAlbedoMap = Shader.PropertyToID("_DetailAlbedoMap");
            public static readonly int DetailNormalMap = Shader.PropertyToID("_DetailNormalMap");
            public static readonly int DetailAlbedoMapScale = Shader.PropertyToID("_DetailAlbedoMapScale");

            /// <summary>
            /// Built from the UniversalProperties strings, so these IDs and the string names cannot
            /// drift apart.
            /// </summary>
            public static readonly int EmissionMap = Shader.PropertyToID(UniversalProperties.EmissionMap);
            public static readonly int EmissionColor = Shader.PropertyToID(UniversalProperties.EmissionColor);
        }

        public static class DebugMaterialIDs {
            public static readonly int ShaderDebugModeID = Shader.PropertyToID("_ShaderDebugMode");

            public static readonly int CustomDebugOutputModeID = Shader.PropertyToID("_CustomDebugOutput");
            public static readonly int SurfaceDebugOutputModeID = Shader.PropertyToID("_SurfaceDebugOutputMode");
            public static readonly int InputDebugOutputModeID = Shader.PropertyToID("_InputDebugOutputMode");
            public static readonly int BRDFDebugOutputModeID = Shader.PropertyToID("_BRDFDebugOutputMode");
            public static readonly int LightingDebugOutputModeID = Shader.PropertyToID("_LightingDebugOutputMode");

            public static readonly int MipBiasID = Shader.PropertyToID("_MIPBias");
            public static readonly int MultiplierAndIncrementID = Shader.PropertyToID("_MultiplierAndIncrement");
            public static readonly int RippleDataArrayId = Shader.PropertyToID("_RippleDataArray");
            public static readonly int ShowPlainMeshVertexColorEnabledID = Shader.PropertyToID("_ShowPlainMeshVertexColors");

            public static readonly int ShowVertexColorEnabledID = Shader.PropertyToID("_ShowVertexColorEnabled");
            public static readonly int ShowMasksColorsEnabledID = Shader.PropertyToID("_ShowMasksColorsEnabled");
            public static readonly int ShowSplatMapsEnabledID = Shader.PropertyToID("_ShowSplatMapsEnabled");
            public static readonly int SplatMapChannelID = Shader.PropertyToID("_SplatMapChannel");
            public static readonly int ShowHeightMapsEnabledID = Shader.PropertyToID("_ShowHeightMapsEnabled");
            public static readonly int HeightMapChannelID = Shader.PropertyToID("_HeightmapChannel");
        }

        /// <summary>
        /// Kept as strings rather than IDs, for calls that take a property name.
        /// </summary>
        public static class UniversalProperties {
            public static readonly string SurfaceType = "_Surface";
            public static readonly string BlendMode = "_Blend";
            public static readonly string AlphaClip = "_AlphaClip";
            public static readonly string SrcBlend = "_SrcBlend";
            public static readonly string DstBlend = "_DstBlend";
            public static readonly string ZWrite = "_ZWrite";
            public static readonly string CullMode = "_Cull";
            public static readonly string CastShadows = "_CastShadows";
            public static readonly string ReceiveShadows = "_ReceiveShadows";
            public static readonly string QueueOffset = "_QueueOffset";

            public static readonly string EmissionMap = "_EmissionMap";
            public static readonly string EmissionColor = "_EmissionColor";
        }

        public static class ShaderKeywords {
            // All ShaderLab-side constants must refer to this file
            // Every ID defined here must have a direct reference in code unless it doesn't use shader keywords based logic
            public static class Material {
                /// <summary>
                /// The private IDs are written only by the setters in this class. Each is paired
                /// with one keyword constant below.
                /// </summary>
                private static readonly int EmissionProperty = Shader.PropertyToID("_EnableEmissionMap");
                private static readonly int UseBaseNormalmapProperty = Shader.PropertyToID("_UseBaseNormalmap");
                private static readonly int DontUseASProperty = Shader.PropertyToID("_AlbedoSmoothnessFromMaxSplatOnDistance");
                private static readonly int UseDetailDerivativesProperty = Shader.PropertyToID("_UseDetailDerivatives");
                private static readonly int UseExtraTexturesProperty = Shader.PropertyToID("_UseExtraTextures");
                public static readonly int BaseTex0MasksBaseColorProperty = Shader.PropertyToID("_BaseTex0MasksBaseColor");
                public static readonly int HueVariationProperty = Shader.PropertyToID("_HueVariationKwToggle");
                private static readonly int HeightmapBlendingProperty = Shader.PropertyToID("_HeightBlending");

                public const string Emission = "_EMISSION";
                public const string UseBaseNormalmap = "_USE_BASE_NORMALMAP";
                public const string DoNotUseAS = "_AS_FROM_MAX_SPLAT_ON_DISTANCE";
                public const string UseDetailDerivatives = "_USE_DETAIL_DERIVATIVES";
                public const string SplatmapFromVertexColor = "_SPLATMAP_FROM_VERTEX_COLOR";
                public const string SplatmapFromTexture = "_SPLATMAP_FROM_TEXTURE";
                public const string UseExtraTextures = "_EXTRA_TEX";
                public const string BaseTex0MasksBaseColor = "_BASE_TEX0_ALPHA_MASKS_BASE_COLOR";
                public const string HueVariation = "_HUE_VARIATION";
                public const string HeightmapBlending = "_HEIGHTMAP_BLENDING";
                public const string UsePlanarReflection = "_USE_PLANAR_REFLECTION";

                /// <summary>
                /// Each array position is the index that SetAbilitiesPreviewDecalMode enables.
                /// </summary>
                public static readonly string[] AbilitiesPreviewDecalModes = { "_MODE_CIRCLE", "_MODE_MASK" };
                private static readonly int PreviewDecalModeID = Shader.PropertyToID("_Mode");

                /// <summary>
                /// Inside this nested class, the name Material refers to the class itself, so
                /// parameters spell out UnityEngine.Material.
                /// </summary>
                public static void SetAbilitiesPreviewDecalMode(UnityEngine.Material m, int enabledOnIndex)
                {
                    // With two modes: index 3 returns without touching the material. Index 0
                    // enables "_MODE_CIRCLE" and disables "_MODE_MASK". Index 2 or a negative
                    // index passes the check, matches no position and disables both.
                    if (AbilitiesPreviewDecalModes.Length < enabledOnIndex) {
                        return;
                    }

                    for (int i = 0; i < AbilitiesPreviewDecalModes.Length; i++) {
                        if (i == enabledOnIndex) {
                            m.EnableKeyword(AbilitiesPreviewDecalModes[i]);
                        } else {
                            m.DisableKeyword(AbilitiesPreviewDecalModes[i]);
                        }
                    }
                }

                /// <summary>
                /// Each setter changes both the keyword and the int property (1 or 0), so the value
                /// stored on the material stays in step with the keyword state.
                /// </summary>
                public static void SetEmission(UnityEngine.Material m, bool state) {
                    m.SetKeyword(state, Emission);
                    m.SetInt(EmissionProperty, state ? 1 : 0);
                }

                public static void SetDoNotUseAS(UnityEngine.Material m, bool state)
                {
                    m.SetKeyword(state, DoNotUseAS);
                    m.SetInt(DontUseASProperty, state ? 1 : 0);
                }

                public static void SetUseExtraTextures(UnityEngine.Material m, bool state)
                {
                    m.SetKeyword(state, UseExtraTextures);
                    m.SetInt(UseExtraTexturesProperty, state ? 1 : 0);
                }

                public static void SetHueVariation(UnityEngine.Material m, bool state)
                {
                    m.SetKeyword(state, HueVariation);
                    m.SetInt(HueVariationProperty, state ? 1 : 0);
                }

                public static void SetUseBaseNormalMap(UnityEngine.Material m, bool state) {
                    m.SetKeyword(state, UseBaseNormalmap);
                    m.SetInt(UseBaseNormalmapProperty, state ? 1 : 0);
                }

                public static void SetUseDetailDerivatives(UnityEngine.Material m, bool state) {
                    // Materials without the property are left untouched, keyword included.
                    if (!m.HasProperty(UseDetailDerivativesProperty)) {
                        return;
                    }

                    m.SetKeyword(state, UseDetailDerivatives);
                    m.SetInt(UseDetailDerivativesProperty, state ? 1 : 0);
                }
                
                public static void SetHeightmapBlending(UnityEngine.Material m, bool state) {
                    m.SetKeyword(state, HeightmapBlending);
                    m.SetInt(HeightmapBlendingProperty, state ? 1 : 0);
                }
            }

            public static class SceneGlobals {
                public const string LimitDetailDistance = "_S_LIMIT_DETAIL_DISTANCE";
                public const string Wetness = "_S_WETNESS";
                public const string WetnessIsDisabled = "_S_WETNESS_IS_DISABLED";
                public const string WetnessFlowmapKeyword = "_S_WETNESS_FLOWMAP";
                public const string MainWaterPlaneInfluenceKeyword = "_S_MAIN_WATER_PLANE_INFLUENCE";
                public const string MixWaterFog = "_S_MIX_WATER_FOG";
                public const string DebugWaterFlowKeyword = "_DEBUG_WATER_FLOW";
                public const string AdditionalPropsMapsKeyword = "_S_ADDITIONAL_PROPS_MAPS";
                public const string AdditionalTerrainMapKeyword = "_S_ADDITIONAL_TERRAIN_MAP";
                public const string AdditionalDerivativesMapsKeyword = "_S_ADDITIONAL_DERIVATIVES";
                public const string DustMap = "_S_DUSTMAP";
                public const string BakerySHSupportKeyword = "BAKERY_MONOSH";
            }
        }

        public static class ShaderProperties {
            public static class SceneGlobals {
                /// <summary>
                /// Eight IDs, indexed 0 to 7.
                /// </summary>
                public static readonly int[] WetnessParams = {
                    Shader.PropertyToID("_s_WetnessParam00"),
                    Shader.PropertyToID("_s_WetnessParam01"),
                    Shader.PropertyToID("_s_WetnessParam02"),
                    Shader.PropertyToID("_s_WetnessParam03"),
                    Shader.PropertyToID("_s_WetnessParam04"),
                    Shader.PropertyToID("_s_WetnessParam05"),
                    Shader.PropertyToID("_s_WetnessParam06"),
                    Shader.PropertyToID("_s_WetnessParam07"),
                };
            }
        }


        /// <summary>
        /// Extension form with the state before the keyword, so calls read m.SetKeyword(state,
        /// name). It forwards to the static overload below with the arguments swapped.
        /// </summary>
        public static void SetKeyword(this Material m, bool state, string keyword) {
            SetKeyword(m, keyword, state);
        }

        public static void SetKeyword(Material m, string keyword, bool state) {
            if (state) {
                m.EnableKeyword(keyword);
            } else {
                m.DisableKeyword(keyword);
            }
        }

        /// <summary>
        /// Changes a global keyword through Shader, not the keyword set of one material.
        /// </summary>
        public static void SetKeyword(string keyword, bool state) {
            if (state) {
                Shader.EnableKeyword(keyword);
            } else {
                Shader.DisableKeyword(keyword);
            }
        }

        public static int[] GetTerrainIndexesIntArray(Material mat) {
            // With no property, four -1 values are returned. A new array is built on every call,
            // so callers can modify it freely.
            if (!mat.HasProperty(TerrainMaterialIDs.DetailArraysIndexes)) {
                return new[] {-1, -1, -1, -1};
            }

            var floatVector = mat.GetVector(TerrainMaterialIDs.DetailArraysIndexes);

            var result = new int[4];
            for (var i = 0; i < result.Length; i++)
            {
                // The cast truncates toward zero: a vector of (2.0, 0.9, 3.7, -0.5) becomes 2, 0,
                // 3, 0.
                result[i] = (int)floatVector[i];
            }
            
            return result;
        }
    }
}
