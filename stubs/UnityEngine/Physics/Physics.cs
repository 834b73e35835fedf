// Stand-in for UnityEngine.Physics: the physics scene's queries and settings. No physics engine is rebuilt: a ray or sphere
// cast into several hits and a line cast are answered against the bounds of the enabled colliders that active objects on
// the masked layers hold, nearest first (a sphere that overlaps a collider at the start hits it at distance zero with a zero
// point, a ray that starts inside one misses it), every other query finds no hit; the settings are plain state.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Physics
    {
        public const int DefaultRaycastLayers = -5;
        public const int AllLayers = -1;
        public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);

        public static bool autoSimulation { get; set; } = true;

        public static void Simulate(float step) { }

        public static void SyncTransforms() { }

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal) => false;

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            hitInfo = default;
            return false;
        }

        public static bool Raycast(Ray ray, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal) => false;

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            hitInfo = default;
            return false;
        }

        public static int RaycastNonAlloc(Ray ray, RaycastHit[] results, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
            => Cast(ray, 0f, results, maxDistance, layerMask);

        /// <summary>
        /// The hits of a sphere of radius swept along the ray (a ray for radius 0), nearest first, as many as results holds. A ray
        /// that starts inside a collider does not hit it.
        /// </summary>
        private static int Cast(Ray ray, float radius, RaycastHit[] results, float maxDistance, int layerMask)
        {
            var hits = new List<RaycastHit>();
            foreach (var collider in Object.FindObjectsOfType<Collider>().Where(c => c.enabled && (layerMask & (1 << c.gameObject.layer)) != 0))
            {
                var box = collider.bounds;
                if (radius > 0f && box.SqrDistance(ray.origin) < radius * radius)
                {
                    hits.Add(new RaycastHit { collider = collider, distance = 0f, point = Vector3.zero, normal = -ray.direction });
                    continue;
                }

                var swept = new Bounds(box.center, box.size + Vector3.one * (radius * 2f));
                if (Enter(ray, swept, out var distance, out var normal) && distance > 0f && distance <= maxDistance)
                    hits.Add(new RaycastHit { collider = collider, distance = distance, point = box.ClosestPoint(ray.GetPoint(distance)), normal = normal });
            }

            var count = 0;
            foreach (var hit in hits.OrderBy(h => h.distance).Take(results.Length))
                results[count++] = hit;
            return count;
        }

        /// <summary>Where the ray enters the box (slab test) and the normal of the face it enters by; false when it misses or the box is behind it.</summary>
        private static bool Enter(Ray ray, Bounds box, out float distance, out Vector3 normal)
        {
            float near = 0f, far = float.PositiveInfinity;
            var missed = false;
            normal = Vector3.zero;
            for (var axis = 0; axis < 3; axis++)
            {
                float origin = ray.origin[axis], direction = ray.direction[axis], min = box.min[axis], max = box.max[axis];
                if (Mathf.Approximately(direction, 0f))
                {
                    missed |= origin < min || origin > max;
                    continue;
                }

                float t1 = (min - origin) / direction, t2 = (max - origin) / direction;
                if (Mathf.Min(t1, t2) > near)
                {
                    near = Mathf.Min(t1, t2);
                    normal = Vector3.zero;
                    normal[axis] = -Mathf.Sign(direction);
                }

                far = Mathf.Min(far, Mathf.Max(t1, t2));
            }

            distance = near;
            return !missed && near <= far;
        }

        public static int RaycastNonAlloc(Vector3 origin, Vector3 direction, RaycastHit[] results, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
            => Cast(new Ray(origin, direction), 0f, results, maxDistance, layerMask);

        public static bool Linecast(Vector3 start, Vector3 end, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
            => Linecast(start, end, out _, layerMask, queryTriggerInteraction);

        /// <summary>The nearest hit of the ray from start, no farther than end.</summary>
        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            var results = new RaycastHit[1];
            var found = Cast(new Ray(start, end - start), 0f, results, Vector3.Distance(start, end), layerMask) > 0;
            hitInfo = results[0];
            return found;
        }

        public static int SphereCastNonAlloc(Ray ray, float radius, RaycastHit[] results, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
            => Cast(ray, radius, results, maxDistance, layerMask);

        public static int SphereCastNonAlloc(Vector3 origin, float radius, Vector3 direction, RaycastHit[] results, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
            => Cast(new Ray(origin, direction), radius, results, maxDistance, layerMask);

        public static int OverlapSphereNonAlloc(Vector3 position, float radius, Collider[] results, int layerMask = AllLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal) => 0;
    }
}
