/*
 * Reload animation state that plays the reload clip once or looping on entry. It hands over to
 * shooting whenever the weapon fires, stays while reloading, and otherwise returns to idle.
 */
using UnityEngine;

namespace Talvitec.Jas.Client.CoreGameplay.Ecs.Views.WeaponAnimations
{
    public class ReloadWeaponAnimationState : BaseWeaponAnimationState
    {
        private readonly AnimationClip _reloadAnimationClip;
        private readonly bool _hasIdle;
        private readonly bool _isLoop;

        public ReloadWeaponAnimationState(IWeaponAnimationStateMachine weaponAnimationStateMachine,
            ClientEntity weapon,
            Animation animation,
            AnimationClip reloadAnimationClip,
            bool isLoop)
            : base(WeaponAnimationStateType.Reloading, weaponAnimationStateMachine, weapon, animation)
        {
            // A null clip leaves _hasIdle false, so the state still runs its transitions but plays
            // nothing.
            if (reloadAnimationClip == null)
            {
                return;
            }

            _hasIdle = true;
            _isLoop = isLoop;

            if (Animation[reloadAnimationClip.name] == null)
            {
                Animation.AddClip(reloadAnimationClip, reloadAnimationClip.name);
            }

            _reloadAnimationClip = reloadAnimationClip;
        }

        public override void OnStateBegin()
        {
            if (!_hasIdle)
            {
                return;
            }

            // Loop repeats the clip until the state ends; Once plays it a single time even if
            // reloading lasts longer.
            Animation[_reloadAnimationClip.name].wrapMode = _isLoop ? WrapMode.Loop : WrapMode.Once;
            Animation.Play(_reloadAnimationClip.name);
        }

        public override void Update(float deltaTime)
        {
            // A shot takes priority over an ongoing reload.
            if (IsShooting())
            {
                ChangeStateTo(WeaponAnimationStateType.Shooting);
                return;
            }

            if (IsReloading())
            {
                return;
            }

            ChangeStateTo(WeaponAnimationStateType.Idle);
        }
    }
}
