/*
 * Controls the firing of weapons tied to the local player's ultra shield abilities. Each Execute
 * first clears Shoot on weapons whose negated activation slot matches an ultra shield slot on the
 * same character. Then, for shields deactivated this frame, it sets Shoot on the first sibling
 * weapon whose absolute slot matches, or starts that weapon's shot delay. Because the clear runs
 * first, a Shoot flag set on deactivation lasts until the next Execute clears it again.
 */
using System;
using System.Collections.Generic;
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai;
using Talvitec.Jas.Shared.Utils;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.UltraShield
{
    public class UltraShieldClientShootOnDeactivationSystem : IExecuteSystem
    {
        private readonly Contexts _contexts;

        private readonly IGroup<ClientEntity> _deactivatedAbilities;
        private readonly IGroup<ClientEntity> _shootingWeapon;
        private readonly IGroup<ClientEntity> _ultraShieldAbilities;

        /// <summary>
        /// Scratch set of (character id, slot) pairs built and cleared within one
        /// DeactivateWeaponShooting call.
        /// </summary>
        private readonly HashSet<(CcgEntityId characterId, int abilitySlot)> _parentWithAbilitySlot =
            new HashSet<(CcgEntityId, int)>();

        /// <summary>
        /// Buffer handed to IterateOver, cleared in the finally block together with the set.
        /// </summary>
        private readonly List<ClientEntity> _reusableWeapons = new List<ClientEntity>();

        public UltraShieldClientShootOnDeactivationSystem(Contexts contexts)
        {
            _contexts = contexts;
            _ultraShieldAbilities = contexts.client.GetGroup(ClientMatcher.AllOf(ClientMatcher.UltraShieldAbility, ClientMatcher.Parent));
            _shootingWeapon = contexts.client.GetGroup(ClientMatcher.AllOf(ClientMatcher.Weapon, ClientMatcher.ActivateByAbility, ClientMatcher.Shoot));
            _deactivatedAbilities = contexts.client.GetGroup(ClientMatcher.AllOf(ClientMatcher.UltraShieldAbility, ClientMatcher.DeactivatedInThisFrame));
        }

        public void Execute()
        {
            DeactivateWeaponShooting();
            ActivateWeaponOfDeactivatedAbility();
        }

        private void DeactivateWeaponShooting()
        {
            // This skips the work when there are no ultra shields or no firing ability weapons.
            if (_ultraShieldAbilities.count == 0 || _shootingWeapon.count == 0)
            {
                return;
            }

            // The finally block clears both buffers on every exit, including the early return
            // below.
            try
            {
                var localPlayerId = _contexts.client.localPlayer.Id;
                foreach (var ultraShieldAbility in _ultraShieldAbilities)
                {
                    if (ultraShieldAbility.ControlledBy(_contexts, localPlayerId))
                    {
                        // Only shields controlled by the local player contribute, so weapons of
                        // other players are never changed here.
                        _parentWithAbilitySlot.Add((ultraShieldAbility.parent.Value,
                            (int) ultraShieldAbility.characterSlotNumber.value));
                    }
                }

                if (_parentWithAbilitySlot.Count == 0)
                {
                    return;
                }

                foreach (var weapon in _shootingWeapon.IterateOver(_reusableWeapons))
                {
                    // The weapon's slot is negated before the lookup. For example, a shield in
                    // slot 2 matches a weapon whose abilitySlot is -2, but not one with 2.
                    var wp = (weapon.parent.Value, -weapon.activateByAbility.abilitySlot);
                    if (_parentWithAbilitySlot.Contains(wp))
                    {
                        weapon.isShoot = false;
                    }
                }
            }
            finally
            {
                _parentWithAbilitySlot.Clear();
                _reusableWeapons.Clear();
            }
        }

        /// <summary>
        /// Runs after DeactivateWeaponShooting in the same Execute, so the Shoot it sets is not
        /// cleared until the next frame.
        /// </summary>
        private void ActivateWeaponOfDeactivatedAbility()
        {
            if (_deactivatedAbilities.count == 0)
            {
                return;
            }

            var localPlayerId = _contexts.client.localPlayer.Id;
            foreach (var ability in _deactivatedAbilities)
            {
                if (ability.ControlledBy(_contexts, localPlayerId))
                {
                    var slotNumber = ability.characterSlotNumber.value;
                    ShootFromAbilityWeapon(ability, slotNumber);
                }
            }
        }

        /// <summary>
        /// It searches the ability's siblings under the same parent and compares slots by absolute
        /// value, so abilitySlot 2 and -2 both match slot 2. Only the first match is used.
        /// </summary>
        private void ShootFromAbilityWeapon(ClientEntity ability, uint abilitySlotNumber)
        {
            var siblings = _contexts.client.GetEntitiesWithParent(ability.parent.Value);
            foreach (var sibling in siblings)
            {
                if (sibling.hasWeapon && sibling.hasActivateByAbility &&
                    Math.Abs(sibling.activateByAbility.abilitySlot) == abilitySlotNumber)
                {
                    var weaponBalance = sibling.weaponBalance;
                    // If the weapon has a positive delayBeforeShot and no delay is running yet, it
                    // gets a ShotDelay instead of Shoot. If a delay is already present, Shoot is
                    // set directly.
                    if (weaponBalance.delayBeforeShot > 0 && !sibling.hasShotDelay)
                    {
                        sibling.AddShotDelay(weaponBalance.delayBeforeShot);
                        break;
                    }

                    sibling.isShoot = true;
                    break;
                }
            }
        }
    }
}
