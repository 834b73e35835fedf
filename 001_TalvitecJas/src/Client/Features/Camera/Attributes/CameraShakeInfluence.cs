/*
 * Shakes the camera's position on the "shake" channel. On entry it takes a new transform level
 * from the hierarchy controller and starts a position shake with the configured snapping and
 * fade-out. The first frame whose Time exceeds the duration kills the tween, releases the level
 * and sets Completed.
 */
using DG.Tweening;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Camera;
using UnityEngine;

namespace Talvitec.Jas.Client.Features.Camera.Attributes
{
    public class CameraShakeInfluence : BaseInfluence
    {
        private readonly IDoTweenCameraShakeInfluenceDescription _description;
        private Transform _shakeTransform;
        private int _hierarchyId;

        public override string AttributeInfluence => "shake";

        public CameraShakeInfluence(IDoTweenCameraShakeInfluenceDescription description)
        {
            _description = description;
        }

        protected override void CustomExecute()
        {
            if (Time <= _description.ShakeConfig.duration)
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
            
            // The level id is kept so the same level is removed on completion.
            _hierarchyId = CameraReferences.hierarchyController.IncreaseHierarchy(out _shakeTransform);

            var shake = _description.ShakeConfig;
            _shakeTransform.DOShakePosition(shake.duration, shake.strength, shake.vibrato, shake.randomness, shake.snapping, shake.fadeOut);
        }
    }
}
