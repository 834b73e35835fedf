/*
 * Read-only jump tuning on top of IAbilitySettings: where the jump takes its direction from, its
 * height, distance, lateral speed, ground-check delay and fall gravity multiplier.
 */
namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Jump {
    public interface IJumpAbilitySettings : IAbilitySettings {
        JumpDirection Direction { get; }
        float JumpHeight { get; }
        float JumpDistance { get; }
        float JumpLateralSpeed { get; }
        float JumpGroundCheckDelay { get; }
        float FallGravityMul { get; }
    }
}
