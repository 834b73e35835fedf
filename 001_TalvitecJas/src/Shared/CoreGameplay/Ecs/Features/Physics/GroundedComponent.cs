/*
 * Client component storing ground check and stick distances along with the last ground raycast
 * hit.
 */
using Entitas;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics
{
    [Client]
    public class GroundedComponent : IComponent
    {
        public float checkDistance;
        public float stickDistance;
        public RaycastHit hit;
    }
}
