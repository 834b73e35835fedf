/*
 * Answers ground queries for an entity by casting a sphere down from a probe point, then checks
 * beneath the object's own position to detect standing over an edge and return a lateral push away
 * from it. EmbedToEntity precomputes cached values, ties the probe to a CharacterController's
 * center when one is present, and registers as the entity's ground checker. Before embedding or
 * after detaching, queries return false with zeroed outputs.
 */
using Talvitec.Jas.Client.Utils;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Views;
using Talvitec.Jas.Shared.Utils;
using UnityEngine;

namespace Talvitec.Jas.Client.CoreGameplay.Ecs.Views
{
    public class GroundCheckViewControllerPart : MonoBehaviour, IViewControllerPart, IGroundCheckBehaviour
    {
        [SerializeField] private Transform center;
        [SerializeField] private float radius;
        [SerializeField] private float distance;
        [SerializeField] private float stickDistance = 0.05f;

        [Header("Edge Fall")]
        [SerializeField] private float edgeFallDist = 0.1f;
        [SerializeField] private float edgeFallSpeed = 50f;
        [SerializeField] private float upDist = 0.5f;
        [SerializeField] private float downDist = 2f;

        [Header("Debug")]
        [SerializeField] private Color gizmosColor = Color.red;
        
        private ClientEntity _entity;

        private float _sqrEdgeFallDist;
        
        private Transform _myTransform;
        private Vector3 _upOffset;

        private CharacterController _cc;
        private Vector3? _controllerOffset;

        public void EmbedToEntity(Contexts contexts, ClientEntity entity)
        {
            _sqrEdgeFallDist = edgeFallDist * edgeFallDist;
            _upOffset = Vector3.up * upDist;
            _myTransform = transform;
            var component = transform.GetComponent<CharacterController>();
            if (component != null)
            {
                var localOffset = transform.InverseTransformPoint(center.position);
                // Stores the controller center minus the probe's local point; later the probe is
                // rebuilt from the current center, so resizing the controller moves the probe by
                // the same amount.
                _controllerOffset = component.center - localOffset; 
                _cc = component;
            }

            entity.AddGroundChecker(this);
            _entity = entity;
        }

        public void DetachFromEntity(ClientEntity entity)
        {
            entity.RemoveGroundChecker();
            _entity = null;
        }

        public bool IsOnGround(out float aCheckDistance, out float aStickDistance, out Vector3 anEdgeFall, out RaycastHit hit)
        {
            return IsOnGround(_entity.position.value, distance, out aCheckDistance, out aStickDistance, out anEdgeFall, out hit);
        }
        
        public bool IsOnGround(Vector3 origin, float aCheckDistance, out float outCheckDistance, out float outStickDistance, out Vector3 outEdgeFall, out RaycastHit outHit)
        {
            if (_entity == null)
            {
                outCheckDistance = 0f;
                outStickDistance = 0f;
                outEdgeFall = default;
                outHit = default;
                return false;
            }

            // Shifting the probe by origin minus the entity position lets callers test a
            // hypothetical position without moving the object.
            var delta = origin - _entity.position.value;
            var up = _controllerOffset == null
                ? center.transform.position + delta
                : transform.TransformPoint(_cc.center - _controllerOffset.Value)  + delta;

            // The reported check distance is always the serialized distance, while the cast itself
            // uses aCheckDistance.
            outCheckDistance = distance;
            outStickDistance = stickDistance;

            if (!GroundCheckUtils.FindGround(up, Vector3.down, radius, aCheckDistance, out outHit))
            {
                outEdgeFall = Vector3.zero;
                return false;
            }

            // A miss here means nothing lies under the object's own position even though the wider
            // sphere touched ground, i.e. it hangs over an edge.
            if (!GroundCheckUtils.FindGround(_myTransform.position + _upOffset, Vector3.down, downDist, out _, out var _))
            {
                var offset = (_myTransform.position - outHit.point).ToLateral();
                // With edgeFallDist 0.1 the squared threshold is 0.01; a lateral offset of 0.2
                // (squared 0.04) yields a push of length edgeFallSpeed, 50 by default, away from
                // the hit point.
                outEdgeFall = offset.sqrMagnitude > _sqrEdgeFallDist ? offset.normalized * edgeFallSpeed : Vector3.zero;
                return true;
            }

            outEdgeFall = Vector3.zero;
            return true;
        }

        /// <summary>
        /// Shows the sphere-cast start and end in the editor.
        /// </summary>
        private void OnDrawGizmos()
        {
            var position = center.position;
            var position2 = new Vector3(position.x, position.y - distance, position.z);

            Gizmos.color = gizmosColor;
            Gizmos.DrawSphere(position, radius);
            Gizmos.DrawSphere(position2, radius);
        }
    }
}
