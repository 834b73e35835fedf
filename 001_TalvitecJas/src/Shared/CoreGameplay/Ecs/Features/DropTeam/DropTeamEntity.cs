/*
 * Read-only wrapper that pairs an entity with typed access to its drop-team slot and member data.
 */
using Entitas;
using Talvitec.Jas.Meta.Model;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.DropTeam
{
    public readonly struct DropTeamEntity<TEntity> where TEntity : IEntity, IDropTeamSlotEntity, IDropTeamMemberEntity
    {
        public readonly TEntity Entity;

        public DropTeamEntity(TEntity entity)
        {
            Entity = entity;
        }

        /// <summary>
        /// The stored slot value is cast to int before it is turned into a SlotNumber.
        /// </summary>
        public SlotNumber Slot => SlotNumber.ValueOf((int)Entity.dropTeamSlot.value);
        public DropTeamMemberComponent Member => Entity.dropTeamMember;
    }
}
