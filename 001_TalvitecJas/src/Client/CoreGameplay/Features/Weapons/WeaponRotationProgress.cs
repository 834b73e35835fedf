/*
 * Corrector that reads its own local rotation around a chosen axis and maps it through an
 * animation curve to a progress value, which other correctors read through GetProgress.
 */
using JetBrains.Annotations;
using Talvitec.Jas.Client.CoreGameplay.LegsIK;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics;
using Talvitec.Jas.Shared.Utils;
using UnityEngine;
using UnityEngine.Serialization;

namespace Talvitec.Jas.Client.CoreGameplay.Features.Weapons
{
    public class WeaponRotationProgress : BaseCorrector
    {
        /// <summary>
        /// The default curve is flat at 0, so progress stays 0 until a curve is set.
        /// </summary>
        public AnimationCurve curve = AnimationCurve.Linear(0, 0, 1, 0);
        public Vector3 axis = Vector3.right;
        private float _progress;

        [CanBeNull] private Transform _myTransform;
        public override int Priority => 10;
        
        public float GetProgress()
        {
            return _progress;
        }

        public override void Init(Contexts contexts, HitScansService hitScansService)
        {
            _myTransform = transform;
        }

        public override void CustomUpdate(float deltaTime)
        {
            var currentRotation = _myTransform.localEulerAngles;
            // The dot product with a unit axis picks one Euler angle, and angle / 360 maps a full
            // turn onto the curve's 0 to 1 span; 90 degrees evaluates the curve at 0.25.
            var angle = currentRotation.x * axis.x +
                        currentRotation.y * axis.y +
                        currentRotation.z * axis.z;

            angle = MathExt.ClampAngle360(angle);
            _progress = curve.Evaluate(angle / 360f);
        }
    }
}
