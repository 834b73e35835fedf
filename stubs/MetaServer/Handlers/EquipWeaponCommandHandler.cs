// Stands in for the meta server's handler of 009's EquipWeaponCommand: the weapon goes into the
// character's weapon slot.
using Talvitec.Jas.Meta.Model;
using Talvitec.Jas.Meta.Model.Commands;
using Talvitec.Meta.Engine.Core.Engine.Flow;
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace MetaServer.Handlers
{
    public sealed class EquipWeaponCommandHandler : IHandler<EquipWeaponCommand>
    {
        public void Handle(Context context, EquipWeaponCommand command)
        {
            var player = JasSession.Of(context);
            player.Characters.GetCharacter(ItemId.ValueOf(command.CharacterId)).EquipWeapon(
                SlotNumber.ValueOf(command.WeaponSlotNumber), player.Weapons.GetWeapon(ItemId.ValueOf(command.WeaponId)), player.Weapons);
        }
    }
}
