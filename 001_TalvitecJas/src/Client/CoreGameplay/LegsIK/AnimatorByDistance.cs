/*
 * Drives an animator layer and one float parameter from a CCDIK solver. The layer weight follows
 * the solver's IK weight, and the parameter follows how far a lower point sits above a target,
 * normalised and clamped to -1..1. Init must run before CustomUpdate, since it resolves the hashed
 * parameter and the layer index.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics;
using RootMotion.FinalIK;
using UnityEngine;

namespace Talvitec.Jas.Client.CoreGameplay.LegsIK
{
    public class AnimatorByDistance : BaseCorrector, ICorrectorLodLevel
    {
        private const int MaxLodLevel = 1;
        public CCDIK ik;
        public Animator animator;
        public Transform target;
        public Transform lowerPoint;
        public string layerName;
        public string paramName;
        private int _layerIndex;
        private int _paramIndex;
        private int _lodLevel;
        private float _lastParamValue;

        public override int Priority => 7;

        public float distanceToAnchor = 1f;
        public float distanceFromAnchor = 1f; 

        public override void Init(Contexts contexts, HitScansService hitScansService)
        {
            _paramIndex = Animator.StringToHash(paramName);
            _layerIndex = animator.GetLayerIndex(layerName);
        }

        public override void CustomUpdate(float deltaTime)
        {
            // LOD levels above 1 switch the layer off entirely.
            if (_lodLevel > MaxLodLevel)
            {
                animator.SetLayerWeight(_layerIndex, 0);
                return;
            }

            float ikWeight = ik.solver.IKPositionWeight;
            float currDistance = lowerPoint.position.y - target.position.y;

            // Weights within 0.01 of 0 or 1 snap to that end, so a solver that is nearly off turns
            // the layer fully off.
            if (ikWeight <= 0.01f)
            {
                animator.SetLayerWeight(_layerIndex, 0);
                return;
            }

            if (ikWeight >= 0.99f)
            {
                ikWeight = 1;
            }

            animator.SetLayerWeight(_layerIndex, ikWeight);
            
            // Example: lowerPoint 0.3 above target with distanceFromAnchor 0.6 gives 0.5; 1.2
            // above gives 2, clamped to 1.
            var newAnimatorParam = Mathf.Clamp(currDistance / distanceFromAnchor, -1, 1);
            SetParamValue(newAnimatorParam);
        }

        private void SetParamValue(float value)
        {
            // Changes under 0.001 skip the SetFloat call; since _lastParamValue starts at 0, a
            // first value that close to 0 is never sent.
            if (Mathf.Abs(value - _lastParamValue) < 0.001f)
            {
                return;
            }

            animator.SetFloat(_paramIndex, value);
            _lastParamValue = value;
        }


        public void SetLodLevel(int lodLevel)
        {
            _lodLevel = lodLevel;
        }
    }
}
