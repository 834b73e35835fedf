/*
 * Turns changes in a weapon's shot counter into shot sounds. For each new shot it works out the
 * time between shots. At or above delayBorder, every shot sends a gated OneShot. Below it, one
 * StartShoot opens a continuous sound that stays open until FinishShoot, with DelayBetweenShots
 * updated on every shot. _isLastContinuesShoot marks the open loop, and stopping fire, switching
 * to single shots, an empty clip with slow reload and deactivation each close it through
 * StopContinuesShoot.
 */
using Talvitec.Jas.Client.CoreGameplay.Ecs.Services;
using Talvitec.Jas.Client.CoreGameplay.Ecs.Views.SubViews;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Sound.Trackers
{
    public class SoundTrackerShootingSubViewController : SoundTrackerUniqSoundSubViewController, ISubViewOnAfterExecute, ISubViewOnDeactivate
    {
        [SerializeField]
        private float delayBorder = 0.1f;

        private const SoundGroupIds SoundGroupId = SoundGroupIds.WeaponShoot;

        private WeaponBalanceComponent _weaponBalance;

        private WeaponBurstModeDescription _weaponBurstModeDescription;

        private float _minTimeBetweenShots;

        private float _maxTimeBetweenShots;

        private bool _isLastContinuesShoot;

        private uint _lastShotCount;

        private uint _lastRoundsCount;

        public override void OnInit(Contexts gameContexts, ClientEntity entity)
        {
            base.OnInit(gameContexts, entity);
            _weaponBalance = weapon.weaponBalance;
            _minTimeBetweenShots = _weaponBalance.shootingSpeed.MinTimeBetweenShots;
            _maxTimeBetweenShots = _weaponBalance.shootingSpeed.MaxTimeBetweenShots;
            // A weapon with no configured fire rate falls back to delayBorder, which lands on the
            // single-shot side of the threshold.
            if (_minTimeBetweenShots <= 0f && _maxTimeBetweenShots <= 0f)
            {
                _minTimeBetweenShots = delayBorder;
                _maxTimeBetweenShots = delayBorder;
            }
            _weaponBalance.burst.TryGet(out _weaponBurstModeDescription);
            _lastShotCount = GetShotCount();
        }

        public void OnAfterExecute(float deltaTime)
        {
            uint shotCount = GetShotCount();
            uint roundsCount = GetRoundsCount();
            // Idle frame: no shooting state and no new shot.
            if (!IsShooting() && _lastShotCount == shotCount)
            {
                if (_isLastContinuesShoot)
                {
                    StopContinuesShoot();
                }
                _lastRoundsCount = roundsCount;
                return;
            }

            // With the clip empty, shots come from reload iterations; when those are slower than
            // delayBorder, the loop is closed.
            if (roundsCount == 0 && _isLastContinuesShoot && _weaponBalance.reloadIterationTime > delayBorder)
            {
                StopContinuesShoot();
            }

            // Default used when the clip was and still is empty and the weapon may shoot while
            // reloading.
            float timeBetweenShots = _weaponBalance.reloadIterationTime;
            if (roundsCount != 0 || _lastRoundsCount != 0 || !_weaponBalance.reloadAllowsShoot)
            {
                if (weapon.hasWeaponBurstSize)
                {
                    timeBetweenShots = _weaponBurstModeDescription.BurstShotDelay;
                }
                else
                {
                    float speedScale = ShootingSpeedResolver.GetSpeedScale(weapon, _weaponBalance.shootingSpeed);
                    // Mathf.Lerp clamps the scale to 0..1. With max 0.2 and min 0.05, scale 0.5
                    // gives 0.125, a single shot at delayBorder 0.1; scale 1 gives 0.05, a
                    // continuous sound.
                    timeBetweenShots = Mathf.Lerp(_maxTimeBetweenShots, _minTimeBetweenShots, speedScale);
                }
            }

            // Sounds react only to a changed shot count, so holding fire without new shots sends
            // nothing new.
            if (_lastShotCount != shotCount)
            {
                if (timeBetweenShots >= delayBorder)
                {
                    UpdateOneShot();
                }
                else
                {
                    UpdateContinuesShot(timeBetweenShots);
                }
                _lastShotCount = shotCount;
            }
            _lastRoundsCount = roundsCount;
        }

        private void StopContinuesShoot()
        {
            _isLastContinuesShoot = false;
            SoundMapComponentHelper.TrySendSoundEvent(contexts.client, weapon, SoundEvents.FinishShoot, parentGameObject);
            // Clears the WeaponShoot group's blocking object in the base class once the loop has
            // ended.
            ClearBlockingObject(SoundGroupIds.WeaponShoot);
        }

        private void UpdateOneShot()
        {
            // Switching to single shots closes any open loop first.
            if (_isLastContinuesShoot)
            {
                StopContinuesShoot();
            }

            if (!UseAttemptPlayOneShotUniqSoundInThisFrame(SoundGroupIds.WeaponShoot))
            {
                return;
            }
            SoundMapComponentHelper.TrySendSoundEvent(contexts.client, weapon, SoundEvents.OneShot, parentGameObject);
        }

        private void UpdateContinuesShot(float delay)
        {
            // Sent on every rapid shot, also while the loop is already running, so the value
            // follows fire-rate changes.
            SoundMapComponentHelper.TrySendSoundEventValue(contexts.client, weapon, SoundEvents.DelayBetweenShots, delay, parentGameObject);
            if (_isLastContinuesShoot)
            {
                return;
            }
            // If the long-sound gate refuses, the flag stays false and the next shot tries again.
            if (!UseAttemptPlayLongUniqSoundInThisFrame(SoundGroupIds.WeaponShoot))
            {
                return;
            }
            SoundMapComponentHelper.TrySendSoundEvent(contexts.client, weapon, SoundEvents.StartShoot, parentGameObject);
            _isLastContinuesShoot = true;
        }

        private bool IsShooting()
        {
            // During a clip reload the weapon counts as shooting only if its balance allows
            // shooting while reloading.
            return WeaponUtils.IsShooting(weapon) && (!weapon.isWeaponClipReloading || _weaponBalance.reloadAllowsShoot);
        }

        private uint GetShotCount()
        {
            if (!weapon.hasShotsCount)
            {
                return 0u;
            }
            return weapon.shotsCount.value;
        }

        private uint GetRoundsCount()
        {
            if (!weapon.hasWeaponClip)
            {
                return 0u;
            }
            return weapon.weaponClip.rounds;
        }

        public void OnDeactivate(ClientEntity entity)
        {
            // Closes an open loop, so a StartShoot still gets its FinishShoot when the view goes
            // away.
            if (_isLastContinuesShoot)
            {
                StopContinuesShoot();
            }
        }
    }
}
