/*
 * Drives a vehicle-style character on each Execute call. Stick input is rotated by a view yaw into
 * a world move direction. The angle between that direction and the body's facing blends the
 * forward, side and reverse limits, which become the entity's velocity, acceleration and max
 * lateral speed; with no real input the vehicle brakes instead. The body turns gradually toward
 * the move direction or its opposite, and its pose is copied back to the entity. Prepare overrides
 * the tuning from character config.
 */
using Talvitec.Jas.Client.Utils;
using Talvitec.Jas.Meta.Model;
using Talvitec.Jas.Meta.Model.Config;
using Talvitec.Jas.Meta.Model.Upgrades;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Components;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai.Movement;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Character;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Meta;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Views;
using Talvitec.Jas.Shared.Logging;
using Talvitec.Jas.Shared.Utils;
using UnityEngine;

namespace Talvitec.Jas.Client.CoreGameplay.Ecs.Views.Vehicle
{
    public class VehicleMoveBehaviour : MonoBehaviour, IViewControllerPart, IPhysicsMoveBehaviour, IMetaDataSlave,
        IDeltaTurnAngle, IAiMoveDataProvider, IMaxSpeedProvider
    {
        private static readonly ILog Log = LogManager.CreateLog<VehicleMoveBehaviour>();

        [Header("Body")] 
        public bool useBodyDirection;
        /// <summary>
        /// Per-axis dead zone for the raw move stick, passed to MathExt.GetThresholdResult: x for
        /// the stick's x, y for its forward axis. Bots get zero.
        /// </summary>
        public Vector2 inputThreshold;
        public Transform body;
        /// <summary>
        /// Maximum body yaw change in degrees per second; 45 with a 0.02 s step allows at most 0.9
        /// degrees per frame.
        /// </summary>
        public float bodyTurnSpeed = 45f;
        /// <summary>
        /// Window near 180 degrees within which a backward stick flips the body's target facing, so
        /// it reverses instead of turning around; a negative value switches to flipping by the view
        /// direction instead.
        /// </summary>
        public float bodyReverseAngle = 45f;
        /// <summary>
        /// Same flip window as bodyReverseAngle, but used while the stick is pushed mostly sideways
        /// (|x| &gt; 0.5).
        /// </summary>
        public float bodyReverseSideAngle = 45f;

        [Header("Engine")] 
        public AnimationCurve forwardAccelerationCurve = new AnimationCurve(
            new Keyframe(0f, 1f), new Keyframe(1f, 0f));
        public float forwardMaxAcceleration = 100f;
        public float forwardMaxSpeed = 10f;
        public AnimationCurve reverseAccelerationCurve = new AnimationCurve(
            new Keyframe(0f, 1f), new Keyframe(1f, 0f));
        public float reverseMaxAcceleration = 50f;
        public float reverseMaxSpeed = 5f;
        public AnimationCurve sideAccelerationCurve = new AnimationCurve(
            new Keyframe(0f, 1f), new Keyframe(1f, 0f));
        public float sideMaxAcceleration = 75f;
        public float sideMaxSpeed = 7f;
        /// <summary>
        /// Braking uses the horizontal velocity times this as deceleration, so the braking force is
        /// proportional to current speed.
        /// </summary>
        public float brakeForce = 10f;

        [Header("Immunity")]
        public PhysicsImmunityKind immunity;
        
        /// <summary>
        /// Reused by UpdateCharacterObstacle for every character scan request.
        /// </summary>
        private readonly HitScansService _hitScansService = new HitScansService(1, 1, 1);
        
        /// <summary>
        /// Yaw step in degrees applied to the body by the latest UpdateBodyOrientation; it keeps
        /// its old value while braking, since the body is not turned then.
        /// </summary>
        private float _deltaTurnAngle;

        /// <summary>
        /// Reports only the forward limit; the side and reverse limits are separate fields.
        /// </summary>
        public float MaxSpeed => forwardMaxSpeed;

        public PhysicsImmunityKind Immunity => immunity;

        /// <summary>
        /// Overwrites the tuning from the character's config entry at its current level and perk
        /// levels. An entity without a character component, or a source id with no config entry,
        /// keeps the current values (the latter logs a warning). Each attribute is applied only if
        /// GetActualValue yields a value; otherwise GetOrElse keeps the existing field, so
        /// inspector values act as per-attribute defaults.
        /// </summary>
        public void Prepare(JasGameConfig config, Talvitec.Meta.Engine.Core.Engine.Model.BlueprintId sourceId, ClientEntity entity)
        {
            if (!entity.hasCharacter)
            {
                return;
            }

            var billboard = entity.character;
            var level = billboard.level;
            var perksLevels = billboard.perksLevels;

            if (!config.Characters.TryGetValue(sourceId, out var note))
            {
                Log.Warn("Character definitions not found. Defaults were used (character_id=" + sourceId.Value + ")");
                return;
            }
            
            var keys = MetaPredefinedAttributes.Character;
            // Values arrive as doubles and are narrowed to float.
            this.brakeForce = UpgradableItemDescriptionTraitLogic.GetActualValue(note, level, perksLevels,
                    keys.BrakeForce)
                .Map(a => (float)a.AsDouble())
                .GetOrElse(this.brakeForce);
            this.bodyTurnSpeed = UpgradableItemDescriptionTraitLogic.GetActualValue(note, level, perksLevels,
                    keys.TurnSpeed)
                .Map(a => (float)a.AsDouble())
                .GetOrElse(this.bodyTurnSpeed);
            this.bodyReverseAngle = UpgradableItemDescriptionTraitLogic.GetActualValue(note, level, perksLevels,
                    keys.VehicleReverseAngle)
                .Map(a => (float)a.AsDouble())
                .GetOrElse(this.bodyReverseAngle);
            this.bodyReverseSideAngle = UpgradableItemDescriptionTraitLogic.GetActualValue(note, level, perksLevels,
                    keys.VehicleReverseSideAngle)
                .Map(a => (float)a.AsDouble())
                .GetOrElse(this.bodyReverseSideAngle);
            this.forwardMaxAcceleration = UpgradableItemDescriptionTraitLogic.GetActualValue(note, level, perksLevels,
                    keys.MaxAcceleration)
                .Map(a => (float)a.AsDouble())
                .GetOrElse(this.forwardMaxAcceleration);
            this.forwardMaxSpeed = UpgradableItemDescriptionTraitLogic.GetActualValue(note, level, perksLevels,
                    keys.MaxSpeed)
                .Map(a => (float)a.AsDouble())
                .GetOrElse(this.forwardMaxSpeed);
            this.reverseMaxAcceleration = UpgradableItemDescriptionTraitLogic.GetActualValue(note, level, perksLevels,
                    keys.ReverseMaxAcceleration)
                .Map(a => (float)a.AsDouble())
                .GetOrElse(this.reverseMaxAcceleration);
            this.reverseMaxSpeed = UpgradableItemDescriptionTraitLogic.GetActualValue(note, level, perksLevels,
                    keys.ReverseMaxSpeed)
                .Map(a => (float)a.AsDouble())
                .GetOrElse(this.reverseMaxSpeed);
            this.sideMaxAcceleration = UpgradableItemDescriptionTraitLogic.GetActualValue(note, level, perksLevels,
                    keys.SideMaxAcceleration)
                .Map(a => (float)a.AsDouble())
                .GetOrElse(this.sideMaxAcceleration);
            this.sideMaxSpeed = UpgradableItemDescriptionTraitLogic.GetActualValue(note, level, perksLevels,
                    keys.SideMaxSpeed)
                .Map(a => (float)a.AsDouble())
                .GetOrElse(this.sideMaxSpeed);
        }
        
        /// <summary>
        /// Registers this as the entity's Walk physics behaviour; DetachFromEntity removes the same
        /// kind, so the two must stay paired.
        /// </summary>
        public void EmbedToEntity(Contexts contexts, ClientEntity entity)
        {
            entity.DefinePhysicsBehaviour(PhysicsMoveBehaviourKind.Walk, this);

            CheckForBotSettings(contexts, entity);
        }

        /// <summary>
        /// Looks up the owner's actor on the server context. For bots it drops the dead zone and
        /// body-relative steering, so AI input is used unfiltered and steered by the sight when
        /// there is one. Non-bot or missing actors keep the configured values.
        /// </summary>
        private void CheckForBotSettings(Contexts contexts, ClientEntity entity)
        {
            var actorEntity = contexts.server.GetEntityWithActor(entity.ownerId.Value);
            if (actorEntity == null || !actorEntity.hasBot)
            {
                return;
            }

            this.useBodyDirection = false;
            this.inputThreshold = Vector2.zero;
        }

        public void DetachFromEntity(ClientEntity entity)
        {
            entity.RemovePhysicsBehaviourDefinition(PhysicsMoveBehaviourKind.Walk);
        }

        /// <summary>
        /// Order matters: the view angle, move direction and restrictions all use the body's facing
        /// before it turns this frame. The entity's position and rotation are copied from the body
        /// only after edge-fall handling.
        /// </summary>
        public void Execute(Contexts contexts, ClientEntity entity, InputComponent input, float deltaTime)
        {
            Vector3 moveStick = new Vector3(MathExt.GetThresholdResult(input.MoveDirection.x, inputThreshold.x), 0, MathExt.GetThresholdResult(input.MoveDirection.y, inputThreshold.y));
            // A squared length under 0.1 (a stick length below about 0.316 after thresholds)
            // counts as no input, so the vehicle brakes and the body keeps its facing.
            if (moveStick.sqrMagnitude < 0.1f)
            {
                UpdateBrakes(entity, deltaTime);
            }
            else
            {
                var viewAngle = GetViewAngle(entity);

                var targetMoveDirection = GetMoveDirection(moveStick, viewAngle);
                var moveRestrictions = GetMoveRestrictions(targetMoveDirection);

                UpdateVelocityAndAcceleration(entity, targetMoveDirection, moveRestrictions);
                UpdateCharacterObstacle(entity);
                UpdateBodyOrientation(moveStick, targetMoveDirection, viewAngle, deltaTime);
            }
            
            // Runs on both branches, so edge falling is handled whether the vehicle is moving or
            // braking.
            GroundCheckUtils.UpdateEdgeFall(entity, deltaTime);

            entity.ReplacePosition(body.transform.position);
            entity.ReplaceBodyRotation(body.transform.rotation);
        }

        /// <summary>
        /// Requests a scan for nearby characters and, only when the request succeeds, lets
        /// CharacterUtils stop this entity against another character.
        /// </summary>
        private void UpdateCharacterObstacle(ClientEntity entity)
        {
            if (!CharacterUtils.RequestScanCharacters(entity, this._hitScansService, out var handle))
            {
                return;
            }
            
            CharacterUtils.TryStopCharacterOnOther(entity, handle, this.gameObject);
        }
        
        /// <summary>
        /// Keeps the current horizontal speed but points it fully along the target direction and
        /// preserves vertical velocity, so turning loses no speed. Acceleration then changes the
        /// speed, and the blended max speed is published as the lateral speed cap.
        /// </summary>
        private static void UpdateVelocityAndAcceleration(ClientEntity entity, Vector3 targetMoveDirection, (float acceleration, float maxSpeed, AnimationCurve curve) moveRestrictions)
        {
            var velocity = entity.hasVelocity ? entity.velocity.value : Vector3.zero;
            var speedVector = new Vector3(velocity.x, 0, velocity.z);
            var speed = speedVector.magnitude;

            var maxSpeed = moveRestrictions.maxSpeed;

            // The clamp is taken on the full velocity, vertical part included, so the curve input
            // never exceeds maxSpeed.
            var forVelocity = Vector3.ClampMagnitude(velocity, maxSpeed);
            var acceleration = GetAcceleration(forVelocity.magnitude, moveRestrictions);
            var newSpeedVector = targetMoveDirection.normalized * speed;
            entity.ReplaceVelocity(new Vector3(newSpeedVector.x, velocity.y, newSpeedVector.z));
            entity.ReplaceAcceleration(targetMoveDirection * acceleration);
            entity.ReplaceMaxLateralSpeed(maxSpeed);
        }

        /// <summary>
        /// Decelerates horizontally with an acceleration of -v*brakeForce. If one step would
        /// reverse the direction (brakeForce*deltaTime &gt; 1), velocity and acceleration are
        /// removed to stop outright. With brakeForce 10, a 0.02 s step scales speed by 0.8 and
        /// keeps braking, while a 0.15 s step gives -0.5 and stops. With no velocity component, any
        /// leftover acceleration is removed.
        /// </summary>
        private void UpdateBrakes(ClientEntity entity, float deltaTime)
        {
            if (!entity.hasVelocity)
            {
                if (entity.hasAcceleration)
                {
                    entity.RemoveAcceleration();
                }
                return;
            }
            
            var velocity = entity.velocity.value;
            var speedVector = new Vector3(velocity.x, 0, velocity.z);
            var brakeVelocity = speedVector + (-speedVector * brakeForce * deltaTime);
            // Comparing normalized directions detects the overshoot; a zero horizontal speed gives
            // a dot of 0, which does not count as one.
            if (Vector3.Dot(speedVector.normalized, brakeVelocity.normalized) < 0)
            {
                entity.RemoveVelocity();
                if (entity.hasAcceleration)
                {
                    entity.RemoveAcceleration();
                }
                return;
            }

            // Caps lateral speed at its current value for this step while the braking acceleration
            // is applied.
            var maxSpeed = speedVector.magnitude;
            entity.ReplaceAcceleration(-speedVector * brakeForce);
            entity.ReplaceMaxLateralSpeed(maxSpeed);
        }

        /// <summary>
        /// Turns the body's yaw toward the move direction, or toward its opposite so the vehicle
        /// can drive backwards, by at most bodyTurnSpeed*deltaTime degrees, and records the step in
        /// _deltaTurnAngle.
        /// </summary>
        private void UpdateBodyOrientation(Vector3 moveStick, Vector3 targetMoveDirection, float viewAngle, float deltaTime)
        {
            var body = this.body;

            var oldForward = body.forward;
            var newForward = new Vector3(targetMoveDirection.x, 0, targetMoveDirection.z);

            var viewDirection = Quaternion.Euler(0f, viewAngle, 0f) * Vector3.forward;
            var oldForwardFlat = new Vector3(oldForward.x, 0, oldForward.z);

            // Negative bodyReverseAngle: the target is flipped whenever the move direction is more
            // than 90 degrees from the view direction, so the body keeps facing the view's half.
            if (bodyReverseAngle < 0)
            {
                if (Vector3.Angle(newForward, viewDirection) > 90)
                {
                    newForward *= -1;
                }
            }
            else
            {
                var mulAngle = Vector3.Angle(newForward, oldForwardFlat);
                // A mostly sideways stick uses the side window; for example, bodyReverseSideAngle
                // 45 flips when the target is over 135 degrees from the current facing. Otherwise
                // only a backward stick (z < 0) may flip, using bodyReverseAngle.
                if (moveStick.x < -0.5 || moveStick.x > 0.5)
                {
                    if (mulAngle > 180 - bodyReverseSideAngle)
                    {
                        newForward *= -1;
                    }
                }
                else
                {
                    if (moveStick.z < 0)
                    {
                        if (mulAngle > 180 - bodyReverseAngle)
                        {
                            newForward *= -1;
                        }
                    }
                }
            }
        
            // Signed yaw from the target to the current flat facing, measured around the down
            // axis.
            _deltaTurnAngle = Vector3.SignedAngle(newForward, oldForwardFlat, Vector3.down);

            var sign = Mathf.Sign(_deltaTurnAngle);
            var angle = Mathf.Abs(_deltaTurnAngle);
            // Angles above 90 are folded to 180 minus the angle, so 170 becomes 10 and the step
            // stays within the smaller turn; the original sign is kept.
            if (angle > 90)
            {
                angle = 180 - angle;
            }

            // The step is clamped to [0, angle], so it never exceeds the folded angle.
            _deltaTurnAngle = Mathf.Clamp(bodyTurnSpeed * deltaTime, 0, angle) * sign;
            body.rotation = Quaternion.Euler(body.rotation.eulerAngles + new Vector3(0, _deltaTurnAngle, 0));
        }

        /// <summary>
        /// Yaw that the stick is taken relative to: the body's when useBodyDirection is set or
        /// there is no sight, otherwise the sight's.
        /// </summary>
        private float GetViewAngle(ClientEntity entity)
        {
            if (!entity.hasSight || useBodyDirection)
            {
                return body.transform.eulerAngles.y;
            }

            return entity.sight.transform.eulerAngles.y;
        }

        private static Vector3 GetMoveDirection(Vector3 moveStick, float viewAngle)
        {
            var moveDirection = Quaternion.Euler(0f, viewAngle, 0f) * moveStick;
            return moveDirection.normalized;
        }

        /// <summary>
        /// Blends the limits by the angle between move direction and body facing: 0 degrees gives
        /// forward values, 90 side values, 180 reverse values. Above 90 the angle is folded and
        /// reverse is blended toward side. For example, 120 degrees folds to 60 and t = 0.667; with
        /// the defaults this gives acceleration 66.7, max speed 6.33 and the side curve, since the
        /// curve switches at t 0.5.
        /// </summary>
        private (float acceleration, float maxSpeed, AnimationCurve curve) GetMoveRestrictions(Vector3 targetMoveDirection)
        {
            var bodyDirection = body.forward;

            var moveAngle = Vector3.Angle(targetMoveDirection, bodyDirection);
            if (moveAngle > 90)
            {
                moveAngle = 180 - moveAngle;
                var t = moveAngle / 90;
                return (Mathf.Lerp(reverseMaxAcceleration, sideMaxAcceleration, t), 
                    Mathf.Lerp(reverseMaxSpeed, sideMaxSpeed, t),
                    t < 0.5 ? reverseAccelerationCurve : sideAccelerationCurve);
            }
            
            var t1 = moveAngle / 90;
            return (Mathf.Lerp(forwardMaxAcceleration, sideMaxAcceleration, t1), 
                Mathf.Lerp(forwardMaxSpeed, sideMaxSpeed, t1), 
                t1 < 0.5 ? forwardAccelerationCurve : sideAccelerationCurve);
        }

        /// <summary>
        /// Maps speed/maxSpeed, clamped to 0..1, through the curve and scales the result by the
        /// blended acceleration; a null curve yields zero acceleration.
        /// </summary>
        private static float GetAcceleration(float speed, (float acceleration, float maxSpeed, AnimationCurve curve) moveRestrictions)
        {
            var acceleration = moveRestrictions.acceleration;
            var maxSpeed = moveRestrictions.maxSpeed;
            var curve = moveRestrictions.curve;
            if (curve == null)
            {
                return 0;
            }

            var t = speed / maxSpeed;
            if (t < 0)
            {
                t = 0;
            }
            else if (t > 1)
            {
                t = 1;
            }
        
            return curve.Evaluate(t) * acceleration;
        }
        /// <summary>
        /// Exposed through IDeltaTurnAngle; returns the yaw step from the latest orientation
        /// update.
        /// </summary>
        public float GetDeltaTurnAngle()
        {
            return _deltaTurnAngle;
        }
        /// <summary>
        /// AI values expose only the forward limits and the turn speed, after any Prepare
        /// overrides.
        /// </summary>
        public float AiMoveSpeed => forwardMaxSpeed;
        public float AiMoveAcceleration => forwardMaxAcceleration;
        public float AiTurnSpeed => bodyTurnSpeed;
    }
}
