/*
 * Steers a character in free fall by turning stick input into a horizontal acceleration and speed
 * cap on the ECS entity each frame, and by optionally turning the body toward the input. Prepare
 * replaces the inspector defaults for forward, reverse and side speed and for turn speed with
 * values from the character config at the character's level and perk levels. Any value the config
 * lacks keeps its default. EmbedToEntity caches the transform and registers this object as the
 * entity's FreeFall physics behaviour, so it must run before Execute, which reaches that cached
 * transform through UpdateMoveDirection.
 */
using Talvitec.Jas.Meta.Model;
using Talvitec.Jas.Meta.Model.Characters;
using Talvitec.Jas.Meta.Model.Config;
using Talvitec.Jas.Meta.Model.Upgrades;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Components;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Meta;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Views;
using Talvitec.Jas.Shared.Logging;
using Talvitec.Meta.Engine.Core.Engine.Model;
using System.Collections.Generic;
using UnityEngine;

namespace Talvitec.Jas.Client.CoreGameplay.Ecs.Views
{
    public sealed class FreeFallController : MonoBehaviour, IViewControllerPart, IPhysicsMoveBehaviour, IMetaDataSlave
    {
        private static readonly ILog Log = LogManager.CreateLog<FreeFallController>();

        /// <summary>
        /// Constructor order is curve, max acceleration, max speed, so forward defaults to
        /// acceleration 100 and a cap of 10; the curve falls from 1 at 0 to 0 at 1.
        /// </summary>
        [Header("Free fall")] public SpeedSettings freeFallForwardSpeed = new SpeedSettings(new AnimationCurve(new Keyframe(0f, 1f), new Keyframe(1f, 0f)), 100f, 10f);
        public SpeedSettings freeFallReverseSpeed = new SpeedSettings(new AnimationCurve(new Keyframe(0f, 1f), new Keyframe(1f, 0f)), 50f, 5f);
        public SpeedSettings freeFallSideSpeed = new SpeedSettings(new AnimationCurve(new Keyframe(0f, 1f), new Keyframe(1f, 0f)), 75f, 7f);

        /// <summary>
        /// Degrees per second for body turning; zero or negative turns turning off entirely.
        /// </summary>
        public float turnSpeed;

        [Header("Immunity")] public PhysicsImmunityKind immunity;

        public PhysicsImmunityKind Immunity => immunity;

        private Transform _myTransform;

        public void Prepare(JasGameConfig config, BlueprintId sourceId, ClientEntity entity)
        {
            // Entities without a character component keep all inspector defaults.
            if (!entity.hasCharacter)
            {
                return;
            }

            var characterComponent = entity.character;
            var level = characterComponent.level;
            var perksLevels = characterComponent.perksLevels;
            // When the character is missing from config, the warning is logged and every default,
            // including turnSpeed, stays untouched.
            if (!config.Characters.TryGetValue(sourceId, out var description))
            {
                Log.Warn($"Character definitions not found. Defaults were used (character_id={sourceId.Value})");
                return;
            }

            var characterKeys = MetaPredefinedAttributes.Character;

            SetActualSpeedSettings(ref freeFallForwardSpeed, description, level, perksLevels, 
                characterKeys.FreeFallForwardMaxAcceleration, characterKeys.FreeFallForwardMaxSpeed);
            
            SetActualSpeedSettings(ref freeFallReverseSpeed, description, level, perksLevels, 
                characterKeys.FreeFallReverseMaxAcceleration, characterKeys.FreeFallReverseMaxSpeed);
            
            SetActualSpeedSettings(ref freeFallSideSpeed, description, level, perksLevels, 
                characterKeys.FreeFallSideMaxAcceleration, characterKeys.FreeFallSideMaxSpeed);

            turnSpeed = (float) description.GetActualValue(level, perksLevels, characterKeys.FreeFallTurnSpeed).Map(a => a.AsDouble()).GetOrElse(turnSpeed);
        }

        private void SetActualSpeedSettings(ref SpeedSettings speedSettings, CharacterDescription characterDescription, int level, IReadOnlyDictionary<int, int> perksLevels, 
            BundleKey maxAccelerationKey, BundleKey maxSpeedKey)
        {
            // Each value falls back to the current setting when the config has none, so a partial
            // config only overrides the keys it defines; the curve is always kept.
            var maxAcceleration = characterDescription.GetActualValue(level, perksLevels, maxAccelerationKey).Map(a => (float) a.AsDouble()).GetOrElse(speedSettings.maxAcceleration);
            var maxSpeed = characterDescription.GetActualValue(level, perksLevels, maxSpeedKey).Map(a => (float) a.AsDouble()).GetOrElse(speedSettings.maxSpeed);
                
            speedSettings = new SpeedSettings(speedSettings.accelerationCurve, maxAcceleration, maxSpeed);
        }

        public void EmbedToEntity(Contexts contexts, ClientEntity entity)
        {
            _myTransform = transform;
            entity.DefinePhysicsBehaviour(PhysicsMoveBehaviourKind.FreeFall, this);
        }

        public void DetachFromEntity(ClientEntity entity) => entity.RemovePhysicsBehaviourDefinition(PhysicsMoveBehaviourKind.FreeFall);

        public void Execute(Contexts contexts, ClientEntity entity, InputComponent input, float deltaTime)
        {
            var moveDirection = input.MoveDirection;
            // A squared magnitude under 0.01 means stick length under 0.1; the acceleration and
            // speed cap are removed so no leftover push continues after release.
            if (moveDirection.sqrMagnitude < 0.01f)
            {
                if (entity.hasAcceleration)
                {
                    entity.RemoveAcceleration();
                }

                if (entity.hasMaxLateralSpeed)
                {
                    entity.RemoveMaxLateralSpeed();
                }

                return;
            }

            Vector3 forwardDirection;
            // Forward comes from the tower if present, then body rotation, then the raw direction
            // component, and is flattened so pitch never tilts horizontal motion.
            if (entity.hasTower)
            {
                forwardDirection = entity.tower.transform.forward;
            }
            else if (entity.hasBodyRotation)
            {
                forwardDirection = entity.bodyRotation.value * Vector3.forward;
            }
            else
            {
                forwardDirection = entity.direction.value;
            }
            forwardDirection = new Vector3(forwardDirection.x, 0, forwardDirection.z).normalized;

            // SignedAngle is counterclockwise-positive, and rotating about Vector3.down flips the
            // sign: stick (1,0) gives -90°, which turns forward (0,0,1) into (1,0,0), to the
            // right.
            var inputAngle = Vector2.SignedAngle(Vector2.up, moveDirection);
            var globalMoveDirection = Quaternion.AngleAxis(inputAngle, Vector3.down) * forwardDirection;
            var chosenSpeedSettings = PhysicsUtils.ChooseSpeedSettings(moveDirection, forwardDirection, globalMoveDirection, freeFallForwardSpeed, freeFallReverseSpeed, freeFallSideSpeed);

            // Calculate the current velocity and acceleration
            var currentVelocity = entity.hasVelocity ? entity.velocity.value : Vector3.zero;
            var flatVelocity = new Vector3(currentVelocity.x, 0, currentVelocity.z);
            // Projection magnitude is unsigned, so it is negated when velocity points more than
            // 90° away from the target direction; moving backward then reads as negative speed for
            // GetAcceleration.
            var angleFromForward = Vector3.Angle(flatVelocity, globalMoveDirection);
            var speedAlongForward = Vector3.Project(flatVelocity, globalMoveDirection).magnitude;

            if (angleFromForward > 90f)
            {
                speedAlongForward *= -1;
            }

            var acceleration = PhysicsUtils.GetAcceleration(chosenSpeedSettings, speedAlongForward);
            entity.ReplaceAcceleration(globalMoveDirection.normalized * acceleration);
            entity.ReplaceMaxLateralSpeed(chosenSpeedSettings.maxSpeed);

            // Runs after acceleration is set; the body rotation it writes feeds the next frame's
            // forward direction when there is no tower.
            UpdateMoveDirection(entity, input, deltaTime);
        }

        private void UpdateMoveDirection(ClientEntity entity, InputComponent input, float dt)
        {
            if (turnSpeed <= 0)
            {
                return;
            }
            if (!entity.hasSight)
            {
                var id = entity.hasEntityIdentity ? entity.entityIdentity.value.Value : 0u;
                Log.Error($"FreeFall entity ({id}) without sight");
                return;
            }

            var inputMoveDirection = new Vector3(input.MoveDirection.x, 0, input.MoveDirection.y);
            // Stricter than Execute's threshold: stick lengths between about 0.1 and 0.32
            // accelerate the entity but never turn it.
            if (inputMoveDirection.sqrMagnitude < 0.1f)
            {
                return;
            }

            var sightYaw = entity.sight.transform.eulerAngles.y;
            var transformForward = _myTransform.forward;
            float currentAngle = Mathf.Atan2(transformForward.x, transformForward.z) * Mathf.Rad2Deg;
            // Input heading is taken relative to the sight's yaw, so the body turns toward where
            // the stick points on screen rather than in world space.
            float targetAngle = Mathf.Atan2(inputMoveDirection.x, inputMoveDirection.z) * Mathf.Rad2Deg + sightYaw;
            var rotationDelta = dt * turnSpeed;

            var deltaAngle = Mathf.DeltaAngle(currentAngle, targetAngle);
            // DeltaAngle gives the shortest signed difference; with turnSpeed 180 and dt 0.02 the
            // step is capped at 3.6°, so a 90° target takes 25 frames.
            var clampedDeltaAngle = Mathf.Clamp(deltaAngle, -rotationDelta, rotationDelta);
            _myTransform.Rotate(Vector3.up, clampedDeltaAngle);

            entity.ReplaceBodyRotation(_myTransform.rotation);
        }
    }
}
