/*
 * Plays the weapon's idle clip on a loop and leaves the idle state once firing or reloading is
 * detected. The constructor registers the clip with the shared Animation component. Each Update
 * checks shooting, and optionally pre-warm, before reloading.
 */
using UnityEngine;

namespace Talvitec.Jas.Client.CoreGameplay.Ecs.Views.WeaponAnimations
{
    public class IdleWeaponAnimationState : BaseWeaponAnimationState
    {
        private readonly bool _hasIdle;
        private readonly string _idleAnimationClipName;
        private readonly bool _playBeginOnPreWarm;

        public IdleWeaponAnimationState(IWeaponAnimationStateMachine weaponAnimationStateMachine, ClientEntity weapon, Animation animation, AnimationClip idleAnimationClip, bool playBeginOnPreWarm)
            : base(WeaponAnimationStateType.Idle, weaponAnimationStateMachine, weapon, animation)
        {
            _playBeginOnPreWarm = playBeginOnPreWarm;
            // With no clip the state plays nothing, but Update still makes transitions.
            if (idleAnimationClip == null)
            {
                return;
            }

            _hasIdle = true;
            _idleAnimationClipName = idleAnimationClip.name;
            // The clip is added only if no clip of that name is registered, so weapons or states
            // that share the component don't add it twice.
            if (Animation[_idleAnimationClipName] == null)
            {
                Animation.AddClip(idleAnimationClip, _idleAnimationClipName);
            }
        }

        public override void OnStateBegin()
        {
            base.OnStateBegin();
            if (!_hasIdle)
            {
                return;
            }

            // The wrap mode is set on every entry, so the clip loops even if another state changed
            // it.
            Animation[_idleAnimationClipName].wrapMode = WrapMode.Loop;
            Animation.Play(_idleAnimationClipName);
        }
        
        public override void Update(float deltaTime)
        {
            // Shooting is tested first, so a shot fired during a reload that allows shooting goes
            // to Shooting. IsShooting also updates the round baseline on every frame it runs.
            if (IsShooting() || (_playBeginOnPreWarm && IsPreWarm()))
            {
                ChangeStateTo(WeaponAnimationStateType.Shooting);
            } else if (IsReloading())
            {
                ChangeStateTo(WeaponAnimationStateType.Reloading);
            }
        }
    }
}
