/*
 * Math helpers for aiming and projectile travel. InterceptDirection solves a quadratic through
 * solveQuadratic to find where a constant-velocity target meets a straight, constant-speed
 * projectile, and IsNaN rejects results with no real solution. CalcAverageSpeed estimates the mean
 * speed of a projectile that changes speed along a progress curve and then holds its end speed.
 */
using System;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Projectiles;
using UnityEngine;

namespace Talvitec.Jas.Shared.Utils
{
    public static class MathUtils
    {
        /// <summary>
        /// Eleven samples at progress i / 10 cover 0.0 to 1.0 inclusive; the divisor 10 in
        /// CalcAverageSpeed is tied to this value.
        /// </summary>
        private const int AccelerateStepCount = 11;

        /// <summary>
        /// Calculate a shooting vector for a fast-moving projectile to hit a moving target
        /// </summary>
        /// <param name="targetPosition">The current location of the target</param>
        /// <param name="sourcePosition">The current location of the shooter</param>
        /// <param name="targetVelocity">The velocity of the target</param>
        /// <param name="projectileSpeed">The speed of the projectile</param>
        public static Boolean InterceptDirection(
            Vector3 targetPosition,
            Vector3 sourcePosition,
            Vector3 targetVelocity,
            Single projectileSpeed,
            Single maxPredictionTime,
            out Vector3 interceptPoint)
        {
            var dirToTarget = sourcePosition - targetPosition;

            if (maxPredictionTime > 0)
            {
                // Restrict the target to the maximum prediction bounds
                var maxTravelDist = maxPredictionTime * projectileSpeed;
                var distance = dirToTarget.magnitude;

                // Past the range the projectile covers in maxPredictionTime, the velocity is
                // scaled down and the lead shrinks: speed 100 and time 0.5 give 50, so at distance
                // 200 the velocity is quartered.
                if (distance > maxTravelDist)
                {
                    var multi = maxTravelDist / distance;
                    targetVelocity *= multi;
                }
            }

            // Calculate the shortest intercept between the projectile and the target assuming linear path
            var speedRatio = targetVelocity.magnitude / projectileSpeed;
            var angle = Vector3.Angle(dirToTarget, targetVelocity) * Mathf.Deg2Rad;
            var cosAngle = Mathf.Cos(angle);

            // Law of cosines with x the projectile's flight distance: (1 - r²)x² + 2rd·cos(θ)x -
            // d² = 0. For a still target r is 0, the roots are ±d, and the intercept is the target
            // itself.
            var rootsCount = solveQuadratic(1 - speedRatio * speedRatio, 2 * speedRatio * dirToTarget.magnitude * cosAngle,
                -(dirToTarget.magnitude * dirToTarget.magnitude), out var root1, out var root2);

            if (rootsCount == 0)
            {
                // No intercept
                interceptPoint = Vector3.zero;
                return false;
            }

            // When r < 1 the roots have opposite signs, so Max picks the positive one; dividing by
            // projectile speed turns distance into time.
            var interceptParameter = Mathf.Max(root1, root2) / projectileSpeed;

            // Direction where we only lead the target if possible
            interceptPoint = targetPosition + targetVelocity * interceptParameter;

            // A negative discriminant makes both roots NaN, so the point is NaN and this returns
            // false.
            return !interceptPoint.IsNaN();
        }

        public static bool IsNaN(this Vector3 v)
        {
            return float.IsNaN(v.x) || float.IsNaN(v.y) || float.IsNaN(v.z);
        }

        // Calculate and return all real roots of a quadratic
        private static int solveQuadratic(float a, float b, float c, out float root1, out float root2)
        {
            var det = b * b - 4.0F * a * c;

            // A discriminant of exactly zero yields 0 roots, so InterceptDirection reports no
            // intercept.
            if (det == 0.0F)
            {
                root1 = float.PositiveInfinity;
                root2 = -root1;

                return 0;
            }

            root1 = (-b + Mathf.Sqrt(det)) / (2 * a);
            root2 = (-b - Mathf.Sqrt(det)) / (2 * a);

            return det > 0.0F ? 2 : 1;
        }

        public static Single CalcAverageSpeed(
            Vector3 startPosition,
            Vector3 targetPosition,
            ProjectileDynamicSpeedComponent speedSettings)
        {
            return CalcAverageSpeed(startPosition,
                targetPosition,
                speedSettings.startSpeed,
                speedSettings.endSpeed,
                speedSettings.speedFunc,
                speedSettings.speedChangeTime);
        }

        public static Single CalcAverageSpeed(
            Vector3 startPosition,
            Vector3 targetPosition,
            Single startSpeed,
            Single endSpeed,
            Func<Single, Single> func,
            Single accelerateTime)
        {
            // A zero distance returns startSpeed, which also keeps the final division away from
            // zero.
            var totalDistance = (targetPosition - startPosition).magnitude;

            if (totalDistance <= 0)
            {
                return startSpeed;
            }

            var avgProgress = 0f;

            for (var i = 0; i < AccelerateStepCount; i++)
            {
                avgProgress += func.Invoke(i / 10f);
            }

            // Example: start 10, end 30 and a linear curve give mean progress 5.5 / 11 = 0.5 and
            // speed 20; with accelerateTime 2 the speed change covers 40 units.
            avgProgress /= AccelerateStepCount;

            var speed = Mathf.Lerp(startSpeed, endSpeed, avgProgress);
            var accelerateDistance = speed * accelerateTime;

            // A shorter flight samples only the start of the curve, with at least 2 points:
            // distance 8 against 40 gives round(0.2 × 11) = 2 samples.
            if (totalDistance < accelerateDistance)
            {
                var samplesCount = Mathf.Max(
                    Mathf.RoundToInt(totalDistance / accelerateDistance * AccelerateStepCount), 2);

                avgProgress = 0f;

                for (var i = 0; i < samplesCount; i++)
                {
                    avgProgress += func.Invoke(i / 10f);
                }

                avgProgress /= samplesCount;
                speed = Mathf.Lerp(startSpeed, endSpeed, avgProgress);
                return speed;
            }

            // Distance-weighted mean: at distance 100 the example gives (20 × 40 + 30 × 60) / 100
            // = 26.
            var constSpeedDistance = totalDistance - accelerateDistance;

            return (speed * accelerateDistance + endSpeed * constSpeedDistance) /
                   totalDistance;
        }
    }
}
