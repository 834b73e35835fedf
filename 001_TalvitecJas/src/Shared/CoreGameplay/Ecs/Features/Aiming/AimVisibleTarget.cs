/*
 * Immutable record of one on-screen candidate: entity id, chosen pivot index, screen zone and
 * squared screen distance to the crosshair, all used for ranking.
 */
namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Aiming
{
    public struct AimVisibleTarget
    {
        public readonly CcgEntityId EntityId;
        public readonly int AimPointIndex;
        public readonly AimZone AimZone;
        public readonly float SqrDistance;

        public AimVisibleTarget(CcgEntityId entityId, int aimPointIndex, AimZone aimZone, float sqrDistance)
        {
            EntityId = entityId;
            AimPointIndex = aimPointIndex;
            AimZone = aimZone;
            SqrDistance = sqrDistance;
        }
    }
}
