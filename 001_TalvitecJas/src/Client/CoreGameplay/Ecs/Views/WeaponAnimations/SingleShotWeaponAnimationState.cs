/*
 * Plays one shot clip each time the shooting state is entered, starting from a random offset. When
 * syncing is on, the clip is sped up to match the current shooting rate. Update re-enters shooting
 * when another shot fires, and canBreakAnimation decides whether that may cut the clip short. Idle
 * or reloading follow only once the clip has stopped.
 */
using System;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon;
using UnityEngine;

namespace Talvitec.Jas.Client.CoreGameplay.Ecs.Views.WeaponAnimations
{
    public class SingleShotWeaponAnimationState : BaseWeaponAnimationState
    {
        private readonly string _singleShotAnimationClipName;

        private readonly float _minSpeedMultiplier;
        private readonly float _maxSpeedMultiplier;
        private readonly Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.WeaponShootingSpeedSettings _shootingSpeed;
        private readonly bool _isSyncAnimationSpeed;
        private readonly float _maxShotRandomOffset;
        private readonly bool _canBreakAnimation;

        private float _currentOffset;

        public SingleShotWeaponAnimationState(IWeaponAnimationStateMachine weaponAnimationStateMachine,
            ClientEntity weapon,
            Animation animation,
            AnimationClip singleShotAnimationClip,
            bool isSyncAnimationSpeed,
            float maxShotRandomOffset,
            bool canBreakAnimation)
            : base(WeaponAnimationStateType.Shooting, weaponAnimationStateMachine, weapon, animation)
        {
            _canBreakAnimation = canBreakAnimation;
            _maxShotRandomOffset = maxShotRandomOffset;
            _singleShotAnimationClipName = singleShotAnimationClip.name;
            _isSyncAnimationSpeed = isSyncAnimationSpeed;

            if (Animation[_singleShotAnimationClipName] == null)
            {
                Animation.AddClip(singleShotAnimationClip, _singleShotAnimationClipName);
            }

            Animation[_singleShotAnimationClipName].layer = 0;

            _shootingSpeed = Weapon.weaponBalance.shootingSpeed;

            // Without syncing, both multipliers stay 0 and are never applied.
            if (!_isSyncAnimationSpeed)
            {
                return;
            }

            // For example, a 0.2 s clip with 0.4 s and 0.1 s between shots gives 0.5x at the
            // slowest rate and 2x at the fastest.
            _minSpeedMultiplier = singleShotAnimationClip.length / _shootingSpeed.MaxTimeBetweenShots;
            _maxSpeedMultiplier = singleShotAnimationClip.length / _shootingSpeed.MinTimeBetweenShots;
        }

        public override void OnStateBegin()
        {
            base.OnStateBegin();

            if (_isSyncAnimationSpeed)
            {
                var normalizedSpeed = ShootingSpeedResolver.GetSpeedScale(Weapon, _shootingSpeed);
                Animation[_singleShotAnimationClipName].speed = Mathf.Lerp(_minSpeedMultiplier, _maxSpeedMultiplier,
                    normalizedSpeed);
            }

            // The offset is kept within one clip length; for example, 0.25 on a 0.2 s clip becomes
            // 0.05.
            _currentOffset = _maxShotRandomOffset > 0 ? UnityEngine.Random.Range(0f, _maxShotRandomOffset) % Animation[_singleShotAnimationClipName].length : 0f;


            Animation[_singleShotAnimationClipName].wrapMode = WrapMode.Once;
            Animation[_singleShotAnimationClipName].time = _currentOffset;
            Animation.Play(_singleShotAnimationClipName);
        }

        public override void Update(float deltaTime)
        {
            // Without canBreakAnimation nothing is checked until the clip ends, so a new shot
            // waits for it.
            if (!_canBreakAnimation && Animation.IsPlaying(_singleShotAnimationClipName))
            {
                return;
            }

            // With canBreakAnimation, a new shot is checked before the clip-end wait, so it can
            // cut the clip short.
            if (IsShooting())
            {
                ChangeStateTo(WeaponAnimationStateType.Shooting);
                return;
            }

            // Idle and reloading still wait for the clip to end.
            if (_canBreakAnimation && Animation.IsPlaying(_singleShotAnimationClipName))
            {
                return;
            }

            if (IsReloading())
            {
                ChangeStateTo(WeaponAnimationStateType.Reloading);
                return;
            }

            ChangeStateTo(WeaponAnimationStateType.Idle);
        }
    }
}
