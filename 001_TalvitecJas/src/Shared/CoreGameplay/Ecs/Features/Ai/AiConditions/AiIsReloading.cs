/*
 * Behavior-tree condition that succeeds while a named weapon of the AI is reloading its clip. On
 * start it looks among the AI's child entities for one whose weapon blueprint matches weaponId and
 * caches it. Each update then reads that entity's reloading flag, and fails when no weapon was
 * found.
 */
using BehaviorDesigner.Runtime.Tasks;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai.AiActions;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai.AiConditions;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon;
using Talvitec.Meta.Engine.Core.Engine.Model;
using JetBrains.Annotations;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai.AiConditions
{
    public class AiIsReloading : AiConditionBase
    {
        // ##############################################
        //   [ EXPORTED PROPERTIES (TO EDITOR) ]
        // ##############################################

        [UsedImplicitly]
        public string weaponId;

        // ##############################################
        //   [ PRIVATE PROPERTIES ]
        // ##############################################

        private ClientEntity _weaponClientEntity;
        private BlueprintId _metaWeaponId;

        /// <summary>
        /// Parsed once on first access; later edits to weaponId are ignored.
        /// </summary>
        private BlueprintId MetaWeaponId => _metaWeaponId ??= BlueprintId.ValueOf(weaponId);

        // ##############################################
        //   [ EVENTS ]
        // ##############################################
        public override void OnStart()
        {
            base.OnStart();

            // The search runs only while nothing is cached, so a weapon missing at one start is
            // looked for again at the next.
            _weaponClientEntity ??= FindWeapon();
        }
        
        private ClientEntity FindWeapon()
        {
            foreach (var e in contexts.client.GetEntitiesWithParent(entity.entityIdentity.value))
            {
                // The first matching child wins if several carry the same blueprint.
                if (e.hasWeapon && e.weapon.id == MetaWeaponId)
                {
                    return e;
                }
            }
            
            return null;
        }

        public override TaskStatus OnUpdate()
        {
            if (_weaponClientEntity == null)
            {
                return TaskStatus.Failure;
            }

            if (_weaponClientEntity.isWeaponClipReloading == false)
            {
                return TaskStatus.Failure;
            }

            return TaskStatus.Success;
        }
    }
}
