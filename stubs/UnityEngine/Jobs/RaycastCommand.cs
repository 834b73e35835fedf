// Stand-in for UnityEngine.RaycastCommand: a batched raycast. ScheduleBatch runs the batch at once through Physics's ray
// casts (nearest hits first); a result without a hit is an empty hit.
using Unity.Collections;
using Unity.Jobs;

namespace UnityEngine
{
    public struct RaycastCommand
    {
        public RaycastCommand(Vector3 from, Vector3 direction, float distance = float.MaxValue, int layerMask = Physics.DefaultRaycastLayers, int maxHits = 1)
        {
            this.from = from;
            this.direction = direction;
            this.distance = distance;
            this.layerMask = layerMask;
            this.maxHits = maxHits;
        }

        public Vector3 from { get; set; }

        public Vector3 direction { get; set; }

        public float distance { get; set; }

        public int layerMask { get; set; }

        public int maxHits { get; set; }

        public static JobHandle ScheduleBatch(NativeArray<RaycastCommand> commands, NativeArray<RaycastHit> results, int minCommandsPerJob, JobHandle dependsOn = default)
        {
            for (var i = 0; i < commands.Length; i++)
            {
                var c = commands[i];
                var hits = new RaycastHit[c.maxHits];
                var count = Physics.RaycastNonAlloc(c.from, c.direction, hits, c.distance, c.layerMask);
                for (var j = 0; j < c.maxHits; j++) results[i * c.maxHits + j] = j < count ? hits[j] : default;
            }
            return default;
        }
    }
}
