// Stand-in for RootMotion.FinalIK.RotationLimitHinge: a bone that may only turn about one axis, within min and max
// degrees unless the limit is off.
using UnityEngine;

namespace RootMotion.FinalIK
{
    public class RotationLimitHinge : RotationLimit
    {
        public Vector3 axis = Vector3.forward;
        public bool useLimits = true;
        public float min = -45f;
        public float max = 90f;

        protected override Quaternion LimitRotation(Quaternion rotation)
        {
            if (axis == Vector3.zero)
                return rotation;
            var hingeAxis = axis.normalized;
            // Twist about the hinge axis: the part of the rotation that the axis keeps.
            var projected = Vector3.Dot(new Vector3(rotation.x, rotation.y, rotation.z), hingeAxis) * hingeAxis;
            var twist = new Quaternion(projected.x, projected.y, projected.z, rotation.w);
            if (twist.x == 0f && twist.y == 0f && twist.z == 0f && twist.w == 0f)
                return Quaternion.identity;
            twist = Quaternion.Normalize(twist);
            if (!useLimits)
                return twist;
            twist.ToAngleAxis(out var angle, out var twistAxis);
            if (angle > 180f)
                angle -= 360f;
            if (Vector3.Dot(twistAxis, hingeAxis) < 0f)
                angle = -angle;
            return Quaternion.AngleAxis(Mathf.Clamp(angle, min, max), hingeAxis);
        }
    }
}
