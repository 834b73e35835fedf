// Stand-in for Unity.Mathematics.quaternion: a rotation, convertible to and from UnityEngine.Quaternion. LookRotation
// takes unit-length forward and up vectors, as the package's does.
namespace Unity.Mathematics
{
    public struct quaternion
    {
        public float x;
        public float y;
        public float z;
        public float w;

        public quaternion(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        public static quaternion LookRotation(float3 forward, float3 up) => UnityEngine.Quaternion.LookRotation(forward, up);

        public static implicit operator quaternion(UnityEngine.Quaternion q) => new quaternion(q.x, q.y, q.z, q.w);

        public static implicit operator UnityEngine.Quaternion(quaternion q) => new UnityEngine.Quaternion(q.x, q.y, q.z, q.w);
    }
}
