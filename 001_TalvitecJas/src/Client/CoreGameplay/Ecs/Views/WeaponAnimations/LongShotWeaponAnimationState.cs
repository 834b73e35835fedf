/*
 * Plays a weapon's continuous-fire animation: an optional begin clip, then a looping clip. The
 * loop's speed follows the shooting rate, or, when a max loop clip is given, the loop and max loop
 * clips crossfade by that rate. Update advances the current phase and stays while the weapon
 * shoots (or pre-warms, when that option is on). After shooting stops it waits out the random
 * start offset, plays the optional end clip, and then switches to reloading or idle. OnStateEnd
 * lets the loop finish its current cycle; the max loop also plays out unless an end clip exists,
 * in which case it stops at once.
 */
using System;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon;
using UnityEngine;

namespace Talvitec.Jas.Client.CoreGameplay.Ecs.Views.WeaponAnimations
{
    public class LongShotWeaponAnimationState : BaseWeaponAnimationState
    {
        private readonly string _beginAnimationClipName;
        private readonly string _endAnimationClipName;
        private readonly string _loopAnimationClipName;
        private readonly string _maxLoopAnimationClipName;

        private readonly bool _hasBegin;
        private readonly bool _hasEnd;

        private bool _isFinishing;
        private float _finishTimer;
        private readonly bool _hasMaxLoop;

        private bool _isInBeginState;

        private readonly float _minSpeedMultiplier;
        private readonly float _maxSpeedMultiplier;

        private readonly bool _reloadAllowsShoot;
        private readonly Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.WeaponShootingSpeedSettings _shootingSpeed;
        private readonly float _maxShotRandomOffset;
        /// <summary>
        /// Random start time of the loop, in clip seconds. After shooting stops, Update also counts
        /// it down as a delay before the end clip.
        /// </summary>
        private float _currentOffset;
        private readonly bool _playBeginOnPreWarm;

        public LongShotWeaponAnimationState(IWeaponAnimationStateMachine weaponAnimationStateMachine,
            ClientEntity weapon,
            Animation animation,
            AnimationClip beginAnimationClip,
            AnimationClip endAnimationClip,
            AnimationClip loopAnimationClip,
            AnimationClip maxLoopAnimationClip,
            float maxShotRandomOffset,
            bool playBeginOnPreWarm)
            : base(WeaponAnimationStateType.Shooting, weaponAnimationStateMachine, weapon, animation)
        {
            _maxShotRandomOffset = maxShotRandomOffset;
            _playBeginOnPreWarm = playBeginOnPreWarm;
            _hasBegin = beginAnimationClip != null;
            _hasEnd = endAnimationClip != null;
            _hasMaxLoop = maxLoopAnimationClip != null;
            _beginAnimationClipName = _hasBegin ? beginAnimationClip.name : string.Empty;
            _endAnimationClipName = _hasEnd ? endAnimationClip.name : string.Empty;
            // The loop clip is read without a null check, so it is required; the other clips are
            // optional.
            _loopAnimationClipName = loopAnimationClip.name;
            _maxLoopAnimationClipName = _hasMaxLoop ? maxLoopAnimationClip.name : string.Empty;

            // Each clip is added under its own name only if the Animation has no state of that
            // name yet.
            if (_hasBegin && Animation[_beginAnimationClipName] == null)
            {
                Animation.AddClip(beginAnimationClip, _beginAnimationClipName);
            }

            if (_hasEnd && Animation[_endAnimationClipName] == null)
            {
                Animation.AddClip(endAnimationClip, _endAnimationClipName);
            }
            
            if (_hasMaxLoop && Animation[_maxLoopAnimationClipName] == null)
            {
                Animation.AddClip(maxLoopAnimationClip, _maxLoopAnimationClipName);
            }

            if (Animation[_loopAnimationClipName] == null)
            {
                Animation.AddClip(loopAnimationClip, _loopAnimationClipName);
            }

            var weaponBalanceComponent = Weapon.weaponBalance;
            _reloadAllowsShoot = weaponBalanceComponent.reloadAllowsShoot;
            _shootingSpeed = weaponBalanceComponent.shootingSpeed;

            // In burst mode both multipliers are equal, so the loop plays one cycle per burst shot
            // delay. For example, a 0.5 s loop with a 0.1 s delay plays at 5x.
            if (weaponBalanceComponent.burst.TryGet(out var burstMode))
            {
                var burstShotLoopDelay = burstMode.BurstShotDelay;
                _minSpeedMultiplier = loopAnimationClip.length / burstShotLoopDelay;
                _maxSpeedMultiplier = loopAnimationClip.length / burstShotLoopDelay;
                return;
            }

            // With a max loop clip the multipliers stay 0 and are unused, because
            // UpdateMaxLoopState blends weights instead of changing speed.
            if (_hasMaxLoop)
            {
                return;
            }

            // The slowest rate maps to the minimum multiplier. For example, a 0.3 s loop with 0.6
            // s and 0.15 s between shots gives 0.5x to 2x.
            if (_shootingSpeed.MaxTimeBetweenShots > 0f && _shootingSpeed.MinTimeBetweenShots > 0f)
            {
                _minSpeedMultiplier = loopAnimationClip.length / _shootingSpeed.MaxTimeBetweenShots;
                _maxSpeedMultiplier = loopAnimationClip.length / _shootingSpeed.MinTimeBetweenShots;
            }
            else
            {
                Debug.LogError("Long shoot weapon animation has not delay between shoots option");
            }
        }

        public override void OnStateBegin()
        {
            base.OnStateBegin();

            if (_hasBegin)
            {
                Animation[_beginAnimationClipName].wrapMode = WrapMode.Once;
                Animation.Play(_beginAnimationClipName);
                _isInBeginState = true;
            }
            else
            {
                InitBeginState();
            }
        }

        public override void Update(float deltaTime)
        {
            if (_isInBeginState)
            {
                UpdateBeginState();
            }
            else
            {
                UpdateLoopState();
            }

            // && binds tighter than ||, so pre-warm keeps the state only when playBeginOnPreWarm
            // is set.
            if (IsShooting() || _playBeginOnPreWarm && IsPreWarm())
            {
                // Firing again while the end clip plays restarts the loop, not the begin clip.
                if (_isFinishing)
                {
                    _isFinishing = false;
                    _isInBeginState = false;
                    InitBeginState();
                }

                return;
            }

            if (_currentOffset > 0f)
            {
                _currentOffset -= deltaTime;
                return;
            }

            if (UpdateFinishing(deltaTime))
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

        /// <summary>
        /// Returns true while the end clip should hold the state. The first call starts the clip
        /// and sets the timer to its length; later calls count the timer down until it reaches
        /// zero.
        /// </summary>
        private bool UpdateFinishing(float deltaTime)
        {
            if (!_hasEnd)
            {
                return false;
            }

            if (!_isFinishing)
            {
                _finishTimer = Animation[_endAnimationClipName].length;
                _isFinishing = true;
                Animation[_endAnimationClipName].layer = 0;
                Animation[_endAnimationClipName].weight = 1f;
                Animation.Play(_endAnimationClipName);
                return true;
            }

            _finishTimer -= deltaTime;
            _isFinishing = _finishTimer > 0f;
            return _isFinishing;
        }

        public override void OnStateEnd()
        {
            // The loop returns to layer 0 at full weight and is left to finish its current cycle.
            Animation[_loopAnimationClipName].layer = 0;
            Animation[_loopAnimationClipName].weight = 1f;
            StopAnimationAfterLoop(_loopAnimationClipName);

            if (_hasMaxLoop)
            {
                Animation[_maxLoopAnimationClipName].layer = 1;
                Animation[_maxLoopAnimationClipName].weight = 0f;

                if (_hasEnd)
                {
                    Animation.Stop(_maxLoopAnimationClipName);
                }
                else
                {
                    StopAnimationAfterLoop(_maxLoopAnimationClipName);
                }
            }
        }

        /// <summary>
        /// Wraps the clip time into a single cycle and switches to Once, so the clip plays to its
        /// end and stops. For example, time 2.7 on a 1 s clip becomes 0.7, then 0.6 with a 0.1
        /// offset.
        /// </summary>
        private void StopAnimationAfterLoop(string animationName)
        {
            Animation[animationName].time %= Animation[animationName].length;
            Animation[animationName].wrapMode = WrapMode.Once;
            Animation[animationName].time -= _currentOffset;
        }

        private void InitBeginState()
        {
            // Random.Range(float, float) returns a value in [0, max], and the modulo keeps it
            // within one loop cycle. For example, 0.18 on a 0.15 s clip becomes 0.03.
            _currentOffset = _maxShotRandomOffset > 0f
                ? UnityEngine.Random.Range(0f, _maxShotRandomOffset) % Animation[_loopAnimationClipName].length
                : 0;

            Animation[_loopAnimationClipName].wrapMode = WrapMode.Loop;
            Animation[_loopAnimationClipName].layer = 0;
            Animation[_loopAnimationClipName].weight = 1f;
            Animation[_loopAnimationClipName].time = _currentOffset;
            Animation.Play(_loopAnimationClipName);

            if (!_hasMaxLoop)
            {
                return;
            }

            // The max loop starts on layer 1 at weight 0, at the same time as the loop. Changing
            // weights later therefore crossfades two clips that are in phase.
            Animation[_maxLoopAnimationClipName].wrapMode = WrapMode.Loop;
            Animation[_maxLoopAnimationClipName].layer = 1;
            Animation[_maxLoopAnimationClipName].weight = 0f;
            Animation[_maxLoopAnimationClipName].time = _currentOffset;
            Animation.Blend(_maxLoopAnimationClipName);
        }

        private void UpdateBeginState()
        {
            // The begin clip plays once, and the loop starts only after it has stopped.
            if (Animation.IsPlaying(_beginAnimationClipName))
            {
                return;
            }

            _isInBeginState = false;

            InitBeginState();
        }

        private void UpdateLoopState()
        {
            if (_hasMaxLoop)
            {
                UpdateMaxLoopState();
                return;
            }

            UpdateSingleLoopState();
        }

        private void UpdateSingleLoopState()
        {
            var normalizedSpeed = ShootingSpeedResolver.GetSpeedScale(Weapon, _shootingSpeed);
            // Mathf.Lerp clamps its factor to 0..1, so the speed stays between the two
            // multipliers.
            Animation[_loopAnimationClipName].speed = Mathf.Lerp(_minSpeedMultiplier, _maxSpeedMultiplier,
                normalizedSpeed);
        }

        private void UpdateMaxLoopState()
        {
            var normalizedSpeed = ShootingSpeedResolver.GetSpeedScale(Weapon, _shootingSpeed);
            // The weights sum to 1. For example, a scale of 0.25 gives 0.75 to the loop and 0.25
            // to the max loop.
            Animation[_loopAnimationClipName].weight = 1f - normalizedSpeed;
            Animation[_maxLoopAnimationClipName].weight = normalizedSpeed;
        }

        protected override bool IsShooting()
        {
            // Counts as shooting only with rounds left in the clip, and during a clip reload only
            // when the balance allows shooting while reloading.
            return WeaponUtils.IsShooting(Weapon)
                   && Weapon.hasWeaponClip
                   && Weapon.weaponClip.rounds > 0
                   && (!Weapon.isWeaponClipReloading || _reloadAllowsShoot);
        }
    }
}
