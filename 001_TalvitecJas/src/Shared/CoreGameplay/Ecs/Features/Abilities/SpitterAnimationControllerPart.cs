/*
 * Drives one float parameter on a Unity Animator from the cooldown state of a weapon's activation
 * ability, easing it toward 0 while that ability is on cooldown and toward 1 otherwise.
 * EmbedToEntity caches the parameter hash and registers this object as a process handler on a new
 * client entity, and DetachFromEntity removes that process again. Handle is the per-tick work done
 * through that process. It first resolves the ability lazily, retrying each tick until both the
 * client-side ability and its server entity exist. Only then does it start moving the animator
 * value.
 */
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Cooldowns;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Processes;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Views;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities
{
    public class SpitterAnimationControllerPart : MonoBehaviour, IViewControllerPart, IProcessHandler
    {
        /// <summary>
        /// Animator parameter name; it is hashed once in EmbedToEntity, so changing it afterwards
        /// has no effect.
        /// </summary>
        public string animationParam;
        public Animator animator;
        /// <summary>
        /// Units per second that _currentValue may move. At 2, a full swing from 0 to 1 takes 0.5
        /// s.
        /// </summary>
        public float speed = 2.0f;

        /// <summary>
        /// Slot number passed to WeaponUtils.GetWeaponActivationAbility to pick which weapon's
        /// activation ability is watched.
        /// </summary>
        public int weaponAbilitySlot = 1;

        private Contexts _contexts;
        private ClientEntity _clientEntity;
        private static readonly Symbol ProcessName = Symbol.ValueOf("Process.SpitterAnimationControllerPart");
        private ClientEntity _processEntity;
        private int _animationParamId;

        private ServerEntity _abilityServerEntity;
        /// <summary>
        /// Set only when both the client ability and its server counterpart were found; until then
        /// Handle keeps retrying InitWeaponAbility.
        /// </summary>
        private bool _init;

        /// <summary>
        /// Last value written to the animator, carried between ticks so MoveTowards can ease from
        /// it.
        /// </summary>
        private float _currentValue;

        public void EmbedToEntity(Contexts contexts, ClientEntity entity)
        {
            _contexts = contexts;
            _clientEntity = entity;

            _animationParamId = Animator.StringToHash(animationParam);

            // A separate client entity carries the process, so removing it in DetachFromEntity
            // does not touch the view's own entity.
            _processEntity = _contexts.client.CreateEntity();
            _processEntity.AddProcess(ProcessName, this);
        }

        public void DetachFromEntity(ClientEntity entity)
        {
            _clientEntity = null;
            _processEntity?.RemoveProcess();
        }

        private void InitWeaponAbility()
        {
            var abilityEntity = WeaponUtils.GetWeaponActivationAbility(_contexts.client, _clientEntity.entityIdentity.value, weaponAbilitySlot);
            
            if (abilityEntity == null)
            {
                return;
            }

            // Cooldown state is read from the server context, so the client entity's identity is
            // used to find the matching server entity.
            _abilityServerEntity = _contexts.server.GetEntityWithEntityIdentity(abilityEntity.entityIdentity.value);

            if(_abilityServerEntity == null)
            {
                return;
            }
            
            _init = true;
        }

        public ProcessState Handle(Contexts contexts, IEntity process, float deltaTime)
        {
            // Before the ability exists this returns Continue without touching the animator, so
            // the parameter keeps its initial value.
            if (!_init)
            {
                InitWeaponAbility();
                if (!_init)
                {
                    return ProcessState.Continue;
                }
            }
            var value = _abilityServerEntity.IsRestrictedWithCooldown() ? 0f : 1f;
            
            // The step per tick is capped at deltaTime * speed. For example, with deltaTime 0.1
            // and speed 2, a value of 0.3 moves to 0.5 when the target is 1.
            _currentValue = Mathf.MoveTowards(_currentValue, value, deltaTime * speed);
            
            animator.SetFloat(_animationParamId, _currentValue);
            
            return ProcessState.Continue;
        }
    }
}
