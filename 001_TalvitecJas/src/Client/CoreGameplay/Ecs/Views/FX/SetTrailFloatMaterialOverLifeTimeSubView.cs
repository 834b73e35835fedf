/*
 * Animates one float property of a trail material after activation or deactivation. Init captures
 * the renderer's material and the property's starting value once. Each trigger stops the listed
 * sibling sub-views and spawns a client entity carrying a material-float component, which runs
 * from the saved value toward the target over setTime along the curve. That entity is destroyed
 * shortly after the animation ends. OnStop lets another sub-view cut a running animation short.
 */
using Talvitec.Jas.Client.CoreGameplay.Ecs.Views.SubViews;
using UnityEngine;

namespace Talvitec.Jas.Client.CoreGameplay.Ecs.Views.FX
{
    public class SetTrailFloatMaterialOverLifeTimeSubView : SubViewBehaviour, ISubViewOnInit, ISubViewOnActivate, ISubViewOnDeactivate, ISubViewOnStop
    {
        public enum MaterialPropertyTypes
        {
            Alpha,
            FadeAmount,
            ShapeDistortAmount
        }
        
        private static readonly int AlphaIndex = Shader.PropertyToID("_Alpha");
        private static readonly int FadeAmountIndex = Shader.PropertyToID("_FadeAmount");
        private static readonly int ShapeDistortAmountIndex = Shader.PropertyToID("_ShapeDistortAmount");
        /// <summary>
        /// Indexed by the enum's integer value, so entries must keep the enum's order; for example,
        /// FadeAmount (1) selects _FadeAmount.
        /// </summary>
        private static readonly int[] MaterialParams = {AlphaIndex, FadeAmountIndex, ShapeDistortAmountIndex};
        
        public TrailRenderer trailRenderer;
        public float setTime = .5f;
        public AnimationCurve curve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
        public MaterialPropertyTypes materialPropertyType;
        public float target;
        public ActivationTypes activationTypes;
        public bool resetOnActivate;
        private float _savedPropertyValue;
        private int _idMaterialProperty;
        private Material _material;
        private Contexts _contexts;
        private ClientEntity _entity;
        private int _entityCreationIndex;
        
        protected override void OnValidate()
        {
            base.OnValidate();
            trailRenderer = GetComponent<TrailRenderer>();

            // A zero or negative duration is replaced with 0.5 s.
            if (setTime <= 0)
            {
                setTime = 0.5f;
            }
        }

        public void OnInit(Contexts contexts, ClientEntity entity)
        {
            _contexts = contexts;

            _idMaterialProperty = MaterialParams[(int) materialPropertyType];
            // Only the first init reads the material and its value, so re-inits keep the original
            // value as the animation's start and reset point.
            if (_material == null)
            {
                _material = trailRenderer.material;
                _savedPropertyValue = _material.GetFloat(_idMaterialProperty);
            }
        }

        public void OnActivate(ClientEntity entity)
        {
            if (resetOnActivate)
            {
                // Restores the saved starting value before any new animation begins.
                _material.SetFloat(_idMaterialProperty, _savedPropertyValue);
            }
            if (activationTypes == ActivationTypes.OnActivate)
            {
                CreateMaterialUpdater();
            }
        }

        public void OnDeactivate(ClientEntity entity)
        {
            if (activationTypes == ActivationTypes.OnDeactivate)
            {
                CreateMaterialUpdater();
            }
        }

        private void CreateMaterialUpdater()
        {
            StopOthers();
            
            _entity = _contexts.client.CreateEntity();
            _entityCreationIndex = _entity.creationIndex;
            _entity.AddMaterialFloat(_material, _idMaterialProperty, _savedPropertyValue, target, setTime, 0f, curve.Evaluate);
            // The helper entity lives 0.1 s beyond the animation; with setTime 0.5 it is destroyed
            // after 0.6 s.
            _entity.AddDestroy(setTime + DestroyDelay);
        }

        public void OnStop()
        {
            if (_entity == null)
            {
                return;
            }
            
            // Entitas reuses entity objects, so a matching creation index confirms this is still
            // the entity created here and not a recycled one. It is destroyed immediately only
            // when both the index matches and the entity is enabled.
            if (_entity.isEnabled && _entity.creationIndex == _entityCreationIndex)
            {
                _entity.ReplaceDestroy(0f);
            }
            _entity = null;
        }
    }
}
