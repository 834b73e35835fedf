/*
 * Jump state kept on the ability entity: whether another jump is allowed, gravity, lateral speed,
 * elapsed time and fall gravity multiplier.
 */
using Entitas;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Jump
{
    [Client]
    public class JumpAbilityStateComponent : IComponent
    {
        public bool isCanJumpAgain;
        
        public float gravity;
        public float jumpSpeed;
        public float timeInJump;
        public float fallGravityMul;
    }
}
