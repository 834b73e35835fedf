/*
 * Client-context component holding an entity's acceleration as a Vector3.
 */
using Entitas;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics
{
    [Client]
    public class AccelerationComponent : IComponent
    {
        public Vector3 Value;
    }
}
