/*
 * Runs each physics tick while a character is in the Jump move behaviour. It advances the time
 * spent in the jump and ends the jump on ground contact once a minimum time has passed. Otherwise
 * it lets the Walk behaviour move the character first, then overrides gravity and the lateral
 * speed cap using the ability's jump state.
 */
using Entitas;
using Talvitec.Jas.Meta.Model.Config;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Components;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Meta;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics;
using Talvitec.Meta.Engine.Core.Commons;
using Talvitec.Meta.Engine.Core.Engine.Model;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Jump
{
    public class JumpAbilityMoveBehaviour: IPhysicsMoveBehaviour, IMetaDataSlave
    {
        private readonly ClientEntity _ability;

        public JumpAbilityMoveBehaviour(ClientEntity ability)
        {
            _ability = ability;
        }

        public PhysicsImmunityKind Immunity => PhysicsImmunityKind.Speed;
        
        public bool SnapToGround => false;
        
        public void Prepare(JasGameConfig config, BlueprintId sourceId, ClientEntity entity)
        {
        }

        /// <summary>
        /// Needs the ability's jump state, which Use writes before switching to Jump.
        /// </summary>
        public void Execute(Contexts contexts, ClientEntity entity, InputComponent input, float deltaTime)
        {
            var settings = ((IJumpAbilityDescription)_ability.abilityDescription.Value).JumpSettings;
            var jumpState = _ability.jumpAbilityState;
            var timeInJump = jumpState.timeInJump + deltaTime;

            // остановка всей псевдопараболической механики в конце полета
            if (timeInJump >= settings.JumpGroundCheckDelay && entity.hasGrounded)
            {
                // The JumpGroundCheckDelay wait stops a character that is still grounded at
                // takeoff from landing at once. Removing the state lets IsAbilityCanBeUsed allow
                // jumps again.
                _ability.RemoveJumpAbilityState();
                entity.RemovePhysicsMoveBehaviour();
                VelocityCompanion.SetVelocity(entity, Vector3.zero);
                return;
            }
            
            // Базовый MoveBehaviour всегда исполняется первым
            if (entity.physicsMoveBehaviourCollection.behaviours.TryGetValue(
                PhysicsMoveBehaviourKind.Walk,
                out var moveBehaviour))
            {
                moveBehaviour.Execute(contexts, entity, input, deltaTime);
            }
            
            float yVelocity = entity.hasVelocity ? entity.velocity.value.y : 0f;
            // Falling scales gravity. With jump gravity 20 and FallGravityMul 2, gravity is 40
            // while y velocity is negative and 20 while rising.
            float gravity = jumpState.gravity * (yVelocity < 0 ? jumpState.fallGravityMul : 1);

            // Only timeInJump changes; the other fields are written back unchanged.
            _ability.ReplaceJumpAbilityState(jumpState.isCanJumpAgain, jumpState.gravity, jumpState.jumpSpeed, timeInJump, jumpState.fallGravityMul);
            entity.ReplaceGravity(gravity);
            entity.ReplaceMaxLateralSpeed(jumpState.jumpSpeed);
        }
    }
}
