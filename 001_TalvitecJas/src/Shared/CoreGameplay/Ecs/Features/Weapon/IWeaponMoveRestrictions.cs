/*
 * Limits, in degrees, on how far a weapon may deviate left, right, up and down.
 */
namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon {
    public interface IWeaponMoveRestrictions {
        float HorizontalLeftDeviationDegrees { get; }
        float HorizontalRightDeviationDegrees { get; }
        float VerticalTopDeviationDegrees { get; }
        float VerticalBottomDeviationDegrees { get; }
    }
}
