/*
 * Behavior-tree action that sets or clears the disabled-weapon flag on every child entity of the
 * AI whose weapon blueprint matches weaponId. Other children are left as they are, and the action
 * succeeds whenever it runs.
 */
using BehaviorDesigner.Runtime.Tasks;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon;
using Talvitec.Meta.Engine.Core.Engine.Model;
using JetBrains.Annotations;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai.AiActions
{
    public class AiDisableWeaponAction : AiEcsActionBase
    {
        [UsedImplicitly]
        public bool isDisabled;
        
        [UsedImplicitly]
        public string weaponId;
        private BlueprintId _metaWeaponId;
        /// <summary>
        /// Parsed from weaponId on first access and cached, so later edits to weaponId are not
        /// picked up.
        /// </summary>
        private BlueprintId MetaWeaponId => _metaWeaponId ??= BlueprintId.ValueOf(weaponId);

        protected override TaskStatus OnEcsActionUpdate()
        {
            foreach (var e in contexts.client.GetEntitiesWithParent(entity.entityIdentity.value))
            {
                if (!e.hasWeapon)
                {
                    continue;
                }

                if (e.weapon.id != MetaWeaponId)
                {
                    continue;
                }
                
                e.isDisabledWeapon = isDisabled;
            }

            return TaskStatus.Success;
        }
    }
}
