/*
 * Supplies the speed, acceleration and turn speed used for AI movement.
 */
namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai.Movement {
    public interface IAiMoveDataProvider {
        float AiMoveSpeed { get; }
        float AiMoveAcceleration { get; }
        float AiTurnSpeed { get; }
    }
}
