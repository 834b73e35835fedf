/*
 * Shakes the camera's rotation on the "shake" channel. On entry it takes a new transform level
 * from the hierarchy controller and starts a rotation shake tween on it. Once Time exceeds the
 * configured duration it kills the tween, releases the level and completes, ending only by time.
 */
using DG.Tweening;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Camera;
using UnityEngine;

namespace Talvitec.Jas.Client.Features.Camera.Attributes
{
    public class CameraRotationShakeInfluence : BaseInfluence
    {
        private readonly DoTweenCameraShakeRotationInfluenceDescription _description;
        private Transform _shakeTransform;
        private int _hierarchyId;

        public override string AttributeInfluence => "shake";

        public CameraRotationShakeInfluence(DoTweenCameraShakeRotationInfluenceDescription description)
        {
            _description = description;
        }

        protected override void CustomExecute()
        {
            // Time equal to the duration still waits; the first frame with Time past it cleans up.
            if (Time <= _description.ShakeConfig.data.duration)
            {
                return;
            }

            DOTween.Kill(_shakeTransform);
            CameraReferences.hierarchyController.RemoveHierarchy(_hierarchyId);
            Completed = true;
        }

        protected override void CustomEnter()
        {
            base.CustomEnter();
            
            _hierarchyId = CameraReferences.hierarchyController.IncreaseHierarchy(out _shakeTransform);

            var shake = _description.ShakeConfig.data;
            _shakeTransform.DOShakeRotation(shake.duration, shake.strength, shake.vibrato, shake.randomness);
        }
    }
}
