/*
 * Draws a red editor line from the selected object to the next corner of its NavMeshAgent path.
 * Nothing is drawn without an agent, with an invalid path, or with fewer than two corners.
 */
using UnityEngine;
using UnityEngine.AI;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai
{
    public class NavMeshAgentPathGizmo : MonoBehaviour
    {
        private NavMeshAgent _navMeshAgent;
        
        private void Start() {
            _navMeshAgent = GetComponent<NavMeshAgent>();
        }

        private void OnDrawGizmosSelected() {
            if (_navMeshAgent == null
                || _navMeshAgent.path.status == NavMeshPathStatus.PathInvalid
                || _navMeshAgent.path.corners.Length < 2)
            {
                return;
            }

            Gizmos.color = Color.red;
            var position = transform.position;
            var target = _navMeshAgent.path.corners[1];
            Gizmos.DrawLine(position, target);
        }
    }
}
