/*
 * Defines the client mount request that ClientHierarchyMountSystem consumes, plus two extensions
 * that create it against the entity's own parent. One extension maps a slot number to a hierarchy
 * id through MountSlot.Number. The other takes the hierarchy id and tag directly.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon;
using Talvitec.Jas.Shared.Hierarchy;
using Entitas;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Hierarchy
{
    /// <summary>
    /// Запрос к передатчику на монтирование к родителю (Для обратного монтирования)
    /// </summary>
    [Client]
    public class MountRequestComponent : IComponent
    {
        
        public CcgEntityId rootEntityId;
        public HierarchyId nodeId; 
        public HierarchyNodeTag nodeTag;
    }
        
    public static class MountRequestCompanion
    {
        public static void RequestMountToParentSlot(this ClientEntity mountableEntity, uint slotNumber, HierarchyNodeTag slotTag)
        {
            // slotNumber is cast to int and used as an index, so it must be a valid index into
            // MountSlot.Number.
            mountableEntity.RequestMountToParent(
                MountSlot.Number[(int) slotNumber],
                slotTag
            );
        }
        
        public static void RequestMountToParent(
            this ClientEntity mountableEntity, HierarchyId nodeId, HierarchyNodeTag nodeTag)
        {
            // Requires a Parent component. AddMountRequest fails in Entitas if the entity already
            // has a pending request.
            var parentEntityId = mountableEntity.parent.Value;
            mountableEntity.AddMountRequest(parentEntityId, nodeId, nodeTag);
        }
    }
}
