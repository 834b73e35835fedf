/*
 * Corrector that rotates this transform by an Euler offset blended from start to end by
 * WeaponRotationProgress, added on top of the local rotation captured in Init.
 */
using Talvitec.Jas.Client.CoreGameplay.LegsIK;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics;
using UnityEngine;

namespace Talvitec.Jas.Client.CoreGameplay.Features.Weapons
{
    public class WeaponSlotRotationByProgress : BaseCorrector
    {
        public WeaponRotationProgress weaponRotationProgress;
        public Vector3 start;
        public Vector3 end;
        private Transform _myTransform;
        private float _lastProgress;
        public override int Priority => 5;

        private Vector3 _startRotation;

        public override void Init(Contexts contexts, HitScansService hitScansService)
        {
            _myTransform = transform;
            _startRotation = _myTransform.localEulerAngles;
        }

        public override void CustomUpdate(float deltaTime)
        {
            var targetProgress = weaponRotationProgress.GetProgress();
            if (Mathf.Abs(targetProgress - _lastProgress) < 0.001f)
                return;

            // With start 0, end (0, 90, 0) and progress 0.5, this adds 45 degrees of yaw to the
            // initial rotation; changes under 0.001 are skipped.
            _myTransform.localEulerAngles = Vector3.Lerp(start, end, targetProgress) + _startRotation;
            _lastProgress = targetProgress;
        }
    }
}
