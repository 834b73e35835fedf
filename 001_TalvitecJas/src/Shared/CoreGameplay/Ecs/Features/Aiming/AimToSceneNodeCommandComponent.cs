/*
 * Client command naming a scene hierarchy node, by id and tag, to aim at.
 */
using Entitas;
using Talvitec.Jas.Shared.Hierarchy;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Aiming
{
    [Client]
    public class AimToSceneNodeCommandComponent : IComponent
    {
        public HierarchyId id;
        public HierarchyNodeTag tag;
    }
}
