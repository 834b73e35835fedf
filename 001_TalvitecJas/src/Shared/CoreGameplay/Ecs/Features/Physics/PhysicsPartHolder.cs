/*
 * Pairs a physics part with the state object it stores and restores.
 */
using JetBrains.Annotations;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics {
    [PublicAPI]
    public struct PhysicsPartHolder {
        public IPhysicsPart physicsPart;
        public IPhysicsPartState physicsPartState;
    }
}
