/*
 * Moves the final camera root toward a position that keeps the look target unobstructed. Each
 * Execute first tries a sphere-cast pass that starts beside the look target. If that start point
 * is inside geometry, it falls back to a ray cast from the look target toward the avoidance root.
 * Both passes stop at the nearest hit and smooth the move with a distance-based speed curve.
 * LookAtPoint and Setup must be supplied first.
 */
using UnityEngine;

namespace Talvitec.Jas.Client.Features.Camera
{
    public class ObstacleAvoidanceCameraBehaviour : MonoBehaviour, ICameraBehaviour
    {
        [SerializeField]
        private float sphereRadius = 0.5f;
        
        [SerializeField]
        private float sphereOverlapCheckerMultiplayer = 1.1f;
        
        [SerializeField]
        private LayerMask layerMask;
        
        [SerializeField]
        private float thresholdHitDistance = 1;
        
        [SerializeField]
        private Transform obstacleAvoidanceRoot;
        
        [SerializeField]
        private AnimationCurve speedBehaviour;

        /// <summary>
        /// Fixed buffers avoid allocation, and at most ten hits or overlaps are considered per
        /// query.
        /// </summary>
        private readonly RaycastHit[] _hitBuffer = new RaycastHit[10];
        private readonly Collider[] _colliders = new Collider[10];

        private CameraEnvironment _environment;
        private Transform _lookTarget;
        private Vector3 _lookAtPoint;

        public Vector3 LookAtPoint { set => _lookAtPoint = value; }

        public void Enter() { }

        public void Exit() { }

        public void Execute(float deltaTime)
        {
            if (!SphereCastObstaclesLogic(deltaTime))
            {
                LineCastLogic(deltaTime);
            }
        }
        
        public void Setup(CameraEnvironment environment, Transform lookTarget)
        {
            this._environment = environment;
            this._lookTarget = lookTarget;
        }

        private bool SphereCastObstaclesLogic(float deltaTime)
        {
            var rayFrom = this.obstacleAvoidanceRoot.position;
            var rayDirection = (rayFrom - _lookAtPoint).normalized;
            
            var ray = new Ray(rayFrom, rayDirection);
            
            // Vertical plane through the look target, facing along the ray's horizontal direction.
            var plane = new Plane(new Vector3(rayDirection.x, 0, rayDirection.z), _lookTarget.position);

            plane.Raycast(ray, out var distance);
            
            var worldPoint = rayFrom + rayDirection * distance + sphereRadius * rayDirection;

            // An overlap test enlarged by the multiplier rejects a start point already touching
            // masked colliders and hands control to the line cast.
            if (Physics.OverlapSphereNonAlloc(worldPoint, sphereRadius * this.sphereOverlapCheckerMultiplayer, _colliders,
                this.layerMask.value, QueryTriggerInteraction.Ignore) > 0) {
                return false;
            }
            
            var hitRay = rayFrom - worldPoint;
            var hitRayData = new Ray(worldPoint, hitRay);

            // The sweep runs from the start point back toward the avoidance root. Both limits
            // start at its full length, so with no hit the root position is used.
            var minDistance = hitRay.magnitude;
            var maxDistance = minDistance;
            
            var results = Physics.SphereCastNonAlloc(hitRayData, sphereRadius, _hitBuffer, maxDistance, this.layerMask.value, QueryTriggerInteraction.Ignore);

            var hittedIndex = -1;

            for (var i = 0; i < results; i++) 
            {
                var hit = _hitBuffer[i];

                if (hit.distance < minDistance) {
                    minDistance = Mathf.Clamp(hit.distance, 0, hit.distance);
                    hittedIndex = i;
                }
            }
            
            Vector3 finalPosition;
            if (hittedIndex != -1) {

                // Example: a nearest hit at 3 of a 10-unit sweep gives 0.3, which places the
                // camera 30% of the way from the start point toward the root.
                var currentDistance = Mathf.InverseLerp(0f, maxDistance, minDistance);
                finalPosition = Vector3.Lerp(worldPoint, rayFrom, currentDistance);
            }
            else {
                finalPosition = rayFrom;
            }
            
            var position = _environment.References.finalCameraRoot.position;
            var deltaFinalPosition = position - finalPosition;
            // The curve maps the remaining gap to a speed, and Lerp moves speed times deltaTime of
            // the gap per frame; a product of 1 or more snaps straight to the target.
            var speed = this.speedBehaviour.Evaluate(deltaFinalPosition.magnitude);
            _environment.References.finalCameraRoot.position = Vector3.Lerp(position, finalPosition, speed * deltaTime);
            return true;
        }

        private void LineCastLogic(float deltaTime)
        {
            var rootPosition = obstacleAvoidanceRoot.position;
            var targetPosition = _lookTarget.position;
            
            var hitRay = rootPosition - targetPosition;
            var ray = new Ray(targetPosition, hitRay);
            var minDistance = hitRay.magnitude;
            var maxDistance = minDistance;
            var raycastCount = Physics.RaycastNonAlloc(ray, _hitBuffer, maxDistance, this.layerMask.value, QueryTriggerInteraction.Ignore);

            for (var i = 0; i < raycastCount; i++)
            {
                var hit = _hitBuffer[i];
                if (hit.distance < minDistance) 
                {
                    // Each closer hit is pulled in by the threshold and clamped at zero, so a hit
                    // at 4 with threshold 1 gives 3. A hit within the threshold puts the camera on
                    // the target.
                    minDistance = Mathf.Clamp(hit.distance - this.thresholdHitDistance, 0, hit.distance);
                }
            }

            var currentDistance = Mathf.InverseLerp(0f, maxDistance, minDistance);
            var finalPosition = Vector3.Lerp(targetPosition, rootPosition, currentDistance);

            var position = this._environment.References.finalCameraRoot.position;
            var deltaFinalPosition = position - finalPosition;
            var speed = this.speedBehaviour.Evaluate(deltaFinalPosition.magnitude);
            this._environment.References.finalCameraRoot.position = Vector3.Lerp(position, finalPosition, speed * deltaTime);
        }
    }
}
