/*
 * Moves a new camera hierarchy level to a configured local position over a set duration, eased by
 * either a custom curve or a built-in ease depending on useCurve. It shares the "shake" channel
 * and ignores removal requests. Once Time passes the duration it kills the tween on that
 * transform, removes the level and completes.
 */
using DG.Tweening;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Camera;
using UnityEngine;

namespace Talvitec.Jas.Client.Features.Camera.Attributes
{
    public class CameraTweenLocalPositionInfluence : BaseInfluence
    {
        private readonly CameraTweenLocalPositionInfluenceDescription _description;
        private Transform _moveTransform;
        private int _hierarchyId;

        public override string AttributeInfluence => "shake";

        public CameraTweenLocalPositionInfluence(CameraTweenLocalPositionInfluenceDescription description)
        {
            _description = description;
        }

        protected override void CustomExecute()
        {
            if (Time <= _description.Config.duration)
            {
                return;
            }

            // complete: false stops the tween where it is instead of jumping it to its end value
            // before the level is removed.
            DOTween.Kill(_moveTransform, complete: false);
            CameraReferences.hierarchyController.RemoveHierarchy(_hierarchyId);
            Completed = true;
        }

        protected override void CustomEnter()
        {
            base.CustomEnter();
            
            _hierarchyId = CameraReferences.hierarchyController.IncreaseHierarchy(out _moveTransform);

            var config = _description.Config;
            var localMove = _moveTransform.DOLocalMove(config.position, config.duration, false);
            
            if (config.useCurve)
            {
                localMove.SetEase(config.curve);
            }
            else
            {
                localMove.SetEase(config.ease);
            }
        }
    }
}
