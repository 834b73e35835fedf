/*
 * Unity component that drives a character's walking on its client entity. It registers itself as
 * the entity's Walk physics behaviour and takes speeds, accelerations, braking and turn rate from
 * the character config. Each tick it turns input into velocity, acceleration and max lateral speed
 * components. Limits blend between forward, reverse and side values according to the angle between
 * the move direction and the body's facing. With no input it brakes, and drops velocity and
 * acceleration once a brake step would reverse motion. It also turns toward the sight yaw, checks
 * for other characters and edge falls, and writes the body's position and rotation back to the
 * entity.
 */
using Talvitec.Meta.Engine.Core.Engine.Model;
using Talvitec.Jas.Client.CoreGameplay.Ecs.Views;
using Talvitec.Jas.Client.Utils;
using Talvitec.Jas.Meta.Model;
using Talvitec.Jas.Meta.Model.Config;
using Talvitec.Jas.Meta.Model.Upgrades;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Components;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai.Movement;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Character;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Meta;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Views;
using Talvitec.Jas.Shared.Logging;
using Talvitec.Meta.Engine.Core.Commons;
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics.Movements
{
    public class CharacterWithStrafeMoveController : MonoBehaviour, IViewControllerPart,
        IPhysicsMoveBehaviour, IMetaDataSlave, IDeltaTurnAngle, IAiMoveDataProvider, IMaxSpeedProvider
    {
        /// <summary>
        /// Scales maxAcceleration by the curve sampled at speed / maxSpeed clamped to [0,1]. The
        /// default goes from 1 at standstill to 0 at max speed.
        /// </summary>
        [Header("Engine")] public AnimationCurve forwardAccelerationCurve = new AnimationCurve(new[]
            { new Keyframe(0, 1), new Keyframe(1, 0) });

        public float forwardMaxAcceleration = 100;
        public float forwardMaxSpeed = 10;

        public AnimationCurve reverseAccelerationCurve = new AnimationCurve(new[]
            { new Keyframe(0, 1), new Keyframe(1, 0) });

        public float reverseMaxAcceleration = 50;
        public float reverseMaxSpeed = 5;

        public AnimationCurve sideAccelerationCurve = new AnimationCurve(new[]
            { new Keyframe(0, 1), new Keyframe(1, 0) });

        public float sideMaxAcceleration = 75;
        public float sideMaxSpeed = 7;

        /// <summary>
        /// Braking applies an acceleration of -lateralVelocity * brakeForce.
        /// </summary>
        public float brakeForce = 10;
        /// <summary>
        /// Degrees per second that Rotate may turn toward the sight yaw.
        /// </summary>
        public float turnSpeed = 180;

        [Header("Body")] public Transform body;

        [Header("Immunity")]
        public PhysicsImmunityKind immunity;

        public PhysicsImmunityKind Immunity => immunity;

        /// <summary>
        /// Reports only the forward max speed, whatever the side and reverse values are.
        /// </summary>
        public float MaxSpeed => forwardMaxSpeed;

        private static readonly ILog Log = LogManager.CreateLog<CharacterWithStrafeMoveController>();
        private readonly HitScansService _hitScansService = new HitScansService(1, 1, 1);

        /// <summary>
        /// Last yaw step in degrees. It is reset to 0 when there is no input and exposed through
        /// GetDeltaTurnAngle.
        /// </summary>
        private float _deltaTurnAngle;
        
        /// <summary>
        /// Replaces each tuning field with the config value for the entity's level and perk levels
        /// and keeps the inspector value when an attribute is missing. An entity without a
        /// Character component, or an id absent from config, leaves every field unchanged.
        /// </summary>
        public void Prepare(JasGameConfig config, BlueprintId sourceId, ClientEntity entity)
        {
            if (!entity.hasCharacter)
                return;
            
            var character = entity.character;
            var level = character.level;
            var perkLevels = character.perksLevels;
            if (!config.Characters.TryGetValue(sourceId, out var description))
            {
                Log.Warn("Character definitions not found. Defaults were used (character_id=" + sourceId.Value + ")");
                return;
            }

            var metaAttributes = MetaPredefinedAttributes.Character;
            brakeForce = description.GetActualValue(level, perkLevels, metaAttributes.BrakeForce)
                .Map(a => (float)a.AsDouble())
                .GetOrElse(brakeForce);
            turnSpeed = description.GetActualValue(level, perkLevels, metaAttributes.TurnSpeed)
                .Map(a => (float)a.AsDouble())
                .GetOrElse(turnSpeed);
            forwardMaxAcceleration = description.GetActualValue(level, perkLevels, metaAttributes.MaxAcceleration)
                .Map(a => (float)a.AsDouble())
                .GetOrElse(forwardMaxAcceleration);
            forwardMaxSpeed = description.GetActualValue(level, perkLevels, metaAttributes.MaxSpeed)
                .Map(a => (float)a.AsDouble())
                .GetOrElse(forwardMaxSpeed);
            reverseMaxAcceleration = description
                .GetActualValue(level, perkLevels, metaAttributes.ReverseMaxAcceleration)
                .Map(a => (float)a.AsDouble())
                .GetOrElse(reverseMaxAcceleration);
            reverseMaxSpeed = description.GetActualValue(level, perkLevels, metaAttributes.ReverseMaxSpeed)
                .Map(a => (float)a.AsDouble())
                .GetOrElse(reverseMaxSpeed);
            sideMaxAcceleration = description.GetActualValue(level, perkLevels, metaAttributes.SideMaxAcceleration)
                .Map(a => (float)a.AsDouble())
                .GetOrElse(sideMaxAcceleration);
            sideMaxSpeed = description.GetActualValue(level, perkLevels, metaAttributes.SideMaxSpeed)
                .Map(a => (float)a.AsDouble())
                .GetOrElse(sideMaxSpeed);
        }

        /// <summary>
        /// Registers this component under the Walk kind. DetachFromEntity removes the same kind.
        /// </summary>
        public void EmbedToEntity(Contexts contexts, ClientEntity entity)
        {
            PhysicsMoveBehaviourCollectionComponentCompanion.DefinePhysicsBehaviour(entity,
                PhysicsMoveBehaviourKind.Walk, this);
        }

        public void DetachFromEntity(ClientEntity entity)
        {
            PhysicsMoveBehaviourCollectionComponentCompanion.RemovePhysicsBehaviourDefinition(entity,
                PhysicsMoveBehaviourKind.Walk);
        }

        public void Execute(Contexts contexts, ClientEntity entity, InputComponent input, float deltaTime)
        {
            // A squared magnitude below 0.1, about 0.316 in length, counts as no input. The
            // character then brakes instead of steering.
            if (input.MoveDirection.sqrMagnitude < 0.1f)
            {
                _deltaTurnAngle = 0;

                UpdateBrakes(entity, deltaTime);
            }
            else
            {
                var viewAngle = GetViewAngle(entity);
                var targetMoveDirection = GetMoveDirection(input, viewAngle);

                var moveRestrictions = GetMoveRestrictions(targetMoveDirection);

                UpdateVelocityAndAcceleration(entity, targetMoveDirection, moveRestrictions);
                
                UpdateCharacterObstacle(entity);

                UpdateBodyOrientation(entity, deltaTime);
            }
            
            // Runs in both branches, before the body's position and rotation are copied to the
            // entity.
            GroundCheckUtils.UpdateEdgeFall(entity, deltaTime);

            // Position and rotation come from body, while Rotate turns this component's own
            // transform.
            entity.ReplacePosition(body.transform.position);
            entity.ReplaceBodyRotation(body.transform.rotation);
        }

        private void UpdateCharacterObstacle(ClientEntity entity)
        {
            // When no character scan is available this tick, the stop check is skipped.
            if (!CharacterUtils.RequestScanCharacters(entity, _hitScansService, out var handle))
                return;

            CharacterUtils.TryStopCharacterOnOther(entity, handle, gameObject);
        }

        /// <summary>
        /// The lateral speed is kept but instantly redirected onto the target direction, and the
        /// vertical velocity is left as it is. Any gain in speed comes only through the
        /// acceleration component.
        /// </summary>
        private static void UpdateVelocityAndAcceleration(ClientEntity entity,
            Vector3 targetMoveDirection,
            (float acceleration, float maxSpeed, AnimationCurve curve) moveRestrictions)
        {
            var currentVelocity = entity.hasVelocity ? entity.velocity.value : Vector3.zero;

            var velocityLateral = new Vector3(currentVelocity.x, 0, currentVelocity.z);
            var speedLateral = velocityLateral.magnitude;

            var maxSpeedLateral = moveRestrictions.maxSpeed;

            // The curve is sampled with the full velocity clamped to maxSpeed, so vertical speed
            // counts too. Example: maxSpeed 10 and speed 5 give time 0.5, where the default curve
            // returns 0.5 × acceleration.
            var acceleration =
                GetAcceleration(Vector3.ClampMagnitude(currentVelocity, maxSpeedLateral).magnitude,
                    moveRestrictions);

            velocityLateral = targetMoveDirection.normalized * speedLateral;
            entity.ReplaceVelocity(new Vector3(velocityLateral.x, currentVelocity.y, velocityLateral.z));
            entity.ReplaceAcceleration(targetMoveDirection * acceleration);
            entity.ReplaceMaxLateralSpeed(maxSpeedLateral);
        }

        private void UpdateBrakes(ClientEntity entity, float deltaTime)
        {
            // Without velocity there is nothing to brake, and any leftover acceleration is removed
            // as well.
            if (!entity.hasVelocity)
            {
                if (entity.hasAcceleration)
                    entity.RemoveAcceleration();

                return;
            }

            var velocity = entity.velocity.value;
            var velocityLateral = new Vector3(velocity.x, 0, velocity.z);

            // Чекаем, не остановится ли персонаж после торможения. Если не остановится, то просто уменьшаем скорость.
            // если остановится, то убираем компоненты торможения и скорости чтобы персонаж остался на месте
            var afterBrakeVelocityLateral = velocityLateral + -velocityLateral * brakeForce * deltaTime;
            // Example with brakeForce 10 and deltaTime 0.05: the result is v·0.5 in the same
            // direction, so braking continues. With deltaTime 0.2 the result is -v, the dot
            // product is below 0, and motion stops outright.
            if (Vector3.Dot(velocityLateral.normalized, afterBrakeVelocityLateral.normalized) < 0)
            {
                entity.RemoveVelocity();
                if (entity.hasAcceleration)
                    entity.RemoveAcceleration();
                return;
            }

            // While braking, max lateral speed is capped at the current lateral speed.
            var maxSpeedLateral = velocityLateral.magnitude;
            entity.ReplaceAcceleration(-velocityLateral * brakeForce);
            entity.ReplaceMaxLateralSpeed(maxSpeedLateral);
        }

        private void UpdateBodyOrientation(ClientEntity entity, float deltaTime)
        {
            // Without a sight the heading is left as it is, and _deltaTurnAngle keeps its last
            // value.
            if (entity.hasSight)
            {
                var wantAngle = entity.sight.transform.eulerAngles.y;
                Rotate(wantAngle, deltaTime);                
            }
        }
        
        private void Rotate(float wantAngle, float deltaTime)
        {
            var t = transform;
            var tForward = t.forward;
            var haveAngle = Mathf.Atan2(tForward.x, tForward.z) * Mathf.Rad2Deg;

            var maxDeltaAngle = turnSpeed * deltaTime;
            // DeltaAngle gives the shortest signed difference, which is then clamped to turnSpeed
            // * deltaTime. Example: with turnSpeed 180 and deltaTime 0.02 the cap is 3.6°. Then
            // have 170 and want -170 give a difference of 20, clamped to 3.6.
            _deltaTurnAngle = Mathf.Clamp(Mathf.DeltaAngle(haveAngle, wantAngle), -maxDeltaAngle, maxDeltaAngle);

            t.Rotate(Vector3.up, _deltaTurnAngle);
        }

        /// <summary>
        /// Without a sight, input is interpreted relative to the body's yaw.
        /// </summary>
        private float GetViewAngle(ClientEntity entity)
        {
            if (!entity.hasSight)
                return body.transform.eulerAngles.y;

            return entity.sight.transform.eulerAngles.y;
        }

        private static Vector3 GetMoveDirection(InputComponent input, float viewAngle)
        {
            var viewRotate = Quaternion.Euler(0, viewAngle, 0);
            var moveDirection = input.MoveDirection;
            // Input x is sideways and y is forward. Both are mapped onto the XZ plane and rotated
            // by the view yaw.
            return (viewRotate * new Vector3(moveDirection.x, 0, moveDirection.y)).normalized;
        }

        /// <summary>
        /// Angles up to 90° blend the limits from forward toward side. Past 90° the angle is folded
        /// to 180 minus the angle and blends from reverse toward side. Example: 135° folds to 45°,
        /// giving a lerp of 0.5 and values midway between reverse and side. The side curve is used
        /// because the lerp is not below 0.5.
        /// </summary>
        private (float acceleration, float maxSpeed, AnimationCurve curve) GetMoveRestrictions(
            Vector3 targetMoveDirection)
        {
            var bodyForward = body.forward;
            var bodyMoveAngle = Vector3.Angle(targetMoveDirection, bodyForward);
            if (bodyMoveAngle > 90)
            {
                bodyMoveAngle = 180 - bodyMoveAngle;

                var reverseLerp = bodyMoveAngle / 90;
                return (Mathf.Lerp(reverseMaxAcceleration, sideMaxAcceleration, reverseLerp),
                    Mathf.Lerp(reverseMaxSpeed, sideMaxSpeed, reverseLerp),
                    reverseLerp < 0.5 ? reverseAccelerationCurve : sideAccelerationCurve);
            }
            else
            {
                var forwardLerp = bodyMoveAngle / 90;
                return (Mathf.Lerp(forwardMaxAcceleration, sideMaxAcceleration, forwardLerp),
                    Mathf.Lerp(forwardMaxSpeed, sideMaxSpeed, forwardLerp),
                    forwardLerp < 0.5 ? forwardAccelerationCurve : sideAccelerationCurve);
            }
        }

        private static float GetAcceleration(float speed,
            (float acceleration, float maxSpeed, AnimationCurve curve) moveRestrictions)
        {
            var (acceleration, maxSpeed, curveAccelerationCurve) = moveRestrictions;
            // Without a curve, the acceleration is 0.
            if (curveAccelerationCurve == null)
                return 0;

            var evaluateTime = speed / maxSpeed;
            if (evaluateTime < 0) evaluateTime = 0;
            else if (evaluateTime > 1) evaluateTime = 1;
            return curveAccelerationCurve.Evaluate(evaluateTime) * acceleration;
        }

        public float GetDeltaTurnAngle()
        {
            return _deltaTurnAngle;
        }

        /// <summary>
        /// AI movement reads only the forward limits and the turn speed.
        /// </summary>
        public float AiMoveSpeed => forwardMaxSpeed;
        public float AiMoveAcceleration => forwardMaxAcceleration;
        public float AiTurnSpeed => turnSpeed;
    }
}
