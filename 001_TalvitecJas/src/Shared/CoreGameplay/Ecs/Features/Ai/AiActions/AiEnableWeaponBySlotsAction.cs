/*
 * Behavior-tree action that sets or clears the disabled-weapon flag on each child weapon entity
 * whose character slot number is listed in slotIds. It skips children without a weapon or slot
 * number, and succeeds whenever it runs.
 */
using System.Collections.Generic;
using BehaviorDesigner.Runtime.Tasks;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon;
using JetBrains.Annotations;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai.AiActions
{
    public class AiEnableWeaponBySlotsAction : AiEcsActionBase
    {
        [UsedImplicitly]
        public bool isDisabled;
        
        [UsedImplicitly]
        public List<int> slotIds;

        protected override TaskStatus OnEcsActionUpdate()
        {
            foreach (var e in contexts.client.GetEntitiesWithParent(entity.entityIdentity.value))
            {
                if (!e.hasWeapon)
                {
                    continue;
                }

                if (!e.hasCharacterSlotNumber)
                {
                    continue;
                }

                // The slot value is cast to int for the lookup, e.g. slot 2 matches when slotIds
                // contains 2.
                if (!slotIds.Contains((int)e.characterSlotNumber.value))
                {
                    continue;
                }
                
                e.isDisabledWeapon = isDisabled;
            }

            return TaskStatus.Success;
        }
    }
}
