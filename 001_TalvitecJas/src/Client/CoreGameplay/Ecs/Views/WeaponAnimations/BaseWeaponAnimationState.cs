/*
 * Drives one state of a weapon's animation state machine, and acts as the base that concrete
 * states override. Each state is keyed by its WeaponAnimationStateType and holds, by type, the
 * states it may move to. A switch runs the current state's OnStateEnd and then hands the target to
 * the shared IWeaponAnimationStateMachine through SetCurrent. Subclasses run their logic in
 * OnStateBegin, Update and OnStateEnd, and pick transitions with the shooting, reloading and
 * pre-warm checks. The clip round count is recorded when a state begins and again on every
 * IsShooting call.
 */
using System.Collections.Generic;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon;
using UnityEngine;

namespace Talvitec.Jas.Client.CoreGameplay.Ecs.Views.WeaponAnimations
{
    public class BaseWeaponAnimationState
    {
        private readonly WeaponAnimationStateType _weaponAnimationStateType;
        private readonly IWeaponAnimationStateMachine _weaponAnimationStateMachine;
        private readonly Dictionary<WeaponAnimationStateType, BaseWeaponAnimationState> _transitionStates = new();
        
        protected readonly ClientEntity Weapon;
        protected readonly Animation Animation;
        
        private uint _lastWeaponRounds;

        protected BaseWeaponAnimationState(WeaponAnimationStateType weaponAnimationStateType, IWeaponAnimationStateMachine weaponAnimationStateMachine, ClientEntity weapon, Animation animation)
        {
            _weaponAnimationStateType = weaponAnimationStateType;
            _weaponAnimationStateMachine = weaponAnimationStateMachine;
            
            Weapon = weapon;
            Animation = animation;
        }

        public void AddTransitionState(BaseWeaponAnimationState state)
        {
            // A duplicate type is ignored, so the first state added for a type stays linked.
            if (_transitionStates.ContainsKey(state._weaponAnimationStateType))
            {
                return;
            }
            
            _transitionStates.Add(state._weaponAnimationStateType, state);
        }

        protected void ChangeStateTo(WeaponAnimationStateType stateType)
        {
            OnStateEnd();
            // OnStateEnd runs before the lookup, so the outgoing state always finishes, whichever
            // state follows.
            if (_transitionStates.TryGetValue(stateType, out var state))
            {
                state.SetCurrent();
            } else
            {
                // An unknown target falls back to Idle; if no Idle state was added, this indexer
                // throws KeyNotFoundException.
                _transitionStates[WeaponAnimationStateType.Idle].SetCurrent();
            }
        }

        private void SetCurrent()
        {
            _weaponAnimationStateMachine.SetState(this);
        }

        public virtual void OnStateBegin()
        {
            // With no clip the baseline keeps its earlier value.
            if (!Weapon.hasWeaponClip) return;
            _lastWeaponRounds = Weapon.weaponClip.rounds;
        }

        public virtual void Update(float deltaTime)
        {
        }

        public virtual void OnStateEnd()
        {
        }

        protected virtual bool IsShooting()
        {
            // A weapon without a clip counts as 0 rounds, so it reads as a drop only when the
            // earlier baseline was above 0.
            var nowWeaponRounds = Weapon.hasWeaponClip ? Weapon.weaponClip.rounds : 0;
            var isAmmoCountDecreased = nowWeaponRounds < _lastWeaponRounds;
            // The baseline is updated on every call, so a second call in the same frame sees no
            // drop. For example, rounds going 30 then 29 report a shot once, and the next call at
            // 29 does not.
            _lastWeaponRounds = nowWeaponRounds;
            // A shot needs the weapon to be firing and the round count to drop. During a reload it
            // also needs the balance to allow shooting while reloading.
            return WeaponUtils.IsShooting(Weapon) & isAmmoCountDecreased && (!Weapon.isWeaponClipReloading || Weapon.weaponBalance.reloadAllowsShoot);
        }

        protected bool IsReloading()
        {
            // This is the other side of the reload condition in IsShooting: a reload counts only
            // when it blocks shooting.
            return Weapon.isWeaponClipReloading && !Weapon.weaponBalance.reloadAllowsShoot;
        }

        protected bool IsPreWarm()
        {
            return Weapon.hasShotDelay;
        }
    }
}
