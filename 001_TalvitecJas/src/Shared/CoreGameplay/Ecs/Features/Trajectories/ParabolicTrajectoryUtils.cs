/*
 * Computes a launch velocity and a downward gravity magnitude for a parabolic arc from source to
 * destination. The arc moves at a fixed lateral speed, so the flight time is the lateral distance
 * divided by that speed. The first method makes maxHeight, or the destination height if that is
 * higher, the apex. The second fits a curve through maxHeight at half the flight time.
 */
using Talvitec.Jas.Shared.Utils;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Trajectories
{
    public static class ParabolicTrajectoryUtils
    {
        /// <summary>
        /// Returns false, with zero outputs, when no such arc exists. Otherwise it returns a
        /// positive gravity to subtract from vertical velocity and a start velocity whose lateral
        /// part has length lateralSpeed.
        /// </summary>
        public static bool CalcVelocityAndGravity(Vector3 source, Vector3 destination, float lateralSpeed, 
            float maxHeight, out Vector3 startVelocity, out float gravity)
        {
            var displacement = (destination - source).ToLateral();
            var rangeX = displacement.magnitude;

            if (rangeX <= 0)
            {
                rangeX = (maxHeight - source.y) * 2;
            }

            var startY = source.y;
            var m = Mathf.Max(maxHeight, destination.y);

            var deltY = destination.y - startY;
            var dY = m - startY;

            var timeToPoint = rangeX / lateralSpeed;
            // From apex condition vy²/(2g) = dY and landing condition vy·T − g·T²/2 = deltY. This
            // is negative only when the apex lies below the source, because dY is never below
            // deltY.
            var discriminant = dY * (dY - deltY) / (timeToPoint * timeToPoint);
            if (discriminant < 0)
            {
                gravity = 0;
                startVelocity = Vector3.zero;
                return false;
            }

            discriminant = Mathf.Sqrt(discriminant);

            // Worked example: dY 2, deltY 0, T 1 gives sqrt 2, vertical velocity 8 and gravity 16,
            // so the apex is 64/32 = 2 and the landing is 8 − 8 = 0.
            var startingHeight = 2 * (timeToPoint * discriminant + dY) / timeToPoint;
            var gravityValue = (4 * timeToPoint * discriminant + 4 * dY - 2 * deltY) / (timeToPoint * timeToPoint);

            gravity = gravityValue;
            startVelocity = displacement.normalized * lateralSpeed;
            startVelocity.y = startingHeight;
		
            return true;
        }
		
        /// <summary>
        /// Passes through the source at t=0, through maxHeight at T/2 and through the destination
        /// at T, so maxHeight is the apex only when the start and end heights are equal. It has no
        /// failure case and does not clamp to the destination height.
        /// </summary>
        public static void CalcVelocityAndGravity_OldAndNotExactlyCorrect(Vector3 source, Vector3 destination, 
            float lateralSpeed, 
            float maxHeight, out Vector3 startVelocity, out float gravity)
        {
            var displacement = destination - source;
            var displacementXZ = new Vector3(displacement.x, 0, displacement.z);

            var rangeX = displacementXZ.magnitude;
            if (rangeX <= 0)
            {
                rangeX = (maxHeight - source.y) * 2;
            }

            var startY = source.y;
            var m = maxHeight;
            var endY = destination.y;

            var timeToPoint = rangeX / lateralSpeed;


            var gravityValue = -4 * (startY - 2 * m + endY) / (timeToPoint * timeToPoint);

            gravity = gravityValue;
            startVelocity = displacementXZ.normalized * lateralSpeed;
            startVelocity.y = -(3 * startY - 4 * m + endY) / timeToPoint;
        }
    }
}
