/*
 * Spins a wheel transform about wheelDirection in proportion to the horizontal distance it
 * travelled since the previous update, as if rolling without slipping. Spin is skipped for tiny
 * moves, when a linked suspension is off the ground, or when the forward-move state is 0. Store
 * and Restore keep the last sampled position as an offset from the root entity's position, so
 * moving the entity does not turn into one large spin on the next update.
 */
using Talvitec.Jas.Client.CoreGameplay.LegsIK;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics;
using Talvitec.Jas.Shared.Utils;
using UnityEngine;

namespace Talvitec.Jas.Client.CoreGameplay.Ecs.Views.Vehicle
{
    public class VehicleWheel : BaseCorrector, IPhysicsPart
    {
        public float radius = 1;
        public Vector3 wheelDirection;
        public VerticalVehicleSuspension verticalSuspension;

        private float _wheelLength;

        private Transform _myTransform;
        private Vector3 _lastPosition;
        private IForwardMoveState _forwardMoveState;

        private const float DeltaBorder = 0.0001f;
        
        class WheelState : IPhysicsPartState
        {
            public Vector3 positionOffset;
        }

        public override int Priority => 5;

        public override void Init(Contexts contexts, HitScansService hitScansService)
        {
            _forwardMoveState = GetComponentInParent<IForwardMoveState>();
            _myTransform = transform;
            _lastPosition = _myTransform.position.ToLateral();
            
            // Circumference; radius 0.5 gives about 3.14.
            _wheelLength = (2 * Mathf.PI) * radius;
        }

        public override void CustomUpdate(float deltaTime)
        {
            Vector3 currentPosition = _myTransform.position.ToLateral();
            Vector3 delta = currentPosition - _lastPosition;
            _lastPosition = currentPosition;
            
            // && binds tighter than ||. The update is skipped when the move is under 0.01 units
            // (squared below 0.0001), or when a suspension is set and is off the ground; without a
            // suspension, ground is not checked. The last position is already updated, so skipped
            // distance is never spun later.
            if (delta.sqrMagnitude < DeltaBorder || verticalSuspension != null && !verticalSuspension.onGround)
            {
                return;
            }

            int state = _forwardMoveState.GetState();

            if (state == 0)
            {
                return;
            }
            
            // Degrees = state × 360 × distance / circumference. With radius 0.5, a move of 0.157
            // gives 18 degrees, reversed when state is negative.
            _myTransform.Rotate(wheelDirection, state * 360 * (delta.magnitude) / _wheelLength);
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
            // Direct cast, so the state must be one created by this class's Store.
            WheelState wheelState = (WheelState)state;
            Vector3 myPosition = root.position.value;
            _lastPosition = (myPosition - wheelState.positionOffset).ToLateral();
        }

        private void OnDrawGizmos()
        {
            Vector3 origin = transform.position;

            Gizmos.color = Color.blue;
            Gizmos.DrawSphere(origin, radius);
        }
    }
}
