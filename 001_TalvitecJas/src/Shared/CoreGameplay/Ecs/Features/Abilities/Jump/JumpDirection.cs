/*
 * Choices for where a jump takes its direction from: velocity, body, tower or stick.
 */
namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Jump {
    public enum JumpDirection {
        Velocity,
        Body,
        Tower,
        Stick
    }
}
