/*
 * Implements the jump ability as a shared, stateless singleton. Use is allowed when no jump state
 * exists, or when the state allows one more jump. When embedded, it registers
 * JumpAbilityMoveBehaviour under the Jump kind. On Use it picks a horizontal direction from the
 * settings and turns it into a destination at the source height. It then derives the launch
 * velocity and gravity, stores them in the ability's jump state, and switches the character's move
 * behaviour to Jump; from then on the move behaviour carries the flight.
 */
using System;
using Talvitec.Jas.Meta.Model.Config;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Components;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Trajectories;
using Talvitec.Jas.Shared.Exceptions;
using Talvitec.Jas.Shared.Utils;
using Talvitec.Meta.Engine.Core.Commons;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Jump
{
    public sealed class JumpAbilityBehavior : IAbilityBehaviour, IAbilityUseOnClientCallback
    {
        public static readonly JumpAbilityBehavior Instance = new JumpAbilityBehavior();

        private JumpAbilityBehavior()
        {
        }

        /// <summary>
        /// With no jump state any use is allowed; otherwise the stored isCanJumpAgain decides.
        /// </summary>
        public bool IsAbilityCanBeUsed(Contexts contexts, ClientEntity character, ClientEntity ability)
        {
            if (!ability.hasJumpAbilityState)
            {
                return true;
            }

            return ability.jumpAbilityState.isCanJumpAgain;
        }
        
        public void EmbedToCharacter(JasGameConfig gameConfig, Contexts contexts, ClientEntity character, ClientEntity ability)
        {
            PhysicsMoveBehaviourCollectionComponentCompanion.DefinePhysicsBehaviour(character, PhysicsMoveBehaviourKind.Jump, new JumpAbilityMoveBehaviour(ability));
        }

        public Maybe<Type> EnrichActivationParameters(Contexts contexts, ClientEntity character, ClientEntity ability)
        {
            return Maybe<Type>.None;
        }

        public void Use(Contexts contexts, ClientEntity character, ClientEntity ability)
        {
            // True only for a jump started on the ground with no jump state present. Trace: a
            // grounded first jump stores true; an air jump finds the state and stores false, so a
            // third jump is rejected until landing removes the state.
            var isCanJumpAgain = !ability.hasJumpAbilityState && character.hasGrounded;

            // The ability description must implement IJumpAbilityDescription; otherwise the cast
            // throws.
            IJumpAbilitySettings settings = ((IJumpAbilityDescription)ability.abilityDescription.Value).JumpSettings;
            Vector3 jumpDirection = GetJumpDirection(contexts, character, settings);
            float jumpDistance = GetJumpDistance(jumpDirection, settings);

            Vector3 jumpSourcePosition = character.position.value;
            Vector3 jumpDestinationPosition = GetJumpDestinationPosition(jumpSourcePosition, jumpDirection, jumpDistance);

            // Absolute apex height: a source y of 3 with JumpHeight 2 gives 5.
            float jumpHeight = jumpSourcePosition.y + settings.JumpHeight;
            float lateralSpeed = settings.JumpLateralSpeed;
            float fallGravityMul = settings.FallGravityMul;

            //расчитывает вектор скорости и вектор гравитации, обязательно используя lateralSpeed и специфическую высоту
            ParabolicTrajectoryUtils.CalcVelocityAndGravity_OldAndNotExactlyCorrect(
                jumpSourcePosition, 
                jumpDestinationPosition, 
                lateralSpeed, // располагается в горизонтальной плоскости
                jumpHeight, // располагается в вертикальной плоскости
                out Vector3 jumpSpeed, 
                out var jumpGravity);

            //обновляем компонент способности
            ability.ReplaceJumpAbilityState(isCanJumpAgain, jumpGravity, lateralSpeed, 0, fallGravityMul);
            
            //дополняем сущность игрока действующими компонентами для расчета и свойстами прыжка
            character.ReplaceVelocity(jumpSpeed);

            //учат игрока лететь по параболе
            character.ReplacePhysicsMoveBehaviour(PhysicsMoveBehaviourKind.Jump);
        }

        private static Vector3 GetJumpDirection(Contexts contexts, ClientEntity character, IJumpAbilitySettings settings)
        {
            switch (settings.Direction)
            {
                // Velocity and Stick return zero when their component is missing. GetJumpDistance
                // turns that into a vertical jump in place.
                case JumpDirection.Velocity:
                    if (!character.hasVelocity)
                    {
                        return Vector3.zero;
                    }

                    return character.velocity.value;
                case JumpDirection.Body:
                    return character.bodyRotation.value * Vector3.forward;
                case JumpDirection.Tower:
                    return character.towerRotation.value * Vector3.forward;
                case JumpDirection.Stick:
                    if (!character.hasInput)
                    {
                        return Vector3.zero;
                    }

                    var input = character.input.MoveDirection;
                    var stickDirection = new Vector3(input.x, 0, input.y);
                    // Stick x and y become x and z, and the camera then rotates them, so pushing
                    // the stick up means the camera's forward. The destination step later drops
                    // any vertical part caused by the camera's tilt.
                    return contexts.client.cameraEntity.camera.Camera.Camera.transform.TransformDirection(stickDirection);
                default:
                    // Any other enum value is treated as a configuration error.
                    throw new JasException($"Unexpected jump direction: {settings.Direction}");
            }
        }

        private static float GetJumpDistance(Vector3 direction, IJumpAbilitySettings settings)
        {
            const float epsilon = 0.01f;

            // A sqrMagnitude below 0.01 means a length under 0.1.
            if (direction.sqrMagnitude < epsilon)
            {
                return 0;
            }

            return settings.JumpDistance;
        }

        private static Vector3 GetJumpDestinationPosition(Vector3 jumpSourcePosition, Vector3 jumpDirection, float jumpDistance)
        {
            const float epsilon = 0.01f;
            if (jumpDistance < epsilon)
            {
                return jumpSourcePosition;
            }

            // Only the horizontal part of the direction counts. Example: source (0,1,0), direction
            // (0,5,1) and distance 4 give (0,1,4). A purely vertical direction flattens to zero,
            // so the jump lands back at the source.
            Vector3 normalDirection = jumpDirection != Vector3.zero ? new Vector3(jumpDirection.x, 0, jumpDirection.z).normalized : Vector3.zero;
            
            Vector3 result = jumpSourcePosition + normalDirection * jumpDistance;
            // точка назначения на высоте исходной позиции
            result = new Vector3(result.x, jumpSourcePosition.y, result.z);

            return result;
        }
    }
}
