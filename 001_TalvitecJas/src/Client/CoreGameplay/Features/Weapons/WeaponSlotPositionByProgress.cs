/*
 * Corrector that places this transform between startPosition and endPosition according to a
 * WeaponRotationProgress; progress 0.5 puts it at the midpoint of their local positions.
 */
using Talvitec.Jas.Client.CoreGameplay.LegsIK;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics;
using UnityEngine;

namespace Talvitec.Jas.Client.CoreGameplay.Features.Weapons
{
    public class WeaponSlotPositionByProgress : BaseCorrector
    {
        public WeaponRotationProgress weaponRotationProgress;
        public Transform startPosition;
        public Transform endPosition;
        private Transform _myTransform;
        private float _lastProgress;
        public override int Priority => 5;
        
        public override void Init(Contexts contexts, HitScansService hitScansService)
        {
            _myTransform = transform;
        }

        public override void CustomUpdate(float deltaTime)
        {
            var targetProgress = weaponRotationProgress.GetProgress();
            // Changes under 0.001 skip the write. Since _lastProgress starts at 0, nothing is set
            // until progress first moves away from 0.
            if (Mathf.Abs(targetProgress - _lastProgress) < 0.001f)
                return;

            _myTransform.localPosition = Vector3.Lerp(startPosition.localPosition, endPosition.localPosition, targetProgress);
            _lastProgress = targetProgress;
        }
    }
}
