/*
 * Client-only component storing a world position as a Vector3.
 */
using Entitas;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Components {
    [Client]
    public class LastPositionComponent : IComponent {
        public Vector3 value;
    }
}
