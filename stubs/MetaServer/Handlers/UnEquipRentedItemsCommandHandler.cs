// Stands in for the meta server's handler of 009's UnEquipRentedItemsCommand: as the client does
// when rent ends, a weapon whose rented state differs from its character's is taken off, and every
// equipped rented character leaves its drop-team slot.
using System.Linq;
using Talvitec.Jas.Meta.Model;
using Talvitec.Jas.Meta.Model.Commands;
using Talvitec.Jas.Meta.Model.Equips;
using Talvitec.Jas.Meta.Model.Rent;
using Talvitec.Meta.Engine.Core.Engine.Flow;
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace MetaServer.Handlers
{
    public sealed class UnEquipRentedItemsCommandHandler : IHandler<UnEquipRentedItemsCommand>
    {
        public void Handle(Context context, UnEquipRentedItemsCommand command)
        {
            var player = JasSession.Of(context);
            foreach (var character in player.Characters.ToList())
            {
                foreach (var weapon in character.GetEquippedWeapons().ToList())
                {
                    if (player.Weapons.GetWeapon(weapon.WeaponId).IsRented() == character.IsRented()) continue;
                    character.UnEquipWeapon(weapon.Slot, player.Weapons);
                }

                if (character.IsRented())
                    player.UnEquip(character);
            }
        }
    }
}
