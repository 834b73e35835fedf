/*
 * Aims each boss weapon at an entity taken from a shared target list. Weapons are found once: each
 * is a child of the bot whose slot number matches a configured slot. Each weapon then gets a
 * target picked round-robin. Its aim target and aim point come from the visibility pivot the bot
 * sees on that target. The rocket point-aim task reuses FindWeapons.
 */
using System.Collections.Generic;
using BehaviorDesigner.Runtime.Tasks;
using JetBrains.Annotations;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai.AiActions;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Aiming;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Visibility;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai.Targeting
{
    public class AiBossTurretMultiTargetAim : AiEcsActionBase
    {
        [UsedImplicitly] public int[] weaponSlots;
        [UsedImplicitly] public SharedListOfTargets targets;

        private List<ClientEntity> _weapons;

        public override void OnStart()
        {
            base.OnStart();
            _weapons ??= FindWeapons(contexts.client, entity, weaponSlots);
        }

        protected override TaskStatus OnEcsActionUpdate()
        {
            if (_weapons.Count == 0 || targets.Value.count == 0)
            {
                return TaskStatus.Failure;
            }

            for (var i = 0; i < _weapons.Count; i++)
            {
                // Targets wrap by modulo, so four weapons and three targets aim at targets 0, 1,
                // 2, 0.
                AimWeaponToTarget(_weapons[i], targets.Value.Get(i % targets.Value.count).targetId);
            }

            return TaskStatus.Success;
        }

        private void AimWeaponToTarget(ClientEntity weapon, CcgEntityId targetId)
        {
            // Checks and pivots come from the bot entity, not the weapon. A weapon whose target is
            // missing or dead keeps its previous aim, and the task still succeeds.
            if (!AiAimToTarget.GetTarget(contexts, entity, targetId, out var botOnClient, out var targetOnClient))
            {
                return;
            }

            var visibilityPivot = AiAimToTarget.GetVisibilityPivot(entity, targetId, targetOnClient);
            weapon.ReplaceAimTarget(targetId, AimZoneKind.Predictive, visibilityPivot.Index);
            weapon.ReplaceAimPoint(visibilityPivot.Pivot.pivot.position);
        }

        /// <summary>
        /// Slots with no matching child are dropped. The list can therefore be shorter than
        /// weaponSlots, and its order follows the slot array.
        /// </summary>
        public static List<ClientEntity> FindWeapons(ClientContext clientContext, ClientEntity entity, int[] weaponSlots)
        {
            var result = new List<ClientEntity>();
            for (var i = 0; i < weaponSlots.Length; i++)
            {
                var weapon = FindWeapon(clientContext, entity, weaponSlots[i]);
                if (weapon is not null)
                {
                    result.Add(weapon);
                }
            }

            return result;
        }

        /// <summary>
        /// The first child with that slot number wins; the result is null when no child has it.
        /// </summary>
        private static ClientEntity FindWeapon(ClientContext clientContext, ClientEntity entity, int slotNumber)
        {
            foreach (var child in clientContext.GetEntitiesWithParent(entity.entityIdentity.value))
            {
                if (child.hasCharacterSlotNumber && child.characterSlotNumber.value == slotNumber)
                {
                    return child;
                }
            }

            return null;
        }
    }
}
