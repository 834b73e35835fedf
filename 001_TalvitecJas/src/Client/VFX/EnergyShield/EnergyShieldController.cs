/*
 * Drives an energy shield effect whose per-renderer material copies receive hit-particle positions
 * and sizes plus the output of an animation curve that shows, hides or destroys the shield. The
 * owner calls Init, which caches shader IDs, copies materials, allocates particle buffers and
 * selects the Disable curve. Given a ClientContext, Init also registers this component as a
 * process on a new client entity. Each Handle call runs Execute, which toggles the renderers by
 * curve output, pushes material data while visible, advances the curve and can destroy the object
 * after FinishAnimationAndDestroy. OnDisable and OnDestroy restore materials and release the
 * copies and the process.
 */
using System;
using Entitas;
using Talvitec.Jas.Shared;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Processes;
using UnityEngine;
using ProcessState = Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Processes.ProcessState;

namespace Talvitec.Jas.Client.VFX.EnergyShield
{
    public class EnergyShieldController : MonoBehaviour, IProcessHandler
    {
        /// <summary>
        /// Upper bound on tracked hit particles. It sizes every particle buffer and the shader
        /// arrays, and caps the particle system's maxParticles.
        /// </summary>
        private const int MaxHitPointsCount = 10;

        private static readonly Symbol ProcessName = Symbol.ValueOf("Process.EnergyShieldController");

        /// <summary>
        /// Sets the active curve's input directly, clamped to 0..1, and re-evaluates its output.
        /// </summary>
        public void SetActiveCurveInputValue(float val)
        {
            animationCurves.SetInputAndEvaluateActive(val);
        }
        
        /// <summary>
        /// Unparents the shield so it stops following its old parent, and marks it for removal.
        /// Execute destroys it only once the curve output drops to minCurveOutput or below.
        /// </summary>
        public void FinishAnimationAndDestroy()
        {
            gameObject.transform.parent = null;
            _destroyWhenAnimationEnds = true;
        }

        public CurveToUse GetActiveCurveToUse()
        {
            return animationCurves.curveToUse;
        }

        public float GetActiveCurveOutputValue()
        {
            return animationCurves.GetActiveCurveOutput();
        }
        
        public float GetActiveCurveInputValue()
        {
            return animationCurves.GetActiveCurveInput();
        }

        /// <summary>
        /// Each material must see the old curve deactivated and the new one activated.
        /// ChangeCurrentActiveCurve switches curveToUse, so it is reset to the previous mode before
        /// every call. With no materials the mode stays unchanged. Example: going from Enable to
        /// Disable on two materials applies Enable-off then Disable-on to each.
        /// </summary>
        public void ChangeCurveMode(CurveToUse mode)
        {
            var previousMode = animationCurves.curveToUse;
            foreach (var mat in _uniqueMaterials)
            {
                animationCurves.curveToUse = previousMode;
                animationCurves.ChangeCurrentActiveCurve(mode, mat);
            }
        }

        /// <summary>
        /// Init caches this module as well, because ParticlesInit needs it and Init may run before
        /// Start.
        /// </summary>
        private void Start()
        {
            _particleSystemMainModule = controlParticleSystem.main;
        }

        public void Init(bool isEnemy, ClientContext clientContext)
        {
            _isEnemy = isEnemy;
            
            // Shader IDs stay 0 until this runs, so it has to precede the first
            // SetMaterialProperties.
            shaderProperties.InitShaderIDs();
            _particleSystemMainModule = controlParticleSystem.main;
            
            // RendererInit creates the material copies and ParticlesInit the arrays that
            // ChangeCurveMode and SetMaterialProperties write to, so this order matters.
            RendererInit();
            ParticlesInit();
            // curveToUse is not serialized and starts at Enable. This call therefore removes the
            // Enable curve's settings from each copy and applies the Disable curve's settings.
            ChangeCurveMode(CurveToUse.Disable);
            // Evaluates the active curve at its current input without advancing it, so the first
            // material write uses the serialized curve.
            animationCurves.ProgressEvaluateActive(0);
            SetMaterialProperties();

            // Without a context no process entity is created, and Execute runs only through
            // Handle.
            if (clientContext == null)
            {
                return;
            }
            
            _clientEntity = clientContext.CreateEntity();
            _clientEntity.AddProcess(ProcessName, this);
        }

        /// <summary>
        /// One step of the effect, reached through Handle.
        /// </summary>
        private void Execute(float deltaTime)
        {
            // Visibility uses the output from the previous step, because the curve advances only
            // at the end of this method. With the default minCurveOutput of -1, any output above
            // -1 keeps the renderers on.
            bool rendererState = animationCurves.GetActiveCurveOutput() > animationCurves.minCurveOutput;
            
            foreach (var shieldRenderer in _shieldRenderers)
            {
                shieldRenderer.enabled = rendererState;
            }

            if (rendererState)
            {
                ParticleUpdate();
                SetMaterialProperties();
            }
            else if (_destroyWhenAnimationEnds)
            {
                // Reached only after FinishAnimationAndDestroy, once the output has fallen to the
                // threshold. Destroy takes effect after the current frame's update, so the rest of
                // this method still runs.
                Destroy(gameObject);
            }

            // Advances the input by deltaTime times the curve's speed. With speed 0.1 the input
            // goes from 0 to 1 over 10 seconds of deltaTime, then holds at 1.
            animationCurves.ProgressEvaluateActive(deltaTime);
            // A detached renderer root no longer inherits this transform, so its position is
            // copied here each step. Rotation and scale are not copied.
            if (detachShieldRendererOnStart)
            {
                shieldRenderersParent.transform.position = _myTransform.position;
            }
        }

        private void ParticlesInit()
        {
            _controlParticles = new ParticleSystem.Particle[MaxHitPointsCount];
            _controlParticlesPositions = new Vector4[MaxHitPointsCount];
            _controlParticlesSizes = new float[MaxHitPointsCount];
            // Capping maxParticles at the buffer size keeps GetParticles from returning more
            // particles than the arrays hold.
            _particleSystemMainModule.maxParticles = MaxHitPointsCount;
            ParticleUpdate();
        }

        private void RendererInit()
        {
            // Enemy shields give each enemy renderer the material at the same index, so
            // enemyMaterials needs at least as many entries as enemyRenderers.
            if (_isEnemy)
            {
                for (var i = 0; i < enemyRenderers.Length; i++)
                {
                    enemyRenderers[i].material = enemyMaterials[i];
                }
            }
            
            // Collects renderers on the parent and its active children. Each keeps its current
            // material for OnDisable and gets its own copy, which every later shader write
            // targets.
            _shieldRenderers = shieldRenderersParent.GetComponentsInChildren<Renderer>();
            _shieldMaterials = new Material[_shieldRenderers.Length];
            _uniqueMaterials = new Material[_shieldRenderers.Length];
            
            for (var i = 0; i < _shieldRenderers.Length; i++)
            {
                _shieldMaterials[i] = _shieldRenderers[i].material;
                _uniqueMaterials[i] = new Material(_shieldRenderers[i].sharedMaterial);
                _shieldRenderers[i].material = _uniqueMaterials[i];
            }
            
            _myTransform = transform;

            // Detaching stops the renderers from inheriting this transform. Execute copies the
            // position back, and OnDestroy destroys the detached root.
            if (detachShieldRendererOnStart)
            {
                shieldRenderersParent.transform.parent = null;
            }
        }

        private void ParticleUpdate()
        {
            // Slots past the live count are zeroed, so a shader reading all ten entries sees size
            // 0 for them. Example: 3 live particles fill slots 0 to 2 and zero slots 3 to 9. Sizes
            // are scaled by the particle system's X lossy scale.
            var liveCount = controlParticleSystem.GetParticles(_controlParticles);
            for (var i = 0; i < MaxHitPointsCount; i++)
            {
                if (i >= liveCount)
                {
                    _controlParticlesPositions[i] = Vector4.zero;
                    _controlParticlesSizes[i] = 0f;
                    continue;
                }
                _controlParticlesPositions[i] = _controlParticles[i].position;
                _controlParticlesSizes[i] = _controlParticles[i].GetCurrentSize(controlParticleSystem) * controlParticleSystem.transform.lossyScale.x;
            }
        }

        /// <summary>
        /// Puts the original materials back while the renderer root still exists, then destroys the
        /// copies that differ from those originals.
        /// </summary>
        private void OnDisable()
        {
            if (shieldRenderersParent != null)
            {
                for (var i = 0; i < _shieldRenderers.Length; i++)
                {
                    _shieldRenderers[i].material = _shieldMaterials[i];
                }
            }
            for (var i = 0; i < _uniqueMaterials.Length; i++)
            {
                if (_uniqueMaterials[i] != null && _uniqueMaterials[i] != _shieldMaterials[i])
                {
                    Destroy(_uniqueMaterials[i]);
                }
            }
        }

        private void OnDestroy()
        {
            // The detached root is no longer a child, so without this call it would outlive this
            // object.
            if (detachShieldRendererOnStart && shieldRenderersParent != null)
            {
                Destroy(shieldRenderersParent);
            }

            // The pattern covers both a missing entity, when Init had no context, and an entity
            // that is already disabled.
            if (_clientEntity is not {isEnabled: true})
            {
                return;
            }
            
            _clientEntity.RemoveProcess();
            _clientEntity = null;
        }

        /// <summary>
        /// Writes the particle arrays, the particle system scale and the current curve output to
        /// every material copy. The arrays stay at MaxHitPointsCount entries because Unity fixes a
        /// material array's length on its first set.
        /// </summary>
        private void SetMaterialProperties()
        {
            foreach (var mat in _uniqueMaterials)
            {
                mat.SetVectorArray(shaderProperties.controlParticlePositionID, _controlParticlesPositions);
                mat.SetFloatArray(shaderProperties.controlParticleSizeID, _controlParticlesSizes);
                mat.SetFloat(shaderProperties.psLossyScaleID, controlParticleSystem.transform.lossyScale.x);
                mat.SetFloat(shaderProperties.curvePropertyID, animationCurves.GetActiveCurveOutput());
            }
        }
        
        /// <summary>
        /// Process entry point: runs one Execute step with the given deltaTime and always returns
        /// Continue.
        /// </summary>
        public ProcessState Handle(Contexts contexts, IEntity process, float deltaTime)
        {
            Execute(deltaTime);
            return ProcessState.Continue;
        }

        /// <summary>
        /// When true, Init unparents shieldRenderersParent and Execute keeps its position in sync.
        /// </summary>
        [SerializeField] private bool detachShieldRendererOnStart = true;
        
        /// <summary>
        /// Shader property names editable in the inspector, converted once to IDs by InitShaderIDs.
        /// </summary>
        [Serializable]
        private class ShaderPropertiesID
        {
            [SerializeField] private string curvePropertyName = "_MaskAppearProgress";
            [SerializeField] private string controlParticlePositionName = "_ControlParticlePosition";
            [SerializeField] private string controlParticleSizeName = "_ControlParticleSize";
            [SerializeField] private string psLossyScaleName = "_PSLossyScale";

            internal int curvePropertyID;
            internal int controlParticlePositionID;
            internal int controlParticleSizeID;
            internal int psLossyScaleID;

            internal void InitShaderIDs()
            {
                curvePropertyID = Shader.PropertyToID(curvePropertyName);
                controlParticlePositionID = Shader.PropertyToID(controlParticlePositionName);
                controlParticleSizeID = Shader.PropertyToID(controlParticleSizeName);
                psLossyScaleID = Shader.PropertyToID(psLossyScaleName);
            }
        }
        
        /// <summary>
        /// Holds the three curves and the selector curveToUse. Every call works on whichever curve
        /// curveToUse names.
        /// </summary>
        [Serializable]
        private class ParameterCurves
        {
            /// <summary>
            /// Execute compares with &gt;, so an output equal to this value hides the renderers.
            /// </summary>
            [SerializeField]
            [Space]
            [Tooltip("Minimum curve output value to keep renderer enabled")]
            internal float minCurveOutput = -1;
            /// <summary>
            /// Not serialized, since it is neither public nor marked SerializeField, so it starts
            /// at Enable (0).
            /// </summary>
            internal CurveToUse curveToUse; 
            [Space]
            [SerializeField]
            private ParameterAnimationCurve enablingCurve;
            [Space(3)]
            [SerializeField]
            private ParameterAnimationCurve disablingCurve;
            [Space(3)]
            [SerializeField]
            private ParameterAnimationCurve destructionCurve;
            
            internal void SetInputAndEvaluateActive(float value)
            {
                ActiveCurve().SetInputAndEvaluate(value);
            }

            /// <summary>
            /// Removes the current curve's material settings before switching, then applies the new
            /// curve's settings.
            /// </summary>
            internal void ChangeCurrentActiveCurve(CurveToUse changeToMode, Material material)
            {
                ActiveCurve().CurveDeactivate(material);
                curveToUse = changeToMode;
                ActiveCurve().CurveActivate(material);
            }

            internal void ProgressEvaluateActive(float deltaTime)
            {
                ActiveCurve().ProgressEvaluate(deltaTime);
            }

            internal float GetActiveCurveOutput()
            {
                return ActiveCurve().GetOutputValue();
            }
            
            internal float GetActiveCurveInput()
            {
                return ActiveCurve().GetInputValue();
            }

            /// <summary>
            /// Values outside the three enum members throw ArgumentOutOfRangeException.
            /// </summary>
            private ParameterAnimationCurve ActiveCurve()
            {
                return curveToUse switch
                {
                    CurveToUse.Enable => enablingCurve,
                    CurveToUse.Disable => disablingCurve,
                    CurveToUse.Destruct => destructionCurve,
                    _ => throw new ArgumentOutOfRangeException()
                };
            }

 
            [Serializable]
            private class ParameterAnimationCurve
            {
                [SerializeField] private FloatProperty[] floatProperties = Array.Empty<FloatProperty>();
                [SerializeField] private Keyword[] keywords = Array.Empty<Keyword>();
                [SerializeField] private bool resetInputOnActivate = true;
                [SerializeField, Space(2)] private float speed = 0.1f;
                [SerializeField] private AnimationCurve curve = new AnimationCurve();

                /// <summary>
                /// Runtime state that is not serialized: the input in 0..1 and the curve value at
                /// that input.
                /// </summary>
                private float _curveInput;
                private float _curveOutput;
                
                /// <summary>
                /// Field initializers run first, so ResetInput evaluates the default curve here.
                /// Deserialized data replaces the curve afterwards, and the next evaluation uses
                /// it.
                /// </summary>
                private ParameterAnimationCurve()
                {
                    ResetInput();
                }

                private void ResetInput()
                {
                    _curveInput = 0;
                    _curveOutput = curve.Evaluate(0);
                }
                
                private void SetMaterialKeyword(Material material, string name, bool state)
                {
                    if (state)
                    {
                        material.EnableKeyword(name);
                    }
                    else
                    {
                        material.DisableKeyword(name);
                    }
                }

                internal void CurveActivate(Material material)
                {
                    foreach (FloatProperty property in floatProperties)
                    {
                        material.SetFloat(property.name, property.onActivateValue);
                    }

                    foreach (Keyword keyword in keywords)
                    {
                        SetMaterialKeyword(material, keyword.name, keyword.onActivateState);
                    }

                    // Restarting from 0 replays the curve from its start. When false, the curve
                    // continues from its last input.
                    if (resetInputOnActivate)
                    {
                        ResetInput();
                    }
                }

                /// <summary>
                /// The input is kept, so a later activation without reset resumes from it.
                /// </summary>
                internal void CurveDeactivate(Material material)
                {
                    foreach (FloatProperty property in floatProperties)
                    {
                        material.SetFloat(property.name, property.onDeactivateValue);
                    }
                    
                    foreach (Keyword keyword in keywords)
                    {
                        SetMaterialKeyword(material, keyword.name, keyword.onDeactivateState);
                    }
                }
                
                /// <summary>
                /// Example: input 0.95, deltaTime 1 and speed 0.1 give 1.05, which is clamped to 1.
                /// </summary>
                internal void ProgressEvaluate(float deltaTime)
                {
                    SetInputAndEvaluate(_curveInput + deltaTime * speed);
                }

                internal void SetInputAndEvaluate(float value)
                {
                    _curveInput = Mathf.Clamp01(value);
                    _curveOutput = curve.Evaluate(_curveInput);
                }

                internal float GetOutputValue()
                {
                    return _curveOutput;
                }

                internal float GetInputValue()
                {
                    return _curveInput;
                }
                
                /// <summary>
                /// Material float written by name on activation and on deactivation.
                /// </summary>
                [Serializable]
                private struct FloatProperty
                {
                    [SerializeField] internal string name;
                    [SerializeField] internal float onActivateValue;
                    [SerializeField] internal float onDeactivateValue;
                }
                
                /// <summary>
                /// Shader keyword enabled or disabled by name on activation and on deactivation.
                /// </summary>
                [Serializable]
                private struct Keyword
                {
                    [SerializeField] internal string name;
                    [SerializeField] internal bool onActivateState;
                    [SerializeField] internal bool onDeactivateState;
                }
            }
        }

        /// <summary>
        /// Selects the curve in ActiveCurve: Enable, Disable and Destruct map to enablingCurve,
        /// disablingCurve and destructionCurve.
        /// </summary>
        public enum CurveToUse
        {
            Enable = 0,
            Disable = 1,
            Destruct = 2,
        }
        
        [SerializeField] 
        private ShaderPropertiesID shaderProperties;
        [SerializeField, Space]
        private ParameterCurves animationCurves;
        [SerializeField] 
        private ParticleSystem controlParticleSystem;
        [SerializeField]
        private GameObject shieldRenderersParent;
        [SerializeField] 
        private Renderer[] enemyRenderers;
        [SerializeField]
        private Material[] enemyMaterials;

        /// <summary>
        /// Parallel arrays indexed per shield renderer: the renderers, their original materials and
        /// their private copies.
        /// </summary>
        private Renderer[] _shieldRenderers;
        private Material[] _shieldMaterials;
        private Material[] _uniqueMaterials;

        /// <summary>
        /// Fixed buffers of MaxHitPointsCount entries: the particle readback, and the positions and
        /// sizes sent to the shader.
        /// </summary>
        private ParticleSystem.Particle[] _controlParticles;
        private Vector4[] _controlParticlesPositions;
        private float[] _controlParticlesSizes;
    
        private ParticleSystem.MainModule _particleSystemMainModule;

        /// <summary>
        /// Set by FinishAnimationAndDestroy and checked in Execute.
        /// </summary>
        private bool _destroyWhenAnimationEnds;
        private Transform _myTransform;
        private bool _isEnemy;
        private ClientEntity _clientEntity;
    }
}
