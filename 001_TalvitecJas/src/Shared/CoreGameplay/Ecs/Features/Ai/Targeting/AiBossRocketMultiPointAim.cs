/*
 * Aims each of a boss's weapons at a scene node. Weapons are looked up once by slot number, and
 * the bot's own aim target is cleared. Each weapon then gets an aim-to-scene-node command, with
 * point ids handed out round-robin.
 */
using System.Collections.Generic;
using BehaviorDesigner.Runtime.Tasks;
using JetBrains.Annotations;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai.AiActions;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Aiming;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon;
using Talvitec.Jas.Shared.Hierarchy;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai.Targeting
{
    [TaskCategory("JAS/Targeting")]
    public class AiBossRocketMultiPointAim : AiEcsActionBase
    {
        [UsedImplicitly] public int[] weaponSlots;
        [UsedImplicitly] public string[] pointIds;
        [UsedImplicitly] public HierarchyNodeTag tag;

        private List<ClientEntity> _weapons;

        public override void OnStart()
        {
            base.OnStart();
            // The ??= keeps the list found on the first start, so later changes to weaponSlots are
            // not looked up again.
            _weapons ??= AiBossTurretMultiTargetAim.FindWeapons(contexts.client, entity, weaponSlots);
        }

        protected override TaskStatus OnEcsActionUpdate()
        {
            if (_weapons.Count == 0 || pointIds.Length == 0)
            {
                return TaskStatus.Failure;
            }

            Weapon.AimUtils.ClearAimTarget(entity, contexts.client);

            for (var i = 0; i < _weapons.Count; i++)
            {
                var component = _weapons[i].GetOrAdd<AimToSceneNodeCommandComponent>();
                // Round-robin: three weapons and two point ids give ids 0, 1, 0.
                component.id = HierarchyId.ValueOf(pointIds[i % pointIds.Length]);
                component.tag = tag;
            }

            return TaskStatus.Success;
        }
    }
}
