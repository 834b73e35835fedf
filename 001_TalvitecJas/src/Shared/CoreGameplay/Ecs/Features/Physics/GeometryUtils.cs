/*
 * Tests whether a point lies inside a vertical cylinder centred on a point, and reports the
 * squared horizontal distance from the point to the cylinder's axis.
 */
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics
{
    public static class GeometryUtils
    {
        public static bool IsInCylinder(Vector3 position, Vector3 center, float height, float radius,
            out float sqrDistance)
        {
            var sqrRadius = radius * radius;
            return IsInCylinderSqr(position, center, height, sqrRadius, out sqrDistance);
        }

        public static bool IsInCylinderSqr(Vector3 position, Vector3 center, float height, float sqrRadius,
            out float sqrDistance)
        {
            // Example: a centre y of 0 and a height of 2 give the band -1 to 1; outside that band
            // sqrDistance is reported as 0 and the result is false.
            var halfHeight = height * 0.5f;
            var bottom = center.y - halfHeight;
            var top = center.y + halfHeight;

            var positionY = position.y;
            if (positionY < bottom || positionY > top)
            {
                sqrDistance = 0;
                return false;
            }

            sqrDistance = (new Vector2(position.x, position.z) - new Vector2(center.x, center.z)).sqrMagnitude;
            // The boundary counts as inside: radius 5 and an XZ offset of (3, 4) give sqrDistance
            // 25, which passes.
            return sqrDistance <= sqrRadius;
        }
    }
}
