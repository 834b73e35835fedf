/*
 * Counts down shot delays on weapons owned by the given player. When a delay runs out, the system
 * removes ShotDelay, flags the weapon to shoot and drops any WeaponMaxShotsCount. Matching weapons
 * are first copied into a reusable list, because removing ShotDelay changes the group being
 * iterated.
 */
using System.Collections.Generic;
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;
using Talvitec.Meta.Engine.Core.Commons;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon
{
    public class WeaponTriggerDelayedWeaponSystem : IExecuteSystem
    {
        private readonly Contexts _contexts;
        private readonly IGroup<ClientEntity> _delayedWeapon;
        private readonly ITimeService _timeService;
        private readonly List<ClientEntity> _reusable = new();
        private readonly CcgActorId _playerId;

        public WeaponTriggerDelayedWeaponSystem(Contexts contexts, ITimeService timeService, CcgActorId playerId)
        {
            _contexts = contexts;
            _delayedWeapon = contexts.client.GetGroup(ClientMatcher.ShotDelay);
            _timeService = timeService;
            _playerId = playerId;
        }

        public void Execute()
        {
            var dt = _timeService.TimeSinceLastFrameSeconds;
            try
            {
                foreach (var weapon in _delayedWeapon)
                {
                    // Only weapons whose owner is this player are processed.
                    if (AiCompanion.OwnerIs(weapon, _contexts, _playerId))
                    {
                        _reusable.Add(weapon);
                    }
                }

                foreach (var entity in _reusable)
                {
                    var shotDelay = entity.shotDelay.value;
                    // Example: 0.05 left with a dt of 0.1 gives -0.05, so the weapon fires this
                    // frame and the overshoot is discarded.
                    shotDelay -= dt;
                    if (shotDelay <= 0)
                    {
                        entity.RemoveShotDelay();
                        entity.isShoot = true;
                        if (entity.hasWeaponMaxShotsCount)
                        {
                            entity.RemoveWeaponMaxShotsCount();
                        }
                    }
                    else
                    {
                        entity.ReplaceShotDelay(shotDelay);
                    }
                }
            }
            finally
            {
                // Clearing in finally keeps stale entities out of the next frame even if
                // processing throws.
                _reusable.Clear();
            }
        }
    }
}
