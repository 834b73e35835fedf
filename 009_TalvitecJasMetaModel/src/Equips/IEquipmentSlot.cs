/*
 * An equipment slot with a settable index and an optional equipment ItemId, read back through a
 * Try pattern.
 */
using Talvitec.Meta.Engine.Core.Commons;
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace Talvitec.Jas.Meta.Model.Equips
{
    public interface IEquipmentSlot
    {
        int Index { get; set; }

        bool TryGetEquipment(out ItemId equipmentId);

        void SetEquipmentId(Maybe<ItemId> equipmentId);
    }
}
