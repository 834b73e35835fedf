/*
 * Chooses whether aim distance follows the minimum or the maximum weapon distance.
 */
namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Aiming {
    public enum AimDistanceAlgo {
        MinWeaponDistance,
        MaxWeaponDistance
    }
}
