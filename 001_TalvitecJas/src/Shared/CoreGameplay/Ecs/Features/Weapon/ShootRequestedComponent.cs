/*
 * Client-only component holding a CcgEntityId and an AimZoneKind aim zone.
 */
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Aiming;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon {
    [Client]
    public class ShootRequestedComponent : IComponent {
        public CcgEntityId id;
        public AimZoneKind aimZone;
    }
}
