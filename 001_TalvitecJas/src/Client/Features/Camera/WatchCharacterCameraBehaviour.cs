/*
 * Third-person camera that follows and orbits a watched character, driven by player input or, when
 * the character is AI-controlled, by where it looks. Setup must run first to store the
 * environment, settings and attribute container; Enter places the rig on the move pivot, Execute
 * runs each frame and Exit clears the watched entity. Each Execute turns the horizontal yaw,
 * scrolls a clamped vertical position and eases the move root toward the pivot per axis with
 * distance-based curves. It then aims the final root at a computed look-at point and hands that
 * point to obstacle avoidance.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Camera;
using Talvitec.Meta.Engine.Core.Commons;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Scenario;
using UnityEngine;

namespace Talvitec.Jas.Client.Features.Camera
{
    public class WatchCharacterCameraBehaviour : MonoBehaviour, ICameraBehaviour
    {
        [SerializeField] private bool invertXInput = true;
        [SerializeField] private bool invertYInput = true;
        /// <summary>
        /// Fraction per second of the gap that the vertical transform closes; at 14 and 60 frames a
        /// second, about 23 percent per frame.
        /// </summary>
        [SerializeField] private float verticalLerpSpeed = 14;
        /// <summary>
        /// Each curve maps the remaining distance along one axis to a lerp speed in GetMovePoint;
        /// the back curve is used when the pivot lies behind the camera's flat forward.
        /// </summary>
        [SerializeField] private AnimationCurve dependenceBackSpeedOnDistance;
        [SerializeField] private AnimationCurve dependenceForwardSpeedOnDistance;
        [SerializeField] private AnimationCurve dependenceLeftAndRightSpeedOnDistance;
        [SerializeField] private AnimationCurve dependenceVerticalSpeedOnDistance;
        [SerializeField] private ObstacleAvoidanceCameraBehaviour obstacleAvoidanceBehaviour;

        private IAttributeContainer _attributeContainer;
        private CameraEnvironment _environment;
        private WatchCharacterCameraSettings _settings;
        /// <summary>
        /// Vertical scroll position before the offset, kept within plus or minus the verticalHeight
        /// attribute.
        /// </summary>
        private float _verticalPosition;

        /// <summary>
        /// Each of these reads the container on every access and throws if the attribute was never
        /// set.
        /// </summary>
        private float VerticalHeight => _attributeContainer.GetAttributeValue<FloatAttribute>("verticalHeight").Value;
        private float VerticalOffset => _attributeContainer.GetAttributeValue<FloatAttribute>("verticalOffset").Value;
        private float LookAtAdditionalDistance => _attributeContainer.GetAttributeValue<FloatAttribute>("lookAtAdditionalDistance").Value;
        private float LookAtAdditionalYHigh => _attributeContainer.GetAttributeValue<FloatAttribute>("lookAtAdditionalYHigh").Value;
        private float LookAtHighScrolling => _attributeContainer.GetAttributeValue<FloatAttribute>("lookAtHighScrolling").Value;
        
        public void Enter()
        {
            _verticalPosition = _environment.References.vertical.localPosition.y;

            UpdateCameraDistance();
            obstacleAvoidanceBehaviour.Enter();

            var verticalHeight = VerticalHeight;
            // defaultVerticalPosition maps 0..1 onto -height..height, so height 2 and 0.75 give 1;
            // values outside 0..1 are clamped.
            _verticalPosition = Mathf.Lerp(-verticalHeight, verticalHeight, Mathf.Clamp01(_settings.defaultVerticalPosition));

            var movePivot = _environment.Model.MovePivot.position;
            _environment.References.watchEntity = _environment.Model.WatchEntity;
            _environment.References.moveRoot.position = movePivot;
            _environment.References.horizontal.eulerAngles = new Vector3(0, _environment.Model.MovePivot.eulerAngles.y, 0);
            
            var calculatedLookAtPivot = _environment.References.calculatedLookAtPivot;
            calculatedLookAtPivot.position = movePivot;
            // Enter reads MovePivot without the null check Execute has, so a pivot must be set
            // before entering.
            _environment.References.finalCameraRoot.LookAt(calculatedLookAtPivot);
        }

        public void Execute(float deltaTime)
        {
            UpdateCameraDistance();
            
            var input = _environment.Model.FrameInput;
            var finalCameraRoot = _environment.References.finalCameraRoot;
            var sensitivityHorizontal = _environment.Model.SensitivityHorizontal;
            var sensitivityVertical   = _environment.Model.SensitivityVertical;

            // When the watched character's sight is AI-driven, its look direction in the final
            // root's local space replaces player input with fixed sensitivities, so the turn
            // shrinks as the camera lines up with the sight.
            if (IsUnderAiControl(out var watchEntity))
            {
                var local = finalCameraRoot.InverseTransformDirection(watchEntity.sight.transform.forward).normalized;
                sensitivityHorizontal = 3;
                sensitivityVertical = 0.25f;
                input = new Vector2(local.x, local.y);
            }

            var horizontal = _environment.References.horizontal;
            var vertical = _environment.References.vertical;
            
            var invertXMultiplier = invertXInput ? -1 : 1;
            // Yaw changes by degrees per call, not scaled by deltaTime: input.x 0.5 with
            // sensitivity 2 and inversion on turns by -1 degree.
            horizontal.eulerAngles += new Vector3(0, invertXMultiplier * input.x * sensitivityHorizontal, 0);

            var invertYMultiplier = invertYInput ? -1 : 1;
            var verticalHeight = VerticalHeight;
            // With height 2, position 1.8, input.y -0.5, sensitivity 1 and inversion on, the
            // result is 1.3; the clamp keeps it within -2..2.
            _verticalPosition = Mathf.Clamp(_verticalPosition -  invertYMultiplier * input.y * sensitivityVertical, -verticalHeight, verticalHeight);

            var verticalOffset = VerticalOffset;
            // Vector3.Lerp clamps its factor, so a deltaTime of 1/14 or more at speed 14 snaps
            // straight to the target height.
            vertical.localPosition = Vector3.Lerp(vertical.localPosition, new Vector3(0, verticalOffset + _verticalPosition, 0), verticalLerpSpeed * deltaTime);

            var cameraRootRotation = finalCameraRoot.rotation;
            Vector3 lookAtPoint;
            if (_environment.Model.MovePivot == null)
            {
                // Without a pivot the camera keeps its rotation and only looks ahead along its own
                // forward.
                lookAtPoint = finalCameraRoot.position + finalCameraRoot.forward * LookAtAdditionalDistance;
            }
            else
            {
                var moveRoot = _environment.References.moveRoot;
            
                var targetPosition = _environment.Model.MovePivot.position;
                var start = moveRoot.position;
                var current = GetMovePoint(start, targetPosition, deltaTime);
                // moveRoot sits exactly on the pivot only while the look rotation is taken, then
                // moves to the smoothed point; the stored rotation is written back after the
                // branch.
                moveRoot.position = targetPosition;
            
                var dt = LookAtAdditionalDistance;
                var forwardPivot = _environment.References.finalCameraRoot.forward;
                // Forward is flattened so the look-ahead stays horizontal; looking straight down
                // leaves a zero vector, which Normalize keeps at zero, so no look-ahead is added.
                forwardPivot = new Vector3(forwardPivot.x, 0,  forwardPivot.z);
                forwardPivot.Normalize();
                forwardPivot *= dt;
                forwardPivot += LookAtAdditionalYHigh * Vector3.up;
                lookAtPoint = targetPosition + forwardPivot;
                var lookAtHighScrolling = LookAtHighScrolling;
                // The vertical transform's height, offset included, maps -height..height onto
                // -scroll..scroll: height 2, y 1 and scroll 0.5 give t01 0.75 and a rise of 0.25,
                // and heights outside the range saturate.
                var t01 = Mathf.InverseLerp(-verticalHeight, verticalHeight, vertical.localPosition.y);
                var scrollLerped = Mathf.Lerp(-lookAtHighScrolling, lookAtHighScrolling, t01);
                lookAtPoint += scrollLerped * Vector3.up;
            
                var calculatedLookAtPivot = _environment.References.calculatedLookAtPivot;
                calculatedLookAtPivot.position = lookAtPoint;
                var root = _environment.References.finalCameraRoot;
                root.LookAt(calculatedLookAtPivot);
                cameraRootRotation = root.rotation;
                moveRoot.position = current;
            }
            
            _environment.References.finalCameraRoot.rotation = cameraRootRotation;

            // Obstacle avoidance runs last, after this frame's rig position and rotation are set.
            obstacleAvoidanceBehaviour.LookAtPoint = lookAtPoint;
            obstacleAvoidanceBehaviour.Execute(deltaTime);
        }

        private bool IsUnderAiControl(out ClientEntity watchEntity)
        {
            // No watched entity, no sight component, or a sight not flagged as AI means player
            // control.
            if (!_environment.References.watchEntity.TryGet(out watchEntity) || !watchEntity.hasSight || !watchEntity.sight.ai)
            {
                return false;
            }

            if (!watchEntity.hasAiBehaviour)
            {
                return true;
            }

            // Only a scenario controller whose scenario has finished returns control to the
            // player; any other controller keeps it under AI.
            return !(watchEntity.aiBehaviour.controller is ScenarioAiController scenarioController && scenarioController.IsScenarioFinished());
        }

        public void Exit()
        {
            _environment.References.watchEntity = Maybe<ClientEntity>.None;
            obstacleAvoidanceBehaviour.Exit();
        }

        private void UpdateCameraDistance()
        {
            // Only the z of horizontalDistance follows the cameraDistance attribute, with x and y
            // reset to zero; differences up to 0.01 are ignored, so 5.000 against 5.008 writes
            // nothing.
            var localPosition = _environment.References.horizontalDistance.localPosition;
            var distance = _attributeContainer.GetAttributeValue<FloatAttribute>("cameraDistance");

            if (Mathf.Abs(localPosition.z - distance.Value) > 0.01f)
            {
                _environment.References.horizontalDistance.localPosition =  new Vector3(0, 0, distance.Value);
            }
        }

        /// <summary>
        /// hipotenuza times the sine of 90 minus the angle is the signed length of path along
        /// forward, and subtracting it from the target leaves only the off-axis move: forward
        /// (0,0,1), camera at the origin and target (3,0,4) give (3,0,0).
        /// </summary>
        private Vector3 GetSidePerpendicular(Vector3 forward, Vector3 cameraPosition, Vector3 targetPosition)
        {
            var path = targetPosition - cameraPosition;
            var hipotenuza = path.magnitude;
            var angle = 90f - Vector3.Angle(forward, path) ;
            var result = hipotenuza * Mathf.Sin(angle * Mathf.Deg2Rad);

            var forwardSideMove = -1 * forward.normalized;
            forwardSideMove *= result;
            
            return targetPosition + forwardSideMove;
        }
        
        /// <summary>
        /// Same projection as GetSidePerpendicular but applied along forward from the camera,
        /// giving (0,0,4) for the same inputs; a target behind gives a negative length and a point
        /// behind.
        /// </summary>
        private Vector3 GetForwardPerpendicular(Vector3 forward, Vector3 cameraPosition, Vector3 targetPosition)
        {
            var path = targetPosition - cameraPosition;
            var hipotenuza = path.magnitude;
            var angle = 90f - Vector3.Angle(forward, path) ;
            var result = hipotenuza * Mathf.Sin(angle * Mathf.Deg2Rad);

            forward.Normalize();
            forward *= result;
            
            return cameraPosition + forward;
        }

        /// <summary>
        /// Keeps only the vertical difference, so the result shares x and z with cameraPosition.
        /// </summary>
        private Vector3 GetPointVerticalMovement(Vector3 cameraPosition, Vector3 targetPosition)
        {
            var path = targetPosition - cameraPosition;
            path = new Vector3(0, path.y, 0);

            return cameraPosition + path;
        }
        
        /// <summary>
        /// Moves from moveRootPosition toward the pivot in three lerps: sideways, then along the
        /// flat forward, then vertically. Each uses its curve evaluated at the remaining distance
        /// times deltaTime, so each axis can lag differently.
        /// </summary>
        private Vector3 GetMovePoint(Vector3 moveRootPosition, Vector3 movePivotPosition, float deltaTime)
        {
            var forward = _environment.References.finalCameraRoot.forward;
            forward = new Vector3(forward.x, 0, forward.z);
            forward.Normalize();
            
            var a = new Vector2(forward.x, forward.z);
            var path = movePivotPosition - moveRootPosition;
            var b = new Vector2(path.x, path.z);

            AnimationCurve curveForward;
            // A flat angle over 90 degrees between camera forward and the path means the pivot is
            // behind, which selects the back curve.
            curveForward = Vector2.Angle(a, b) > 90 ? dependenceBackSpeedOnDistance : dependenceForwardSpeedOnDistance;

            var currentPosition = moveRootPosition;

            var side = GetSidePerpendicular(forward, moveRootPosition, movePivotPosition);
            var path1 = (side - moveRootPosition).magnitude;
            currentPosition = Vector3.Lerp(currentPosition, side, dependenceLeftAndRightSpeedOnDistance.Evaluate(path1) * deltaTime);

            var forwardDirection = GetForwardPerpendicular(forward, moveRootPosition, movePivotPosition);
            path1 = (forwardDirection - currentPosition).magnitude;
            currentPosition = Vector3.Lerp(currentPosition, forwardDirection, curveForward.Evaluate(path1) * deltaTime);

            var verticalMove = GetPointVerticalMovement(currentPosition, movePivotPosition);
            path1 = (verticalMove - currentPosition).magnitude;
            currentPosition = Vector3.Lerp(currentPosition, verticalMove, dependenceVerticalSpeedOnDistance.Evaluate(path1) * deltaTime);

            return currentPosition;
        }

        /// <summary>
        /// Must run before Enter and Execute; obstacle avoidance gets the move pivot as it is at
        /// this call.
        /// </summary>
        public void Setup(CameraEnvironment environment, WatchCharacterCameraSettings settings, IAttributeContainer attributeContainer)
        {
            _attributeContainer = attributeContainer;
            _environment = environment;
            _settings = settings;
            
            obstacleAvoidanceBehaviour.Setup(_environment, _environment.Model.MovePivot);
        }
    }
}
