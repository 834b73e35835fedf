/*
 * Projects a radius marker with a URP decal at an ability's target point. Four shader properties
 * are blended between minConfig and maxConfig by how far the target lies from the origin. Init
 * must be called before Draw; it gives the projector its own material copy, so property changes
 * leave the shared asset alone. Uninit destroys that copy.
 */
using System;
using UnityEngine;
using UnityEngine.Rendering.Universal;

namespace Talvitec.Jas.Client.CoreGameplay.Features.Abilities.ViewGuidelines
{
    public class ViewRadiusGuideline : MonoBehaviour
    {
        private readonly int _thicknessPropertyId = Shader.PropertyToID("_Thickness");
        private readonly int _insideFillPropertyId = Shader.PropertyToID("_InsideFill");
        private readonly int _outlineWidthPropertyId = Shader.PropertyToID("_OutlineWidth");
        private readonly int _centralCircleSizePropertyId = Shader.PropertyToID("_CentralCircleSize");

        [SerializeField] private DecalProjector projector;

        [SerializeField] private Config minConfig;
        [SerializeField] private Config maxConfig;

        private Material _projectorMaterial;
        
        /// <summary>
        /// One end of the blend: distance is where this end applies, and the other fields are the
        /// shader values used there.
        /// </summary>
        [Serializable]
        private class Config
        {
            public float distance;
            public float thickness = 0.115f;
            public float insideFill = 0.15f;
            public float outlineWidth = 0.002f;
            public float centralCircleSize = 0.0125f;
        }

        public void Init()
        {
            _projectorMaterial = new Material(projector.material);
            projector.material = _projectorMaterial;
        }

        public void Draw(Vector3 fromPosition, Vector3 endPosition, float radius)
        {
            // Calc
            float computedRadius = radius < 0.0001f ? 0.0f : 1.0f / radius;

            // Calc distance for interpolation
            var distance = (endPosition - fromPosition).magnitude;
            // InverseLerp clamps, so targets nearer than minConfig.distance use minConfig and
            // targets beyond maxConfig.distance use maxConfig.
            var t = Mathf.InverseLerp(minConfig.distance, maxConfig.distance, distance);
            
            // Lerp shader properties
            var thickness = Mathf.Lerp(minConfig.thickness, maxConfig.thickness, t);
            var insideFill = Mathf.Lerp(minConfig.insideFill, maxConfig.insideFill, t);
            var outlineWidth = Mathf.Lerp(minConfig.outlineWidth, maxConfig.outlineWidth, t);
            var centralCircleSize = Mathf.Lerp(minConfig.centralCircleSize, maxConfig.centralCircleSize, t);
            
            // Set shader properties
            _projectorMaterial.SetFloat(_thicknessPropertyId, thickness);
            _projectorMaterial.SetFloat(_insideFillPropertyId, insideFill);
            _projectorMaterial.SetFloat(_outlineWidthPropertyId, outlineWidth);
            // The central circle value is divided by radius, offsetting the decal being scaled by
            // radius below; with radius 4 and size 0.0125 the shader gets 0.003125.
            _projectorMaterial.SetFloat(_centralCircleSizePropertyId, centralCircleSize * computedRadius);
            
            projector.transform.position = endPosition;
            // Width and length of the decal follow radius; its depth keeps the configured value.
            projector.size = new Vector3(radius, radius, projector.size.z);
        }

        public void Uninit()
        {
            Destroy(_projectorMaterial);
            _projectorMaterial = null;
        }
    }
}
