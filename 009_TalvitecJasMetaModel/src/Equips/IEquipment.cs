/*
 * An equipment item identified by ItemId that reads and sets the slot index it is equipped in, if
 * any.
 */
using Talvitec.Meta.Engine.Core.Commons;
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace Talvitec.Jas.Meta.Model.Equips
{
    public interface IEquipment
    {
        ItemId Id { get; }

        bool IsEquipped();

        bool IsEquipped(out int slotIndex);

        void SetSlotIndex(Maybe<int> indexOpt);
    }
}
