// Stand-in for RootMotion.FinalIK.IKSolverCCD: cyclic coordinate descent. Each iteration turns every bone, from the
// last but one to the first, so that the chain's end points at the target; the weight blends the result in.
using UnityEngine;

namespace RootMotion.FinalIK
{
    [System.Serializable]
    public class IKSolverCCD
    {
        [System.Serializable]
        public class Bone
        {
            public Transform transform;
        }

        public Transform target;
        public int maxIterations = 4;
        public float tolerance;
        public Bone[] bones = new Bone[0];

        public float IKPositionWeight = 1f;

        public void Update()
        {
            if (target == null || bones.Length < 2 || IKPositionWeight <= 0f)
                return;
            var weight = Mathf.Clamp01(IKPositionWeight);
            var end = bones[bones.Length - 1].transform;
            for (var iteration = 0; iteration < maxIterations; iteration++)
            {
                for (var i = bones.Length - 2; i >= 0; i--)
                {
                    var bone = bones[i].transform;
                    var toEnd = end.position - bone.position;
                    var toTarget = target.position - bone.position;
                    if (toEnd == Vector3.zero || toTarget == Vector3.zero)
                        continue;
                    var turn = Quaternion.FromToRotation(toEnd, toTarget);
                    bone.rotation = Quaternion.Lerp(Quaternion.identity, turn, weight) * bone.rotation;
                }

                if (tolerance > 0f && (end.position - target.position).sqrMagnitude < tolerance * tolerance)
                    break;
            }
        }
    }
}
