/*
 * Cancels the root's local X and Z tilt on this transform. Each update sets this transform's X and
 * Z to the root's angles, passed through ClampAngle180 and negated, plus the angles it had at
 * Init.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics;
using Talvitec.Jas.Shared.Utils;
using UnityEngine;

namespace Talvitec.Jas.Client.CoreGameplay.LegsIK
{
    public class VerticalAlignmentCorrector : BaseCorrector
    {
        [SerializeField] private Transform root;
        
        private Transform _myTransform;
        private Vector3 _startAngles;
        
        /// <summary>
        /// The property has no setter and no initializer, so it always returns 0.
        /// </summary>
        public override int Priority { get; }

        public override void Init(Contexts contexts, HitScansService hitScansService)
        {
            _myTransform = transform;
            _startAngles = _myTransform.localEulerAngles;
        }

        public override void CustomUpdate(float deltaTime)
        {
            var rootAngles = root.localEulerAngles;
            var angles = _myTransform.localEulerAngles;
            angles.x = -rootAngles.x.ClampAngle180();
            angles.z = -rootAngles.z.ClampAngle180();
            _myTransform.localEulerAngles = angles + _startAngles;
        }
    }
}
