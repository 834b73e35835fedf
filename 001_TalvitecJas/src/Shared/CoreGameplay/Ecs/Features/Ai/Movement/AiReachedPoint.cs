/*
 * Behavior-tree condition that succeeds while the entity is strictly closer than reachedDistance
 * to a hierarchy point, and fails otherwise.
 */
using BehaviorDesigner.Runtime.Tasks;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai.AiActions;
using Talvitec.Jas.Shared.Hierarchy;
using UnityEngine;

////////////////////////////////////////////////////////////
namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai.Movement
////////////////////////////////////////////////////////////
{
    [System.Serializable]
    [TaskCategory("JAS/Movement")]
    public sealed class AiReachedPoint : AiEcsActionBase
    {
        [SerializeField]
        private string hierarchyPointId;

        [SerializeField]
        private HierarchyNodeTag hierarchyPointTag;

        [SerializeField]
        private float reachedDistance;

        private Vector3 _target;
        private float _reachedDistanceSqr;

        protected override void OnInit()
        {
            base.OnInit();
            // The point is resolved once at init, so later movement of that node is not seen.
            var node = contexts.serviceLocator.hierarchyLocator.locator.GetNode(
                HierarchyId.ValueOf(hierarchyPointId), hierarchyPointTag);
            _target = node.Transform.position;
            // Squared once so each check skips a square root. A reachedDistance of 2 gives 4, and
            // a point exactly 2 away still fails.
            _reachedDistanceSqr = reachedDistance * reachedDistance;
        }

        protected override TaskStatus OnEcsActionUpdate()
        {
            var currPos = entity.position.value;
            if (Vector3.SqrMagnitude(_target - currPos) < _reachedDistanceSqr)
            {
                return TaskStatus.Success;
            }

            return TaskStatus.Failure;
        }
    }
}
