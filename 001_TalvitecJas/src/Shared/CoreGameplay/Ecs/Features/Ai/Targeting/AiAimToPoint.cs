/*
 * Aims the bot at a named scene node instead of an entity. It clears the current aim target, then
 * writes the node id and tag into an aim-to-scene-node command on the bot, and always succeeds.
 */
using BehaviorDesigner.Runtime.Tasks;
using JetBrains.Annotations;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai.AiActions;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Aiming;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon;
using Talvitec.Jas.Shared.Hierarchy;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai.Targeting
{
    [TaskCategory("JAS/Targeting")]
    public class AiAimToPoint : AiEcsActionBase
    {
        [UsedImplicitly] public string pointId;
        [UsedImplicitly] public HierarchyNodeTag tag;

        protected override TaskStatus OnEcsActionUpdate()
        {
            Weapon.AimUtils.ClearAimTarget(entity, contexts.client);

            // GetOrAdd reuses an existing command component, so each run overwrites its id and
            // tag.
            var component = entity.GetOrAdd<AimToSceneNodeCommandComponent>();
            component.id = HierarchyId.ValueOf(pointId);
            component.tag = tag;

            return TaskStatus.Success;
        }
    }
}
