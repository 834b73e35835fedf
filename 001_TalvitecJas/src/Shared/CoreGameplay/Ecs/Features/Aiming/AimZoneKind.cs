/*
 * Whether an aim zone is normal or predictive, stored as a byte.
 */
namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Aiming {
    public enum AimZoneKind : byte {
        Normal,
        Predictive
    }
}
