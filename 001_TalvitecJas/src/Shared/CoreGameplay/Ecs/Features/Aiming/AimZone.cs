/*
 * Screen aiming zones (yellow, orange and red), stored as a byte.
 */
using Talvitec.Jas.Shared.Extensions;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Aiming {
    public enum AimZone : byte {
        Yellow,
        Orange,
        Red
    }
}
