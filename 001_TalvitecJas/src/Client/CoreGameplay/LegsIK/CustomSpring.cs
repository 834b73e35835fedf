/*
 * A one-dimensional spring whose value swings within plus or minus maxValue. A non-trivial input
 * velocity pushes it with a constant acceleration. With no input it brakes outward motion by
 * damping and pulls back toward zero with force. Speed is capped at maxSpeed, and after a set
 * number of direction changes without input the value drifts linearly to zero instead of
 * oscillating.
 */
using UnityEngine;

namespace Talvitec.Jas.Client.CoreGameplay.LegsIK
{
    public class CustomSpring
    {
        private float _value;
        private float _maxValue;
        private float _speed;
        private float _maxSpeed;
        private float _acceleration;
        private float _force;
        private float _damping;
        private bool _isInvert;
        private int _bounceCount;
        private int _maxBounceCount;

        public float GetValue()
        {
            return _value;
        }

        public CustomSpring(float maxValue, float maxSpeed, float force, float damping, bool isInvert, int maxBounceCount = 3)
        {
            _maxBounceCount = maxBounceCount;
            UpdateParams(maxValue, maxSpeed, force, damping, isInvert);
        }

        public void UpdateParams(float maxValue, float maxSpeed, float force, float damping, bool isInvert)
        {
            _maxValue = maxValue;
            _maxSpeed = maxSpeed;
            _force = force;
            _damping = damping;
            _isInvert = isInvert;
        }

        public void Update(float deltaTime, float deltaVelocity)
        {
            if (Mathf.Abs(deltaVelocity) > 0.001f) 
            {
                UpdateForceSwing(deltaVelocity);
                // Any input refills the bounce budget, so oscillation restarts after each push.
                _bounceCount = _maxBounceCount;
            } 
            else
            {
                UpdateDamping();
            }

            float prevSpeed = _speed;
            _speed += _acceleration * deltaTime;
            _speed = Mathf.Clamp(_speed, -_maxSpeed, _maxSpeed);
            if (Mathf.Abs(_speed) >= _maxSpeed)
            {
                _acceleration = 0f;
            }

            // The product is zero or negative whenever speed changes sign or is zero, so a spring
            // at rest also spends one bounce per call.
            if (_speed * prevSpeed <= 0 && _bounceCount > 0)
            {
                _bounceCount--;
            }

            if (_bounceCount <= 0)
            {
                // MoveTowards with deltaTime returns the value at 1 unit per second; for example
                // 0.3 reaches 0 after 0.3 s.
                _value = Mathf.MoveTowards(_value, 0, deltaTime);
                return;
            }
            _value += _speed * deltaTime;
            _value = Mathf.Clamp(_value, -_maxValue, _maxValue);
            if (Mathf.Abs(_value) >= _maxValue)
            {
                _speed = 0f;
            }
        }

        private void UpdateForceSwing(float deltaVelocity)
        {
            // Only the sign matters: deltaVelocity -2 with isInvert false gives acceleration
            // -force, and with isInvert true gives +force.
            float offset = _maxValue * Mathf.Sign(deltaVelocity);
            if (_isInvert)
            {
                offset *= -1f;
            }

            _acceleration = _force * Mathf.Sign(offset);
        }

        private void UpdateDamping()
        {
            // With value 0.2, speed 0.5 gives -damping (braking on the way out) and speed -0.5
            // gives -force (pulling back). At exactly 0 the previous acceleration is kept.
            _acceleration = _value switch
            {
                > 0 => -(_speed > 0 ? _damping : _force),
                < 0 => _speed < 0 ? _damping : _force,
                _ => _acceleration
            };
        }
    }
}
