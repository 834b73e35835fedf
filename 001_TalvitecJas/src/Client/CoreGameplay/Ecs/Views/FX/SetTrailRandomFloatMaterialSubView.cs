/*
 * Writes a random value between minValue and maxValue into one float property of the trail
 * material when the view is activated or deactivated, as the activation type selects. The material
 * and the shader property id are resolved once, on the first init.
 */
using Talvitec.Jas.Client.CoreGameplay.Ecs.Views.SubViews;
using UnityEngine;

namespace Talvitec.Jas.Client.CoreGameplay.Ecs.Views.FX
{
    public class SetTrailRandomFloatMaterialSubView : SubViewBehaviour, ISubViewOnInit, ISubViewOnActivate, ISubViewOnDeactivate
    {
        public enum MaterialPropertyTypes
        {
            Alpha,
            ShapeDistortXSpeed,
            ShapeDistortAmount,
            FadeAmount
        }
        
        private static readonly int AlphaIndex = Shader.PropertyToID("_Alpha");
        private static readonly int ShapeDistortXSpeedIndex = Shader.PropertyToID("_ShapeDistortXSpeed");
        private static readonly int ShapeDistortAmountIndex = Shader.PropertyToID("_ShapeDistortAmount");
        private static readonly int FadeAmountIndex = Shader.PropertyToID("_FadeAmount");
        /// <summary>
        /// Indexed by the enum's integer value, so entries must keep the enum's order; for example,
        /// ShapeDistortAmount (2) selects _ShapeDistortAmount.
        /// </summary>
        private static readonly int[] MaterialParams = {AlphaIndex, ShapeDistortXSpeedIndex, ShapeDistortAmountIndex, FadeAmountIndex};

        public TrailRenderer trailRenderer;
        public float minValue = -0.1f;
        public float maxValue = 0.1f;
        public MaterialPropertyTypes materialPropertyType;
        public ActivationTypes activationTypes;
        private Material _material;
        private int _idMaterialProperty;
        private bool _materialInitialized;

        protected override void OnValidate()
        {
            base.OnValidate();
            trailRenderer = GetComponent<TrailRenderer>();
        }

        public void OnInit(Contexts contexts, ClientEntity entity)
        {
            // Later inits keep the material and property chosen the first time, even if the
            // inspector selection has changed since.
            if (_materialInitialized)
            {
                return;
            }
            
            _idMaterialProperty = MaterialParams[(int) materialPropertyType];
            _material = trailRenderer.material;
            _materialInitialized = true;
        }

        public void OnActivate(ClientEntity entity)
        {
            if (activationTypes == ActivationTypes.OnActivate)
            {
                // Unity's float Random.Range includes both ends; with the defaults, any value from
                // -0.1 to 0.1 can be written.
                _material.SetFloat(_idMaterialProperty, Random.Range(minValue, maxValue));
            }
        }

        public void OnDeactivate(ClientEntity entity)
        {
            if (activationTypes == ActivationTypes.OnDeactivate)
            {
                _material.SetFloat(_idMaterialProperty, Random.Range(minValue, maxValue));
            }
        }
    }
}
