// Stand-in for UnityEngine.SpherecastCommand: a batched sphere cast. ScheduleBatch runs the batch at once through Physics's
// sphere casts (the nearest hit); a result without a hit is an empty hit.
using Unity.Collections;
using Unity.Jobs;

namespace UnityEngine
{
    public struct SpherecastCommand
    {
        public SpherecastCommand(Vector3 origin, float radius, Vector3 direction, float distance = float.MaxValue, int layerMask = Physics.DefaultRaycastLayers)
        {
            this.origin = origin;
            this.radius = radius;
            this.direction = direction;
            this.distance = distance;
            this.layerMask = layerMask;
        }

        public Vector3 origin { get; set; }

        public float radius { get; set; }

        public Vector3 direction { get; set; }

        public float distance { get; set; }

        public int layerMask { get; set; }

        public static JobHandle ScheduleBatch(NativeArray<SpherecastCommand> commands, NativeArray<RaycastHit> results, int minCommandsPerJob, JobHandle dependsOn = default)
        {
            var hits = new RaycastHit[1];
            for (var i = 0; i < commands.Length; i++)
            {
                var c = commands[i];
                var count = Physics.SphereCastNonAlloc(c.origin, c.radius, c.direction, hits, c.distance, c.layerMask);
                results[i] = count > 0 ? hits[0] : default;
            }
            return default;
        }
    }
}
