/*
 * Spins a wheel body about wheelDirection by the horizontal distance the body travelled since the
 * last update, divided by the wheel's circumference, turned into degrees and signed by the
 * forward-move state. Ground contact comes from an IOnGroundSimpleData component on a configured
 * object, which Init looks up, so that object must carry one. Store and Restore keep the last
 * sampled position relative to the root entity's position, so resetting the entity does not appear
 * as a single large roll.
 */
using Talvitec.Jas.Client.CoreGameplay.LegsIK;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics;
using Talvitec.Jas.Shared.Utils;
using UnityEngine;

namespace Talvitec.Jas.Client.CoreGameplay.Ecs.Views.Vehicle
{
    public class VehicleWheelV2 : BaseCorrector, IPhysicsPart
    {
        [SerializeField] private Transform body;
        [SerializeField] private Vector3 wheelDirection;
        [SerializeField] private float radius = 1;
        [SerializeField] private GameObject onGroundDataSource;

        /// <summary>
        /// Reciprocal of the circumference, computed once in Init so each update multiplies instead
        /// of divides; radius 1 gives about 0.159 per unit.
        /// </summary>
        private float _wheelLengthReverse;
        private Vector3 _lastPosition;
        private IForwardMoveState _forwardMoveState;
        private IOnGroundSimpleData _onGroundSimpleData;

        /// <summary>
        /// Squared threshold, so moves shorter than about 0.0032 units are not spun.
        /// </summary>
        private const float DeltaBorder = 0.00001f;

        class WheelState : IPhysicsPartState
        {
            public Vector3 positionOffset;
        }

        public override int Priority => 5;

        public override void Init(Contexts contexts, HitScansService hitScansService)
        {
            _onGroundSimpleData = onGroundDataSource.GetComponent<IOnGroundSimpleData>();
            _forwardMoveState = GetComponentInParent<IForwardMoveState>();
            _lastPosition = body.position.ToLateral();
            _wheelLengthReverse = 1f / ((2 * Mathf.PI) * radius);
        }

        public override void CustomUpdate(float deltaTime)
        {
            Vector3 currentPosition = body.position.ToLateral();
            Vector3 delta = currentPosition - _lastPosition;
            // Updated before the early returns, so distance covered in the air or below the
            // threshold is dropped, not applied later.
            _lastPosition = currentPosition;

            if (delta.sqrMagnitude < DeltaBorder || !_onGroundSimpleData.OnGround)
            {
                return;
            }

            int state = _forwardMoveState.GetState();

            if (state == 0)
            {
                return;
            }

            // Example: radius 1, a move of 0.5 and state 1 give 360 × 0.5 × 0.159 ≈ 28.6 degrees.
            body.Rotate(wheelDirection, state * 360 * (delta.magnitude) * _wheelLengthReverse);
        }

        public void Store(ClientEntity root, ref IPhysicsPartState state)
        {
            WheelState wheelState = state as WheelState;
            if (wheelState == null)
            {
                wheelState = new WheelState();
                state = wheelState;
            }
            Vector3 myPosition = root.position.value;

            wheelState.positionOffset = myPosition - _lastPosition;
        }

        public void Restore(ClientEntity root, IPhysicsPartState state)
        {
            // Direct cast, so the state must come from this class's Store.
            WheelState wheelState = (WheelState)state;
            Vector3 myPosition = root.position.value;
            _lastPosition = (myPosition - wheelState.positionOffset).ToLateral();
        }

        private void OnDrawGizmos()
        {
            if (body == null)
            {
                return;
            }
            
            Vector3 origin = body.position;

            Gizmos.color = Color.blue;
            Gizmos.DrawSphere(origin, radius);
        }
    }
}
