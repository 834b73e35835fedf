/*
 * Float helpers that clamp an angle and compare values within a tolerance, inclusive at the bound.
 */
using UnityEngine;

namespace Talvitec.Jas.Shared.Utils
{
    public static class FloatUtils
    {
        public static float ClampAngle(float value, float maxDelta)
        {
            // Angles above 180 are shifted down once by 360 before clamping; e.g. 350 with
            // maxDelta 30 becomes -10, and 200 becomes -160, then -30.
            var clampTarget = value > 180 ? value - 360 : value;
            return Mathf.Clamp(clampTarget, -maxDelta, maxDelta);
        }
    
        public static bool AlmostZero(this float value, float tolerance = 0.01f)
        {
            return value <= tolerance && value >= -tolerance;
        }
    
        public static bool AlmostEqual(this float value, float other, float tolerance = 0.01f)
        {
            return (value - other).AlmostZero(tolerance);
        }
    }
}
