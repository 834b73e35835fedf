/*
 * Swings its transform about local X and Z from the entity's acceleration. Each execute turns
 * velocity into local space and takes its change since the previous execute. The z change feeds
 * the X spring and the x change feeds the Z spring, and the spring values are written into local
 * Euler X and Z while Y is kept. OnInit must run first to seed the previous velocity and create
 * the springs.
 */
using Talvitec.Jas.Client.CoreGameplay.Ecs.Views.SubViews;
using Talvitec.Jas.Shared.Utils;
using UnityEngine;

namespace Talvitec.Jas.Client.CoreGameplay.LegsIK
{
    public class SwingRotationByAcceleration : SubViewBehaviour, ISubViewOnInit, ISubViewOnExecute
    {
        [SerializeField] private Vector3 maxAngles;
        [SerializeField] private Vector3 maxSpeed;
        [SerializeField] private Vector3 swingForce;
        [SerializeField] private Vector3 dampingForce;
        [SerializeField] private bool invertX;
        [SerializeField] private bool invertZ;

        private ClientEntity _clientEntity;
        private Vector3 _lastVelocity;
        private Transform _myTransform;
        private Vector3 _speed;
        private Vector3 _acceleration;
        private CustomSpring _springAxisX;
        private CustomSpring _springAxisZ;

        public void OnInit(Contexts contexts, ClientEntity entity)
        {
            _clientEntity = entity;
            _myTransform = transform;
            // Seeding the previous velocity avoids a spike on the first execute.
            _lastVelocity = GetVelocity();
            _springAxisX =
                new CustomSpring(maxAngles.x, maxSpeed.x, swingForce.x, dampingForce.x, invertX, 3);
            _springAxisZ =
                new CustomSpring(maxAngles.z, maxSpeed.z, swingForce.z, dampingForce.z, invertZ, 3);
        }

        public void OnExecute(float deltaTime)
        {
            var velocity = GetVelocity();
            // This is the change per execute, not divided by deltaTime.
            var acceleration = velocity - _lastVelocity;

            _springAxisX.Update(deltaTime, acceleration.z);
            _springAxisZ.Update(deltaTime, acceleration.x);

            var angles = _myTransform.localEulerAngles;
            angles.x = _springAxisX.GetValue();
            angles.z = _springAxisZ.GetValue();
            _myTransform.localEulerAngles = angles;

            _lastVelocity = velocity;
        }

        private Vector3 GetVelocity()
        {
            // An entity without a velocity component is treated as stationary.
            var velocity = _clientEntity.hasVelocity ? _clientEntity.velocity.value : Vector3.zero;
            return _myTransform.InverseTransformVectorWithLength(velocity);
        }
    }
}
