/*
 * Turns this object's own transform to face along its recent movement, adding an optional angle
 * offset about upDirection and a turn speed that ramps up and down. The required
 * RotationLimitHinge then clamps the result. CustomUpdate compares the current position with the
 * previous sample, flips the direction for reverse motion and for back parts, and skips the frame
 * when the parent's move state is zero. Store and Restore keep positions relative to the root
 * entity, so a restored position replaces the live one on the next update.
 */
using System;
using Talvitec.Jas.Client.CoreGameplay.LegsIK;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics;
using Talvitec.Jas.Shared.Utils;
using RootMotion.FinalIK;
using UnityEngine;

namespace Talvitec.Jas.Client.CoreGameplay.Ecs.Views.Vehicle
{
    [RequireComponent(typeof(RotationLimitHinge))]
    public class HorizontalVehicleSuspension : BaseCorrector, IPhysicsPart
    {
        /// <summary>
        /// A zero vector is replaced by Vector3.up in Init. It also serves as the up vector of the
        /// look rotation, so the turn is not tied to the parent's up.
        /// </summary>
        public Vector3 upDirection;

        public float rotateSpeed = 90f;
        public float rotateAcceleration = 30f;
        public float angleOffset;
        public bool isBack;

        public override int Priority => 15;

        private Transform _myTransform;
        private Vector3 _lastPosition;
        private RotationLimitHinge _rotationLimitHinge;
        private float _speed;
        private Quaternion _offset;

        private IForwardMoveState _forwardMoveState;

        private Vector3 _myPosition;
        private bool _restored;

        private const float DeltaBorder = 0.001f;
        private const float DeltaAngleBorder = 3f;

        public override void Init(Contexts contexts, HitScansService hitScansService)
        {
            if (upDirection == Vector3.zero)
            {
                upDirection = Vector3.up;
            }
            
            upDirection.Normalize();
            _myTransform = transform;
            // Seeds the previous sample so the first update measures motion from the starting
            // position.
            _lastPosition = _myTransform.position.ToLateral();

            _rotationLimitHinge = GetComponent<RotationLimitHinge>();
            _forwardMoveState = GetComponentInParent<IForwardMoveState>();
            _offset = Quaternion.Euler(upDirection * angleOffset);
        }

        public override void CustomUpdate(float deltaTime)
        {
            // A pending restore is used for one frame, then cleared.
            var lastPosition = _restored ? _myPosition.ToLateral() : _myTransform.position.ToLateral();
            _restored = false;
            var diffPosition = lastPosition - _lastPosition;

            var state = _forwardMoveState.GetState();
            if (state == 0)
            {
                // Returning here skips the _lastPosition update, so the next nonzero frame
                // measures from the older sample.
                return;
            }

            if (state < 0)
            {
                diffPosition *= -1;
            }

            if (isBack)
            {
                diffPosition *= -1;
            }

            _lastPosition = lastPosition;

            if (diffPosition.sqrMagnitude < DeltaBorder)
            {
                _speed = Mathf.MoveTowards(_speed, 0f, rotateAcceleration * deltaTime);
                return;
            }


            // No starting rotation is kept: the transform's own forward axis is aimed along the
            // movement, then turned by _offset.
            var needRotation = Quaternion.LookRotation(diffPosition, upDirection) * _offset;
            var diffAngle = Quaternion.Angle(needRotation, _myTransform.rotation);

            // With rotateSpeed 90 and acceleration 30, speed needs 3 seconds to reach the full
            // turn rate.
            _speed = Mathf.MoveTowards(_speed, diffAngle > DeltaAngleBorder ? rotateSpeed : 0f,
                rotateAcceleration * deltaTime);

            _myTransform.rotation = Quaternion.RotateTowards(_myTransform.rotation, needRotation, deltaTime * _speed);

            _rotationLimitHinge.Apply();
        }

        public void Store(ClientEntity root, ref IPhysicsPartState state)
        {
            if (!(state is HorizontalVehicleSuspensionState myState))
            {
                myState = new HorizontalVehicleSuspensionState();
                state = myState;
            }

            var rootPosition = root.position.value;
            // Both values are offsets from the root entity, so Restore rebuilds them around
            // wherever the root is at that time.
            myState.lastPositionOffset = rootPosition - _lastPosition;
            myState.positionOffset = rootPosition - _myTransform.position;
        }

        public void Restore(ClientEntity root, IPhysicsPartState state)
        {
            var myState = (HorizontalVehicleSuspensionState) state;
            var rootPosition = root.position.value;

            _lastPosition = (rootPosition - myState.lastPositionOffset).ToLateral();
            _myPosition = rootPosition - myState.positionOffset;
            _restored = true;
        }

        private class HorizontalVehicleSuspensionState : IPhysicsPartState
        {
            public Vector3 lastPositionOffset;
            public Vector3 positionOffset;
        }
    }
}
