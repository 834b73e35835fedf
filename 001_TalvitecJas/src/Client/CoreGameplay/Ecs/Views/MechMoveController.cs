/*
 * Drives tank-style movement for a character entity on the client. Prepare replaces the serialized
 * brake, turn, speed and optional reverse settings with values from the game config for the
 * character's level and perks. EmbedToEntity registers this object as the entity's Walk physics
 * behaviour, and Execute is then called once per step. Each step turns the body toward the stick
 * direction at a limited rate and may switch into or out of reverse. It then checks for other
 * characters in the way, sets acceleration or braking, calls UpdateEdgeFall and copies the body
 * transform back into the entity. The reverse flag and the last turn delta are kept between steps,
 * so UpdateMoveDirection must run before UpdateAcceleration.
 */
using Talvitec.Jas.Client.Utils;
using Talvitec.Jas.Meta.Model;
using Talvitec.Jas.Meta.Model.Characters;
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
using Talvitec.Meta.Engine.Core.Commons;
using Talvitec.Meta.Engine.Core.Engine.Model;
using UnityEngine;

namespace Talvitec.Jas.Client.CoreGameplay.Ecs.Views
{
    /// <summary>
    /// Контроллер для традиционного механического движения танками
    /// </summary>
    public class MechMoveController : MonoBehaviour, IViewControllerPart, IPhysicsMoveBehaviour, IMetaDataSlave, IDeltaTurnAngle, IAiMoveDataProvider, IMaxSpeedProvider
    {
        //================================================================
        #region Fields & Properties
        //================================================================
        public float brakeForce = 10f;
        public float turnSpeed = 200f;
        /// <summary>
        /// By default the acceleration curve falls from 1 to 0, with a maximum acceleration of 5
        /// and a maximum speed of 10. Prepare can override the two numbers from config.
        /// </summary>
        public SpeedSettings groundSpeed = new SpeedSettings(
            new AnimationCurve(new Keyframe(0, 1), new Keyframe(1, 0)),
            5f,
            maxSpeed: 10f);
        
        [Header("Model")]
        public Transform body;
        
        [Header("Walk")]
        public bool useBodyDirection;
        /// <summary>
        /// These are per-axis thresholds that GetThresholdResult applies to the stick's x and y in
        /// UpdateMoveDirection. CheckForBotSettings sets them to zero for bots.
        /// </summary>
        public Vector2 inputThreshold;
        /// <summary>
        /// When set, the turn rate is scaled by the absolute horizontal stick value, so a stick
        /// pushed straight forward (x = 0) does not turn the body at all.
        /// </summary>
        public bool useStickInTurnSpeed;

        /// <summary>
        /// Holds the degrees the body turned in the last step, signed, and is zero when there is no
        /// input or the step ended early. GetDeltaTurnAngle reads it.
        /// </summary>
        private float _deltaTurnAngle;

        public bool isEnableReverse;
        /// <summary>
        /// When reverse is enabled, EmbedToEntity passes this value to AddReverseMovement, and
        /// Prepare may override it from config.
        /// </summary>
        public float bodyReverseAngle = 45f;
        public SpeedSettings reverseSpeed = new SpeedSettings(
            new AnimationCurve(new Keyframe(0, 1), new Keyframe(1, 0)),
            5f,
            maxSpeed: 10f);

        [Header("Immunity")]
        public PhysicsImmunityKind immunity;
        
        public PhysicsImmunityKind Immunity => immunity;

        /// <summary>
        /// Persists between steps. UpdateAcceleration reads it to choose reverseSpeed and a
        /// negative direction.
        /// </summary>
        private bool _isReverse;

        /// <summary>
        /// A single scan service, reused on every step by UpdateCharacterObstacle.
        /// </summary>
        private readonly HitScansService _hitScansService = new HitScansService(1, 1, 1);
        /// <summary>
        /// Reports only the forward maximum speed; the reverse maximum speed is never exposed here.
        /// </summary>
        public float MaxSpeed => groundSpeed.maxSpeed;

        //================================================================
        #endregion
        //================================================================

        public void Prepare(JasGameConfig config, BlueprintId sourceId, ClientEntity entity)
        {
            // Если у юнита не думаю что будет персонаж - это скорее ошибочный вызов.
            if (!entity.hasCharacter)
            {
                // Without a character component nothing is read, so all serialized defaults stay
                // in effect.
                return;
            }

            var characterComponent = entity.character;
            var level = characterComponent.level;
            var perks = characterComponent.perksLevels;
            
            var hasDescription = config.Characters.TryGetValue(sourceId, out var description);
            if (!hasDescription)
            {
                Log.Warn($"Character definitions not found. Defaults were used (character_id={sourceId.Value})");
                // A missing description also leaves every serialized default unchanged.
                return;
            }
            
            var attributes = MetaPredefinedAttributes.Character;

            // Each trait lookup falls back to the field's current value, so a character with only
            // some traits configured keeps the defaults for the rest.
            brakeForce = UpgradableItemDescriptionTraitLogic
                .GetActualValue(description, level, perks, attributes.BrakeForce)
                .Map(v => (float)v.AsDouble())
                .GetOrElse(brakeForce);

            turnSpeed = UpgradableItemDescriptionTraitLogic
                .GetActualValue(description, level, perks, attributes.TurnSpeed)
                .Map(v => (float)v.AsDouble())
                .GetOrElse(turnSpeed);

            var maxAcceleration = UpgradableItemDescriptionTraitLogic
                .GetActualValue(description, level, perks, attributes.MaxAcceleration)
                .Map(v => (float)v.AsDouble())
                .GetOrElse(groundSpeed.maxAcceleration);
            var maxSpeed = UpgradableItemDescriptionTraitLogic
                .GetActualValue(description, level, perks, attributes.MaxSpeed)
                .Map(v => (float)v.AsDouble())
                .GetOrElse(groundSpeed.maxSpeed);
            // The serialized acceleration curve is kept; only maximum acceleration and maximum
            // speed come from config.
            groundSpeed = new SpeedSettings(groundSpeed.accelerationCurve, maxAcceleration, maxSpeed);

            // Reverse traits are read only if isEnableReverse is set at the time Prepare runs.
            if (!isEnableReverse)
            {
                return;
            }
            
            var reverseMaxAcceleration = UpgradableItemDescriptionTraitLogic
                .GetActualValue(description, level, perks, attributes.ReverseMaxAcceleration)
                .Map(v => (float)v.AsDouble())
                .GetOrElse(reverseSpeed.maxAcceleration);
            var reverseMaxSpeed = UpgradableItemDescriptionTraitLogic
                .GetActualValue(description, level, perks, attributes.ReverseMaxSpeed)
                .Map(v => (float)v.AsDouble())
                .GetOrElse(reverseSpeed.maxSpeed);
            bodyReverseAngle = UpgradableItemDescriptionTraitLogic
                .GetActualValue(description, level, perks, attributes.VehicleReverseAngle)
                .Map(v => (float)v.AsDouble())
                .GetOrElse(bodyReverseAngle);
            reverseSpeed = new SpeedSettings(reverseSpeed.accelerationCurve, reverseMaxAcceleration, reverseMaxSpeed);
        }

        public void EmbedToEntity(Contexts contexts, ClientEntity entity)
        {
            entity.DefinePhysicsBehaviour(PhysicsMoveBehaviourKind.Walk, this);

            // The bot check runs before the reverse check, so for bots isEnableReverse is already
            // false and no ReverseMovement is added.
            CheckForBotSettings(contexts, entity);

            if (isEnableReverse)
            {
                entity.AddReverseMovement(bodyReverseAngle);
            }
        }

        private void CheckForBotSettings(Contexts contexts, ClientEntity entity)
        {
            // The owner actor is looked up in the server context by ownerId. If there is no owner
            // or it has no bot component, the settings are left unchanged.
            var ownerActor = contexts.server.GetEntityWithActor(entity.ownerId.Value);
            if (ownerActor == null || !ownerActor.hasBot)
            {
                return;
            }

            // For bots: no reverse, headings taken from the sight when present, no stick
            // thresholds, and a full turn rate regardless of stick position.
            isEnableReverse = false;
            useBodyDirection = false;
            inputThreshold = Vector2.zero;
            useStickInTurnSpeed = false;
        }

        public void DetachFromEntity(ClientEntity entity)
        {

            // Only the Walk behaviour definition is removed; a ReverseMovement component added in
            // EmbedToEntity is not removed here.
            entity.RemovePhysicsBehaviourDefinition(PhysicsMoveBehaviourKind.Walk);
        }

        public void Execute(Contexts contexts, ClientEntity entity, InputComponent input, float deltaTime)
        {
            // Order matters: this call sets _isReverse, which UpdateAcceleration reads, and
            // UpdateEcs runs last so the entity receives the body transform after this step's
            // rotation.
            UpdateMoveDirection(entity, input, deltaTime);
            UpdateCharacterObstacle(entity);
            UpdateAcceleration(entity, input);
            entity.UpdateEdgeFall(deltaTime);
            UpdateEcs(entity);
        }

        private void UpdateCharacterObstacle(ClientEntity entity)
        {
            if (!entity.RequestScanCharacters(_hitScansService, out var scan))
            {
                return;
            }

            entity.TryStopCharacterOnOther(scan, gameObject);
        }

        private void UpdateMoveDirection(ClientEntity entity, InputComponent input, float dt)
        {
            var direction = new Vector3(
                input.MoveDirection.x.GetThresholdResult(inputThreshold.x),
                0f,
                input.MoveDirection.y.GetThresholdResult(inputThreshold.y)
                );
            // A thresholded stick shorter than 0.1 counts as no input, so the body does not turn
            // and the turn delta is reset. Acceleration is still handled separately from the raw
            // input.
            if (direction.sqrMagnitude < 0.01f)
            {
                _deltaTurnAngle = 0f;
                return;
            }
            
            var mainBody = body;
            // The stick is read relative to the sight's yaw when the entity has a sight and
            // useBodyDirection is off, and relative to the body otherwise. With a sight yaw of 90
            // and the stick pushed forward (0,1), the target yaw is 0 + 90 = 90.
            var basisYAngle = entity.hasSight && !useBodyDirection
                ? entity.sight.transform.eulerAngles.y
                : mainBody.eulerAngles.y;
            var bodyForwardDirection = mainBody.forward;
            // Body yaw comes from its forward vector through Atan2(x, z), the same convention used
            // for the target yaw, so the two can be compared directly.
            var bodyYAngle = Mathf.Atan2(bodyForwardDirection.x, bodyForwardDirection.z) * Mathf.Rad2Deg;
            // Необходимый угол
            var targetYAngle = Mathf.Atan2(direction.x, direction.z) * Mathf.Rad2Deg + basisYAngle;
            // Умножителеь на скорость юнита для реверса
            var speedMultiple = 1f;
            
            var velocity = entity.hasVelocity ? entity.velocity.value : Vector3.zero;
            var isReverse = entity.IsReverse(bodyYAngle, targetYAngle);
            // On a switch between forward and reverse, horizontal velocity is zeroed, vertical
            // velocity is kept, and the step ends without turning.
            if (isReverse != _isReverse)
            {
                _isReverse = isReverse;
                // При переключении режима нужно сбросить скоросить в ноль
                entity.ReplaceVelocity(new Vector3(0f, velocity.y, 0f));
                return;
            }
            
            _isReverse = isReverse;
            if (_isReverse)
            {
                // In reverse the back of the body faces the target, so the target is rotated by
                // 180 and speed is negated. With body yaw 0 and target 170, the new target is 350
                // and DeltaAngle(0, 350) = -10, a small turn.
                targetYAngle += 180f;
                speedMultiple = -1f;
            }
            
            // The largest turn allowed this step is turnSpeed degrees per second times dt, for
            // example 200 × 0.02 = 4 degrees.
            var deltaTurnAngle = dt * turnSpeed;
            if (useStickInTurnSpeed)
            {
                deltaTurnAngle *= Mathf.Abs(direction.x);
            }
            
            // DeltaAngle gives the shortest signed difference, from -180 to 180, and the clamp
            // limits it to this step's turn. A 30 degree difference with a 4 degree limit turns
            // the body by 4.
            _deltaTurnAngle = Mathf.Clamp(Mathf.DeltaAngle(bodyYAngle, targetYAngle), -deltaTurnAngle, deltaTurnAngle);
            mainBody.Rotate(Vector3.up, _deltaTurnAngle, Space.World);

            if (!entity.hasVelocity)
            {
                return;
            }

            var lateralVelocity = new Vector3(velocity.x, 0, velocity.z);
            var speed = lateralVelocity.magnitude;
            if (speed <= 0.01f)
            {
                // Near-zero horizontal speed is not redirected, to avoid normalizing a tiny
                // vector.
                return;
            }

            // Existing horizontal speed is kept in size but pointed along the new body forward,
            // backward in reverse, so the body does not keep drifting in its old direction after
            // turning.
            lateralVelocity = mainBody.forward.ToLateralNormalized() * speed * speedMultiple;
            entity.ReplaceVelocity(new Vector3(lateralVelocity.x, velocity.y, lateralVelocity.z));
        }

        private void UpdateAcceleration(ClientEntity entity, InputComponent input)
        {
            // This uses the _isReverse value that UpdateMoveDirection set earlier in the same
            // step.
            var speedSettings = _isReverse ? reverseSpeed : groundSpeed;
            var speedMultiple = _isReverse ? -1 : 1;
            var velocity = entity.hasVelocity ? entity.velocity.value : Vector3.zero;
            var lateralVelocity = new Vector3(velocity.x, 0, velocity.z);
            var rawDirection = input.MoveDirection;
            
            // The raw stick is used here without inputThreshold, so this no-input test can
            // disagree with the thresholded one in UpdateMoveDirection.
            if (rawDirection.sqrMagnitude < 0.01f)
            {
                if (lateralVelocity.sqrMagnitude > 0.01f)
                {
                    // Braking opposes horizontal velocity in proportion to it. A velocity of
                    // (3,0,4) with brakeForce 10 gives an acceleration of (-30,0,-40).
                    entity.ReplaceAcceleration(-lateralVelocity * brakeForce);
                }
                else if (entity.hasAcceleration)
                {
                    // Once nearly stopped, the acceleration component is removed rather than set
                    // to zero.
                    entity.RemoveAcceleration();
                }
                // The speed cap is refreshed on both paths, so switching into reverse applies
                // reverseSpeed.maxSpeed even while coasting.
                entity.ReplaceMaxLateralSpeed(speedSettings.maxSpeed);
                return;
            }
            
            var currentSpeed = lateralVelocity.magnitude;
            var acceleration = PhysicsUtils.GetAcceleration(speedSettings, currentSpeed);

            if (acceleration < 0)
            {
                // A negative result is only logged; it is still applied below.
                Debug.Log($"Acceleration less zen zero!!! ({$"acceleration={acceleration:F2}," + $"current_speed={currentSpeed:F2})"}");
            }
            
            // Acceleration points along the body's forward and is negated in reverse, matching the
            // velocity redirection in UpdateMoveDirection.
            entity.ReplaceAcceleration(body.forward * acceleration * speedMultiple);
            entity.ReplaceMaxLateralSpeed(speedSettings.maxSpeed);
        }

        private void UpdateEcs(ClientEntity entity)
        {
            // The entity's position and rotation are taken from the body transform, not from this
            // object's own transform.
            var transform = body;
            entity.ReplacePosition(transform.position);
            entity.ReplaceBodyRotation(transform.rotation);
        }

        // MARK: IDeltaTurnAngle
        public float GetDeltaTurnAngle()
        {
            return _deltaTurnAngle;
        }

        /// <summary>
        /// AI movement values are taken from the forward settings only.
        /// </summary>
        public float AiMoveSpeed => groundSpeed.maxSpeed;
        public float AiMoveAcceleration => groundSpeed.maxAcceleration;
        public float AiTurnSpeed => turnSpeed;
        
        private static readonly ILog Log = LogManager.CreateLog<MechMoveController>();
    }
}
