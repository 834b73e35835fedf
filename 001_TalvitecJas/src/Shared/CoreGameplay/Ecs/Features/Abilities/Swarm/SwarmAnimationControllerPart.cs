/*
 * Drives an Animator bool and a layer weight from whether the weapon tied to an ability slot is
 * firing. EmbedToEntity hashes the parameter name, resolves the layer index and registers this
 * part as a process handler on a new client entity, so Handle runs each update. DetachFromEntity
 * removes that process. Handle keeps retrying until it finds the weapon and its activation
 * ability. After that, each update sets the bool and eases the layer weight toward 1 while firing,
 * or toward 0 otherwise.
 */
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Processes;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Views;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Swarm
{
    public class SwarmAnimationControllerPart : MonoBehaviour, IViewControllerPart, IProcessHandler
    {
        private static readonly Symbol ProcessName = Symbol.ValueOf("Process.SwarmAnimationControllerPart");

        /// <summary>
        /// Ability slot passed to WeaponUtils to find the weapon this part watches.
        /// </summary>
        public int weaponAbilitySlot = 1;

        public string layerName;
        public string animationParam;
        public Animator animator;

        private Contexts _contexts;
        private ClientEntity _clientEntity;
        private ClientEntity _processEntity;
        private int _animationParamId;
        private int _layerIndex;
        private ClientEntity _weaponEntity;
        /// <summary>
        /// Set only once both the weapon and its activation ability are found; until then Handle
        /// does nothing but retry.
        /// </summary>
        private bool _init;
        private float _currentLayerWeight;

        public void EmbedToEntity(Contexts contexts, ClientEntity entity)
        {
            _contexts = contexts;
            _clientEntity = entity;

            _animationParamId = Animator.StringToHash(animationParam);
            _layerIndex = animator.GetLayerIndex(layerName);

            // Process as base part. Start almost immediately.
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
            _weaponEntity = WeaponUtils.GetWeaponActivatedByAbility(_contexts.client, _clientEntity.entityIdentity.value, weaponAbilitySlot);
            if (_weaponEntity == null)
            {
                // Identity factory works for all cards, but in some cases the weapon ability does not included into the card. init it later.
                return;
            }

            var activationAbility = WeaponUtils.GetWeaponActivationAbility(_contexts.client, _clientEntity.entityIdentity.value, weaponAbilitySlot);
            if (activationAbility == null)
            {
                // Ability not part of model. For example, it is recharge ability, provided to character by weapon.
                return;
            }

            _init = true;
        }

        public ProcessState Handle(Contexts contexts, IEntity process, float deltaTime)
        {
            if (!_init)
            {
                InitWeaponAbility();
                if (!_init)
                {
                    return ProcessState.Continue;
                }
            }

            var isShooting = IsShooting(_weaponEntity);
            animator.SetBool(_animationParamId, isShooting);

            var targetWeight = isShooting ? 1.0f : 0.0f;
            // MoveTowards with deltaTime as the step changes the weight by at most one per second,
            // so a full fade takes one second; at deltaTime 0.02 a weight of 0 becomes 0.02.
            _currentLayerWeight = Mathf.MoveTowards(_currentLayerWeight, targetWeight, deltaTime);
            animator.SetLayerWeight(_layerIndex, _currentLayerWeight);

            return ProcessState.Continue;
        }

        private static bool IsShooting(ClientEntity weapon)
        {
            // Firing counts only while the weapon has a clip, the clip holds at least one round,
            // and it is not reloading.
            return WeaponUtils.IsShooting(weapon)
                && weapon.hasWeaponClip && weapon.weaponClip.rounds > 0 && !weapon.isWeaponClipReloading;
        }
    }
}
