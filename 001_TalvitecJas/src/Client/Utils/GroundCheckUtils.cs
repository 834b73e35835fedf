/*
 * Finds the nearest hit along a direction with Unity's non-allocating sphere casts or raycasts,
 * tested against layer 0 only (mask 1). Both FindGround overloads share one five-slot hit buffer
 * per thread, created on first use. After that first call neither overload allocates, and at most
 * five hits are considered. UpdateEdgeFall is an entity extension that adds a constant
 * acceleration to the entity's velocity.
 */
using System;
using UnityEngine;

namespace Talvitec.Jas.Client.Utils
{
    public static class GroundCheckUtils
    {
        /// <summary>
        /// The buffer is per thread because of [ThreadStatic]. A thread-static field can't rely on
        /// an initializer, so each method allocates it on first use.
        /// </summary>
        [ThreadStatic]
        private static RaycastHit[] _hits;
        /// <summary>
        /// Default RaycastHit handed out when no hit qualifies, so the out parameter is always
        /// assigned.
        /// </summary>
        [ThreadStatic]
        private static RaycastHit _emptyHit;
        
        public static bool FindGround(Vector3 origin, Vector3 direction, float raycastRadius, float raycastDist, out RaycastHit hit)
        {
            if (_hits == null)
            {
                _hits = new RaycastHit[5];
            }

            // NonAlloc writes up to five hits into the buffer in no particular order and returns
            // how many it wrote. Entries past count can be left over from an earlier call.
            var count = Physics.SphereCastNonAlloc(origin, raycastRadius, direction, _hits, raycastDist, 1);
            
            if (_hits.Length == 0)
            {
                hit = _emptyHit;
                return false;
            }

            var closestHitIndex = -1;
            var minDistance = float.MaxValue;
            
            // Keeps the hit with the smallest squared distance from origin, which orders hits the
            // same way as plain distance without a square root. Example: hits at 3 and 2 units
            // give 9 and 4, so the second wins.
            for (var i = 0; i < count; i++)
            {
                if (_hits[i].collider == null)
                    break;

                // A sphere cast reports the zero vector as point for colliders already overlapping
                // at the start. Such hits are skipped, and so is any real hit exactly at the world
                // origin.
                if (_hits[i].point == Vector3.zero)
                    continue;
                    
                var dist = (origin - _hits[i].point).sqrMagnitude;
                if (!(dist < minDistance))
                    continue;
                
                minDistance = dist;
                closestHitIndex = i;
            }

            if (closestHitIndex < 0)
            {
                hit = _emptyHit;
                return false;
            }

            hit = _hits[closestHitIndex];
            
            return true;
        }
        
        /// <summary>
        /// Same closest-hit search with a thin raycast, returning only the point and normal. Both
        /// are zero whenever false is returned.
        /// </summary>
        public static bool FindGround(Vector3 origin, Vector3 direction, float raycastDist, out Vector3 hitPosition, out Vector3 hitNormal)
        {
            if (_hits == null)
            {
                _hits = new RaycastHit[5];
            }

            hitPosition = Vector3.zero;
            hitNormal = Vector3.zero;
            var count = Physics.RaycastNonAlloc(origin, direction, _hits, raycastDist, 1);
            
            if (_hits.Length == 0)
            {
                return false;
            }

            var closestHitIndex = -1;
            var minDistance = float.MaxValue;
            
            for (var i = 0; i < count; i++)
            {
                if (_hits[i].collider == null)
                    break;

                if (_hits[i].point == Vector3.zero)
                    continue;
                    
                var dist = (origin - _hits[i].point).sqrMagnitude;
                if (!(dist < minDistance))
                    continue;
                
                minDistance = dist;
                closestHitIndex = i;
            }

            if (closestHitIndex < 0)
            {
                return false;
            }

            hitPosition = _hits[closestHitIndex].point;
            hitNormal = _hits[closestHitIndex].normal;
            
            return true;
        }
        
        /// <summary>
        /// Adds edgeFall acceleration times deltaTime to the current velocity (zero if the entity
        /// has none), then replaces the component. Example: edgeFall (0,-10,0), velocity (1,0,0)
        /// and deltaTime 0.1 give (1,-1,0). Entities without edgeFall are left unchanged.
        /// </summary>
        public static void UpdateEdgeFall(this ClientEntity entity, float deltaTime)
        {
            if (!entity.hasEdgeFall)
                return;
                
            var velocity = entity.hasVelocity ? entity.velocity.value : Vector3.zero;
            var fallAcceleration = entity.edgeFall.value;
            velocity += fallAcceleration * deltaTime;
            entity.ReplaceVelocity(new Vector3(velocity.x, velocity.y, velocity.z));
        }
    }
}
