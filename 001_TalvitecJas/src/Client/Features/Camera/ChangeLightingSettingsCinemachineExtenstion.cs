using Cinemachine;
using UnityEngine;

namespace Talvitec.Jas.Client.Features.Camera
{
    /// <summary>
    /// Cinemachine extension that blends scene fog along with camera transitions. In the Finalize
    /// stage, each virtual camera carrying it adds itself to the camera state as a custom blendable
    /// with weight 1, so during a blend the brain's state carries it at the blend weight. After
    /// every camera update, fog on/off, colour and density follow that weight. A cut to a camera
    /// without this extension restores default scene lighting.
    /// </summary>
    public class ChangeLightingSettingsCinemachineExtenstion : CinemachineExtension 
    { 
        [SerializeField] private Color fromColor;
        [SerializeField] private Color toColor;
        [SerializeField] private AnimationCurve fogBehaviour;
        
        protected override void Awake() 
        { 
            base.Awake(); 
            // Removing before adding leaves one subscription even if Awake runs again. The events
            // are static, so OnDestroy must unsubscribe.
            CinemachineCore.CameraUpdatedEvent.RemoveListener(CameraUpdatedEvent); 
            CinemachineCore.CameraUpdatedEvent.AddListener(CameraUpdatedEvent); 
            CinemachineCore.CameraCutEvent.RemoveListener(CameraCut); 
            CinemachineCore.CameraCutEvent.AddListener(CameraCut); 
        } 
        
        protected override void OnDestroy() 
        { 
            base.OnDestroy(); 
            CinemachineCore.CameraUpdatedEvent.RemoveListener(CameraUpdatedEvent); 
            CinemachineCore.CameraCutEvent.RemoveListener(CameraCut); 
        }

        private void CameraCut(CinemachineBrain brain) 
        {
            GameObject go = brain.ActiveVirtualCamera.VirtualCameraGameObject;
            if (go.GetComponent<ChangeLightingSettingsCinemachineExtenstion>() == null) 
                SceneLightingManager.RestoreDefaultSceneLighting(); 
        }
        
        private void CameraUpdatedEvent(CinemachineBrain brain) 
        { 
            var state = brain.CurrentCameraState; 
            var numBlendable = state.NumCustomBlendables; 
            for (var i = 0; i < numBlendable; ++i) 
            { 
                var b = state.GetCustomBlendable(i); 
                // Reads the settings of the blendable's own extension, not this instance's,
                // because every instance's handler receives the same brain.
                var e = b.m_Custom as ChangeLightingSettingsCinemachineExtenstion; 
                if (e != null) 
                {
                    // Fog turns on above weight 0.05. Colour lerps between the two colours and
                    // density samples the curve, so at weight 0.5 the colour is midway between
                    // them.
                    RenderSettings.fog = b.m_Weight > 0.05f;
                    RenderSettings.fogColor = Color.Lerp(e.fromColor, e.toColor, b.m_Weight);
                    RenderSettings.fogDensity = e.fogBehaviour.Evaluate(b.m_Weight);
                }
            } 
        } 
        
        protected override void PostPipelineStageCallback(CinemachineVirtualCameraBase vcam,
            CinemachineCore.Stage stage, ref CameraState state, float deltaTime)
        { 
            if (stage == CinemachineCore.Stage.Finalize) 
                state.AddCustomBlendable(new CameraState.CustomBlendable(this, 1)); 
        } 
    }
}
