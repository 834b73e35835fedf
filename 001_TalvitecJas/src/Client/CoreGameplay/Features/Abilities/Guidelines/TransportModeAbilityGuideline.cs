/*
 * Shows a decal projector while the transport mode ability is being aimed. Each frame it turns the
 * guideline by 180° on its local Y axis when the owning entity counts as reversing, as judged from
 * the controller's yaw and the entity's view angle. `Show` must run before `Execute`, because the
 * view controller is found in the parents there. `Awake` hides the projector so it starts off.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Guidelines;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Sight;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Views;
using UnityEngine;

namespace Talvitec.Jas.Client.CoreGameplay.Features.Abilities.Guidelines
{
    public class TransportModeAbilityGuideline : MonoBehaviour, IAbilityGuideline
    {
        [SerializeField] private UnityEngine.Rendering.Universal.DecalProjector projector;

        private IViewController _viewController;
        private Transform _controllerTransform;
        private Transform _myTransform;

        private void Awake()
        {
            Hide(out _);
        }

        public void Show(GuidelineEnvironment environment)
        {
            IsActive = true;
            projector.enabled = true;
            _viewController = GetComponentInParent<IViewController>();
            _controllerTransform = _viewController.Transform;
            _myTransform = transform;
        }

        public void Execute(float deltaTime)
        {
            // The entity comes from the view controller found in `Show`; the result only ever sets
            // local yaw to 0 or 180.
            var viewAngle = SightComponentHelper.GetViewAngle(_viewController.Entity);
            var isReversed = ReverseMovementComponentHelper.IsReverse(_viewController.Entity,
                _controllerTransform.eulerAngles.y, viewAngle);
            var rotation = _myTransform.localEulerAngles;
            rotation.y = isReversed ? 180 : 0;
            _myTransform.localEulerAngles = rotation;
        }

        public void Hide(out bool shouldApplyAbility)
        {
            IsActive = false;
            shouldApplyAbility = true;
            // The view controller references are kept; the next `Show` looks them up again.
            projector.enabled = false;
        }

        public bool IsActive { get; private set; }
    }
}
