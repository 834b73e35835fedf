/*
 * Exposes the speed scale for a weapon barrel animation.
 */
namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Animation {
    public interface IWeaponBarrelAnimation {
        float SpeedScale { get; }
    }
}
