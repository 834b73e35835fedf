/*
 * Float and rotation helpers: near-equality with a fixed epsilon, angle wrapping into signed or
 * unsigned ranges, and per-axis clamping of a rotation's Euler angles. Also scaling into a
 * symmetric range, transforming a vector while keeping its length, and a dead-zone threshold.
 */
using UnityEngine;

namespace Talvitec.Jas.Shared.Utils
{
    public static class MathExt
    {
        public const float Epsilon = 0.00001f;

        public static bool IsAlmostEqual(this float value, float other)
        {
            // Strictly less than Epsilon, so a difference of exactly 0.00001 does not count as
            // equal.
            return Mathf.Abs(value - other) < Epsilon;
        }

        public static bool IsOne(this float value)
        {
            return value.IsAlmostEqual(1);
        }

        public static bool IsZero(this float value)
        {
            return value.IsAlmostEqual(0);
        }

        /// <summary> clamps angle in -180..+180 </summary>
        public static float ClampAngle180(this float angle)
        {
            // Result lies in (-180, 180]: 270 becomes -90 and -180 becomes 180. Each pass moves
            // one full turn, so the number of passes grows with the angle's size.
            while (angle > 180) {
                angle -= 360;
            }

            while (angle <= -180) {
                angle += 360;
            }

            return angle;
        }

        /// <summary> Clamps angle in 0..360 </summary>
        public static float ClampAngle360(float angle)
        {
            // Result lies in [0, 360): 360 becomes 0 and -30 becomes 330.
            while (angle >= 360) {
                angle -= 360;
            }

            while (angle < 0) {
                angle += 360;
            }

            return angle;
        }

        /// <summary> rotationLimitAngles: min, max -180..+180 in degrees </summary>
        public static Quaternion ClampRotation(Quaternion q, Vector3 rotationLimitAngles)
        {
            // eulerAngles come back in 0..360, so each axis is wrapped to signed degrees before
            // the symmetric clamp; e.g. x = 300 reads as -60 and with a limit of 30 becomes -30,
            // while 350 reads as -10 and stays.
            var euler = q.eulerAngles;
            euler.x = Mathf.Clamp(ClampAngle180(euler.x), -rotationLimitAngles.x, rotationLimitAngles.x);
            euler.y = Mathf.Clamp(ClampAngle180(euler.y), -rotationLimitAngles.y, rotationLimitAngles.y);
            euler.z = Mathf.Clamp(ClampAngle180(euler.z), -rotationLimitAngles.z, rotationLimitAngles.z);

            return Quaternion.Euler(euler);
        }

        /// <summary> rotationLimitAngles: min, max -180..+180 in degrees </summary>
        public static Quaternion ClampRotation(this Quaternion q, Vector3 rotationLimitAngles, bool clampX, bool clampY, bool clampZ)
        {
            // Axes not selected keep their 0..360 value, which Quaternion.Euler reads the same as
            // the signed form.
            var euler = q.eulerAngles;
            if (clampX) {
                euler.x = Mathf.Clamp(ClampAngle180(euler.x), -rotationLimitAngles.x, rotationLimitAngles.x);
            }

            if (clampY) {
                euler.y = Mathf.Clamp(ClampAngle180(euler.y), -rotationLimitAngles.y, rotationLimitAngles.y);
            }

            if (clampZ) {
                euler.z = Mathf.Clamp(ClampAngle180(euler.z), -rotationLimitAngles.z, rotationLimitAngles.z);
            }

    
            return Quaternion.Euler(euler);
        }

        /// <param name="min">minimum euler angles in degrees -180..180</param>
        /// <param name="max">maximum euler angles in degrees</param>
        public static Quaternion ClampRotation(Quaternion q, Vector3 min, Vector3 max)
        {
            // The signed angles are clamped to min and max as given; the bounds themselves are not
            // wrapped.
            var euler = q.eulerAngles;
            euler.x = Mathf.Clamp(ClampAngle180(euler.x), min.x, max.x);
            euler.y = Mathf.Clamp(ClampAngle180(euler.y), min.y, max.y);
            euler.z = Mathf.Clamp(ClampAngle180(euler.z), min.z, max.z);

            return Quaternion.Euler(euler);
        }

        public static float CheckInRangeAndClampValue(float value, float max, float range)
        {
            // Maps value from a scale of max onto range and clamps it to plus or minus range; e.g.
            // value 5, max 10 and range 2 give 1, while value 20 gives 4, clamped to 2.
            return Mathf.Clamp(range * value / max, -range, range);
        }

        public static float CheckInRangeAndClampValue(float value, float range)
        {
            // Same mapping with max taken as 1.
            return Mathf.Clamp(range * value, -range, range);
        }

        public static Vector3 InverseTransformVectorWithLength(this Transform transform, Vector3 vector)
        {
            if (vector == Vector3.zero) {
                return vector;
            }

            // Taken before transforming because InverseTransformVector applies the transform's
            // scale; normalizing and multiplying restores the original length, so only the
            // direction changes. A zero vector is returned unchanged by the check above.
            var len = vector.magnitude;

            return transform.InverseTransformVector(vector).normalized * len;
        }

        public static Vector3 TransformVectorWithLength(this Transform transform, Vector3 vector)
        {
            if (vector == Vector3.zero) {
                return vector;
            }
            
            var len = vector.magnitude;

            return transform.TransformVector(vector).normalized * len;
        }
        
        /// <summary>
        /// Dead zone: values whose magnitude is below threshold become 0 and others pass unchanged;
        /// e.g. threshold 0.2 turns 0.15 into 0 and keeps -0.3.
        /// </summary>
        public static float GetThresholdResult(this float value, float threshold)
        {
            return (Mathf.Abs(value) >= threshold)
                ? value
                : 0f;
        }
    }
}
