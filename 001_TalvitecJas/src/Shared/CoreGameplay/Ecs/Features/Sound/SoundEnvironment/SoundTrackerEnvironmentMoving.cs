/*
 * Detects when this object starts or stops moving by comparing its position with the previous
 * Handle call. It sends MoveStart or MoveFinish with target attached, and only when that state
 * flips.
 */
using Entitas;
using Talvitec.Jas.Client.CoreGameplay.Ecs.Services;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Environment;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Processes;
using Talvitec.Jas.Shared.Hierarchy;
using UnityEngine;
using UnityEngine.Serialization;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Sound.SoundEnvironment
{
    public class SoundTrackerEnvironmentMoving : LocalDynamicEnvironmentObject
    {
        [SerializeField]
        private GameObject target;
        
        private bool _isMoving;
        private Vector3 _lastPosition;
        private Transform _myTransform;

        public override void InitializeView(HierarchyLocator hierarchyLocator, Contexts contexts, ClientEntity entity)
        {
            base.InitializeView(hierarchyLocator, contexts, entity);
            _myTransform = transform;
            _lastPosition = _myTransform.position;
            _isMoving = false;
        }

        public override ProcessState Handle(Contexts contexts, IEntity process, float deltaTime)
        {
            var position = _myTransform.position;
            // The 0.0001 squared threshold means more than 0.01 units per call. The test is per
            // frame, so whether slow motion counts depends on frame time. For example, 0.005 units
            // per frame reads as stopped.
            var len = (position - _lastPosition).sqrMagnitude;
            // Updated on every call, even when no event is sent, so each comparison uses just one
            // frame of movement.
            _lastPosition = position;

            var isMoving = len > 0.0001f;
            if (isMoving == _isMoving)
            {
                return ProcessState.Continue;
            }

            _isMoving = isMoving;
            SoundMapComponentHelper.TrySendSoundEvent(
                Contexts.client,
                Entity,
                isMoving ? SoundEvents.MoveStart : SoundEvents.MoveFinish,
                target
            );

            return ProcessState.Continue;
        }
    }
}
