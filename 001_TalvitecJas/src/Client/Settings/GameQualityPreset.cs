/*
 * Describes one quality preset asset and applies it to Unity's rendering. Scene-agnostic params
 * set the Unity quality level and toggle the renderer's SSAO feature. Per-camera methods set
 * anti-aliasing and clip planes. Volume features toggle the Bloom, AutoExposure and HBAO overrides
 * in each Volume found. GameQualityManager decides when each runs, and a preset with default field
 * values serves as its fallback.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Talvitec.Jas.Shared.Logging;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.Rendering.Universal;
using HbaoSettings = HorizonBasedAmbientOcclusion.Universal.HBAO;
using AutoExposure = Talvitec.Jas.Client.TA.PostProcess.AutoExposure.AutoExposure;

namespace Talvitec.Jas.Client.Settings
{
    [CreateAssetMenu(fileName = "GameQualityPreset", menuName = "JAS/Settings/Quality preset")]
    public class GameQualityPreset : ScriptableObject
    {
        private static readonly ILog Logger = LogManager.CreateLog<GameQualityPreset>();

        /// <summary>
        /// Index into Unity's quality levels, passed to QualitySettings.SetQualityLevel.
        /// </summary>
        [Header("General")] public int qualityIndex;

        public AntialiasingMode antialiasingMode;

        /// <summary>
        /// Used only when antialiasingMode is SMAA.
        /// </summary>
        public AntialiasingQuality subpixelMorphologicalAntiAliasingQuality = AntialiasingQuality.Medium;

        [Header("Camera")] public float cameraNearClipPlane = 1.0f;
        public float cameraFarClipPlane = 1000f;

        [Header("PostProcessing")] public bool enableSsao = true;
        public bool enableHbao = true;
        public bool enableBloom = true;
        public bool enableAutoExposure = true;

        [Header("IK")] public bool ikEnabled = true;
        [Tooltip("Recommendation 5 for mobile")]
        public uint maxIkCharacterCount = 10;

        [Header("VFX")]
        [Tooltip("Recommendation DISABLE for mobile")]
        public bool vfxLowQuality;

        public void ApplySceneAgnosticParams()
        {
            ApplyRenderPipelineQuality();
            ApplyRenderFeatures();
        }

        private void ApplyRenderPipelineQuality()
        {
            // applyExpensiveChanges also applies the costly settings of that level immediately.
            QualitySettings.SetQualityLevel(qualityIndex, applyExpensiveChanges: true);
        }

        public void ApplyAntiAliasing(UniversalAdditionalCameraData cameraData)
        {
            if (cameraData == null)
            {
                LogCompanion.Warn(Logger, "AntiAliasing can't be applied to null UniversalAdditionalCameraData");
                return;
            }

            cameraData.antialiasing = antialiasingMode;
            // Quality is written only for SMAA, leaving the camera's existing quality untouched
            // for other modes.
            if (cameraData.antialiasing == AntialiasingMode.SubpixelMorphologicalAntiAliasing)
            {
                cameraData.antialiasingQuality = subpixelMorphologicalAntiAliasingQuality;
            }
        }

        public void ApplyCameraClipPlanes(Camera camera)
        {
            if (camera == null)
            {
                LogCompanion.Warn(Logger, "ApplyCameraClipPlanes is called for null camera");
                return;
            }

            camera.nearClipPlane = cameraNearClipPlane;
            camera.farClipPlane = cameraFarClipPlane;
        }

        private void ApplyRenderFeatures()
        {
            // The cast assumes the active pipeline is a URP asset.
            var urp = (UniversalRenderPipelineAsset)GraphicsSettings.currentRenderPipeline;
            var scriptableRenderer = urp.scriptableRenderer;
            // The renderer's feature list is private, so it is read through reflection. If the
            // field cannot be found, features stays null and SSAO is left as it is.
            var features = (List<ScriptableRendererFeature>)typeof(ScriptableRenderer)
                .GetField("m_RendererFeatures", BindingFlags.Instance | BindingFlags.NonPublic)
                ?.GetValue(scriptableRenderer);
            // Matched by a substring of the type name; List.Find returns only the first matching
            // feature.
            var ssao = features?.Find(x => x.GetType().Name.Contains("ScreenSpaceAmbientOcclusion"));
            if (ssao != null)
            {
                ssao.SetActive(enableSsao);
            }
        }

        public void ApplyVolumeFeatures()
        {
            // Inactive volumes are included so their overrides are already set when they get
            // enabled.
            var volumes = FindObjectsOfType<Volume>(includeInactive: true);
            foreach (var volume in volumes)
            {
                // Each override is toggled only if the profile contains it; absent ones are
                // skipped.
                if (volume.profile.TryGet(out Bloom bloom))
                {
                    bloom.active = enableBloom;
                }

                if (volume.profile.TryGet(out AutoExposure autoExposure))
                {
                    autoExposure.active = enableAutoExposure;
                }

                if (volume.profile.TryGet(out HbaoSettings hbao))
                {
                    hbao.active = enableHbao;
                }
            }
        }
    }
}
