/*
 * Tells whether a screen position falls inside a given aim zone.
 */
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Aiming {
    public interface IAimZoneResolver {
        bool IsInZone(AimZone zoneId, Vector2 screenPosition);
    }
}
