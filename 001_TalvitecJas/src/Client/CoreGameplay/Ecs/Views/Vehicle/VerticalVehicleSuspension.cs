/*
 * Drives a hinge-limited suspension arm of a vehicle view. Each custom update probes for ground
 * near the target transform. When ground is found, the arm turns toward a point wheelRadius off
 * the ground, with the turning speed ramped by acceleration. When none is found, the arm swings
 * down around the hinge axis. The hinge limit is then applied. Store and Restore keep positions
 * relative to the root entity's position. The first look-at update after a restore uses those
 * restored positions instead of the live transforms.
 */
using System.Runtime.CompilerServices;
using Talvitec.Jas.Client.CoreGameplay.LegsIK;
using Talvitec.Jas.Client.Utils;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Views;
using UnityEngine;

namespace Talvitec.Jas.Client.CoreGameplay.Ecs.Views.Vehicle ;

[RequireComponent(typeof(RootMotion.FinalIK.RotationLimitHinge))]
public class VerticalVehicleSuspension : BaseCorrector, IPhysicsPart
{
    public Transform target;
    public Vector3 offsetAngle;
    public float groundCheckDistance = 1f;
    public float wheelRadius = 1f;
    public bool isBack;
    
    public float speedUp = 90f;
    public float accelerationUp = 180f;
    public float speedDown = 45f;
    public float accelerationDown = 180f;

    [System.NonSerialized]
    public bool onGround;

    private Transform _myTransform;
    private Transform _viewTransform;
    private Vector3 _targetOffset;

    private bool _groundFound;
    private Vector3 _groundPoint;
    private Vector3 _groundNormal;

    private Vector3 _axis;

    private float _speed;
    private bool _lastDownDirection;
    private Quaternion _offsetRotation;

    private RootMotion.FinalIK.RotationLimitHinge _rotationLimitHinge;
    
    private Vector3 _myPosition;
    private Vector3 _myTargetPosition;
    private bool _restored;

    /// <summary>
    /// Ground counts as touching when it lies at most 0.33 below the wheel bottom, the target minus
    /// wheelRadius along the normal.
    /// </summary>
    private const float OnGroundBorder = -0.33f;

    public override int Priority => 10;

    [ContextMenu("Look at Target")]
    private void LookAtTarget()
    {
        var t = transform;
        t.LookAt(target.position);
        t.rotation *= Quaternion.Euler(offsetAngle);
    }

    public override void Init(Contexts contexts, HitScansService hitScansService)
    {
        _myTransform = transform;

        var viewController = GetComponentInParent<IViewController>();
        _viewTransform = ((MonoBehaviour) viewController).transform;
        // Target position in the view's local space, used by the last ground probe.
        _targetOffset = _viewTransform.InverseTransformPoint(target.position);

        _offsetRotation = Quaternion.Euler(offsetAngle);
        _rotationLimitHinge = GetComponent<RootMotion.FinalIK.RotationLimitHinge>();
        _axis = _rotationLimitHinge.axis;
    }

    public override void CustomUpdate(float deltaTime)
    {
        // Probe first, then rotate, then let the hinge clamp the result to its limits.
        CheckGround();

        if (_groundFound)
        {
            UpdateLookAtTarget(deltaTime);
        }
        else
        {
            UpdateMoveDown(deltaTime);
        }

        _rotationLimitHinge.Apply();
    }

    private void UpdateMoveDown(float deltaTime)
    {
        onGround = false;
        // Free fall uses the down speed directly, without acceleration: 45 °/s at 0.02 s turns
        // 0.9° per frame.
        _myTransform.Rotate(_axis, speedDown * deltaTime);
    }

    private void UpdateLookAtTarget(float deltaTime)
    {
        // Restored positions are used for one update only, then live transforms again.
        var myPosition = _restored ? _myPosition : _myTransform.position;
        // Aims at where the wheel centre would sit, wheelRadius above the ground point along its
        // normal.
        var rotation = Quaternion.LookRotation(_groundPoint + _groundNormal * wheelRadius - myPosition, _viewTransform.up) * _offsetRotation;
        var targetPosition = _restored ? _myTargetPosition : target.position;
        _restored = false;

        // With target y 1.0, radius 0.5 and ground y 0.3, delta is 0.3 - 0.5 = -0.2. That counts
        // as on ground, and the move is downward.
        var deltaDirectionY = _groundPoint.y - (targetPosition - _groundNormal * wheelRadius).y;
        onGround = deltaDirectionY >= OnGroundBorder;

        var newDown = deltaDirectionY < 0f;
        var speed = newDown ? speedDown : speedUp;
        var acc = newDown ? accelerationDown : accelerationUp;
        // A direction change restarts the ramp from zero; at 180 °/s² and 0.02 s, speed grows 3.6
        // °/s per frame.
        if (newDown != _lastDownDirection)
        {
            _speed = 0f;
            _lastDownDirection = newDown;
        }

        _speed = Mathf.MoveTowards(_speed, speed, acc * deltaTime);
        
        // Rotation within 1° of the goal is left unchanged.
        if (Quaternion.Angle(_myTransform.rotation, rotation) > 1f)
        {
            _myTransform.rotation = Quaternion.RotateTowards(_myTransform.rotation, rotation, deltaTime * _speed);
        }
    }

    /// <summary>
    /// Tries four probes in order, and the first hit wins: straight down from groundCheckDistance
    /// above the target; along the target's down axis; down from half that height above the target;
    /// and down from half that height above the target's stored spot relative to the view.
    /// </summary>
    private void CheckGround()
    {
        var pos = target.position;
        var start = pos + Vector3.up * groundCheckDistance;
        _groundFound = GroundCheckUtils.FindGround(start, Vector3.down, groundCheckDistance, out _groundPoint, out _);
        if (_groundFound)
        {
            _groundNormal = Vector3.up;
            return;
        }

        start = pos;
        var dir = -target.up;
        _groundFound = GroundCheckUtils.FindGround(start, dir, groundCheckDistance, out _groundPoint, out _);
        if (_groundFound)
        {
            // The normal is the reverse of the probe direction, so it follows the target's tilt.
            _groundNormal = -dir;
            return;
        }

        start = target.position + Vector3.up * groundCheckDistance * 0.5f;
        _groundFound = GroundCheckUtils.FindGround(start, Vector3.down, groundCheckDistance, out _groundPoint, out _);
        if (_groundFound)
        {
            _groundNormal = Vector3.up;
            return;
        }

        start = _viewTransform.TransformPoint(_targetOffset) + Vector3.up * groundCheckDistance * 0.5f;
        _groundFound = GroundCheckUtils.FindGround(start, Vector3.down, groundCheckDistance, out _groundPoint, out _);
        if (_groundFound)
        {
            _groundNormal = Vector3.up;
            return;
        }
    }

    private void OnDrawGizmos()
    {
        if (target == null)
        {
            return;
        }

        var targetPos = target.position;
        var myPos = transform.position;
        Gizmos.color = Color.blue;
        var delta = targetPos - myPos;
        // Editor gizmo: a line perpendicular to the arm in the Y-Z plane, flipped for back wheels.
        var invert = new Vector3(0f, -delta.z, delta.y).normalized;
        if (isBack)
        {
            invert *= -1f;
        }
        
        Gizmos.DrawLine(myPos, myPos + delta);
        Gizmos.DrawLine(targetPos, targetPos + invert * groundCheckDistance);
        
        if (_groundFound)
        {
            Gizmos.DrawCube(_groundPoint, Vector3.one * 0.1f);
        }
    }

    public void Store(ClientEntity root, ref IPhysicsPartState state)
    {
        // State of any other type is replaced with a fresh one.
        if (state is not VerticalVehicleSuspensionState)
        {
            state = new VerticalVehicleSuspensionState();
        }

        var rootPos = root.position.value;
        var concreteState = (VerticalVehicleSuspensionState) state;
        // Each value is kept as root position minus the value, so Restore rebuilds it from the
        // root's position at that time.
        concreteState.targetOffsetOffset = rootPos - _targetOffset;
        concreteState.groundPointOffset = rootPos - _groundPoint;
        concreteState.positionOffset = rootPos - _myTransform.position;
        concreteState.targetOffset = rootPos - target.position;
    }

    public void Restore(ClientEntity root, IPhysicsPartState state)
    {
        // Throws on state of another type. For example, root (10,0,0) with ground offset (2,1,0)
        // restores the ground point to (8,-1,0).
        var concreteState = (VerticalVehicleSuspensionState) state;
        var rootPos = root.position.value;
        _targetOffset = rootPos - concreteState.targetOffsetOffset;
        _groundPoint = rootPos - concreteState.groundPointOffset;
        
        _myPosition = rootPos - concreteState.positionOffset;
        _myTargetPosition = rootPos - concreteState.targetOffset;
        _restored = true;
    }

    private class VerticalVehicleSuspensionState : IPhysicsPartState
    {
        public Vector3 targetOffsetOffset;
        public Vector3 groundPointOffset;
        
        public Vector3 positionOffset;
        public Vector3 targetOffset;
    }
}
