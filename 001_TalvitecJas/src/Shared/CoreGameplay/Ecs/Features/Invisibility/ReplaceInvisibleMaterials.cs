/*
 * Inspector-configured material swap for one skinned mesh renderer during the invisibility fade.
 * Init remembers the original materials. SetProgress puts modifiedMaterials into the leading slots
 * when progress first rises above 0, then drives their _Progress float. When progress falls back
 * to 0 it restores the originals.
 */
using System;
using UnityEngine;
namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Invisibility
{
    [Serializable]
    public class ReplaceInvisibleMaterials
    {
        public SkinnedMeshRenderer skinnedMeshRenderer;
        public Material[] modifiedMaterials;

        private Material[] _originalMaterials;
        private float _lastProgress;
        
        private static readonly int Progress = Shader.PropertyToID("_Progress");
        
        public void Init()
        {
            _originalMaterials = new Material[skinnedMeshRenderer.materials.Length];
            for (var i = 0; i < _originalMaterials.Length; i++)
            {
                _originalMaterials[i] = skinnedMeshRenderer.materials[i];
            }
        }

        public void SetProgress(float progress)
        {
            if (progress <= 0)
            {
                _lastProgress = 0;
                skinnedMeshRenderer.materials = _originalMaterials;
                return;
            }

            // The swap happens only on the step up from 0, so later calls just update the float.
            // modifiedMaterials must be no longer than the renderer's material array.
            if (_lastProgress <= 0)
            {   
                var materials = skinnedMeshRenderer.materials;
                for (var i = 0; i < modifiedMaterials.Length; i++)
                {
                    materials[i] = modifiedMaterials[i];
                }
                skinnedMeshRenderer.materials = materials;
            }

            var mats = skinnedMeshRenderer.materials;
            for (var i = 0; i < modifiedMaterials.Length; i++)
            {
                // Progress 0..1 maps onto -1..1, so 0.5 sets the float to 0.
                mats[i].SetFloat(Progress, Mathf.Lerp(-1f, 1f, progress));
            }
            skinnedMeshRenderer.materials = mats;
            _lastProgress = progress;

        }
    }
}
