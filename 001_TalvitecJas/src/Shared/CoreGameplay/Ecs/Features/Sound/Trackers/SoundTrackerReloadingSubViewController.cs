/*
 * Sends weapon reload sounds, but only for the local player's weapon. After each execute pass it
 * checks the clip-reloading flag, the rounds count and the shot counter, and reports changes as
 * StartReloading, FinishReloading and AutoReloading on the weapon entity. These events share the
 * WeaponReload group and pass through the base class's one-shot gate, which can refuse them for
 * the frame. The auto-reload checks run only for weapons whose balance allows shooting while
 * reloading. That setting, the ownership test and the starting counts are read once in OnInit.
 */
using Talvitec.Jas.Client.CoreGameplay.Ecs.Services;
using Talvitec.Jas.Client.CoreGameplay.Ecs.Views.SubViews;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Sound.Trackers
{
    public class SoundTrackerReloadingSubViewController : SoundTrackerUniqSoundSubViewController, ISubViewOnAfterExecute
    {
        private const SoundGroupIds SoundGroupId = SoundGroupIds.WeaponReload;

        private bool _lastReloadingState;

        private uint _lastShotCount;

        private uint _lastRoundsCount;

        private bool _isReloadAllowsShoot;

        private bool _isOur;

        public override void OnInit(Contexts gameContexts, ClientEntity entity)
        {
            base.OnInit(gameContexts, entity);
            // Compared against the local player id, so views of other players' weapons stay
            // silent.
            _isOur = entity.ownerId.Value == contexts.client.localPlayer.Id;
            _isReloadAllowsShoot = weapon.weaponBalance.reloadAllowsShoot;
            _lastShotCount = GetShotCount();
            _lastRoundsCount = GetRoundsCount();
        }

        public void OnAfterExecute(float deltaTime)
        {
            if (!_isOur)
            {
                return;
            }
            UpdateReloading();
            if (!_isReloadAllowsShoot)
            {
                return;
            }
            if (IsShooting())
            {
                UpdateAutoReloadingInShooting();
            }
            else
            {
                UpdateAutoReloading();
            }
        }

        private void UpdateAutoReloading()
        {
            uint roundsCount = GetRoundsCount();
            // Rounds going up while not shooting, such as 3 to 4, is heard as auto-reloading.
            if (roundsCount > _lastRoundsCount)
            {
                if (!UseAttemptPlayOneShotUniqSoundInThisFrame(SoundGroupIds.WeaponReload))
                {
                    // _lastRoundsCount is left unchanged here, so an increase the gate refused is
                    // tried again next frame.
                    return;
                }
                SoundMapComponentHelper.TrySendSoundEvent(contexts.client, weapon, SoundEvents.AutoReloading, parentGameObject);
                _lastRoundsCount = roundsCount;
            }
            else
            {
                _lastRoundsCount = roundsCount;
            }
        }

        private void UpdateAutoReloadingInShooting()
        {
            uint shotCount = GetShotCount();
            // While shooting, only frames with a new shot are checked; a shot taken with the clip
            // at 0 both before and after counts as a shot fired from reload.
            if (shotCount != _lastShotCount)
            {
                uint roundsCount = GetRoundsCount();
                if (roundsCount == 0 && _lastRoundsCount == 0 && UseAttemptPlayOneShotUniqSoundInThisFrame(SoundGroupIds.WeaponReload))
                {
                    SoundMapComponentHelper.TrySendSoundEvent(contexts.client, weapon, SoundEvents.AutoReloading, parentGameObject);
                }
                _lastRoundsCount = roundsCount;
                _lastShotCount = shotCount;
            }
        }

        private void UpdateReloading()
        {
            bool isReloading = IsReloading();
            if (isReloading != _lastReloadingState)
            {
                // _lastReloadingState starts false, so a weapon already reloading at init sends
                // StartReloading on the first pass.
                _lastReloadingState = isReloading;
                // Only StartReloading goes through the gate; FinishReloading is sent without it.
                if (!isReloading || UseAttemptPlayOneShotUniqSoundInThisFrame(SoundGroupIds.WeaponReload))
                {
                    SoundMapComponentHelper.TrySendSoundEvent(contexts.client, weapon, isReloading ? SoundEvents.StartReloading : SoundEvents.FinishReloading, parentGameObject);
                }
            }
        }

        private bool IsReloading()
        {
            return weapon.isWeaponClipReloading;
        }

        private bool IsShooting()
        {
            return WeaponUtils.IsShooting(weapon);
        }

        private uint GetShotCount()
        {
            // A missing shot counter or clip reads as 0.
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
    }
}
