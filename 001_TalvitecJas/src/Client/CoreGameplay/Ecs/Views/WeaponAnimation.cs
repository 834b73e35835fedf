/*
 * Plays a weapon's shot, secondary shot and reload clips on a legacy Animation component, driven
 * every frame as a process registered on the weapon entity. Init works out which clips are usable,
 * sets up their layering and, when syncing is on, the shot clip's speed range. Handle then
 * compares the weapon's shooting and clip state with the playing flags, so that clips start or
 * stop only when that state changes. The shot clip's speed is interpolated between multipliers
 * derived from the clip length and the weapon's slowest and fastest times between shots.
 */
using Talvitec.Jas.Shared;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Game;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Processes;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Views;
using UnityEngine;

namespace Talvitec.Jas.Client.CoreGameplay.Ecs.Views
{
    [DisallowMultipleComponent]
    public class WeaponAnimation : MonoBehaviour, IViewControllerPart, IProcessHandler
    {
        [Header("Animator and Animations")] [SerializeField]
        private Animation animationComponent;

        [SerializeField] private bool syncShotAnimationWithShootingSpeed = true;
        [SerializeField] private AnimationClip shotAnimation;
        [Tooltip("Starts on shooting starts, loops until shooting stops")] [SerializeField]
        private AnimationClip secondaryShotAnimation;
        [SerializeField] private AnimationClip reloadAnimation;

        [SerializeField] [Range(0.01f, 10f)] [Header("Fine Tuning")]
        private float fineSpeedScale = 1f;

        private static readonly Symbol ProcessName = Symbol.ValueOf("Process.WeaponAnimation");
        private ClientEntity _weapon;

        /// <summary>
        /// The _enable flags record which clips are usable. The _playing flags track what has been
        /// started, so each start or stop call happens once per transition.
        /// </summary>
        private bool _enableComponent = true;
        private bool _enableShootAnimation = true;
        private bool _enableSecondaryShootAnimation = true;
        private bool _enableReloadAnimation = true;
        private bool _playingPrimaryShotAnimation;
        private bool _playingSecondaryShootAnimation;
        private bool _playingReloadAnimation;

        /// <summary>
        /// Shot clip speed multipliers at the slowest and fastest firing rates; both stay 1 when
        /// syncing is off.
        /// </summary>
        private float _minSpeedMultiplier = 1f;
        private float _maxSpeedMultiplier = 1f;

        public void EmbedToEntity(Contexts contexts, ClientEntity entity)
        {
            // Init runs right after the entity is stored, so when syncing is on the entity must
            // already carry weaponBalance.
            entity.AddProcess(ProcessName, this);
            _weapon = entity;
            
            Init();
        }

        public void DetachFromEntity(ClientEntity entity)
        {
            entity.RemoveProcess();
        }

        private void Init()
        {
            if (!animationComponent)
            {
                Debug.LogWarning("No animation component found on " + name);
                _enableComponent = false;
                return;
            }

            // A clip counts only if it is assigned and the Animation component has a state with
            // its name.
            _enableShootAnimation = shotAnimation && animationComponent[shotAnimation.name];
            _enableSecondaryShootAnimation = secondaryShotAnimation && animationComponent[secondaryShotAnimation.name];
            _enableReloadAnimation = reloadAnimation && animationComponent[reloadAnimation.name];

            // The whole part is disabled only when none of the three clips is usable.
            _enableComponent = _enableShootAnimation || _enableReloadAnimation || _enableSecondaryShootAnimation;
            
            if(!_enableComponent)
            {
                Debug.LogWarning("No animations found on " + name);
                return;
            }
            
            // The secondary clip goes on its own layer at half weight; the primary clip, when present,
            // gets half weight too.
            if (_enableSecondaryShootAnimation)
            {
                animationComponent[secondaryShotAnimation.name].layer = 123;
                if (_enableShootAnimation)
                {
                    animationComponent[shotAnimation.name].weight = 0.5f;
                }
                animationComponent[secondaryShotAnimation.name].weight = 0.5f;
            }

            if (syncShotAnimationWithShootingSpeed && _enableShootAnimation)
            {
                SetInitialMultipliers();
            }
        }

        private void SetInitialMultipliers()
        {
            var shootingSpeed = _weapon.weaponBalance.shootingSpeed;
            // Example: a 0.5 s clip, a max time between shots of 1 s and a min of 0.25 s give
            // multipliers 0.5 and 2, so one clip cycle matches one shot at either extreme.
            _minSpeedMultiplier = shotAnimation.length / shootingSpeed.MaxTimeBetweenShots;
            _maxSpeedMultiplier = shotAnimation.length / shootingSpeed.MinTimeBetweenShots;
            
            // The clip starts at the slow-rate speed until SetCurrentShootingSpeed adjusts it
            // while shooting.
            animationComponent[shotAnimation.name].speed = _minSpeedMultiplier * fineSpeedScale;
        }

        private void SetCurrentShootingSpeed(ClientEntity weapon)
        {
            var shootingSpeed = _weapon.weaponBalance.shootingSpeed;
            // With the multipliers above, a scale of 0.5 gives 1.25 times fineSpeedScale;
            // Mathf.Lerp clamps the scale to the range 0 to 1.
            var scale = ShootingSpeedResolver.GetSpeedScale(weapon, shootingSpeed);
            animationComponent[shotAnimation.name].speed =
                Mathf.Lerp(_minSpeedMultiplier, _maxSpeedMultiplier, scale) * fineSpeedScale;
        }

        public ProcessState Handle(Contexts contexts, Entitas.IEntity process, float deltaTime)
        {
            var weapon = _weapon;
            
            // Returning Continue keeps the process registered while doing nothing this frame.
            if (!_enableComponent || weapon == null || !weapon.hasWeaponClip)
            {
                return ProcessState.Continue;
            }
            
            var gameEntity = contexts.server.gameEntity;
            // At battle end all clips are stopped on every frame, and the process stays
            // registered.
            if (gameEntity.hasGameState && gameEntity.gameState.state == GameStates.EndBattle)
            {
                animationComponent.Stop();
                return ProcessState.Continue;
            }

            // The shooting state is checked every frame, but AnimateShooting and
            // StopShootAnimation act only on clips whose playing flag differs.
            if ((_enableShootAnimation || _enableSecondaryShootAnimation) && IsShooting(_weapon))
            {
                AnimateShooting(_weapon);
            }
            else
            {
                StopShootAnimation();
            }

            if (!_enableReloadAnimation)
            {
                return ProcessState.Continue;
            }
          
            // Reload starts when the clip is empty and stops as soon as rounds return.
            if (_weapon.weaponClip.rounds == 0 && !_playingReloadAnimation)
            {
                AnimateReloading();
            }
            else if (_weapon.weaponClip.rounds > 0 && _playingReloadAnimation)
            {
                StopReloadAnimation();
            }
            
            return ProcessState.Continue;
        }

        private void StopReloadAnimation()
        {
            if (!_enableReloadAnimation)
            {
                return;
            }
            
            if (_playingReloadAnimation)
            {
                animationComponent.Stop(reloadAnimation.name);
            }

            _playingReloadAnimation = false;
        }

        private void StopShootAnimation()
        {
            if (_enableShootAnimation && _playingPrimaryShotAnimation)
            {
                StopAnimationAfterLoop(shotAnimation.name);
                _playingPrimaryShotAnimation = false;
            }

            if (_enableSecondaryShootAnimation && _playingSecondaryShootAnimation)
            {
                StopAnimationAfterLoop(secondaryShotAnimation.name);
                _playingSecondaryShootAnimation = false;
            }
        }

        private void StopAnimationAfterLoop(string animationName)
        {
            // Wrapping the time into one clip length and switching to Once lets the current cycle
            // finish instead of cutting it off. For example, time 2.3 on a 1 s clip becomes 0.3,
            // so 0.7 s remain.
            animationComponent[animationName].time %= animationComponent[animationName].length;
            animationComponent[animationName].wrapMode = WrapMode.Once;
        }

        private void AnimateShooting(ClientEntity weapon)
        {
            if (syncShotAnimationWithShootingSpeed && _enableShootAnimation)
            {
                SetCurrentShootingSpeed(weapon);
            }

            if (_enableShootAnimation && !_playingPrimaryShotAnimation)
            {
                // Loop is set again on every start because StopAnimationAfterLoop leaves the state
                // on Once.
                animationComponent[shotAnimation.name].wrapMode = WrapMode.Loop;
                animationComponent.Play(shotAnimation.name);
                _playingPrimaryShotAnimation = true;
            }

            if (_enableSecondaryShootAnimation && !_playingSecondaryShootAnimation)
            {
                animationComponent[secondaryShotAnimation.name].wrapMode = WrapMode.Loop;
                // Blend fades the secondary clip in without stopping other clips, while Play on
                // the primary uses Unity's default mode of stopping other clips on its layer.
                animationComponent.Blend(secondaryShotAnimation.name);
                _playingSecondaryShootAnimation = true;
            }
        }

        private void AnimateReloading()
        {
            // Keeps a reload clip that is already running from restarting.
            if (_playingReloadAnimation && animationComponent.isPlaying)
                return;

            animationComponent[reloadAnimation.name].wrapMode = WrapMode.Once;
            animationComponent.Play(reloadAnimation.name);
            _playingReloadAnimation = true;
        }

        private static bool IsShooting(ClientEntity weapon)
        {
            // Firing counts only while rounds remain and no reload is underway, so the shot clips
            // stop at an empty clip and the reload clip can take over.
            return WeaponUtils.IsShooting(weapon) &&
                   weapon.hasWeaponClip &&
                   weapon.weaponClip.rounds > 0 &&
                   !weapon.isWeaponClipReloading;
        }
    }
}
