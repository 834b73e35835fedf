/*
 * Rotates a body transform so it faces along the direction it has moved since the previous sample,
 * using a turn speed that ramps up and down instead of snapping. Init caches the hinge limit, the
 * parent's forward-move state and the body's starting rotation relative to the root, and
 * CustomUpdate reapplies that relative rotation every frame. Store and Restore keep positions as
 * offsets from the root entity, and the next CustomUpdate reads the restored position once in
 * place of the live transform.
 */
using Talvitec.Jas.Client.CoreGameplay.LegsIK;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics;
using Talvitec.Jas.Shared.Utils;
using RootMotion.FinalIK;
using UnityEngine;

namespace Talvitec.Jas.Client.CoreGameplay.Ecs.Views.Vehicle
{
    public class HorizontalRotationSuspension : BaseCorrector, IPhysicsPart
    {
        [SerializeField]
        private Transform body;
        [SerializeField]
        private Transform root;
        [SerializeField]
        private Vector3 upDirection;

        [SerializeField]
        private float angleOffset;
        [SerializeField]
        private bool isBack;
        [SerializeField]
        private float rotateSpeed = 90f;
        [SerializeField]
        private float rotateAcceleration = 30f;

        public override int Priority => 15;

        /// <summary>
        /// Previous sample. It advances only when the move state is nonzero, so displacement keeps
        /// accumulating across frames where the state is zero.
        /// </summary>
        private Vector3 _lastPosition;
        private RotationLimitHinge _rotationLimitHinge;
        private float _speed;
        private Quaternion _offset;
        private Quaternion _diffRotation;

        private IForwardMoveState _forwardMoveState;

        private Vector3 _myPosition;
        private bool _restored;

        /// <summary>
        /// This is compared against sqrMagnitude, so a move shorter than about 0.032 units counts
        /// as standing still.
        /// </summary>
        private const float DeltaBorder = 0.001f;
        private const float DeltaAngleBorder = 3f;

        public override void Init(Contexts contexts, HitScansService hitScansService)
        {
            if (upDirection == Vector3.zero)
            {
                upDirection = Vector3.up;
            }
            
            upDirection.Normalize();
            _lastPosition = body.position.ToLateral();

            _rotationLimitHinge = body.GetComponent<RotationLimitHinge>();
            _forwardMoveState = GetComponentInParent<IForwardMoveState>();
            // For example, upDirection (0,1,0) and angleOffset 30 give a 30 degree turn about Y,
            // applied after the look rotation.
            _offset = Quaternion.Euler(upDirection * angleOffset);
            CalcDiffRotation();
        }

        /// <summary>
        /// Stores the inverse of the look along root forward (reversed when isBack) times the body
        /// rotation. Multiplying a new look rotation by it reproduces the body's starting pose
        /// relative to that look.
        /// </summary>
        private void CalcDiffRotation()
        {
            var invertLook = Quaternion.LookRotation(root.forward * (isBack ? -1 : 1));
            var bodyRotation = body.rotation;
            _diffRotation = Quaternion.Inverse(invertLook) * bodyRotation;
        }
        
        public override void CustomUpdate(float deltaTime)
        {
            // A restore is consumed once: the stored position replaces the transform position for
            // this frame only.
            var lastPosition = _restored ? _myPosition.ToLateral() : body.position.ToLateral();
            _restored = false;
            var diffPosition = lastPosition - _lastPosition;

            var state = _forwardMoveState.GetState();
            if (state == 0)
            {
                return;
            }

            if (state < 0)
            {
                diffPosition *= -1;
            }

            if (isBack)
            {
                // The two flips cancel, so a back part moving in reverse keeps the raw
                // displacement.
                diffPosition *= -1;
            }

            _lastPosition = lastPosition;

            // Too small a move only slows the turn speed and leaves the rotation unchanged.
            if (diffPosition.sqrMagnitude < DeltaBorder)
            {
                _speed = Mathf.MoveTowards(_speed, 0f, rotateAcceleration * deltaTime);
                return;
            }
            
            var needRotation = Quaternion.LookRotation(diffPosition, root.up) * _diffRotation * _offset;
            var diffAngle = Quaternion.Angle(needRotation, body.rotation);

            // Speed ramps toward rotateSpeed while the error exceeds 3 degrees, otherwise toward
            // 0. For example, from 0 with acceleration 30 and deltaTime 0.1, speed becomes 3 and
            // the body turns 0.3 degrees.
            _speed = Mathf.MoveTowards(_speed, diffAngle > DeltaAngleBorder ? rotateSpeed : 0f,
                rotateAcceleration * deltaTime);

            body.rotation = Quaternion.RotateTowards(body.rotation, needRotation, deltaTime * _speed);

            // Applied after rotating so the hinge limit clamps the new pose.
            _rotationLimitHinge.Apply();
        }

        public void Store(ClientEntity rootEntity, ref IPhysicsPartState state)
        {
            // The incoming state object is reused when it has this type; otherwise it is replaced.
            if (!(state is HorizontalVehicleSuspensionState myState))
            {
                myState = new HorizontalVehicleSuspensionState();
                state = myState;
            }

            var rootPosition = rootEntity.position.value;
            myState.lastPositionOffset = rootPosition - _lastPosition;
            myState.positionOffset = rootPosition - body.position;
        }

        public void Restore(ClientEntity rootEntity, IPhysicsPartState state)
        {
            // This is a direct cast, so the state must be one written by Store.
            var myState = (HorizontalVehicleSuspensionState) state;
            var rootPosition = rootEntity.position.value;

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
