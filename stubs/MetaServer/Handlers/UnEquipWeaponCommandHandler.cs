// Stands in for the meta server's handler of 009's UnEquipWeaponCommand: the character's weapon
// slot is emptied.
using Talvitec.Jas.Meta.Model;
using Talvitec.Jas.Meta.Model.Commands;
using Talvitec.Meta.Engine.Core.Engine.Flow;
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace MetaServer.Handlers
{
    public sealed class UnEquipWeaponCommandHandler : IHandler<UnEquipWeaponCommand>
    {
        public void Handle(Context context, UnEquipWeaponCommand command)
        {
            var player = JasSession.Of(context);
            player.Characters.GetCharacter(ItemId.ValueOf(command.CharacterId))
                .UnEquipWeapon(SlotNumber.ValueOf(command.WeaponSlot), player.Weapons);
        }
    }
}
